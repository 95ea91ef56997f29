/*
 * Turns the travel slider into timed travel events. As the slider's value falls to or below each
 * stored accident point, it shows one of five "Accident0N" panels and sets up that panel's text.
 * As it passes each day point, it advances the in-game date. The button handlers for accidents 1
 * to 3 then change the shared gold, cargo, ownedGoods, crew and quest state and show a result
 * screen. A fight runs in a set order: OnSliderValueChanged sizes the enemies array, FightA3 fills
 * it and works out the outcome in advance, FightSteps animates the rounds, and FightResultA3
 * applies the result, unless SkipFightA3 applies the precomputed one first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using SmartLocalization;
using System;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour {

	#region TRAVEL

	/// <summary>
	/// Runs each time the slider moves, so each point must fire once only; the accidentFlags and
	/// dayChangeFlags arrays record which points have already fired.
	/// </summary>
	public void OnSliderValueChanged(){
		Slider sliderProgress = travelPanel.GetComponentInChildren<Slider>();

		for (int i = 0; i < ACCIDENTS_NUMBER; i++) {
			// A zero entry in accidents is an unused slot. A point is flagged as soon as it is
			// passed, even over water, so a skipped accident is used up and never fires later on
			// this trip.
			if (accidents [i] != 0 && sliderProgress.value <= accidents [i] && !accidentFlags[i]) {
				accidentFlags [i] = true;
				if (overWater)
					continue;
				// When a transport quest targets the town being travelled to, the hostile-group
				// panel Accident03 is forced instead of a random pick.
				if (activeTransportQuest != null) {
					if (activeTransportQuest.GetTargetTown () == actualTownToUser && activeTransportQuest != null) {
						travelPanel.transform.FindChild ("Accident03").gameObject.SetActive (true);
						Time.timeScale = 0;
						// With a defeat quest active, Random.Range(0, 3) gives 0..2, so there is a
						// 1 in 3 chance of meeting the quest's bandits, as long as they are not
						// yet defeated; that case always has exactly four enemies. Otherwise there
						// are 1..4 enemies, because the int Range excludes its upper bound.
						int quest = 2;
						if (activeDefeatQuest != null) {
							quest = UnityEngine.Random.Range (0, 3);
							if (quest == 0 && !activeDefeatQuest.GetDefeated ()) {
								enemies = new Mercenary[4];
								foundQuestEnemy = true;
							} else
								enemies = new Mercenary[UnityEngine.Random.Range (1, 5)];
						} else 
							enemies = new Mercenary[UnityEngine.Random.Range (1, 5)];

						float percent = 0;
						float ownAttack = 0;
						float ownAttackMax = 0;

						// The cap scales with the number of enemies. The displayed odds are the
						// crew's summed attack over that cap, clipped at 100 and truncated to a
						// whole percent. Example: 2 enemies give a cap of 7, and a crew attack of
						// 5 gives 5/7 = 0.714, shown as 71.
						switch (enemies.Length) {
						case 1:
							ownAttackMax = 4;
							break;
						case 2:
							ownAttackMax = 7;
							break;
						case 3:
							ownAttackMax = 10;
							break;
						case 4:
							ownAttackMax = 13;
							break;
						}
						for (int k = 0; k < ownedMercenaries.Length; k++) {
							if (ownedMercenaries [k] != null) {
								ownAttack += ownedMercenaries [k].GetAttack ();
							}
						}
						percent = ownAttack / ownAttackMax;
						if (percent > 1) {
							percent = 1;
						}
						percent *= 100f;
						percent = (int)percent;
						Text enemiesQuestion = travelPanel.transform.FindChild ("Accident03").FindChild ("First").FindChild ("Q").GetComponent<Text> ();
						if (foundQuestEnemy && activeDefeatQuest != null) {
							enemiesQuestion.text = String.Format (STRING_TRAVEL_QUESTENEMY, activeDefeatQuest.GetBanditName (), enemies.Length, percent);
						} else {
							enemiesQuestion.text = String.Format (STRING_TRAVEL_SAVAGES, enemies.Length, percent);
						}

						Time.timeScale = 1;
					} else {
						// Off the safe route, any of Accident01..05 can appear. On it, 3 is
						// rerolled away, so the safe route never starts the hostile-group fight.
						if (safeRoute != actualTown) {
							travelPanel.transform.FindChild ("Accident0" + UnityEngine.Random.Range (1, 6)).gameObject.SetActive (true);
						} else {
							int num = 0;
							do {
								num = UnityEngine.Random.Range (1, 6);
							} while (num == 3);
							travelPanel.transform.FindChild ("Accident0" + num).gameObject.SetActive (true);
						}

						Time.timeScale = 0;

						// The panel that was just activated is found through activeSelf, and only
						// that panel gets its setup text.
						if (travelPanel.transform.FindChild ("Accident03").gameObject.activeSelf) {
							int quest = 2;
							if (activeDefeatQuest != null) {
								quest = UnityEngine.Random.Range (0, 3);
								if (quest == 0 && !activeDefeatQuest.GetDefeated ()) {
									enemies = new Mercenary[4];
									foundQuestEnemy = true;
								} else
									enemies = new Mercenary[UnityEngine.Random.Range (1, 5)];
							} else
								enemies = new Mercenary[UnityEngine.Random.Range (1, 5)];

							float percent = 0;
							float ownAttack = 0;
							float ownAttackMax = 0;

							switch (enemies.Length) {
							case 1:
								ownAttackMax = 4;
								break;
							case 2:
								ownAttackMax = 7;
								break;
							case 3:
								ownAttackMax = 10;
								break;
							case 4:
								ownAttackMax = 13;
								break;
							}
							for (int k = 0; k < ownedMercenaries.Length; k++) {
								if (ownedMercenaries [k] != null) {
									ownAttack += ownedMercenaries [k].GetAttack ();
								}
							}
							percent = ownAttack / ownAttackMax;
							if (percent > 1) {
								percent = 1;
							}
							percent *= 100f;
							percent = (int)percent;
							Text enemiesQuestion = travelPanel.transform.FindChild ("Accident03").FindChild ("First").FindChild ("Q").GetComponent<Text> ();
							if (foundQuestEnemy && activeDefeatQuest != null) {
								enemiesQuestion.text = String.Format (STRING_TRAVEL_QUESTENEMY, activeDefeatQuest.GetBanditName (), enemies.Length, percent);
							} else {
								enemiesQuestion.text = String.Format (STRING_TRAVEL_SAVAGES, enemies.Length, percent);
							}

							Time.timeScale = 1;
						} else if (travelPanel.transform.FindChild ("Accident04").gameObject.activeSelf) {
							// Accident04 needs no enemy setup; its content is prepared by InfoA4.
							InfoA4 ();
						} else if (travelPanel.transform.FindChild ("Accident05").gameObject.activeSelf) {
							// Accident05 sizes its own 1..4 enemies with the same odds formula,
							// but it never uses the quest bandits.
							enemies = new Mercenary[UnityEngine.Random.Range (1, 5)];

							float percent = 0;
							float ownAttack = 0;
							float ownAttackMax = 0;

							switch (enemies.Length) {
							case 1:
								ownAttackMax = 4;
								break;
							case 2:
								ownAttackMax = 7;
								break;
							case 3:
								ownAttackMax = 10;
								break;
							case 4:
								ownAttackMax = 13;
								break;
							}
							for (int k = 0; k < ownedMercenaries.Length; k++) {
								if (ownedMercenaries [k] != null) {
									ownAttack += ownedMercenaries [k].GetAttack ();
								}
							}
							percent = ownAttack / ownAttackMax;
							if (percent > 1) {
								percent = 1;
							}
							percent *= 100f;
							percent = (int)percent;
							Text enemiesQuestion = travelPanel.transform.FindChild ("Accident05").FindChild ("First").FindChild ("Q").GetComponent<Text> ();
							enemiesQuestion.text = String.Format (STRING_TRAVEL_ORDERTROOPS, enemies.Length, percent);

							Time.timeScale = 1;
						}
					}
				} else {
					// With no transport quest, the panel is picked with the same random rules as
					// above.
					if (safeRoute != actualTown) {
						travelPanel.transform.FindChild ("Accident0" + UnityEngine.Random.Range (1, 6)).gameObject.SetActive (true);
					} else {
						int num = 0;
						do {
							num = UnityEngine.Random.Range (1, 6);
						} while (num == 3);
						travelPanel.transform.FindChild ("Accident0" + num).gameObject.SetActive (true);
					}

					Time.timeScale = 0;

					if (travelPanel.transform.FindChild ("Accident03").gameObject.activeSelf) {
						int quest = 2;
						if (activeDefeatQuest != null) {
							quest = UnityEngine.Random.Range (0, 3);
							if (quest == 0 && !activeDefeatQuest.GetDefeated ()) {
								enemies = new Mercenary[4];
								foundQuestEnemy = true;
							} else
								enemies = new Mercenary[UnityEngine.Random.Range (1, 5)];
						} else
							enemies = new Mercenary[UnityEngine.Random.Range (1, 5)];

						float percent = 0;
						float ownAttack = 0;
						float ownAttackMax = 0;

						switch (enemies.Length) {
						case 1:
							ownAttackMax = 4;
							break;
						case 2:
							ownAttackMax = 7;
							break;
						case 3:
							ownAttackMax = 10;
							break;
						case 4:
							ownAttackMax = 13;
							break;
						}
						for (int k = 0; k < ownedMercenaries.Length; k++) {
							if (ownedMercenaries [k] != null) {
								ownAttack += ownedMercenaries [k].GetAttack ();
							}
						}
						percent = ownAttack / ownAttackMax;
						if (percent > 1) {
							percent = 1;
						}
						percent *= 100f;
						percent = (int)percent;
						Text enemiesQuestion = travelPanel.transform.FindChild ("Accident03").FindChild ("First").FindChild ("Q").GetComponent<Text> ();
						if (foundQuestEnemy && activeDefeatQuest != null) {
							enemiesQuestion.text = String.Format (STRING_TRAVEL_QUESTENEMY, activeDefeatQuest.GetBanditName (), enemies.Length, percent);
						} else {
							enemiesQuestion.text = String.Format (STRING_TRAVEL_SAVAGES, enemies.Length, percent);
						}

						Time.timeScale = 1;
					} else if (travelPanel.transform.FindChild ("Accident04").gameObject.activeSelf) {
						InfoA4 ();
					} else if (travelPanel.transform.FindChild ("Accident05").gameObject.activeSelf) {
						enemies = new Mercenary[UnityEngine.Random.Range (1, 5)];

						float percent = 0;
						float ownAttack = 0;
						float ownAttackMax = 0;

						switch (enemies.Length) {
						case 1:
							ownAttackMax = 4;
							break;
						case 2:
							ownAttackMax = 7;
							break;
						case 3:
							ownAttackMax = 10;
							break;
						case 4:
							ownAttackMax = 13;
							break;
						}
						for (int k = 0; k < ownedMercenaries.Length; k++) {
							if (ownedMercenaries [k] != null) {
								ownAttack += ownedMercenaries [k].GetAttack ();
							}
						}
						percent = ownAttack / ownAttackMax;
						if (percent > 1) {
							percent = 1;
						}
						percent *= 100f;
						percent = (int)percent;
						Text enemiesQuestion = travelPanel.transform.FindChild ("Accident05").FindChild ("First").FindChild ("Q").GetComponent<Text> ();
						enemiesQuestion.text = String.Format (STRING_TRAVEL_ORDERTROOPS, enemies.Length, percent);

						Time.timeScale = 1;
					}
				}
			}
		}
			
		// Each day point adds exactly one day to the date, once per trip, and refreshes the date
		// display.
		for (int i = 0; i < dayChangeFlags.Length; i++) {
			if (sliderProgress.value <= dayChangePoints[i] && !dayChangeFlags [i]) {
				dayChangeFlags [i] = true;
				date = date.AddDays (1);
				RefreshDate ();
			}
		}	
	}

	#region Accident 1
	/// <summary>
	/// Handles the player choosing to open the crates. The result type comes from one roll: an item
	/// below a threshold, otherwise the island map when the player is eligible, otherwise nothing
	/// or goods with even odds.
	/// </summary>
	public void YesA1(){
		Transform accident = travelPanel.transform.FindChild ("Accident01");

		// 0 - empty, 1 - merchandise, 2 - map, 3 - item
		int type = 0;
		// The roll is 1..100. It is set to 101 to push past both item thresholds, and the map is
		// then always found.
		int random = UnityEngine.Random.Range (1, 101); //1-100
		// The map is eligible only when the scene build index is below 5, overall profit has
		// reached the milestone for this island (stored at buildIndex - 1), and the next island is
		// not yet unlocked in PlayerPrefs.
		if (SceneManager.GetActiveScene().buildIndex < 5)
			if (stats.GetOverallProfit () >= NEW_ISLAND_INCOME_MILESTONES [SceneManager.GetActiveScene ().buildIndex - 1]) {
				if (!PlayerPrefs.HasKey ("UnlockedIsland" + (SceneManager.GetActiveScene ().buildIndex + 1)))	
					random = 101;	//obligatory map finding when ready to travel to new island
			}
		// The purchased bonus raises the item threshold from 15 to 75. Example: a roll of 40 gives
		// an item only with the bonus. Because the forced roll of 101 passes both thresholds, the
		// map branch is reached.
		if (PlayerPrefs.HasKey ("ProductBoughtChanceToFindNormalItem")) {
			if (random <= 75) 
				type = 3;	
			else if (SceneManager.GetActiveScene ().buildIndex >= 5 || stats.GetOverallProfit () < NEW_ISLAND_INCOME_MILESTONES [SceneManager.GetActiveScene ().buildIndex - 1] 
					|| PlayerPrefs.HasKey ("UnlockedIsland" + (SceneManager.GetActiveScene ().buildIndex + 1)))
				type = UnityEngine.Random.Range (0, 2);
			else
				type = 2;
		} else {
			if (random <= 15) 
				type = 3;
			else if (SceneManager.GetActiveScene ().buildIndex >= 5 || stats.GetOverallProfit () < NEW_ISLAND_INCOME_MILESTONES [SceneManager.GetActiveScene ().buildIndex - 1] 
					|| PlayerPrefs.HasKey ("UnlockedIsland" + (SceneManager.GetActiveScene ().buildIndex + 1)))
				type = UnityEngine.Random.Range (0, 2);
			else
				type = 2;
		}

		Debug.Log ("Accident 01 - random: " + random);
		Debug.Log ("Accident 01 - type: " + type);

		if (type == 3) {
			bool ownedItemsSpace = false;

			// The item is always created, but it is only stored when there is an empty slot; a
			// full inventory only shows the full message.
			for (int i = 0; i < ownedItems.Length; i++) {
				if (ownedItems [i] == null) {
					ownedItemsSpace = true;
					break;
				}
			}

			int itemIndex = UnityEngine.Random.Range (0, itemNames.Length);

			Item item = new Item(itemNames[itemIndex], 
				whatToModifyLocalized, 
				itemsImageFileNames[itemIndex]);

			if (ownedItemsSpace) {

				// Fills the first empty slot, then refreshes the inventory UI.
				for (int i = 0; i < ownedItems.Length; i++) {
					if (ownedItems [i] == null) {
						ownedItems [i] = item;
						break;
					}
				}

				accident.FindChild ("First").gameObject.SetActive (false);
				accident.FindChild ("Second").gameObject.SetActive (true);
				accident.FindChild ("Second").GetComponentInChildren<Text> ().text = String.Format(STRING_TRAVEL_ITEM_FOUND, item.GetName(), item.GetToModifyLocalized(), item.GetModifier());
				RefreshOwnedItems ();
			} else {
				accident.FindChild ("First").gameObject.SetActive (false);
				accident.FindChild ("Second").gameObject.SetActive (true);

				accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_ITEM_FOUND_FULL;
			}

		} else if (type == 2) {
			accident.FindChild ("First").gameObject.SetActive (false);
			accident.FindChild ("Second").gameObject.SetActive (true);	

			accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_MAP_FOUND;

			//set flag to unlock another island easily
			PlayerPrefs.SetString("UnlockedIsland" + (SceneManager.GetActiveScene ().buildIndex + 1), "true");
		} else if (type == 1) {
			// Gives 1..10 units of one random unlocked good.
			int value = UnityEngine.Random.Range (1, 11);

			// The good is picked only from the first unlockedMerchandises entries.
			int wareIndex = UnityEngine.Random.Range (0, unlockedMerchandises);

			// Clips the find to the free space. Example: cargo 95, limit 100, roll 8 gives 8 -
			// (103 - 100) = 5. With no free space the value drops to 0 or below and the cargo-full
			// text is shown.
			if (cargo + value > cargoLimit) {
				value = value - ((value + cargo) - cargoLimit);
			}

			accident.FindChild ("First").gameObject.SetActive (false);
			accident.FindChild ("Second").gameObject.SetActive (true);

			if (value > 0) {
				accident.FindChild ("Second").GetComponentInChildren<Text> ().text = String.Format(STRING_TRAVEL_GOODS_FOUND, value, goodsRespectivelyToUser[wareIndex]);
				// ownedGoods and cargo rise by the same amount, which keeps cargo equal to the sum
				// of the goods held.
				ownedGoods [wareIndex] += value;
				cargo += value;
				RefreshCargo ();
				RefreshOwned ();
			} else {
				accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_GOODS_CARGOFULL;
			}
		} else if (type == 0) {
			accident.FindChild ("First").gameObject.SetActive (false);
			accident.FindChild ("Second").gameObject.SetActive (true);

			accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_GOODS_EMPTY;
		}
	}

	/// <summary>
	/// Declining the crates changes no state; it only shows the result text.
	/// </summary>
	public void NoA1(){
		Transform accident = travelPanel.transform.FindChild ("Accident01");

		accident.FindChild ("First").gameObject.SetActive (false);
		accident.FindChild ("Second").gameObject.SetActive (true);

		accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_IGNORECRATES; 
	}

	/// <summary>
	/// Resumes time and returns the panel to its First screen, so the next Accident01 opens in its
	/// starting state.
	/// </summary>
	public void CloseA1(){
		Time.timeScale = 1;
		Transform accident = travelPanel.transform.FindChild ("Accident01");
		accident.gameObject.SetActive (false);
		accident.FindChild ("First").gameObject.SetActive (true);
		accident.FindChild ("Second").gameObject.SetActive (false);
	}
	#endregion

	#region Accident2
	/// <summary>
	/// Helping costs 50 gold, clamped so gold never goes below 0, and whatever the outcome, it
	/// moves the panel to its Second screen.
	/// </summary>
	public void HelpA2(){
		Transform accident = travelPanel.transform.FindChild ("Accident02");
		accident.FindChild ("First").gameObject.SetActive (false);
		accident.FindChild ("Second").gameObject.SetActive (true);

		if (gold > 50)
			gold -= 50;
		else
			gold = 0;
		
		RefreshGold ();

		// There is a 1 in 2 chance that the stranger offers to join. They only join when one of
		// the first four crew slots is empty and the crew count is below crewLimit; otherwise the
		// no-space text is shown.
		if (UnityEngine.Random.Range (0, 2) != 0) {
			int unlocked = 0;
			for (int i = 0; i < ownedMercenaries.Length; i++) {
				if (ownedMercenaries [i] != null) {
					unlocked++;
				}
			}
			if (ownedMercenaries [0] == null || ownedMercenaries [1] == null || ownedMercenaries [2] == null || ownedMercenaries [3] == null) {
				if (crewLimit - unlocked > 0) {

					// Stats are each 1..4.
					Mercenary mercenary = new Mercenary (UnityEngine.Random.Range (1, 5), UnityEngine.Random.Range (1, 5), UnityEngine.Random.Range (1, 5), names [UnityEngine.Random.Range (0, names.Length)], false);

					HireStranger (mercenary);
					RefreshMercenaries ();

					accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_STRANGER_HELP_JOIN;
					// helpedStranger is false only when the stranger joined, and true for every
					// other outcome of helping.
					helpedStranger = false;
				} else {
					accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_STRANGER_HELP_NOSPACE;
					helpedStranger = true;
				}
			} else {
				accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_STRANGER_HELP_NOSPACE;
				helpedStranger = true;
			}
		} else {
			accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_STRANGER_HELP_THANKED;
			helpedStranger = true;
		}
	}

	public void RobA2(){
		Transform accident = travelPanel.transform.FindChild ("Accident02");
		accident.FindChild ("First").gameObject.SetActive (false);
		accident.FindChild ("Second").gameObject.SetActive (true);

		// The loot is 0..100 times unlockedMerchandises. Example: a roll of 40 with 3 goods
		// unlocked gives 120 gold.
		int random = UnityEngine.Random.Range (0, 101) * unlockedMerchandises;

		gold += random;

		RefreshGold ();

		if (random != 0) {
			// Non-zero loot has a 1 in 2 chance of setting robbedStranger; the zero case never
			// sets it.
			if (UnityEngine.Random.Range (0, 2) != 0) {
				accident.FindChild ("Second").GetComponentInChildren<Text> ().text = String.Format(STRING_TRAVEL_STRANGER_ROB_REVENGE, random);
				robbedStranger = true;
			} else {
				accident.FindChild ("Second").GetComponentInChildren<Text> ().text = String.Format(STRING_TRAVEL_STRANGER_ROB_ROB, random);
			}
		} else {
			accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_STRANGER_ROB_NOGOLD;
		}
	}

	public void LeaveA2(){
		Transform accident = travelPanel.transform.FindChild ("Accident02");
		accident.FindChild ("First").gameObject.SetActive (false);
		accident.FindChild ("Second").gameObject.SetActive (true);

		accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_STRANGER_LEAVE;
	}

	public void CloseA2(){
		Time.timeScale = 1;
		Transform accident = travelPanel.transform.FindChild ("Accident02");
		accident.gameObject.SetActive (false);
		accident.FindChild ("First").gameObject.SetActive (true);
		accident.FindChild ("Second").gameObject.SetActive (false);
	}
	#endregion

	#region Accident3

	/// <summary>
	/// The flee roll is 1..100 and succeeds when it is at or below chanceToFlee, so chanceToFlee
	/// works as a percentage. Example: 30 succeeds on rolls 1..30.
	/// </summary>
	public void FleeA3(){
		int random = UnityEngine.Random.Range (1, 101);

		Transform accident = travelPanel.transform.FindChild ("Accident03");

		if (random <= chanceToFlee) {
			accident.FindChild ("First").gameObject.SetActive (false);
			accident.FindChild ("Second").gameObject.SetActive (true);

			accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_FLEE_TRUE;

			// After a successful flee, the quest bandits count as not found and can turn up again
			// on a later accident.
			if (foundQuestEnemy) {
				foundQuestEnemy = false;
			}
		} else {
			accident.FindChild ("First").gameObject.SetActive (false);
			accident.FindChild ("Second").gameObject.SetActive (true);

			accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_FLEE_FALSE;
			// On failure, the Second screen swaps its close button for MustFight, which leaves
			// fighting as the only way on. FightA3 swaps them back.
			accident.FindChild ("Second").FindChild ("Button").gameObject.SetActive(false);
			accident.FindChild ("Second").FindChild ("MustFight").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Fills the enemies array that OnSliderValueChanged sized, rolling each enemy's first stat as
	/// 1..4 and its next two as 0..4. The array has to be allocated before this runs.
	/// </summary>
	public void FightA3(){	
		SfxManager.Instance.PlayBattleLoop ();

		for(int i=0; i < enemies.Length; i++){
			enemies [i] = new Mercenary (UnityEngine.Random.Range (1, 5), UnityEngine.Random.Range (0, 5), UnityEngine.Random.Range (0, 5), names [UnityEngine.Random.Range (0, names.Length)], false);
		}
				
		float enemyAttack = 0;
		float enemyDefense = 0;
		float ownAttack = 0;
		float ownDefense = 0;

		for (int i = 0; i < enemies.Length; i++) {
			enemyAttack += enemies [i].GetAttack();
			enemyDefense += enemies [i].GetDefense();
		}

		ownAttack = partyAttack;
		ownDefense = partyDefense;

		// Both defenses are halved. Each round, each side loses the other's attack minus its own
		// halved defense, and never less than zero.
		enemyDefense = enemyDefense / 2;
		ownDefense = ownDefense / 2;

		float ownHealth = 100f;
		float enemyHealth = 100f;
			
		// Example: own attack 10 and defense 6 (halved to 3) against enemy attack 6 and defense 4
		// (halved to 2) take 8 from the enemy and 3 from the crew each round. After 13 rounds the
		// enemy is at -4 and the crew at 61, so the fight is won. Because both sides are hit in
		// the same round, a double knockout counts as a win.
		while (ownHealth > 0 && enemyHealth > 0) {
			// If neither side can do damage, the loop would never end, so the fight stops with the
			// enemy still alive, which counts as a loss.
			if ((ownAttack - enemyDefense <= 0) && (enemyAttack - ownDefense <= 0))
				break;
			enemyHealth -= (ownAttack - enemyDefense > 0) ? ownAttack - enemyDefense : 0;
			ownHealth -= (enemyAttack - ownDefense > 0) ? enemyAttack - ownDefense : 0;
		}

		if (enemyHealth <= 0) {
			simulatedWin = true;
		} else {
			simulatedWin = false;
		}

		// Health is reset so the animated fight starts from 100 on both sides. It uses the same
		// round formula as the simulation, so it reaches the same result as simulatedWin.
		ownHealth = 100f;
		enemyHealth = 100f;

		Transform accident = travelPanel.transform.FindChild ("Accident03");

		accident.FindChild ("First").gameObject.SetActive (false);
		accident.FindChild ("Third").gameObject.SetActive (true);
		accident.FindChild ("Second").gameObject.SetActive (false);

		// Undoes the MustFight swap left by a failed flee, so the Second screen has its normal
		// button when it is shown for the result.
		if (accident.FindChild ("Second").FindChild ("MustFight").gameObject.activeSelf) {
			accident.FindChild ("Second").FindChild ("Button").gameObject.SetActive(true);
			accident.FindChild ("Second").FindChild ("MustFight").gameObject.SetActive(false);
		}

		StartCoroutine (FightSteps (ownAttack, ownDefense, ownHealth, enemyAttack, enemyDefense, enemyHealth, 3));
	}

	public void SkipFightA3(){
		// StopAllCoroutines stops every coroutine on this GameManager, which also breaks the
		// self-restarting FightSteps chain. The precomputed outcome is then applied without
		// animation.
		StopAllCoroutines ();
		showAchNotification = false;
		FightResultA3 (simulatedWin);
	}

	/// <summary>
	/// Each call plays one round, then starts a new copy of itself after 0.5 s. accidentNumber
	/// selects both the panel and the result handler (3 or 5). When neither side can do damage,
	/// the fight ends at once, lost, as in the pre-simulation.
	/// </summary>
	IEnumerator FightSteps(float ownAttack, float ownDefense, float ownHealth, float enemyAttack, float enemyDefense, float enemyHealth, int accidentNumber) {

		// A round is played only while both sides have health and at least one side can do damage.
		if (ownHealth > 0 && enemyHealth > 0 && (ownAttack - enemyDefense > 0 || enemyAttack - ownDefense > 0)) {

			Transform third = travelPanel.transform.FindChild ("Accident0" + accidentNumber).FindChild ("Third");

			Transform ownHit = third.FindChild ("Own").FindChild ("Image");
			Transform enemyHit = third.FindChild ("Enemy").FindChild ("Image");

			Slider ownSlider = third.FindChild ("OwnSlider").GetComponent<Slider> ();
			Slider enemySlider = third.FindChild ("EnemySlider").GetComponent<Slider> ();

			float hitToEnemy = (ownAttack - enemyDefense > 0) ? ownAttack - enemyDefense : 0;
			float hitToOwn = (enemyAttack - ownDefense > 0) ? enemyAttack - ownDefense : 0;

			ownHit.GetComponentInChildren<Text> ().text = "-" + hitToOwn;
			enemyHit.GetComponentInChildren<Text> ().text = "-" + hitToEnemy;

			// The damage labels are moved to random world positions each round: the crew's on the
			// left of centre, the enemy's on the right.
			ownHit.position = new Vector3 (UnityEngine.Random.Range (-1.8f, -0.2f), UnityEngine.Random.Range (-0.5f, 0f), 0);
			enemyHit.position = new Vector3 (UnityEngine.Random.Range (0.2f, 1.8f), UnityEngine.Random.Range (-0.5f, 0f), 0);

			enemyHealth -= hitToEnemy;
			ownHealth -= hitToOwn;

			// The sliders take health as a 0..1 fraction. Health can go below zero on the last
			// round, so the value can be negative.
			ownSlider.value = ownHealth / 100f;
			enemySlider.value = enemyHealth / 100f;

			third.FindChild ("Own").GetComponent<Text> ().text = String.Format(STRING_TRAVEL_FIGHT_HEALTH, ownHealth.ToString("0.0"));
			third.FindChild ("Enemy").GetComponent<Text> ().text = String.Format(STRING_TRAVEL_FIGHT_HEALTH, enemyHealth.ToString("0.0"));

			yield return new WaitForSeconds (0.5f);

			// A new coroutine is started instead of looping, so the chain lasts only while no one
			// calls StopAllCoroutines.
			StartCoroutine (FightSteps (ownAttack, ownDefense, ownHealth, enemyAttack, enemyDefense, enemyHealth, accidentNumber));
		} else {
			bool win = false;

			if (enemyHealth <= 0)
				win = true;
			else
				win = false;
						
			// Only accidents 3 and 5 have result handlers; any other number ends the fight with no
			// result applied.
			if (accidentNumber == 3) {
				FightResultA3 (win);
			} else if (accidentNumber == 5) {
				FightResultA5 (win);
			}
		}
	}

	public void FightResultA3(bool win){
		SfxManager.Instance.StopBattleLoopClip ();
		Transform accident = travelPanel.transform.FindChild ("Accident03");

		if (win) {
			accident.FindChild ("Third").gameObject.SetActive (false);
			accident.FindChild ("Second").gameObject.SetActive (true);

			accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_SAVAGES_WIN;

			// Three rolls of 0..10 units each, every roll clipped to the space left,
			// so cargo never exceeds cargoLimit.
			if (cargo < cargoLimit) {
				int setSpace = cargoLimit - cargo;

				for (int i = 0; i < 3; i++) {
					int num = UnityEngine.Random.Range (0, 11);
					if (num > setSpace) {
						num = num - (num - setSpace);
					}
					ownedGoods [UnityEngine.Random.Range (0, unlockedMerchandises)] += num;
					cargo += num;
					setSpace -= num;
				}
			}

			stats.IncrementFightsWon ();

			// Gold reward is 0..200 per enemy. Example: 3 enemies and a roll of 150 give 450.
			gold += UnityEngine.Random.Range (0, 201) * enemies.Length;
			RefreshCargo ();
			RefreshGold ();
			RefreshOwned ();

			// Beating the quest bandits marks the defeat quest done and clears the found flag, so
			// they cannot be met again.
			if (foundQuestEnemy && activeDefeatQuest != null) {
				activeDefeatQuest.SetDefeated ();
				foundQuestEnemy = false;
				RefreshActiveQuests ();
			}
		} else {
			accident.FindChild ("Third").gameObject.SetActive (false);
			accident.FindChild ("Second").gameObject.SetActive (true);

			accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_SAVAGES_LOSE;

			// Gold loss is unlockedMerchandises/3 percent, rounded up. Example: 6 goods unlocked
			// give a 2% loss, so 1000 gold loses 20.
			float lossRate = unlockedMerchandises / 3f;
			lossRate = lossRate / 100f; 

			gold -= Mathf.CeilToInt(gold * lossRate);

			int lost = 0;

			// Each good is cut to a half while overall profit is at most 10000, and to a quarter
			// after that. The amount removed is summed so that cargo drops by the same total.
			for (int i = 0; i < ownedGoods.Length; i++) {
				if (stats.GetOverallProfit () <= 10000) {
					lost += (ownedGoods [i]- Mathf.CeilToInt(ownedGoods [i] / 2));
					ownedGoods [i] = Mathf.CeilToInt(ownedGoods [i] / 2);
				} else {
					lost += (ownedGoods [i]- Mathf.CeilToInt(ownedGoods [i] / 4));
					ownedGoods [i] = Mathf.CeilToInt(ownedGoods [i] / 4);
				}
			}
				
			cargo -= lost;

			stats.IncrementFightsLost ();

			RefreshCargo ();
			RefreshGold ();
			RefreshOwned ();

			if (foundQuestEnemy) {
				foundQuestEnemy = false;
			}
		}
	}

	/// <summary>
	/// There is a 2 in 3 chance that the gold is hidden and none is lost; otherwise gold falls by
	/// the same rate as in a lost fight. Goods are always cut as in a lost fight, but no fight is
	/// counted as lost.
	/// </summary>
	public void SurrenderA3(){	//the losing effect
		Transform accident = travelPanel.transform.FindChild ("Accident03");

		accident.FindChild ("First").gameObject.SetActive (false);
		accident.FindChild ("Second").gameObject.SetActive (true);

		if (UnityEngine.Random.Range (0, 3) != 0) {
			accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_SAVAGES_SURRENDER_HIDGOLD;
		} else {
			accident.FindChild ("Second").GetComponentInChildren<Text> ().text = STRING_TRAVEL_SAVAGES_SURRENDER;

			float lossRate = unlockedMerchandises / 3f;
			lossRate = lossRate / 100f; 

			gold -= Mathf.CeilToInt(gold * lossRate);
		}

		int lost = 0; 

		for (int i = 0; i < ownedGoods.Length; i++) {
			if (stats.GetOverallProfit () <= 10000) {
				lost += (ownedGoods [i]- Mathf.CeilToInt(ownedGoods [i] / 2));
				ownedGoods [i] = Mathf.CeilToInt(ownedGoods [i] / 2);
			} else {
				lost += (ownedGoods [i]- Mathf.CeilToInt(ownedGoods [i] / 4));
				ownedGoods [i] = Mathf.CeilToInt(ownedGoods [i] / 4);
			}
		}

		cargo -= lost;

		RefreshCargo ();
		RefreshGold ();
		RefreshOwned ();

		if (foundQuestEnemy) {
			foundQuestEnemy = false;
		}
	}

	/// <summary>
	/// Resumes time and resets the panel to its First screen. The Third screen has already been
	/// hidden by FightResultA3.
	/// </summary>
	public void CloseA3(){
		Time.timeScale = 1;
		Transform accident = travelPanel.transform.FindChild ("Accident03");
		accident.gameObject.SetActive (false);

		accident.FindChild ("First").gameObject.SetActive (true);
		accident.FindChild ("Second").gameObject.SetActive (false);
	}
	#endregion

	#endregion
}
