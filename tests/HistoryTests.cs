/*
 * A crashed duel is listed in the history as a loss, with the rival's name and both times. It
 * replays with both runs on the road, and the history keeps only the ten newest battles, newest
 * first, through a restart.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HistoryTests : PlayTest
{
    [Fact]
    public void HistoryListsABattleReplaysBothRunsThenShowsTheEndScreen()
    {
        Do("click UI/HomePanel/ButtonDuel_Click");
        BattleData battle = Duel(5, crash: true);
        Do("click UI/DuelEndPanel/BackButton");
        Do("click UI/DuelPanel/ButtonHistory_Click");
        const string box = "UI/HistoryPanel/container/HistoryBox/";
        Assert.Equal("失败", Text(box + "textResult"));
        Assert.Equal(battle.player2, Text(box + "textPlayer2"));
        Assert.Equal("Fail", Text(box + "textTimer1"));
        Assert.Equal("5.56", Text(box + "textTimer2"));

        Do("click " + box + "Button_Click");
        Do("wait 3");
        // The replay places two children under the start point, one for each run.
        Assert.Equal(2, GameObject.Find("GameController/Roads/StartPoint").transform.childCount);
        Assert.False(Shown("UI/DuelEndPanel"));
        // The end screen comes only after the replay has run on, within about three more seconds.
        WaitFor(() => Shown("UI/DuelEndPanel"), 3);
        Assert.Equal(battle.player2, Text("UI/DuelEndPanel/textPlayer2"));
        Do("click UI/DuelEndPanel/BackButton");
        Assert.True(Shown("UI/HistoryPanel"));
        Do("click UI/HistoryPanel/ButtonBack_Click");
        Assert.True(Shown("UI/DuelPanel"));
    }

    [Fact]
    public void HistoryKeepsTheLastTenBattlesNewestFirstAcrossARestart()
    {
        Do("click UI/HomePanel/ButtonDuel_Click");
        List<string> rivals = new List<string>();
        // Eleven duels alternate seeds 5 and 0. The expected list is built newest first, so its
        // oldest entry, index 10, is dropped to match the ten-battle cap.
        for (int i = 0; i < 11; i++)
        {
            BattleData battle = Duel(i % 2 == 0 ? 5 : 0); // stages 2 and 3
            rivals.Insert(0, battle.player2 + battle.cup2);
            Do("click UI/DuelEndPanel/BackButton");
        }
        rivals.RemoveAt(10);
        Restart();
        Assert.Equal(rivals, Game.duelData.historyList.ConvertAll(b => b.player2 + b.cup2));
        Do("click UI/HomePanel/ButtonDuel_Click");
        Do("click UI/DuelPanel/ButtonHistory_Click");
        Assert.Equal(10, Find<HistoryPanel>("UI/HistoryPanel").GetComponentsInChildren<HistoryBox>().Length);
    }
}
