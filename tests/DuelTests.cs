/*
 * Covers duel mode. The lobby shows the player's name, grade, cups and bike, and sells or selects
 * duel bikes. A duel counts down, names both riders, races a recorded run and keeps the battle in
 * the history. Each result moves cups, grade and coins by amounts the third test works out.
 */
using UnityEngine;
using Xunit;

public class DuelTests : PlayTest
{
    const string Lobby = "UI/DuelPanel/";

    [Fact]
    public void DuelLobbyShowsThePlayerAndUnlocksAndSelectsDuelBikes()
    {
        Do("click UI/HomePanel/ButtonDuel_Click");
        Assert.Equal(Game.userData.username, Text(Lobby + "textPlayer"));
        Assert.Equal("青铜车手", Text(Lobby + "textGrade"));
        Assert.Equal("0", Text(Lobby + "textCup"));
        Assert.Equal("小旋风", Text(Lobby + "textBike"));

        // Before BuySuccess("1") the cloned bike box opens the ad-lock message rather than the
        // coin dialog.
        Do("click " + Lobby + "bikeContrainer/DuelBikeBox(Clone)[0]/Button_Click");
        Assert.True(Shown("UI/MessagePanel/adlockobj"));
        Assert.False(Shown(Lobby + "objectDialog"));
        Do("click UI/MessagePanel/adlockobj/CloseButton");

        // After that purchase the same box offers the bike for 50 coins; cancelling keeps the
        // starting 100, confirming leaves 50, unlocks bike 2 and selects it.
        SDK.instance.BuySuccess("1");
        Do("click " + Lobby + "bikeContrainer/DuelBikeBox(Clone)[0]/Button_Click");
        Assert.Equal("花费50金币解锁【山地猫】", Text(Lobby + "objectDialog/textDialogContent"));
        Do("click " + Lobby + "objectDialog/DialogCancel_Click");
        Assert.Equal(100, Game.userData.coins);
        Do("click " + Lobby + "bikeContrainer/DuelBikeBox(Clone)[0]/Button_Click");
        Do("click " + Lobby + "objectDialog/DialogOK_Click");
        Assert.Equal(50, Game.userData.coins);
        Assert.Equal("50", Text(Lobby + "textCoin"));
        Assert.True(Game.userData.HasBike(2));
        Assert.Equal(2, Game.duelData.bikeId);
        Assert.Equal("山地猫", Text(Lobby + "textBike"));
        Assert.Equal(("65", "3.5", "85"), (Text(Lobby + "textSpeed"), Text(Lobby + "textAccelerate"), Text(Lobby + "textMass")));

        // The box without a clone index is bike 1; selecting it switches back, and that choice
        // must outlast a restart.
        Do("click " + Lobby + "bikeContrainer/DuelBikeBox/Button_Click");
        Assert.Equal(1, Game.duelData.bikeId);
        Assert.Equal("小旋风", Text(Lobby + "textBike"));
        Assert.Equal(("60", "3", "80"), (Text(Lobby + "textSpeed"), Text(Lobby + "textAccelerate"), Text(Lobby + "textMass")));
        Restart();
        Assert.Equal(1, Game.duelData.bikeId);
    }

