/*
 * Drives the five road accidents through GameManager's answer methods during real trips between
 * Town1 and Town2, as a player would. Meet and Travel from GameTest run the frames and hand each
 * meeting to a callback. A callback that returns false waits for a later meeting, which allows
 * outcomes that depend on rolls to be collected. Each check reads the accident panels, the gold
 * and cargo texts, time scale and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AccidentTests : GameTest
{
    /// <summary>
    /// This runs after GameTest's constructor has wiped PlayerPrefs and before any scene loads, so
    /// every island in these tests reads the value from its save.
    /// </summary>
    public AccidentTests() { PlayerPrefs.SetInt("MaxAccidentsChosenValue", 10); }

    /// <summary>
    /// Builds paths such as Accident01/Second; the single-digit accident numbers supply the second
    /// digit.
    /// </summary>
    static string Page(int accident, string page) { return Text("Accident0" + accident + "/" + page); }

    /// <summary>
    /// CargoText reads like 11/30, and the part before the slash is the load, 11.
    /// </summary>
    static int Cargo() { return int.Parse(Text("Canvas/CargoText").Split('/')[0]); }

    [Fact]
    public void CratesPauseTheTripAndGiveWhatTheyHold()
    {
        GameManager gm = StartIsland();
        Meet(1, () =>
        {
            Vector3 at = Caravan();
            // A second of frames with the panel open must not move the caravan, so the trip is
            // paused while the player decides.
            Run(1);
            Assert.Equal(at.x, Caravan().x);
            int cargo = Cargo();
            gm.YesA1();
            string found = Page(1, "Second");
            // The order of the branches matters, because the item and map messages also start with
            // You found; only the last branch reads an amount, the third word, as in You found 5 …
            // giving 5.
            if (found.StartsWith("You found the "))
                Assert.StartsWith(found.Substring(14, 6), Text("ScrollViewRegular/Item1/Text"));
            else if (found.StartsWith("You found a map"))
                Assert.True(PlayerPrefs.HasKey("UnlockedIsland2"));
            else if (found.StartsWith("You found "))
                Assert.Equal(cargo + int.Parse(found.Split(' ')[2]), Cargo());
            else
                Assert.Equal("The crates are empty.", found);
            // Closing must set time scale back to 1, or the rest of the trip would not run.
            gm.CloseA1();
            Assert.Equal(1f, Time.timeScale);
            return true;
        });
    }

    [Fact]
    public void CratesLeftBehindGiveNothing()
    {
        GameManager gm = StartIsland();
        Meet(1, () =>
        {
            gm.NoA1();
            Assert.Equal("You left the crates behind.", Page(1, "Second"));
            gm.CloseA1();
            // Closing returns the panel to its first page, ready for the next meeting.
            Assert.True(Obj("Accident01/First").activeSelf && !Obj("Accident01/Second").activeSelf);
            return true;
        });
    }

    [Fact]
    public void WithTheIslandMilestoneReachedCratesCanHoldTheMapToTheNextIsland()
    {
        StartIsland();
        // A save with 60000 profit allows the map result, and the callback returns false for any
        // other result, so Meet keeps travelling until it appears.
        GameManager gm = Reload(() => PlayerPrefs.SetInt("OverallProfit", 60000));
        Meet(1, () =>
        {
            gm.YesA1();
            // The panel is left open here, so Travel's default answer closes it.
            return Page(1, "Second") == "You found a map to a new island!";
        });
        Assert.True(PlayerPrefs.HasKey("UnlockedIsland2"));
    }

    [Fact]
    public void HelpingTheStrangerCostsFiftyGold()
    {
        GameManager gm = StartIsland();
        Meet(2, () =>
        {
            int gold = Gold();
            gm.HelpA2();
            Assert.Equal(gold - 50, Gold());
            // Either message is accepted, since which one appears depends on the party.
            Assert.Contains(Page(2, "Second"), new[] { "The stranger thanks you for your help.", "The stranger wanted to join you, but there is no room in your party." });
            gm.CloseA2();
            return true;
        });
    }

    [Fact]
    public void ARobbedStrangerMaySwearRevengeAndTakeItOnArrival()
    {
        GameManager gm = StartIsland();
        bool punished = false;
        // Trips alternate by parity, first to Town2 from the starting Town1, and robbing every
        // stranger met continues until a trip ends with the revenge panel, up to 60 trips.
        for (int trip = 0; trip < 60 && !punished; trip++)
        {
            int goldBefore = 0;
            Travel(trip % 2 == 0 ? "Town2" : "Town1", n =>
            {
                if (n != 2)
                    return;
                int gold = Gold();
                gm.RobA2();
                string said = Page(2, "Second");
                if (said != "The stranger had no gold.")
                    Assert.Equal(gold + int.Parse(said.Split(' ')[2]), Gold());
                goldBefore = Gold();
            });
            // Checked after each arrival, because the panel is expected when a trip ends.
            punished = Shown("Canvas/RobbedStrangerPanel");
        }
        Assert.True(punished);
        Assert.Equal("The stranger you robbed came back with friends. You lost 800 gold.", Text("Canvas/RobbedStrangerPanel"));
        gm.CloseRobbedPanel();
        Assert.False(Shown("Canvas/RobbedStrangerPanel"));
    }

    [Fact]
    public void ASavagesFightPlaysItsRoundsAndCountsTheLoss()
    {
        // A single mercenary with no attack or defence, on a save past the beginner roads.
        GameManager gm = WithMercenary(0, 0);
        Meet(3, () =>
        {
            // The question either names savages with a 0% chance or names a leader with 4 bandits.
            Assert.Matches(@"^\d savages attack! Your chance to win: 0%$|^.+ and 4 bandits block the road!", Page(3, "First/Q"));
            Vector3 at = Caravan();
            gm.FightA3();
            Assert.True(Shown("Accident03/Third"));
            // Within 0.6 seconds of fighting, the caravan stays still and the enemy still has its
            // full 100 health.
            Run(0.6f);
            Assert.Equal(at.x, Caravan().x);
            Assert.Equal("Health: 100.0", Text("Third/Enemy"));
            Assert.StartsWith("Health: ", Text("Third/Own"));
            // Skipping jumps straight to the outcome, which with a zero-strength party is a loss.
            gm.SkipFightA3();
            Assert.Equal("The savages won and took part of your goods and gold.", Page(3, "Second"));
            gm.CloseA3();
            return true;
        });
        // The loss counter is read after the trip has ended.
        Assert.Equal("Fights lost: 1 of 3", Text("FightsLostPanelNoBanner/Text"));
    }

    [Fact]
    public void AStrongPartyWinsAgainstSavagesAndAnUnhurtOneStillLoses()
    {
        GameManager gm = WithMercenary(100, 0);
        Meet(3, () =>
        {
            gm.FightA3();
            // With attack 100 the fight ends by itself within 1.1 seconds and gives the win.
            Run(1.1f);
            Assert.Equal("You beat the savages and took their loot!", Page(3, "Second"));
            gm.CloseA3();
            return true;
        });
        Assert.Equal("Fights won: 1 of 3", Text("FightsWonPanelNoBanner/Text"));
        // A fresh island with no attack but full defence still loses, and here the result page is
        // shown straight after FightA3 without running frames.
        gm = WithMercenary(0, 100);
        Meet(3, () =>
        {
            gm.FightA3();
            Assert.Equal("The savages won and took part of your goods and gold.", Page(3, "Second"));
            return true;
        });
    }

    [Fact]
    public void FleeingSavagesEitherEscapesOrMustFight()
    {
        GameManager gm = WithMercenary(0, 0);
        bool escaped = false, mustFight = false;
        Meet(3, () =>
        {
            gm.FleeA3();
            if (Page(3, "Second") == "You got away safely.")
                escaped = true;
            else
            {
                mustFight = Shown("Second/MustFight") && !Shown("Accident03/Second/Button");
                gm.FightA3();
                gm.SkipFightA3();
                Assert.True(Shown("Accident03/Second/Button"));
            }
            gm.CloseA3();
            // Meet goes on until both outcomes have been seen: one escape, and one failed flight
            // that hides the close button until the forced fight ends.
            return escaped && mustFight;
        });
    }

    [Fact]
    public void SurrenderingToSavagesGivesUpTheLargerHalfOfTheGoods()
    {
        StartIsland();
        GameManager gm = Reload(() =>
        {
            // A profit of 5000 moves the island past the beginner roads, and 9 grain fills 9 of
            // the 30 cargo places.
            PlayerPrefs.SetInt("OverallProfit", 5000);
            PlayerPrefs.SetInt("OwnedGrain1", 9);
            PlayerPrefs.SetInt("Cargo1", 9);
        });
        Meet(3, () =>
        {
            gm.SurrenderA3();
            Assert.StartsWith("You surrendered", Page(3, "Second"));
            // Of the 9 grain, 5 are given up and 4 stay, the larger half going.
            Assert.Equal("4/30", Text("Canvas/CargoText"));
            return true;
        });
    }

    [Fact]
    public void AThiefStealsOrRunsAndTheTripGoesOn()
    {
        GameManager gm = StartIsland();
        bool stole = false, ran = false;
        Meet(4, () =>
        {
            // Time is stopped while the thief panel is open.
            Assert.Equal(0f, Time.timeScale);
            int gold = Gold();
            gm.InfoA4();
            string result = Page(4, "Result");
            if (result.StartsWith("A thief stole "))
                stole = gold - int.Parse(result.Split(' ')[3]) == Gold();
            else
                ran = result == "A thief tried to rob you, but ran away." && gold == Gold();
            gm.CloseA4();
            Assert.Equal(1f, Time.timeScale);
            // Both outcomes must be met across trips before Meet stops.
            return stole && ran;
        });
    }

    [Fact]
    public void GuardsTakeIllegalGoods()
    {
        StartIsland();
        GameManager gm = Reload(() =>
        {
            // Five illegal goods fill 5 cargo places.
            PlayerPrefs.SetInt("OwnedNarcotics1", 5);
            PlayerPrefs.SetInt("Cargo1", 5);
        });
        Meet(5, () =>
        {
            Assert.Matches(@"^\d guards want to search your cargo\. Your chance to win a fight: 0%$", Page(5, "First/Q"));
            gm.LetA5();
            Assert.Equal("The guards found illegal goods and took them.", Page(5, "Second"));
            // The guards take all 5, which empties the hold.
            Assert.Equal("0/30", Text("Canvas/CargoText"));
            gm.CloseA5();
            return true;
        });
        // The second meeting on the same island finds an empty hold.
        Meet(5, () =>
        {
            gm.LetA5();
            Assert.Equal("The guards found nothing and let you pass.", Page(5, "Second"));
            return true;
        });
    }

    [Fact]
    public void FightingGuardsIsWonByAStrongPartyAndLostByAWeakOne()
    {
        // A party with full attack and defence wins the skipped fight.
        GameManager gm = WithMercenary(100, 100);
        Meet(5, () =>
        {
            gm.FightA5();
            gm.SkipFightA5();
            Assert.Equal("You beat the guards and went on your way.", Page(5, "Second"));
            return true;
        });
        gm = WithMercenary(0, 0);
        Meet(5, () =>
        {
            gm.FleeA5();
            // An escape makes the callback return false, so Meet waits for a meeting where fleeing
            // fails and the fight must be fought and lost.
            if (Page(5, "Second") == "You got away safely.")
                return false;
            gm.FightA5();
            gm.SkipFightA5();
            Assert.Equal("The guards beat you, took some gold and your illegal goods.", Page(5, "Second"));
            return true;
        });
        Assert.Equal("Fights lost: 1 of 3", Text("FightsLostPanelNoBanner/Text"));
    }
}
