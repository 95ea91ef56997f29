/*
 * Runs the player's actions for travel, caravan upgrades, mercenaries and the marketplace as
 * public methods on the partial GameManager, and the UI buttons call them directly. The methods
 * share fields on this class: gold, cargo and cargoLimit, ownedGoods with purchaseStock and
 * purchasePrices, actualTownGoods, ownedMercenaries with crewLimit, and caravanNumber. Travel,
 * caravan purchase, hiring and buying first check gold, cargo, stock or party size and show a
 * notification through CallShowNotification when a check fails. Otherwise they change the state
 * and then call the Refresh methods so the panels show the new values. Many methods read an array
 * index from the trailing digit of a GameObject's name, so the scene objects' names must end in
 * the right number.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using SmartLocalization;

public partial class GameManager : MonoBehaviour {

	public void TravelTo (string destinationName) {
		// Destroy pointers...
		if (SceneManager.GetActiveScene().buildIndex == 1) {
			if (townInfoHandPointer != null && travelHandPointer != null) {
				townInfoHandPointer.SetActive(false);
				travelHandPointer.SetActive(false);
			}
		}
		// The travel cost is only deducted near the end of this branch, after the new town,
		// prices, mercenaries and quests are set up. A failed check leaves all state unchanged.
		if (gold >= travelCosts) {
			// Relocate the caravan.
			caravanTravelImage.transform.position = actualTownTransform.position;
			// Backup all prices for later update.
			SavePurchasePrices();

			actualTown = destinationName;
			// safeRoute keeps following the player only while overall profit stays under 5000.
			// After that it keeps the last town reached below that mark.
			if (stats.GetOverallProfit() < 5000) {
				safeRoute = actualTown;
			}

			// The display name is indexed by the numeric suffix of the town id. Ids longer than
			// five characters use their last two digits and shorter ids use the last digit. For
			// example, "Town7" gives townNames[6] and "Town12" gives townNames[11].
			if (actualTown.Length > 5) {
				actualTownToUser = townNames[int.Parse(actualTown.Substring(actualTown.Length - 2)) - 1];
			} else {
				actualTownToUser = townNames[int.Parse(actualTown.Substring(actualTown.Length - 1)) - 1];
			}
			// The destination must be a direct child named exactly destinationName under
			// mapPanel's "Map" object.
			actualTownTransform = mapPanel.transform.FindChild ("Map").transform.FindChild (destinationName);
			to = actualTownTransform.position;
			// Increment the total of travels and add costs to gold.
			stats.IncrementTravels ();

			GenerateRandomMercenaries ();
			// Generate new prices every 3 travels
			if (stats.GetTravels () % 3 == 0) {
				GeneratePrices ();
			}
			RefreshMarketplacePrices ();

			// Update the map with a background.
			for (int w = 0; w < townNames.Length; w++) {
				if (actualTown == townsGameObjects [w].name) {
					Text eachButtonText = townsGameObjects [w].GetComponentInChildren<Text> ();
					townsGameObjects [w].GetComponent<Image> ().sprite = Resources.Load ("activeTown", typeof(Sprite)) as Sprite;
					eachButtonText.fontSize = 16;
					eachButtonText.color = Color.black;
				} else {
					Text eachButtonText = townsGameObjects [w].GetComponentInChildren<Text> ();
					townsGameObjects [w].GetComponent<Image> ().sprite = Resources.Load ("town", typeof(Sprite)) as Sprite;
					eachButtonText.fontSize = 14;
					eachButtonText.color = pGrey;
				}
			}
			// Min 0 and max 3.
			maxRumors = UnityEngine.Random.Range(0, 4);
			gold -= travelCosts;
			GenerateRandomQuests();
			RefreshQuestButtons();
			RefreshGold();
			Travelling();
			CloseInnkeeperTalk();
		} else {
			CallShowNotification(STRING_NOTIFICATION_NOTENOUGHGOLD, 2f);
		}
	}

	/// <summary>
	/// Previews a caravan type in the caravan panel. For any type other than "caravan1", it also
	/// opens the matching purchase question. The defaults of crew text 1 and cargo 30 stay in place
	/// for "caravan1" and for any name the switch does not know.
	/// </summary>
	public void ChangeCaravanType (string newType) {
		string description = STRING_CARAVAN_CREWLIMIT1;
		int caravanCargoLimit = 30;
		// Change the question component, only if its new.
		if (newType != "caravan1") {
			string name = String.Empty;
			switch (newType) {
			case "caravan2":
				name = STRING_CARAVAN_NAME2;
				description = STRING_CARAVAN_CREWLIMIT2;
				caravanCargoLimit = 50;
				break;
			case "caravan3":
				name = STRING_CARAVAN_NAME3;
				description = STRING_CARAVAN_CREWLIMIT3;
				caravanCargoLimit = 100;
				break;
			case "caravan4":
				name = STRING_CARAVAN_NAME4;
				description = STRING_CARAVAN_CREWLIMIT4;
				caravanCargoLimit = 200;
				break;
			case "caravan5":
				name = STRING_CARAVAN_NAME5;
				description = STRING_CARAVAN_CREWLIMIT5;
				caravanCargoLimit = 350;
				break;
			default:
				break;
			}
			caravanPanel.transform.FindChild ("ChangeCaravanPanel").gameObject.SetActive (false);
			// The question panel and the price both come from the type's last digit. "caravan3"
			// opens "BuyCaravanPanel3" and quotes CARAVAN_PRICES[1], because index 0 is the price
			// of caravan2.
			GameObject questionPanel = caravanPanel.transform.FindChild ("BuyCaravanPanel" + newType.Substring (newType.Length - 1, 1)).gameObject;
			questionPanel.transform.FindChild ("Q").gameObject.GetComponent<Text> ().text = String.Format (STRING_CARAVAN_BUYQUESTION, name, CARAVAN_PRICES [Convert.ToInt16 (newType.Substring (newType.Length - 1, 1)) - 2]);
			questionPanel.SetActive (true);
		}
		// The shown sprite is saved before it is replaced, so RejectCaravanBuy can restore it if
		// the player declines.
		oldSprite = actualCaravanImage.sprite;
		actualCaravanImage.sprite = Resources.Load (newType, typeof(Sprite)) as Sprite;
		GameObject caravanInfo = caravanPanel.transform.FindChild ("CaravanTypePanel").transform.FindChild ("CaravanInfo").gameObject;
		caravanInfo.transform.FindChild ("CrewLimit").GetComponent<Text> ().text = description;
		caravanInfo.transform.FindChild ("CargoLimit").GetComponent<Text> ().text = string.Empty + caravanCargoLimit;
	}

	/// <summary>
	/// qPanelNumber is the caravan level being bought, from 2 to 5. The price and the level rule
	/// are checked here again rather than trusted from the question text.
	/// </summary>
	public void ConfirmCaravanBuy (int qPanelNumber) {
		// Prevent cheats from changing number's strings.
		if (gold >= CARAVAN_PRICES [qPanelNumber - 2]) {
			// Only the next level up can be bought. With caravanNumber 2 only panel 3 passes, and
			// any other number shows the lower-level notification without charging.
			if (caravanNumber + 1 != qPanelNumber) {
				CallShowNotification (STRING_NOTIFICATION_LOWERCARAVANLVL, 2f);
				return;
			} else {	
				gold -= CARAVAN_PRICES [qPanelNumber - 2];
			}
		} else {
			CallShowNotification (STRING_NOTIFICATION_NOTENOUGHGOLD, 2f);
			return;
		}
		caravanPanel.transform.FindChild ("BuyCaravanPanel" + qPanelNumber).gameObject.SetActive (false);
		caravanPanel.transform.FindChild ("ChangeCaravanPanel").gameObject.SetActive (true);
		Transform changeCaravanPanel = caravanPanel.transform.FindChild ("ChangeCaravanPanel").transform;
		// Hides the "ChangeToButton" of every type up to and including the bought one, so those
		// types cannot be offered again. crewLimit becomes the level minus one, so buying level 4
		// gives crewLimit 3.
		switch (qPanelNumber) {
		case 2:
			actualCaravanName.text = STRING_CARAVAN_NAME2;
			changeCaravanPanel.transform.FindChild ("Type02").transform.FindChild ("ChangeToButton").gameObject.SetActive (false);
			crewLimit = 1;
			break;
		case 3:
			actualCaravanName.text = STRING_CARAVAN_NAME3;
			changeCaravanPanel.transform.FindChild ("Type02").transform.FindChild ("ChangeToButton").gameObject.SetActive (false);
			changeCaravanPanel.transform.FindChild ("Type03").transform.FindChild ("ChangeToButton").gameObject.SetActive (false);
			crewLimit = 2;
			break;
		case 4:
			actualCaravanName.text = STRING_CARAVAN_NAME4;
			changeCaravanPanel.transform.FindChild ("Type02").transform.FindChild ("ChangeToButton").gameObject.SetActive (false);
			changeCaravanPanel.transform.FindChild ("Type03").transform.FindChild ("ChangeToButton").gameObject.SetActive (false);
			changeCaravanPanel.transform.FindChild ("Type04").transform.FindChild ("ChangeToButton").gameObject.SetActive (false);
			crewLimit = 3;
			break;
		case 5:
			actualCaravanName.text = STRING_CARAVAN_NAME5;
			changeCaravanPanel.transform.FindChild ("Type02").transform.FindChild ("ChangeToButton").gameObject.SetActive (false);
			changeCaravanPanel.transform.FindChild ("Type03").transform.FindChild ("ChangeToButton").gameObject.SetActive (false);
			changeCaravanPanel.transform.FindChild ("Type04").transform.FindChild ("ChangeToButton").gameObject.SetActive (false);
			changeCaravanPanel.transform.FindChild ("Type05").transform.FindChild ("ChangeToButton").gameObject.SetActive (false);
			crewLimit = 4;
			break;
		default:
			break;
		}
		// caravanNumber is raised only after a successful purchase, which keeps it equal to
		// qPanelNumber. The Refresh and Set calls run afterwards, so they see the new level and
		// crew limit.
		caravanNumber++;
		RefreshGold ();
		RefreshCargo ();
		RefreshMercenaries ();
		SetTravelSpeed ();
		SetPartyChanceToFlee ();
	}

	public void RejectCaravanBuy (int qPanelNumber) {
		caravanPanel.transform.FindChild ("BuyCaravanPanel" + qPanelNumber).gameObject.SetActive (false);
		caravanPanel.transform.FindChild ("ChangeCaravanPanel").gameObject.SetActive (true);
		// Puts back the sprite saved by ChangeCaravanType. The info texts below are then rebuilt
		// from that sprite's name.
		actualCaravanImage.sprite = oldSprite;

		GameObject caravanInfo = caravanPanel.transform.FindChild ("CaravanTypePanel").transform.FindChild ("CaravanInfo").gameObject;
		string description = string.Empty;
		int caravanCargoLimit = 0;
		// Any name other than caravan1 to caravan5 shows an empty description and cargo 0.
		switch (oldSprite.name) {
		case "caravan1":
			description = STRING_CARAVAN_CREWLIMIT1;
			caravanCargoLimit = 30;
			break;
		case "caravan2":
			description = STRING_CARAVAN_CREWLIMIT2;
			caravanCargoLimit = 50;
			break;
		case "caravan3":
			description = STRING_CARAVAN_CREWLIMIT3;
			caravanCargoLimit = 100;
			break;
		case "caravan4":
			description = STRING_CARAVAN_CREWLIMIT4;
			caravanCargoLimit = 200;
			break;
		case "caravan5":
			description = STRING_CARAVAN_CREWLIMIT5;
			caravanCargoLimit = 350;
			break;
		}
		caravanInfo.transform.FindChild ("CrewLimit").GetComponent<Text> ().text = description;
		caravanInfo.transform.FindChild ("CargoLimit").GetComponent<Text> ().text = string.Empty + caravanCargoLimit;
	}

	/// <summary>
	/// Fills the hire panel for an offered mercenary. The index is the last character of the
	/// button's name, so "Mercenary3" reads mercenaries[2] and opens "Mercenary3Info" under
	/// "HireNew". Only single digits are read, so slots past the ninth cannot be reached.
	/// </summary>
	public void MercenaryInfo (GameObject _mercenary) {
		Transform hireInfo = mercenariesPanel.transform.FindChild ("HireNew").transform.FindChild (_mercenary.name + "Info");
		// Starting mercenary is standard.
		hireInfo.FindChild ("Image").GetComponent<Image> ().sprite = Resources.Load ("axes", typeof(Sprite)) as Sprite;
		hireInfo.FindChild ("Name").gameObject.GetComponent<Text> ().text = mercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1].GetName ();
		hireInfo.FindChild ("Attack").gameObject.GetComponent<Text> ().text = string.Empty + mercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1].GetAttack ();
		hireInfo.FindChild ("Defense").gameObject.GetComponent<Text> ().text = string.Empty + mercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1].GetDefense ();
		hireInfo.FindChild ("Travelling").gameObject.GetComponent<Text> ().text = string.Empty + mercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1].GetTravelling ();
		hireInfo.FindChild ("Wage").gameObject.GetComponent<Text> ().text = string.Empty + mercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1].GetWage ();
		hireInfo.gameObject.SetActive (true);
	}

	public void OwnedMercenaryInfo (GameObject _mercenary) {
		// For party buttons the trailing digit indexes ownedMercenaries instead. An empty slot
		// opens no panel at all.
		if (ownedMercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1] != null) {
			Transform hireInfo = mercenariesPanel.transform.FindChild ("Party").transform.FindChild (_mercenary.name + "Info");
			hireInfo.FindChild ("Image").GetComponent<Image> ().sprite = Resources.Load ("axes", typeof(Sprite)) as Sprite;
			hireInfo.FindChild ("Name").gameObject.GetComponent<Text> ().text = ownedMercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1].GetName ();
			hireInfo.FindChild ("Attack").gameObject.GetComponent<Text> ().text = string.Empty + ownedMercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1].GetAttack ();
			hireInfo.FindChild ("Defense").gameObject.GetComponent<Text> ().text = string.Empty + ownedMercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1].GetDefense ();
			hireInfo.FindChild ("Travelling").gameObject.GetComponent<Text> ().text = string.Empty + ownedMercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1].GetTravelling ();
			hireInfo.FindChild ("Wage").gameObject.GetComponent<Text> ().text = string.Empty + ownedMercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1].GetWage ();
			hireInfo.gameObject.SetActive (true);
		}
	}

	public void CloseMercenaryInfo (GameObject _mercenary) {
		// The info panel gets the "FadeOut" trigger and is deactivated 0.6 seconds later by the
		// DeactiveDelayed coroutine. The same child is looked up twice.
		mercenariesPanel.transform.FindChild ("HireNew").transform.FindChild (_mercenary.name + "Info").gameObject.GetComponent<Animator> ().SetTrigger ("FadeOut");
		StartCoroutine (DeactiveDelayed (0.6f, mercenariesPanel.transform.FindChild ("HireNew").transform.FindChild (_mercenary.name + "Info").gameObject));
	}

	public void CloseOwnedMercenaryInfo (GameObject _mercenary) {
		mercenariesPanel.transform.FindChild ("Party").transform.FindChild (_mercenary.name + "Info").gameObject.GetComponent<Animator> ().SetTrigger ("FadeOut");
		StartCoroutine (DeactiveDelayed (0.6f, mercenariesPanel.transform.FindChild ("Party").transform.FindChild (_mercenary.name + "Info").gameObject));
	}

	/// <summary>
	/// Counts the filled party slots first. A hire goes ahead only while that count is below
	/// crewLimit. The mercenary then takes the first empty slot, which may differ from its offer
	/// index.
	/// </summary>
	public void HireMercenary (GameObject _mercenary) {
		bool free = false;
		int _crewSize = 0;
		for (int i = 0; i < ownedMercenaries.Length; i++) {
			if (ownedMercenaries [i] != null) {
				_crewSize++;
			}
		}
		// free stays false either when the crew limit is reached or when no slot in
		// ownedMercenaries is null. Both cases show the party-size notification.
		if (crewLimit - _crewSize > 0) {
			for (int i = 0; i < ownedMercenaries.Length; i++) {
				if (ownedMercenaries [i] == null) {
					ownedMercenaries [i] = mercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1];
					free = true;
					break;
				}
			}
		}

		if (free) {
			RefreshMercenaries ();
			CloseMercenaryInfo (_mercenary);
			// The offer button is hidden after hiring, so the same offer cannot be hired twice.
			_mercenary.SetActive (false);
		} else {	// Party full.
			CallShowNotification (STRING_NOTIFICATION_PARTYSIZELIMIT, 2f);
			return;
		}
	}

	public void FireMercenary (GameObject _mercenary) {
		// The party button's trailing digit picks the slot to clear. The info panel is then faded
		// out and the party view is redrawn.
		ownedMercenaries [Convert.ToInt16 (_mercenary.name.Substring (_mercenary.name.Length - 1, 1)) - 1] = null;
		CloseOwnedMercenaryInfo (_mercenary);
		RefreshMercenaries ();
	}

	// Buy from marketplace.
	public void Buy (int wareNumber) {
		// Checks run in order for gold, then cargo space, then town stock, and the first one that
		// fails chooses the notification. A successful buy moves exactly one unit into cargo and
		// out of the town's stock.
		if (gold >= actualTownGoods [wareNumber].GetPrice ()) {   	// User gold has to be higher than one ware.
			if (cargo < cargoLimit) {											// But cargo hass to be higher than wares bought.
				if (actualTownGoods [wareNumber].GetStock () >= 1) {
					cargo ++;
					gold -= actualTownGoods [wareNumber].GetPrice ();
					ownedGoods [wareNumber]++;
					actualTownGoods [wareNumber].SetStock (actualTownGoods [wareNumber].GetStock () - 1);
					RefreshGold ();
					RefreshCargo ();
					RefreshOwned ();
					RefreshMarketplacePrices ();
				} else {
					CallShowNotification (STRING_NOTIFICATION_NOTENOUGHSTOCK, 2f);
				}
			} else {
				CallShowNotification (STRING_NOTIFICATION_NOTENOUGHCARGO, 2f);
			}
		} else {
			CallShowNotification (STRING_NOTIFICATION_NOTENOUGHGOLD, 2f);
		}
	}
	// Buy from marketplace.
	public void Buyx10 (int wareNumber) {
		// The whole batch of ten must fit gold, cargo and stock at once, or nothing is bought.
		if (gold >= 10 * actualTownGoods [wareNumber].GetPrice ()) {   	// User gold has to be higher than ten wares.
			// Space for all ten units must be free. With cargo 25 of 30, this fails even though
			// five units would fit.
			if (cargo + 10 <= cargoLimit) {											// But cargo hass to be higher than wares bought.
				if (actualTownGoods [wareNumber].GetStock () >= 10) {
					cargo += 10;
					gold -= 10 * actualTownGoods [wareNumber].GetPrice ();
					ownedGoods [wareNumber] += 10;
					actualTownGoods [wareNumber].SetStock (actualTownGoods [wareNumber].GetStock () - 10);
					RefreshGold ();
					RefreshCargo ();
					RefreshOwned ();
					RefreshMarketplacePrices ();
				} else {
					CallShowNotification (STRING_NOTIFICATION_NOTENOUGHSTOCK, 2f);
				}
			} else {
				CallShowNotification (STRING_NOTIFICATION_NOTENOUGHCARGO, 2f);
			}
		} else {
			CallShowNotification (STRING_NOTIFICATION_NOTENOUGHGOLD, 2f);
		}
	}
	// Buy selecting the better economic way.
	public void BuyMax (int wareNumber) {
		// In scene 1, if the buy hand pointer is still showing, it is swapped for the map pointer
		// the first time BuyMax is used.
		if (SceneManager.GetActiveScene().buildIndex == 1) {
			if (mapHandPointer != null && buyHandPointer != null) {
				if (buyHandPointer.activeSelf) {
					mapHandPointer.SetActive (true);
					buyHandPointer.SetActive (false);
				}
			}
		}
		// The amount is the largest number of units the gold pays for, then cut to the free cargo
		// space, then cut to the town's stock. For example, gold 95 at price 10 gives 9. With
		// cargo 25 of 30 that drops to 5, and with a stock of 3 it ends at 3.
		int wares = gold / actualTownGoods [wareNumber].GetPrice ();
		// Cargo indicates the maximum on the marketplace.
		if (cargo + wares > cargoLimit)
			wares -= ((cargo + wares) - cargoLimit);
		// If the user is rich but the town has no wares left.
		if (actualTownGoods [wareNumber].GetStock () == 0) {
			CallShowNotification (STRING_NOTIFICATION_NOTENOUGHSTOCK, 2f);
			return;
		}
		if (wares > actualTownGoods [wareNumber].GetStock ())
			wares -= wares - actualTownGoods [wareNumber].GetStock ();
		// Zero remains when gold is below one unit's price or the cargo is already full. An empty
		// town stock was already rejected above.
		if (wares == 0) {
			CallShowNotification (STRING_NOTOFICATION_NOTENOUGHGOLDORCARGO);
			return;
		}
		cargo += wares;
		gold -= wares * actualTownGoods [wareNumber].GetPrice ();
		ownedGoods [wareNumber] += wares;
		actualTownGoods [wareNumber].SetStock (actualTownGoods [wareNumber].GetStock () - wares);
		RefreshGold ();
		RefreshCargo ();
		RefreshOwned ();
		RefreshMarketplacePrices ();
	}

	// Sell from marketplace.
	public void Sell (int wareNumber) {
		// Selling one unit always pays the current price. Profit is only counted while
		// purchaseStock shows units with a recorded purchase price, and it is zero when the sale
		// price is not higher.
		if (ownedGoods [wareNumber] > 0) {
			cargo --;
			gold += actualTownGoods [wareNumber].GetPrice ();
			if (purchaseStock [wareNumber] > 0) {
				oneTimeProfit = actualTownGoods [wareNumber].GetPrice () > purchasePrices [wareNumber] ? actualTownGoods [wareNumber].GetPrice () - purchasePrices [wareNumber] : 0;
				// With the "ProductBoughtDoubleIncome" key present, the profit is paid once more
				// as gold, and the profit recorded in stats is doubled. santaBonus doubles the
				// recorded figure again, but only inside this branch. For example, at price 12 and
				// purchase price 8 the player gets 16 gold, and 8 or 16 is recorded.
				if (PlayerPrefs.HasKey ("ProductBoughtDoubleIncome")) {
					gold += oneTimeProfit;
					oneTimeProfit *= 2;
					if (santaBonus) oneTimeProfit *= 2;
				}
				stats.SetOverallProfit (stats.GetOverallProfit () + oneTimeProfit, false);
				stats.SetFictionalProfit (stats.GetFictionalProfit () + oneTimeProfit);
				purchaseStock [wareNumber]--;
			}
			actualTownGoods [wareNumber].SetStock (actualTownGoods [wareNumber].GetStock () + 1);
			ownedGoods [wareNumber]--;
			RefreshGold ();
			RefreshCargo ();
			RefreshOwned ();
			RefreshMarketplacePrices ();
		}
	}
	// Sell from marketplace.
	public void SellAll (int wareNumber) {
		// In scene 1, while the sell hand pointer is showing, selling everything shows the
		// tutorial-ended notice and removes the hand pointers.
		if (SceneManager.GetActiveScene().buildIndex == 1) {
			if (mapHandPointer != null && buyHandPointer != null) {
				if (sellHandPointer.activeSelf) {
					CallShowNotification (STRING_TUTORIAL_ENDED, 3f);
					DestroyHandPointers ();
				}
			}
		}
		if (ownedGoods [wareNumber] > 0) {
			cargo -= ownedGoods [wareNumber];
			gold += ownedGoods [wareNumber] * actualTownGoods [wareNumber].GetPrice ();
			// All owned units are paid at the current price. Only the purchaseStock units count as
			// profit, though. For example, with 10 owned, 6 tracked, price 12 and purchase price
			// 8, the player gets 120 gold and 24 is recorded as profit.
			oneTimeProfit = actualTownGoods [wareNumber].GetPrice () > purchasePrices [wareNumber] ? purchaseStock [wareNumber] * (actualTownGoods [wareNumber].GetPrice () - purchasePrices [wareNumber]) : 0;
			if (PlayerPrefs.HasKey ("ProductBoughtDoubleIncome")) {
				gold += oneTimeProfit;
				oneTimeProfit *= 2;
				if (santaBonus) oneTimeProfit *= 2;
			}
			stats.SetOverallProfit (stats.GetOverallProfit () + oneTimeProfit, false);
			stats.SetFictionalProfit (stats.GetFictionalProfit () + oneTimeProfit);
			purchaseStock [wareNumber] = 0;
			// All sold units go back into the town's stock, and both purchaseStock and ownedGoods
			// for this ware drop to zero.
			actualTownGoods [wareNumber].SetStock (actualTownGoods [wareNumber].GetStock () + ownedGoods [wareNumber]);
			ownedGoods [wareNumber] = 0;
			RefreshGold ();
			RefreshCargo ();
			RefreshOwned ();
			RefreshMarketplacePrices ();
		}
	}

	/// <summary>
	/// No notification starts while showAchNotification is set. The overload without a time leaves
	/// the display length to ShowNotification.
	/// </summary>
	public void CallShowNotification (string notification, float time) {
		if (showAchNotification)
			return;
		StartCoroutine (ShowNotification (notification, time));
	}

	public void CallShowNotification (string notification) {
		if (showAchNotification)
			return;
		StartCoroutine (ShowNotification (notification));
	}
}
