/*
 * Plays single islands through their in-game menus and tutorials: pausing and resuming travel, a
 * new-game wipe limited to one island, the island-one chain of tips and hand pointers, the tip on
 * each panel, a retired seasonal bonus, sea travel, and the managers that persist across scene
 * loads. PlayerPrefs keys end with the island number, so island 1's gold is Gold1 and island 2's
 * is Gold2. That suffix is how these tests tell which island's data was kept or removed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void ThePauseMenuStopsTheCaravanUntilResumed()
    {
        PlayerPrefs.SetInt("MaxAccidentsChosenValue", 0);
        GameManager gm = StartIsland();
        GameMenu menu = Script<GameMenu>();
        gm.TownClick(Town("Town2"));
        gm.TravelTo("Town2");
        // Half a second of travel puts the caravan mid-route, so a paused frame can be told apart
        // from a moving one by its x position.
        Run(0.5f);
        menu.ShowMenu();
        Assert.True(Shown("Canvas/MenuAndroid"));
        // The menu button turns black while the pause menu is open and goes back to white after
        // Resume.
        Assert.Equal(Color.black, Obj("Canvas/MenuButton").GetComponent<Image>().color);
        Vector3 at = Caravan();
        // A full second with the menu open must leave the caravan's x unchanged, while the same
        // second after Resume moves it.
        Run(1);
        Assert.Equal(at.x, Caravan().x);
        menu.ShowCredits();
        Assert.True(Shown("Canvas/CreditsPanel"));
        menu.MuteSound();
        // Muting dims the sound icon to half alpha rather than hiding it.
        Assert.Equal(0.5f, Obj("GameMenuBG/Sound").GetComponent<Image>().color.a);
        menu.Resume();
        Run(1);
        Assert.NotEqual(at.x, Caravan().x);
        Assert.False(Shown("Canvas/MenuAndroid"));
        Assert.Equal(Color.white, Obj("Canvas/MenuButton").GetComponent<Image>().color);
    }

    [Fact]
    public void ANewGameWipesOnlyThisIslandAndQuitSavesIt()
    {
        // Island 2 is started and saved first, so the later wipe of island 1 can be checked to
        // leave Gold2 and Town11WeaponStock2 in place.
        StartIsland(2);
        Script<GameManager>().SavePrefs();
        StartIsland(1);
        GameMenu menu = Script<GameMenu>();
        menu.ShowMenu();
        menu.NewGame();
        Assert.True(Shown("GameMenuBG/NewGameWarning"));
        // Rejecting the warning only closes it; nothing is cleared until NewGameConfirm.
        menu.NewGameReject();
        Assert.False(Shown("GameMenuBG/NewGameWarning"));
        menu.QuitQuestion();
        // QuitQuestion shows QuitD in place of Quit. Quit then returns to the menu scene with the
        // time scale back at 1, and island 1's gold, mercenary and item keys saved.
        Assert.True(Shown("GameMenuBG/QuitD") && !Shown("GameMenuBG/Quit"));
        menu.Quit();
        Run(0.1f);
        Assert.NotNull(Script<MainMenuManager>());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(PlayerPrefs.HasKey("Gold1") && PlayerPrefs.HasKey("Merc04Name1") && PlayerPrefs.HasKey("Item010Name1"));
        Script<MainMenuManager>().LoadIsland(1);
        Run(0.1f);
        menu = Script<GameMenu>();
        // Confirming a new game also returns to the menu, and it removes island 1's keys,
        // including its mercenary and item slots.
        menu.NewGame();
        menu.NewGameConfirm();
        Run(0.1f);
        Assert.NotNull(Script<MainMenuManager>());
        Assert.False(PlayerPrefs.HasKey("Gold1") || PlayerPrefs.HasKey("Town11WeaponStock1") || PlayerPrefs.HasKey("Merc04Name1") || PlayerPrefs.HasKey("Item010Name1"));
        Assert.True(PlayerPrefs.HasKey("Gold2") && PlayerPrefs.HasKey("Town11WeaponStock2"));
    }

    [Fact]
    public void OnIslandOneTheTipsAndHandPointersLeadFromMarketToTravel()
    {
        PlayerPrefs.SetInt("MaxAccidentsChosenValue", 0);
        GameManager gm = StartIsland();
        // Moving to the second map tip fires FadeOut on the first tip, and 0.7 seconds later that
        // panel is hidden. Each later tip close is followed by the same 0.7-second run before its
        // panel is checked.
        gm.NextMapTutorial();
        Assert.Equal("FadeOut", Obj("MapPanel/TutorialPanel").GetComponent<Animator>().lastTrigger);
        Assert.Equal("Travel between towns, buy goods where they are cheap and sell them where they are dear.", Text("TutorialPanel2/Text"));
        Run(0.7f);
        Assert.False(Shown("MapPanel/TutorialPanel"));
        gm.CloseMapTutorial();
        Run(0.7f);
        Assert.False(Shown("MapPanel/TutorialPanel2"));
        // The pointer hand moves step by step: on the canvas, inside the marketplace once it
        // opens, back on the canvas after a buy, then onto the map, then to the town info after
        // Town2 is picked, and finally to the sell pointer after arrival.
        Assert.True(Shown("Canvas/PointerHand"));
        gm.MarketplacePanel();
        Assert.True(Shown("MarketplacePanel/PointerHand") && !Shown("Canvas/PointerHand"));
        gm.MarketplaceTutorial();
        Assert.Equal("Buy and sell goods here. Prices change as you trade.", Text("MarketplacePanel/TutorialPanel/Text"));
        gm.CloseMarketplaceTutorial();
        Run(0.7f);
        Assert.False(Shown("MarketplacePanel/TutorialPanel"));
        gm.BuyMax(0);
        Assert.True(Shown("Canvas/PointerHand"));
        gm.MarketplacePanel();
        Assert.True(Shown("Map/PointerHand"));
        gm.TownClick(Town("Town2"));
        Assert.True(Shown("MapPanel/PointerHand") && !Shown("Map/PointerHand"));
        Travel("Town2");
        Assert.True(Shown("Canvas/PointerHand"));
        gm.MarketplacePanel();
        Assert.True(Shown("MarketplacePanel/SellPointerHand"));
        gm.SellAll(0);
        // Selling after the guided trip finishes the tutorial. The congratulation notice appears,
        // the sell pointer can no longer be found a moment later, and the MarketplaceTutorial key
        // records that the tutorial is done.
        Assert.Equal("Well done! Buy cheap, sell dear, and your caravan will grow.", Notice());
        Run(0.1f);
        Assert.Null(Obj("MarketplacePanel/SellPointerHand"));
        Assert.True(PlayerPrefs.HasKey("MarketplaceTutorial"));
    }

    [Fact]
    public void EachPanelHasItsTip()
    {
        GameManager gm = StartIsland();
        gm.TavernPanel();
        gm.TavernTutorial();
        Assert.Equal("Hear rumours and take quests from the innkeeper.", Text("TavernPanel/TutorialPanel/Text"));
        gm.CloseTavernTutorial();
        gm.CaravanPanel();
        gm.CaravanTutorial();
        Assert.Equal("Buy a bigger caravan for more cargo and more mercenaries.", Text("CaravanPanel/TutorialPanel/Text"));
        gm.MercenariesPanel();
        gm.MercenariesTutorial();
        Assert.Equal("Hire mercenaries to guard your caravan on the roads.", Text("MercenariesPanel/TutorialPanel/Text"));
        gm.AchievementsPanel();
        gm.AchievementsTutorial();
        gm.CloseAchievementsTutorial();
        Run(0.7f);
        Assert.False(Shown("AchievementsPanel/TutorialPanel"));
        // The caravan tip was never closed, so it must still be active in itself even if its panel
        // is no longer shown.
        Assert.True(Shown("CaravanPanel/TutorialPanel") || Obj("CaravanPanel/TutorialPanel").activeSelf);
    }

    [Fact]
    public void TheSeasonalSantaBonusHasEnded()
    {
        GameManager gm = StartIsland();
        // The seasonal bonus can still be called but only answers with a notice, and its hat is
        // hidden.
        Assert.False(Shown("Canvas/SantaHat"));
        gm.ReceiveSantaBonus();
        Assert.Equal("Santa's bonus is not available.", Notice());
    }

    [Fact]
    public void OverWaterTheCaravanIsAShipAndMeetsNoAccidents()
    {
        PlayerPrefs.SetInt("MaxAccidentsChosenValue", 10);
        GameManager gm = StartIsland();
        gm.TownClick(Town("Town10"));
        gm.TravelTo("Town10");
        // Entering water is simulated by sending the trigger message directly, which swaps the
        // caravan sprite to Ship; the exit message swaps it back to Cross.
        Obj("Canvas/CaravanTravelImage").SendMessage("OnTriggerEnter2D", null);
        Assert.Equal("Ship", Obj("Canvas/CaravanTravelImage").GetComponent<Image>().sprite.name);
        // Even with the accident limit at 10, thirty seconds end the voyage without any of the
        // five accident panels becoming active.
        Run(30);
        Assert.False(Shown("Canvas/TravelPanel"));
        Assert.DoesNotContain(Enumerable.Range(1, 5), n => Obj("Accident0" + n).activeSelf);
        Obj("Canvas/CaravanTravelImage").SendMessage("OnTriggerExit2D", null);
        Assert.Equal("Cross", Obj("Canvas/CaravanTravelImage").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheManagersLiveThroughEveryLoadOnceAndTheLogViewerShowsTheGamesLog()
    {
        StartIsland();
        Engine.LoadScene("title");
        Engine.LoadScene("menu");
        Run(0.1f);
        // After the island, title and menu loads there is exactly one Managers object, so any
        // copies made by reloads must not survive.
        Assert.Single(Engine.AllObjects(), g => g.name == "Managers");
        Assert.NotNull(Script<AudioManager>());
        Assert.NotNull(Script<PurchaseManager>());
        Assert.Contains("[log] First Login", Printed);
        Assert.Contains("[log] Actual: Town1", Printed);
        // The compass turns 100 degrees per second of game time, compared to one decimal place.
        Vector3 angle = Obj("Canvas/Compass").transform.eulerAngles;
        Run(1);
        Assert.Equal(angle.y + 100, Obj("Canvas/Compass").transform.eulerAngles.y, 1);
        AudioSourcePoolManager pool = AudioSourcePoolManager.Instance;
        // Loading preload again must keep the same audio pool instance and leave every listed
        // singleton set.
        Engine.LoadScene("preload");
        Run(1);
        Assert.Single(Engine.AllObjects(), g => g.name == "Managers");
        Assert.Same(pool, AudioSourcePoolManager.Instance);
        Assert.True(SfxManager.Instance != null && LeaderboardsManager.instance != null && AudioManager.instance != null);
    }
}
