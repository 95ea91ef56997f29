/*
 * Handles the outcomes of two travel accidents, the tavern's rumors and quest offers, the player's
 * item and enchanted item lists, the gold shop, the switch between banner and no-banner layouts,
 * and rewarded ads. Accident A4 takes a random amount of gold. Accident A5 lets the player flee,
 * fight or let guards search the cargo. A fight's result is worked out at once and kept in
 * simulatedWin, while FightSteps animates it and SkipFightA5 can jump straight to FightResultA5.
 * Most panels come in a banner and a no-banner copy, and ShowingBanner picks which copy each
 * method touches.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;



public partial class GameManager : MonoBehaviour
{
    #region Travel Accidents Results
    #region A4
    /// <summary>
    /// Resolves accident A4 with a coin flip: a nonzero roll takes gold, a zero roll lets the thief
    /// run off.
    /// </summary>
    public void InfoA4()
    {
        int rand = UnityEngine.Random.Range(0, 2);
        if (rand != 0)
        {
            // Loss scales with unlocked merchandise: 1 to 100 per unlocked ware. For example, a
            // roll of 40 with 3 unlocked wares takes 120 gold.
            int goldRobbed = UnityEngine.Random.Range(1,101) * unlockedMerchandises;

            // Caps the theft at the gold on hand. For example, 120 robbed from a purse of 70
            // reduces to 120 - (120 - 70) = 70, so gold never goes below zero here.
            if(gold < goldRobbed)
            {
                goldRobbed = goldRobbed - (goldRobbed - gold);
            }

            gold -= goldRobbed;

            travelPanel.transform.FindChild("Accident04").FindChild("Result").GetComponent<Text>().text = string.Format(STRING_TRAVEL_THIEF_STOLE, goldRobbed);

            RefreshGold();
        }
        else
        {   
            travelPanel.transform.FindChild("Accident04").FindChild("Result").GetComponent<Text>().text = STRING_TRAVEL_THIEF_RAN;
        }
    }

    /// <summary>
    /// Setting timeScale back to 1 resumes normal game time after the accident panel is dismissed.
    /// </summary>
    public void CloseA4()
    {   
        Time.timeScale = 1;
        travelPanel.transform.FindChild("Accident04").gameObject.SetActive(false);
    }
    #endregion

    #region A5
    /// <summary>
    /// Range(1,101) yields 1 to 100, so chanceToFlee acts as a percentage. With chanceToFlee 30,
    /// rolls 1 to 30 succeed.
    /// </summary>
    public void FleeA5()
    {
        int rand = UnityEngine.Random.Range(1,101);

        Transform accident05 = travelPanel.transform.FindChild("Accident05");

        if (rand <= chanceToFlee)
        {
            accident05.FindChild("First").gameObject.SetActive(false);
            accident05.FindChild("Second").gameObject.SetActive(true);
            accident05.FindChild("Second").GetComponentInChildren<Text>().text = STRING_TRAVEL_FLEE_TRUE;
        }
        else
        {   
            // On a failed flee, the Second step replaces its continue button with MustFight, so
            // the only way on is a fight. FightA5 puts both back for the next time the panel is
            // used.
            accident05.FindChild("First").gameObject.SetActive(false);
            accident05.FindChild("Second").gameObject.SetActive(true);
            accident05.FindChild("Second").GetComponentInChildren<Text>().text = STRING_TRAVEL_FLEE_FALSE;
            accident05.FindChild("Second").FindChild("Button").gameObject.SetActive(false);
            accident05.FindChild("Second").FindChild("MustFight").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Rolls fresh enemies into the existing enemies array, sums their stats, and settles the fight
    /// with a deterministic loop before any animation plays. The array's length sets both the enemy
    /// strength and the gold reward in FightResultA5.
    /// </summary>
    public void FightA5()
    {   
        SfxManager.Instance.PlayBattleLoop();

        for(int i=0;i<enemies.Length;i++)
        {
            // Attack is 1 to 4; the other two stats are 0 to 4.
            enemies[i] = new Mercenary(UnityEngine.Random.Range(1,5), UnityEngine.Random.Range(0,5), UnityEngine.Random.Range(0,5), 
                                       names[UnityEngine.Random.Range(0,names.Length)], false);
        }

        float enemyAttack = 0f;
        float enemyDefense = 0f;
        float ownAttack = 0f;
        float ownDefense = 0f;

        for (int i=0;i<enemies.Length;i++)
        {
            enemyAttack += enemies[i].GetAttack();
            enemyDefense += enemies[i].GetDefense();
        }

        // The party side uses partyAttack and partyDefense as they stand, without any per-fight
        // roll.
        ownAttack = partyAttack;
        ownDefense = partyDefense;

        // Both defense totals are halved before the simulation and before they are passed to
        // FightSteps, so each side's damage per round is its attack minus half the other side's
        // defense.
        enemyDefense = enemyDefense/2;
        ownDefense = ownDefense/2;

        float ownHealth = 100f;
        float enemyHealth = 100f;

        // The outcome is settled in advance. Each round the party's damage lowers enemyHealth and
        // the enemies' damage lowers ownHealth. Both happen in the same round, so a round that
        // drops both to zero still counts as a win.
        while (enemyHealth > 0f && ownHealth > 0f)
        {
            // If neither side can deal damage, the loop would never end. Stopping here leaves
            // enemyHealth above zero, which later counts as a loss.
            if ((ownAttack - enemyDefense) <= 0 && (enemyAttack - ownDefense) <= 0)
            {
                break;
            }

            // Each side deals its damage only when it is positive. For example, own attack 10
            // against halved enemy defense 4 deals 6 per round, and enemy attack 8 against halved
            // own defense 3 deals 5. After 17 rounds, enemyHealth is -2 and ownHealth is 15, so
            // the fight is a win.
            enemyHealth -= ((ownAttack - enemyDefense) > 0 ? (ownAttack - enemyDefense) : 0);
            ownHealth -= ((enemyAttack - ownDefense) > 0 ? (enemyAttack - ownDefense) : 0);

        }

        // simulatedWin keeps the result so SkipFightA5 can apply it without finishing the
        // animation.
        if (enemyHealth <= 0)
        {   
            simulatedWin = true;
        }
        else
        {
            simulatedWin = false;
        }

        // Health is reset to 100 after the simulation so that FightSteps starts the animated fight
        // from full health on both sides.
        ownHealth = 100f;
        enemyHealth = 100f;

        Transform accident05 = travelPanel.transform.FindChild("Accident05");

        accident05.FindChild("First").gameObject.SetActive(false);
        accident05.FindChild("Third").gameObject.SetActive(true);
        accident05.FindChild("Second").gameObject.SetActive(false);

        // Restores the Second step's button and hides MustFight if a failed flee had swapped them,
        // so the Second step shows its normal layout when FightResultA5 reopens it.
        if(accident05.FindChild("Second").FindChild("MustFight").gameObject.activeSelf)
        {
            accident05.FindChild("Second").FindChild("Button").gameObject.SetActive(true);
            accident05.FindChild("Second").FindChild("MustFight").gameObject.SetActive(false);
        }

        StartCoroutine(FightSteps(ownAttack, ownDefense, ownHealth, enemyAttack, enemyDefense, enemyHealth, 5));
    }

    /// <summary>
    /// StopAllCoroutines halts every coroutine on this component, including the running FightSteps.
    /// The result kept in simulatedWin is then applied directly.
    /// </summary>
    public void SkipFightA5()
    {
        StopAllCoroutines();
        // Clearing showAchNotification also lifts the gate that makes TellRumor return early.
        showAchNotification = false;

        FightResultA5(simulatedWin);
    }

    /// <summary>
    /// Applies a fight's result and records it in the stats. A win pays 0 to 200 gold per enemy. A
    /// loss takes a share of gold and confiscates all illegal goods.
    /// </summary>
    public void FightResultA5(bool win)
    {   
        SfxManager.Instance.StopBattleLoopClip();

        Transform accident05 = travelPanel.transform.FindChild("Accident05");

        if (win)
        {
            accident05.FindChild("Third").gameObject.SetActive(false);
            accident05.FindChild("Second").gameObject.SetActive(true);
            accident05.FindChild("Second").GetComponentInChildren<Text>().text = STRING_TRAVEL_GUARDS_WIN;
            stats.IncrementFightsWon();
            gold += (UnityEngine.Random.Range(0,201) * enemies.Length);

            RefreshGold();
        }
        else
        {   
            accident05.FindChild("Third").gameObject.SetActive(false);
            accident05.FindChild("Second").gameObject.SetActive(true);
            accident05.FindChild("Second").GetComponentInChildren<Text>().text = STRING_TRAVEL_GUARDS_LOSE;
            stats.IncrementFightsLost();

            // The share lost grows with unlocked wares. For example, 6 unlocked wares gives
            // 6/3/100 = 0.02, so 1000 gold loses CeilToInt(20) = 20. The ceiling means any
            // positive gold loses at least 1.
            float factorOfAverageGoodsPrice = unlockedMerchandises/3.0f/100.0f;
            gold -= Mathf.CeilToInt(gold * factorOfAverageGoodsPrice);
            
            int itemsRemoved = 0;
            // ownedGoods and actualTownGoods are indexed together, so index i in both arrays
            // refers to the same ware. The cargo count drops by the total number of units removed.
            for (int i = 0; i<ownedGoods.Length; i++) 
            {
                if(actualTownGoods[i].IsIllegal())
                {
                    itemsRemoved = itemsRemoved + ownedGoods[i];
                    ownedGoods[i] = 0;
                }
            }

            cargo -= itemsRemoved;

            RefreshCargo();
            RefreshGold();
            RefreshOwned();
        }
    }

     /// <summary>
     /// Letting the guards search takes every illegal ware the player holds. The result text
     /// depends on whether anything was found.
     /// </summary>
     public void LetA5()
    {   
        bool illegalItemsOnCargo = false;

        int itemsRemoved = 0;
        // This check also requires ownedGoods[i] > 0. Without it, an illegal ware the player
        // doesn't carry would still report that illegal items were found.
        for (int i = 0; i<actualTownGoods.Length; i++) 
        {
            if(actualTownGoods[i].IsIllegal() && ownedGoods[i] > 0)
            {   
                illegalItemsOnCargo = true;
                itemsRemoved = itemsRemoved + ownedGoods[i];
                ownedGoods[i] = 0;
            }
        }

        cargo -= itemsRemoved;

        RefreshCargo();

        Transform accident05 = travelPanel.transform.FindChild("Accident05");

        if (illegalItemsOnCargo)
        {
            accident05.FindChild("First").gameObject.SetActive(false);
            accident05.FindChild("Second").gameObject.SetActive(true);
            accident05.FindChild("Second").GetComponentInChildren<Text>().text = STRING_TRAVEL_GUARDS_FOUNDILLEGAL;
        }
        else
        {
            accident05.FindChild("First").gameObject.SetActive(false);
            accident05.FindChild("Second").gameObject.SetActive(true);
            accident05.FindChild("Second").GetComponentInChildren<Text>().text = STRING_TRAVEL_GUARDS_NOILLEGAL;
        }
    }

    /// <summary>
    /// Besides hiding the panel, this resets it to the First step with Second hidden, so the next
    /// A5 accident opens at its start.
    /// </summary>
    public void CloseA5()
    {
        Time.timeScale = 1;

        Transform accident05 = travelPanel.transform.FindChild("Accident05");
        accident05.gameObject.SetActive(false);
        accident05.FindChild("First").gameObject.SetActive(true);
        accident05.FindChild("Second").gameObject.SetActive(false);
    }
    #endregion
    #endregion

    #region Tavern
    /// <summary>
    /// Sells a rumor for 25 gold. The gold is taken even when maxRumors is used up, in which case
    /// only a thank-you message is shown. The call returns without doing anything while
    /// showAchNotification is set.
    /// </summary>
    public void TellRumor()
    {   
        if (showAchNotification)
        {
            return;
        }

        const int MAX_PROBABILITY_RANGE = 3;

        if (gold >= 25)
        {
            gold -= 25;
            RefreshGold();

            if (maxRumors > 0)
            {
                maxRumors--;

                // Picks a random unlocked ware and one of three rumor kinds: 1 is the most
                // expensive town, 2 is the cheapest town, 3 is a route to avoid. Range's upper
                // bound is exclusive, so type runs from 1 to MAX_PROBABILITY_RANGE.
                int warePosition = UnityEngine.Random.Range(0, unlockedMerchandises);
                int type = UnityEngine.Random.Range(1, MAX_PROBABILITY_RANGE + 1);

                // Gathers this ware's current price in each of the eleven towns' goods arrays, one
                // entry per town, in town order.
                int[] townPrices = new int[TOWNS_NUMBER];
                townPrices[0] = town1Goods[warePosition].GetPrice();
                townPrices[1] = town2Goods[warePosition].GetPrice();
                townPrices[2] = town3Goods[warePosition].GetPrice();
                townPrices[3] = town4Goods[warePosition].GetPrice();
                townPrices[4] = town5Goods[warePosition].GetPrice();
                townPrices[5] = town6Goods[warePosition].GetPrice();
                townPrices[6] = town7Goods[warePosition].GetPrice();
                townPrices[7] = town8Goods[warePosition].GetPrice();
                townPrices[8] = town9Goods[warePosition].GetPrice();
                townPrices[9] = town10Goods[warePosition].GetPrice();
                townPrices[10] = town11Goods[warePosition].GetPrice();
                
                int townPosition = 0;


                switch(type)
                {
                    case 1:
                        //expensive
                        int maxPrice = townPrices[0];
                        
                        // The strict comparison keeps the first town on a tie. townPosition stays
                        // 0 when town 0 holds the maximum.
                        for (int i = 1; i < TOWNS_NUMBER; i++)
                        {
                            if (townPrices[i] > maxPrice)
                            {
                                maxPrice = townPrices[i];
                                townPosition = i;
                            }
                        }

                        string[] strings = {string.Format(STRING_TAVERN_C1A1, goodsRespectivelyToUser[warePosition], townNames[townPosition]),
                                            string.Format(STRING_TAVERN_C1A2, goodsRespectivelyToUser[warePosition], townNames[townPosition], maxPrice)};

                        int selectString = UnityEngine.Random.Range(0,strings.Length);

                        CallShowNotification(strings[selectString], 4f);
                        break;

                    case 2:
                        //cheap
                        int minPrice = townPrices[0];
                        
                        // Same scan as case 1 but for the minimum price, with ties again keeping
                        // the earliest town.
                        for (int i = 1; i < TOWNS_NUMBER; i++)
                        {
                            if (townPrices[i] < minPrice)
                            {
                                minPrice = townPrices[i];
                                townPosition = i;
                            }
                        }

                        string[] strings2 = {string.Format(STRING_TAVERN_C2A1, goodsRespectivelyToUser[warePosition], townNames[townPosition]),
                                            string.Format(STRING_TAVERN_C2A2, goodsRespectivelyToUser[warePosition], townNames[townPosition], minPrice),
                                            string.Format(STRING_TAVERN_C2A3, goodsRespectivelyToUser[warePosition], townNames[townPosition])};

                        int selectString2 = UnityEngine.Random.Range(0,strings2.Length);

                        CallShowNotification(strings2[selectString2], 4f);
                        break;

                    case 3:
                        //route to avoid
                        int indexOfTavern = 0;

                        // Finds the index of the current town by matching panel names of the form
                        // actualTown + "Info". If no name matches, index 0 is treated as the
                        // current town.
                        for (int j = 0; j < townPanels.Length; j++)
                        {
                            if (townPanels[j].name == (actualTown+"Info"))
                            {
                                indexOfTavern = j;
                            }
                        }

                        if (activeTransportQuest != null)
                        {
                            // Rerolls until the named town is neither the current one nor the
                            // target of an active transport quest, so the rumor never marks the
                            // player's quest destination as a route to avoid.
                            do {
                                townPosition = UnityEngine.Random.Range(0, TOWNS_NUMBER);
                            } while (townPosition == indexOfTavern || townNames[townPosition] == activeTransportQuest.GetTargetTown());
                        }
                        else
                        {
                            do {
                                townPosition = UnityEngine.Random.Range(0, TOWNS_NUMBER);
                            } while (townPosition == indexOfTavern);
                        }

                        CallShowNotification(string.Format(STRING_TAVERN_ROUTE, townNames[townPosition]), 4f);
                        // Removes the last four characters, the "Info" suffix, from the panel
                        // name. safeRoute therefore holds the bare town key of the chosen town.
                        safeRoute = townPanels[townPosition].name.Substring(0, townPanels[townPosition].name.Length-4);
                        break;
                }
            }
            else
            {
                CallShowNotification(STRING_NOTIFICATION_TAVERNTHANKS);
            }
        }
        else
        {
            CallShowNotification(STRING_NOTIFICATION_NOTENOUGHGOLD);
        }
    }

    /// <summary>
    /// Fills the three quest offers from the current qt, qs and qd objects each time the innkeeper
    /// dialog opens, so the texts always reflect the current offers.
    /// </summary>
    public void OpenInnkeeperTalk()
    {
        tavernPanel.transform.FindChild("Innkeeper").gameObject.SetActive(true);

        Transform transportOffer = tavernPanel.transform.FindChild("Innkeeper").FindChild("ScrollPanel").FindChild("ScrollView").FindChild("Transport");
        Transform searchOffer = tavernPanel.transform.FindChild("Innkeeper").FindChild("ScrollPanel").FindChild("ScrollView").FindChild("Search");
        Transform defeatOffer = tavernPanel.transform.FindChild("Innkeeper").FindChild("ScrollPanel").FindChild("ScrollView").FindChild("Defeat");

        transportOffer.FindChild("Name").GetComponent<Text>().text = string.Format(STRING_QUEST_QT_NAME, qt.GetTargetTown());
        transportOffer.FindChild("Target").GetComponent<Text>().text = string.Format(STRING_QUEST_QT_TARGET, qt.GetPackage(), qt.GetTargetTown());
        transportOffer.FindChild("Reward").GetComponent<Text>().text = string.Format(STRING_QUEST_QTQS_REWARD, qt.GetReward());

        searchOffer.FindChild("Name").GetComponent<Text>().text = string.Format(STRING_QUEST_QS_NAME, qs.GetPackage());
        searchOffer.FindChild("Target").GetComponent<Text>().text = string.Format(STRING_QUEST_QS_TARGET, qs.GetPackage());
        searchOffer.FindChild("Reward").GetComponent<Text>().text = string.Format(STRING_QUEST_QTQS_REWARD, qs.GetReward());

        defeatOffer.FindChild("Name").GetComponent<Text>().text = string.Format(STRING_QUEST_QD_NAME, qd.GetBanditName());
        defeatOffer.FindChild("Target").GetComponent<Text>().text = string.Format(STRING_QUEST_QD_TARGET, qd.GetBanditName());
        defeatOffer.FindChild("Reward").GetComponent<Text>().text = string.Format(STRING_QUEST_QTQS_REWARD, qd.GetReward());
    }

    public void CloseInnkeeperTalk()
    {
        // The Innkeeper object is only deactivated 0.6 seconds after the FadeOut trigger, so it
        // stays active while that animation plays.
        tavernPanel.transform.FindChild("Innkeeper").GetComponent<Animator>().SetTrigger("FadeOut");
        StartCoroutine(DeactiveDelayed(0.6f, tavernPanel.transform.FindChild("Innkeeper").gameObject));
    }

    #region Robbed Stranger and Quests

    public void CloseRobbedPanel()
    {
        robbedStrangerPanel.SetActive(false);
    }

    /// <summary>
    /// Only one transport quest can be active at a time. Accepting one stores the offered qt and
    /// disables its button with an accepted label. While a quest is active, a notification asks the
    /// player to finish or abort it first.
    /// </summary>
    public void AcceptQT()
    {
        if (activeTransportQuest == null)
        {
            activeTransportQuest = qt;
            RefreshActiveQuests();

            Button acceptButton = tavernPanel.transform.FindChild("Innkeeper").FindChild("ScrollPanel").FindChild("ScrollView").FindChild("Transport").FindChild("Button").GetComponent<Button>();
            acceptButton.GetComponentInChildren<Text>().text = STRING_QUEST_ACCEPTED;
            acceptButton.interactable = false;
        }
        else
        {
            CallShowNotification(STRING_TAVERN_FINISHORABORT);
        }
    }

    /// <summary>
    /// Same rule as AcceptQT, applied to the single active searching quest.
    /// </summary>
    public void AcceptQS()
    {
        if (activeSearchingQuest == null)
        {
            activeSearchingQuest = qs;
            RefreshActiveQuests();

            Button acceptButton = tavernPanel.transform.FindChild("Innkeeper").FindChild("ScrollPanel").FindChild("ScrollView").FindChild("Search").FindChild("Button").GetComponent<Button>();
            acceptButton.GetComponentInChildren<Text>().text = STRING_QUEST_ACCEPTED;
            acceptButton.interactable = false;
        }
        else
        {
            CallShowNotification(STRING_TAVERN_FINISHORABORT);
        }
    }

    /// <summary>
    /// Same rule as AcceptQT, applied to the single active defeat quest.
    /// </summary>
    public void AcceptQD()
    {
        if (activeDefeatQuest == null)
        {
            activeDefeatQuest = qd;
            RefreshActiveQuests();

            Button acceptButton = tavernPanel.transform.FindChild("Innkeeper").FindChild("ScrollPanel").FindChild("ScrollView").FindChild("Defeat").FindChild("Button").GetComponent<Button>();
            acceptButton.GetComponentInChildren<Text>().text = STRING_QUEST_ACCEPTED;
            acceptButton.interactable = false;
        }
        else
        {
            CallShowNotification(STRING_TAVERN_FINISHORABORT);
        }
    }

    

    /// <summary>
    /// Clears the active quest whose type code is "QT", "QS" or "QD". Any other string only
    /// refreshes the quest list and buttons.
    /// </summary>
    public void AbortQuest(string type)
    {
        if (type == "QT")
        {
            activeTransportQuest = null;
        }
        else if (type == "QS")
        {
            activeSearchingQuest = null;
        }
        else if (type == "QD")
        {
            activeDefeatQuest = null;
        }

        RefreshActiveQuests();
        RefreshQuestButtons();
    }

    /// <summary>
    /// The reward must be paid before AbortQuest, because AbortQuest sets the active quest
    /// reference to null.
    /// </summary>
    public void CompleteQuestSuccessfully(string type)
    {
        if (type == "QT")
        {
            gold += activeTransportQuest.GetReward();
            // A transport quest uses up one unit of its package ware from owned goods and one unit
            // of cargo.
            ownedGoods[activeTransportQuest.GetPackageNumber()]--;
            cargo--;
			RefreshOwned();
			RefreshCargo();
        }
        else if (type == "QS")
        {
            gold += activeSearchingQuest.GetReward();
        }
        else if (type == "QD")
        {
            gold += activeDefeatQuest.GetReward();
        }
        
        // Hides the completion panel named by the type code plus "Completed", for example
        // "QTCompleted".
        tavernPanel.transform.FindChild(type+"Completed").gameObject.SetActive(false);
        AbortQuest(type);
        stats.IncrementQuestsDone();
        RefreshGold();
    }

    /// <summary>
    /// Marks the searching quest's package as found and rewrites its target line to send the player
    /// back to the quest's origin town. The quest itself stays active until
    /// CompleteQuestSuccessfully.
    /// </summary>
    public void CompleteMilestoneQS()
    {
        activeSearchingQuest.SetFound();
        tavernPanel.transform.FindChild("QSMilestone").gameObject.SetActive(false);
        tavernPanel.transform.FindChild("ActiveQuest").FindChild("ScrollView").FindChild("Search").FindChild("Target").GetComponent<Text>().text = string.Format(STRING_QUEST_MILESTONE, activeSearchingQuest.GetPackage(), activeSearchingQuest.GetOriginTown());
    }

    #endregion
    #endregion

    #region Items

    /// <summary>
    /// Shows the discard prompt on one item slot and closes it on every other slot, so at most one
    /// prompt is open. Calling it again for a slot whose prompt is already open does nothing.
    /// </summary>
    public void ShowDiscardItemPanel(int itemNumberInArray)
    {

        if (ShowingBanner)
        {
            if (UIItemsSlotsBanner[itemNumberInArray].transform.FindChild("DiscardQuestion").gameObject.activeSelf)
            {
                return;
            }

            UIItemsSlotsBanner[itemNumberInArray].transform.FindChild("Text").gameObject.SetActive(false);
            UIItemsSlotsBanner[itemNumberInArray].transform.FindChild("DiscardQuestion").gameObject.SetActive(true);

            for (int i=0; i<UIItemsSlotsBanner.Length; i++)
            {
                if (i != itemNumberInArray)
                {
                    NoDiscard(i);
                }
            }
            
        }
        else
        {
            if (UIItemsSlots[itemNumberInArray].transform.FindChild("DiscardQuestion").gameObject.activeSelf)
            {
                return;
            }

            UIItemsSlots[itemNumberInArray].transform.FindChild("Text").gameObject.SetActive(false);
            UIItemsSlots[itemNumberInArray].transform.FindChild("DiscardQuestion").gameObject.SetActive(true);

            for (int i=0; i<UIItemsSlots.Length; i++)
            {
                if (i != itemNumberInArray)
                {
                    NoDiscard(i);
                }
            }

        }
    }

    /// <summary>
    /// Removes the item and shifts every later item one slot left. For example, with four slots,
    /// discarding index 1 turns [a,b,c,d] into [a,c,d,d], and the next step clears the last slot to
    /// give [a,c,d,null].
    /// </summary>
    public void DiscardItem(int itemNumberInArray)
    {
        ownedItems[itemNumberInArray] = null;

        for (int i=itemNumberInArray+1; i<ownedItems.Length; i++)
        {
            ownedItems[i-1] = ownedItems[i];
        }

        // After the shift, the last entry still holds its old value. It is cleared unless the
        // discarded item was itself the last one.
        if (ownedItems[ownedItems.Length - 1] != null && itemNumberInArray != ownedItems.Length - 1)
        {
            ownedItems[ownedItems.Length - 1] = null;
        }

        if (ShowingBanner)
        {
            // The slot at the discarded index gets its Text shown again and its prompt hidden.
            // RefreshOwnedItems then redraws all slots from the shifted array.
            UIItemsSlotsBanner[itemNumberInArray].transform.FindChild("Text").gameObject.SetActive(true);
            UIItemsSlotsBanner[itemNumberInArray].transform.FindChild("DiscardQuestion").gameObject.SetActive(false);
        }
        else
        {
            UIItemsSlots[itemNumberInArray].transform.FindChild("Text").gameObject.SetActive(true);
            UIItemsSlots[itemNumberInArray].transform.FindChild("DiscardQuestion").gameObject.SetActive(false);
        }

        RefreshOwnedItems();
    }

    /// <summary>
    /// Closes the discard prompt on one slot and shows its text again. ShowDiscardItemPanel calls
    /// it for every other slot.
    /// </summary>
    public void NoDiscard(int itemNumberInArray)
    {
        if (ShowingBanner)
        {
            UIItemsSlotsBanner[itemNumberInArray].transform.FindChild("Text").gameObject.SetActive(true);
            UIItemsSlotsBanner[itemNumberInArray].transform.FindChild("DiscardQuestion").gameObject.SetActive(false);
        }
        else
        {
            UIItemsSlots[itemNumberInArray].transform.FindChild("Text").gameObject.SetActive(true);
            UIItemsSlots[itemNumberInArray].transform.FindChild("DiscardQuestion").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fades out the achievements view that matches the current layout, then deactivates it after
    /// 0.6 seconds.
    /// </summary>
    public void CloseAchievementsScrollView()
    {
        if (ShowingBanner)
        {
            achievementsScrollViewBanner.GetComponent<Animator>().SetTrigger("FadeOut");
            StartCoroutine(DeactiveDelayed(0.6f, achievementsScrollViewBanner));
        }
        else
        {
            achievementsScrollView.GetComponent<Animator>().SetTrigger("FadeOut");
            StartCoroutine(DeactiveDelayed(0.6f, achievementsScrollView));
        }
    }

    public void OpenAchievementsScrollView()
    {
        if (ShowingBanner)
        {
            achievementsScrollViewBanner.SetActive(true);
        }
        else
        {
            achievementsScrollView.SetActive(true);
        }
    }

    /// <summary>
    /// Switches to the normal items tab. The non-interactable button marks the open tab, and
    /// TurnBannerUIOnOff reads that to reopen the right panel after a layout change.
    /// </summary>
    public void Items()
    {   
        items.interactable = false;
        enchantedItems.interactable = true;
        
        if (ShowingBanner)
        {
            itemsPanelBanner.SetActive(true);
        }
        else
        {   
            itemsPanel.SetActive(true);
        }
        
        // Both enchanted-item copies are hidden regardless of layout, so no stale panel stays
        // visible.
        enchantedItemsPanel.SetActive(false);
        enchantedItemsPanelBanner.SetActive(false);
    }

    /// <summary>
    /// Switches to the enchanted items tab, hides both copies of the items panel, and redraws the
    /// enchanted-item ticks.
    /// </summary>
    public void EnchantedItems()
    {   
        items.interactable = true;
        enchantedItems.interactable = false;
        
        itemsPanel.SetActive(false);
        itemsPanelBanner.SetActive(false);
        
        if (ShowingBanner)
        {
            enchantedItemsPanelBanner.SetActive(true);
        }
        else
        {
            enchantedItemsPanel.SetActive(true);
        }

        RefreshEnchantedItemsPresentation();
    }

    /// <summary>
    /// Each enchanted item shows a tick when its PlayerPrefs key exists and a no-item sprite
    /// otherwise. Only the key's presence matters, not its stored value.
    /// </summary>
    public void RefreshEnchantedItemsPresentation()
    {
        Transform scrollPanel = null;

        if (ShowingBanner)
        {
            scrollPanel = enchantedItemsPanelBanner.transform.FindChild("ScrollPanel");
        }
        else
        {
            scrollPanel = enchantedItemsPanel.transform.FindChild("ScrollPanel");
        }

        if (PlayerPrefs.HasKey("ProductBoughtChanceToFlee100"))
        {
            scrollPanel.FindChild("Item (1)").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("tick", typeof(Sprite)) as Sprite;
        }
        else
        {
            scrollPanel.FindChild("Item (1)").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("no-item", typeof(Sprite)) as Sprite;
        }

        if (PlayerPrefs.HasKey("ProductBoughtMercenariesBooster50"))
        {
            scrollPanel.FindChild("Item (2)").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("tick", typeof(Sprite)) as Sprite;
        }
        else
        {
            scrollPanel.FindChild("Item (2)").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("no-item", typeof(Sprite)) as Sprite;
        }

        if (PlayerPrefs.HasKey("ProductBoughtChanceToFindNormalItem"))
        {
            scrollPanel.FindChild("Item (3)").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("tick", typeof(Sprite)) as Sprite;
        }
        else
        {
            scrollPanel.FindChild("Item (3)").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("no-item", typeof(Sprite)) as Sprite;
        }

        if (PlayerPrefs.HasKey("ProductBoughtDoubleIncome"))
        {
            scrollPanel.FindChild("Item (4)").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("tick", typeof(Sprite)) as Sprite;
        }
        else
        {
            scrollPanel.FindChild("Item (4)").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("no-item", typeof(Sprite)) as Sprite;
        }

        if (PlayerPrefs.HasKey("ProductBoughtCaravanSpeedBooster"))
        {
            scrollPanel.FindChild("Item (5)").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("tick", typeof(Sprite)) as Sprite;
        }
        else
        {
            scrollPanel.FindChild("Item (5)").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("no-item", typeof(Sprite)) as Sprite;
        }

        
    }
    #endregion

    /// <summary>
    /// Toggles the thank-you screen. CloseThankYouScreen uses the same toggle.
    /// </summary>
    public void SwitchThankYouScreen()
    {
        if (thankyouScreen.activeSelf)
        {
            thankyouScreen.SetActive(false);
        }
        else
        {
            thankyouScreen.SetActive(true);
        }
    }

    public void CloseThankYouScreen()
    {
        SwitchThankYouScreen();
    }

    #region Gold Shop
    /// <summary>
    /// Does nothing while the travel panel is open. Otherwise, it fades out an open shop, or opens
    /// it with gold amounts scaled by unlocked wares.
    /// </summary>
    public void SwitchGoldShopPanel()
    {
        if (travelPanel.activeSelf) { return; }

        if (goldShopPanel.activeSelf)
        {
            goldShopPanel.GetComponent<Animator>().SetTrigger("FadeOut");
            StartCoroutine(DeactiveDelayed(0.6f, goldShopPanel));
        }
        else
        {

            // Called before the price labels are read, so the PRICE_GOLD_TIER fields hold the
            // prices it sets.
            PurchaseManager.SetPublicPrices();

            goldShopPanel.SetActive(true);
            // For example, with 4 unlocked wares the tiers offer 12000, 28000, 80000 and 200000
            // gold, and the ad button offers 400.
            goldShopPanel.transform.FindChild("Tier I Button").FindChild("Text").GetComponent<Text>().text = "" + (unlockedMerchandises)*3000;
            goldShopPanel.transform.FindChild("Tier I Button").FindChild("Text2").GetComponent<Text>().text = PurchaseManager.PRICE_GOLD_TIER1;

            goldShopPanel.transform.FindChild("Tier II Button").FindChild("Text").GetComponent<Text>().text = "" + (unlockedMerchandises)*7000;
            goldShopPanel.transform.FindChild("Tier II Button").FindChild("Text2").GetComponent<Text>().text = PurchaseManager.PRICE_GOLD_TIER2;

            goldShopPanel.transform.FindChild("Tier III Button").FindChild("Text").GetComponent<Text>().text = "" + (unlockedMerchandises)*20000;
            goldShopPanel.transform.FindChild("Tier III Button").FindChild("Text2").GetComponent<Text>().text = PurchaseManager.PRICE_GOLD_TIER3;

            goldShopPanel.transform.FindChild("Tier IV Button").FindChild("Text").GetComponent<Text>().text = "" + (unlockedMerchandises)*50000;
            goldShopPanel.transform.FindChild("Tier IV Button").FindChild("Text2").GetComponent<Text>().text = PurchaseManager.PRICE_GOLD_TIER4;

            goldShopPanel.transform.FindChild("Show Ad Button").FindChild("Text").GetComponent<Text>().text = "" + (unlockedMerchandises)*100;
        }
    }

    #endregion

    /// <summary>
    /// Chooses the banner layout only when a banner is wanted and AdMobBanner has loaded one.
    /// Otherwise the no-banner layout is used. It then rebuilds the matching merchandise slots and
    /// tabs and refreshes every dependent view and achievement.
    /// </summary>
    public void TurnBannerUIOnOff()
    {
        if (ShowingBanner && AdMobBanner.instance.bannerLoaded)
        {
            marketplacePanel.transform.FindChild("ScrollViewBanner").gameObject.SetActive(true);
            marketplacePanel.transform.FindChild("ScrollViewNoBanner").gameObject.SetActive(false);

            for (int i = 0; i < INCOME_MILESTONES.Length; i++)
            {
                // Slots at or beyond the ware count allowed for the current scene's build index
                // are unavailable. Within that count, a slot unlocks once the stats' fictional
                // profit reaches its INCOME_MILESTONES entry and otherwise shows as locked.
                if (i < AVAILABLE_WARES_FOREACH[SceneManager.GetActiveScene().buildIndex])
                {
                    if (stats.GetFictionalProfit() >= INCOME_MILESTONES[i])
                    {
                        SetMerchandiseUnlocked(merchandisesBanner[i]);
                    }
                    else
                    {
                        SetMerchandiseLocked(merchandisesBanner[i], i);
                    }
                }
                else
                {
                    SetMerchandiseUnavailable(merchandisesBanner[i]);
                }
            }

            tabsBanner.gameObject.SetActive(true);
            tabsNoBanner.gameObject.SetActive(false);

            // Reopens whichever tab was open, using the disabled tab button as the marker, in the
            // copy that matches the layout.
            if(!items.interactable)
            {
                itemsPanelBanner.SetActive(true);
                itemsPanel.SetActive(false);
            }
            else if(!enchantedItems.interactable)
            {
                enchantedItemsPanelBanner.SetActive(true);
                enchantedItemsPanel.SetActive(false);
            }
        }
        else
        {
            marketplacePanel.transform.FindChild("ScrollViewNoBanner").gameObject.SetActive(true);
            marketplacePanel.transform.FindChild("ScrollViewBanner").gameObject.SetActive(false);

            for (int i = 0; i < INCOME_MILESTONES.Length; i++)
            {
                if (i < AVAILABLE_WARES_FOREACH[SceneManager.GetActiveScene().buildIndex])
                {
                    if (stats.GetFictionalProfit() >= INCOME_MILESTONES[i])
                    {
                        SetMerchandiseUnlocked(merchandises[i]);
                    }
                    else
                    {
                        SetMerchandiseLocked(merchandises[i], i);
                    }
                }
                else
                {
                    SetMerchandiseUnavailable(merchandises[i]);
                }
            }

            tabsBanner.gameObject.SetActive(false);
            tabsNoBanner.gameObject.SetActive(true);

            if(!items.interactable)
            {
                itemsPanel.SetActive(true);
                itemsPanelBanner.SetActive(false);
            }
            else if(!enchantedItems.interactable)
            {
                enchantedItemsPanel.SetActive(true);
                enchantedItemsPanelBanner.SetActive(false);
            }

        }

        // All dependent views are refreshed after the switch so that the newly active copies show
        // current prices, goods, items and achievements.
        RefreshMarketplacePrices();
        RefreshOwned();
        RefreshOwnedItems();
        RefreshEnchantedItemsPresentation();

        stats.RefreshProfitAchievement();
        stats.RefreshQuestsAchievement();
        stats.RefreshTravelsAchievement();
        stats.RefreshFightsWonAchievement();
        stats.RefreshFightsLostAchievement();
    }

    /// <summary>
    /// Plays the "rewardedVideo" placement only when it is ready, with the outcome passed to
    /// HandleShowResult. Otherwise it shows a short notification instead.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions{resultCallback = HandleShowResult};
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {   
            CallShowNotification(STRING_AD_NOTREADY, 2.0f);
        }
    }
}
