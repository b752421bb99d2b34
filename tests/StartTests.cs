using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void HomeScreenOpensWithTablesLoadedAndANewName()
    {
        string screen = Screen();
        Assert.Contains("HomePanel", screen);
        Assert.True(TableManager.IsLoaded);
        Assert.NotEqual(string.Empty, Game.userData.username);
        Assert.Equal(Game.userData.username, Game.duelData.player);
    }
}
