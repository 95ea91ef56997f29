/*
 * Switches the game's full-screen panels, shows the first-time tutorial cards, passes in-app
 * purchase requests on and handles their results, and fills the per-town info cards on the map.
 * The three panel methods share one toggle pattern. Opening a panel hides the map's town cards,
 * swaps it in for activePanel, moves the black highlight from the old activeButton to the new
 * button and hides dateText; calling the same method while its panel is open returns to mapPanel.
 * ShowingBanner picks which of two parallel UI sets, banner or non-banner, is touched. Tutorial
 * and town cards close with a FadeOut trigger and are deactivated 0.6 seconds later by
 * DeactiveDelayed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using SmartLocalization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// The following methods provide a connection between the UI and the game's components
    /// </summary>

    #region Panels

    public void MercenariesPanel()
    {
        // Acts as a toggle: pressing again while the mercenaries panel is shown takes the else
        // branch and goes back to the map.
        if (activePanel != mercenariesPanel)
        {
            // The town info cards are children of the map, so they are hidden when leaving it;
            // only the set that matches the current banner layout is touched.
            if (activePanel == mapPanel)
            {
                if (ShowingBanner)
                {
                    foreach (GameObject townPanel in townPanelsBanner)
                        townPanel.SetActive(false);
                }
                else
                {
                    foreach (GameObject townPanel in townPanels)
                        townPanel.SetActive(false);
                }
            }

            // The new panel is activated before the old one is deactivated, and activePanel is
            // then reassigned, so activePanel must already hold a panel here.
            mercenariesPanel.SetActive(true);

            activePanel.SetActive(false);
            activePanel = mercenariesPanel;

            // activeButton is null until some panel button has been highlighted, hence the guard
            // before resetting its color to white.
            if (activeButton != null)
                    activeButton.GetComponent<Image>().color = Color.white;

            // The highlighted button comes from the banner or non-banner set so that it matches
            // the layout currently on screen.
            if (ShowingBanner)
                activeButton = mercenariesButtonBanner;
            else
                activeButton = mercenariesButton;
            activeButton.GetComponent<Image>().color = Color.black;

            // The date is shown only on the map, so it is hidden while any other panel is open.
            dateText.gameObject.SetActive(false);
        }
        else
        {
            // Back on the map, activeButton still points at the old button but is whitened, so no
            // button looks selected.
            mapPanel.SetActive(true);

            activePanel.SetActive(false);
            activePanel = mapPanel;

            // This branch has no null check; it expects activeButton to have been set when this
            // panel was opened.
            activeButton.GetComponent<Image>().color = Color.white;

            dateText.gameObject.SetActive(true);
        }
    }

    public void MarketplacePanel()
    {
        // Hand-pointer hints run only in the scene with build index 1, and only while the map hint
        // is showing and the buy hint object exists.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (mapHandPointer != null && buyHandPointer != null && mapHandPointer.activeSelf)
            {
                mapHandPointer.SetActive(false);

                // In the town named "Dimask" the buy hint replaces the map hint when the market is
                // not yet open, and the travel hint is shown instead if it already is. In any
                // other town, opening the market shows the sell hint.
                if (actualTownToUser == "Dimask")
                {
                    if (!marketplacePanel.activeSelf)
                    {
                        buyHandPointer.SetActive(true);
                    }
                    else
                    {
                        buyHandPointer.SetActive(false);
                        travelHandPointer.SetActive(true);
                    }
                }
                else
                {
                    if (!marketplacePanel.activeSelf)
                    {
                        sellHandPointer.SetActive(true);
                    }
                }
            }
        }

        // Each Text child named ActualTownName gets the current town name on every call, whether
        // the panel is opening or closing.
        foreach (Text text in marketplacePanel.GetComponentsInChildren<Text>())
        {
            if (text.name == "ActualTownName")
            {
                text.text = actualTownToUser;
            }
        }

        if (activePanel != marketplacePanel)
        {
            if (activePanel == mapPanel)
            {
                if (ShowingBanner)
                {
                    foreach (GameObject townPanel in townPanelsBanner)
                        townPanel.SetActive(false);
                }
                else
                {
                    foreach (GameObject townPanel in townPanels)
                        townPanel.SetActive(false);
                }
            }

            // The market holds two scroll views, one sized for the banner and one without it;
            // exactly one is enabled to match ShowingBanner.
            if (ShowingBanner)
            {
                marketplacePanel.transform.FindChild("ScrollViewBanner").gameObject.SetActive(true);
                marketplacePanel.transform.FindChild("ScrollViewNoBanner").gameObject.SetActive(false);
            }
            else
            {
                marketplacePanel.transform.FindChild("ScrollViewNoBanner").gameObject.SetActive(true);
                marketplacePanel.transform.FindChild("ScrollViewBanner").gameObject.SetActive(false);
            }

            marketplacePanel.SetActive(true);

            activePanel.SetActive(false);
            activePanel = marketplacePanel;

            if (activeButton != null)
                    activeButton.GetComponent<Image>().color = Color.white;

            if (ShowingBanner)
                activeButton = marketplaceButtonBanner;
            else
                activeButton = marketplaceButton;
            activeButton.GetComponent<Image>().color = Color.black;

            dateText.gameObject.SetActive(false);

            // Merchandise status is refreshed every time the market opens, after the panel has
            // been activated.
            SetMerchandisesStatus();
        }
        else
        {
            mapPanel.SetActive(true);

            activePanel.SetActive(false);
            activePanel = mapPanel;

            activeButton.GetComponent<Image>().color = Color.white;

            dateText.gameObject.SetActive(true);
        }
    }

    public void TavernPanel()
    {

        // Same toggle as the other panels; on opening, it also checks the three active quests
        // against the current town.
        if (activePanel != tavernPanel)
        {
            if (activePanel == mapPanel)
            {
                if (ShowingBanner)
                {
                    foreach (GameObject townPanel in townPanelsBanner)
                        townPanel.SetActive(false);
                }
                else
                {
                    foreach (GameObject townPanel in townPanels)
                        townPanel.SetActive(false);
                }
            }

            tavernPanel.SetActive(true);

            activePanel.SetActive(false);
            activePanel = tavernPanel;

            if (activeButton != null)
                    activeButton.GetComponent<Image>().color = Color.white;

            if (ShowingBanner)
                activeButton = tavernButtonBanner;
            else
                activeButton = tavernButton;
            activeButton.GetComponent<Image>().color = Color.black;

            dateText.gameObject.SetActive(false);

            // A transport quest shows as completed when the player is in its target town and
            // ownedGoods holds at least one unit at the quest's package number index.
            if (activeTransportQuest != null)
            {
                if (actualTownToUser == activeTransportQuest.GetTargetTown())
                {
                    if (ownedGoods[activeTransportQuest.GetPackageNumber()] > 0)
                    {
                        tavernPanel.transform.FindChild("QTCompleted").gameObject.SetActive(true);
                        CallShowNotification(STRING_QUEST_COMPLETED, 2f);
                    }
                }
            }

            // A searching quest has two stages. Reaching the target town before the item is found
            // shows the milestone text with the origin town name and refreshes the quest list.
            // Coming back to the origin town once it is found shows completion.
            if (activeSearchingQuest != null)
            {
                if (actualTownToUser == activeSearchingQuest.GetTargetTown() && !activeSearchingQuest.GetFound())
                {
                    tavernPanel.transform.FindChild("QSMilestone").gameObject.SetActive(true);
                    tavernPanel.transform.FindChild("QSMilestone").FindChild("Text").GetComponent<Text>().text = String.Format(STRING_TAVERN_SEARCHMILESTONE, activeSearchingQuest.GetOriginTown());
                    RefreshActiveQuests();
                }
                if (actualTownToUser == activeSearchingQuest.GetOriginTown() && activeSearchingQuest.GetFound())
                {
                    tavernPanel.transform.FindChild("QSCompleted").gameObject.SetActive(true);
                    CallShowNotification(STRING_QUEST_COMPLETED, 2f);
                }
            }

            // A defeat quest is shown completed in its origin town once GetDefeated reports true.
            if (activeDefeatQuest != null)
            {
                if (actualTownToUser == activeDefeatQuest.GetOriginTown() && activeDefeatQuest.GetDefeated())
                {
                    tavernPanel.transform.FindChild("QDCompleted").gameObject.SetActive(true);
                    CallShowNotification(STRING_QUEST_COMPLETED, 2f);
                }
            }
        }
        else
        {
            mapPanel.SetActive(true);

            activePanel.SetActive(false);
            activePanel = mapPanel;

            activeButton.GetComponent<Image>().color = Color.white;

            dateText.gameObject.SetActive(true);
        }
    }

    #endregion Panels

    #region Tutorials

    /// <summary>
    /// These methods control the tutorials texts and animations
    /// </summary>

    public void MapTutorial()
    {
        // Returns early if the first card is already up or the travel panel is open, so its text
        // is not reset; the full text is written before the card becomes active.
        if (mapPanel.transform.FindChild("TutorialPanel").gameObject.activeSelf || travelPanel.activeSelf)
            return;
        mapPanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_MAP;
        mapPanel.transform.FindChild("TutorialPanel").gameObject.SetActive(true);
    }

    /// <summary>
    /// Forces the complete text first, so the card that fades out does not end mid-sentence.
    /// </summary>
    public void NextMapTutorial()
    {
        SkipTutorialTextAnimation();
        mapPanel.transform.FindChild("TutorialPanel").gameObject.GetComponent<Animator>().SetTrigger("FadeOut");
        // The first card stays active for 0.6 seconds while it fades, so both map cards are
        // briefly active together; the second is filled and shown at once.
        StartCoroutine(DeactiveDelayed(0.6f, mapPanel.transform.FindChild("TutorialPanel").gameObject));
        mapPanel.transform.FindChild("TutorialPanel2").FindChild("Text").GetComponent<Text>().text = STRING_TUTORIAL_MAP2;
        mapPanel.transform.FindChild("TutorialPanel2").gameObject.SetActive(true);
    }

    public void CloseMapTutorial()
    {
        // The map hand hint appears only the first time in scene 1. HasKey is checked before the
        // MapTutorial key is written below, so these two steps must stay in this order.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (mapHandPointer != null && !PlayerPrefs.HasKey("MapTutorial"))
            {
                mapHandPointer.SetActive(true);
            }
        }

        // Only the presence of this key is tested in this code, through HasKey.
        PlayerPrefs.SetString("MapTutorial", "true");
        SkipTutorialTextAnimation();
        mapPanel.transform.FindChild("TutorialPanel2").gameObject.GetComponent<Animator>().SetTrigger("FadeOut");
        StartCoroutine(DeactiveDelayed(0.6f, mapPanel.transform.FindChild("TutorialPanel2").gameObject));
    }

    /// <summary>
    /// Uses the same guard-then-show pattern as the map tutorial: an already visible card is left
    /// as it is.
    /// </summary>
    public void AchievementsTutorial()
    {
        if (achievementsPanel.transform.FindChild("TutorialPanel").gameObject.activeSelf)
            return;
        achievementsPanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_ACHIEVEMENTS;
        achievementsPanel.transform.FindChild("TutorialPanel").gameObject.SetActive(true);
    }

    /// <summary>
    /// Each close method follows the same order: record the tutorial as seen, force the full text,
    /// trigger FadeOut, then deactivate after 0.6 seconds.
    /// </summary>
    public void CloseAchievementsTutorial()
    {
        PlayerPrefs.SetString("AchievementsTutorial", "true");
        SkipTutorialTextAnimation();
        achievementsPanel.transform.FindChild("TutorialPanel").gameObject.GetComponent<Animator>().SetTrigger("FadeOut");
        StartCoroutine(DeactiveDelayed(0.6f, achievementsPanel.transform.FindChild("TutorialPanel").gameObject));
    }

    /// <summary>
    /// The caravan card is filled and shown the same way as the other single-card tutorials.
    /// </summary>
    public void CaravanTutorial()
    {
        if (caravanPanel.transform.FindChild("TutorialPanel").gameObject.activeSelf)
            return;
        caravanPanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_CARAVAN;
        caravanPanel.transform.FindChild("TutorialPanel").gameObject.SetActive(true);
    }

    public void CloseCaravanTutorial()
    {
        PlayerPrefs.SetString("CaravanTutorial", "true");
        SkipTutorialTextAnimation();
        caravanPanel.transform.FindChild("TutorialPanel").gameObject.GetComponent<Animator>().SetTrigger("FadeOut");
        StartCoroutine(DeactiveDelayed(0.6f, caravanPanel.transform.FindChild("TutorialPanel").gameObject));
    }

    /// <summary>
    /// Works the same way for the mercenaries panel; its close method below writes the
    /// MercenariesTutorial key.
    /// </summary>
    public void MercenariesTutorial()
    {
        if (mercenariesPanel.transform.FindChild("TutorialPanel").gameObject.activeSelf)
            return;
        mercenariesPanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_MERCENARIES;
        mercenariesPanel.transform.FindChild("TutorialPanel").gameObject.SetActive(true);
    }

    public void CloseMercenariesTutorial()
    {
        PlayerPrefs.SetString("MercenariesTutorial", "true");
        SkipTutorialTextAnimation();
        mercenariesPanel.transform.FindChild("TutorialPanel").gameObject.GetComponent<Animator>().SetTrigger("FadeOut");
        StartCoroutine(DeactiveDelayed(0.6f, mercenariesPanel.transform.FindChild("TutorialPanel").gameObject));
    }

    /// <summary>
    /// Works the same way for the marketplace panel's tutorial card.
    /// </summary>
    public void MarketplaceTutorial()
    {
        if (marketplacePanel.transform.FindChild("TutorialPanel").gameObject.activeSelf)
            return;
        marketplacePanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_MARKETPLACE;
        marketplacePanel.transform.FindChild("TutorialPanel").gameObject.SetActive(true);
    }

    public void CloseMarketplaceTutorial()
    {
        PlayerPrefs.SetString("MarketplaceTutorial", "true");
        SkipTutorialTextAnimation();
        marketplacePanel.transform.FindChild("TutorialPanel").gameObject.GetComponent<Animator>().SetTrigger("FadeOut");
        StartCoroutine(DeactiveDelayed(0.6f, marketplacePanel.transform.FindChild("TutorialPanel").gameObject));
    }

    /// <summary>
    /// Works the same way for the tavern panel's tutorial card.
    /// </summary>
    public void TavernTutorial()
    {
        if (tavernPanel.transform.FindChild("TutorialPanel").gameObject.activeSelf)
            return;
        tavernPanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_TAVERN;
        tavernPanel.transform.FindChild("TutorialPanel").gameObject.SetActive(true);
    }

    public void CloseTavernTutorial()
    {
        PlayerPrefs.SetString("TavernTutorial", "true");
        SkipTutorialTextAnimation();
        tavernPanel.transform.FindChild("TutorialPanel").gameObject.GetComponent<Animator>().SetTrigger("FadeOut");
        StartCoroutine(DeactiveDelayed(0.6f, tavernPanel.transform.FindChild("TutorialPanel").gameObject));
    }

    /// <summary>
    /// This method make the text from the tutorial panel the whole tutorial text
    /// </summary>
    public void SkipTutorialTextAnimation()
    {
            // Picks the card to complete by activePanel.name, not by which close method called it.
            // The scene objects must therefore carry exactly these names, and any other name
            // leaves every card unchanged.
            switch (activePanel.name)
            {
                case "MarketplacePanel":
                    marketplacePanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_MARKETPLACE;
                    break;
                case "CaravanPanel":
                    caravanPanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_CARAVAN;
                    break;
                case "MercenariesPanel":
                    mercenariesPanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_MERCENARIES;
                    break;
                case "TavernPanel":
                    tavernPanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_TAVERN;
                    break;
                case "AchievementsPanel":
                    achievementsPanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_ACHIEVEMENTS;
                    break;
                // The map has two cards; only an active one is completed, and the first card wins
                // if both are active.
                case "MapPanel":
                    if (mapPanel.transform.FindChild("TutorialPanel").gameObject.activeSelf)
                        mapPanel.transform.FindChild("TutorialPanel").GetComponentInChildren<Text>().text = STRING_TUTORIAL_MAP;
                    else if (mapPanel.transform.FindChild("TutorialPanel2").gameObject.activeSelf)
                        mapPanel.transform.FindChild("TutorialPanel2").GetComponentInChildren<Text>().text = STRING_TUTORIAL_MAP2;
                    break;
            }
    }

    #endregion Tutorials

    #region TransitionPanel methods

    //IAP: Pack 2
    public void IAP_Buy100ChanceToFlee()
    {
        // One-time product: if its PlayerPrefs flag exists, the player gets a notification and no
        // purchase starts. The flag is written only in the matching _Answer method, so a purchase
        // that was started but never confirmed can be started again.
        if (PlayerPrefs.HasKey("ProductBoughtChanceToFlee100"))
        {
            CallShowNotification(STRING_IAP_ALREADYBOUGHT);
            return;
        }
        else
        {
            PurchaseManager.Instance.Buy100ChanceToFlee();
        }
    }

    /// <summary>
    /// Handles a confirmed purchase. It saves the ownership flag, which also blocks any further
    /// purchase, before recalculating the party's chance to flee, refreshing the boosters display
    /// and showing the thank-you screen.
    /// </summary>
    public void IAP_Buy100ChanceToFlee_Answer()
    {
        PlayerPrefs.SetString("ProductBoughtChanceToFlee100", "true");
        SetPartyChanceToFlee();
        RefreshEnchantedItemsPresentation();
        SwitchThankYouScreen();
    }

    //IAP: Pack 3
    public void IAP_BuyMercenariesBooster50()
    {
        // Same one-time guard, using its own PlayerPrefs key.
        if (PlayerPrefs.HasKey("ProductBoughtMercenariesBooster50"))
        {
            CallShowNotification(STRING_IAP_ALREADYBOUGHT);
            return;
        }
        else
        {
            PurchaseManager.Instance.BuyMercenariesBooster50();
        }
    }

    /// <summary>
    /// After saving the flag, the mercenaries are refreshed before the display update and the
    /// thank-you screen.
    /// </summary>
    public void IAP_BuyMercenariesBooster50_Answer()
    {
        PlayerPrefs.SetString("ProductBoughtMercenariesBooster50", "true");
        RefreshMercenaries();
        RefreshEnchantedItemsPresentation();
        SwitchThankYouScreen();
    }

    //IAP: Pack 6
    public void IAP_BuyChanceToFindNormalBooster()
    {
        // Same one-time guard for this booster.
        if (PlayerPrefs.HasKey("ProductBoughtChanceToFindNormalItem"))
        {
            CallShowNotification(STRING_IAP_ALREADYBOUGHT);
            return;
        }
        else
        {
            PurchaseManager.Instance.BuyChanceToFindNormalBooster();
        }
    }

    /// <summary>
    /// This pack only saves its flag and refreshes the display; no stat is recalculated in this
    /// method.
    /// </summary>
    public void IAP_BuyChanceToFindNormalBooster_Answer()
    {
        PlayerPrefs.SetString("ProductBoughtChanceToFindNormalItem", "true");
        RefreshEnchantedItemsPresentation();
        SwitchThankYouScreen();
    }

    //IAP: Pack 7
    public void IAP_BuyDoubleIncome()
    {
        // Same one-time guard for double income.
        if (PlayerPrefs.HasKey("ProductBoughtDoubleIncome"))
        {
            CallShowNotification(STRING_IAP_ALREADYBOUGHT);
            return;
        }
        else
        {
            PurchaseManager.Instance.BuyDoubleIncome();
        }
    }

    /// <summary>
    /// Like the normal-item booster, this only stores the flag and refreshes the display here.
    /// </summary>
    public void IAP_BuyDoubleIncome_Answer()
    {
        PlayerPrefs.SetString("ProductBoughtDoubleIncome", "true");
        RefreshEnchantedItemsPresentation();
        SwitchThankYouScreen();
    }

    //IAP: Pack 8
    public void IAP_BuyCaravanSpeedBooster()
    {
        // Same one-time guard for the caravan speed booster.
        if (PlayerPrefs.HasKey("ProductBoughtCaravanSpeedBooster"))
        {
            CallShowNotification(STRING_IAP_ALREADYBOUGHT);
            return;
        }
        else
        {
            PurchaseManager.Instance.BuyCaravanSpeedBooster();
        }
    }

    /// <summary>
    /// Travel speed is recomputed after the flag is saved.
    /// </summary>
    public void IAP_BuyCaravanSpeedBooster_Answer()
    {
        PlayerPrefs.SetString("ProductBoughtCaravanSpeedBooster", "true");
        SetTravelSpeed();
        RefreshEnchantedItemsPresentation();
        SwitchThankYouScreen();
    }

    //IAP: Pack 9
    public void IAP_BuyGoldTier1()
    {
        // Gold tiers have no PlayerPrefs guard, so each can be bought any number of times; every
        // confirmed purchase adds its GoldTiers amount.
        PurchaseManager.Instance.BuyGoldTier1();
    }

    /// <summary>
    /// Adds the Tier1 amount, then shows the thank-you screen; the other three tiers follow the
    /// same two steps.
    /// </summary>
    public void IAP_BuyGoldTier1_Answer()
    {
        AddGold(GoldTiers.Tier1);
        SwitchThankYouScreen();
    }

    public void IAP_BuyGoldTier2()
    {
        PurchaseManager.Instance.BuyGoldTier2();
    }

    public void IAP_BuyGoldTier2_Answer()
    {
        AddGold(GoldTiers.Tier2);
        SwitchThankYouScreen();
    }

    public void IAP_BuyGoldTier3()
    {
        PurchaseManager.Instance.BuyGoldTier3();
    }

    public void IAP_BuyGoldTier3_Answer()
    {
        AddGold(GoldTiers.Tier3);
        SwitchThankYouScreen();
    }

    public void IAP_BuyGoldTier4()
    {
        PurchaseManager.Instance.BuyGoldTier4();
    }

    public void IAP_BuyGoldTier4_Answer()
    {
        AddGold(GoldTiers.Tier4);
        SwitchThankYouScreen();
    }

    //IAP: Pack 1
    public void IAP_RemoveBanner_Answer()
    {
        //Remove Banner Ads
        AdMobBanner.instance.HideBanner();

        //Save that the player bought this product
        PlayerPrefs.SetString("ProductBoughtRemoveBanner", "true");

        //Adjust the UI
        ShowingBanner = false;
        // ShowingBanner is cleared before TurnBannerUIOnOff runs; from then on the panel and map
        // methods here use only the non-banner objects.
        TurnBannerUIOnOff();
    }

    #endregion TransitionPanel methods

    #region Map methods

    /// <summary>
    /// Fills the info card for a clicked town, or opens the marketplace when the clicked town is
    /// the one the player is in. The card, the price labels and the townNames index are all derived
    /// from townImg.name, so the names must follow the Town1 to Town11 scheme.
    /// </summary>
    public void TownClick(Image townImg)
    {
        //hand tutorial
        if (SceneManager.GetActiveScene().buildIndex == 1 && townInfoHandPointer != null && travelHandPointer != null)
        {
            // The hand hints switch even when the click is then ignored because the travel panel
            // is open.
            townInfoHandPointer.SetActive(true);
            travelHandPointer.SetActive(false);
        }

        if (travelPanel.gameObject.activeSelf)
            return;

        // Prices are refreshed for the clicked town before its card is read and colored below.
        RefreshMapPrices(townImg.name);

        Transform content;
        if (ShowingBanner)
            content =
                mapPanel.transform.FindChild(townImg.name + "InfoBanner").FindChild("ScrollView").FindChild("ScrollRect");
        else
            content =
                mapPanel.transform.FindChild(townImg.name + "Info").FindChild("ScrollView").FindChild("ScrollRect");

        // The first four children of the scroll rect are skipped; the rest are taken as
        // merchandise entries, in order.
        GameObject[] merchandiseImages = new GameObject[content.childCount - 4];

        for (int i = 0; i < merchandiseImages.Length; i++)
        {
            merchandiseImages[i] = content.GetChild(i + 4).gameObject;
        }


        // Runs once per INCOME_MILESTONES entry and indexes merchandiseImages by i, so the scroll
        // rect must hold at least that many children past the first 4. Wares past this scene's
        // AVAILABLE_WARES_FOREACH count are shown as unavailable whatever the profit.
        for (int i = 0; i < INCOME_MILESTONES.Length; i++)
        {
            if (i < AVAILABLE_WARES_FOREACH[SceneManager.GetActiveScene().buildIndex])
            {
                // A ware unlocks once fictional profit reaches its entry in INCOME_MILESTONES.
                if (stats.GetFictionalProfit() >= INCOME_MILESTONES[i])
                {
                    SetMerchandiseUnlocked(merchandiseImages[i]);
                }
                else
                {
                    SetMerchandiseLocked(merchandiseImages[i], i);
                }
            }
            else
            {
                SetMerchandiseUnavailable(merchandiseImages[i]);
            }
        }

        // The date is hidden while a town card or the marketplace is in view; CloseTownInfo shows
        // it again.
        dateText.gameObject.SetActive(false);

        // A different town gets its prices colored against the current town. Clicking the current
        // town opens the marketplace instead, and no card opens because both card loops below also
        // require actualTown to differ.
        if (actualTown != townImg.name)
        {
            #region Coloring Prices
            Merchandise[] townGoods = null;

            //retrives the array of goods of the set town
            switch (townImg.name)
            {
                case "Town1":
                    townGoods = town1Goods;
                    break;

                case "Town2":
                    townGoods = town2Goods;
                    break;

                case "Town3":
                    townGoods = town3Goods;
                    break;

                case "Town4":
                    townGoods = town4Goods;
                    break;

                case "Town5":
                    townGoods = town5Goods;
                    break;

                case "Town6":
                    townGoods = town6Goods;
                    break;

                case "Town7":
                    townGoods = town7Goods;
                    break;

                case "Town8":
                    townGoods = town8Goods;
                    break;

                case "Town9":
                    townGoods = town9Goods;
                    break;

                case "Town10":
                    townGoods = town10Goods;
                    break;

                case "Town11":
                    townGoods = town11Goods;
                    break;

                default:
                    break;
            }

            //paints every article's price from map panel with green, red or grey, in case the prices on display are higher, lesser or equal respectively, to the actual town's ones
            for (int i = 0; i < goodsRespectively.Length; i++)
            {
                // Index i must mean the same ware in townGoods, actualTownGoods and
                // goodsRespectively. For example, a price of 12 here against 10 in the current
                // town is painted pGreen, meaning selling there would earn more.
                if (townGoods[i].GetPrice() > actualTownGoods[i].GetPrice())
                {
                    mapPanel.transform.FindChild(ShowingBanner ? townImg.name + "InfoBanner" : townImg.name + "Info").FindChild("ScrollView").FindChild("ScrollRect").FindChild(goodsRespectively[i]).FindChild("Price").GetComponent<Text>().color = pGreen;

                }
                else if (townGoods[i].GetPrice() < actualTownGoods[i].GetPrice())
                {
                    mapPanel.transform.FindChild(ShowingBanner ? townImg.name + "InfoBanner" : townImg.name + "Info").FindChild("ScrollView").FindChild("ScrollRect").FindChild(goodsRespectively[i]).FindChild("Price").GetComponent<Text>().color = pRed;

                }
                else if (townGoods[i].GetPrice() == actualTownGoods[i].GetPrice())
                {
                    mapPanel.transform.FindChild(ShowingBanner ? townImg.name + "InfoBanner" : townImg.name + "Info").FindChild("ScrollView").FindChild("ScrollRect").FindChild(goodsRespectively[i]).FindChild("Price").GetComponent<Text>().color = pGrey;

                }
            }
            #endregion Coloring Prices
        }
        else
        {
            MarketplacePanel();
        }

        // The town marker is found under the Map child by the same name; its position and the
        // current town's give the straight-line distance.
        Transform selectedTown = mapPanel.transform.FindChild("Map").transform.FindChild(townImg.name);

        if (ShowingBanner)
        {
            foreach (GameObject townPanel in townPanelsBanner)
            {
                if (townPanel.name == townImg.name + "InfoBanner" && actualTown != townImg.name)
                {
                    townPanel.SetActive(true);

                    // The town number is taken from the name's trailing digits: two digits for
                    // names longer than five characters, otherwise one. So "Town10" reads 10 and
                    // uses townNames[9], while "Town3" uses townNames[2].
                    townPanel.transform.FindChild("Text").GetComponent<Text>().text =
                    townNames[townImg.name.Length > 5 ? Convert.ToInt32(townImg.name.Substring(townImg.name.Length - 2, 2)) - 1 : Convert.ToInt32(townImg.name.Substring(townImg.name.Length - 1, 1)) - 1];

                    // travellingDistance and travelCosts are class fields, so after this call they
                    // hold the values for the last card opened.
                    travellingDistance = Vector3.Distance(selectedTown.position, actualTownTransform.position);

                    townPanel.transform.FindChild("Info4").gameObject.GetComponent<Text>().text = String.Format(STRING_TOWNPANEL_DISTANCE, Mathf.Ceil(travellingDistance));

                    // Each non-null slot in ownedMercenaries adds its wage, rounded to the nearest
                    // whole number, and counts toward the party size; empty slots are skipped.
                    travelCosts = 0;
                    int takenMercCount = 0;
                    for (int i = 0; i < ownedMercenaries.Length; i++)
                    {
                        if (ownedMercenaries[i] != null)
                        {
                            travelCosts += Mathf.RoundToInt(ownedMercenaries[i].GetWage());
                            takenMercCount++;
                        }
                    }

                    //equation for the travelling costs

                    travelCosts += (Mathf.CeilToInt(travellingDistance) * 3 * (takenMercCount + 1));

                    // Take two mercenaries paid 10.4 and 20.6 and a distance of 7.2: the wages
                    // round to 10 and 21, then 8 * 3 * (2 + 1) = 72 is added, for a total of 103.
                    // Empty slots add nothing, and the player counts as the extra party member.
                    townPanel.transform.FindChild("Info5").gameObject.GetComponent<Text>().text = String.Format(STRING_TOWNPANEL_COSTS, travelCosts);
                }
            }
        }
        else
        {
            // Mirrors the banner branch for the cards without the "Banner" suffix, so a change to
            // the cost formula must be made in both branches.
            foreach (GameObject townPanel in townPanels)
            {
                if (townPanel.name == townImg.name + "Info" && actualTown != townImg.name)
                {

                    townPanel.SetActive(true);

                    townPanel.transform.FindChild("Text").GetComponent<Text>().text =
                townNames[townImg.name.Length > 5 ? Convert.ToInt32(townImg.name.Substring(townImg.name.Length - 2, 2)) - 1 : Convert.ToInt32(townImg.name.Substring(townImg.name.Length - 1, 1)) - 1];

                    travellingDistance = Vector3.Distance(selectedTown.position, actualTownTransform.position);

                    townPanel.transform.FindChild("Info4").gameObject.GetComponent<Text>().text = String.Format(STRING_TOWNPANEL_DISTANCE, Mathf.Ceil(travellingDistance));

                    travelCosts = 0;
                    int takenMercCount = 0;
                    for (int i = 0; i < ownedMercenaries.Length; i++)
                    {
                        if (ownedMercenaries[i] != null)
                        {
                            travelCosts += Mathf.RoundToInt(ownedMercenaries[i].GetWage());
                            takenMercCount++;
                        }
                    }

                    //equation for the travelling costs

                    travelCosts += (Mathf.CeilToInt(travellingDistance) * 3 * (takenMercCount + 1));

                    townPanel.transform.FindChild("Info5").gameObject.GetComponent<Text>().text = String.Format(STRING_TOWNPANEL_COSTS, travelCosts);
                }
            }
        }
    }

    /// <summary>
    /// Closes a town card with the same fade-then-deactivate steps as the tutorials and shows the
    /// date again; of the hand hints, only the town info one is hidden.
    /// </summary>
    public void CloseTownInfo(Image townImg)
    {
        //hand tutorial
        if (SceneManager.GetActiveScene().buildIndex == 1 && townInfoHandPointer != null && travelHandPointer != null)
        {
            townInfoHandPointer.SetActive(false);
        }

        dateText.gameObject.SetActive(true);

        if (ShowingBanner)
        {
            foreach (GameObject townPanel in townPanelsBanner)
            {
                if (townPanel.name == townImg.name + "InfoBanner")
                {
                    townPanel.GetComponent<Animator>().SetTrigger("FadeOut");
                    // The card named after the clicked town in the current layout fades out and is
                    // switched off 0.6 seconds later.
                    StartCoroutine(DeactiveDelayed(0.6f, townPanel));
                }
            }
        }
        else
        {
            foreach (GameObject townPanel in townPanels)
            {
                if (townPanel.name == townImg.name + "Info")
                {
                    townPanel.GetComponent<Animator>().SetTrigger("FadeOut");
                    StartCoroutine(DeactiveDelayed(0.6f, townPanel));
                }
            }
        }

        // TownClick also starts each town's total from zero.
        travelCosts = 0;
    }

    #endregion Map methods

    #region Utilities methods

    /// <summary>
    /// Deactivates the game object after a delay in seconds
    /// </summary>
    /// <param name="delay">seconds to idle</param>
    /// <param name="obj">the game object to deactivate</param>
    IEnumerator DeactiveDelayed(float delay, GameObject obj)
    {
        // Runs as a coroutine on this component, so it stops, leaving obj active, if this
        // GameObject is deactivated or the component destroyed during the wait. WaitForSeconds
        // uses scaled time, so with a time scale of zero the wait does not finish.
        yield return new WaitForSeconds(delay);

        // obj is deactivated even if it was shown again during the wait, for example a town card
        // reopened within 0.6 seconds.
        obj.SetActive(false);
    }

    #endregion Utilities methods

}
