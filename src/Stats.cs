/*
 * Tracks lifetime counters (overall profit, travels, quests done, fights won and fights lost) and
 * mirrors them onto achievement panels, each with a progress slider, a text line and four level
 * images. Counters change through Set methods, which replace a value without any notification, or
 * through the Increment methods and SetOverallProfit, which first compare the old and new values
 * against fixed tier thresholds and raise a GameManager notification when one is crossed. Every
 * change ends in the matching Refresh...Achievement call, which picks the banner or no-banner copy
 * of the panel from gm.ShowingBanner and redraws it. The GameManager on the same GameObject is
 * fetched in Awake and supplies every format string and the notification call, so it must be
 * present before the other methods run. Level01 to Level04 only announce a tier's target for a
 * named category and change no state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


/// <summary>
/// Holds the counters as plain ints; nothing in this class saves or loads them, so stored values
/// come back only through the Set methods.
/// </summary>
public class Stats : MonoBehaviour {

    /// <summary>
    /// Each achievement has two panel instances, one for when a banner is showing and one for when
    /// it is not. The Refresh methods update only the one matching gm.ShowingBanner at call time.
    /// Each panel needs children named Slider, Text and Level1 to Level4, because they are found by
    /// name.
    /// </summary>
    [SerializeField]
    Transform incomePanelNoBanner, incomePanelBanner;
    [SerializeField]
    Transform travelsPanelNoBanner, travelsPanelBanner;
    [SerializeField]
    Transform questsPanelNoBanner, questsPanelBanner;
    [SerializeField]
    Transform fightsWonPanelNoBanner, fightsWonPanelBanner;
    [SerializeField]
    Transform fightsLostPanelNoBanner, fightsLostPanelBanner;


    /// <summary>
    /// Assigned in Awake; the refresh, increment, SetOverallProfit and Level methods all
    /// dereference it.
    /// </summary>
    GameManager gm;


    /// <summary>
    /// Standalone labels, separate from the achievement panels. Inside RefreshProfitAchievement a
    /// local variable of the same name hides incomeText.
    /// </summary>
    [SerializeField]
    Text incomeText, caravanSpeedText, partyAttackText, partyDefenseText, chanceToAvoidText;

    /// <summary>
    /// Lifetime profit; its tiers are 10,000, 100,000, 1,000,000 and 100,000,000.
    /// </summary>
    int overallProfit;

    /// <summary>
    /// Stored and returned only; no tier, notification or display in this class reads it.
    /// </summary>
    int fictionalProfit;

    /// <summary>
    /// Travel tiers are 10, 100, 1,000 and 10,000, the same as for questsDone.
    /// </summary>
    int travels;

    int questsDone;

    /// <summary>
    /// Both fight counters use lower tiers: 3, 10, 100 and 1,000.
    /// </summary>
    int fightsWon; 

    int fightsLost;

    public void RefreshIncomeText(int newIncome)
    {
        // Writes the formatted amount to the standalone incomeText label, not to the income
        // achievement panel.
        incomeText.text = string.Format(gm.STRING_STATS_OVERALLINCOME, newIncome);
    }

    /// <summary>
    /// These four setters take text that the caller has already formatted and touch no counter.
    /// </summary>
    public void RefreshCaravanSpeedText(string newCaravanSpeed)
    {
        caravanSpeedText.text = newCaravanSpeed;
    }
    public void RefreshPartyAttackText(string newPartyAttack)
    {
        partyAttackText.text = newPartyAttack;
    }
    public void RefreshPartyDefenseText(string newPartyDefense)
    {
        partyDefenseText.text = newPartyDefense;
    }
    public void RefreshPartyChanceToFlee(string newChanceToFlee)
    {
        chanceToAvoidText.text = newChanceToFlee;
    }

    public int GetOverallProfit()
    {
        return overallProfit;
    }

    public int GetFictionalProfit()
    {
        return fictionalProfit;
    }

    /// <summary>
    /// Each check compares the stored value before the update with the new one, so the checks must
    /// run before the assignment; if the assignment moved above them, every check would be false.
    /// The ifs are independent, so one jump can raise several notifications: going from 5,000 to
    /// 2,000,000 shows LVL1, LVL2 and LVL3 in that order. A drop in value raises nothing. With
    /// calledOnStart true, the value is stored and redrawn without any notification.
    /// </summary>
    public void SetOverallProfit(int newOverallProfit, bool calledOnStart)
    {
        if (overallProfit < 10000 && newOverallProfit >= 10000 && !calledOnStart)
        {
            gm.CallShowNotification(gm.STRING_STATS_INCOMELVL1);
        }
        if (overallProfit < 100000 && newOverallProfit >= 100000 && !calledOnStart)
        {
            gm.CallShowNotification(gm.STRING_STATS_INCOMELVL2);
        }
        if (overallProfit < 1000000 && newOverallProfit >= 1000000 && !calledOnStart)
        {
            gm.CallShowNotification(gm.STRING_STATS_INCOMELVL3);
        }
        // The last income threshold is a hundred times the third, while the earlier income tiers
        // step by ten.
        if (overallProfit < 100000000 && newOverallProfit >= 100000000 && !calledOnStart)
        {
            gm.CallShowNotification(gm.STRING_STATS_INCOMELVL4);
        }
        // Stored first so that both refreshes below read the new value.
        overallProfit = newOverallProfit;
        RefreshProfitAchievement();
        RefreshIncomeText(overallProfit);
    }

    /// <summary>
    /// Unlike the other setters, this one triggers no refresh.
    /// </summary>
    public void SetFictionalProfit(int _fictionalProfit)
    {
        fictionalProfit = _fictionalProfit;
    }

    public int GetTravels()
    {
        return travels;
    }

    /// <summary>
    /// Replaces the count and redraws the panel; no notification is raised, even if a tier is
    /// passed.
    /// </summary>
    public void SetTravels(int newTravels)
    {
        travels = newTravels;
        RefreshTravelsAchievement();
    }

    /// <summary>
    /// Each condition is true only when the count is exactly one below a threshold. For example,
    /// travels 9 becomes 10 and shows LVL1. A count that is already past a threshold, such as one
    /// set directly from 5 to 50, never triggers that tier later. else-if is enough because a step
    /// of one can cross at most one threshold.
    /// </summary>
    public  void IncrementTravels()
    {
        if (travels < 10 && travels+1>=10)
        {
            gm.CallShowNotification(gm.STRING_STATS_TRAVELSLVL1);
        }
        else if (travels < 100 && travels + 1 >= 100)
        {
            gm.CallShowNotification(gm.STRING_STATS_TRAVELSLVL2);
        }
        else if (travels < 1000 && travels + 1 >= 1000)
        {
            gm.CallShowNotification(gm.STRING_STATS_TRAVELSLVL3);
        }
        else if (travels < 10000 && travels + 1 >= 10000)
        {
            gm.CallShowNotification(gm.STRING_STATS_TRAVELSLVL4);
        }

        // Incremented after the checks, because the checks read the old value.
        travels++;
        RefreshTravelsAchievement();
    }

    public int GetQuestsDone()
    {
        return questsDone;
    }

    /// <summary>
    /// Silent replacement, like SetTravels.
    /// </summary>
    public void SetQuestsDone(int newQuestsDone)
    {
        questsDone = newQuestsDone;
        RefreshQuestsAchievement();
    }

    /// <summary>
    /// Same one-step pattern and thresholds as IncrementTravels: 99 becomes 100 and shows LVL2.
    /// </summary>
    public void IncrementQuestsDone()
    {
        if (questsDone < 10 && questsDone + 1 >= 10)
        {
            gm.CallShowNotification(gm.STRING_STATS_QUESTSLVL1);
        }
        else if (questsDone < 100 && questsDone + 1 >= 100)
        {
            gm.CallShowNotification(gm.STRING_STATS_QUESTSLVL2);
        }
        else if (questsDone < 1000 && questsDone + 1 >= 1000)
        {
            gm.CallShowNotification(gm.STRING_STATS_QUESTSLVL3);
        }
        else if (questsDone < 10000 && questsDone + 1 >= 10000)
        {
            gm.CallShowNotification(gm.STRING_STATS_QUESTSLVL4);
        }

        // The checks above must see the count before this increment.
        questsDone++;
        RefreshQuestsAchievement();



    }

    public int GetFightsWon()
    {
        return fightsWon;
    }

    /// <summary>
    /// Silent replacement; only the panel is redrawn.
    /// </summary>
    public  void SetFightsWon(int newFightsWon)
    {
        fightsWon = newFightsWon;
        RefreshFightsWonAchievement();
    }

    /// <summary>
    /// Same one-step pattern with the fight tiers 3, 10, 100 and 1,000: 2 becomes 3 and shows LVL1,
    /// and 9 becomes 10 and shows LVL2.
    /// </summary>
    public void IncrementFightsWon()
    {
        if (fightsWon < 3 && fightsWon + 1 >= 3)
        {
            gm.CallShowNotification(gm.STRING_STATS_FIGHTSWONLVL1);
        }
        else if (fightsWon < 10 && fightsWon + 1 >= 10)
        {
            gm.CallShowNotification(gm.STRING_STATS_FIGHTSWONLVL2);
        }
        else if (fightsWon < 100 && fightsWon + 1 >= 100)
        {
            gm.CallShowNotification(gm.STRING_STATS_FIGHTSWONLVL3);
        }
        else if (fightsWon < 1000 && fightsWon + 1 >= 1000)
        {
            gm.CallShowNotification(gm.STRING_STATS_FIGHTSWONLVL4);
        }

        fightsWon++;
        RefreshFightsWonAchievement();
    }

    public int GetFightsLost()
    {
        return fightsLost;
    }

    /// <summary>
    /// Silent replacement; only the panel is redrawn.
    /// </summary>
    public void SetFightsLost(int newFightsLost)
    {
        fightsLost = newFightsLost;
        RefreshFightsLostAchievement();
    }

    /// <summary>
    /// Mirrors IncrementFightsWon with the loss notifications: 99 becomes 100 and shows LVL3.
    /// </summary>
    public  void IncrementFightsLost()
    {
        if (fightsLost < 3 && fightsLost + 1 >= 3)
        {
            gm.CallShowNotification(gm.STRING_STATS_FIGHTSLOSTLVL1);
        }
        else if (fightsLost < 10 && fightsLost + 1 >= 10)
        {
            gm.CallShowNotification(gm.STRING_STATS_FIGHTSLOSTLVL2);
        }
        else if (fightsLost < 100 && fightsLost + 1 >= 100)
        {
            gm.CallShowNotification(gm.STRING_STATS_FIGHTSLOSTLVL3);
        }
        else if (fightsLost < 1000 && fightsLost + 1 >= 1000)
        {
            gm.CallShowNotification(gm.STRING_STATS_FIGHTSLOSTLVL4);
        }

        fightsLost++;
        RefreshFightsLostAchievement();
    }


    /// <summary>
    /// Needs a GameManager on the same GameObject. If there is none, GetComponent returns null, and
    /// the later calls that use gm throw NullReferenceException.
    /// </summary>
    void Awake()
    {
        gm = GetComponent<GameManager>();
    }


    /// <summary>
    /// Chooses the branch whose upper bound is the next threshold above overallProfit and shows
    /// progress toward that bound. For 250,000, the 100,000 to 1,000,000 branch runs: the slider
    /// gets 0.25, the label gets 25.0%, the text formats 250,000 against 1,000,000, and Level1 and
    /// Level2 turn white. Level images are only ever set to white here, so any other colour comes
    /// from how the panel is set up.
    /// </summary>
    public void RefreshProfitAchievement()
    {
        // Only the panel for the current banner state is redrawn; the other one keeps whatever it
        // last showed.
        Transform incomePanel = null;

        if (gm.ShowingBanner)
        {
            incomePanel = incomePanelBanner;
        }
        else
        {
            incomePanel = incomePanelNoBanner;
        }

        // Children are looked up by name on every call. If a child is missing, FindChild returns
        // null and the chained call throws.
        Slider incomeSlider = incomePanel.FindChild("Slider").gameObject.GetComponent<Slider>();
        // This local hides the incomeText field, so in this method the text goes to the panel's
        // own Text child.
        Text incomeText = incomePanel.FindChild("Text").gameObject.GetComponent<Text>();
        // Negative profit also falls into this first branch.
        if (overallProfit < 10000)
        {
            // The f suffix forces float division; integer division would turn 7,500 / 10000 into 0
            // instead of 0.75.
            incomeSlider.value = overallProfit / 10000f; 
            incomeText.text = string.Format(gm.STRING_STATS_INCOME, overallProfit, 10000);
            // ToString("0.0") keeps one decimal, so 7,500 shows as 75.0%. The label is the first
            // Text found under the slider.
            incomeSlider.GetComponentInChildren<Text>().text = "" + (overallProfit / 10000f * 100).ToString("0.0") + "%";
        }
        else if(overallProfit >= 10000 && overallProfit <100000)
        {
            incomeSlider.value = overallProfit / 100000f;
            incomeText.text = string.Format(gm.STRING_STATS_INCOME, overallProfit, 100000);
            incomeSlider.GetComponentInChildren<Text>().text = "" + (overallProfit / 100000f * 100).ToString("0.0") + "%";
            incomePanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
        } 
        else if (overallProfit >= 100000 && overallProfit < 1000000)
        {
            incomeSlider.value = overallProfit / 1000000f;
            incomeText.text = string.Format(gm.STRING_STATS_INCOME, overallProfit, 1000000);
            incomeSlider.GetComponentInChildren<Text>().text = "" + (overallProfit / 1000000f * 100).ToString("0.0") + "%";
            incomePanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            incomePanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
        }
        else if (overallProfit >= 1000000 && overallProfit < 100000000)
        {
            // This tier spans 1,000,000 to 100,000,000, so progress at exactly 1,000,000 starts at
            // 1.0%.
            incomeSlider.value = overallProfit / 100000000f;
            incomeText.text = string.Format(gm.STRING_STATS_INCOME, overallProfit, 100000000);
            incomeSlider.GetComponentInChildren<Text>().text = "" + (overallProfit / 100000000f * 100).ToString("0.0") + "%";
            incomePanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            incomePanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
            incomePanel.FindChild("Level3").GetComponent<Image>().color = Color.white;
        }
        else if (overallProfit >= 100000000)
        {
            // Past the last threshold, the slider is pinned at 1 and the label at 100%. The text
            // still names 100,000,000 as the target, so 150,000,000 shows as above its target.
            incomeSlider.value = 1f;
            incomeText.text = string.Format(gm.STRING_STATS_INCOME, overallProfit, 100000000);
            incomeSlider.GetComponentInChildren<Text>().text = "100%";
            incomePanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            incomePanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
            incomePanel.FindChild("Level3").GetComponent<Image>().color = Color.white;
            incomePanel.FindChild("Level4").GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Same layout as the income panel, with thresholds 10, 100, 1,000 and 10,000. For travels 45,
    /// the slider gets 0.45, the label 45.0%, the text 45 against 100, and Level1 turns white.
    /// </summary>
    public void RefreshTravelsAchievement()
    {
        Transform travelsPanel = null;

        if (gm.ShowingBanner)
        {
            travelsPanel = travelsPanelBanner;
        }
        else
        {
            travelsPanel = travelsPanelNoBanner;
        }

        Slider travelsSlider = travelsPanel.FindChild("Slider").gameObject.GetComponent<Slider>();
        Text travelsText = travelsPanel.FindChild("Text").gameObject.GetComponent<Text>();
        if (travels < 10)
        {
            travelsSlider.value = travels / 10f;
            travelsText.text = string.Format(gm.STRING_STATS_TRAVELS, travels, 10);
            travelsSlider.GetComponentInChildren<Text>().text = "" + (travels / 10f * 100).ToString("0.0") + "%";
        }
        else if (travels >= 10 && travels < 100)
        {
            travelsSlider.value = travels / 100f;
            travelsText.text = string.Format(gm.STRING_STATS_TRAVELS, travels, 100);
            travelsSlider.GetComponentInChildren<Text>().text = "" + (travels / 100f * 100).ToString("0.0") + "%";
            travelsPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
        }
        else if (travels >= 100 && travels < 1000)
        {
            travelsSlider.value = travels / 1000f;
            travelsText.text = string.Format(gm.STRING_STATS_TRAVELS, travels, 1000);
            travelsSlider.GetComponentInChildren<Text>().text = "" + (travels / 1000f * 100).ToString("0.0") + "%";
            travelsPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            travelsPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
        }
        else if (travels >= 1000 && travels < 10000)
        {
            travelsSlider.value = travels / 10000f;
            travelsText.text = string.Format(gm.STRING_STATS_TRAVELS, travels, 10000);
            travelsSlider.GetComponentInChildren<Text>().text = "" + (travels / 10000f * 100).ToString("0.0") + "%";
            travelsPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            travelsPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
            travelsPanel.FindChild("Level3").GetComponent<Image>().color = Color.white;
        }
        else if (travels >= 10000)
        {
            // The integer 1 converts to 1f. The text keeps showing the growing count while the
            // target stays at 10,000.
            travelsSlider.value = 1;
            travelsText.text = string.Format(gm.STRING_STATS_TRAVELS, travels, 10000);
            travelsSlider.GetComponentInChildren<Text>().text = "100%";
            travelsPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            travelsPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
            travelsPanel.FindChild("Level3").GetComponent<Image>().color = Color.white;
            travelsPanel.FindChild("Level4").GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Same thresholds as travels. For questsDone 1,500, the slider gets 0.15, the label 15.0%, and
    /// Level1 to Level3 turn white.
    /// </summary>
    public void RefreshQuestsAchievement()
    {
        Transform questsPanel = null;

        if (gm.ShowingBanner)
        {
            questsPanel = questsPanelBanner;
        }
        else
        {
            questsPanel = questsPanelNoBanner;
        }

        Slider questsSlider = questsPanel.FindChild("Slider").gameObject.GetComponent<Slider>();
        Text questsText = questsPanel.FindChild("Text").gameObject.GetComponent<Text>();
        if (questsDone < 10)
        {
            questsSlider.value = questsDone / 10f;
            questsText.text = string.Format(gm.STRING_STATS_QUESTS, questsDone, 10);
            questsSlider.GetComponentInChildren<Text>().text = "" + (questsDone / 10f * 100).ToString("0.0") + "%";
        }
        else if (questsDone >= 10 && questsDone < 100)
        {
            questsSlider.value = questsDone / 100f;
            questsText.text = string.Format(gm.STRING_STATS_QUESTS, questsDone, 100);
            questsSlider.GetComponentInChildren<Text>().text = "" + (questsDone / 100f * 100).ToString("0.0") + "%";
            questsPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
        }
        else if (questsDone >= 100 && questsDone < 1000)
        {
            questsSlider.value = questsDone / 1000f;
            questsText.text = string.Format(gm.STRING_STATS_QUESTS, questsDone, 1000);
            questsSlider.GetComponentInChildren<Text>().text = "" + (questsDone / 1000f * 100).ToString("0.0") + "%";
            questsPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            questsPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
        }
        else if (questsDone >= 1000 && questsDone < 10000)
        {
            questsSlider.value = questsDone / 10000f;
            questsText.text = string.Format(gm.STRING_STATS_QUESTS, questsDone, 10000);
            questsSlider.GetComponentInChildren<Text>().text = "" + (questsDone / 10000f * 100).ToString("0.0") + "%";
            questsPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            questsPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
            questsPanel.FindChild("Level3").GetComponent<Image>().color = Color.white;
        }
        else if (questsDone >= 10000)
        {
            questsSlider.value = 1;
            questsText.text = string.Format(gm.STRING_STATS_QUESTS, questsDone, 10000);
            questsSlider.GetComponentInChildren<Text>().text = "100%";
            questsPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            questsPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
            questsPanel.FindChild("Level3").GetComponent<Image>().color = Color.white;
            questsPanel.FindChild("Level4").GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// This panel has the lowest first tier: 2 wins give 2/3, shown as 66.7% after rounding to one
    /// decimal.
    /// </summary>
    public void RefreshFightsWonAchievement()
    {
        Transform fightsWonPanel = null;

        if (gm.ShowingBanner)
        {
            fightsWonPanel = fightsWonPanelBanner;
        }
        else
        {
            fightsWonPanel = fightsWonPanelNoBanner;
        }

        Slider fightsWonSlider = fightsWonPanel.FindChild("Slider").gameObject.GetComponent<Slider>();
        Text fightsWonText = fightsWonPanel.FindChild("Text").gameObject.GetComponent<Text>();
        if (fightsWon < 3)
        {
            fightsWonSlider.value = fightsWon / 3f;
            fightsWonText.text = string.Format(gm.STRING_STATS_FIGHTSWON, fightsWon, 3);
            fightsWonSlider.GetComponentInChildren<Text>().text = "" + (fightsWon / 3f * 100).ToString("0.0") + "%";
        }
        else if (fightsWon >= 3 && fightsWon < 10)
        {
            fightsWonSlider.value = fightsWon / 10f;
            fightsWonText.text = string.Format(gm.STRING_STATS_FIGHTSWON, fightsWon, 10);
            fightsWonSlider.GetComponentInChildren<Text>().text = "" + (fightsWon / 10f * 100).ToString("0.0") + "%";
            fightsWonPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
        }
        else if (fightsWon >= 10 && fightsWon < 100)
        {
            fightsWonSlider.value = fightsWon / 100f;
            fightsWonText.text = string.Format(gm.STRING_STATS_FIGHTSWON, fightsWon, 100);
            fightsWonSlider.GetComponentInChildren<Text>().text = "" + (fightsWon / 100f * 100).ToString("0.0") + "%";
            fightsWonPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            fightsWonPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
        }
        else if (fightsWon >= 100 && fightsWon < 1000)
        {
            fightsWonSlider.value = fightsWon / 1000f;
            fightsWonText.text = string.Format(gm.STRING_STATS_FIGHTSWON, fightsWon, 1000);
            fightsWonSlider.GetComponentInChildren<Text>().text = "" + (fightsWon / 1000f * 100).ToString("0.0") + "%";
            fightsWonPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            fightsWonPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
            fightsWonPanel.FindChild("Level3").GetComponent<Image>().color = Color.white;
        }
        else if (fightsWon >= 1000)
        {
            fightsWonSlider.value = 1;
            fightsWonText.text = string.Format(gm.STRING_STATS_FIGHTSWON, fightsWon, 1000);
            fightsWonSlider.GetComponentInChildren<Text>().text = "100%";
            fightsWonPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            fightsWonPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
            fightsWonPanel.FindChild("Level3").GetComponent<Image>().color = Color.white;
            fightsWonPanel.FindChild("Level4").GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Mirrors RefreshFightsWonAchievement with its own panels and format string. For 150 losses,
    /// the 100 to 1,000 branch runs, giving 0.15 and Level1 to Level3 in white.
    /// </summary>
    public void RefreshFightsLostAchievement()
    {
        Transform fightsLostPanel = null;

        if (gm.ShowingBanner)
        {
            fightsLostPanel = fightsLostPanelBanner;
        }
        else
        {
            fightsLostPanel = fightsLostPanelNoBanner;
        }

        Slider fightsLostSlider = fightsLostPanel.FindChild("Slider").gameObject.GetComponent<Slider>();
        Text fightsLostText = fightsLostPanel.FindChild("Text").gameObject.GetComponent<Text>();
        if (fightsLost < 3)
        {
            fightsLostSlider.value = fightsLost / 3f;
            fightsLostText.text = string.Format(gm.STRING_STATS_FIGHTSLOST, fightsLost, 3);
            fightsLostSlider.GetComponentInChildren<Text>().text = "" + (fightsLost / 3f * 100).ToString("0.0") + "%";
        }
        else if (fightsLost >= 3 && fightsLost < 10)
        {
            fightsLostSlider.value = fightsLost / 10f;
            fightsLostText.text = string.Format(gm.STRING_STATS_FIGHTSLOST, fightsLost, 10);
            fightsLostSlider.GetComponentInChildren<Text>().text = "" + (fightsLost / 10f * 100).ToString("0.0") + "%";
            fightsLostPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
        }
        else if (fightsLost >= 10 && fightsLost < 100)
        {
            fightsLostSlider.value = fightsLost / 100f;
            fightsLostText.text = string.Format(gm.STRING_STATS_FIGHTSLOST, fightsLost,100);
            fightsLostSlider.GetComponentInChildren<Text>().text = "" + (fightsLost / 100f * 100).ToString("0.0") + "%";
            fightsLostPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            fightsLostPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
        }
        else if (fightsLost >= 100 && fightsLost < 1000)
        {
            fightsLostSlider.value = fightsLost / 1000f;
            fightsLostText.text = string.Format(gm.STRING_STATS_FIGHTSLOST, fightsLost, 1000);
            fightsLostSlider.GetComponentInChildren<Text>().text = "" + (fightsLost / 1000f * 100).ToString("0.0") + "%";
            fightsLostPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            fightsLostPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
            fightsLostPanel.FindChild("Level3").GetComponent<Image>().color = Color.white;
        }
        else if (fightsLost >= 1000)
        {
            fightsLostSlider.value = 1;
            fightsLostText.text = string.Format(gm.STRING_STATS_FIGHTSLOST, fightsLost, 1000);
            fightsLostSlider.GetComponentInChildren<Text>().text = "100%";
            fightsLostPanel.FindChild("Level1").GetComponent<Image>().color = Color.white;
            fightsLostPanel.FindChild("Level2").GetComponent<Image>().color = Color.white;
            fightsLostPanel.FindChild("Level3").GetComponent<Image>().color = Color.white;
            fightsLostPanel.FindChild("Level4").GetComponent<Image>().color = Color.white;
        }
    }



    /// <summary>
    /// Shows the first-tier target for the category named by type. The name must match exactly,
    /// including case, and any other string shows nothing. These numbers repeat the first
    /// thresholds used by the Increment and Refresh methods, so changing a threshold means changing
    /// it here too.
    /// </summary>
    public void Level01(string type)
    {
        if(type=="Income")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_INCOME, 10000));
        }
        else if (type == "Travels")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_TRAVELS, 10));
        }
        else if (type == "Quests")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_QUESTS, 10));
        }
        else if (type == "FightsWon")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_FIGHTSWON, 3));
        }
        else if (type == "FightsLost")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_FIGHTSLOST, 3));
        }
    }
    /// <summary>
    /// Second-tier targets: 100,000 for income, 100 for travels and quests, 10 for each fight
    /// count.
    /// </summary>
    public void Level02(string type)
    {
        if (type == "Income")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_INCOME, 100000));
        }
        else if (type == "Travels")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_TRAVELS, 100));
        }
        else if (type == "Quests")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_QUESTS, 100));
        }
        else if (type == "FightsWon")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_FIGHTSWON, 10));
        }
        else if (type == "FightsLost")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_FIGHTSLOST, 10));
        }
    }
    /// <summary>
    /// Third-tier targets, again copied from the thresholds in the Refresh methods.
    /// </summary>
    public void Level03(string type)
    {
        if (type == "Income")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_INCOME, 1000000));
        }
        else if (type == "Travels")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_TRAVELS, 1000));
        }
        else if (type == "Quests")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_QUESTS, 1000));
        }
        else if (type == "FightsWon")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_FIGHTSWON, 100));
        }
        else if (type == "FightsLost")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_FIGHTSLOST, 100));
        }
    }
    /// <summary>
    /// Fourth-tier targets. The income target jumps to 100,000,000 to match the last income branch.
    /// </summary>
    public void Level04(string type)
    {
        if (type == "Income")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_INCOME, 100000000));
        }
        else if (type == "Travels")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_TRAVELS, 10000));
        }
        else if (type == "Quests")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_QUESTS, 10000));
        }
        else if (type == "FightsWon")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_FIGHTSWON, 1000));
        }
        else if (type == "FightsLost")
        {
            gm.CallShowNotification(string.Format(gm.STRING_STATS_INFO_FIGHTSLOST, 1000));
        }
    }
}
