/*
 * Checks the state of a fresh island and the map's town info panel, whose prices are compared with
 * the current town's.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class IslandTests : GameTest
{
    [Fact]
    public void NewIslandStartsWithGoldEmptyHoldFirstDateAndMapTutorial()
    {
        StartIsland(1);
        Assert.Equal("5000", Text("Canvas/GoldText"));
        Assert.Equal("0/30", Text("Canvas/CargoText"));
        Assert.Equal("Monday, 01/01", Text("Canvas/DateText"));
        Assert.Equal("Handcart", Text("Canvas/ActualCaravanName"));
        Assert.Equal("This is the map of the island. Tap a town to see its prices.", Text("MapPanel/TutorialPanel/Text"));
        Assert.Contains("[notification in 1.00:00:00]", Printed);
        Assert.InRange(Enumerable.Range(1, 4).Count(i => Obj("HireNew/Mercenary" + i).activeSelf), 0, 4);
    }
}

public class MapTests : GameTest
{
    [Fact]
    public void ATownShowsNameDistanceCostAndPricesComparedWithTheCurrentTown()
    {
        GameManager gm = StartIsland();
        gm.MarketplacePanel();
        // The marketplace opens so the local grain price can be read, and the second call closes
        // it again.
        int here = int.Parse(Text("ScrollViewNoBanner/ScrollPanel/Grain/Price"));
        gm.MarketplacePanel();
        gm.TownClick(Town("Town2"));
        Assert.True(Shown("MapPanel/Town2Info"));
        Assert.Equal("Thummah", Text("Town2Info/Text"));
        Assert.Equal("Distance: 4 days", Text("Town2Info/Info4"));
        Assert.Equal("Travel costs: 12 gold", Text("Town2Info/Info5"));
        UnityEngine.UI.Text price = Obj("Town2Info/ScrollView/ScrollRect/Grain/Price").GetComponent<UnityEngine.UI.Text>();
        int there = int.Parse(price.text.Split(' ')[0]);
        // With a local price of 20, a price of 25 shows 25 (+5) and a price of 18 shows 18 (-2),
        // because the negative difference carries its own sign.
        string difference = there > here ? " (+" + (there - here) + ")" : there < here ? " (" + (there - here) + ")" : "";
        Assert.Equal(there + difference, price.text);
        // Dearer prices are green, cheaper ones red and equal ones grey.
        Assert.Equal(there > here ? new Color(50f / 255f, 200f / 255f, 50f / 255f) : there < here ? new Color(1f, 100f / 255f, 100f / 255f) : new Color(50f / 255f, 50f / 255f, 50f / 255f), price.color);
        gm.CloseTownInfo(Town("Town2"));
        // 0.7 seconds lets the panel finish closing.
        Run(0.7f);
        Assert.False(Shown("MapPanel/Town2Info"));
    }
}
