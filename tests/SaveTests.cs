/*
 * Checks that an island survives a quit and a fresh start. Snapshot joins shown texts and the
 * saved season into one string, which must match before the quit and after the restart. A second
 * test loads an item saved in another language and expects it to be shown in the current one.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// Canvas texts compared across the quit; the mercenary and item rows are included so that
    /// restoring them is covered too.
    /// </summary>
    static readonly string[] shown =
    {
        "Canvas/GoldText", "Canvas/CargoText", "Canvas/DateText", "Canvas/ActualCaravanName", "Canvas/CaravanSpeedText", "Canvas/PartyAttackText",
        "Canvas/PartyDefenseText", "Canvas/ChanceToAvoidText", "Canvas/IncomeText", "TravelsPanelNoBanner/Text", "FightsLostPanelNoBanner/Text",
        "Party/Merc01/Name", "Party/Merc01/Attack", "ScrollViewRegular/Item1/Text", "MarketplacePanel/ActualTownName"
    };

    static string Snapshot()
    {
        GameManager gm = Script<GameManager>();
        gm.MarketplacePanel();
        gm.MarketplacePanel();
        string[] goods = { "Grain", "Coal", "Fruits", "Fishes" };
        string[] quests = { "Transport", "Search", "Defeat" };
        // Lines come in a fixed order: the 15 shown texts, then owned, stock and price for four
        // goods, then name, target and reward for three quests, then the season. This order lets
        // any mismatch be traced to one row.
        return string.Join("\n", shown.Select(Text)
            .Concat(goods.SelectMany(g => new[] { "Owned", "Stock", "Price" }.Select(t => Text("ScrollViewNoBanner/ScrollPanel/" + g + "/" + t))))
            .Concat(quests.SelectMany(q => new[] { "Name", "Target", "Reward" }.Select(t => Text("ActiveQuest/ScrollView/" + q + "/" + t))))
            .Concat(new[] { PlayerPrefs.GetString("Season1") }));
    }

    [Fact]
    public void QuittingAndANewRunRestoreTheIsland()
    {
        PlayerPrefs.SetInt("MaxAccidentsChosenValue", 10);
        StartIsland();
        // Before the snapshot the test buys a caravan, finds an item, hires a mercenary, buys two
        // goods and takes all three quests, so each saved category holds data.
        GameManager gm = Reload(() => PlayerPrefs.SetInt("Gold1", 30000));
        gm.CaravanPanel();
        gm.ChangeCaravanType("caravan2");
        gm.ConfirmCaravanBuy(2);
        gm.CaravanPanel();
        Meet(1, () =>
        {
            gm.YesA1();
            return Text("Accident01/Second").StartsWith("You found the ");
        });
        TravelUntilOneIsForHire();
        gm.MercenariesPanel();
        gm.HireMercenary(ForHire());
        gm.MarketplacePanel();
        gm.Buy(0);
        gm.Buy(1);
        gm.TavernPanel();
        gm.OpenInnkeeperTalk();
        gm.AcceptQT();
        gm.AcceptQS();
        gm.AcceptQD();
        gm.TavernPanel();
        string before = Snapshot();
        Script<GameMenu>().Quit();
        Run(0.1f);
        // Restart followed by StartIsland begins a new run, which must read back the same state.
        Restart();
        StartIsland();
        Assert.Equal(before, Snapshot());
    }

    [Fact]
    public void AnItemSavedUnderAnotherLanguageLoadsInTheCurrentOne()
    {
        StartIsland();
        Reload(() =>
        {
            // The saved name and the saved stat label are in another language. The shown line is
            // built from the image name and the current language's stat label. The 0.3 multiplier
            // on the 0.6 base speed gives 0.9.
            PlayerPrefs.SetString("Item01Name1", "Bracelet d'or");
            PlayerPrefs.SetString("Item01WhatToModify1", "CaravanSpeed");
            PlayerPrefs.SetFloat("Item01Multiplier1", 0.3f);
            PlayerPrefs.SetString("Item01ToModifyLocalized1", "Vitesse");
            PlayerPrefs.SetString("Item01ImageFileName1", "Golden Bracelet");
        });
        Assert.Equal("Golden Bracelet: Caravan speed +0.3", Text("ScrollViewRegular/Item1/Text"));
        Assert.Equal("Golden Bracelet", Obj("Item1/Image").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(0.9f, float.Parse(Text("Canvas/CaravanSpeedText")), 5);
    }
}
