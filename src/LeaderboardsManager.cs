/*
 * Sets up Google Play Games once as a persistent singleton, signs the player in at startup when
 * allowed, and reports Stats.GetOverallProfit to a single leaderboard. Auto-login is decided by
 * one PlayerPrefs key: a missing key or 1 means try, and 0 means skip. After a successful sign-in,
 * a coroutine reports the profit every 30 seconds. ShowLeaderBoardUI reports first and then shows
 * the board, or starts a sign-in if there is none.
 */
using System.Collections;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LeaderboardsManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and kept across scenes by DontDestroyOnLoad; a later copy destroys
	/// itself.
	/// </summary>
	public static LeaderboardsManager instance;
		
	/// <summary>
	/// Becomes true only in a successful Authenticate callback, and nothing here sets it back to
	/// false.
	/// </summary>
	private bool socialLogged;
		
	/// <summary>
	/// Absent means never tried, 1 means signed in before, and 0 means the first attempt failed.
	/// </summary>
	private const string wasLoggedKey = "wasloggedbefore";
		
	private string leaderBoardID = string.Empty;
	
		
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

        // The platform is initialized with a default configuration and activated here.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build ();
		PlayGamesPlatform.InitializeInstance (config);
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform

		PlayGamesPlatform.Activate ();
        leaderBoardID = "YOUR_LEADERBOARD_ID";
	}

	void Start()
	{
		if(ShouldAutoLogin())
		{
			Authenticate();
        }
	}
		
    /// <summary>
    /// A missing key allows a login attempt; otherwise the stored value decides.
    /// </summary>
    bool ShouldAutoLogin() {
		
		if(IsFirstLogin())
		{
			Debug.Log("First Login");
			return true;
		}
		Debug.Log("Another Login");
		return WasLooggedInBefore();
    }
	
	bool WasLooggedInBefore()
	{	
		Debug.Log("WasLooggedInBefore " + (PlayerPrefs.GetInt(wasLoggedKey) > 0 ? true : false));
		return PlayerPrefs.GetInt(wasLoggedKey) > 0 ? true : false;				
    }

    bool IsFirstLogin() {
		return !PlayerPrefs.HasKey(wasLoggedKey);
    }
	
	void SetAutoLogin(bool login) {
		Debug.Log("Set auto Login " + login);
		PlayerPrefs.SetInt(wasLoggedKey, login ? 1 : 0);
    }
	
	public void ShowLeaderBoardUI()
	{
        Stats stats = FindObjectOfType<Stats>();
        if (stats != null)
        {
            ReportScore(stats.GetOverallProfit());
        }
        // When not signed in, this only starts Authenticate; a success does not open the board, so
        // the player has to call again.
        if (socialLogged)
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderBoardID);
		}
		else 
		{			
			Authenticate();			
		}
	}
	
	void Authenticate()
	{		
		Social.localUser.Authenticate(success =>
	    {
		    if (success) {
			    socialLogged = true;
			    SetAutoLogin(true);
                StartCoroutine(LeaderboardsCoroutine());
            }
		    else if(IsFirstLogin())
		    {				
			    // Only a failure on the first attempt stores 0, which turns auto-login off; later
			    // failures leave the stored value alone.
			    SetAutoLogin(false);
            }			
	    });		    
	}
		
    void ReportScore(int value)
	{
        if (socialLogged)
        {
            // The callback only logs; with no sign-in the report is skipped silently.
            Social.ReportScore(value, leaderBoardID, (bool success) =>
            {
                Debug.Log(string.Format("Report {0} score {1} ", value, success ? "success" : " failed"));
            });
        }
    }

    IEnumerator LeaderboardsCoroutine()
    {
        // The loop has no exit and keeps running across scene loads with this object, reporting
        // only while a Stats is present.
        while (true)
        {
            yield return new WaitForSeconds(30);

            Stats stats = FindObjectOfType<Stats>();
            if (stats != null)
            {
                ReportScore(stats.GetOverallProfit());
            }
        }
    }
}
