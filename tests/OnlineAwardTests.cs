/*
 * The home screen's online gift shows a 10 to 30 coin reward that pays once, then a countdown
 * blocks the gift until it ends. Each opening steps the countdown through 120, 360, 900 and 1800
 * seconds, then 3600 from then on. The tests shorten it by writing countDownTime directly.
 */
using UnityEngine.UI;
using Xunit;

public class OnlineAwardTests : GameTest
{
    const string Gift = "UI/HomePanel/OnlineAward";

    [Fact]
    public void GiftPaysItsCoinsOnceThenCountsDown()
    {
        Do("click " + Gift);
        string coinText = UI.homePanel.OAcoinText[0].text;
        // The label is "X" followed by the amount, so Substring(1) leaves the number.
        int coin = int.Parse(coinText.Substring(1));
        Assert.InRange(coin, 10, 30);
        Assert.Contains("coin: \"X" + coin + "\"", Screen());
        Do("click " + Gift + "/Image/Button");
        Assert.Equal(coin, Game.userData.coins);
        Assert.Contains("totalCoins: \"" + coin + "\"", Screen());
        Assert.StartsWith("refused", host.Do("click " + Gift + "/Image/Button"));
        Assert.Equal(coin, Game.userData.coins);
        Do("click " + Gift + "/Image/CloseOnlineAward");

        Do("wait 2");
        // Two seconds into the 120-second countdown, the label reads 00:01:5x.
        Assert.Matches("Text: \"00:01:5[0-9]\"", Screen());
        Assert.StartsWith("refused", host.Do("click " + Gift));

        // the countdown's end frees a second gift, which pays too
        UI.homePanel.countDownTime = 1.5f;
        Do("wait 2.5");
        Do("click " + Gift);
        int second = int.Parse(UI.homePanel.OAcoinText[0].text.Substring(1));
        Do("click " + Gift + "/Image/Button");
        Assert.Equal(coin + second, Game.userData.coins);
    }

    [Fact]
    public void CountdownStepsUpAndItsEndFreesTheGift()
    {
        foreach (float expected in new float[] { 120, 360, 900, 1800, 3600, 3600 })
        {
            Do("click " + Gift);
            Assert.Equal(expected, UI.homePanel.countDownTime);
            Assert.True(UI.homePanel.timeOgj.activeSelf);
            Do("click " + Gift + "/Image/CloseOnlineAward");
            UI.homePanel.countDownTime = 1.5f;
            // At 1.1 s of a 1.5 s countdown the timer still shows; by 2.1 s it has ended and the
            // gift button is enabled again.
            Do("wait 1.1");
            Assert.True(UI.homePanel.timeOgj.activeSelf);
            Do("wait 1");
            Assert.False(UI.homePanel.timeOgj.activeSelf);
            Assert.True(Find<Button>(Gift).enabled);
        }
    }
}
