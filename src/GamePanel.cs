/*
 * Drives the in-race HUD. Show puts the panel in a waiting state: canStart is true and isInit is
 * false. It may show a promoted bike after failures and opens the guide on the first stage. Once
 * Init sets isInit and the guide panel is hidden, Update copies the four long-press buttons into
 * the GameController flags each frame. While onStart is assigned, a touch in the lower part of the
 * screen either calls BackMap or fires onStart once. SetTimer and the pause, restart and store
 * handlers update the label or switch panels.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GamePanel: Panel
{
    public GameController game;
	public GameObject objTips;
	public Text textTimer;
    public UnityEngine.Events.UnityAction onStart;

    public LongPressButton buttonSpeedUp;
    public LongPressButton buttonSpeedDown;
    public LongPressButton buttonLeft;
    public LongPressButton buttonRight;
    
    public GameObject look;
    public GameObject lookback;
    public GameObject storeBtn;

    Game g;
    bool isInit;
    OpeningAni oa;
    public bool canStart;

    private void Start ()
    {
        // g is found once here and is used by Update to call BackMap when a touch arrives while
        // canStart is false.
        g = FindObjectOfType<Game>();
        // The four button fields are reassigned by child object name, which replaces any inspector
        // value when a matching child exists; children with other names are ignored.
        LongPressButton[] buttons = GetComponentsInChildren<LongPressButton> ();
        for (int i = 0, count = buttons.Length; i < count; i++)
        {
            LongPressButton other = buttons [i];
            if (other.name == "ButtonLeft")
            {
                buttonLeft = other;
            }
            else if (other.name == "ButtonRight")
            {
                buttonRight = other;
            }
            else if (other.name == "ButtonSpeedUp")
            {
                buttonSpeedUp = other;
            }
            else if (other.name == "ButtonSpeedDown")
            {
                buttonSpeedDown = other;
            }
        }
    }

    /// <summary>
    /// Update does nothing until this runs, because Show clears isInit; controls stay inert from
    /// Show until Init.
    /// </summary>
    public void Init ()
    {
        isInit = true;
        textTimer.text = "0.00";
    }
    public void InitFalseTrue(bool tf)
    {
        isInit = tf;
    }

    public void HideContent ()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void ShowContent ()
    {
        textTimer.text = "0.00";

        // Stage ids are shown within groups of eight, so the label runs 1 to 8: id 9 shows 1, and
        // ids 8 and 16 show 8 rather than 0.
        int showNum = Game.userData.stageId % 8;
        if (Game.userData.stageId % 8 == 0 )
        {
            showNum = 8;
        }
        
        transform.Find ("Content/ImageTimer/stageText").GetComponent<Text> ().text = UI.classifyPanel.typeText + "-" + showNum;
        transform.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Random bike id picked in Show, used both for the promoted icon and by ButtonStore_Click.
    /// </summary>
    int carid; 

    private void Update()
    {
        if (isInit == false)
        {
            return;
        }
        // Input is ignored while the guide panel is open, so the flags keep their last values
        // until it closes.
        if (UI.guidePanel.gameObject.activeSelf == true)
        {
            return;
        }

        // All four flags are cleared every frame, so a released button stops acting on the very
        // next frame.
        game.IsSpeedUp = false;
        game.IsSpeedDown = false;
        game.IsTurnLeft = false;
        game.IsTurnRight = false;

        // When both are held, speed up wins over speed down, and below left wins over right.
        if (buttonSpeedUp.IsPressed)
        {
            game.IsSpeedUp = true;
        }
        else if (buttonSpeedDown.IsPressed)
        {
            game.IsSpeedDown = true;
        }

        if (buttonLeft.IsPressed)
        {
            game.IsTurnLeft = true;
        }
        else if (buttonRight.IsPressed)
        {
            game.IsTurnRight = true;
        }
        // onStart is one-shot: it is set to null after running, so later touches skip this block.
        if (onStart != null)
        {
            if (Input.touchCount > 0)
            {
                // Touch y is measured from the bottom, so the top fifth of the screen is excluded;
                // on a 1920-high screen only y below 1536 counts.
                if(Input.GetTouch(0).position.y < Screen.height * 0.8f)
                {
                    // Before starting is allowed, each frame with a qualifying touch calls BackMap
                    // and schedules the look button to be re-enabled 2 s later, unless
                    // Game.suofang is set.
                    if(canStart ==false && !Game.suofang)
                    {
                        g.BackMap();
                        DOVirtual.DelayedCall(2,delegate()
                        {
                            transform.Find("Content/look").GetComponent<Button>().enabled=true;
                        });
                      

                    }
                    // Hides the look, lookback and store buttons and the tips, then fires the
                    // start callback exactly once.
                    if (canStart == true)
                    {
                        look.SetActive(false);
                        lookback.SetActive(false);
                        storeBtn.SetActive(false);
                        onStart();
                        onStart = null;
                        objTips.SetActive(false);
                    }
                    
                }
            }
        }
    }

    public void SetTimer (float t)
    {
        // Always two decimals, e.g. 3.5 shows as "3.50".
        textTimer.text = string.Format ("{0:0.00}", t);
    }

    public void ButtonPause_Click()
    {
       
        // Clearing isBack here lets ButtonRestart_Click work after a pause.
        UI.winPanel.isBack = false;
        AudioManager.StopSound();
        UI.pausePanel.Show();

        AudioManager.PlaySound("click");
    }

    public void ButtonRestart_Click()
    {
     
        // Restart is blocked while winPanel.isBack is true. Otherwise it loads stage 0 and calls
        // Show again, which resets the waiting state.
        if (UI.winPanel.isBack != true)
        {
            UI.gamePanel.HideContent();
            UI.HideAllPanel();
            Game.LoadStage(0);
            UI.gamePanel.Show();
            AudioManager.PlaySound("click");
        }
    }

    public void ButtonStore_Click()
    {
        // The stage is cleared before switching, and the store opens on the current stage id with
        // carid - 1 passed to ShowCar.
        Game.ClearStage();
        UI.HideAllPanel();
        UI.storePanel.Show(Game.userData.stageId);
        Debug.Log(carid);
        UI.storePanel.ShowCar(carid - 1);
        AudioManager.PlaySound("click");
        UI.winPanel.isBack = false;
    }

    public override void Show ()
    {
        base.Show ();

        // Stage ids up to 48 pass 4 to the SDK; higher ids pass 5.
        if (Game.userData.stageId <= 48)
        {
            SDK.instance.GameADprestrain(4);
        }
        else
        {
            SDK.instance.GameADprestrain(5);
        }

        AudioManager.StopMusic();
        AudioManager.PlaySound("openning");

        storeBtn.SetActive(true);
        look.SetActive(true);
        look.GetComponent<Button>().enabled=true;
        lookback.SetActive(false);
        // Integer Random.Range excludes its maximum, so carid is 2 to 9; if it equals the player's
        // bike it is bumped, e.g. 9 becomes 10.
        carid = UnityEngine.Random.Range(2, 10);
        if (Game.userData.bikeId == carid)
        {
            carid++;
        }

        if (Game.userData.stageId == 1)
        {
            UI.guidePanel.Show();
            DOVirtual.DelayedCall(3, delegate ()
            {
                UI.guidePanel.Hide();
            });
        }

        // The promo shows only when failNums is a non-zero multiple of 3, such as 3 or 6. It then
        // resets failNums to 0, so three more failures are needed, and hides itself after 8 s.
        if (UI.failPanel.failNums%3 == 0 && UI.failPanel.failNums != 0)
        {
            transform.Find("Content/titlestore").gameObject.SetActive(true);
           var image =  transform.Find("Content/titlestore/bikeimage").GetComponent<Image>();
            image.sprite = Resources.Load("Icon/bike" + carid, typeof(Sprite)) as Sprite;
            image.transform.localScale = Vector2.one * 0.3f;
            var storeRow =  TableManager.StoreTable.GetRow(carid);
            transform.Find("Content/titlestore/bikename").GetComponent<Text>().text = storeRow.Name;
            UI.failPanel.failNums = 0;
            DOVirtual.DelayedCall(8f, delegate()
            {
                transform.Find("Content/titlestore").gameObject.SetActive(false);
            });

        }
        else {
            transform.Find("Content/titlestore").gameObject.SetActive(false);
        }

        // canStart true lets the first qualifying touch start the race, and isInit false keeps the
        // control flags untouched until Init.
        canStart = true;
        textTimer.text = "0.00";
        isInit = false;

        objTips.SetActive(true);
    }
}
