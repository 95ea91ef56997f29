/*
 * Trades in the current town's marketplace through GameManager's buy and sell methods, with the
 * stock, gold and a second town's price set in the save through Reload. The amounts are then
 * checked in the row, gold, cargo and income texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MarketTests : GameTest
{
    const string Row = "ScrollViewNoBanner/ScrollPanel/";

    static int Number(string path) { return int.Parse(Text(path)); }

    [Fact]
    public void BuyingAndSellingMoveGoldCargoOwnedAndStock()
    {
        StartIsland();
        GameManager gm = Reload(() => PlayerPrefs.SetInt("Town1CoalStock1", 500));
        gm.MarketplacePanel();
        Assert.Equal("Dimask", Text("MarketplacePanel/ActualTownName"));
        int price = Number(Row + "Coal/Price");
        gm.Buy(1);
        gm.Buyx10(1);
        // One plus ten makes 11 owned, taken from the 500 in stock.
        Assert.Equal("11", Text(Row + "Coal/Owned"));
        Assert.Equal(489, Number(Row + "Coal/Stock"));
        Assert.Equal(5000 - 11 * price, Number("Canvas/GoldText"));
        Assert.Equal("11/30", Text("Canvas/CargoText"));
        gm.BuyMax(1);
        Assert.Equal("30/30", Text("Canvas/CargoText"));
        gm.Sell(1);
        Assert.Equal("29", Text(Row + "Coal/Owned"));
        // Selling back everything at the unchanged price restores the stock, the gold and an
        // income of 0.
        gm.SellAll(1);
        Assert.Equal("0/30", Text("Canvas/CargoText"));
        Assert.Equal(500, Number(Row + "Coal/Stock"));
        Assert.Equal(5000, Number("Canvas/GoldText"));
        Assert.Equal("Overall income: 0", Text("Canvas/IncomeText"));
    }

    [Fact]
    public void AFullHoldTooLittleGoldAndAnEmptyStockEachGiveTheirNotice()
    {
        StartIsland();
        GameManager gm = Reload(() =>
        {
            PlayerPrefs.SetInt("Town1GrainStock1", 0);
            PlayerPrefs.SetInt("Town1CoalStock1", 100);
            PlayerPrefs.SetInt("Gold1", 2500);
        });
        gm.Buy(0);
        Assert.Equal("Not enough stock.", Notice());
        // 3.1 seconds is waited after each notice before the next one is produced.
        Run(3.1f);
        // 2500 gold with 100 coal in stock fills the 30 places, so one more coal finds no room.
        gm.BuyMax(1);
        gm.Buy(1);
        Assert.Equal("Not enough cargo space.", Notice());
        Run(3.1f);
        gm.SellAll(1);
        // With 10 gold, a single coal is unaffordable.
        Reload(() => PlayerPrefs.SetInt("Gold1", 10)).Buy(1);
        Assert.Equal("Not enough gold.", Notice());
        Run(3.1f);
        Script<GameManager>().BuyMax(1);
        Assert.Equal("Not enough gold or cargo space.", Notice());
    }

    [Fact]
    public void OnIslandOneSaltAndWineShowTheirGoalAndTheRestAreUnavailable()
    {
        StartIsland().MarketplacePanel();
        Assert.Equal("Unlocks at 20000 income", Text(Row + "Salt/LockedPanel"));
        Assert.Equal("Unlocks at 40000 income", Text(Row + "Wine/LockedPanel"));
        Assert.Equal("Not sold on this island", Text(Row + "Spices/LockedPanel"));
        Assert.Equal("Not sold on this island", Text(Row + "Weapon/LockedPanel"));
        Assert.True(Shown(Row + "Grain/Price"));
    }

    [Fact]
    public void SellingAfterATripAbovePurchasePriceRaisesIncome()
    {
        StartIsland();
        GameManager gm = Reload(() => PlayerPrefs.SetInt("Town1GrainStock1", 500));
        gm.Buyx10(0);
        int paid = 5000 - Number("Canvas/GoldText");
        // Before the trip, Town2's grain price is set to 100, so the 10 grain sell for 1000 and
        // the income is 1000 less what was paid.
        Reload(() => PlayerPrefs.SetInt("Town2GrainPrice1", 100));
        Travel("Town2");
        Script<GameManager>().SellAll(0);
        Assert.Equal("Overall income: " + (1000 - paid), Text("Canvas/IncomeText"));
    }
}
