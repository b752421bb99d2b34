/*
 * Rides stages and checks the win screen, stars, coins, the leaderboard and the run saved in the
 * data folder. Through StageRunTest, Run finds the live CGame and Finish brakes, stands, then
 * rides six seconds at full speed. SavedRun reads stage<N>.bytes back with BinaryFormatter.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>Tests that ride a stage: reach the stage's CGame and finish a run after a pause.</summary>
public abstract class StageRunTest : GameTest
{
    /// <summary>
    /// Looked up anew on each use, so it follows the controller of the current run; with no stage
    /// loaded, Find returns null and the call throws.
    /// </summary>
    protected static CGame Run => GameObject.Find("GameController").GetComponent<CGame>();

    /// <summary>Starts the run with a tap on the brake, stands still for the given seconds, then rides to the flag.</summary>
    protected void Finish(float standSeconds)
    {
        // The touch at x 300 is the brake half; a short tap starts the run without moving the
        // bike.
        Do("touch 300 300");
        Do("wait 0.1");
        Do("release");
        Do("wait " + standSeconds);
        Ride(6);
    }

    /// <summary>The run the game saved for the stage in its data folder.</summary>
    protected StageRecord SavedRun(int stage)
    {
        using FileStream file = File.OpenRead(Path.Combine(dataDir, "stage" + stage + ".bytes"));
#pragma warning disable SYSLIB0011
        return (StageRecord)new BinaryFormatter().Deserialize(file);
#pragma warning restore SYSLIB0011
    }
}

public class PlayTests : StageRunTest
{
    [Fact]
    public void RunToTheFlagWinsStarsAndCoinsAndIsSaved()
    {
        OpenStage(3);
        Assert.Contains("tips: \"点击屏幕开始\"", Screen());
        Do("touch 300 300");
        Do("wait 1");
        // One second after the brake touch the timer reads 1.0x, but the bike is still near x 0.
        Assert.Contains("Timer: \"1.0", Screen());
        Assert.InRange(Run.bikeCtrl.bodyTFM.position.x, -0.5f, 0.5f);
        Ride(6);

        string screen = Screen();
        Assert.Contains("WinPanel", screen);
        Assert.DoesNotContain("star3 [hidden]", screen);
        Assert.Contains("textTimer: \"" + Run.timer.ToString("f2") + "\"", screen);
        Assert.Contains("awardCoins: \"30\"", screen);
        Assert.Equal(30, Game.userData.coins);
        Assert.Equal(3, Game.userData.StageStar(3));

        StageRecord record = SavedRun(3);
        Assert.Equal(3, record.stageId);
        Assert.Equal(Run.timer, record.total);
        Assert.True(record.isFinished);
        Assert.True(record.samples.Count > 200);
    }

    /// <summary>
    /// 3 stars up to 6.5 s, 2 up to 8, 1 up to 12, slower fails; 30 coins on a first clear, then 5 a star;
    /// the stage keeps the fastest run saved.
    /// </summary>
    [Fact]
    public void StarsAndCoinsFollowTheFinishTime()
    {
        OpenStage(2);
        Finish(1.5f);
        // Standing 1.5 s puts the finish between 6.6 and 7.9 s, which gives two stars, and the
        // first clear pays 30 coins.
        Assert.InRange(Run.timer, 6.6f, 7.9f);
        Assert.Equal(2, Game.userData.StageStar(2));
        Assert.Equal(30, Game.userData.coins);
        Assert.Contains("hintText: \"获得3颗星需要达到：6.5\"", Screen());

        float best = 0;
        // Each tuple is stand time, stars and coin total. Standing 0 s gives 3 stars and +15, 4.5
        // s gives 1 star and +5, and 7.5 s fails with nothing. The stage keeps 3 stars and the
        // saved total of the fastest run.
        foreach ((float stand, int stars, int coins) in new[] { (0f, 3, 45), (4.5f, 1, 50), (7.5f, 0, 50) })
        {
            Do("click UI/WinPanel/ButtonRestart_Click");
            Do("wait 5");
            Finish(stand);
            Assert.Equal(stars > 0, UI.winPanel.gameObject.activeSelf);
            Assert.Equal(stars == 0, UI.failPanel.gameObject.activeSelf);
            if (stars > 0) Assert.Equal(stars, UI.winPanel.stars.Count(s => s.enabled));
            Assert.Equal(coins, Game.userData.coins);
            Assert.Equal(3, Game.userData.StageStar(2));
            if (stars == 3) best = Run.timer;
            Assert.Equal(best, SavedRun(2).total);
        }
        // The failed last run stopped the timer past 12 s.
        Assert.InRange(Run.timer, 12.01f, 14f);
    }

    [Fact]
    public void LeaderboardShowsTenRowsWithThePlayersOwn()
    {
        OpenStage(2);
        // Fixed seeds make the random parts of the leaderboard repeat on every test run.
        UnityEngine.Random.InitState(1332);
        Finish(0);
        CheckLeaderboard();
        Do("click UI/WinPanel/ButtonRestart_Click");
        Do("wait 5");
        UnityEngine.Random.InitState(8);
        Finish(1.5f);
        CheckLeaderboard();
    }

    void CheckLeaderboard()
    {
        Do("wait 0.1");
        Item[] rows = GameHost.Find("UI/WinPanel/Rank").GetComponentsInChildren<Item>(true);
        Assert.Equal(10, rows.Length);
        string own = Run.timer.ToString("0.00");
        Item[] mine = rows.Where(r => r.bikeText.color.Equals(Color.red)).ToArray();
        Assert.Single(mine);
        Assert.Equal(Game.userData.username, mine[0].bikeText.text);
        Assert.Equal(own, mine[0].time.text);
        int rank = Array.IndexOf(rows, mine[0]) + 1;
        // The player's rank is one plus the number of faster rows, and times ascend down the list.
        // The top three rows show a ranking icon and the rest show their number.
        Assert.Equal(rows.Count(r => r.Timer < Run.timer) + 1, rank);
        for (int i = 0; i < rows.Length; i++)
        {
            if (i > 0) Assert.True(rows[i - 1].Timer <= rows[i].Timer);
            Assert.Equal(i < 3, rows[i].ranking.gameObject.activeSelf);
            if (i >= 3) Assert.Equal((i + 1).ToString(), rows[i].rankingText.text);
        }
    }
}
