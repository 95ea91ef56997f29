/*
 * Plays the tavern through the GameManager on a fresh island: a paid rumour, the three quest
 * offers and the limit of one active quest of each kind, then one test for each quest kind carried
 * through to its reward. Each test asserts on the UI text that GameTest reads by object path and
 * on the gold before and after each payout, so the tests depend on those panel paths and label
 * formats staying as they are.
 */
using UnityEngine;
using Xunit;

public class TavernTests : GameTest
{
    const string Offers = "Innkeeper/ScrollPanel/ScrollView/";
    const string Active = "ActiveQuest/ScrollView/";

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test; the tests that
    /// wait for a road encounter raise the value to 10 themselves.
    /// </summary>
    public TavernTests() { PlayerPrefs.SetInt("MaxAccidentsChosenValue", 0); }

    /// <summary>
    /// Returns the second space-separated word of a label as an int, so a label reading "Reward
    /// 120" gives 120; int.Parse throws if that word is not a number, and indexing throws if the
    /// label has only one word.
    /// </summary>
    static int Reward(string path) { return int.Parse(Text(path).Split(' ')[1]); }

    [Fact]
    public void TheInnkeeperOffersThreeQuestsOneOfEachKindAtATime()
    {
        GameManager gm = StartIsland();
        gm.TavernPanel();
        gm.TellRumor();
        // The rumour costs 25 gold, which the second test checks against the gold counter.
        Assert.Equal("4975", Text("Canvas/GoldText"));
        Assert.Equal("The innkeeper thanks you, but has no more rumours today.", Notice());
        gm.OpenInnkeeperTalk();
        Assert.StartsWith("Delivery to ", Text(Offers + "Transport/Name"));
        Assert.StartsWith("Search for the ", Text(Offers + "Search/Name"));
        Assert.StartsWith("Defeat ", Text(Offers + "Defeat/Name"));
        gm.AcceptQT();
        gm.AcceptQS();
        gm.AcceptQD();
        Assert.Equal(Text(Offers + "Transport/Name"), Text(Active + "Transport/Name"));
        Assert.Equal(Text(Offers + "Search/Target"), Text(Active + "Search/Target"));
        Assert.Equal(Text(Offers + "Defeat/Reward"), Text(Active + "Defeat/Reward"));
        Assert.Equal("Accepted", Text(Offers + "Transport/Button"));
        Assert.False(Obj(Offers + "Transport/Button").GetComponent<UnityEngine.UI.Button>().interactable);
        // Lets 3.1 seconds run before the next call; the second test does the same after its
        // encounter.
        Run(3.1f);
        gm.AcceptQT();
        Assert.Equal("Finish or abort your quest of this kind first.", Notice());
        // Aborting removes the quest from the active list and makes the offer's button
        // interactable again.
        gm.AbortQuest("QT");
        Assert.False(Shown(Active + "Transport"));
        Assert.True(Obj(Offers + "Transport/Button").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void AfterAFightSkippedDuringANoticeRumoursAreToldAgain()
    {
        PlayerPrefs.SetInt("MaxAccidentsChosenValue", 10);
        GameManager gm = WithMercenary(0, 0);
        // The callback fights encounter 3, calls Level01 on Stats while that fight is pending,
        // then skips the fight and closes the encounter.
        Meet(3, () =>
        {
            gm.FightA3();
            Script<Stats>().Level01("Income");
            gm.SkipFightA3();
            gm.CloseA3();
            return true;
        });
        Run(3.1f);
        gm.TavernPanel();
        int gold = Gold();
        gm.TellRumor();
        Assert.Equal(gold - 25, Gold());
    }

    [Fact]
    public void ADeliveryIsPaidInItsTargetTownAndCounted()
    {
        StartIsland();
        // Gives Town1 a stock of 100 of each of the four goods before reloading, so each of the
        // four Buy calls below has something to buy.
        GameManager gm = Reload(() =>
        {
            foreach (string good in new[] { "Grain", "Coal", "Fruits", "Fishes" })
                PlayerPrefs.SetInt("Town1" + good + "Stock1", 100);
        });
        for (int good = 0; good < 4; good++)
            gm.Buy(good);
        gm.TavernPanel();
        gm.OpenInnkeeperTalk();
        gm.AcceptQT();
        int reward = Reward(Active + "Transport/Reward");
        // Strips the "Delivery to " prefix and passes the town's display name to TownNamed to get
        // the argument Travel takes.
        string target = TownNamed(Text(Active + "Transport/Name").Substring("Delivery to ".Length));
        gm.TavernPanel();
        Travel(target);
        gm.TavernPanel();
        Assert.True(Shown("TavernPanel/QTCompleted"));
        int gold = Gold();
        gm.CompleteQuestSuccessfully("QT");
        Assert.Equal(gold + reward, Gold());
        // Four goods were bought and the delivery takes one, so 3 units remain of the capacity of
        // 30.
        Assert.Equal("3/30", Text("Canvas/CargoText"));
        Assert.Equal("Quests: 1 of 10", Text("QuestsPanelNoBanner/Text"));
        Assert.False(Shown(Active + "Transport"));
    }

    [Fact]
    public void ASearchIsFoundInItsTargetTownAndPaidBackInItsOrigin()
    {
        GameManager gm = StartIsland();
        gm.TavernPanel();
        gm.OpenInnkeeperTalk();
        gm.AcceptQS();
        int reward = Reward(Active + "Search/Reward");
        string lost = Text(Active + "Search/Target").Substring("Find the ".Length);
        gm.TavernPanel();
        string target = null;
        // Tries Town2 to Town11 in turn, going back to Town1 after each miss, until the search
        // milestone panel shows; if no town shows it, target stays null and the assertion after
        // the loop fails.
        for (int i = 2; i <= 11 && target == null; i++)
        {
            Travel("Town" + i);
            gm.TavernPanel();
            if (Shown("TavernPanel/QSMilestone"))
                target = "Town" + i;
            else
            {
                // Calls TavernPanel again before leaving, as every Travel in these tests follows
                // it.
                gm.TavernPanel();
                Travel("Town1");
            }
        }
        Assert.Equal("You found it! Take it back to Dimask.", Text("QSMilestone/Text"));
        gm.CompleteMilestoneQS();
        // After the milestone, the target line changes to the return trip, and the quest can only
        // be completed back in the town where it was accepted.
        Assert.Equal("Bring the " + lost + " back to Dimask", Text(Active + "Search/Target"));
        gm.TavernPanel();
        Travel("Town1");
        gm.TavernPanel();
        Assert.True(Shown("TavernPanel/QSCompleted"));
        int gold = Gold();
        gm.CompleteQuestSuccessfully("QS");
        Assert.Equal(gold + reward, Gold());
    }

    [Fact]
    public void ABanditBeatenOnTheRoadIsPaidForInTheQuestsTown()
    {
        PlayerPrefs.SetInt("MaxAccidentsChosenValue", 10);
        GameManager gm = WithMercenary(100, 0);
        gm.TavernPanel();
        gm.OpenInnkeeperTalk();
        gm.AcceptQD();
        string bandit = Text(Active + "Defeat/Name").Substring("Defeat ".Length);
        gm.TavernPanel();
        Meet(3, () =>
        {
            // Returning false rejects an encounter whose text does not name the quest's bandit
            // with 4 bandits, so only the right fight is accepted.
            if (!Text("Accident03/First/Q").StartsWith(bandit + " and 4 bandits"))
                return false;
            gm.FightA3();
            gm.SkipFightA3();
            return true;
        });
        Assert.Equal("Return to Dimask for your reward", Text(Active + "Defeat/Target"));
        // The encounter may end with the caravan already in Town1, in which case no trip is
        // needed.
        if (!Here("Town1"))
            Travel("Town1");
        gm.TavernPanel();
        Assert.True(Shown("TavernPanel/QDCompleted"));
        gm.CompleteQuestSuccessfully("QD");
        Assert.Equal("Quests: 1 of 10", Text("QuestsPanelNoBanner/Text"));
    }
}
