// Helpers for the tests that play stages: finishing and crashing runs, duels, and reading the screen.
using System;
using UnityEngine;
using Xunit;

public abstract class PlayTest : GameTest
{
    protected static bool Shown(string path)
    {
        return GameHost.Find(path).activeInHierarchy;
    }

    protected static string Text(string path)
    {
        return Find<UnityEngine.UI.Text>(path).text;
    }

    /// <summary>Runs frames until the condition holds, at most the given seconds of game time.</summary>
    protected void WaitFor(Func<bool> done, float seconds)
    {
        for (float t = 0; !done() && t < seconds; t += 0.1f) Do("wait 0.1");
        Assert.True(done(), "still waiting after " + seconds + " s");
    }

    /// <summary>Opens a stage of the first city and holds full speed until the win screen.</summary>
    protected void Win(int stage)
    {
        OpenStage(stage);
        Ride(6);
        Assert.True(UI.winPanel.gameObject.activeSelf, "no win screen");
    }

    /// <summary>Accelerates with the phone tilted over until the bike crashes (fail screen).</summary>
    protected void Crash()
    {
        Do("tilt -1");
        Do("touch 1500 300");
        WaitFor(() => UI.failPanel.gameObject.activeSelf, 2);
        Do("release");
        Do("tilt 0");
    }

    /// <summary>
    /// From the duel lobby: starts a duel against the recorded run the seed picks (5: stage 2), holds
    /// full speed (or crashes) until the end screen, and returns the battle kept first in the history.
    /// </summary>
    protected BattleData Duel(int seed = 5, bool crash = false)
    {
        UnityEngine.Random.InitState(seed);
        Do("click UI/DuelPanel/ButtonStart_Click");
        Do("touch 1500 300");
        if (crash) Do("tilt -1");
        WaitFor(() => UI.duelEndPanel.gameObject.activeSelf, 20);
        Do("release");
        Do("tilt 0");
        return Game.duelData.historyList[0];
    }
}
