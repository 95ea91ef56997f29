/*
 * These GameManager helpers keep the UI in step with game state and run the game's random rolls.
 * Most methods read shared fields such as the town goods arrays, actualTown, gold and the quest
 * objects, and write results into child objects found by fixed names. ShowingBanner picks between
 * two parallel layouts, so each layout must carry the same child paths. Travelling fills the
 * accident positions and the day-change points for a trip, and DoneTravelling clears them, settles
 * the stranger outcome and saves. Coroutines handle timed notifications, typed text, the
 * connectivity probe and ad start-up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;
using UnityEngine.Advertisements;

public partial class GameManager : MonoBehaviour
{
    //Methods or functions

    /* @brief Refresh the prices of the selected town
     * @param town A string with the name of the actual selected town
     * */
    void RefreshMapPrices (string town)
    {
        // The switch replaces this array with the chosen town's goods when the name matches one of
        // the eleven internal keys such as "Town4".
        Merchandise[] list = new Merchandise[WARES_FOREACH];
        switch (town)
        {
            case "Town1":
                list = town1Goods;
                break;
            case "Town2":
                list = town2Goods;
                break;
            case "Town3":
                list = town3Goods;
                break;
            case "Town4":
                list = town4Goods;
                break;
            case "Town5":
                list = town5Goods;
                break;
            case "Town6":
                list = town6Goods;
                break;
            case "Town7":
                list = town7Goods;
                break;
            case "Town8":
                list = town8Goods;
                break;
            case "Town9":
                list = town9Goods;
                break;
            case "Town10":
                list = town10Goods;
                break;
            case "Town11":
                list = town11Goods;
                break;
        }
        // For the town the player is in, stock and price show as plain numbers. For any other town
        // the price also shows its difference from the same good in actualTownGoods, so both
        // arrays must use goodsRespectively order.
        if (town == actualTown)
        {
            // With ShowingBanner the panel named town + "InfoBanner" is used instead of town +
            // "Info"; both must contain ScrollView/ScrollRect and one child per goods key.
            Transform panel = mapPanel.transform.FindChild((ShowingBanner ? town + "InfoBanner" : town + "Info")).FindChild("ScrollView").FindChild("ScrollRect");
            for (int i = 0; i < goodsRespectively.Length; i++)
            {
                panel.FindChild(goodsRespectively[i]).FindChild("Stock").GetComponent<Text>().text = "" + list[i].GetStock();
                panel.FindChild(goodsRespectively[i]).FindChild("Price").GetComponent<Text>().text = "" + list[i].GetPrice();

            }
        }
        else
        {
            Transform panel = mapPanel.transform.FindChild((ShowingBanner ? town + "InfoBanner" : town + "Info")).FindChild("ScrollView").FindChild("ScrollRect");
            for (int i = 0; i < goodsRespectively.Length; i++)
            {
                panel.FindChild(goodsRespectively[i]).FindChild("Stock").GetComponent<Text>().text = "" + list[i].GetStock();
                // Example: a price of 120 here and 100 in the current town shows "120 (+20)". A
                // price of 80 shows "80 (-20)", because the negative difference already carries
                // its own sign and so that branch adds none.
                if (list[i].GetPrice() > actualTownGoods[i].GetPrice())
                {
                    panel.FindChild(goodsRespectively[i]).FindChild("Price").GetComponent<Text>().text = "" + list[i].GetPrice() + " (+" + (list[i].GetPrice() - actualTownGoods[i].GetPrice()) + ")";
                }
                    
                else if (list[i].GetPrice() < actualTownGoods[i].GetPrice())
                {
                    panel.FindChild(goodsRespectively[i]).FindChild("Price").GetComponent<Text>().text = "" + list[i].GetPrice() + " (" + (list[i].GetPrice() - actualTownGoods[i].GetPrice()) + ")";

                }
                else
                {
                    // Equal prices show the bare number with no difference.
                    panel.FindChild(goodsRespectively[i]).FindChild("Price").GetComponent<Text>().text = "" + list[i].GetPrice();
                }
            }
        }
    }

    void RefreshDate()
    {
        // dateSystemLanguage must be a culture name that CultureInfo accepts. Its DayNames array
        // is indexed by DayOfWeek, where Sunday is 0.
        CultureInfo culture = new CultureInfo(dateSystemLanguage);

        // Day and month are zero-padded to two digits, so 5 March shows as the localized day name
        // followed by ", 05/03".
        dateText.text = culture.DateTimeFormat.DayNames[(int)date.DayOfWeek] + ", " + string.Format("{0:00}", date.Day) + "/" + string.Format("{0:00}", date.Month);

        // Each season changes only when the date equals its exact start day, so the change relies
        // on this method running on that date. When it does, it shows a 3-second notice, stores
        // the season name and recomputes travel speed.
        if (date.Day == 20 && date.Month == 3)
        {
            CallShowNotification(STRING_SEASON_SPRING, 3.0f);
            season = Season.Spring.ToString();
            SetTravelSpeed();
        }

        if (date.Day == 22 && date.Month == 6)
        {
            CallShowNotification(STRING_SEASON_SUMMER, 3.0f);
            season = Season.Summer.ToString();
            SetTravelSpeed();
        }

        if (date.Day == 23 && date.Month == 9)
        {
            CallShowNotification(STRING_SEASON_AUTUMN, 3.0f);
            season = Season.Autumn.ToString();
            SetTravelSpeed();
        }

        if (date.Day == 22 && date.Month == 12)
        {
            CallShowNotification(STRING_SEASON_WINTER, 3.0f);
            season = Season.Winter.ToString();
            SetTravelSpeed();
        }
    }

    void RefreshActiveQuests()
    {
        // All three rows are found by fixed child names under ActiveQuest/ScrollView, and each
        // must exist even when its quest is null.
        Transform transportRow = tavernPanel.transform.FindChild("ActiveQuest").FindChild("ScrollView").FindChild("Transport");
        Transform searchRow = tavernPanel.transform.FindChild("ActiveQuest").FindChild("ScrollView").FindChild("Search");
        Transform defeatRow = tavernPanel.transform.FindChild("ActiveQuest").FindChild("ScrollView").FindChild("Defeat");

        // A row is shown only while its quest object is non-null. The activeSelf check avoids
        // calling SetActive on a row that is already visible.
        if (activeTransportQuest != null)
        {
            if (!transportRow.gameObject.activeSelf)
            {
                transportRow.gameObject.SetActive(true);
            }

            transportRow.FindChild("Name").GetComponent<Text>().text = string.Format(STRING_QUEST_QT_NAME, activeTransportQuest.GetTargetTown());
            // GetPackageNumber indexes the display-name list goodsRespectivelyToUser;
            // GenerateRandomQuests sets that number by matching the package name.
            transportRow.FindChild("Target").GetComponent<Text>().text = string.Format(STRING_QUEST_QT_TARGET_SHORT, goodsRespectivelyToUser[activeTransportQuest.GetPackageNumber()], activeTransportQuest.GetTargetTown());
            transportRow.FindChild("Reward").GetComponent<Text>().text = string.Format(STRING_QUEST_QTQS_REWARD, activeTransportQuest.GetReward());
        }
        else
        {
            transportRow.gameObject.SetActive(false);
        }

        if (activeSearchingQuest != null)
        {
            if (!searchRow.gameObject.activeSelf)
            {
                searchRow.gameObject.SetActive(true);
            }

            searchRow.FindChild("Name").GetComponent<Text>().text = string.Format(STRING_QUEST_QS_NAME, activeSearchingQuest.GetPackage());

            // Until the package is found, the target line asks for it. After that, the milestone
            // text names both the package and the quest's origin town.
            if (!activeSearchingQuest.GetFound())
            {
                searchRow.FindChild("Target").GetComponent<Text>().text = string.Format(STRING_QUEST_QS_TARGET, activeSearchingQuest.GetPackage());
            }
            else
            {
                searchRow.FindChild("Target").GetComponent<Text>().text = string.Format(STRING_QUEST_MILESTONE, activeSearchingQuest.GetPackage(), activeSearchingQuest.GetOriginTown());
            }
            
            searchRow.FindChild("Reward").GetComponent<Text>().text = string.Format(STRING_QUEST_QTQS_REWARD, activeSearchingQuest.GetReward());
        }
        else
        {
            searchRow.gameObject.SetActive(false);
        }

        if (activeDefeatQuest != null)
        {
            if (!defeatRow.gameObject.activeSelf)
            {
                defeatRow.gameObject.SetActive(true);
            }

            defeatRow.FindChild("Name").GetComponent<Text>().text = string.Format(STRING_QUEST_QD_NAME, activeDefeatQuest.GetBanditName());

            // The defeat row switches in the same way: the target text names the bandit until the
            // defeated flag is set, then the milestone text names the origin town.
            if (!activeDefeatQuest.GetDefeated())
            {
                defeatRow.FindChild("Target").GetComponent<Text>().text = string.Format(STRING_QUEST_QD_TARGET, activeDefeatQuest.GetBanditName());
            }
            else
            {
                defeatRow.FindChild("Target").GetComponent<Text>().text = string.Format(STRING_QUEST_QD_MILESTONE, activeDefeatQuest.GetOriginTown());
            }

            defeatRow.FindChild("Reward").GetComponent<Text>().text = string.Format(STRING_QUEST_QTQS_REWARD, activeDefeatQuest.GetReward());
        }
        else
        {
            defeatRow.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// All three innkeeper offer buttons get the accept label and become clickable, whatever quests
    /// are active at the time.
    /// </summary>
    void RefreshQuestButtons()
    {
        Button transportButton = tavernPanel.transform.FindChild("Innkeeper").FindChild("ScrollPanel").FindChild("ScrollView").FindChild("Transport").FindChild("Button").GetComponent<Button>();
        transportButton.GetComponentInChildren<Text>().text = EDITOR_QUEST_ACCEPT;
        transportButton.interactable = true;

        Button searchButton = tavernPanel.transform.FindChild("Innkeeper").FindChild("ScrollPanel").FindChild("ScrollView").FindChild("Search").FindChild("Button").GetComponent<Button>();
        searchButton.GetComponentInChildren<Text>().text = EDITOR_QUEST_ACCEPT;
        searchButton.interactable = true;

        Button defeatButton = tavernPanel.transform.FindChild("Innkeeper").FindChild("ScrollPanel").FindChild("ScrollView").FindChild("Defeat").FindChild("Button").GetComponent<Button>();
        defeatButton.GetComponentInChildren<Text>().text = EDITOR_QUEST_ACCEPT;
        defeatButton.interactable = true;
    }

    void GeneratePrices()
    {
        // Each entry is read before it is replaced, so every town array needs a Merchandise at
        // each index below goodsRespectively.Length. The new name is the goods key followed by the
        // town key, for example goodsRespectively[0] + "Town3".
        for (int i = 0; i < goodsRespectively.Length; i++)
        {
            // Each entry is rebuilt with its price and stock carried over. Slots 9,
            // 10 and 13 get the flag set to true, and all the others false.
            town1Goods[i] = new Merchandise(goodsRespectively[i] + "Town1", (i == 9 || i == 10 || i == 13) ? true : false, town1Goods[i].GetPrice(), town1Goods[i].GetStock(), true);
            town2Goods[i] = new Merchandise(goodsRespectively[i] + "Town2", (i == 9 || i == 10 || i == 13) ? true : false, town2Goods[i].GetPrice(), town2Goods[i].GetStock(), true);
            town3Goods[i] = new Merchandise(goodsRespectively[i] + "Town3", (i == 9 || i == 10 || i == 13) ? true : false, town3Goods[i].GetPrice(), town3Goods[i].GetStock(), true);
            town4Goods[i] = new Merchandise(goodsRespectively[i] + "Town4", (i == 9 || i == 10 || i == 13) ? true : false, town4Goods[i].GetPrice(), town4Goods[i].GetStock(), true);
            town5Goods[i] = new Merchandise(goodsRespectively[i] + "Town5", (i == 9 || i == 10 || i == 13) ? true : false, town5Goods[i].GetPrice(), town5Goods[i].GetStock(), true);
            town6Goods[i] = new Merchandise(goodsRespectively[i] + "Town6", (i == 9 || i == 10 || i == 13) ? true : false, town6Goods[i].GetPrice(), town6Goods[i].GetStock(), true);
            town7Goods[i] = new Merchandise(goodsRespectively[i] + "Town7", (i == 9 || i == 10 || i == 13) ? true : false, town7Goods[i].GetPrice(), town7Goods[i].GetStock(), true);
            town8Goods[i] = new Merchandise(goodsRespectively[i] + "Town8", (i == 9 || i == 10 || i == 13) ? true : false, town8Goods[i].GetPrice(), town8Goods[i].GetStock(), true);
            town9Goods[i] = new Merchandise(goodsRespectively[i] + "Town9", (i == 9 || i == 10 || i == 13) ? true : false, town9Goods[i].GetPrice(), town9Goods[i].GetStock(), true);
            town10Goods[i] = new Merchandise(goodsRespectively[i] + "Town10", (i == 9 || i == 10 || i == 13) ? true : false, town10Goods[i].GetPrice(), town10Goods[i].GetStock(), true);
            town11Goods[i] = new Merchandise(goodsRespectively[i] + "Town11", (i == 9 || i == 10 || i == 13) ? true : false, town11Goods[i].GetPrice(), town11Goods[i].GetStock(), true);
        }
    }

    void GenerateRandomMercenaries()
    {
        int _randomMercenariesCount = 0;

        // Integer Random.Range leaves out its maximum, so the banner layout shows 0 to 3
        // mercenaries and the other layout 0 to 4.
        if (ShowingBanner)
        {
            _randomMercenariesCount = UnityEngine.Random.Range(0, 4);
        }
        else
        {
            _randomMercenariesCount = UnityEngine.Random.Range(0, 5);
        }
        
        // Slots fill from index 0. Slots past the drawn count are not switched off here, so they
        // keep whatever state they had before.
        for (int i = 1; i <= _randomMercenariesCount; i++)
        {
            mercenariesToHire[i - 1].SetActive(true);
            // Attack, defense and travelling are each drawn from 0 to 4. The name is drawn from
            // names and may repeat between slots.
            mercenaries[i - 1] = new Mercenary(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), names[UnityEngine.Random.Range(0, names.Length)], false);
            // The portrait sprite loads from Resources by the name "axes" on each call.
            mercenariesToHire[i - 1].transform.FindChild("Image").gameObject.GetComponent<Image>().sprite = Resources.Load("axes", typeof(Sprite)) as Sprite;
            mercenariesToHire[i - 1].transform.FindChild("Name").gameObject.GetComponent<Text>().text = mercenaries[i - 1].GetName();
            mercenariesToHire[i - 1].transform.FindChild("Attack").gameObject.GetComponent<Text>().text = String.Format(STRING_MERCENARIES_ATTACK, mercenaries[i - 1].GetAttack());
            mercenariesToHire[i - 1].transform.FindChild("Defense").gameObject.GetComponent<Text>().text = String.Format(STRING_MERCENARIES_DEFENSE, mercenaries[i - 1].GetDefense());
            mercenariesToHire[i - 1].transform.FindChild("Travelling").gameObject.GetComponent<Text>().text = String.Format(STRING_MERCENARIES_TRAVELLING, mercenaries[i - 1].GetTravelling());
        }
    }

    void GenerateRandomQuests()
    {
        string _randomOrigin = string.Empty, _randomDestiny = string.Empty;

        // The draw repeats until origin and destination are two different towns and neither is the
        // current one, compared by display name. This needs at least three entries among the first
        // TOWNS_NUMBER of townNames.
        do
        {
            _randomOrigin = townNames[UnityEngine.Random.Range(0, TOWNS_NUMBER)];
            _randomDestiny = townNames[UnityEngine.Random.Range(0, TOWNS_NUMBER)];
        } while (_randomOrigin == actualTownToUser || _randomDestiny == actualTownToUser || _randomOrigin == _randomDestiny);
        
        // Random.Range with ints excludes the upper bound, so the multiplier runs from
        // 10 to 30, and the reward grows with the number of unlocked goods.
        qt = new TransportQuest(_randomOrigin, goodsRespectivelyToUser[UnityEngine.Random.Range(0, unlockedMerchandises)], UnityEngine.Random.Range(10, 31) * 10 * unlockedMerchandises);

        // The loop stores the index of the chosen package's display name so RefreshActiveQuests
        // can look it up later; it stops at the first match.
        for (int i = 0; i < goodsRespectively.Length; i++)
        {
            if (qt.GetPackage() == goodsRespectivelyToUser[i])
            {
                qt.SetPackageNumber(i);
                break;
            }
        }

        // The searching quest's origin is the display name of the current town, taken from the
        // digits at the end of actualTown. A key longer than five characters, such as "Town10",
        // uses its last two digits, 10, giving townNames[9]. "Town3" uses 3, giving townNames[2].
        // The reward multiplier is 20 per step instead of 10.
        qs = new SearchingQuest(_randomDestiny, (actualTown.Length > 5) ? townNames[int.Parse(actualTown.Substring(actualTown.Length - 2)) - 1] : townNames[int.Parse(actualTown.Substring(actualTown.Length - 1)) - 1], lost[UnityEngine.Random.Range(0, lost.Length)], UnityEngine.Random.Range(10, 31) * 20 * unlockedMerchandises, false);
        print("Actual: " + actualTown + "Actual to user: " + actualTownToUser + "Origin: " + qs.GetOriginTown() + "Target: " + qs.GetTargetTown());
        // The defeat quest is tied to the current town and pays 35 per step. For example, a roll
        // of 20 with 3 unlocked goods gives 20 * 35 * 3 = 2100.
        qd = new DefeatQuest(actualTownToUser, banditNames[UnityEngine.Random.Range(0, banditNames.Length)], UnityEngine.Random.Range(10, 31) * 35 * unlockedMerchandises, false);
    }

    void Travelling()
    {
        // Scene build index 1 hides the travel hand pointer. The null check matters because
        // DestroyHandPointers sets that field to null.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (travelHandPointer != null && travelHandPointer.activeSelf)
            {
                travelHandPointer.SetActive(false);
            }
        }

        travelPanel.SetActive(true);
        caravanTravelImage.gameObject.SetActive(true);

        // The accident count depends on the distance rounded up. Up to 5 draws 0 to half the
        // maximum, 6 to 10 draws 0 to the maximum, and over 10 draws half the maximum to the
        // maximum. With a maximum of 5, integer division makes half 2, so a distance of 7.2 rounds
        // to 8 and draws 0 to 5.
        if (Mathf.CeilToInt(travellingDistance) <= 5)
        {
            accident = UnityEngine.Random.Range(0, (maxAccidentsChosenValue / 2) + 1);
        }
        else if (Mathf.CeilToInt(travellingDistance) > 5 && Mathf.CeilToInt(travellingDistance) <= 10)
        {
            accident = UnityEngine.Random.Range(0, maxAccidentsChosenValue + 1);
        }
        else if (Mathf.CeilToInt(travellingDistance) > 10)
        {
            accident = UnityEngine.Random.Range(maxAccidentsChosenValue / 2, maxAccidentsChosenValue + 1);
        }

        // _aux records the positions already taken, so every accident gets a distinct value.
        List<float> _aux = new List<float>(accident);
        float _auxNumber = 0.0f;

        for (int i = 0; i < accident; i++)
        {
            do
            {
                // Values lie between 0.05 and 0.95, rounded to two decimals, which gives at most
                // 91 distinct positions. The accidents array must hold at least accident entries.
                _auxNumber = Mathf.Round(UnityEngine.Random.Range(0.05f, 0.95f) * 100) / 100;
            } while (_aux.Contains(_auxNumber));

            // Slots at or past accident keep the 0 that DoneTravelling wrote into them.
            accidents[i] = _auxNumber;
            _aux.Add(_auxNumber);
            print(accidents[i]);
        }
        // One day passes per started unit of distance: 2.3 rounds up to 3, giving a step of 0.333
        // and change points at 0.333, 0.667 and 1.
        dateStep = 1 / Mathf.Ceil(travellingDistance); // Dias que suman, 2 km será 2.
        // Both arrays hold one slot for each day of travel. DoneTravelling sets them back to null.
        dayChangeFlags = new bool[Mathf.CeilToInt(travellingDistance)];
        dayChangePoints = new double[Mathf.CeilToInt(travellingDistance)];

        // j runs one ahead of i, so the first point is one step rather than zero. For example, a
        // step of 0.25 gives points 0.25, 0.5, 0.75 and 1.
        for (int i = 0, j = 1; i < dayChangeFlags.Length; i++, j++)
        {
            dayChangePoints[i] = j * dateStep;
        }
    }

    void DoneTravelling()
    {
        // In scene build index 1, arriving brings back the map hand pointer if it still exists.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (mapHandPointer != null)
            {
                mapHandPointer.SetActive(true);
            }
        }
        // The travel slider is left at its value of 1 when the trip ends.
        travelPanel.GetComponentInChildren<Slider>().value = 1;
        // Every accident position and flag is reset so the next trip starts with none.
        // accidentFlags must be at least as long as accidents.
        for (int i = 0; i < accidents.Length; i++)
        {
            accidents[i] = 0.0f;
            accidentFlags[i] = false;
        }

        travelPanel.SetActive(false);

        // A robbed stranger gives a 1-in-2 chance of losing 200 per unlocked good, and gold is
        // floored at zero. For example, 3 unlocked goods cost 600, so 450 gold drops to 0.
        if (robbedStranger && UnityEngine.Random.Range(0, 2) != 0)
        {
            robbedStrangerPanel.SetActive(true);

            int _rsAmountLoss = 200 * unlockedMerchandises;

            robbedStrangerPanel.GetComponentInChildren<Text>().text = string.Format(STRING_TRAVEL_STRANGER_PUNISHMENT, _rsAmountLoss);

            if (gold >= _rsAmountLoss)
            {
                gold -= _rsAmountLoss;
            }
            else
            {
                gold = 0;
            }
            RefreshGold();
        }

        // A helped stranger gives a 1-in-4 chance of gaining 50 per unlocked good, shown in the
        // same panel. If both flags are set and both rolls succeed, this text replaces the
        // punishment text.
        if (helpedStranger && UnityEngine.Random.Range(0, 4) == 0)
        {
            robbedStrangerPanel.SetActive(true);

            int _rsAmountWin = 50 * unlockedMerchandises;
            robbedStrangerPanel.GetComponentInChildren<Text>().text = string.Format(STRING_TRAVEL_STRANGER_REWARD, _rsAmountWin);

            gold += _rsAmountWin;
            RefreshGold();
        }

        // Both flags are cleared here, so each one applies to a single trip.
        robbedStranger = false;
        helpedStranger = false;
        caravanTravelImage.gameObject.SetActive(false);
        mapPanel.SetActive(true);
        dayChangePoints = null;
        dayChangeFlags = null;
        // State is saved only after the trip's gold changes are applied.
        SavePrefs();
    }

    /// <summary>
    /// This method acts as a toggle. From any other panel it opens achievements, hides the previous
    /// panel and marks the matching button black. Called again while open, it returns to the map
    /// and turns the button white.
    /// </summary>
    public void AchievementsPanel()
    {
        if (activePanel != achievementsPanel)
        {
            // Leaving the map also hides every town info panel of the current layout.
            if (activePanel == mapPanel)
            {
                if (ShowingBanner)
                {
                    foreach (GameObject go in townPanelsBanner)
                    {
                        go.SetActive(false);
                    }
                }
                else
                {
                    foreach (GameObject go in townPanels)
                    {
                        go.SetActive(false);
                    }
                }
            }

            achievementsPanel.SetActive(true);
            activePanel.SetActive(false);
            activePanel = achievementsPanel;
            // activeButton is null before any panel has been opened, so it is only whitened when
            // set.
            if (activeButton != null)
            {
                activeButton.GetComponent<Image>().color = Color.white;
            }
            if (ShowingBanner)
            {
                activeButton = achievementsButtonBanner;
            }
            else
            {
                activeButton = achievementsButton;
            }
            activeButton.GetComponent<Image>().color = Color.black;
            // The date text is visible only while the map is the active panel.
            dateText.gameObject.SetActive(false);
        }
        else
        {
            mapPanel.SetActive(true);
            activePanel.SetActive(false);
            activePanel = mapPanel;
            // This branch runs only after the opening branch has set activeButton.
            activeButton.GetComponent<Image>().color = Color.white;
            dateText.gameObject.SetActive(true);
        }
    }//End of AchievementsPanel


    /// <summary>
    /// This hides the change-to buttons for caravan types 02 up to caravanNumber. For example,
    /// caravanNumber 3 hides Type02 and Type03. Type01 is never hidden, and values outside 2 to 5
    /// hide nothing.
    /// </summary>
    void SwitchOffCaravanButtons()
    {
        Transform _auxSwitchOff = caravanPanel.transform.FindChild("ChangeCaravanPanel");
        if (caravanNumber == 2)
        {
            _auxSwitchOff.transform.FindChild("Type02").transform.FindChild("ChangeToButton").gameObject.SetActive(false);
        }
        else if (caravanNumber == 3)
        {
            _auxSwitchOff.transform.FindChild("Type02").transform.FindChild("ChangeToButton").gameObject.SetActive(false);
            _auxSwitchOff.transform.FindChild("Type03").transform.FindChild("ChangeToButton").gameObject.SetActive(false);
        }
        else if (caravanNumber == 4)
        {
            _auxSwitchOff.transform.FindChild("Type02").transform.FindChild("ChangeToButton").gameObject.SetActive(false);
            _auxSwitchOff.transform.FindChild("Type03").transform.FindChild("ChangeToButton").gameObject.SetActive(false);
            _auxSwitchOff.transform.FindChild("Type04").transform.FindChild("ChangeToButton").gameObject.SetActive(false);
        }
        else if (caravanNumber == 5)
        {
            _auxSwitchOff.transform.FindChild("Type02").transform.FindChild("ChangeToButton").gameObject.SetActive(false);
            _auxSwitchOff.transform.FindChild("Type03").transform.FindChild("ChangeToButton").gameObject.SetActive(false);
            _auxSwitchOff.transform.FindChild("Type04").transform.FindChild("ChangeToButton").gameObject.SetActive(false);
            _auxSwitchOff.transform.FindChild("Type05").transform.FindChild("ChangeToButton").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This uses the same toggle pattern as AchievementsPanel, but with the caravan panel and its
    /// buttons.
    /// </summary>
    public void CaravanPanel()
    {
        if (activePanel != caravanPanel)
        {
            if (activePanel == mapPanel)
            {
                if (ShowingBanner)
                {
                    foreach (GameObject go in townPanelsBanner)
                    {
                        go.SetActive(false);
                    }
                }
                else
                {
                    foreach (GameObject go in townPanels)
                    {
                        go.SetActive(false);
                    }
                }
            }

            caravanPanel.SetActive(true);
            activePanel.SetActive(false);
            //Comprobamos que haya un botón de cambio de panel activo, sino la primera vez falla
            //porque activeButton es null
            activePanel = caravanPanel;
            if (activeButton != null)
            {
                activeButton.GetComponent<Image>().color = Color.white;
            }
            if (ShowingBanner)
            {
                activeButton = caravanButtonBanner;
            }
            else
            {
                activeButton = caravanButton;
            }
            activeButton.GetComponent<Image>().color = Color.black;
            dateText.gameObject.SetActive(false);
        }
        else
        {
            mapPanel.SetActive(true);
            activePanel.SetActive(false);
            activePanel = mapPanel;
            activeButton.GetComponent<Image>().color = Color.white;
            dateText.gameObject.SetActive(true);
        }
    }//End of CaravanPanel

    /// <summary>
    /// The mercenary goes into the first empty slot. If every slot is taken, it is not stored
    /// anywhere.
    /// </summary>
    void HireStranger(Mercenary _mercenary)
    {
        for (int i = 0; i < ownedMercenaries.Length; i++)
        {
            if (ownedMercenaries[i] == null)
            {
                ownedMercenaries[i] = _mercenary;
                break;
            }
        }
    }

    /// <summary>
    /// For each good currently held, this records the current town's price and the quantity held.
    /// Goods with nothing held keep their earlier records.
    /// </summary>
    void SavePurchasePrices()
    {
        for (int i = 0; i < goodsRespectively.Length; i++)
        {
            if (ownedGoods[i] > 0)
            {
                purchasePrices[i] = actualTownGoods[i].GetPrice();
                purchaseStock[i] = ownedGoods[i];
            }
        }
    }

    /// <summary>
    /// The loop also switches LockedPanel on, so it has to be hidden again afterward.
    /// </summary>
    void SetMerchandiseUnlocked(GameObject target)
    {
        int wTotal = target.transform.childCount;
        for (int i = 0; i < wTotal; i++)
        {
            target.transform.GetChild(i).gameObject.SetActive(true);
        }

        target.transform.FindChild("LockedPanel").gameObject.SetActive(false);
    }

    /// <summary>
    /// position indexes INCOME_MILESTONES, and that entry is shown as the profit goal. The padlock
    /// sprite loads from Resources by name.
    /// </summary>
    void SetMerchandiseLocked(GameObject target, int position)
    {

        int wTotal = target.transform.childCount;
        for (int i = 0; i < wTotal; i++)
        {
            target.transform.GetChild(i).gameObject.SetActive(false);
        }

        target.transform.FindChild("LockedPanel").gameObject.GetComponentInChildren<Text>().text = string.Format(STRING_MERCHANDISE_UNLOCKGOAL, INCOME_MILESTONES[position]);
        target.transform.FindChild("LockedPanel").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("padlock", typeof(Sprite)) as Sprite;

        target.transform.FindChild("LockedPanel").gameObject.SetActive(true);
    }

    /// <summary>
    /// This matches SetMerchandiseLocked except that the panel shows the unavailable text and
    /// sprite instead of a goal.
    /// </summary>
    void SetMerchandiseUnavailable(GameObject target)
    {
        int wTotal = target.transform.childCount;
        for (int i = 0; i < wTotal; i++)
        {
            target.transform.GetChild(i).gameObject.SetActive(false);
        }

        target.transform.FindChild("LockedPanel").gameObject.GetComponentInChildren<Text>().text = STRING_MERCHANDISE_UNAVAILABLE;
        target.transform.FindChild("LockedPanel").FindChild("Image").GetComponent<Image>().sprite = Resources.Load("unavailable", typeof(Sprite)) as Sprite;

        target.transform.FindChild("LockedPanel").gameObject.SetActive(true);
    }

    /// <summary>
    /// Slots below this scene's AVAILABLE_WARES_FOREACH count unlock once fictional profit reaches
    /// their milestone, and otherwise show that goal. Slots at or above the count are unavailable
    /// whatever the profit. Both merchandise arrays need INCOME_MILESTONES.Length entries.
    /// </summary>
    void SetMerchandisesStatus()
    {
        for (int i = 0; i < INCOME_MILESTONES.Length; i++)
        {
            if (i < AVAILABLE_WARES_FOREACH[SceneManager.GetActiveScene().buildIndex])
            {
                if (stats.GetFictionalProfit() >= INCOME_MILESTONES[i])
                {
                    if (ShowingBanner)
                    {
                        SetMerchandiseUnlocked(merchandisesBanner[i]);
                    }
                    else
                    {
                        SetMerchandiseUnlocked(merchandises[i]);
                    }
                }
                else
                {
                    if (ShowingBanner)
                    {
                        SetMerchandiseLocked(merchandisesBanner[i], i);
                    }
                    else
                    {
                        SetMerchandiseLocked(merchandises[i], i);
                    }
                }
            }
            else
            {
                if (ShowingBanner)
                {
                    SetMerchandiseUnavailable(merchandisesBanner[i]);
                }
                else
                {
                    SetMerchandiseUnavailable(merchandises[i]);
                }
            }
        }
    }

    /// <summary>
    /// All five hand pointers must be non-null on entry. Nulling the fields afterward is what the
    /// null checks in Travelling and DoneTravelling depend on.
    /// </summary>
    void DestroyHandPointers()
    {
        Destroy(buyHandPointer.gameObject);
        Destroy(sellHandPointer.gameObject);
        Destroy(travelHandPointer.gameObject);
        Destroy(mapHandPointer.gameObject);
        Destroy(townInfoHandPointer.gameObject);

        buyHandPointer = null;
        sellHandPointer = null;
        travelHandPointer = null;
        mapHandPointer = null;
        townInfoHandPointer = null;

    }

    /// <summary>
    /// showAchNotification stays true for 3 seconds while the message sits in the console text. If
    /// runs overlap, whichever wait ends first clears the flag.
    /// </summary>
    IEnumerator ShowNotification(string message)
    {
        showAchNotification = true;
        console.GetComponentInChildren<Text>().text = message;
        yield return new WaitForSeconds(3.0f);
        showAchNotification = false;
    }

    /// <summary>
    /// This works the same as the one-argument version, but the caller sets the duration in
    /// seconds.
    /// </summary>
    IEnumerator ShowNotification(string message, float time)
    {
        showAchNotification = true;
        console.GetComponentInChildren<Text>().text = message;
        yield return new WaitForSeconds(time);
        showAchNotification = false;
    }

    /// <summary>
    /// The object is switched on for 2 seconds and then off again.
    /// </summary>
    IEnumerator FadeInOut(GameObject g)
    {
        g.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        g.SetActive(false);
    }
    
    /// <summary>
    /// Each run adds one character, waits speed seconds, and then starts a new run for the next
    /// character. targetText must start empty or hold a prefix of messege, with counter pointing at
    /// the next character to add.
    /// </summary>
    IEnumerator AutoTypeText(string messege, int counter, Text targetText, float speed)
    {
        targetText.text = targetText.text + messege[counter];
        counter++;
        yield return new WaitForSeconds(speed);

        // Typing stops once the text equals the full message.
        if (!string.Equals(targetText.text, messege))
        {
            StartCoroutine(AutoTypeText(messege, counter, targetText, speed));
        }

    }

    /// <summary>
    /// While ads are not initialized, a web request checks connectivity. On success it initializes
    /// ads and ends the loop. On failure it waits so attempts start at least 15 seconds apart; a
    /// request that failed after 4 seconds waits 11 more.
    /// </summary>
    IEnumerator CheckInternetConnection()
    {
        while (!Advertisement.isInitialized)
        {
            WWW www = new WWW("http://www.google.com");
            float t1 = Time.fixedTime;
            yield return www;
            if (www.error == null)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
                break;
            }
            else
            {
                var t2 = Time.fixedTime - t1;
                if (t2 < 15.0f)
                {
                    yield return new WaitForSeconds(15.0f - t2);
                }
            }
        }
    }

    /// <summary>
    /// This checks every 15 seconds, restarting itself each time, until ads are initialized. Then
    /// it shows the banner through AdMobBanner.instance.
    /// </summary>
    IEnumerator LoadBannerAfterReconnect()
    {
        if (!Advertisement.isInitialized)
        {
            yield return new WaitForSeconds(15.0f);
            StartCoroutine(LoadBannerAfterReconnect());
        }
        else
        {
            AdMobBanner.instance.ShowBanner();
        }
    }
}//End of class
