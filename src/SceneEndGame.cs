/*
 * Runs the end-of-run screen, which offers ways to continue: spend energy, watch a rewarded ad,
 * rate the app or share to Facebook, plus retry and quit. OnEnable decides which offers are
 * visible and moves the rate and share buttons into placeholder slots. Each continue path returns
 * to the previous screen with ChangeBack and calls GamePlay.ContinueGame. Continuing after an ad
 * goes through the OnRewardedSuccess event subscribed in Start, and continuing after a share goes
 * through the Facebook share callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class SceneEndGame : MonoBehaviour
{
    public GameObject watchAdButton, rateButton, energyButton, shareButton, retryButton;
    public TextMeshProUGUI energyLabel;

    /// <summary>
    /// Slot positions; OnEnable moves the rate and share buttons into these depending on which
    /// offers show.
    /// </summary>
    public GameObject placeholder1, placeholder2, placeholder3, placeholder4;

    void Start()
    {
        GoogleAds.Instance.OnRewardedSuccess += Rewarded;
    }

    void OnEnable()
    {
        retryButton.SetActive(Main.user.lives > 0);

        // Continue cost is 5 energy per loss, e.g. lostCount 3 gives "15 ENERGY"; SpendEnergy uses
        // the same formula.
        energyLabel.text = (GamePlay.Instance.lostCount * 5).ToString() + " ENERGY";

        bool enableRate = Main.user.rated != 1 && Main.user.level >= 5;

        // The ad is offered once per run and only when one is loaded; if none is loaded, a load is
        // requested for next time.
        bool enableWatch = GoogleAds.Instance.rewardBasedVideo.IsLoaded() && GamePlay.Instance.watchedAD == false;

        if (GoogleAds.Instance.rewardBasedVideo.IsLoaded() == false)
        {
            GoogleAds.Instance.LoadRewarded();
        }

        DateTime curTime = DateTime.UtcNow;
        DateTime lastTime = StringToDateTime.ToDateTime(PlayerPrefs.GetString("FBShare_TimeStamp", "1"));
        // Share shows only when rate is hidden, nothing was shared this run, and more than one
        // hour has passed since the timestamp ShareCallback stores.
        bool enableShare = enableRate == false && GamePlay.Instance.sharedToFB == false && (curTime - lastTime) > new TimeSpan(1, 0, 0);

        watchAdButton.SetActive(enableWatch);
        rateButton.SetActive(enableRate);
        shareButton.SetActive(enableShare);

        // Rate takes slot 2 without the ad button and slot 3 with it; share takes rate's slot when
        // rate is hidden. Example: ad shown and rate hidden puts share at placeholder3.
        if (enableWatch == false)
        {
            rateButton.transform.position = placeholder2.transform.position;
            if (enableRate == false)
            {
                shareButton.transform.position = placeholder2.transform.position;
            }
            else
            {
                shareButton.transform.position = placeholder3.transform.position;
            }
        }
        else
        {
            rateButton.transform.position = placeholder3.transform.position;
            if (enableRate == false)
            {
                shareButton.transform.position = placeholder3.transform.position;
            }
            else
            {
                shareButton.transform.position = placeholder4.transform.position;
            }
        }
    }

    public void WatchVideo()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        ShowRewardedAd();
    }

    public void SpendEnergy()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        // If energy falls short, the energy shop is pushed onto the history instead, so its Back
        // returns here.
        if (Main.user.energy >= GamePlay.Instance.lostCount * 5)
        {
            Main.user.SpendEnergy(GamePlay.Instance.lostCount * 5);
            SceneChanger.Instance.ChangeBack();
            GamePlay.Instance.ContinueGame();
        }
        else
        {
            SceneChanger.Instance.ChangeTo(SceneType.ShopEnergy);
        }
    }

    public void Rate()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        // Storing rated = 1 stops OnEnable from offering rating again; the game continues without
        // waiting on the store.
        Main.user.Rate(1);
        OpenAppURL();
        SceneChanger.Instance.ChangeBack();
        GamePlay.Instance.ContinueGame();

    }

    public void FBShare()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        // Logs in first when needed; ShareScore runs only after a successful login.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            ShareScore();
        }
        else
        {
            FBConnect.Instance.Login(ConnectToFBHandle);
        }
    }

    public void ConnectToFBHandle(bool success)
    {
        if (success)
        {
            ShareScore();
        }
    }

    private void AuthCallback(Facebook.Unity.ILoginResult result)
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            ShareScore();
        }
    }

    void ShareScore()
    {
        Uri url = new Uri("https://www.facebook.com/LANVEMEXDevelopment/videos/868917213264109/");
        Facebook.Unity.FB.FeedShare(string.Empty, url, string.Empty, string.Empty, string.Empty, null, string.Empty, ShareCallback);
    }

    void Share()
    {
    }

    void ShareCallback(Facebook.Unity.IShareResult result)
    {

        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
        {
            return;
        }

        var resultDictionary = result.ResultDictionary;
        object cancelled = 0;
        // Continue is granted only when the result dictionary is non-empty and lacks a "cancelled"
        // key.
        if ((resultDictionary == null ||
             (resultDictionary.Count <= 0)) || resultDictionary.TryGetValue("cancelled", out cancelled))
        {
            Debug.LogWarning("Request cancelled");
        }
        else
        {
            Debug.LogWarning("Request Send");
            SceneChanger.Instance.ChangeBack();
            GamePlay.Instance.ContinueGame();
            GamePlay.Instance.sharedToFB = true;
            Challenges.UpdateChallenge(ChallengeType.Share, 1);
            // Saved as a file-time string that OnEnable reads back to enforce the one-hour gap.
            PlayerPrefs.SetString("FBShare_TimeStamp", DateTime.UtcNow.ToFileTimeUtc().ToString());
            PlayerPrefs.Save();
        }
    }

    public void GameOver()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeToMain();
        // Quitting clears the history to Menu and puts gameplay back into the Starting state.
        GamePlay.Instance.state = GameState.Starting;
    }

    public void Retry()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        // Appends Game to the history and restarts the run; in Level mode it costs one life.
        SceneChanger.Instance.ChangeTo(SceneType.Game);
        GamePlay.Instance.StartGame();
        Achievements.UpdateValue(AchievementValueType.Games, 1);
        HealthBar.Instance.UnsubscribeLivesChange();
        if (GamePlay.Instance.gameMode == GameMode.Level)
        {
            Main.user.SpendLives(1);
        }
    }

    void OpenAppURL()
    {
        Application.OpenURL("market://details?id=sk.lanvemex.one.thousand.pinball.dots");
    }


    public void ShowRewardedAd()
    {
        GoogleAds.Instance.ShowRewarded();
    }

    public void Rewarded()
    {
        SceneChanger.Instance.ChangeBack();
        GamePlay.Instance.ContinueGame();
        // Marks the ad as used, so the watch offer stays hidden for the rest of this run.
        GamePlay.Instance.watchedAD = true;
        Achievements.UpdateValue(AchievementValueType.Ads, 1);
    }
}
