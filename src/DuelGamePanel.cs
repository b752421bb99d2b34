/*
 * Heads-up display for a duel race, showing the player names and a running timer. After Init,
 * Update clears the four steering and speed flags on gameCtrl every frame until Hide resets
 * isInit.
 */
using UnityEngine;
using UnityEngine.UI;

public class DuelGamePanel : Panel
{
    public Text textPlayer1;
    public Text textPlayer2;
    public Text textTimer;
    public GameController gameCtrl;

    private bool isInit;

	// Use this for initialization
    public void Init()
    {
        isInit = true;
        textTimer.text = "0.00";
    }

	// Update is called once per frame
	void Update ()
    {
        if (!isInit)
        {
            return;
        }
        // Forcing these flags to false each frame keeps the controller from holding turn or speed
        // input while this panel is initialised.
        gameCtrl.IsSpeedUp = false;
        gameCtrl.IsSpeedDown = false;
        gameCtrl.IsTurnLeft = false;
        gameCtrl.IsTurnRight = false;
    }

    public void SetPlayer1(string val)
    {
        textPlayer1.text = val;
    }

    public void SetPlayer2(string val)
    {
        textPlayer2.text = val;
    }

    public void SetTimer(float t)
    {
        // Shows two decimals, so 3.14159 displays as 3.14.
        textTimer.text = string.Format("{0:0.00}", t);
    }

    public override void Hide()
    {
        base.Hide();
        isInit = false;
        textTimer.text = "0.00";
    }

    public override void Show()
    {
        base.Show();
        // Preloads ads 6 and 8, which DuelEndPanel shows when it opens and when a replay starts.
        SDK.instance.GameADprestrain(6);
        SDK.instance.GameADprestrain(8);
        AudioManager.StopMusic(null);
        AudioManager.PlaySound("openning", false, true);
    }
}
