/*
 * Checks game rules by seeding island-1 PlayerPrefs, reloading, and comparing shown or saved
 * numbers with values worked out by hand. The rules covered are market price and stock drift
 * between trips, trip costs, caravan speed, chance to flee, income from sales, and the texts the
 * game reads. The constructor stores an accident limit of 0 for every test in this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SmartLocalization;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    public RulesTests() { PlayerPrefs.SetInt("MaxAccidentsChosenValue", 0); }

    /// <summary>
    /// Parses a shown number after stripping a trailing percent sign, so '84%' gives 84.
    /// </summary>
    static float Number(string path) { return float.Parse(Text(path).TrimEnd('%')); }

    [Fact]
    public void EachMarketStepLetsStockFallHoldOrGrowWithItsPriceAndAnEmptiedStockRisesSixPercent()
    {
        string[] dear = { "Narcotics", "Poison", "Rubies", "Weapon" };
        StartIsland();
        // Emptying the four listed goods in all eleven towns creates 44 zero-stock cases for the
        // market step to act on.
        Reload(() =>
        {
            for (int town = 1; town <= 11; town++)
                foreach (string good in dear)
                    PlayerPrefs.SetInt("Town" + town + good + "Stock1", 0);
        });
        Travel("Town2");
        Travel("Town1");
        // Prices are recorded after the round trip, and one more trip then applies a market step
        // whose effect is checked for each good.
        Func<string, int> saved = PlayerPrefs.GetInt;
        var before = Enumerable.Range(1, 11).SelectMany(t => dear.Select(g => "Town" + t + g)).ToDictionary(k => k, k => saved(k + "Price1"));
        Travel("Town2");
        int sixPercent = 0;
        foreach (KeyValuePair<string, int> good in before)
        {
            int price = saved(good.Key + "Price1"), stock = saved(good.Key + "Stock1"), old = good.Value;
            // A good still at zero stock either rose by exactly 6% rounded (200 becomes 212) or
            // moved 1% to 3% either way. A stocked good fell by 1% to 5% plus one percent per 100
            // units, with one gold of slack. For example, price 300 with stock 500 must fall
            // between round(0.06×300)−1 = 17 and round(0.10×300)+1 = 31.
            if (stock == 0 && price - old == Mathf.RoundToInt(0.06f * old))
                sixPercent++;
            else if (stock == 0)
                Assert.InRange(Math.Abs(price - old), Mathf.RoundToInt(0.01f * old), Mathf.RoundToInt(0.03f * old));
            else
                Assert.InRange(old - price, Mathf.RoundToInt((0.01f + stock / 10000f) * old) - 1, Mathf.RoundToInt((0.05f + stock / 10000f) * old) + 1);
        }
        // Between 1 and 43 of the 44 emptied goods must take the 6% jump, so it happens for some
        // of them but not all.
        Assert.InRange(sixPercent, 1, 43);
    }

    [Fact]
    public void TheTripCostsThreeGoldADayForEachHeadPlusTheWages()
    {
        StartIsland();
        GameManager gm = Reload(() =>
        {
            // The 30.4 wage counts as 30. Town4 costs 7 days × 3 gold × 2 heads = 42, plus 30,
            // giving 72; Town2's 54 is 4 days at the same rate.
            PlayerPrefs.SetInt("CrewLimit1", 1);
            PlayerPrefs.SetString("Merc01Name1", "Drogo");
            PlayerPrefs.SetFloat("Merc01Wage1", 30.4f);
        });
        gm.TownClick(Town("Town2"));
        Assert.Equal("Travel costs: 54 gold", Text("Town2Info/Info5"));
        gm.MarketplacePanel();
        gm.MarketplacePanel();
        gm.TownClick(Town("Town4"));
        Assert.Equal("Distance: 7 days", Text("Town4Info/Info4"));
        Assert.Equal("Travel costs: 72 gold", Text("Town4Info/Info5"));
        gm.TravelTo("Town4");
        // Gold falls from the starting 5000 by exactly the 72 shown.
        Assert.Equal("4928", Text("Canvas/GoldText"));
    }

    [Fact]
    public void SpeedAddsSeasonCaravanCrewAndItemsAndTheBoosterAddsHalf()
    {
        StartIsland();
        Action save = () =>
        {
            PlayerPrefs.SetString("Season1", "Summer");
            PlayerPrefs.SetString("CaravanSpriteName1", "caravan3");
            PlayerPrefs.SetInt("CrewLimit1", 2);
            PlayerPrefs.SetString("Merc01Name1", "Drogo");
            PlayerPrefs.SetFloat("Merc01Travelling1", 20);
            PlayerPrefs.SetString("Item01Name1", "Clover");
            PlayerPrefs.SetString("Item01WhatToModify1", "CaravanSpeed");
            PlayerPrefs.SetFloat("Item01Multiplier1", 0.3f);
            PlayerPrefs.SetString("Item01ToModifyLocalized1", "Caravan speed");
        };
        Reload(save);
        // Summer's base of 1.2 plus two 0.2 terms from the caravan3 caravan and the mercenary,
        // plus the item's 0.3, gives 1.9. In winter the base is 0.6, and the booster multiplies
        // the sum by 1.5, giving 1.95.
        Assert.Equal(1.2f + 0.2f + 0.2f + 0.3f, Number("Canvas/CaravanSpeedText"), 4);
        Reload(() => { save(); PlayerPrefs.SetString("Season1", "Winter"); PlayerPrefs.SetString("ProductBoughtCaravanSpeedBooster", "true"); });
        Assert.Equal((0.6f + 0.2f + 0.2f + 0.3f) * 1.5f, Number("Canvas/CaravanSpeedText"), 4);
    }

    [Fact]
    public void TheChanceToFleeFallsWithCargoCrewAndSmallCaravansRisesWithItemsToAtMostAHundred()
    {
        StartIsland();
        Action save = () =>
        {
            PlayerPrefs.SetInt("Cargo1", 55);
            PlayerPrefs.SetInt("OwnedGrain1", 55);
            PlayerPrefs.SetString("CaravanSpriteName1", "caravan3");
            PlayerPrefs.SetInt("CrewLimit1", 2);
            PlayerPrefs.SetString("Merc01Name1", "Drogo");
            PlayerPrefs.SetString("Item01Name1", "Clover");
            PlayerPrefs.SetString("Item01WhatToModify1", "ChanceToFlee");
            PlayerPrefs.SetFloat("Item01Multiplier1", 4);
            PlayerPrefs.SetString("Item01ToModifyLocalized1", "Chance to flee");
        };
        Reload(save);
        // With 55 cargo, caravan3, two crew slots holding one mercenary and a +4 item, the chance
        // shows 84%. A +40 item and the ChanceToFlee100 product both show the 100% cap.
        Assert.Equal("84%", Text("Canvas/ChanceToAvoidText"));
        Reload(() => { save(); PlayerPrefs.SetFloat("Item01Multiplier1", 40); });
        Assert.Equal("100%", Text("Canvas/ChanceToAvoidText"));
        Reload(() => { save(); PlayerPrefs.SetString("ProductBoughtChanceToFlee100", "true"); });
        Assert.Equal("100%", Text("Canvas/ChanceToAvoidText"));
    }

    [Fact]
    public void ProfitCountsOnlyTheGoodsCarriedFromTheLastTownAndTheDoubleIncomeBoosterPaysItTwice()
    {
        StartIsland();
        GameManager gm = Reload(() =>
        {
            PlayerPrefs.SetInt("Town1CoalStock1", 500);
            PlayerPrefs.SetInt("Town1CoalPrice1", 60);
        });
        // Ten coal bought at 60 in Town1 are carried to Town2, where one more is bought at 80.
        // Selling all 11 pays 11×80, but income counts only the ten carried units: 10×(80−60) =
        // 200.
        gm.Buyx10(1);
        gm = Reload(() =>
        {
            PlayerPrefs.SetInt("Town2CoalStock1", 500);
            PlayerPrefs.SetInt("Town2CoalPrice1", 80);
        });
        Travel("Town2");
        gm.Buy(1);
        int gold = Gold();
        gm.SellAll(1);
        Assert.Equal("Overall income: 200", Text("Canvas/IncomeText"));
        Assert.Equal(gold + 11 * 80, Gold());
        gm.Buy(1);
        // The purchase record is rewritten to one coal at 50 with double income on. Selling the
        // coal then pays 80 plus a bonus of 30, and income grows by (80−50)×2 = 60 to 260.
        gm = Reload(() =>
        {
            PlayerPrefs.SetInt("PurchaseStock" + "Coal1", 1);
            PlayerPrefs.SetInt("PurchasePrice" + "Coal1", 50);
            PlayerPrefs.SetString("ProductBoughtDoubleIncome", "true");
        });
        gold = Gold();
        gm.Sell(1);
        Assert.Equal("Overall income: 260", Text("Canvas/IncomeText"));
        Assert.Equal(gold + 80 + 30, Gold());
    }

    [Fact]
    public void EveryTextTheScriptsReadShipsAndFitsItsFormat()
    {
        GameManager gm = StartIsland();
        // Every string field whose name starts with STRING_ or EDITOR_ must be filled by the time
        // the island has started, and the field name is the failure message.
        foreach (FieldInfo f in typeof(GameManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                     .Where(f => f.FieldType == typeof(string) && (f.Name.StartsWith("STRING_") || f.Name.StartsWith("EDITOR_"))))
            Assert.False(string.IsNullOrEmpty((string)f.GetValue(gm)), f.Name);
        // This table gives the expected number of distinct {n} placeholders for each text. A name
        // missing from the table has a count of 0 and so must contain no placeholder.
        var arguments = new Dictionary<string, int>
        {
            { "STRING_ADQUEST_QUESTION", 1 }, { "STRING_CARAVAN_BUYQUESTION", 2 }, { "STRING_DAILY_INFO", 0 }, { "STRING_DAILY_INFO2_CRATE", 2 },
            { "STRING_DAILY_INFO2_MONEYBAG", 1 }, { "STRING_MERCENARIES_ATTACK", 1 }, { "STRING_MERCENARIES_DEFENSE", 1 }, { "STRING_MERCENARIES_TRAVELLING", 1 },
            { "STRING_MERCHANDISE_UNLOCKGOAL", 1 }, { "STRING_QUEST_MILESTONE", 2 }, { "STRING_QUEST_QD_MILESTONE", 1 }, { "STRING_QUEST_QD_NAME", 1 },
            { "STRING_QUEST_QD_TARGET", 1 }, { "STRING_QUEST_QS_NAME", 1 }, { "STRING_QUEST_QS_TARGET", 1 }, { "STRING_QUEST_QTQS_REWARD", 1 },
            { "STRING_QUEST_QT_NAME", 1 }, { "STRING_QUEST_QT_TARGET", 2 }, { "STRING_QUEST_QT_TARGET_SHORT", 2 }, { "STRING_RATE_TEXT", 1 },
            { "STRING_TAVERN_C1A1", 2 }, { "STRING_TAVERN_C1A2", 3 }, { "STRING_TAVERN_C2A1", 2 }, { "STRING_TAVERN_C2A2", 3 }, { "STRING_TAVERN_C2A3", 2 },
            { "STRING_TAVERN_ROUTE", 1 }, { "STRING_TAVERN_SEARCHMILESTONE", 1 }, { "STRING_TOWNPANEL_COSTS", 1 }, { "STRING_TOWNPANEL_DISTANCE", 1 },
            { "STRING_TRAVEL_FIGHT_HEALTH", 1 }, { "STRING_TRAVEL_GOODS_FOUND", 2 }, { "STRING_TRAVEL_ITEM_FOUND", 3 }, { "STRING_TRAVEL_ORDERTROOPS", 2 },
            { "STRING_TRAVEL_QUESTENEMY", 3 }, { "STRING_TRAVEL_SAVAGES", 2 }, { "STRING_TRAVEL_STRANGER_PUNISHMENT", 1 }, { "STRING_TRAVEL_STRANGER_REWARD", 1 },
            { "STRING_TRAVEL_STRANGER_ROB_REVENGE", 1 }, { "STRING_TRAVEL_STRANGER_ROB_ROB", 1 }, { "STRING_TRAVEL_THIEF_STOLE", 1 }, { "STRING_STATS_OVERALLINCOME", 1 },
            { "STRING_STATS_INCOME", 2 }, { "STRING_STATS_TRAVELS", 2 }, { "STRING_STATS_QUESTS", 2 }, { "STRING_STATS_FIGHTSWON", 2 }, { "STRING_STATS_FIGHTSLOST", 2 },
            { "STRING_STATS_INFO_INCOME", 1 }, { "STRING_STATS_INFO_TRAVELS", 1 }, { "STRING_STATS_INFO_QUESTS", 1 }, { "STRING_STATS_INFO_FIGHTSWON", 1 },
            { "STRING_STATS_INFO_FIGHTSLOST", 1 }
        };
        foreach (FieldInfo f in typeof(GameManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Where(f => f.Name.StartsWith("STRING_")))
        {
            int count;
            arguments.TryGetValue(f.Name, out count);
            // The indices used must be exactly 0 to count−1 with none skipped, so a count of 2
            // needs both {0} and {1}. Repeats of an index count once.
            var used = Regex.Matches((string)f.GetValue(gm), @"\{(\d+)\}").Select(m => int.Parse(m.Groups[1].Value)).Distinct().OrderBy(i => i);
            Assert.Equal(Enumerable.Range(0, count), used);
        }
        // The language manager must return a non-empty text for the island-unlocked notice key.
        Assert.False(string.IsNullOrEmpty(LanguageManager.Instance.GetTextValue("STRING_NOTIFICATION_ISLANDUNLOCKED")));
    }
}
