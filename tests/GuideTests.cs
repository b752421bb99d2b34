/*
 * Stage 1 shows the guide panel for just under three seconds on entry. While riding at full speed
 * it pauses twice for hints, guide4 near x 20 and then guide2 near x 45. In each pause the timer
 * stands still and the hint's button resumes time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GuideTests : PlayTest
{
    [Fact]
    public void StageOneShowsTheGuideAndItsHintsPauseUntilClosed()
    {
        Do("click UI/HomePanel/ButtonCommom_Click");
        Do("click UI/ClassifyPanel/commom/xian");
        Do("click UI/StagePanel/ScrollView/Content/Page/Cell0");
        Assert.True(Shown("UI/GuidePanel"));
        Do("wait 2.8");
        Assert.True(Shown("UI/GuidePanel"));
        Do("wait 0.3");
        Assert.False(Shown("UI/GuidePanel"));
        Do("wait 2");

        List<string> hints = new List<string>();
        Do("touch 1500 300");
        // Polls every 0.2 s, at most 60 times, until the win screen; a time scale of zero marks a
        // hint pause.
        for (int i = 0; i < 60 && !Shown("UI/WinPanel"); i++)
        {
            Do("wait 0.2");
            if (Time.timeScale != 0) continue;
            string hint = Shown("UI/GuidePanel/guide4") ? "guide4" : "guide2";
            string timer = Text("UI/GamePanel/Content/ImageTimer/Timer");
            float x = GameObject.Find("GameController/Roads/StartPoint/bike1(Clone)").transform.position.x;
            // A full second of waiting while paused must leave the timer text unchanged.
            Do("wait 1");
            Assert.Equal(timer, Text("UI/GamePanel/Content/ImageTimer/Timer"));
            Assert.InRange(x, hint == "guide4" ? 18 : 43, hint == "guide4" ? 22 : 47);
            if (!hints.Contains(hint)) hints.Add(hint);
            Do("click UI/GuidePanel/" + hint + "/Button_OnClick");
            Assert.Equal(1, Time.timeScale);
        }
        Do("release");
        Assert.Equal(new[] { "guide4", "guide2" }, hints);
        Assert.True(Shown("UI/WinPanel"));
    }
}
