/*
 * Drives the island-select menu through its first start, island unlocking by a found map or by a
 * store purchase, the accidents-limit slider and the Escape key. After each step the tests check
 * scene objects found by path and the PlayerPrefs keys that were written.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// An island counts as playable when the Button under Canvas/Island{n} is interactable; for
    /// island 3 that is the Button on Canvas/Island3.
    /// </summary>
    static bool Playable(int island) { return Obj("Canvas/Island" + island).GetComponent<Button>().interactable; }

    [Fact]
    public void FirstStartOpensTheMenuWithItsTipAndIslandsTwoToFiveLocked()
    {
        StartGame();
        Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(Shown("Canvas/TutorialPanel"));
        Assert.Equal("Choose an island to trade on. More islands open as your income grows.", Text("Canvas/TutorialPanel/Text"));
        for (int island = 2; island <= 5; island++)
            Assert.False(Playable(island));
        // Reloading the menu scene shows that the tip appears only on the first start, because
        // after this second load the panel is hidden.
        Engine.LoadScene("menu");
        Run(0.1f);
        Assert.False(Shown("Canvas/TutorialPanel"));
    }

    [Fact]
    public void ALockedIslandOffersItsPurchaseWhichTheStoreDeclines()
    {
        MainMenuManager menu = StartGame();
        menu.UnlockIsland(2);
        Assert.True(Shown("Canvas/BuyIslandPanel"));
        // The store declines the purchase request, so neither the UnlockedIsland2 key nor the
        // button's interactable state may change.
        menu.IAP_BuyUnlockIsland();
        Assert.False(PlayerPrefs.HasKey("UnlockedIsland2"));
        Assert.False(Playable(2));
        menu.CloseBuyIslandPanel();
        Assert.False(Shown("Canvas/BuyIslandPanel"));
    }

    [Fact]
    public void AnIslandWhoseMapWasFoundUnlocksWithItsNotice()
    {
        MainMenuManager menu = StartGame();
        // Setting this key before UnlockIsland takes the found-map branch. The island opens at
        // once with the console notice instead of the purchase panel, and an Island2 key is
        // written.
        PlayerPrefs.SetString("UnlockedIsland2", "true");
        menu.UnlockIsland(2);
        Assert.True(Playable(2));
        Assert.False(Shown("Canvas/BuyIslandPanel"));
        Assert.Equal("New island unlocked!", Text("Canvas/Console"));
        Assert.True(PlayerPrefs.HasKey("Island2"));
    }

    [Fact]
    public void AnIslandPaidForThroughTheStoreUnlocks()
    {
        MainMenuManager menu = StartGame();
        menu.UnlockIsland(3);
        // Approving the island3_unlocker product completes the purchase, and the approval also
        // leaves the ProductBoughtRemoveBanner key set.
        UnityPurchasing.Approve("island3_unlocker");
        Assert.True(Playable(3));
        Assert.True(PlayerPrefs.HasKey("ProductBoughtRemoveBanner"));
    }

    [Fact]
    public void TheAccidentsLimitIsKeptWhenItsPanelCloses()
    {
        MainMenuManager menu = StartGame();
        // ShowMaxAccidentsPanel toggles the panel. The first call opens it at the default 4, the
        // second closes it, and the third reopens it to show the stored value.
        menu.ShowMaxAccidentsPanel();
        Assert.Equal("4", Text("Canvas/AccidentsValueText"));
        // The slider value 9.6 is displayed rounded to 10, and that rounded number is what
        // MaxAccidentsChosenValue holds after the panel closes.
        Obj("Canvas/AccidentsSlider").GetComponent<Slider>().value = 9.6f;
        Assert.Equal("10", Text("Canvas/AccidentsValueText"));
        menu.ShowMaxAccidentsPanel();
        Assert.False(Shown("Canvas/AccidentsChosePanel"));
        menu.ShowMaxAccidentsPanel();
        Assert.Equal(10, PlayerPrefs.GetInt("MaxAccidentsChosenValue"));
        Assert.Equal("10", Text("Canvas/AccidentsValueText"));
    }

    [Fact]
    public void EscapeQuitsAndSaves()
    {
        StartGame();
        // One 0.02-second step is enough for Escape to request a quit and to write
        // PlayerPrefs.json into the persistent data path.
        Input.Press(KeyCode.Escape);
        Run(0.02f);
        Assert.True(Engine.quitRequested);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
    }
}