    [Fact]
    public void DuelCountsDownShowsBothPlayersRacesTheRecordAndKeepsTheBattle()
    {
        Do("click UI/HomePanel/ButtonDuel_Click");
        Random.InitState(5); // the recorded run of stage 2
        Do("click " + Lobby + "ButtonStart_Click");
        // The matching timer starts at 9 seconds and drops by one each second; the rival's name
        // stays disabled at first, and the duel panel must appear within 8 more seconds.
        Assert.Contains("9秒", Text("UI/MatchingPanel/Timer/textTimer"));
        Assert.False(Find<UnityEngine.UI.Text>("UI/MatchingPanel/Player2/textPlayer2").enabled);
        Do("wait 1");
        Assert.Contains("8秒", Text("UI/MatchingPanel/Timer/textTimer"));
        // The rival's name is read before the race so it can be checked on the duel panel and in
        // the history after restart.
        string rival = Game.battleData.player2;
        WaitFor(() => Shown("UI/DuelGamePanel"), 8);
        Assert.Equal(Game.duelData.player, Text("UI/DuelGamePanel/textPlayer1"));
        Assert.Equal(rival, Text("UI/DuelGamePanel/textPlayer2"));
        Assert.NotNull(GameObject.Find("GameController/Roads/StartPoint/shadow"));

        // the first bike at full speed against the first bike's recorded full-speed run: a draw
        Do("touch 1500 300");
        WaitFor(() => Shown("UI/DuelEndPanel"), 11);
        // A draw is result 0 with no cup change and both times at 5.56; historyList must hold just
        // this one battle after restart.
        BattleData battle = Game.duelData.historyList[0];
        Assert.Equal(0, battle.result);
        Assert.Equal(2, battle.stageId);
        Assert.Equal("0", Text("UI/DuelEndPanel/textCups"));
        Assert.Equal("5.56", Text("UI/DuelEndPanel/textTimer1"));
        Assert.Equal("5.56", Text("UI/DuelEndPanel/textTimer2"));
        Assert.Equal(0, Game.duelData.cups);
        Do("release");
        Do("click UI/DuelEndPanel/BackButton");
        Assert.True(Shown("UI/DuelPanel"));

        Restart();
        Assert.Single(Game.duelData.historyList);
        Assert.Equal(rival, Game.duelData.historyList[0].player2);
    }

    [Fact]
    public void LossAndWinMoveTheCupsAndTheGradeFollowsThem()
    {
        // The grade title follows the cups: 101 and 105 show one title and 78 another, and grade
        // is 2 at 105, so the border lies between 79 and 101.
        Game.duelData.cups = 101;
        SDK.instance.BuySuccess("1");
        Do("click UI/HomePanel/ButtonDuel_Click");
        Assert.Equal("白银车手", Text(Lobby + "textGrade"));

        // seed 5: the rival has 12 cups more; a loss costs 25 cups less a fifth of the difference
        BattleData lost = Duel(5, crash: true);
        // Worked: 12 / 5 is 2 in integer division, so the loss is 25 - 2 = 23 cups, and 101 - 23
        // leaves the 78 checked below.
        Assert.Equal(-1, lost.result);
        Assert.Equal(113, lost.cup2);
        Assert.Equal(-(25 - 12 / 5), lost.cups);
        // A crash shows Fail in place of the player's time.
        Assert.Equal("Fail", Text("UI/DuelEndPanel/textTimer1"));
        Assert.Equal(78, Game.duelData.cups);
        Do("click UI/DuelEndPanel/BackButton");
        Assert.Equal("青铜车手", Text(Lobby + "textGrade"));

        // the faster second bike wins: 25 cups and a tenth of the difference, coins by the grade's factor
        Do("click " + Lobby + "bikeContrainer/DuelBikeBox(Clone)[0]/Button_Click");
        Do("click " + Lobby + "objectDialog/DialogOK_Click");
        // Worked: 25 + 12 / 5 = 27 cups take 78 to 105; the coins are 20 + 12 / 10 = 21, added to
        // the 50 left after buying the bike.
        BattleData won = Duel(5);
        Assert.Equal(1, won.result);
        Assert.Equal(25 + 12 / 5, won.cups);
        Assert.Equal(20 + 12 / 10, won.coins);
        Assert.Equal(78 + 27, Game.duelData.cups);
        Assert.Equal(2, Game.duelData.grade);
        Assert.Equal(50 + 21, Game.userData.coins);
        Do("click UI/DuelEndPanel/BackButton");
        Assert.Equal("白银车手", Text(Lobby + "textGrade"));
        Assert.Equal("105", Text(Lobby + "textCup"));
        Assert.Equal(25, Duel(5).coins); // x1.2 at the second grade
    }
}
