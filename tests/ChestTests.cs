/*
 * Opening the win panel's bonus chest must add 10 to 30 coins, shown as X and the amount; the ad
 * button must double the award only once, and the total must survive a restart.
 */
using Xunit;

public class ChestTests : PlayTest
{
    [Fact]
    public void BonusChestPaysTenToThirtyAndTheAdButtonPaysItOnceMore()
    {
        Win(2);
        int before = Game.userData.coins;
        Do("click UI/WinPanel/NewResult/ButtonOclick");
        int coin = Game.userData.coins - before;
        Assert.InRange(coin, 10, 30);
        Assert.Equal("X" + coin, Text("UI/WinPanel/NewResult/award/coin"));
        Assert.Equal(Game.userData.coins.ToString(), Text("UI/WinPanel/totalCoins"));

        Do("click UI/WinPanel/NewResult/award/adButton");
        Assert.Equal(before + 2 * coin, Game.userData.coins);
        Assert.Equal("X" + 2 * coin, Text("UI/WinPanel/NewResult/award/coin"));
        // The second ad click goes through host.Do so its reply can be read; it must begin with
        // refused and leave the coins unchanged.
        Assert.StartsWith("refused", host.Do("click UI/WinPanel/NewResult/award/adButton"));
        Assert.Equal(before + 2 * coin, Game.userData.coins);

        Do("click UI/WinPanel/NewResult/award/Close");
        Do("wait 0.7");
        Assert.False(Shown("UI/WinPanel/NewResult"));
        Restart();
        Assert.Equal(before + 2 * coin, Game.userData.coins);
    }
}
