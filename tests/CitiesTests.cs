/*
 * Drives the city picker on the classify panel: the common and high buttons each show their own
 * group of cities, and a locked city shows the stars it needs. A payment alone unlocks nothing
 * until the store reports the purchase. Reaching a star total unlocks the next city and keeps it
 * after a restart.
 */
using System.Linq;
using Xunit;

public class CitiesTests : GameTest
{
    const string Cities = "UI/ClassifyPanel/";

    /// <summary>
    /// Uses activeInHierarchy, so a node under an inactive parent counts as not active even when it
    /// is switched on itself.
    /// </summary>
    static bool Active(string path) => GameHost.Find(Cities + path).activeInHierarchy;

    [Fact]
    public void CommonAndHighButtonsOpenTheCitiesAndSelectAnUnlockedOne()
    {
        Do("click UI/HomePanel/ButtonCommom_Click");
        Assert.True(Active("commom/xian"));
        Assert.False(Active("high"));
        Do("click " + Cities + "commom/TypeButtonClick(1)");
        Assert.True(Active("commom/TypeButtonClick(1)/select"));

        Do("click " + Cities + "ButtonBack_Click");
        Do("click UI/HomePanel/ButtonHigh_Click");
        Assert.True(Active("high/hangzhou"));
        Assert.False(Active("commom"));
        // In the high group, button 8 replaces the hangzhou view with xian and marks that button
        // selected.
        Do("click " + Cities + "high/TypeButtonClick(8)");
        Assert.True(Active("high/xian"));
        Assert.False(Active("high/hangzhou"));
        Assert.True(Active("high/TypeButtonClick(8)/select"));
    }

    [Fact]
    public void LockedCityTellsTheStarsItNeedsAndPaymentLeavesItLocked()
    {
        Do("click UI/HomePanel/ButtonCommom_Click");
        Do("click " + Cities + "commom/TypeButtonClick(3)");
        string screen = Screen();
        // City 3 is expected to need 80 stars; with no stars earned the counter reads 0/80, and
        // the city's own view stays hidden.
        Assert.Contains("lockHint: \"需要80颗星星解锁\"", screen);
        Assert.Contains("lockStar: \"0/80\"", screen);
        Assert.False(Active("commom/shanghai"));
        Do("click " + Cities + "lockobj/CloseLockOnclick");
        Assert.False(Active("lockobj"));

        // Paying for city 2 closes the lock dialog but must neither add it to unlockCity nor
        // change the shown city.
        Do("click " + Cities + "commom/TypeButtonClick(2)");
        Do("click " + Cities + "lockobj/UnlockPay");
        Assert.False(Active("lockobj"));
        Assert.DoesNotContain(2, Game.userData.unlockCity);
        Assert.True(Active("commom/xian"));

        // only a purchase the store reports unlocks the city the player asked for
        SDK.instance.BuySuccess("7");
        // The store's product id 7 differs from the city number; the city that gets unlocked is 2,
        // the one last asked for.
        Assert.Contains(2, Game.userData.unlockCity);
        Assert.False(Active("commom/TypeButtonClick(2)/lock"));
        Do("click " + Cities + "commom/TypeButtonClick(2)");
        Assert.True(Active("commom/beijin"));
    }

    [Fact]
    public void CitiesUnlockWhenTheTotalStarsReachTheirNumber()
    {
        Game.userData.stars = Enumerable.Repeat(3, 13).ToList();   // 39 stars
        Do("click UI/HomePanel/ButtonCommom_Click");
        // At 39 stars city 2 stays locked, so its threshold lies above 39.
        Assert.True(Active("commom/TypeButtonClick(2)/lock"));
        Assert.DoesNotContain(2, Game.userData.unlockCity);

        Do("click " + Cities + "ButtonBack_Click");
        Game.userData.stars.Add(1);                                 // 40 stars
        // After reopening, the panel must show 40 as the total; city 2 opens while city 3 stays
        // locked.
        Do("click UI/HomePanel/ButtonCommom_Click");
        Assert.Contains("total: \"40\"", Screen());
        Assert.False(Active("commom/TypeButtonClick(2)/lock"));
        Assert.True(Active("commom/TypeButtonClick(3)/lock"));
        Do("click " + Cities + "commom/TypeButtonClick(2)");
        Assert.True(Active("commom/beijin"));
        // The unlock is kept in userData.unlockCity, so it must still be there after Restart.
        Restart();
        Assert.Contains(2, Game.userData.unlockCity);
    }
}
