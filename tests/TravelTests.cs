/*
 * Checks caravan travel through the GameManager and the PlayerPrefs keys for island 1: trip cost,
 * the animated travel panel, the date and town saved on arrival, refusal when gold is short, price
 * changes on the third trip, and the season and speed change on its date.
 */
using UnityEngine;
using Xunit;

public class TravelTests : GameTest
{
    public TravelTests() { PlayerPrefs.SetInt("MaxAccidentsChosenValue", 0); }

    [Fact]
    public void ATripPaysItsCostMovesTheCaravanAndEndsSavedInTheTownDaysLater()
    {
        GameManager gm = StartIsland();
        gm.TownClick(Town("Town2"));
        gm.TravelTo("Town2");
        // 4988 is the gold left after paying for the trip, and the saved Gold1 matches it after
        // arrival.
        Assert.Equal("4988", Text("Canvas/GoldText"));
        Assert.True(Shown("Canvas/TravelPanel"));
        Vector3 start = Obj("Canvas/CaravanTravelImage").transform.position;
        Run(1);
        Assert.NotEqual(start.x, Obj("Canvas/CaravanTravelImage").transform.position.x);
        // After a further 6 seconds the travel panel closes and the arrival date and town are
        // saved.
        Run(6);
        Assert.False(Shown("Canvas/TravelPanel"));
        Assert.Equal("Friday, 05/01", Text("Canvas/DateText"));
        Assert.Equal("Town2", PlayerPrefs.GetString("ActualTown1"));
        Assert.Equal(4988, PlayerPrefs.GetInt("Gold1"));
        gm.MarketplacePanel();
        Assert.Equal("Thummah", Text("MarketplacePanel/ActualTownName"));
        // Travelling on island 2 must leave island 1's saved date unchanged, which the reload of
        // island 1 checks.
        StartIsland(2);
        Travel("Town2");
        StartIsland(1);
        Assert.Equal("Friday, 05/01", Text("Canvas/DateText"));
    }

    [Fact]
    public void WithoutTheGoldForTheTripTheCaravanStays()
    {
        StartIsland();
        // 5 gold is too little for the trip, so TravelTo shows a notice and never opens the travel
        // panel.
        GameManager gm = Reload(() => PlayerPrefs.SetInt("Gold1", 5));
        gm.TownClick(Town("Town2"));
        gm.TravelTo("Town2");
        Assert.False(Shown("Canvas/TravelPanel"));
        Assert.Equal("Not enough gold.", Notice());
    }

    [Fact]
    public void PricesChangeOnEveryThirdTrip()
    {
        StartIsland();
        Travel("Town2");
        Travel("Town1");
        // Sums three of Town3's prices; two trips leave them as they are and the third trip must
        // change the sum.
        int before = PlayerPrefs.GetInt("Town3GrainPrice1") + PlayerPrefs.GetInt("Town3CoalPrice1") + PlayerPrefs.GetInt("Town3FishesPrice1");
        Travel("Town2");
        int after = PlayerPrefs.GetInt("Town3GrainPrice1") + PlayerPrefs.GetInt("Town3CoalPrice1") + PlayerPrefs.GetInt("Town3FishesPrice1");
        Assert.NotEqual(before, after);
    }

    [Fact]
    public void TheSeasonChangesOnItsDateAndWithItTheSpeed()
    {
        // Starts on day 19 of month 3, so one trip moves the date into spring and the speed shown
        // goes from 0.6 to 0.9.
        PlayerPrefs.SetInt("Year1", 1);
        PlayerPrefs.SetInt("Month1", 3);
        PlayerPrefs.SetInt("Day1", 19);
        StartIsland();
        Assert.Equal("0.6", Text("Canvas/CaravanSpeedText"));
        Travel("Town2");
        Assert.Equal("Spring", PlayerPrefs.GetString("Season1"));
        Assert.Equal("0.9", Text("Canvas/CaravanSpeedText"));
    }
}
