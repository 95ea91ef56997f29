/*
 * Runs the main menu scene. On Start it plays menu music, picks a language from the system
 * language, randomizes five path sliders, reads which islands are open from PlayerPrefs, updates
 * their buttons and shows a tutorial on first run only. Update slides a notification console
 * between two heights and quits on Escape, while FixedUpdate moves each slider back and forth and
 * flips its handle image at the ends. Unlocking an island needs an "UnlockedIsland"+n key; without
 * it the buy panel opens. IAP_BuyUnlockIsland picks the purchase from islandClicked, and the
 * answer methods set the key and call UnlockIsland again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager: MonoBehaviour {
	private const int ISLANDS_COUNT = 5;
	/// <summary>
	/// Index i stands for island i+1 and is true when PlayerPrefs has the key "Island"+(i+1).
	/// </summary>
	private Boolean[] islandsTriggers = new Boolean[ISLANDS_COUNT];
	/// <summary>
	/// Each pathNforward says whether its slider is rising; showNotification chooses the console's
	/// target height in Update.
	/// </summary>
	private Boolean path1forward, path2forward, path3forward, path4forward, path5forward, showNotification;
	[SerializeField] private Button[] islands;
	/// <summary>
	/// Island number last passed to UnlockIsland; IAP_BuyUnlockIsland reads it to choose a
	/// purchase, and the 0 set in Start makes that call do nothing.
	/// </summary>
	private int islandClicked;
	[SerializeField] private GameObject console;
	[SerializeField] private GameObject tutorialPanel;
	[SerializeField] private Slider path1, path2, path3, path4, path5;
	[SerializeField] private Image path1Img, path2Img, path3Img, path4Img, path5Img;
	[SerializeField] private GameObject buyIslandPanel;
	[SerializeField] private Slider accidentsSlider;
	[SerializeField] private Text accidentsValueText;
	[SerializeField] private GameObject accidentsChosePanel;
	[SerializeField] private GameObject fingerPointer;
	// LOCALIZATION
	private LanguageManager languageManager;
	private string STRING_TUTORIAL_MAINMENU;
	private string STRING_NOTIFICATION_ISLANDUNLOCKED;

	private void OnLevelWasLoaded() {
		// Resets timeScale to 1 so the menu's time-based movement runs even if timeScale was left
		// at another value.
		Time.timeScale = 1.0f;
	}

	private void Awake() {
		
		languageManager = LanguageManager.Instance;
	}

	private void Start() {
		AudioManager.instance.PlayMenuMusic();

		islandClicked = 0;

		// Subscribed before ChangeLanguage so a language change raised there can fill the
		// localized strings that the tutorial text reads below.
		languageManager.OnChangeLanguage += SetupLocalizedText;

		// Only English, Polish and German map to their own codes; any other system language falls
		// back to "en".
		var localization = "en";
		switch (Application.systemLanguage) {
		case SystemLanguage.English:
			localization = "en";
			break;
		case SystemLanguage.Polish:
			localization = "pl";
			break;
		case SystemLanguage.German:
			localization = "de";
			break;
		default:
			localization = "en";
			break;
		}
		languageManager.ChangeLanguage(localization);

		// Start values lie inside 0.03–0.97, so each slider begins clear of the 0.02/0.98 turn
		// points checked in FixedUpdate.
		path1.value = UnityEngine.Random.Range(0.03f, 0.97f);
		path2.value = UnityEngine.Random.Range(0.03f, 0.97f);
		path3.value = UnityEngine.Random.Range(0.03f, 0.97f);
		path4.value = UnityEngine.Random.Range(0.03f, 0.97f);
		path5.value = UnityEngine.Random.Range(0.03f, 0.97f);

		for (var i = 0; i < islandsTriggers.Length; ++i)
		{
			if(PlayerPrefs.HasKey("Island"+(i+1))) {
				islandsTriggers[i] = true;
			} else {
				islandsTriggers[i] = false;
			}
			
			// Runs on every loop pass; the buttons end up matching the state after the last pass,
			// when all entries are filled.
			SetIslandsLocked();
		}

		// The key is written on first run so the tutorial shows once; later runs destroy the
		// finger pointer instead.
		if (!PlayerPrefs.HasKey("MainMenuTutorial")) {
			PlayerPrefs.SetString("MainMenuTutorial", "true");
			tutorialPanel.transform.FindChild("Text").GetComponent<Text>().text = STRING_TUTORIAL_MAINMENU;
			tutorialPanel.SetActive(true);
		} else {
			Destroy(fingerPointer.gameObject);
		}	

		path1forward = path2forward = path3forward = path4forward = path5forward = true;
		PurchaseManager.CheckBoughtIslands();
	}
	
	private void Update() {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		if (showNotification) {
			Vector3 tempPosition = console.transform.position;
			// The console moves at 2 units per second toward y 4.376241 while a notification is
			// shown and back to y 5.6 otherwise; x and z stay put.
			console.transform.position = Vector3.MoveTowards(tempPosition, new Vector3(tempPosition.x, 4.376241f, tempPosition.z), Time.deltaTime * 2f);
		} else {
			Vector3 tempPosition = console.transform.position;
			console.transform.position = Vector3.MoveTowards(tempPosition, new Vector3(tempPosition.x, 5.6f, tempPosition.z), Time.deltaTime * 2f);
		}
	}

	private void FixedUpdate() {
		// The bounds check runs before the move, so a slider that reached 0.98 or 0.02 on the last
		// step turns around now.
		if (path1.value >= 0.98f || path1.value <= 0.02f) {
			path1forward = ChangeFloatDirection(path1, path1Img, path1forward);
		}
		if (path2.value >= 0.98f || path2.value <= 0.02f) {
			path2forward = ChangeFloatDirection(path2, path2Img, path2forward);
		}
		if (path3.value >= 0.98f || path3.value <= 0.02f) {
			path3forward = ChangeFloatDirection(path3, path3Img, path3forward);
		}
		if (path4.value >= 0.98f || path4.value <= 0.02f) {
			path4forward = ChangeFloatDirection(path4, path4Img, path4forward);
		}
		if (path5.value >= 0.98f || path5.value <= 0.02f) {
			path5forward = ChangeFloatDirection(path5, path5Img, path5forward);
		}

		// Each slider moves 0.05 per second; for example, rising from 0.5 it reaches the 0.98 turn
		// point after about 9.6 seconds.
		if (path1forward) {
			path1.value += 0.05f*Time.deltaTime;
		} else {
			path1.value -= 0.05f*Time.deltaTime;
		}
		if (path2forward) {
			path2.value += 0.05f*Time.deltaTime;
		} else {
			path2.value -= 0.05f*Time.deltaTime;
		}
		if (path3forward) {
			path3.value += 0.05f*Time.deltaTime;
		} else {
			path3.value -= 0.05f*Time.deltaTime;
		}
		if (path4forward) {
			path4.value += 0.05f*Time.deltaTime;
		} else {
			path4.value -= 0.05f*Time.deltaTime;
		}
		if (path5forward) {
			path5.value += 0.05f*Time.deltaTime;
		} else {
			path5.value -= 0.05f*Time.deltaTime;
		}
	}

	private void OnDestroy() {
		languageManager.OnChangeLanguage -= SetupLocalizedText;
	}

	/********************  LOCALIZATION  ********************/
	private void SetupLocalizedText(SmartLocalization.LanguageManager languageManager)
	{
		STRING_TUTORIAL_MAINMENU = languageManager.GetTextValue("STRING_TUTORIAL_MAINMENU");
		STRING_NOTIFICATION_ISLANDUNLOCKED = languageManager.GetTextValue("STRING_NOTIFICATION_ISLANDUNLOCKED");
	}
	/********************************************************/

	IEnumerator ShowNotification(string message, float time) {
		// Setting the flag first makes ShowMeNotification ignore further requests until the wait
		// ends.
		showNotification = true;
		console.GetComponentInChildren<Text>().text = message;
		yield return new WaitForSeconds(time);
		showNotification = false;
	}

	/// <summary>
	/// Appends one character per call and restarts itself after speed seconds until the text equals
	/// the message. targetText is expected to start empty or as a prefix of messege, with counter
	/// equal to its length.
	/// </summary>
	IEnumerator AutoTypeText(string messege, int counter, Text targetText, float speed) {
		targetText.text = targetText.text + messege[counter];
		counter++;
		yield return new WaitForSeconds(speed);
		if (!targetText.text.Equals(messege)) {
			StartCoroutine(AutoTypeText(messege, counter, targetText, speed));
		}
	}

	public void ShowMeNotification(string notification, float time) {
		// A request that arrives while one is shown is dropped, not queued.
		if (showNotification) {
			return;
		}
		StartCoroutine(ShowNotification(notification, time));
	}

	/// <summary>
	/// The loop starts at 1, so island 1's button is never changed here and keeps its scene setup.
	/// </summary>
	void SetIslandsLocked() {
		for(var i = 1; i < islandsTriggers.Length; ++i)
		{
			if(islandsTriggers[i])
			{
				islands[i].interactable = true;
				islands[i].transform.FindChild("Text").gameObject.SetActive(false);
				islands[i].transform.FindChild("Unlock").gameObject.SetActive(false);
				islands[i].transform.FindChild("TextPlay").gameObject.SetActive(true);
			}
			else
			{
				islands[i].interactable = false;
				islands[i].transform.FindChild("Text").gameObject.SetActive(true);
				islands[i].transform.FindChild("Unlock").gameObject.SetActive(true);
				islands[i].transform.FindChild("TextPlay").gameObject.SetActive(false);
			}
			
		}
	}

	public void LoadIsland(int islandNumber) {
		// The scene name is "island" plus the number; for example, 3 loads "island3".
		SceneManager.LoadScene("island" + islandNumber);
	}
	// invoke on unlock island
	public void UnlockIsland(int islandNumber) {

		// Stored before the check so the buy panel's purchase button knows which island to buy.
		islandClicked = islandNumber;
		
		// "UnlockedIsland"+n marks a purchase, while "Island"+n marks the island as opened in this
		// menu; Start reads only the latter.
		if(PlayerPrefs.HasKey("UnlockedIsland"+islandNumber))
		{
			ShowMeNotification(STRING_NOTIFICATION_ISLANDUNLOCKED, 2.0f);
			SfxManager.Instance.PlayGUIIslandUnlock();
			PlayerPrefs.SetString("Island" + islandNumber, "true");
			// islandNumber is 1-based, so island 2 sets index 1.
			islandsTriggers[islandNumber - 1] = true;
			SetIslandsLocked();
		}
		else
		{
			ShowBuyIslandPanel();
		}
	}

	private void ShowBuyIslandPanel()
	{
		buyIslandPanel.SetActive(true);
	}

	public void CloseBuyIslandPanel()
	{
		buyIslandPanel.SetActive(false);
	}

	public void CloseTutorial() {
		tutorialPanel.SetActive(false);
	}

	/// <summary>
	/// Returns the new direction. At or above 0.98 it turns back and sets the handle's x scale to
	/// 1; at or below 0.02 it turns forward with x scale -1, mirroring the image. Between the
	/// bounds, forward is returned unchanged.
	/// </summary>
	public bool ChangeFloatDirection(Slider path, Image handleImg, bool forward) {
		if (path.value >= 0.98f) {
			handleImg.transform.localScale = new Vector3(1, 1, 1);
			forward = false;
		} else if (path.value <= 0.02f) {
			handleImg.transform.localScale = new Vector3(-1, 1, 1);
			forward = true;
		}
		return forward;
	}

	public void PlayButtonSound() {
		SfxManager.Instance.PlayGUITouch();
	}
	
	/********************  IAP  ***********************/

	public void IAP_BuyUnlockIsland() {
		// Island 1 and any other value return without starting a purchase.
		switch(islandClicked) {
			case 2:
				PurchaseManager.Instance.BuyUnlockIsland2();
				break;
			case 3:
				PurchaseManager.Instance.BuyUnlockIsland3();
				break;
			case 4:
				PurchaseManager.Instance.BuyUnlockIsland4();
				break;
			case 5:
				PurchaseManager.Instance.BuyUnlockIsland5();
				break;
			default:
				return;
		}

	}

	public void IAP_BuyUnlockIsland2_Answer() {
		// The key is written before UnlockIsland so its HasKey check passes and the island opens
		// instead of the buy panel reopening.
		PlayerPrefs.SetString("UnlockedIsland2", "true");
		UnlockIsland(2);
	}

	public void IAP_BuyUnlockIsland3_Answer() {
		PlayerPrefs.SetString("UnlockedIsland3", "true");
		UnlockIsland(3);
	}

	public void IAP_BuyUnlockIsland4_Answer() {
		PlayerPrefs.SetString("UnlockedIsland4", "true");
		UnlockIsland(4);
	}

	public void IAP_BuyUnlockIsland5_Answer() {
		PlayerPrefs.SetString("UnlockedIsland5", "true");
		UnlockIsland(5);
	}

	/********************  IAP  ***********************/

	public void ShowMaxAccidentsPanel() {
		// The value is saved only when the panel is being closed, since the panel is still active
		// at that moment.
		if (accidentsChosePanel.activeSelf) {
			PlayerPrefs.SetInt("MaxAccidentsChosenValue", (int)accidentsSlider.value);
		}
		accidentsChosePanel.SetActive(!accidentsChosePanel.activeSelf);
		// The slider reloads the saved value, or 4 when none was ever saved.
		if (PlayerPrefs.HasKey("MaxAccidentsChosenValue")) {
			accidentsSlider.value = PlayerPrefs.GetInt("MaxAccidentsChosenValue");
		} else {
			accidentsSlider.value = 4;
		}
		RefreshPrintedAccidentsValue();
	}

	public void RefreshPrintedAccidentsValue() {
		// Concatenating with "" turns the float into text; for example, 4 prints as "4".
		accidentsValueText.text = "" + accidentsSlider.value;
	}
}
