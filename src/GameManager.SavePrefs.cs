/*
 * Saves the current game into PlayerPrefs under string keys built from a fixed prefix, sometimes a
 * good name or a one-based slot position, and the active scene's build index. Single values are
 * written directly. Optional quests and true-only flags are written when present and deleted when
 * absent, so no earlier value survives for this slot. The goods, mercenary and item arrays are
 * flattened into one key per element and field. PlayerPrefs.Save runs once after all writes,
 * flushing every change together.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SmartLocalization;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour {
    /// <summary>
    /// Writes the whole game state for the current slot, which is the active scene's build index
    /// appended to most keys, and flushes it once at the end. Keys written without that suffix
    /// (ad timer, statistics, last recorded day) are shared by every slot, so saving one slot
    /// overwrites them for all.
    /// </summary>
    public void SavePrefs() {
        PlayerPrefs.SetInt("Gold" + SceneManager.GetActiveScene().buildIndex, gold);
        PlayerPrefs.SetInt("Cargo" + SceneManager.GetActiveScene().buildIndex, cargo);

        // Caravan numbers 1 to 5 map to the sprite names "caravan1" to "caravan5". Any other value
        // writes nothing, so whatever sprite name was stored earlier for this slot stays in place.
        if (caravanNumber == 1) {
            PlayerPrefs.SetString("CaravanSpriteName" + SceneManager.GetActiveScene().buildIndex, "caravan1");
        } else if (caravanNumber == 2) {
            PlayerPrefs.SetString("CaravanSpriteName" + SceneManager.GetActiveScene().buildIndex, "caravan2");
        } else if (caravanNumber == 3) {
            PlayerPrefs.SetString("CaravanSpriteName" + SceneManager.GetActiveScene().buildIndex, "caravan3");
        } else if (caravanNumber == 4) {
            PlayerPrefs.SetString("CaravanSpriteName" + SceneManager.GetActiveScene().buildIndex, "caravan4");
        } else if (caravanNumber == 5) {
            PlayerPrefs.SetString("CaravanSpriteName" + SceneManager.GetActiveScene().buildIndex, "caravan5");
        }

        // Both town strings are stored exactly as held in the fields; neither one is derived from
        // the other here.
        PlayerPrefs.SetString("ActualTown" + SceneManager.GetActiveScene().buildIndex, actualTown);
        PlayerPrefs.SetString("ActualTownToUser" + SceneManager.GetActiveScene().buildIndex, actualTownToUser);
        PlayerPrefs.SetInt("CrewLimit" + SceneManager.GetActiveScene().buildIndex, crewLimit);
        PlayerPrefs.SetFloat("TravelSpeed" + SceneManager.GetActiveScene().buildIndex, travelSpeed);
        // The in-game date is split into three integers. For example, day 14, month 7, year 1250
        // in build index 2 becomes Day2=14, Month2=7 and Year2=1250.
        PlayerPrefs.SetInt("Day" + SceneManager.GetActiveScene().buildIndex, date.Day);
        PlayerPrefs.SetInt("Month" + SceneManager.GetActiveScene().buildIndex, date.Month);
        PlayerPrefs.SetInt("Year" + SceneManager.GetActiveScene().buildIndex, date.Year);
        PlayerPrefs.SetString("Season" + SceneManager.GetActiveScene().buildIndex, season);
        PlayerPrefs.SetInt("MaxRumors" + SceneManager.GetActiveScene().buildIndex, maxRumors);
        PlayerPrefs.SetFloat("TimeSinceLastAd", timeSinceLastAd);

        // This is the device's real calendar day from DateTime.Today, not the in-game date. It
        // ranges from 1 to 366 and restarts at 1 each new year.
        PlayerPrefs.SetInt("LastDayOfYearRecorded", DateTime.Today.DayOfYear);

        // The six totals come from the stats object's getters at save time, so stats must be
        // non-null here.
        PlayerPrefs.SetInt("OverallProfit", stats.GetOverallProfit());
        PlayerPrefs.SetInt("FictionalProfit", stats.GetFictionalProfit());
        PlayerPrefs.SetInt("OverallTravels", stats.GetTravels());
        PlayerPrefs.SetInt("OverallQuests", stats.GetQuestsDone());
        PlayerPrefs.SetInt("OverallFightsWon", stats.GetFightsWon());
        PlayerPrefs.SetInt("OverallFightsLost", stats.GetFightsLost());

        // With no transport quest, its three keys are deleted rather than zeroed, so a quest
        // finished earlier leaves nothing behind for this slot.
        if (activeTransportQuest != null) {
            PlayerPrefs.SetString("QTTargetTown" + SceneManager.GetActiveScene().buildIndex, activeTransportQuest.GetTargetTown());
            PlayerPrefs.SetString("QTPackage" + SceneManager.GetActiveScene().buildIndex, activeTransportQuest.GetPackage());
            PlayerPrefs.SetInt("QTReward" + SceneManager.GetActiveScene().buildIndex, activeTransportQuest.GetReward());
        } else {
            PlayerPrefs.DeleteKey("QTTargetTown" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("QTPackage" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("QTReward" + SceneManager.GetActiveScene().buildIndex);
        }

        if (activeSearchingQuest != null) {
            PlayerPrefs.SetString("QSTargetTown" + SceneManager.GetActiveScene().buildIndex, activeSearchingQuest.GetTargetTown());
            PlayerPrefs.SetString("QSOriginTown" + SceneManager.GetActiveScene().buildIndex, activeSearchingQuest.GetOriginTown());
            PlayerPrefs.SetString("QSPackage" + SceneManager.GetActiveScene().buildIndex, activeSearchingQuest.GetPackage());
            PlayerPrefs.SetInt("QSReward" + SceneManager.GetActiveScene().buildIndex, activeSearchingQuest.GetReward());
            // The found state is encoded by whether the key exists: a found quest stores "true",
            // and an unfound one has the key removed; the string "false" is never written.
            if (activeSearchingQuest.GetFound()) {
                PlayerPrefs.SetString("QSFound" + SceneManager.GetActiveScene().buildIndex, "true");
            } else {
                PlayerPrefs.DeleteKey("QSFound" + SceneManager.GetActiveScene().buildIndex);
            }
        } else {
            // All five searching-quest keys are removed together, including the found flag, so a
            // new quest starts without an inherited found state.
            PlayerPrefs.DeleteKey("QSTargetTown" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("QSOriginTown" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("QSPackage" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("QSReward" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("QSFound" + SceneManager.GetActiveScene().buildIndex);
        }

        if (activeDefeatQuest != null) {
            PlayerPrefs.SetString("QDOriginTown" + SceneManager.GetActiveScene().buildIndex, activeDefeatQuest.GetOriginTown());
            PlayerPrefs.SetString("QDBanditName" + SceneManager.GetActiveScene().buildIndex, activeDefeatQuest.GetBanditName());
            PlayerPrefs.SetInt("QDReward" + SceneManager.GetActiveScene().buildIndex, activeDefeatQuest.GetReward());
            // The defeated flag follows the same rule as the found flag: the key exists holding
            // "true", or it is absent.
            if (activeDefeatQuest.GetDefeated()) {
                PlayerPrefs.SetString("QDDefeated" + SceneManager.GetActiveScene().buildIndex, "true");
            } else {
                PlayerPrefs.DeleteKey("QDDefeated" + SceneManager.GetActiveScene().buildIndex);
            }
        } else {
            // With no defeat quest, the bandit name, origin, reward and defeated flag are all
            // cleared for this slot.
            PlayerPrefs.DeleteKey("QDOriginTown" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("QDBanditName" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("QDReward" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("QDDefeated" + SceneManager.GetActiveScene().buildIndex);
        }

        // goodsRespectively drives the loop, and its index i is used in parallel with all eleven
        // townNGoods arrays and with ownedGoods, purchasePrices and purchaseStock. Each of those
        // must be at least as long as goodsRespectively, or the loop throws
        // IndexOutOfRangeException. For a good named G in build index 1, town 3 writes
        // Town3GPrice1 and Town3GStock1. That makes 22 town keys plus 3 ownership keys for every
        // good.
        for (int i = 0; i < goodsRespectively.Length; i++) {
            PlayerPrefs.SetInt("Town1" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town1Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town1" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town1Goods[i].GetStock());
            PlayerPrefs.SetInt("Town2" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town2Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town2" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town2Goods[i].GetStock());
            PlayerPrefs.SetInt("Town3" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town3Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town3" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town3Goods[i].GetStock());
            PlayerPrefs.SetInt("Town4" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town4Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town4" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town4Goods[i].GetStock());
            PlayerPrefs.SetInt("Town5" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town5Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town5" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town5Goods[i].GetStock());
            PlayerPrefs.SetInt("Town6" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town6Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town6" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town6Goods[i].GetStock());
            PlayerPrefs.SetInt("Town7" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town7Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town7" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town7Goods[i].GetStock());
            PlayerPrefs.SetInt("Town8" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town8Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town8" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town8Goods[i].GetStock());
            PlayerPrefs.SetInt("Town9" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town9Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town9" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town9Goods[i].GetStock());
            PlayerPrefs.SetInt("Town10" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town10Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town10" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town10Goods[i].GetStock());
            PlayerPrefs.SetInt("Town11" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex, town11Goods[i].GetPrice());
            PlayerPrefs.SetInt("Town11" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex, town11Goods[i].GetStock());
            // These three keys put the good name straight after the prefix, with no town number,
            // giving for example OwnedG1, PurchasePriceG1 and PurchaseStockG1.
            PlayerPrefs.SetInt("Owned" + goodsRespectively[i] + SceneManager.GetActiveScene().buildIndex, ownedGoods[i]);
            PlayerPrefs.SetInt("PurchasePrice" + goodsRespectively[i] + SceneManager.GetActiveScene().buildIndex, purchasePrices[i]);
            PlayerPrefs.SetInt("PurchaseStock" + goodsRespectively[i] + SceneManager.GetActiveScene().buildIndex, purchaseStock[i]);
        }

        // Slots are numbered from one after a literal "Merc0" prefix. Index 0 in build index 2
        // gives Merc01Attack2, and index 9 gives Merc010Attack2. Empty (null) slots still get
        // every key, written as 0 or an empty string, so each slot's stat keys exist after a save
        // whether or not a mercenary is there.
        for (int i = 0; i < ownedMercenaries.Length; i++) {
            PlayerPrefs.SetFloat("Merc0" + (i + 1) + "Attack" + SceneManager.GetActiveScene().buildIndex, ownedMercenaries[i] == null ? 0f : ownedMercenaries[i].GetAttack());
            PlayerPrefs.SetFloat("Merc0" + (i + 1) + "Defense" + SceneManager.GetActiveScene().buildIndex, ownedMercenaries[i] == null ? 0f : ownedMercenaries[i].GetDefense());
            PlayerPrefs.SetFloat("Merc0" + (i + 1) + "Travelling" + SceneManager.GetActiveScene().buildIndex, ownedMercenaries[i] == null ? 0f : ownedMercenaries[i].GetTravelling());
            PlayerPrefs.SetString("Merc0" + (i + 1) + "Name" + SceneManager.GetActiveScene().buildIndex, ownedMercenaries[i] == null ? string.Empty : ownedMercenaries[i].GetName());
            PlayerPrefs.SetFloat("Merc0" + (i + 1) + "Wage" + SceneManager.GetActiveScene().buildIndex, ownedMercenaries[i] == null ? 0f : ownedMercenaries[i].GetWage());
            // The premium flag is kept only for a non-null mercenary whose premium status is true.
            // Null slots and non-premium mercenaries both have the key deleted, and the null check
            // comes first so GetPremiumStatus is never called on an empty slot.
            if (ownedMercenaries[i] != null && ownedMercenaries[i].GetPremiumStatus()) {
                PlayerPrefs.SetString("Merc0" + (i + 1) + "Premium" + SceneManager.GetActiveScene().buildIndex, "true");
            } else {
                PlayerPrefs.DeleteKey("Merc0" + (i + 1) + "Premium" + SceneManager.GetActiveScene().buildIndex);
            }
        }

        for (int i = 0; i < ownedItems.Length; i++) {
            // Items use the same one-based "Item0" numbering as mercenaries. A null slot writes
            // empty strings and a 0 multiplier instead of deleting its keys.
            PlayerPrefs.SetString("Item0" + (i + 1) + "Name" + SceneManager.GetActiveScene().buildIndex, ownedItems[i] == null ? string.Empty : ownedItems[i].GetName());
            // Whatever WhatToModify returns is stored through ToString, so reading it back needs a
            // parse that matches that text form.
            PlayerPrefs.SetString("Item0" + (i + 1) + "WhatToModify" + SceneManager.GetActiveScene().buildIndex, ownedItems[i] == null ? string.Empty : ownedItems[i].WhatToModify().ToString());
            // The value returned by GetModifier is stored under the key name "Multiplier".
            PlayerPrefs.SetFloat("Item0" + (i + 1) + "Multiplier" + SceneManager.GetActiveScene().buildIndex, ownedItems[i] == null ? 0f : ownedItems[i].GetModifier());
            PlayerPrefs.SetString("Item0" + (i + 1) + "ToModifyLocalized" + SceneManager.GetActiveScene().buildIndex, ownedItems[i] == null ? string.Empty : ownedItems[i].GetToModifyLocalized());
            PlayerPrefs.SetString("Item0" + (i + 1) + "ImageFileName" + SceneManager.GetActiveScene().buildIndex, ownedItems[i] == null ? string.Empty : ownedItems[i].GetImageFileName());
        }

        // One Save call after every Set and DeleteKey writes the slot and the shared keys to
        // storage in a single flush instead of once per key.
        PlayerPrefs.Save();
    }
}
