/*
 * Checks the state the game reaches at start and keeps across restarts. It covers the home screen,
 * the loaded tables, a generated username that is also copied into duel data, zero coins and the
 * "bgm" music. It then checks that saved coins, cups and a trial bike's end time carry through
 * Restart. Each check writes through Game's data objects and saves them before restarting, so the
 * values read back come from saved data.
 */
using System;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void HomeScreenOpensWithTablesLoadedAndANewName()
    {
        string screen = Screen();
        Assert.Contains("HomePanel", screen);
        Assert.True(TableManager.IsLoaded);
        string name = Game.userData.username;
        // The name is only checked to begin with some nameA and end with some nameB; nothing
        // checks what lies between them.
        Assert.Contains(TableManager.UserNameATable.GetRows(), a => name.StartsWith(a.nameA));
        Assert.Contains(TableManager.UserNameBTable.GetRows(), b => name.EndsWith(b.nameB));
        Assert.Equal(name, Game.duelData.player);
        // Screen() renders values as quoted strings, so the coin count is matched as the text "0".
        Assert.Contains("username: \"" + name + "\"", screen);
        Assert.Contains("totalCoins: \"0\"", screen);
        Assert.True(AudioManager.DefaultMusicSource.isPlaying);
        Assert.Equal("bgm", AudioManager.DefaultMusicSource.clip.name);
    }

    [Fact]
    public void UserAndDuelDataSurviveARestart()
    {
        string name = Game.userData.username;
        Game.userData.coins = 77;
        // User data and duel data are saved by separate calls, so both must run before Restart for
        // the asserts below to hold.
        Game.SaveUserData();
        Game.duelData.cups = 120;
        Game.SaveDuelData();
        Restart();
        Assert.Equal(name, Game.userData.username);
        Assert.Equal(name, Game.duelData.player);
        Assert.Equal(120, Game.duelData.cups);
        Assert.Contains("totalCoins: \"77\"", Screen());
    }

    /// <summary>tryBike runs at start once the tables load: a trial bike goes back when its time is up.</summary>
    [Fact]
    public void TrialBikeIsTakenBackOnlyAfterItsEnd()
    {
        Game.userData.AddBike(3);
        Game.userData.bikeId = 3;
        // An end time one hour ahead must leave bike 3 owned and selected after Restart.
        Game.userData.oldtime = DateTime.Now.AddHours(1);
        Game.SaveUserData();
        Restart();
        Assert.Equal(3, Game.userData.bikeId);
        Assert.True(Game.userData.HasBike(3));

        // A minute past its end, Restart removes bike 3 and falls back to bike 1.
        Game.userData.oldtime = DateTime.Now.AddMinutes(-1);
        Game.SaveUserData();
        Restart();
        Assert.Equal(1, Game.userData.bikeId);
        Assert.False(Game.userData.HasBike(3));
        // A further restart must keep bike 1 with no trial left to undo.
        Restart();
        Assert.Equal(1, Game.userData.bikeId);
    }
}
