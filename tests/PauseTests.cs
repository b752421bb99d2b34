/*
 * Pauses a stage 2 run and tries each pause-panel button. Time scale 0 freezes the timer and the
 * bike, and continue resumes them. Restart arms a fresh run at 0.00, while home or shop destroys
 * the stage and sets the time scale back to 1.
 */
using UnityEngine;
using Xunit;

public class PauseTests : StageRunTest
{
    const string Pause = "UI/PausePanel/";

    void PauseRun()
    {
        Do("click UI/GamePanel/Content/ButtonPause_Click");
        Assert.Equal(0, Time.timeScale);
        Assert.True(UI.pausePanel.gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndContinuesRestartsGoesHomeOrToTheShop()
    {
        OpenStage(2);
        Do("touch 1500 300");
        Do("wait 1");
        PauseRun();
        // Both readings are taken while paused and must match after a further second.
        float timer = Run.timer, x = Run.bikeCtrl.bodyTFM.position.x;
        Do("wait 1");
        Assert.Equal(timer, Run.timer);
        Assert.Equal(x, Run.bikeCtrl.bodyTFM.position.x);
        Do("click " + Pause + "ButtonContinue_Click");
        Assert.Equal(1, Time.timeScale);
        Do("wait 0.5");
        Assert.True(Run.timer > timer);
        Do("release");

        PauseRun();
        Do("click " + Pause + "ButtonRestart_Click");
        Do("wait 5");
        Assert.Equal(0, Run.timer);
        Assert.Contains("Timer: \"0.00\"", Screen());

        PauseRun();
        Do("click " + Pause + "ButtonHome_Click");
        Assert.True(UI.stagePanel.gameObject.activeSelf);
        Assert.Null(GameObject.Find("GameController"));
        Assert.Equal(1, Time.timeScale);

        // Home left the stage list open, so Cell1 reopens stage 2 for the shop check.
        Do("click UI/StagePanel/ScrollView/Content/Page/Cell1");
        Do("wait 5");
        PauseRun();
        Do("click " + Pause + "ButtonStore_Click");
        Assert.True(UI.storePanel.gameObject.activeSelf);
        Assert.Null(GameObject.Find("GameController"));
        Assert.Equal(1, Time.timeScale);
    }
}
