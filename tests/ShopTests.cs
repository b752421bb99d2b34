/*
 * Every one of the ten store rows has a card with its name, top speed and price. Buying needs
 * enough coins and a confirmation, and a bought bike can become the riding one. BuySuccess("1")
 * adds 100 coins, and bike 2 costs 50 of them.
 */
using UnityEngine;
using Xunit;

public class ShopTests : PlayTest
{
    const string Cards = "UI/StorePanel/Scroll View (1)/Viewport/Content/";
    /// <summary>
    /// The first card is a plain BikeBox and clones follow it, so clone [0] is the second bike's
    /// card.
    /// </summary>
    const string Bike2 = Cards + "BikeBox(Clone)[0]/";

    [Fact]
    public void ShopShowsEveryBikeAndABoughtBikeBecomesTheRidingBike()
    {
        SDK.instance.BuySuccess("1"); // 100 coins, as the store reports a purchase
        Do("click UI/HomePanel/ButtonStore_Click");
        StoreRow[] rows = TableManager.StoreTable.GetRows();
        Assert.Equal(10, rows.Length);
        for (int i = 0; i < rows.Length; i++)
        {
            string card = Cards + (i == 0 ? "BikeBox/" : "BikeBox(Clone)[" + (i - 1) + "]/");
            Assert.Equal(rows[i].Name, Text(card + "name"));
            Assert.Equal(rows[i].MaxSpeed.ToString(), Text(card + "maxSpeed"));
            Assert.Equal(rows[i].Coins.ToString(), Text(card + "price"));
        }
        // Two right steps move the selected bike from 1 to 3.
        Do("click UI/StorePanel/ButtonRightClick");
        Do("click UI/StorePanel/ButtonRightClick");
        Assert.Equal(3, UI.storePanel.bikeid);

        Do("click " + Bike2 + "BuyButton"); // the card beside the middle one
        Assert.True(Shown("UI/MessagePanel/storelockobj"));
        Do("click UI/MessagePanel/storelockobj/Image/ButtonOk");
        Assert.False(Shown("UI/MessagePanel"));
        Assert.Equal(50, Game.userData.coins);
        Assert.Equal("50", Text("UI/StorePanel/totalCoins"));
        Assert.Equal(new[] { 1, 2 }, Game.userData.bikes);
        Do("click UI/StorePanel/ButtonLeftClick");
        Assert.Equal(2, UI.storePanel.bikeid);

        Do("click " + Bike2 + "UseButton");
        Assert.Equal(2, Game.userData.bikeId);
        Assert.True(Shown("UI/ClassifyPanel")); // opened from home: back to the city screen
        Do("click UI/ClassifyPanel/ButtonBack_Click");
        OpenStage(2);
        // The stage spawns bike2(Clone), the prefab for the chosen bike id.
        Assert.NotNull(GameObject.Find("GameController/Roads/StartPoint/bike2(Clone)"));
    }

    [Fact]
    public void TooFewCoinsAreRefusedAndAPurchaseAfterACancelChargesOnce()
    {
        Do("click UI/HomePanel/ButtonStore_Click");
        Do("click UI/StorePanel/ButtonRightClick");
        Do("click " + Bike2 + "BuyButton");
        // With zero coins the buy opens the ad prompt instead of the purchase confirmation and
        // charges nothing.
        Assert.True(Shown("UI/MessagePanel/adlockobj"));
        Assert.False(Shown("UI/MessagePanel/storelockobj"));
        Assert.Equal(0, Game.userData.coins);
        Assert.False(Game.userData.HasBike(2));
        Do("click UI/MessagePanel/adlockobj/CloseButton");

        SDK.instance.BuySuccess("1");
        Do("click " + Bike2 + "BuyButton");
        // The confirmation's plain Button cancels, so coins stay at 100 and the bike is not owned;
        // only ButtonOk charges.
        Do("click UI/MessagePanel/storelockobj/Image/Button");
        Assert.False(Shown("UI/MessagePanel"));
        Assert.Equal(100, Game.userData.coins);
        Assert.False(Game.userData.HasBike(2));

        Do("click " + Bike2 + "BuyButton");
        Do("click UI/MessagePanel/storelockobj/Image/ButtonOk");
        Assert.Equal(50, Game.userData.coins);
        Assert.True(Game.userData.HasBike(2));
        // Coins and ownership both survive a restart.
        Restart();
        Assert.Equal(50, Game.userData.coins);
        Assert.True(Game.userData.HasBike(2));
    }
}
