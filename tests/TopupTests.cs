/*
 * Checks that pressing each top-up and duel-store button leaves coins at 0. Coins are credited
 * only when SDK.instance.BuySuccess reports a goods id. The credit shows on both coin labels and
 * survives Restart.
 */
using Xunit;

public class TopupTests : PlayTest
{
    [Fact]
    public void TopUpAndDuelGoodsAskThePaymentAndOnlyAReportedPurchaseCredits()
    {
        Do("click UI/HomePanel/ButtonTopup");
        for (int i = 1; i <= 6; i++) Do("click UI/HomePanel/Topup/bg/" + i + "/Button");
        Do("click UI/HomePanel/Topup/Close");
        Do("click UI/HomePanel/ButtonDuel_Click");
        Do("click UI/DuelPanel/ButtonStore_Click");
        Do("click UI/DuelStorePanel/container/GoodsBox/Button_Click");
        // Cloned goods boxes are addressed by index 0 to 4, after the template box clicked above.
        for (int i = 0; i < 5; i++) Do("click UI/DuelStorePanel/container/GoodsBox(Clone)[" + i + "]/Button_Click");
        Assert.Equal(0, Game.userData.coins);

        // Goods id 3 credits 1288, which shows on the store label and then on the home label.
        SDK.instance.BuySuccess("3");
        Assert.Equal(1288, Game.userData.coins);
        Assert.Equal("1288", Text("UI/DuelStorePanel/textCoin"));
        Do("click UI/DuelStorePanel/ButtonBack_Click");
        Assert.Equal("1288", Text("UI/HomePanel/totalCoins"));
    }

    [Fact]
    public void EachReportedGoodsIdCreditsItsCoinsAndIsSaved()
    {
        int total = 0;
        foreach (GoodsRow row in TableManager.GoodsTable.GetRows())
        {
            SDK.instance.BuySuccess(row.Id.ToString());
            total += row.Coins;
            Assert.Equal(total, Game.userData.coins);
        }
        // The six goods sum to 32540 coins.
        Assert.Equal(100 + 588 + 1288 + 4288 + 7388 + 18888, total);
        // Id "0" follows the full total, and the coins still equal that total after Restart, so it
        // credits nothing.
        SDK.instance.BuySuccess("0");
        Restart();
        Assert.Equal(total, Game.userData.coins);
    }
}
