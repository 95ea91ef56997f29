/*
 * Restores one level's saved game from PlayerPrefs and recomputes the party and UI values that
 * depend on it. LoadPrefs reads keys suffixed with the active scene's build index, so each level
 * keeps its own gold, cargo, town, quests, market stock, crew and items. Lifetime statistics, the
 * ad timer and shop purchases use unsuffixed keys that every level shares. The Refresh methods
 * push that state into UI text and slots, and RefreshMercenaries and RefreshOwnedItems both end by
 * recalculating travel speed, battle stats and flee chance. SetTravelSpeed reads
 * overallTravelling, which only RefreshMercenaries rebuilds here, so it should run after the crew
 * has been summed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using SmartLocalization;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Missing keys read back as 0, 0f or an empty string, so most fields of a level with no save
	/// fall back to zero rather than failing.
	/// </summary>
	public void LoadPrefs()
	{
		gold = PlayerPrefs.GetInt("Gold" + SceneManager.GetActiveScene().buildIndex);
		cargo = PlayerPrefs.GetInt("Cargo" + SceneManager.GetActiveScene().buildIndex);
		actualTown = PlayerPrefs.GetString("ActualTown" + SceneManager.GetActiveScene().buildIndex);
		actualTownToUser = PlayerPrefs.GetString("ActualTownToUser" + SceneManager.GetActiveScene().buildIndex);
		// The town's Transform is found as a child of the map panel's Map object, named by the
		// saved town key, so that string must equal a GameObject name there.
		actualTownTransform = mapPanel.transform.FindChild("Map").transform.FindChild(PlayerPrefs.GetString("ActualTown" + SceneManager.GetActiveScene().buildIndex));
		// The caravan sprite comes from a Resources path saved under CaravanSpriteName; if no
		// Sprite exists at that path, the as-cast leaves the image's sprite null.
		actualCaravanImage.sprite = Resources.Load(PlayerPrefs.GetString("CaravanSpriteName" + SceneManager.GetActiveScene().buildIndex), typeof(Sprite)) as Sprite;
		crewLimit = PlayerPrefs.GetInt("CrewLimit" + SceneManager.GetActiveScene().buildIndex);
		// This stored speed holds only until SetTravelSpeed runs, because that method assigns
		// travelSpeed again for each of the four seasons.
		travelSpeed = PlayerPrefs.GetFloat("TravelSpeed" + SceneManager.GetActiveScene().buildIndex);
		// Each level restores its own date; a save made before the date had the scene index keeps
		// it in the shared keys. If any of the three is missing, GetInt returns 0 and the DateTime
		// constructor throws, because year, month and day must be at least 1.
		string dateSlot = PlayerPrefs.HasKey("Year" + SceneManager.GetActiveScene().buildIndex) ? "" + SceneManager.GetActiveScene().buildIndex : "";
		date = new DateTime(PlayerPrefs.GetInt("Year" + dateSlot), PlayerPrefs.GetInt("Month" + dateSlot), PlayerPrefs.GetInt("Day" + dateSlot));
		season = PlayerPrefs.GetString("Season" + SceneManager.GetActiveScene().buildIndex);
		maxRumors = PlayerPrefs.GetInt("MaxRumors" + SceneManager.GetActiveScene().buildIndex);
		// The ad timer and the lifetime statistics below use keys without the scene index, so
		// every level reads and adds to the same values.
		timeSinceLastAd = PlayerPrefs.GetFloat("TimeSinceLastAd");
		stats.SetOverallProfit(PlayerPrefs.GetInt("OverallProfit"), true);
		stats.SetFictionalProfit(PlayerPrefs.GetInt("FictionalProfit"));
		stats.SetTravels(PlayerPrefs.GetInt("OverallTravels"));
		stats.SetQuestsDone(PlayerPrefs.GetInt("OverallQuests"));
		stats.SetFightsWon(PlayerPrefs.GetInt("OverallFightsWon"));
		stats.SetFightsLost(PlayerPrefs.GetInt("OverallFightsLost"));

		//Set quests
		if (PlayerPrefs.HasKey("QTTargetTown" + SceneManager.GetActiveScene().buildIndex))
		{
			// A transport quest is rebuilt only when its target town key exists; the package and
			// reward are read from the matching keys of the same level.
			activeTransportQuest = new TransportQuest(PlayerPrefs.GetString("QTTargetTown" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetString("QTPackage" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("QTReward" + SceneManager.GetActiveScene().buildIndex));
			// The package is saved as the user-facing name, so its goods index is recovered by
			// matching against goodsRespectivelyToUser. The loop is bounded by
			// goodsRespectively.Length, which treats the two arrays as parallel. If no name
			// matches, SetPackageNumber is never called.
			for (int i = 0; i < goodsRespectively.Length; i++)
			{
				if (activeTransportQuest.GetPackage() == goodsRespectivelyToUser[i])
				{
					activeTransportQuest.SetPackageNumber(i);
					break;
				}
			}
		}
		// For searching and defeat quests, the found and defeated flags come from whether a key
		// exists, not from its value, so a key stored as 0 still counts as true.
		if (PlayerPrefs.HasKey("QSTargetTown" + SceneManager.GetActiveScene().buildIndex))
			activeSearchingQuest = new SearchingQuest(PlayerPrefs.GetString("QSTargetTown" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetString("QSOriginTown" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetString("QSPackage" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("QSReward" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.HasKey("QSFound" + SceneManager.GetActiveScene().buildIndex));
		if (PlayerPrefs.HasKey("QDOriginTown" + SceneManager.GetActiveScene().buildIndex))
			activeDefeatQuest = new DefeatQuest(PlayerPrefs.GetString("QDOriginTown" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetString("QDBanditName" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("QDReward" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.HasKey("QDDefeated" + SceneManager.GetActiveScene().buildIndex));

		//Set goods in towns
		for (int i = 0; i < goodsRespectively.Length; i++)
		{
			// Goods at index 9, 10 and 13 get true as the second constructor
			// argument; the other goods get false. The same rule is repeated for all eleven towns,
			// so changing it means changing every line.
			town1Goods[i] = new Merchandise(goodsRespectively[i] + "Town1", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town1" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town1" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);
			town2Goods[i] = new Merchandise(goodsRespectively[i] + "Town2", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town2" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town2" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);
			town3Goods[i] = new Merchandise(goodsRespectively[i] + "Town3", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town3" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town3" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);
			town4Goods[i] = new Merchandise(goodsRespectively[i] + "Town4", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town4" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town4" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);
			town5Goods[i] = new Merchandise(goodsRespectively[i] + "Town5", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town5" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town5" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);
			town6Goods[i] = new Merchandise(goodsRespectively[i] + "Town6", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town6" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town6" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);
			town7Goods[i] = new Merchandise(goodsRespectively[i] + "Town7", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town7" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town7" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);
			town8Goods[i] = new Merchandise(goodsRespectively[i] + "Town8", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town8" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town8" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);
			town9Goods[i] = new Merchandise(goodsRespectively[i] + "Town9", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town9" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town9" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);
			town10Goods[i] = new Merchandise(goodsRespectively[i] + "Town10", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town10" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town10" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);
			town11Goods[i] = new Merchandise(goodsRespectively[i] + "Town11", (i == 9 || i == 10 || i == 13) ? true : false, PlayerPrefs.GetInt("Town11" + goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Town11" + goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex), false);

			// Owned quantity, last purchase price and purchase stock are read per good for this
			// level; a good never traded reads 0.
			ownedGoods[i] = PlayerPrefs.GetInt("Owned" + goodsRespectively[i] + SceneManager.GetActiveScene().buildIndex);
			purchasePrices[i] = PlayerPrefs.GetInt("PurchasePrice" + goodsRespectively[i] + SceneManager.GetActiveScene().buildIndex);
			purchaseStock[i] = PlayerPrefs.GetInt("PurchaseStock" + goodsRespectively[i] + SceneManager.GetActiveScene().buildIndex);
		}

		//Set mercenaries owned
		for (int i = 0; i < ownedMercenaries.Length; i++)
		{
			// Slot keys number from 1 after a fixed "0", so index 0 reads Merc01 keys and index 9
			// would read Merc010.
			if (PlayerPrefs.GetString("Merc0" + (i + 1) + "Name" + SceneManager.GetActiveScene().buildIndex) != string.Empty) //Name empty means no mercenary in that slot
			{
				// Premium status is the presence of its key. The wage is not a constructor
				// argument, so it is restored with SetWage straight after.
				ownedMercenaries[i] = new Mercenary(PlayerPrefs.GetFloat("Merc0" + (i+1) + "Attack" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetFloat("Merc0" + (i+1) + "Defense" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetFloat("Merc0" + (i+1) + "Travelling" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetString("Merc0" + (i+1) + "Name" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.HasKey("Merc0" + (i+1) + "Premium" + SceneManager.GetActiveScene().buildIndex));
				ownedMercenaries[i].SetWage(PlayerPrefs.GetFloat("Merc0" + (i+1) + "Wage" + SceneManager.GetActiveScene().buildIndex));
			}
		}

		//Set items owned
		for (int i = 0; i < ownedItems.Length; i++)
		{
			if (PlayerPrefs.GetString("Item0" + (i + 1) + "Name" + SceneManager.GetActiveScene().buildIndex) != string.Empty) //Name empty means no item in that slot
			{
				// Enum.Parse throws if the saved WhatToModify string is empty or not a member of
				// Item.ToModify, so any slot with a name also needs a valid effect key.
				ownedItems[i] = new Item(PlayerPrefs.GetString("Item0" + (i + 1) + "Name" + SceneManager.GetActiveScene().buildIndex), (Item.ToModify)Enum.Parse(typeof(Item.ToModify), PlayerPrefs.GetString("Item0" + (i + 1) + "WhatToModify" + SceneManager.GetActiveScene().buildIndex)), PlayerPrefs.GetFloat("Item0" + (i+1) + "Multiplier" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetString("Item0" + (i + 1) + "ToModifyLocalized" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetString("Item0" + (i + 1) + "ImageFileName" + SceneManager.GetActiveScene().buildIndex));

				// The label saved with the item is compared with the entry of
				// whatToModifyLocalized at the item's effect index; when they differ, both name
				// and label are re-translated.
				if (ownedItems[i].GetToModifyLocalized() != whatToModifyLocalized[ownedItems[i].GetToModifyIndex()]) //Case language changed
				{
					// The image file name acts as the lookup key: the index j of the matching
					// entry in itemsImageFileNames selects the name in itemNames. If no file name
					// matches, index 0 is used.
					int imageFileNameIndex = 0;
					for (int j = 0; j < itemsImageFileNames.Length; j++)
					{
						if (ownedItems[i].GetImageFileName() == itemsImageFileNames[j])
						{
							imageFileNameIndex = j;
							break;
						}
					}
					ownedItems[i].TranslateInfo(itemNames[imageFileNameIndex], whatToModifyLocalized[ownedItems[i].GetToModifyIndex()]);
				}
			}
		}

		//Set shop purchases
		if (PlayerPrefs.HasKey("ProductBoughtChanceToFlee100"))
			ProductBought_ChanceToFlee100 = true;
		else
			ProductBought_ChanceToFlee100 = false;
		if (PlayerPrefs.HasKey("ProductBoughtMercenariesBooster50"))
			ProductBought_MercenariesBooster50 = true;
		else
			ProductBought_MercenariesBooster50 = false;
		if (PlayerPrefs.HasKey("ProductBoughtChanceToFindNormalItem"))
			ProductBought_ChanceToFindNormalItem = true;
		else
			ProductBought_ChanceToFindNormalItem = false;
		if (PlayerPrefs.HasKey("ProductBoughtDoubleIncome"))
			ProductBought_DoubleIncome = true;
		else
			ProductBought_DoubleIncome = false;
	}
	
	/// <summary>
	/// Speed is a season base plus crew travelling, caravan bonus and item bonuses, then raised by
	/// half if the speed booster was bought. Example: Summer 1.2 + overallTravelling 0.3 + caravan
	/// 3 at 0.2 + a CaravanSpeed item of 0.1 gives 1.8, and the booster makes it 2.7.
	/// </summary>
	private void SetTravelSpeed()
	{
		float caravanModifier = 0f;
		// Each caravan step above 1 adds 0.1; caravan 1 and any number outside 2 to 5 add nothing.
		if (caravanNumber == 2)
			caravanModifier = 0.1f;
		else if (caravanNumber == 3)
			caravanModifier = 0.2f;
		else if (caravanNumber == 4)
			caravanModifier = 0.3f;
		else if (caravanNumber == 5)
			caravanModifier = 0.4f;
		float itemsModifier = 0f;
		for (int i = 0; i < ownedItems.Length; i++)
		{
			// Only items whose effect is CaravanSpeed count; empty slots hold null and are
			// skipped.
			if (ownedItems[i] != null && ownedItems[i].WhatToModify() == Item.ToModify.CaravanSpeed)
				itemsModifier += ownedItems[i].GetModifier();
		}
		// Only these four exact season strings assign travelSpeed; any other value leaves the
		// earlier speed in place.
		switch (season)
		{
		case "Spring":
			travelSpeed = 0.9f + overallTravelling + caravanModifier + itemsModifier;
			break;
		case "Summer":
			travelSpeed = 1.2f + overallTravelling + caravanModifier + itemsModifier;
			break;
		case "Autumn":
			travelSpeed = 1.0f + overallTravelling + caravanModifier + itemsModifier;
			break;
		case "Winter":
			travelSpeed = 0.6f + overallTravelling + caravanModifier + itemsModifier;
			break;
		}
		if (PlayerPrefs.HasKey("ProductBoughtCaravanSpeedBooster"))
			travelSpeed += travelSpeed * 0.5f;

		stats.RefreshCaravanSpeedText(string.Empty + travelSpeed);
	}
	
	/// <summary>
	/// Attack and defense are rebuilt from zero on each call, summing every hired mercenary and
	/// every item aimed at that stat. Example: mercenaries with attack 10 and 15 plus a PartyAttack
	/// item of 5 give 30.
	/// </summary>
	private void SetPartyBattleStats()
	{
		partyAttack = 0f;
		partyDefense = 0f;
		float itemsAttack = 0f;
		float itemsDefense = 0f;

		for (int i = 0; i < ownedItems.Length; i++)
		{
			if (ownedItems[i] != null && ownedItems[i].WhatToModify() == Item.ToModify.PartyAttack)
				itemsAttack += ownedItems[i].GetModifier();
			if (ownedItems[i] != null && ownedItems[i].WhatToModify() == Item.ToModify.PartyDefense)
				itemsDefense += ownedItems[i].GetModifier();
		}
		for (int i = 0; i < ownedMercenaries.Length; i++)
		{
			if (ownedMercenaries[i] != null)
			{
				partyAttack += ownedMercenaries[i].GetAttack();
				partyDefense += ownedMercenaries[i].GetDefense();
			}
		}

		partyAttack += itemsAttack;
		partyDefense += itemsDefense;
		stats.RefreshPartyAttackText(string.Empty + partyAttack);
		stats.RefreshPartyDefenseText(string.Empty + partyDefense);
	}

	/// <summary>
	/// Each hired mercenary costs 5 points and smaller caravans cost more (caravan 1: −20, caravan
	/// 5: 0). Example: cargo 50 gives 100 − 50 / 10 = 95; two mercs make it 85,
	/// caravan 2 makes it 70, and a +10 item makes it 80. Items can only push the value up to the
	/// 100 cap.
	/// </summary>
	public void SetPartyChanceToFlee()
	{
		// The bought product fixes the chance at 100 and skips every cargo, crew, caravan and item
		// adjustment.
		if (PlayerPrefs.HasKey("ProductBoughtChanceToFlee100"))
			chanceToFlee = 100f;
		else
		{
			// Integer division: cargo / 10 is truncated before it is subtracted.
			// There is no lower clamp here, so enough cargo, mercenaries and a small caravan can
			// push the chance below zero.
			chanceToFlee = 100f - (cargo / 10);
			for (int i = 0; i < ownedMercenaries.Length; i++)
			{
				if (ownedMercenaries[i] != null)
					chanceToFlee -= 5f;
			}
			if (caravanNumber == 1)
				chanceToFlee -= 20f;
			else if (caravanNumber == 2)
				chanceToFlee -= 15f;
			else if (caravanNumber == 3)
				chanceToFlee -= 10f;
			else if (caravanNumber == 4)
				chanceToFlee -= 5f;
			float itemsModifier = 0f;
			for (int i = 0; i < ownedItems.Length; i++)
			{
				if (ownedItems[i] != null && ownedItems[i].WhatToModify() == Item.ToModify.ChanceToFlee)
					itemsModifier += ownedItems[i].GetModifier();
			}
			chanceToFlee += itemsModifier;
			if (chanceToFlee > 100f)
				chanceToFlee = 100f;
		}
		stats.RefreshPartyChanceToFlee(string.Empty + chanceToFlee + "%");
	}

	private void RefreshGold()
	{
		goldText.text = string.Empty + gold;
	}

	/// <summary>
	/// Rewards scale with unlockedMerchandises: Tier2 with 3 unlocked adds 7000 × 3 = 21000, and an
	/// ad adds 300 per unlocked good when questAd is set, otherwise 100. With none unlocked,
	/// nothing is added.
	/// </summary>
	public void AddGold(GoldTiers tier)
	{
		switch (tier)
		{
		case GoldTiers.Tier1:
			gold += 3000 * unlockedMerchandises;
			break;
		case GoldTiers.Tier2:
			gold += 7000 * unlockedMerchandises;
			break;
		case GoldTiers.Tier3:
			gold += 20000 * unlockedMerchandises;
			break;
		case GoldTiers.Tier4:
			gold += 50000 * unlockedMerchandises;
			break;
		case GoldTiers.Ad:
			if (questAd)
				gold += 300 * unlockedMerchandises;
			else
				gold += 100 * unlockedMerchandises;
			break;
		}
		// Gold is written to this level's key at once, and the label is then redrawn from the
		// field.
		PlayerPrefs.SetInt("Gold" + SceneManager.GetActiveScene().buildIndex, gold);
		RefreshGold();
	}

	/// <summary>
	/// The limit follows caravanNumber: 30, 50, 100, 200 and 350 for caravans 1 to 5; any other
	/// number keeps the previous limit. Example: cargo 40 with caravan 2 shows "40/50".
	/// </summary>
	private void RefreshCargo()
	{
		if (caravanNumber == 1)
			cargoLimit = 30;
		else if (caravanNumber == 2)
			cargoLimit = 50;
		else if (caravanNumber == 3)
			cargoLimit = 100;
		else if (caravanNumber == 4)
			cargoLimit = 200;
		else if (caravanNumber == 5)
			cargoLimit = 350;

		cargoText.text = string.Empty + cargo + "/" + cargoLimit;
		// Flee chance is reduced by cargo, so it is recalculated whenever the cargo text is
		// refreshed.
		SetPartyChanceToFlee();
	}

	/// <summary>
	/// Two scroll views exist, one for when a banner is showing; only the one matching
	/// ShowingBanner is updated, and each good's row is found by the child named after its
	/// goodsRespectively entry.
	/// </summary>
	private void RefreshOwned()
	{
		Transform scrollPanel = null;
		if (ShowingBanner)
			scrollPanel = marketplacePanel.transform.FindChild("ScrollViewBanner").FindChild("ScrollPanel");
		else
			scrollPanel = marketplacePanel.transform.FindChild("ScrollViewNoBanner").FindChild("ScrollPanel");
		for (int i = 0; i < goodsRespectively.Length; i++)
			scrollPanel.FindChild(goodsRespectively[i]).FindChild("Owned").gameObject.GetComponent<Text>().text = string.Empty + ownedGoods[i];
	}

	public void RefreshMercenaries()
	{
		Transform mercPanel = mercenariesPanel.transform.FindChild("Party");
		// Reset before summing so repeated calls do not pile up; SetTravelSpeed adds this total to
		// the season base.
		overallTravelling = 0f;
		// Premium conversion runs before the loop so the boosted stats feed the travelling sum,
		// the labels and the recalculations at the end.
		if (PlayerPrefs.HasKey("ProductBoughtMercenariesBooster50"))
			ChangeMercenariesToPremium();
		for (int i = 0; i < ownedMercenaries.Length; i++)
		{
			if (ownedMercenaries[i] != null)
			{
				// Each mercenary contributes its travelling value divided by 100.
				overallTravelling += (ownedMercenaries[i].GetTravelling() / 100);
				Transform slot = mercPanel.FindChild("Merc0" + (i + 1));
				slot.FindChild("Image").gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
				slot.FindChild("Name").gameObject.GetComponent<Text>().text = ownedMercenaries[i].GetName();
				slot.FindChild("Attack").gameObject.GetComponent<Text>().text = string.Format(STRING_MERCENARIES_ATTACK, ownedMercenaries[i].GetAttack());
				slot.FindChild("Defense").gameObject.GetComponent<Text>().text = string.Format(STRING_MERCENARIES_DEFENSE, ownedMercenaries[i].GetDefense());
				slot.FindChild("Travelling").gameObject.GetComponent<Text>().text = string.Format(STRING_MERCENARIES_TRAVELLING, ownedMercenaries[i].GetTravelling());
			}
			else
			{
				Transform slot = mercPanel.FindChild("Merc0" + (i + 1));
				// Empty slots below crewLimit are shown as open, with a faded image at alpha 0.25
				// and dashes; slots at or above it show the locked panel. Example: crewLimit 3
				// opens Merc01 to Merc03 and locks the rest.
				if (i < crewLimit)
				{
					// The text children are re-enabled only when a slot that was locked has become
					// open, for example after crewLimit grows.
					if (!slot.FindChild("Name").gameObject.activeSelf)
					{
						slot.FindChild("LockedPanel").gameObject.SetActive(false);
						slot.FindChild("Name").gameObject.SetActive(true);
						slot.FindChild("Attack").gameObject.SetActive(true);
						slot.FindChild("Defense").gameObject.SetActive(true);
						slot.FindChild("Travelling").gameObject.SetActive(true);
					}
					slot.FindChild("Image").gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.25f);
					slot.FindChild("Name").gameObject.GetComponent<Text>().text = "-----";
					slot.FindChild("Attack").gameObject.GetComponent<Text>().text = "-----";
					slot.FindChild("Defense").gameObject.GetComponent<Text>().text = "-----";
					slot.FindChild("Travelling").gameObject.GetComponent<Text>().text = "-----";
				}
				else
				{
					slot.FindChild("Name").gameObject.SetActive(false);
					slot.FindChild("Attack").gameObject.SetActive(false);
					slot.FindChild("Defense").gameObject.SetActive(false);
					slot.FindChild("Travelling").gameObject.SetActive(false);
					slot.FindChild("LockedPanel").gameObject.SetActive(true);
				}
			}
		}
		// These run after overallTravelling and the premium stats are final, since travel speed,
		// battle stats and flee chance all read the crew.
		SetTravelSpeed();
		SetPartyBattleStats();
		SetPartyChanceToFlee();
	}

	/// <summary>
	/// Replaces each non-premium mercenary with a new one at 1.5× attack, defense and travelling,
	/// marked premium so later calls skip it; attack 10 becomes 15. The wage is copied across
	/// because the constructor does not take it.
	/// </summary>
	private void ChangeMercenariesToPremium()
	{
		for (int i = 0; i < ownedMercenaries.Length; i++)
		{
			if (ownedMercenaries[i] != null)
			{
				if (ownedMercenaries[i].GetPremiumStatus() == false)
				{
					Mercenary premium = new Mercenary(ownedMercenaries[i].GetAttack() * 1.5f, ownedMercenaries[i].GetDefense() * 1.5f, ownedMercenaries[i].GetTravelling() * 1.5f, ownedMercenaries[i].GetName(), true);
					float wage = ownedMercenaries[i].GetWage();
					ownedMercenaries[i] = premium;
					ownedMercenaries[i].SetWage(wage);
				}
			}
		}
	}

	/// <summary>
	/// Each item is shown in the slot with the same index, in whichever slot set matches
	/// ShowingBanner, as "name: effect +modifier" with the sprite loaded from its image file name;
	/// empty indices hide their slot. The NoItem notice is shown only when every index is null.
	/// Items change speed, battle and flee values, so all three are recalculated at the end.
	/// </summary>
	private void RefreshOwnedItems()
	{
		bool hasItem = false;
		for (int i = 0; i < ownedItems.Length; i++)
		{
			if (ownedItems[i] != null)
			{
				hasItem = true;
				if (ShowingBanner)
				{
					UIItemsSlotsBanner[i].SetActive(true);
					UIItemsSlotsBanner[i].transform.FindChild("Text").GetComponent<Text>().text = ownedItems[i].GetName() + ": " + ownedItems[i].GetToModifyLocalized() + " +" + ownedItems[i].GetModifier();
					UIItemsSlotsBanner[i].transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load(ownedItems[i].GetImageFileName(), typeof(Sprite)) as Sprite;
				}
				else
				{
					UIItemsSlots[i].SetActive(true);
					UIItemsSlots[i].transform.FindChild("Text").GetComponent<Text>().text = ownedItems[i].GetName() + ": " + ownedItems[i].GetToModifyLocalized() + " +" + ownedItems[i].GetModifier();
					UIItemsSlots[i].transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load(ownedItems[i].GetImageFileName(), typeof(Sprite)) as Sprite;
				}
			}
			else
			{
				if (ShowingBanner)
					UIItemsSlotsBanner[i].SetActive(false);
				else
					UIItemsSlots[i].SetActive(false);
			}
		}
		if (!hasItem)
		{
			if (ShowingBanner)
				achievementsPanel.transform.FindChild("ScrollViewRegularBanner").FindChild("NoItem").gameObject.SetActive(true);
			else
				achievementsPanel.transform.FindChild("ScrollViewRegular").FindChild("NoItem").gameObject.SetActive(true);
		}
		else
			if (ShowingBanner)
				achievementsPanel.transform.FindChild("ScrollViewRegularBanner").FindChild("NoItem").gameObject.SetActive(false);
			else
				achievementsPanel.transform.FindChild("ScrollViewRegular").FindChild("NoItem").gameObject.SetActive(false);
		SetTravelSpeed();
		SetPartyBattleStats();
		SetPartyChanceToFlee();
	}

	/// <summary>
	/// Points actualTownGoods at the current town's array, then writes each good's stock and price
	/// into the visible scroll view. The assignment shares the array instead of copying it, so
	/// changes made through actualTownGoods reach that town's own array. An actualTown outside
	/// Town1 to Town11 leaves the previously selected array in place.
	/// </summary>
	private void RefreshMarketplacePrices()
	{
		switch (actualTown)
		{
		case "Town1":
			actualTownGoods = town1Goods;
			break;
		case "Town2":
			actualTownGoods = town2Goods;
			break;
		case "Town3":
			actualTownGoods = town3Goods;
			break;
		case "Town4":
			actualTownGoods = town4Goods;
			break;
		case "Town5":
			actualTownGoods = town5Goods;
			break;
		case "Town6":
			actualTownGoods = town6Goods;
			break;
		case "Town7":
			actualTownGoods = town7Goods;
			break;
		case "Town8":
			actualTownGoods = town8Goods;
			break;
		case "Town9":
			actualTownGoods = town9Goods;
			break;
		case "Town10":
			actualTownGoods = town10Goods;
			break;
		case "Town11":
			actualTownGoods = town11Goods;
			break;
		}


		Transform scrollPanel = null;
		if (ShowingBanner)
			scrollPanel = marketplacePanel.transform.FindChild("ScrollViewBanner").FindChild("ScrollPanel");
		else
			scrollPanel = marketplacePanel.transform.FindChild("ScrollViewNoBanner").FindChild("ScrollPanel");
		// Rows are found by goodsRespectively names, so index i must refer to the same good in the
		// names array and in the town's array.
		for (int i = 0; i < goodsRespectively.Length; i++)
		{
			scrollPanel.FindChild(goodsRespectively[i]).FindChild("Stock").GetComponent<Text>().text = string.Empty + actualTownGoods[i].GetStock();
			scrollPanel.FindChild(goodsRespectively[i]).FindChild("Price").GetComponent<Text>().text = string.Empty + actualTownGoods[i].GetPrice();
		}
	}
}
