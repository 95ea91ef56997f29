/*
 * Drives the scene's Unity lifecycle for the partial GameManager class. Start picks a language
 * from the device setting and builds localized string tables. It then restores saved progress from
 * PlayerPrefs keys tied to the scene's build index and decides whether the banner layout is used.
 * After that it sets up panels, towns, prices, mercenaries and quests, and sets gameInitialized
 * last. Update advances the ad timer, moves the caravan marker and travel bar during a journey,
 * and slides the console and tab bars toward fixed heights. OnApplicationPause saves only once
 * Start has finished, and OnDestroy removes the language handler that Start added.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SmartLocalization;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Assets.SimpleAndroidNotifications;

public partial class GameManager : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Subscribed before the ChangeLanguage call below, so that first switch already reaches
        // SetupLocalizedText; OnDestroy removes this same handler.
        languageManager.OnChangeLanguage += SetupLocalizedText;

		// Only English, Polish and German get their own codes. Any other system language falls
		// back to English with a British date culture, so systemLanguage and dateSystemLanguage
		// always come as a matched pair.
		string systemLanguage = "en";
        dateSystemLanguage = "en-GB";
		switch (Application.systemLanguage) {
		case SystemLanguage.English:
			systemLanguage = "en";
            dateSystemLanguage = "en-GB";
			break;

		case SystemLanguage.Polish:
			systemLanguage = "pl";
            dateSystemLanguage = "pl-PL";
			break;

		case SystemLanguage.German:
			systemLanguage = "de";
            dateSystemLanguage = "de-DE";
			break;

		default:
			systemLanguage = "en";
            dateSystemLanguage = "en-GB";
			break;
		}
        
		// The string arrays below are built after this call, so they take the values the STRING_
		// members hold once the language has been applied.
		languageManager.ChangeLanguage (systemLanguage);
        
		// There are WARES_FOREACH entries, which must match the fourteen names listed, or the
		// array initializer fails to compile.
		goodsRespectivelyToUser = new string[WARES_FOREACH] {
			STRING_GOODS_GRAIN, STRING_GOODS_COAL, STRING_GOODS_FRUITS, STRING_GOODS_FISHES, STRING_GOODS_SALT, 
			STRING_GOODS_WINE, STRING_GOODS_SPICES, STRING_GOODS_MEDICINES, STRING_GOODS_IRON, STRING_GOODS_NARCOTICS, 
			STRING_GOODS_POISON, STRING_GOODS_BRONZE, STRING_GOODS_RUBIES, STRING_GOODS_WEAPON
		};

		lost = new string[5] {STRING_LOST1, STRING_LOST2, STRING_LOST3, STRING_LOST4, STRING_LOST5};

		itemNames = new string[6] {
			STRING_ITEM_NAME1, STRING_ITEM_NAME2, STRING_ITEM_NAME3, STRING_ITEM_NAME4, STRING_ITEM_NAME5, STRING_ITEM_NAME6
		};

		whatToModifyLocalized = new string[4] {STRING_TOMODIFY_CARAVANSPEED, STRING_TOMODIFY_PARTYATTACK, 
			STRING_TOMODIFY_PARTYDEFENSE, STRING_TOMODIFY_CHANCETOFLEE};

        // Saves are kept per scene: the key is "Gold" plus the build index, so the scene with
        // build index 2 checks "Gold2". Without that key the scene starts fresh, and the block
        // further down seeds its caravan name and statistics.
        if(PlayerPrefs.HasKey("Gold" + SceneManager.GetActiveScene().buildIndex)) {
            LoadPrefs();
        }
        

        // The remove-banner purchase is recorded only by the presence of this key. Without it, a
        // loaded banner switches the UI into its banner layout; otherwise the banner is hidden and
        // a coroutine tries to load it again later.
        if (!PlayerPrefs.HasKey ("ProductBoughtRemoveBanner")) {
            if (AdMobBanner.instance.bannerLoaded) {
                ShowingBanner = true;
                this.TurnBannerUIOnOff ();
            } else {
                ShowingBanner = false;
				AdMobBanner.instance.HideBanner ();
				StartCoroutine (this.LoadBannerAfterReconnect ());
            }
        } else {
            ShowingBanner = false;
        }

        // Tutorial hand pointers exist only in the scene with build index 1. In every other scene
        // these fields are nulled.
        if(SceneManager.GetActiveScene().buildIndex == 1) {
            mapHandPointer = mapPanel.transform.parent.FindChild("PointerHand").gameObject;
            buyHandPointer = marketplacePanel.transform.FindChild("PointerHand").gameObject;
            sellHandPointer = marketplacePanel.transform.FindChild("SellPointerHand").gameObject;
            travelHandPointer = mapPanel.transform.FindChild("Map").FindChild("PointerHand").gameObject;
            townInfoHandPointer = mapPanel.transform.FindChild("PointerHand").gameObject;
        }
        else {
            mapHandPointer = null;
            buyHandPointer = null;
            travelHandPointer = null;
            sellHandPointer = null;
            townInfoHandPointer = null;
        }

        // A stored MapTutorial key means the tutorial was already completed, so its pointers are
        // removed.
        if (SceneManager.GetActiveScene().buildIndex == 1 && PlayerPrefs.HasKey("MapTutorial")) {
            DestroyHandPointers();
        }
        
        // Checks scene 1's gold key specifically, whichever scene is open, so the tutorial runs
        // only while the first scene has never been saved.
        if(!PlayerPrefs.HasKey("Gold1"))
            MapTutorial();

        // Fresh scene: global statistics are zeroed when no OverallProfit key exists. Otherwise
        // they are carried over from the totals in PlayerPrefs, which are shared by all scenes.
        if(!PlayerPrefs.HasKey("Gold" + SceneManager.GetActiveScene().buildIndex)) {
            actualCaravanName.text = STRING_CARAVAN_NAME1;

            if (!PlayerPrefs.HasKey ("OverallProfit")) {
                stats.SetOverallProfit (0, true);
                stats.SetFictionalProfit (0);
                stats.SetTravels (0);
                stats.SetQuestsDone (0);
                stats.SetFightsWon (0);
                stats.SetFightsLost (0);
            } else {
                stats.SetOverallProfit (PlayerPrefs.GetInt ("OverallProfit"), true);
                stats.SetFictionalProfit (PlayerPrefs.GetInt ("FictionalProfit"));
                stats.SetTravels (PlayerPrefs.GetInt ("OverallTravels"));
                stats.SetQuestsDone (PlayerPrefs.GetInt ("OverallQuests"));
                stats.SetFightsWon (PlayerPrefs.GetInt ("OverallFightsWon"));
                stats.SetFightsLost (PlayerPrefs.GetInt ("OverallFightsLost"));
            }
        }
        
        // For scenes past the first, NEW_ISLAND_INCOME_MILESTONES is indexed by build index minus
        // 2, so scene 2 uses element 0. Fictional profit at or below the milestone is raised to
        // overall profit if that is higher, else to the milestone itself. Example: milestone 1000
        // and fictional 500, with overall 1200, gives 1200; with overall 800 it gives 1000.
        if(SceneManager.GetActiveScene().buildIndex > 1) {
            if(stats.GetFictionalProfit() <= NEW_ISLAND_INCOME_MILESTONES[SceneManager.GetActiveScene().buildIndex - 2]) {
                if(stats.GetOverallProfit() > NEW_ISLAND_INCOME_MILESTONES[SceneManager.GetActiveScene().buildIndex - 2]) {
                    stats.SetFictionalProfit(stats.GetOverallProfit());
                }
                else {
                    stats.SetFictionalProfit(NEW_ISLAND_INCOME_MILESTONES[SceneManager.GetActiveScene().buildIndex - 2]);
                }
            }
        }
        
        // The caravan tier is the last character of the current sprite's name, so a name ending in
        // 3 selects tier 3. Convert.ToInt32 throws if that character is not a digit, and tiers
        // outside 1 to 5 leave the name text unchanged.
        caravanNumber = Convert.ToInt32(actualCaravanImage.sprite.name.Substring(actualCaravanImage.sprite.name.Length - 1, 1));
        switch(caravanNumber) {
            case 1:
                actualCaravanName.text = STRING_CARAVAN_NAME1;
                break;

            case 2:
                actualCaravanName.text = STRING_CARAVAN_NAME2;
                break;

            case 3:
                actualCaravanName.text = STRING_CARAVAN_NAME3;
                break;

            case 4:
                actualCaravanName.text = STRING_CARAVAN_NAME4;
                break;

            case 5:
                actualCaravanName.text = STRING_CARAVAN_NAME5;
                break;
        }
		SwitchOffCaravanButtons ();

        #region Restoring bought products (needs loaded assets)
        PurchaseManager.CheckBoughtProducts();
        #endregion

        AudioManager.instance.PlayMusic();

        // Marks this island as visited, under a key such as "Island3" for build index 3.
        PlayerPrefs.SetString("Island" + SceneManager.GetActiveScene().buildIndex, "true");

        questAd = false;

        // Every panel except mapPanel is deactivated and map is open on start
        achievementsPanel.SetActive(false);
        caravanPanel.SetActive(false);
        marketplacePanel.SetActive(false);
        mercenariesPanel.SetActive(false);
        tavernPanel.SetActive(false);
        mapPanel.SetActive(true);
        activePanel = mapPanel; // mapPanel != null now, so map icon won't be deactivated after scrolling

        activeButton = null;


        robbedStranger = false;
        helpedStranger = false;
        
        // Towns are collected by tag, and the name list is chosen by build index; scenes 1 to 5
        // each have their own array.
        townsGameObjects = GameObject.FindGameObjectsWithTag("Town");
        switch(SceneManager.GetActiveScene().buildIndex) {
            case 1:
                townNames = scene1TownNames;
                break;

            case 2:
                townNames = scene2TownNames;
                break;

            case 3:
                townNames = scene3TownNames;
                break;

            case 4:
                townNames = scene4TownNames;
                break;

            case 5:
                townNames = scene5TownNames;
                break;

            default:
                for(int i = 0; i < TOWNS_NUMBER; ++i) {
                    townNames[i] = "Debug: add array with town names";
                }
                break;
        }

        thankyouScreen = GameObject.Find("Canvas").transform.FindChild("ThankYouPanel").gameObject;
        // The caravan marker starts on the current town, which Update also uses as the travel
        // target.
        caravanTravelImage.transform.position = actualTownTransform.position;

        mapScrollRect = mapPanel.GetComponent<ScrollRect>();

        #region Saving and Initializing
        // Items runs before the price and ownership refreshes, and mercenaries are generated
        // before RefreshMercenaries displays them.
        Items();
        RefreshMarketplacePrices();
        RefreshOwned();
        GenerateRandomMercenaries();
        RefreshGold ();
        RefreshCargo ();
        RefreshOwned ();
        RefreshDate ();
        RefreshMercenaries ();
        RefreshActiveQuests ();
        RefreshOwnedItems ();
        RefreshEnchantedItemsPresentation ();
        #endregion

        Text textActualTown = actualTownTransform.gameObject.GetComponentInChildren<Text>();
        textActualTown.fontSize = 16;
        textActualTown.color = Color.black;

        // The current town's label and icon are restyled to mark it as active; the sprite is
        // loaded by name from a Resources folder.
        actualTownTransform.gameObject.GetComponent<Image>().sprite = Resources.Load("activeTown", typeof(Sprite)) as Sprite;

        // Clears every accident flag, so the scene starts with none set.
        for(int i = 0; i < accidentFlags.Length; i++) {
            accidentFlags[i] = false;
        }

        Transform infoBlock = caravanPanel.transform.FindChild("CaravanTypePanel").FindChild("CaravanInfo");

        // The crew and cargo limits shown in the caravan info follow the tier, with cargo 30, 50,
        // 100, 200 and 350 for tiers 1 to 5.
        if(caravanNumber == 1) {
            infoBlock.FindChild("CrewLimit").GetComponent<Text>().text = STRING_CARAVAN_CREWLIMIT1;
            infoBlock.FindChild("CargoLimit").GetComponent<Text>().text = "30";
        }
        else if(caravanNumber == 2) {
            infoBlock.FindChild("CrewLimit").GetComponent<Text>().text = STRING_CARAVAN_CREWLIMIT2;
            infoBlock.FindChild("CargoLimit").GetComponent<Text>().text = "50";
        }
        else if(caravanNumber == 3) {
            infoBlock.FindChild("CrewLimit").GetComponent<Text>().text = STRING_CARAVAN_CREWLIMIT3;
            infoBlock.FindChild("CargoLimit").GetComponent<Text>().text = "100";
        }
        else if(caravanNumber == 4) {
            infoBlock.FindChild("CrewLimit").GetComponent<Text>().text = STRING_CARAVAN_CREWLIMIT4;
            infoBlock.FindChild("CargoLimit").GetComponent<Text>().text = "200";
        }
        else if(caravanNumber == 5) {
            infoBlock.FindChild("CrewLimit").GetComponent<Text>().text = STRING_CARAVAN_CREWLIMIT5;
            infoBlock.FindChild("CargoLimit").GetComponent<Text>().text = "350";
        }

        // Four merchandise slots count as unlocked from the start, and each further slot whose
        // Image child is active adds one. The slot array that is checked depends on the banner
        // layout chosen above, because each layout has its own array of slot objects.
        SetMerchandisesStatus();
        this.unlockedMerchandises = 4;
        if (ShowingBanner) {
            for (int i = 0; i < merchandisesBanner.Length; i++) {
                if (merchandisesBanner [i].transform.FindChild ("Image").gameObject.activeSelf) {
                    unlockedMerchandises++;
                }
            }
        } else {
            for (int i = 0; i < merchandises.Length; i++) {
                if (merchandises [i].transform.FindChild ("Image").gameObject.activeSelf) {
                    unlockedMerchandises++;
                }
            }
        }

        GenerateRandomQuests();

        // Defaults to 4 when no choice has been stored.
        if(PlayerPrefs.HasKey("MaxAccidentsChosenValue"))
            maxAccidentsChosenValue = PlayerPrefs.GetInt("MaxAccidentsChosenValue");
        else
            maxAccidentsChosenValue = 4;

        StartCoroutine(CheckInternetConnection());

        gameInitialized = true;

        // A missing LastDayOfYearRecorded key reads as 0, which never equals a day of the year. So
        // with a scene 1 save present, the gift panel shows until a day number is stored that
        // matches today.
        if(PlayerPrefs.GetInt("LastDayOfYearRecorded") != DateTime.Today.DayOfYear && PlayerPrefs.HasKey("Gold1")) {
            ShowDailyGiftPanel();
        }

        // Scrolls the map so the current town sits near the centre, by moving the map opposite to
        // the town's local position. X is clamped to plus or minus 560; for example, a town at x =
        // 700 gives xPos = -700, which is clamped to -560.
        RequestNotification();
        RectTransform mapImageRT = mapPanel.transform.FindChild("Map").GetComponent<RectTransform>();
        float xPos = -actualTownTransform.GetComponent<RectTransform>().localPosition.x;
        if(xPos < -560.0f) {
            xPos = -560.0f;
        }
        if(xPos > 560.0f) {
            xPos = 560.0f;
        }

        float yPos = -actualTownTransform.GetComponent<RectTransform>().localPosition.y;
        if(yPos < -100.0f) {
            yPos = -95.0f;
        }
        if(yPos > 100.0f) {
            yPos = 100.0f;
        }
        mapImageRT.localPosition = new Vector3(xPos, yPos, 0.0f);

        // The hat decoration is hidden once the current time passes the fixed end date.
        DateTime endDate = new DateTime(2017, 1,10);
        if(DateTime.Now > endDate) {
            santaHat.gameObject.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update () {
        // Frame time accumulates here. Once a rewarded video is ready and 300 seconds have passed,
        // ShowRewardedAdQuest is called on every frame where both conditions still hold.
        timeSinceLastAd += Time.deltaTime;
        
        if(Advertisement.IsReady("rewardedVideo") && timeSinceLastAd >= 300f) {
            ShowRewardedAdQuest();
        }

        // Travel advances only while the panel is open and neither the Accident03 nor the
        // Accident05 overlay is showing, so the caravan pauses during those events.
        if(travelPanel.activeSelf && !travelPanel.transform.FindChild("Accident03").gameObject.activeSelf && !travelPanel.transform.FindChild("Accident05").gameObject.activeSelf) {
            Slider travelbar = travelPanel.GetComponentInChildren<Slider>();
            // The bar shows the fraction of the trip still left: remaining distance divided by
            // travellingDistance. Example: 2 units left of 8 gives 0.25, and the value falls
            // toward 0 on arrival.
            travelbar.value = Vector3.Distance(caravanTravelImage.transform.position, actualTownTransform.position) / travellingDistance ;

            // The move uses the value of `to` from before this frame's reset to the current town.
            caravanTravelImage.transform.position = Vector3.MoveTowards(caravanTravelImage.transform.position, to, Time.deltaTime*travelSpeed);
            to = actualTownTransform.position;
            // Once less than 0.5% of the journey remains, the trip counts as finished.
            if(travelbar.value <= 0.005) {
                DoneTravelling();
            }
        }

        // The console slides at 2 units per second toward its shown height while an achievement
        // notification is flagged, and back to its hidden height otherwise.
        if(showAchNotification) {
            Vector3 currentPos = console.transform.position;
            console.transform.position = Vector3.MoveTowards(currentPos, new Vector3(currentPos.x, 4.376241f, currentPos.z), Time.deltaTime * 2f);
        }
        else {
            Vector3 currentPos = console.transform.position;
            console.transform.position = Vector3.MoveTowards(currentPos, new Vector3(currentPos.x, 5.6f, currentPos.z), Time.deltaTime * 2f);
        }

        // The tab bar sinks lower while travelling and returns to its resting height otherwise.
        // Only the bar that matches the banner layout is moved, and the two layouts rest at
        // different heights.
        if(travelPanel.activeSelf) {
            if (ShowingBanner) {
                Vector3 currentPos = tabsBanner.position;
                tabsBanner.position = Vector3.MoveTowards(currentPos, new Vector3(currentPos.x, -5.688191f, currentPos.z), Time.deltaTime * 4f);
            }
            else {
                Vector3 currentPos = tabsNoBanner.position;
                tabsNoBanner.position = Vector3.MoveTowards(currentPos, new Vector3(currentPos.x, -5.688191f, currentPos.z), Time.deltaTime * 3.5f);
            }
        }
        else {
            if (ShowingBanner) {
                Vector3 currentPos = tabsBanner.position;
                tabsBanner.position = Vector3.MoveTowards(currentPos, new Vector3(currentPos.x, -3.75196f, currentPos.z), Time.deltaTime * 4f);
            }
            else {
                Vector3 currentPos = tabsNoBanner.position;
                tabsNoBanner.position = Vector3.MoveTowards(currentPos, new Vector3(currentPos.x, -4.375f, currentPos.z), Time.deltaTime * 3.5f);
            }
        }
    }

    void OnDestroy() {
        languageManager.OnChangeLanguage -= SetupLocalizedText;
    }
    
    /// <summary>
    /// Saves only when the app pauses, not when it resumes, and only after Start has finished, so a
    /// pause during loading never writes partly initialized state.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if(pauseStatus && gameInitialized) {
            SavePrefs();
        }
    }

    /// <summary>
    /// Cancels pending notifications before scheduling a new one 24 hours ahead, so each Start
    /// replaces the reminder rather than adding another.
    /// </summary>
    private void RequestNotification() {
        NotificationManager.CancelAll();
        NotificationManager.SendWithAppIcon(TimeSpan.FromHours(24), STRING_NOTIF_TITLE, STRING_NOTIF_BODY, new Color(0, 0.6f, 1), NotificationIcon.Bell);
    }
}
