/*
 * Main menu: shows the selected game mode with its best value or a lock notice, cycles modes,
 * starts games and opens other screens. On enable it refreshes the play button, runs the
 * level-loss animation in Level mode when no lives remain, and enables the spin button only if
 * network time matches the device clock to the minute and came from a server. The same clock check
 * runs again when the app resumes. Modes cycle Level, Classic, Hard; Classic needs level 5 and
 * Hard needs level 25, checked both in the labels and in StartGame.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class SceneMenu : MonoBehaviour
{
    public GameObject titleLevel;
    public GameObject titleClassic;
    public GameObject titleHard;
    public TextMeshProUGUI textPlay;
    public TextMeshProUGUI textScore;
    /// <summary>
    /// Floating label for the level-loss animation, active only while DecreaseLevel plays.
    /// </summary>
    public TextMeshProUGUI levelMinus;
    /// <summary>
    /// Score colors per mode; after a demotion the score also fades back to cLevel.
    /// </summary>
    public Color cLevel, cClassic, cHard;
    public Button spinButton;

    void OnEnable()
    {
        ChangePlayButton();
        // Requires level 2 or more, so a player at level 1 is never demoted.
        if(Main.user.lives <= 0 && Main.user.level >= 2 && GamePlay.Instance.gameMode == GameMode.Level)
        {
            StartCoroutine(DecreaseLevel());
        }

        System.DateTime time = NetworkTime.GetUtcTime();
        // Any mismatch in date, hour or minute, or a time not from the server, dims the button to
        // 0.25 alpha and disables its click, effect and animator. Example: network 12:04 and
        // device 12:05 disables it.
        if(time.Date != System.DateTime.UtcNow.Date ||
            time.Hour != System.DateTime.UtcNow.Hour ||
            time.Minute != System.DateTime.UtcNow.Minute ||
            NetworkTime.isServerTime == false)
        {
            spinButton.enabled = false;
            spinButton.GetComponent<ButtonEffect>().enabled = false;
            spinButton.GetComponent<Animator>().enabled = false;
            spinButton.GetComponent<CanvasGroup>().alpha = 0.25f;
        }
        else
        {
            spinButton.enabled = true;
            spinButton.GetComponent<ButtonEffect>().enabled = true;
            spinButton.GetComponent<Animator>().enabled = true;
            spinButton.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            // Checks only on resume, not when the app goes into the background.
            return;
        }

        System.DateTime time = NetworkTime.GetUtcTime();
        if (time.Date != System.DateTime.UtcNow.Date ||
            time.Hour != System.DateTime.UtcNow.Hour ||
            time.Minute != System.DateTime.UtcNow.Minute ||
            NetworkTime.isServerTime == false)
        {
            spinButton.enabled = false;
            spinButton.GetComponent<ButtonEffect>().enabled = false;
            spinButton.GetComponent<Animator>().enabled = false;
            spinButton.GetComponent<CanvasGroup>().alpha = 0.25f;
        }
        else
        {
            spinButton.enabled = true;
            spinButton.GetComponent<ButtonEffect>().enabled = true;
            spinButton.GetComponent<Animator>().enabled = true;
            spinButton.GetComponent<CanvasGroup>().alpha = 1;
        }

    }

    public IEnumerator DecreaseLevel()
    {
        yield return new WaitForSeconds(0.5f);
        // Input stays blocked until the fade's completion handler turns it back on.
        SceneChanger.Instance.eventSystem.enabled = false;
        HealthBar.Instance.UnsubscribeLivesChange();
        // Lives and level change immediately; the animation only shows the result.
        Main.user.RefillLives();
        Main.user.DecreaseLevel();
        // The label starts at y -105 and rises to -32.3 over 2 s, fading out over 0.25 s after 0.5
        // s; when the fade ends, the score flashes red and eases back to cLevel showing the new
        // level.
        levelMinus.transform.localPosition = new Vector3(0, -105, 0);
        levelMinus.DOFade(1, 0);
        levelMinus.gameObject.SetActive(true);

        levelMinus.transform.DOLocalMoveY(-32.3f, 2).SetEase(Ease.OutSine);
        levelMinus.DOFade(0, 0.25f).SetDelay(0.5f).OnComplete(delegate ()
        {
            textScore.color = Color.red;
            textScore.DOColor(cLevel, 1);
            textScore.text = Main.user.level.ToString();
            SoundBase.PlayOneShot(SoundBase.Instance.decreaseLevel);
            levelMinus.gameObject.SetActive(false);
            HealthBar.Instance.AnimateRefillLives();
            SceneChanger.Instance.eventSystem.enabled = true;
        });
    }

    public void StartGame()
    {
        // Locked modes return silently, without even the click sound.
        if (GamePlay.Instance.gameMode == GameMode.Hard && Main.user.level < 25)
        {
            return;
        }
        else if (GamePlay.Instance.gameMode == GameMode.Classic && Main.user.level < 5)
        {
            return;
        }

        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeTo(SceneType.Game);
        GamePlay.Instance.StartGame();
        Achievements.UpdateValue(AchievementValueType.Games, 1);
        // The same step order as Retry on the end and pause screens: unsubscribe the health bar,
        // then spend a life in Level mode only.
        HealthBar.Instance.UnsubscribeLivesChange();
        if (GamePlay.Instance.gameMode == GameMode.Level)
        {
            Main.user.SpendLives(1);
        }
    }

    public void Rate()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        Application.OpenURL("market://details?id=sk.lanvemex.one.thousand.pinball.dots");
    }


    public void Settings()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeTo(SceneType.Settings);
    }

    public void Leaderboards()
    {
        // When not signed in, this tap only activates and authenticates Play Games; the
        // leaderboard opens on a later tap.
        if (!Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Activate();
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).Authenticate(ProcessAuthentication);
        }
        else
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
        }
    }

    public void ToAchievements()
    {
        if (!Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Activate();
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).Authenticate(ProcessAuthentication);
        }
        else
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowAchievementsUI();
        }
    }

    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated");
            // Records on the user that Play Games sign-in succeeded.
            Main.user.isAndroidGamePlayEnabled = true;
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    public void ToSpin()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeTo(SceneType.Spin);
    }

    public void ToSkins()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeTo(SceneType.Skins);
    }

    public void ToSkinsSprite()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeTo(SceneType.SkinsSprite);
    }

    public void ToChallenge()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeTo(SceneType.Challenge);
    }

    public void ToMissions()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        // Opens a popup rather than calling ChangeTo, so the history is unchanged.
        Popups_Base.Instance.popup.Show();
    }

    public void NextGameMode()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        // Cycles Level to Classic to Hard and back to Level; PreviousGameMode walks the reverse
        // order.
        if (GamePlay.Instance.gameMode == GameMode.Level)
        {
            GamePlay.Instance.gameMode = GameMode.Classic;
        }
        else if (GamePlay.Instance.gameMode == GameMode.Classic)
        {
            GamePlay.Instance.gameMode = GameMode.Hard;
        }
        else if (GamePlay.Instance.gameMode == GameMode.Hard)
        {
            GamePlay.Instance.gameMode = GameMode.Level;
        }
        ChangePlayButton(true, true);
        // Refreshes the health bar for the newly selected mode.
        HealthBar.Instance.UpdateState(false);
    }

    public void PreviousGameMode()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        if (GamePlay.Instance.gameMode == GameMode.Level)
        {
            GamePlay.Instance.gameMode = GameMode.Hard;
        }
        else if (GamePlay.Instance.gameMode == GameMode.Classic)
        {
            GamePlay.Instance.gameMode = GameMode.Level;
        }
        else if (GamePlay.Instance.gameMode == GameMode.Hard)
        {
            GamePlay.Instance.gameMode = GameMode.Classic;
        }
        ChangePlayButton(true, false);
        HealthBar.Instance.UpdateState(false);
    }

    /// <summary>
    /// Hides all titles, shows the one for the current mode, and fills the score with the user's
    /// best value in the mode color. Example: Hard at level 12 shows "LOCKED" and "LEVEL 25" in
    /// cHard. Any other mode value leaves "PLAY", an empty score and white.
    /// </summary>
    public void ChangePlayButton(bool addInitialAnimation = false, bool isNext = true)
    {
        titleLevel.SetActive(false);
        titleClassic.SetActive(false);
        titleHard.SetActive(false);

        string textTemp = "PLAY";
        string scoreTemp = string.Empty;
        Color colorScore = Color.white;

        if (GamePlay.Instance.gameMode == GameMode.Level)
        {
            titleLevel.SetActive(true);
            scoreTemp = Main.user.level.ToString();
            colorScore = cLevel;
        }
        else if (GamePlay.Instance.gameMode == GameMode.Classic)
        {
            titleClassic.SetActive(true);
            scoreTemp = Main.user.classic.ToString();
            colorScore = cClassic;

            if (Main.user.level < 5)
            {
                textTemp = "LOCKED";
                scoreTemp = "LEVEL 5";
            }
        }
        else if (GamePlay.Instance.gameMode == GameMode.Hard)
        {
            titleHard.SetActive(true);
            scoreTemp = Main.user.hard.ToString();
            colorScore = cHard;

            if(Main.user.level < 25)
            {
                textTemp = "LOCKED";
                scoreTemp = "LEVEL 25";
            }
        }
        textPlay.text = textTemp;
        textScore.text = scoreTemp;
        textScore.color = colorScore;
    }

}
