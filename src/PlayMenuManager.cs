/*
 * Runs the start menu. Start picks the localization language from the system language, starts the
 * music, and shows the music and sound buttons at half alpha when their saved mute flags are set.
 * The button handlers toggle mute through the audio manager and keep the button alpha in step,
 * show or hide the credits panel, and load the "menu" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SmartLocalization;
public class PlayMenuManager : MonoBehaviour {

	[SerializeField]
	private Image soundButton;
	[SerializeField]
	private Image musicButton;
	[SerializeField]
	private GameObject creditsPanel;
	void Start () {
		string userLanguage = "en";
		// Only Polish gets its own code; every other system language falls back to "en".
		switch(Application.systemLanguage)
		{
		case(SystemLanguage.English):
			userLanguage = "en";
			break;
		case(SystemLanguage.Polish):
			userLanguage = "pl";
			break;
		default:
			userLanguage = "en";
			break;
		}
		LanguageManager.Instance.ChangeLanguage(userLanguage);
		AudioManager.instance.PlayMusic();
		// A stored value of 1 or more counts as muted. A missing key reads as 0, so the button
		// stays fully opaque.
		if(PlayerPrefs.GetInt("musicmuted")>=1)
		{
			musicButton.color = new Color(1,1,1,0.5f);
		} else {
			musicButton.color = new Color(1,1,1,1);
		}
		if(PlayerPrefs.GetInt("soundmuted")>=1)
		{
			soundButton.color = new Color(1,1,1,0.5f);
		} else {
			soundButton.color = new Color(1,1,1,1);
		}
	}

	public void MuteMusic()
	{
		// Flips the current state and sets alpha to 0.5 when muted or 1 when playing, matching
		// what Start shows.
		if(AudioManager.instance.IsMusicMuted())
		{
			AudioManager.instance.MuteMusic(false);
			musicButton.color = new Color(1,1,1,1);
		} else {
			AudioManager.instance.MuteMusic(true);
			musicButton.color = new Color(1,1,1,0.5f);
		}
	}

	public void MuteSound()
	{
		if(AudioManager.instance.IsSoundMuted())
		{
			AudioManager.instance.MuteSound(false);
			soundButton.color = new Color(1,1,1,1);
		} else {
			AudioManager.instance.MuteSound(true);
			soundButton.color = new Color(1,1,1,0.5f);
		}
	}

	public void PlayGame()
	{
		SceneManager.LoadScene("menu");
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}

	public void PlayButtonSound()
	{
		SfxManager.Instance.PlayGUITouch();
	}

	public void ShowLeaderboards()
	{
		LeaderboardsManager.instance.ShowLeaderBoardUI();
	}
	public void ShowCredits()
	{
		// Each call flips the panel, so one button both opens and closes it.
		if(creditsPanel.activeSelf)
		{
			creditsPanel.SetActive(false);
		} else
		{
			creditsPanel.SetActive (true);
		}
	}
}
