// The scenes' objects that the scripts cannot make themselves: what they find by tag, position, array
// or event, and what a real scene has switched off. Everything else a script looks up by name is made
// by the engine stand-in when first looked up.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The order matters: Wares leaves out the first four goods, so the arrays it returns start at
    /// Salt.
    /// </summary>
    static readonly string[] goods = { "Grain", "Coal", "Fruits", "Fishes", "Salt", "Wine", "Spices", "Medicines", "Iron", "Narcotics", "Poison", "Bronze", "Rubies", "Weapon" };

    /// <summary>
    /// Eleven positions, used in order for Town1 to Town11; their count also sets how many towns
    /// Island makes, which matches the 11 town info panels.
    /// </summary>
    static readonly Vector3[] townPositions =
    {
        new Vector3(0, 0, 0), new Vector3(3, 1, 0), new Vector3(-3, 2, 0), new Vector3(6, -1, 0), new Vector3(-6, 0, 0), new Vector3(2, -3, 0),
        new Vector3(-2, -3, 0), new Vector3(5, 3, 0), new Vector3(-5, 3, 0), new Vector3(8, 2, 0), new Vector3(-8, -2, 0)
    };

    /// <summary>
    /// Build indexes are preload 0, island1 to island5 1 to 5, menu 6 and title 7; all five islands
    /// share one builder.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("preload", 0, Preload);
        for (int i = 1; i <= 5; i++)
            Engine.RegisterScene("island" + i, i, Island);
        Engine.RegisterScene("menu", 6, Menu);
        Engine.RegisterScene("title", 7, Title);
    }

    /// <summary>The panels, popups and pages a real scene has switched off, for the player's screen.</summary>
    public static readonly HashSet<GameObject> switchedOff = new HashSet<GameObject>();

    /// <summary>
    /// Sets the object's active state and adds an inactive one to switchedOff; making the same path
    /// again as active does not take it out of the set.
    /// </summary>
    static GameObject Make(Transform parent, string path, bool active = true)
    {
        GameObject go = parent.Find(path).gameObject;
        go.SetActive(active);
        if (!active)
            switchedOff.Add(go);
        return go;
    }

    /// <summary>
    /// Numbering starts at 1: "Town{0}Info" with a count of 11 gives Town1Info to Town11Info.
    /// </summary>
    static GameObject[] MakeAll(Transform parent, string format, int count, bool active)
    {
        return Enumerable.Range(1, count).Select(i => Make(parent, string.Format(format, i), active)).ToArray();
    }

    /// <summary>
    /// Scripts added during a build wake only after the builder returns, so a field set here is
    /// already in place at Awake, and FillSerializedFields, which fills only null fields, keeps it;
    /// a wrong field name makes GetField return null, and SetValue then throws
    /// NullReferenceException.
    /// </summary>
    static void Set(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(script, value);
    }

    static void Preload()
    {
        // Every script added here is Awoken only after the whole builder has run, in the order the
        // scripts were added.
        new GameObject("Preload").AddComponent<Preload>();
        Transform managers = new GameObject("Managers").transform;
        managers.gameObject.AddComponent<DontDestroy>();
        Make(managers, "AudioManager").AddComponent<AudioSource>();
        managers.Find("AudioManager").gameObject.AddComponent<AudioManager>();
        Make(managers, "SfxManager").AddComponent<SfxManager>();
        Make(managers, "AudioSourcePoolManager").AddComponent<AudioSourcePoolManager>();
        Make(managers, "PurchaseManager").AddComponent<PurchaseManager>();
        Make(managers, "LeaderboardsManager").AddComponent<LeaderboardsManager>();
        Make(managers, "RateManager").AddComponent<RateManager>();
        Make(managers, "AdMobBanner").AddComponent<AdMobBanner>();
        Make(managers, "Reporter").AddComponent<Reporter>();
        managers.Find("Reporter").gameObject.AddComponent<ReporterGUI>();
    }

    static void Title()
    {
        Transform canvas = new GameObject("Canvas").transform;
        canvas.gameObject.AddComponent<PlayMenuManager>();
        Make(canvas, "Ribbon").AddComponent<RibbonLoad>();
        // The credits start hidden and are recorded as switched off.
        Make(canvas, "CreditsPanel", false);
    }

    static void Menu()
    {
        Transform canvas = new GameObject("Canvas").transform;
        MainMenuManager menu = canvas.gameObject.AddComponent<MainMenuManager>();
        // The five island objects are made active, and their Button components become the menu
        // script's islands array before the menu wakes.
        Set(menu, "islands", MakeAll(canvas, "Island{0}", 5, true).Select(g => g.GetComponent<Button>()).ToArray());
        Slider accidents = Make(canvas, "AccidentsSlider").GetComponent<Slider>();
        accidents.maxValue = 10;
        accidents.wholeNumbers = true;
        // Each change of the slider's value is handed to the menu's RefreshPrintedAccidentsValue.
        accidents.onValueChanged.AddListener(v => menu.RefreshPrintedAccidentsValue());
        Make(canvas, "AccidentsChosePanel", false);
        // The text child is made active before its panel is switched off, so it stays active
        // itself but is hidden through its parent.
        Make(canvas, "TutorialPanel/Text").GetComponent<Text>();
        Make(canvas, "TutorialPanel", false);
        Make(canvas, "BuyIslandPanel", false);
        Make(canvas, "Compass").AddComponent<Rotate>();
    }

    /// <summary>
    /// One builder serves all five island scenes; GameManager, Stats and GameMenu share the Canvas
    /// root.
    /// </summary>
    static void Island()
    {
        Transform canvas = new GameObject("Canvas").transform;
        GameManager gm = canvas.gameObject.AddComponent<GameManager>();
        canvas.gameObject.AddComponent<Stats>();
        canvas.gameObject.AddComponent<GameMenu>();

        Transform map = Make(canvas, "MapPanel/Map").transform;
        // Each town gets the tag Town, an Image, a Text child and a fixed position; Town2, for
        // example, sits at (3, 1, 0).
        for (int i = 0; i < townPositions.Length; i++)
        {
            GameObject town = Make(map, "Town" + (i + 1));
            town.tag = "Town";
            town.GetComponent<Image>();
            Make(town.transform, "Text").GetComponent<Text>();
            town.transform.localPosition = townPositions[i];
        }
        Transform mapPanel = canvas.Find("MapPanel");
        // The normal layout and the banner layout each get 11 hidden info panels, one for each
        // town.
        Set(gm, "townPanels", MakeAll(mapPanel, "Town{0}Info", 11, false));
        Set(gm, "townPanelsBanner", MakeAll(mapPanel, "Town{0}InfoBanner", 11, false));
        Make(canvas, "PointerHand", false);
        Make(map, "PointerHand", false);
        Make(mapPanel, "PointerHand", false);

        Transform market = Make(canvas, "MarketplacePanel", false).transform;
        Make(market, "ActualTownName").GetComponent<Text>();
        Make(market, "PointerHand", false);
        Make(market, "SellPointerHand", false);
        // Each Wares call returns 10 objects, Salt to Weapon, for GameManager's fields.
        Set(gm, "merchandises", Wares(market.Find("ScrollViewNoBanner/ScrollPanel")));
        Set(gm, "merchandisesBanner", Wares(market.Find("ScrollViewBanner/ScrollPanel")));

        Transform mercenaries = Make(canvas, "MercenariesPanel", false).transform;
        // Four hidden hire slots go into mercenariesToHire; their info panels and the party panels
        // are made but kept in no field.
        Set(gm, "mercenariesToHire", MakeAll(mercenaries, "HireNew/Mercenary{0}", 4, false));
        MakeAll(mercenaries, "HireNew/Mercenary{0}Info", 4, false);
        MakeAll(mercenaries, "Party/Merc0{0}Info", 4, false);

        Transform tavern = Make(canvas, "TavernPanel", false).transform;
        foreach (string panel in new[] { "QTCompleted", "QSCompleted", "QDCompleted", "QSMilestone", "Innkeeper" })
            Make(tavern, panel, false);

        Transform caravan = Make(canvas, "CaravanPanel", false).transform;
        MakeAll(caravan, "BuyCaravanPanel{0}", 5, false);
        Transform achievements = Make(canvas, "AchievementsPanel", false).transform;
        // Each of these six panels gets a hidden TutorialPanel whose Text child is itself active;
        // the map panel also gets a second one.
        foreach (Transform panel in new[] { mapPanel, market, mercenaries, tavern, caravan, achievements })
        {
            Make(panel, "TutorialPanel/Text").GetComponent<Text>();
            Make(panel, "TutorialPanel", false);
        }
        Make(mapPanel, "TutorialPanel2/Text").GetComponent<Text>();
        Make(mapPanel, "TutorialPanel2", false);
        Set(gm, "UIItemsSlots", ItemSlots(achievements.Find("ScrollViewRegular")));
        Set(gm, "UIItemsSlotsBanner", ItemSlots(achievements.Find("ScrollViewRegularBanner")));
        Set(gm, "itemsPanel", achievements.Find("ScrollViewRegular").gameObject);
        Set(gm, "itemsPanelBanner", achievements.Find("ScrollViewRegularBanner").gameObject);
        Set(gm, "enchantedItemsPanel", Make(achievements, "EnchantedItemsPanel", false));
        Set(gm, "enchantedItemsPanelBanner", Make(achievements, "EnchantedItemsPanelBanner", false));

        Transform travel = Make(canvas, "TravelPanel", false).transform;
        Slider progress = Make(travel, "Slider").GetComponent<Slider>();
        // The start value is set before the listener is added, so no listener sees it.
        progress.value = 1;
        progress.onValueChanged.AddListener(v => gm.OnSliderValueChanged());
        // Accident01 to Accident05 each get hidden Second and Third children, and Second gets a
        // hidden MustFight; commands can reach them as, for example, "Accident01/Second".
        foreach (GameObject accident in MakeAll(travel, "Accident0{0}", 5, false))
        {
            Make(accident.transform, "Second", false);
            Make(accident.transform, "Third", false);
            Make(accident.transform, "Second/MustFight", false);
        }

        Transform gift = Make(canvas, "DailyBonusPanel", false).transform;
        Make(gift, "Second", false);
        Make(gift, "First/Text").GetComponent<Text>();
        Make(gift, "First/Button", false);
        // Three visible chests tagged Chest; only the Images of MoneyBag and Crate are disabled,
        // so those two objects are not recorded in switchedOff.
        foreach (GameObject chest in MakeAll(gift, "First/Chest{0}", 3, true))
        {
            chest.tag = "Chest";
            chest.GetComponent<Image>();
            chest.GetComponent<Button>();
            chest.transform.Find("MoneyBag").GetComponent<Image>().enabled = false;
            chest.transform.Find("Crate").GetComponent<Image>().enabled = false;
            chest.AddComponent<ChestManager>();
        }

        // The two nested MenuAndroid objects are switched off before MenuAndroid itself, so all
        // three are recorded in switchedOff.
        foreach (string panel in new[] { "ThankYouPanel", "GoldShopPanel", "AdQuestPanel", "RatePanel", "RobbedStrangerPanel", "CreditsPanel",
                                         "SantaBonusTime", "SantaTapPanel", "TabsBanner", "MenuAndroid/GameMenuBG/NewGameWarning", "MenuAndroid/GameMenuBG/QuitD", "MenuAndroid" })
            Make(canvas, panel, false);
        Make(canvas, "ActualCaravanImage").GetComponent<Image>().sprite = Resources.Load("caravan1", typeof(Sprite)) as Sprite;
        Make(canvas, "CaravanTravelImage", false).AddComponent<CaravanPoint>();
    }

    /// <summary>
    /// Makes an Image child for all 14 goods but returns only the last 10; Grain, Coal, Fruits and
    /// Fishes exist in the panel without being in the array.
    /// </summary>
    static GameObject[] Wares(Transform scrollPanel)
    {
        foreach (string good in goods)
            Make(scrollPanel, good + "/Image");
        return goods.Skip(4).Select(good => scrollPanel.Find(good).gameObject).ToArray();
    }

    /// <summary>
    /// Ten hidden slots, Item1 to Item10, each with a hidden DiscardQuestion child.
    /// </summary>
    static GameObject[] ItemSlots(Transform scrollView)
    {
        GameObject[] slots = MakeAll(scrollView, "Item{0}", 10, false);
        foreach (GameObject slot in slots)
            Make(slot.transform, "DiscardQuestion", false);
        return slots;
    }
}
