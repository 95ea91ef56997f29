/*
 * Runs the in-game pause menu. ShowMenu opens the menu and freezes time, and Resume closes it,
 * restarts time and puts back the first step of the two-step quit. Start sets the music and sound
 * icons from PlayerPrefs, and the mute handlers then toggle AudioManager and keep each icon's
 * alpha matching its state. Starting a new game is a confirm step: NewGame only shows a question
 * panel, while NewGameConfirm erases the active island's PlayerPrefs keys and loads the "menu"
 * scene. Quit saves through GameManager and then loads the same scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    [SerializeField]
    private Transform menuAndroid, menuIOS;
    [SerializeField]
    private Button menuButton, menuButtonBanner;
    [SerializeField]
    private GameObject creditsPanel;

    /// <summary>
    /// Root of every FindChild path in this class, each of which goes through a "GameMenuBG" child.
    /// </summary>
    private Transform menu;
    private GameManager gm;
    /// <summary>
    /// Icon alpha encodes state: 0.5 means muted and 1 means audible.
    /// </summary>
    private Image musicButton;
    private Image soundButton;
    private GameObject newGameQuestionPanel;

    /// <summary>
    /// Unity runs Awake before any Start, so menu is set before Start walks its children.
    /// </summary>
    void Awake()
    {
        menu = menuAndroid;
    }

	void Start ()
    {
        // These lookups rely on the exact child names under GameMenuBG in the scene hierarchy.
        musicButton = menu.FindChild("GameMenuBG").FindChild("Music").GetComponent<Image>();
        soundButton = menu.FindChild("GameMenuBG").FindChild("Sound").GetComponent<Image>();
        newGameQuestionPanel = menu.FindChild("GameMenuBG").FindChild("NewGameWarning").gameObject;
        // GameManager must sit on this same GameObject; ShowMenu, Resume and Quit all use gm.
        gm = GetComponent<GameManager>();
        
        // GetInt returns 0 for a missing key, so on a first run both icons start fully opaque, and
        // any stored value of 1 or more counts as muted.
        if(PlayerPrefs.GetInt("musicmuted") >= 1)
        {
            musicButton.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }
        else
        {
            musicButton.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        if(PlayerPrefs.GetInt("soundmuted") >= 1)
        {
            soundButton.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }
        else
        {
            soundButton.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
	}

    public void ShowMenu()
    {
        menu.gameObject.SetActive(true);
        // A time scale of 0 stops time-scaled gameplay while the menu is open; Resume sets it back
        // to 1.
        Time.timeScale = 0;
        // The button that opened the menu turns black here and white again in Resume, so both
        // methods must test ShowingBanner the same way.
        if(gm.ShowingBanner)
        {
            menuButtonBanner.GetComponent<Image>().color = Color.black;
        }
        else
        {
            menuButton.GetComponent<Image>().color = Color.black;
        }
    }

    public void Resume()
    {
        menu.gameObject.SetActive(false);
        Time.timeScale = 1;
        // If QuitQuestion left the QuitD confirmation showing, swap it back so the menu reopens at
        // the first quit step.
        if(!menu.FindChild("GameMenuBG").FindChild("Quit").gameObject.activeSelf)
        {
            menu.FindChild("GameMenuBG").FindChild("Quit").gameObject.SetActive(true);
            menu.FindChild("GameMenuBG").FindChild("QuitD").gameObject.SetActive(false);
        }
        if (gm.ShowingBanner)
        {
            menuButtonBanner.GetComponent<Image>().color = Color.white;
        }
        else
        {
            menuButton.GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Every key ends with the active scene's build index, so only this island's save data goes; in
    /// build index 3, "Gold3" is deleted and "Gold2" is kept.
    /// </summary>
    void ClearDataOnActualIsland()
    {
        PlayerPrefs.DeleteKey("Gold" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("Cargo" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("ActualCaravanName" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("CaravanSpriteName" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("ActualTown" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("ActualTownToUser" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("CrewLimit" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("TravelSpeed" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("Season" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("MaxRumors" + SceneManager.GetActiveScene().buildIndex);

        // The QT and QS key groups are cleared the same way, with the build index suffix.
        PlayerPrefs.DeleteKey("QTTargetTown" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("QTPackage" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("QTReward" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("QSFound" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("QSTargetTown" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("QSOriginTown" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("QSPackage" + SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.DeleteKey("QSReward" + SceneManager.GetActiveScene().buildIndex);

        // Assumes there are exactly eleven towns; adding a town means extending this loop, or its
        // keys are left behind.
        for (int i = 0; i < GameManager.goodsRespectively.Length; i++)
        {
            //Town1
            PlayerPrefs.DeleteKey("Town1" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            // Keys are town, good name, Price or Stock, then build index; for a good named G in
            // scene 2 the pair is "Town1GPrice2" and "Town1GStock2".
            PlayerPrefs.DeleteKey("Town1" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            //Town2
            PlayerPrefs.DeleteKey("Town2" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Town2" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            //Town3
            PlayerPrefs.DeleteKey("Town3" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Town3" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            //Town4
            PlayerPrefs.DeleteKey("Town4" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Town4" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            //Town5
            PlayerPrefs.DeleteKey("Town5" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Town5" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            //Town6
            PlayerPrefs.DeleteKey("Town6" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Town6" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            //Town7
            PlayerPrefs.DeleteKey("Town7" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Town7" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            //Town8
            PlayerPrefs.DeleteKey("Town8" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Town8" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            //Town9
            PlayerPrefs.DeleteKey("Town9" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Town9" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            //Town10
            PlayerPrefs.DeleteKey("Town10" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Town10" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            //Town11
            PlayerPrefs.DeleteKey("Town11" + GameManager.goodsRespectively[i] + "Price" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Town11" + GameManager.goodsRespectively[i] + "Stock" + SceneManager.GetActiveScene().buildIndex);
            // These three keys have no town prefix, so there is one set per good for the whole
            // island.
            PlayerPrefs.DeleteKey("Owned" + GameManager.goodsRespectively[i] + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("PurchasePrice" + GameManager.goodsRespectively[i] + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("PurchaseStock" + GameManager.goodsRespectively[i] + SceneManager.GetActiveScene().buildIndex);
        }

        // Slot numbers 1 to 4 follow a literal "Merc0", giving "Merc01" to "Merc04", e.g.
        // "Merc01Attack3" in scene 3.
        for (int i = 0; i < 4; i++)
        {
            PlayerPrefs.DeleteKey("Merc0" + (i + 1) + "Attack" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Merc0" + (i + 1) + "Defense" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Merc0" + (i + 1) + "Travelling" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Merc0" + (i + 1) + "Name" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Merc0" + (i + 1) + "Wage" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Merc0" + (i + 1) + "Premium" + SceneManager.GetActiveScene().buildIndex);
        }

        // i + 1 runs from 1 to 10 after a literal "Item0", so the prefixes are "Item01" to
        // "Item09" and then "Item010".
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.DeleteKey("Item0" + (i + 1) + "Name" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Item0" + (i + 1) + "WhatToModify" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Item0" + (i + 1) + "Multiplier" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Item0" + (i + 1) + "ToModifyLocalized" + SceneManager.GetActiveScene().buildIndex);
            PlayerPrefs.DeleteKey("Item0" + (i + 1) + "ImageFileName" + SceneManager.GetActiveScene().buildIndex);
        }
    }

    /// <summary>
    /// Nothing is erased here; deletion waits for NewGameConfirm, and NewGameReject hides the
    /// panel.
    /// </summary>
    public void NewGame()
    {
        newGameQuestionPanel.SetActive(true);
    }

    public void NewGameConfirm()
    {
        // Clearing has to happen before the load, while GetActiveScene still returns the island.
        // Unlike Quit, this path does not call gm.SavePrefs.
        ClearDataOnActualIsland();
        SceneManager.LoadScene("menu");
    }

    public void NewGameReject()
    {
        newGameQuestionPanel.SetActive(false);
    }

    /// <summary>
    /// First step of the two-step quit: Quit is swapped for the QuitD confirmation, and Resume
    /// swaps them back.
    /// </summary>
    public void QuitQuestion()
    {
        menu.FindChild("GameMenuBG").FindChild("Quit").gameObject.SetActive(false);
        menu.FindChild("GameMenuBG").FindChild("QuitD").gameObject.SetActive(true);
    }

    public void Quit()
    {
        // State is written through GameManager before the scene changes.
        gm.SavePrefs();
        gm = null;

        SceneManager.LoadScene("menu");
    }
    /// <summary>
    /// The toggle follows AudioManager's own muted state, not the icon, and the icon alpha is then
    /// set to match.
    /// </summary>
    public void MuteMusic()
    {
        if(AudioManager.instance.IsMusicMuted())
        {
            AudioManager.instance.MuteMusic(false);
            musicButton.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        else
        {
            AudioManager.instance.MuteMusic(true);
            musicButton.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }
    }
    /// <summary>
    /// Same toggle as MuteMusic, for sound effects.
    /// </summary>
    public void MuteSound()
    {
        if (AudioManager.instance.IsSoundMuted())
        {
            AudioManager.instance.MuteSound(false);
            soundButton.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        else
        {
            AudioManager.instance.MuteSound(true);
            soundButton.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }
    }

    /// <summary>
    /// Each call flips the credits panel's active state.
    /// </summary>
    public void ShowCredits()
    {
        if (creditsPanel.activeSelf)
        {
            creditsPanel.SetActive(false);
        }
        else
        {
            creditsPanel.SetActive(true);
        }
    }

}
