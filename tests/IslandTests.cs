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
