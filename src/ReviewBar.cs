/*
 * Runs a three-step prompt: an initial question, then a share step, then a gift step. "No"
 * schedules the review timer and hides the bar. "Yes" moves to the share step. Share sends a
 * Facebook app request to all known friends. A confirmed send shows the gift step, marks the user
 * as shared, grants 5 energy, advances the Share challenge, flags GamePlay and stores a UTC
 * timestamp. Claim hides the bar.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class ReviewBar : MonoBehaviour
{
    public GameObject initialBar;
    public GameObject shareBar;
    public GameObject giftBar;

    /// <summary>
    /// Every enable restarts the prompt at the first step.
    /// </summary>
    private void OnEnable()
    {
        initialBar.SetActive(true);
        shareBar.SetActive(false);
        giftBar.SetActive(false);
    }

    public void GameLikeYes()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);

        initialBar.SetActive(false);
        shareBar.SetActive(true);
    }

    public void GameLikeNo()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);

        Main.timerReviewBar.ScheduleTimer();
        gameObject.SetActive(false);
    }

    public void Share()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);

        List<string> friendIds = new List<string>();
        foreach (FBFriend f in FBConnect.Instance.friends)
        {
            friendIds.Add(f.id);
        }
        FB.AppRequest("Come play this game!", friendIds, null, null, null, string.Empty, string.Empty, (result) =>
        {
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                var dict = result.ResultDictionary;
                object cancelled = 0;
                // A result with no dictionary, an empty one or a "cancelled" entry counts as
                // cancelled, even when the Cancelled flag is false.
                if (dict == null || dict.Count <= 0 || dict.TryGetValue("cancelled", out cancelled))
                {
                    Debug.LogWarning("Request cancelled");
                    return;
                }

                Debug.LogWarning("Request Send");

                shareBar.SetActive(false);
                giftBar.SetActive(true);
                Main.user.SetShared();
                Main.user.AddEnergy(5);
                Challenges.UpdateChallenge(ChallengeType.Share);
                GamePlay.Instance.sharedToFB = true;
                // The timestamp is stored as a UTC file-time tick count in string form.
                PlayerPrefs.SetString("FBShare_TimeStamp", System.DateTime.UtcNow.ToFileTimeUtc().ToString());
                PlayerPrefs.Save();
                return;
            }
        });
    }

    /// <summary>
    /// Applies the same success rules and rewards as the request callback in Share, but for a
    /// share-dialog result.
    /// </summary>
    void ShareCallback(IShareResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            var dict = result.ResultDictionary;
            object cancelled = 0;
            if (dict == null || dict.Count <= 0 || dict.TryGetValue("cancelled", out cancelled))
            {
                Debug.LogWarning("Request cancelled");
                return;
            }

            Debug.LogWarning("Request Send");

            shareBar.SetActive(false);
            giftBar.SetActive(true);
            Main.user.SetShared();
            Main.user.AddEnergy(5);
            Challenges.UpdateChallenge(ChallengeType.Share);
            GamePlay.Instance.sharedToFB = true;
            PlayerPrefs.SetString("FBShare_TimeStamp", System.DateTime.UtcNow.ToFileTimeUtc().ToString());
            PlayerPrefs.Save();
        }
    }

    public void Claim()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.special);

        gameObject.SetActive(false);
    }
}
