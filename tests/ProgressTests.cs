/*
 * Checks progress that an island keeps: items found on the road and their effect on party
 * statistics, achievement bars and milestone notices, income milestones when profit is set
 * directly, and the daily gift. Where a test needs a starting state, it writes PlayerPrefs in the
 * action passed to Reload. Results are then read back from the displayed texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void ACrateItemShowsInTheAchievementsRaisesItsStatisticAndCanBeDiscarded()
    {
        PlayerPrefs.SetInt("MaxAccidentsChosenValue", 10);
        GameManager gm = StartIsland();
        // The check passed to Meet answers accident 1 with yes and reports whether that produced
        // an item, by looking for the 'You found the ' prefix.
        Meet(1, () =>
        {
            gm.YesA1();
            return Text("Accident01/Second").StartsWith("You found the ");
        });
        gm.AchievementsPanel();
        Assert.True(Shown("ScrollViewRegular/Item1"));
        Assert.False(Shown("ScrollViewRegular/NoItem"));
        string item = Text("ScrollViewRegular/Item1/Text");
        // An item line reads 'Name: Stat +value' with one of four stats, and the stat word picks
        // the canvas text it raises. For example, 'Clover: Chance to flee +4' picks
        // Canvas/ChanceToAvoidText.
        Assert.Matches(@"^.+: (Caravan speed|Party attack|Party defense|Chance to flee) \+[0-9.]+$", item);
        string stat = item.Contains("speed") ? "Canvas/CaravanSpeedText" : item.Contains("attack") ? "Canvas/PartyAttackText"
            : item.Contains("defense") ? "Canvas/PartyDefenseText" : "Canvas/ChanceToAvoidText";
        string raised = Text(stat);
        gm.ShowDiscardItemPanel(0);
        Assert.True(Shown("Item1/DiscardQuestion"));
        gm.NoDiscard(0);
        Assert.True(Shown("Item1/Text") && !Shown("Item1/DiscardQuestion"));
        gm.ShowDiscardItemPanel(0);
        gm.DiscardItem(0);
        Assert.False(Shown("ScrollViewRegular/Item1"));
        Assert.True(Shown("ScrollViewRegular/NoItem"));
        // The modifier is the number after the last '+'. Discarding the item must lower the shown
        // statistic, with any percent sign stripped, by exactly that amount to three decimals; 84%
        // with a +4 item becomes 80%.
        float modifier = float.Parse(item.Substring(item.LastIndexOf('+') + 1));
        Assert.Equal(float.Parse(raised.TrimEnd('%')) - modifier, float.Parse(Text(stat).TrimEnd('%')), 3);
        // The enchanted view replaces the regular list, so NoItem is hidden, and with nothing
        // bought all five enchanted slots show the no-item sprite.
        gm.EnchantedItems();
        Assert.False(Shown("ScrollViewRegular/NoItem"));
        for (int i = 1; i <= 5; i++)
            Assert.Equal("no-item", Obj("EnchantedItemsPanel/ScrollPanel/Item (" + i + ")/Image").GetComponent<Image>().sprite.name);
        gm.Items();
        Assert.True(Shown("ScrollViewRegular/NoItem"));
        Assert.False(Shown("AchievementsPanel/EnchantedItemsPanel"));
        // Reopening the achievements panel resets it to the regular items view.
        gm.EnchantedItems();
        gm.AchievementsPanel();
        Assert.False(Shown("AchievementsPanel/EnchantedItemsPanel"));
    }

    [Fact]
    public void AchievementsShowProgressAndMilestonesNotifyOnce()
    {
        StartIsland();
        // With 9 of 10 journeys recorded the bar reads 90.0%. One more trip reaches level 1 and
        // moves the goal to 100.
        GameManager gm = Reload(() => PlayerPrefs.SetInt("OverallTravels", 9));
        Assert.Equal("Journeys: 9 of 10", Text("TravelsPanelNoBanner/Text"));
        Assert.Equal("90.0%", Text("TravelsPanelNoBanner/Slider"));
        gm.AchievementsPanel();
        Assert.True(Shown("Canvas/AchievementsPanel"));
        Assert.Equal("Income: 0 of 10000", Text("IncomePanelNoBanner/Text"));
        Assert.Equal("Fights won: 0 of 3", Text("FightsWonPanelNoBanner/Text"));
        Stats stats = Script<Stats>();
        // Calling a level method directly shows that level's goal as a notice. Each notice is
        // followed by 3.1 seconds of play before the next one is expected.
        stats.Level01("Income");
        Assert.Equal("Earn 10000 gold of income", Notice());
        Run(3.1f);
        stats.Level04("FightsLost");
        Assert.Equal("Lose 1000 fights", Notice());
        Run(3.1f);
        gm.AchievementsPanel();
        PlayerPrefs.SetInt("MaxAccidentsChosenValue", 0);
        Travel("Town2");
        Assert.Equal("Journeys: level 1 reached", Notice());
        Assert.Equal("Journeys: 10 of 100", Text("TravelsPanelNoBanner/Text"));
        Run(3.1f);
        // The console is blanked by hand, so an empty notice after the next trip proves that the
        // level-1 milestone is not announced a second time.
        Obj("Canvas/Console").GetComponent<Text>().text = "";
        Travel("Town1");
        Assert.Equal("", Notice());
    }

    [Fact]
    public void AProfitJumpNotifiesItsFirstMilestoneAndALoadNone()
    {
        StartIsland();
        // Loading a profit of 2000000, which is already past several milestones, announces none of
        // them.
        Reload(() => PlayerPrefs.SetInt("OverallProfit", 2000000));
        Assert.Equal("", Notice());
        Assert.Equal("Income: 2000000 of 100000000", Text("IncomePanelNoBanner/Text"));
        // A jump to 100000000 announces level 4, the one level crossed. Resetting to 0 and
        // climbing to 2000000 right away leaves the level-4 notice on screen. The same steps after
        // 3.1 seconds announce level 1, the lowest level crossed.
        Script<Stats>().SetOverallProfit(100000000, false);
        Assert.Equal("Income: level 4 reached", Notice());
        Script<Stats>().SetOverallProfit(0, true);
        Script<Stats>().SetOverallProfit(2000000, false);
        Assert.Equal("Income: level 4 reached", Notice());
        Run(3.1f);
        Script<Stats>().SetOverallProfit(0, true);
        Script<Stats>().SetOverallProfit(2000000, false);
        Assert.Equal("Income: level 1 reached", Notice());
    }

    [Fact]
    public void ADailyGiftOpensOnALaterDayAndPaysTheChosenChest()
    {
        StartIsland();
        // Storing the day after today's day of year, with 365 wrapping to 1, makes the stored day
        // differ from today, and that opens the gift panel. For example, day 40 stores 41.
        GameManager gm = Reload(() => PlayerPrefs.SetInt("LastDayOfYearRecorded", DateTime.Today.DayOfYear % 365 + 1));
        Assert.True(Shown("Canvas/DailyBonusPanel"));
        Run(0.1f);
        Assert.Equal("Daily gift: pick one chest.", Text("DailyBonusPanel/First/Text"));
        // Choosing a chest disables the other chests at once, but the continue button appears only
        // about 1.6 seconds later.
        Obj("First/Chest2").GetComponent<ChestManager>().Choose();
        Assert.False(Obj("First/Chest1").GetComponent<Button>().interactable);
        Assert.False(Shown("First/Button"));
        Run(1.6f);
        Assert.True(Shown("First/Button"));
        string won = Text("DailyBonusPanel/First/Text");
        int gold = Gold();
        gm.SecondDailyGiftPanel();
        string paid = Text("DailyBonusPanel/Second/Text");
        // The fourth word of the second text carries the amount. A bag adds it to gold, and a
        // crate shows it as cargo out of 30.
        if (won == "A bag of gold!")
            Assert.Equal(gold + int.Parse(paid.Split(' ')[3]), Gold());
        else
        {
            Assert.Equal("A crate of goods!", won);
            Assert.Equal(paid.Split(' ')[3] + "/30", Text("Canvas/CargoText"));
        }
        gm.CloseDailyGiftPanel();
        Assert.False(Shown("Canvas/DailyBonusPanel"));
        // After the panel has been closed, a reload on the same day does not open it again.
        Reload();
        Assert.False(Shown("Canvas/DailyBonusPanel"));
    }
}
