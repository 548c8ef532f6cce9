/*
 * Acts as the app controller: it owns the shared user and timers, starts the Facebook SDK and
 * Google Play Games sign-in, and handles the Android back key. Awake activates Facebook and runs
 * first-launch setup. Start keeps the object across scene loads and sets up Play Games before
 * Achievements.Initialize. The pause, resume and quit callbacks stop and restart the activity
 * timer.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Facebook.Unity;
using UnityEngine.Events;

public class Main : MonoBehaviour
{

	#region Fields
	private static Main _Instance;
	#endregion

	#region Properties
	public static Main Instance {
		get {
			// Returns the cached instance, or creates a new GameObject named Main with this
			// component.
			return _Instance ?? (_Instance = new GameObject ("Main").AddComponent<Main> ());
		}
	}

	/// <summary>
	/// Static, so every scene reads and changes the same user and timers.
	/// </summary>
	public static User user = new User ();
	public static Timer timerSpin = new Timer ("timerSpin", 0, 60, 0);
	public static Timer timerReviewBar = new Timer ("timerReviewBar", 24, 0, 0);
	public static InGameTimer timerActivity = new InGameTimer ("timerActivity", 0, 10, 0);
	#endregion

	#region Methods
	void Awake ()
	{
		if (FB.IsInitialized) {
			FB.ActivateApp ();
		} else {
			FB.Init (delegate {
				FB.ActivateApp ();
			});
		}
		// The flag is saved at once, so this block runs only on the first launch, and it starts
		// the spin and activity timers counting down.
		if (PlayerPrefs.GetInt ("Lauched") == 0) {
			PlayerPrefs.SetInt ("Lauched", 1);
			PlayerPrefs.Save ();

			if (user.challenge > 1) {
				user.challengeSeen = true;
			}

			timerSpin.ScheduleTimer ();
			timerActivity.ScheduleTimer ();
		}
	}

	void Start ()
	{
		DontDestroyOnLoad (gameObject);
		Application.targetFrameRate = 60;

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ()
			.RequestIdToken ()
			.Build ();
		
		// Configured on every launch, but activated and signed in only when the user flag is set.
		PlayGamesPlatform.InitializeInstance (config);

		if (user.isAndroidGamePlayEnabled) {
			PlayGamesPlatform.Activate ();
			Social.localUser.Authenticate (ProcessAuthentication);
		}

		Achievements.Initialize ();
	}

	private void ProcessAuthentication (bool success) {
		if (success) {
			Debug.Log ("Authenticated");
			// Setting the flag makes later launches try to sign in again.
			user.isAndroidGamePlayEnabled = true;
			((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI("LEADERBOARD_ID");
		} else {
			Debug.Log ("Failed to authenticate");
		}
	}
		
	void Update ()
	{
		// Unscaled time keeps the activity timer running even when Time.timeScale is changed.
		timerActivity.Update (Time.unscaledDeltaTime);

		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape)) {
			// Both checks can run on one press: the game pauses if its UI is shown, and the app
			// quits if the menu UI is shown.
			if (SceneChanger.Instance != null && GamePlay.Instance != null && SceneChanger.Instance.GameUI.activeSelf) {
				GamePlay.Instance.Pause ();
			}
			if (SceneChanger.Instance != null && SceneChanger.Instance.MenuUI.activeSelf) {
				Application.Quit ();
				return;
			}
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{
		// On resume the Facebook app activation is sent again and the activity timer continues;
		// pausing stops the timer.
		if (!pauseStatus) {
			// App resuming
			if (FB.IsInitialized) {
				FB.ActivateApp ();
			} else {
				FB.Init (delegate {
					FB.ActivateApp ();
				});
			}
			timerActivity.Resume ();
		} else {
			// App pausing
			timerActivity.Pause ();
		}

	}

	void OnApplicationQuit ()
	{
		timerActivity.Pause ();
	}
	#endregion
}
