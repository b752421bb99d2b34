/*
 * Pause menu: Show silences audio and sets both Time.timeScale and DOTween.timeScale to 0,
 * freezing scaled time and tweens, and Hide sets them back to 1. The buttons go to the stage list,
 * restart, open the store, or resume with PaseOpeningClip.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PausePanel : Panel
{
    public string PaseOpeningClip = "movebgm";
    public void ButtonHome_Click()
    {
        Game.ClearStage();
        UI.HideAllPanel();
        UI.stagePanel.Show();
        AudioManager.PlaySound("click");
    }

    public void ButtonRestart_Click()
    {
        UI.gamePanel.HideContent();
        Game.LoadStage(0);
        UI.HideAllPanel();
        UI.gamePanel.Show();
        AudioManager.PlaySound("click");
    }

    public void ButtonStore_Click()
    {
        Game.ClearStage();
        UI.HideAllPanel();
        UI.storePanel.Show(Game.userData.stageId);
    }

    public void ButtonContinue_Click()
    {
		Hide();
        AudioManager.PlaySound("click");
        AudioManager.PlayMusic(PaseOpeningClip, true);
    }


    public override void Show()
    {
        // Stops sound and music before freezing so nothing keeps playing during the pause.
        AudioManager.StopSound();
        AudioManager.StopMusic();
        base.Show();
        Time.timeScale = 0;
        DOTween.timeScale = 0;
    }

    public override void Hide()
    {
        base.Hide();
        Time.timeScale = 1;
        DOTween.timeScale = 1;
    }
}
