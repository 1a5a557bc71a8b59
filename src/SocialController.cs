/*
 * Signs the player in to Google Play Games through Unity's Social API and reports leaderboard
 * scores and achievements in the background. Update waits until ShopController reports that its
 * initialization attempt has ended. It then calls LoadSocial once, unless the player had signed
 * out before. PostScore and UnlockAchievement only record values and set pending flags. Each
 * Update while signed in sends what is pending, and a failed report sets its flag again so it is
 * retried. Sign-out and license-check state are kept in SecurePrefs between runs.
 */
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialController : MonoBehaviour
{
    public static SocialController instance;

    private bool started;
    private bool loading;
    private bool authenticated;

	public List<IAchievement> loadedAchievements;

	private string[] leaderboardIdAndroid = new string[] {
		"CgkI952mk4oOEAIQBQ",
		"CgkI952mk4oOEAIQBg"
	};

	private string[] leaderboardIdiOS = new string[] {
		"richest_players",
		"fishes_caught"
	};

	private string[] achievementsGoogle = new string[] {
		"CgkI952mk4oOEAIQAA",
		"CgkI952mk4oOEAIQAg",
		"CgkI952mk4oOEAIQAQ",
		"CgkI952mk4oOEAIQAw",
		"CgkI952mk4oOEAIQBA"
	};

	private string[] achievementsiOS = new string[] {
		"millionaire",
		"explorer",
		"professional_fisherman",
		"yacht_maniac",
		"trophy_collector"
	};

	/// <summary>
	/// Best score per leaderboard index, paired with leaderboardIdAndroid by index. Values start at
	/// zero, so only a positive score is ever queued.
	/// </summary>
	private int[] scores = new int[2];
	private bool[] achievements = new bool[5];
	/// <summary>
	/// Pending-report flags, sized in Awake to match scores and achievements. PostScore or
	/// UnlockAchievement sets them, the report loop clears them before sending, and a failed
	/// callback sets them again.
	/// </summary>
	private bool[] needReportScore;
	private bool[] needReportAchievement;



	void Awake() {
		if(!instance) instance = this;
		needReportScore = new bool[scores.Length];
		needReportAchievement = new bool[achievements.Length];
		DontDestroyOnLoad(gameObject);
	}

	void Update() {
        if (MultiplayerSocial.instance.isView())
        {
            return;
        }

		// Catches a sign-out made outside this code: the local flag says signed in but the
		// platform no longer does. SocialLogout is stored so that automatic sign-in is skipped on
		// later runs.
		if (authenticated && !Social.localUser.authenticated) {
			Debug.Log ("Social user Logout");
			SecurePrefs.instance.set ("SocialLogout", 1);
			authenticated = false;
		}
		if (Social.localUser.authenticated) {
			reportScores ();
			reportAchievements ();
		}
		// Runs once, after ShopController's attempt has ended. Automatic sign-in is skipped only
		// when the player had signed out and the license-check flag is not set.
		if (ShopController.instance.SystemLoaded() && !started) {
			if (SecurePrefs.instance.getInt ("SocialLogout") != 1 || SecurePrefs.instance.getInt("LicenseCheckFailed") == 1) {
				LoadSocial ();
			} else {
				Debug.Log ("Social user Logout before");
			}
			started = true;
		}
	}

	/// <summary>
	/// The loading flag stops a second sign-in while one is running, and the callback clears it
	/// whatever the result. On success the achievements are fetched and both stored flags are
	/// reset. On failure a server auth code is requested, and its status decides whether the
	/// license-check flag is stored.
	/// </summary>
	public void LoadSocial() {
		if (Social.localUser.authenticated || loading)
			return;

		loading = true;
		Debug.Log ("Starting Social");
		StartGooglePlayGames ();
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				Debug.Log ("Social Authenticated!");
				Social.LoadAchievements (ProcessLoadedAchievements);
				SecurePrefs.instance.set ("SocialLogout", 0);
				SecurePrefs.instance.set ("LicenseCheckFailed", 0);
				authenticated = true;
			} else {
				GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode(
				    (authStatus, code) => 
					{
						if (authStatus == GooglePlayGames.BasicApi.CommonStatusCodes.Success)
						{
							Debug.Log("authCode received");
							SecurePrefs.instance.set ("LicenseCheckFailed", 0);
						}
						else
						{
							// Once the flag has been stored, any later status other than Success
							// stores it again and shows the message, even without a new license
							// failure.
							if(authStatus == GooglePlayGames.BasicApi.CommonStatusCodes.LicenseCheckFailed || SecurePrefs.instance.getInt("LicenseCheckFailed") == 1) {
								SecurePrefs.instance.set ("LicenseCheckFailed", 1);
								MsgManager.show("License check failed!", gameObject);
							}
							Debug.Log ("Error authCode: " + authStatus.ToString() + "Code: " + code);
						}
					}
					);
			
				Debug.Log ("Failed to Authenticate Social!");
			}
			loading = false;
		});
	}

	void Ok() {
		Application.Quit ();
	}

	/// <summary>
	/// Replaces the cached list that getAchievement reads. An empty result still leaves an empty
	/// list rather than null.
	/// </summary>
	void ProcessLoadedAchievements (IAchievement[] achievements) {
		loadedAchievements = new List<IAchievement> (achievements);
		if (achievements.Length == 0) {
			Debug.Log ("Error: no achievements found");
		} else {
			Debug.Log ("Got " + achievements.Length + " achievements");
		}
	}
		
	void StartGooglePlayGames() {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
	}

	void reportScores() {
		for (int i = 0; i < scores.Length; i++) {
			if (needReportScore [i]) {
				needReportScore [i] = false;
				ReportScore (i);
			}
		}
	}

	void ReportScore(int id) {
		string leaderboard = leaderboardIdAndroid[id];
		Social.ReportScore (scores[id], leaderboard, (bool success) => {
			if (success) {
				Debug.Log ("Score reported successfully.");
			} else {
				Debug.Log ("Failed to report Score!");				
			}
			// Setting the flag again on failure means the next Update while signed in retries with
			// whatever best score is held by then.
			needReportScore[id] = !success;
		});
	}

	/// <summary>
	/// Keeps only a new best. With 500 stored, 400 is ignored, while 600 replaces it and queues a
	/// report. Nothing is recorded in multiplayer view mode.
	/// </summary>
	public void PostScore(int id, int score) {
		if (MultiplayerSocial.instance.isView ()) {
			return;
		}
		if (score > scores [id]) {
			scores [id] = score;
			needReportScore [id] = true;
		}
	}

	void reportAchievements() {
		for (int i = 0; i < achievements.Length; i++) {
			if (needReportAchievement [i]) {
				needReportAchievement [i] = false;
				reportAchievement (i);
			}
		}
	}

	void reportAchievement(int id) {
		string achievement = achievementsGoogle [id];
		// Progress 100 reports the achievement as fully complete.
		Social.ReportProgress (achievement, 100, (bool success) => {
			if (success) {
				Debug.Log ("Achievment reported successfully.");
			} else {
				Debug.Log ("Failed to report Achievment!");				
			}
			needReportAchievement[id] = !success;
		});
	}

	/// <summary>
	/// Queued only the first time in a run, because the achievements array starts all false each
	/// run and is never read from storage here.
	/// </summary>
	public void UnlockAchievement(int id) {
		if (MultiplayerSocial.instance.isView ()) {
			return;
		}
		if (!achievements[id]) {
			achievements[id] = true;
			needReportAchievement [id] = true;
		}
	}

	/// <summary>
	/// When not signed in, it starts a sign-in and returns false without showing the UI, so the
	/// caller has to try again after sign-in succeeds.
	/// </summary>
	public bool ShowLeaderboard() {
		if (!Social.localUser.authenticated) {
			LoadSocial ();
			return false;
		}
		Debug.Log ("SHOW LEADERBOARD : " + Social.localUser.authenticated);
		Social.ShowLeaderboardUI ();
		return true;
	}

	public bool ShowAchievements() {
		if (!Social.localUser.authenticated) {
			LoadSocial ();
			return false;
		}
		Debug.Log ("SHOW Achievements : " + Social.localUser.authenticated);
		Social.ShowAchievementsUI ();
		return true;
	}

	/// <summary>
	/// Reads the list cached by the last achievement load. It returns false before any load, or
	/// when the Google id for that index is not in the list.
	/// </summary>
	public bool getAchievement(int i) {
		if (instance.loadedAchievements == null) {
			return false;
		}
		foreach (IAchievement a in instance.loadedAchievements) {
			if (a.id.Equals (achievementsGoogle [i])) {
				return a.completed;
			}
		}
		return false;
	}

	/// <summary>
	/// The increment is sent only when signed in to Play Games and not blocked by the license flag
	/// or view mode. Otherwise it is dropped, not queued.
	/// </summary>
	public void sendEvent(string name, uint n) {
        if (SecurePrefs.instance.getInt("LicenseCheckFailed") == 1 || MultiplayerSocial.instance.isView ()) {
			return;
		}
		if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
			PlayGamesPlatform.Instance.Events.IncrementEvent (name, n);
		}
	}

	/// <summary>
	/// Logs an analytics event first and then discards the bool result of ShowLeaderboard;
	/// ShowAchievements2 does the same for achievements.
	/// </summary>
	public void ShowLeaderboard2() {
		Analytics.LogEvent ("Social", "Show Leaderboard", 1);
		ShowLeaderboard ();
	}

	public void ShowAchievements2() {
		Analytics.LogEvent ("Social", "Show Achievements", 1);
		ShowAchievements ();
	}
}
