/*
 * Main menu. Start names a new user when both stored names are empty, restores volume and the
 * countdown text, starts the pulsing sign-in button, and hides ad buttons when the SDK says so.
 * Show refreshes the bike icon, name and coins and sets up the online award gift. A saved non-zero
 * countdown disables the gift and shows the timer; zero enables it and starts its pulse. Other
 * handlers set the game mode, switch panels, toggle popups or change audio.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class HomePanel : Panel
{
    [Header("签到")]
    public GameObject signView;
    [Header("金币")]
    public Text totalCoins;
    [Header("游戏玩法提示")]
    public GameObject tips;
    [Header("签到按钮")]
    public Transform signBut;
    [Header("用户名")]
    public Text username;
    [Header("在线奖励倒计时")]
    public Text timetext;
    public GameObject timeOgj;
    [Header("在线奖励礼包")]
    public Transform oaBut;
    [Header("音量控制")]
    public Slider soundSlider;
    [Header("设置界面")]
    public GameObject setobj;
    [Header("游戏声音监听")]
    public AudioSource sound;
    public AudioSource music;
    [Header("在线奖励界面")]
    public GameObject onlineAward; 
    [Header("广告按钮")]
    public GameObject[] adbuts;
    public Text[] OAcoinText;

    [HideInInspector]
    public float countDownTime;
    [HideInInspector]
    public bool isOn;
    void Start()
    {

        if (Game.userData.username == string.Empty && Game.duelData.player == string.Empty)
        {
            // The name is built only after the tables load, then saved to both user and duel data.
            StartCoroutine(TableManager.LoadDataAsync(this, delegate ()
            {
                UserNameARow[] nameARows = TableManager.UserNameATable.GetRows();
                UserNameBRow[] nameBRows = TableManager.UserNameBTable.GetRows();

                // Integer Random.Range excludes its maximum, so both indices stay within their
                // tables.
                int i = Random.Range(0, nameARows.Length);
                int j = Random.Range(0, nameBRows.Length);
                username.text = nameARows[i].nameA + nameBRows[j].nameB;
                Game.duelData.player = username.text;
                Game.userData.username = username.text;
                Game.SaveUserData();
                Game.SaveDuelData();
                Debug.Log(username.text);
            }));
        }

        timetext.text =  PlayerPrefs.GetString("countDownTime");
        SetSign ();
        // A saved volume of 0 reads the same as no saved value, so the slider keeps its default;
        // Setvolume then writes the slider value back.
        if (PlayerPrefs.GetFloat("volume") != 0)
        {
            soundSlider.value = PlayerPrefs.GetFloat("volume");
        }
        Setvolume();
        if (SDK.IsShowAdButton() == false)
        {
            for (int i = 0; i < adbuts.Length; i++)
            {
                adbuts[i].SetActive(false);
                if (adbuts[i].name == "adButton")
                {
                    // With ads hidden, the sibling "Button" is moved to x 0 at the ad button's
                    // height.
                    adbuts[i].transform.parent.Find("Button").position = new Vector2(0, adbuts[i].transform.position.y);
                }
            }
        }
    }

    public void Setvolume()
    {
        sound.volume = soundSlider.value;
        music.volume = soundSlider.value;
        // Music and sound share one slider value, and it is persisted for the next Start.
        PlayerPrefs.SetFloat("volume", soundSlider.value);
    }

    void SetSign ()
    {
        // Pulses forever: grow to 1.2 over 1 s, then shrink to 0.8 over 1 s, repeating every 2 s.
        signBut.DOScale (new Vector3 (1.2F, 1.2F, 0), 1f);
        DOVirtual.DelayedCall (1, delegate ()
         {
             signBut.DOScale (new Vector3 (0.8F, 0.8F, 0), 1f);
             DOVirtual.DelayedCall (1, delegate ()
                 {
                     SetSign ();
                 });
         });
    }

    public void SetOnlineAward()
    {
        // Both delayed calls are targeted at oaBut, so DOKill cancels a running chain as well as
        // its scale tweens; repeated calls from Show do not stack.
        oaBut.DOKill();
        oaBut.DOScale(new Vector3(1.2F, 1.2F, 0), 1f);
        DOVirtual.DelayedCall(1, delegate ()
        {
            oaBut.DOScale(new Vector3(0.8F, 0.8F, 0), 1f);
            DOVirtual.DelayedCall(1, delegate ()
            {
                SetOnlineAward();
            }).SetTarget(oaBut);
        }).SetTarget(oaBut);
    }

    public void ButtonSetOn_Click()
    {
        setobj.SetActive(true);
    }

    public void CloseSet()
    {
        setobj.SetActive(false);
    }

    public void ButtonCommom_Click()
    {
        Game.mode = GameMode.CGame;
        UI.HideAllPanel();
        UI.classifyPanel.Show ();
        // Common stages are shown and high stages hidden; ButtonHigh_Click does the reverse.
        UI.classifyPanel.commomStage.SetActive(true);
        UI.classifyPanel.commomStage.transform.Find("xian").gameObject.SetActive(true);
        UI.classifyPanel.highStage.SetActive(false);


        AudioManager.PlaySound("click");
    }

    public void ButtonHigh_Click()
    {
        Game.mode = GameMode.CGame;
        UI.HideAllPanel();
        UI.classifyPanel.Show ();
        UI.classifyPanel.commomStage.SetActive(false);
        UI.classifyPanel.highStage.SetActive(true);
        UI.classifyPanel.highStage.transform.Find("hangzhou").gameObject.SetActive(true);
        AudioManager.PlaySound("click");
    }

    public void ButtonSign_Click()
    {
        SDK.instance.GameADprestrain(1);
        signView.SetActive(true);
        AudioManager.PlaySound("click");
    }

    public void ReName()
    {
        UI.renamePanel.Show();
    }

    public void OnlineAwardButtonOn_Click()
    {
        SDK.instance.GameADprestrain(2);
        onlineAward.SetActive(true);
    }

    public void CloseOnlineAward()
    {
        onlineAward.SetActive(false);
    }

    public void ButtonStore_Click()
    {
        UI.HideAllPanel();
        UI.storePanel.Show (0);
        AudioManager.PlaySound("click");
    }

    public void ButtonDuel_Click ()
    {
        Game.mode = GameMode.DuelGame;
        UI.HideAllPanel ();
        UI.duelPanel.Show ();
    }

    public void ToggleSound_Changed(bool b)
    {
        isOn = b;
        // b true unmutes both music and sound, and bgm is restarted either way.
        AudioManager.SetMusicMute(!b);
        AudioManager.SetSoundMute(!b);
        AudioManager.PlaySound("click");
        AudioManager.PlayMusic("bgm", true);
    }

    public override void Show()
    {
        base.Show();
        SDK.instance.GameADprestrain(1);
        SDK.instance.GameADprestrain(2);
        // A stored "rename" of "false" disables the name button.
        if (PlayerPrefs.GetString("rename") == "false")
        {
            transform.Find("username").GetComponent<Button>().enabled = false;
        }
        if (Game.userData != null)
        {
            // Icon path comes from bikeId, falling back to bike1.
            transform.Find("stagechose/bikechose/car").GetComponent<Image>().sprite = Resources.Load("Icon/bike" + Game.userData.bikeId, typeof(Sprite)) as Sprite;
        }
        else
        {
            transform.Find("stagechose/bikechose/car").GetComponent<Image>().sprite = Resources.Load("Icon/bike" + 1, typeof(Sprite)) as Sprite;
        }
        
        countDownTime = PlayerPrefs.GetFloat("countDownTime");
        // Non-zero countdown disables the gift button and shows the timer; zero re-enables it and
        // restarts the pulse.
        if (countDownTime != 0)
        {
            timeOgj.transform.parent.GetComponent<Button>().enabled = false;
            timeOgj.SetActive(true);
        }
        else
        {
            timeOgj.SetActive(false);
            SetOnlineAward();
            timeOgj.transform.parent.GetComponent<Button>().enabled = true;
        }
        username.text = Game.userData.username;
        totalCoins.text = Game.userData.coins.ToString ();
    }
}
