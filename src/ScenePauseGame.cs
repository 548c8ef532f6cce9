/*
 * Pause screen. On enable it marks challenges as seen, shows retry only when lives remain, fills
 * the challenge bars and may trigger a native review prompt. Resume goes to Game, quit clears the
 * history to the menu, and retry restarts the run, costing a life in Level mode.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Runtime.InteropServices;

public class ScenePauseGame : MonoBehaviour
{
    /// <summary>
    /// Native function resolved from the app binary through "__Internal".
    /// </summary>
    [DllImport("__Internal", EntryPoint = "DisplayReviewController")]
    static extern bool DisplayReviewController();

    public GameObject retryButton;

    public ChallengeBar[] challengeBars;

    public void OnEnable()
    {
        Main.user.challengeSeen = true;

        retryButton.SetActive(Main.user.lives > 0);

        // Needs at least three bars and three challenges.
        for (int i = 0; i < 3; i++ )
        {
            challengeBars[i].UpdateBar(Challenges.Instance.all[i]);
        }

        // Prompts only when rated is neither 0 nor 1 and level is at least 3; setting rated to 0
        // first keeps the prompt from repeating.
        if (Main.user.rated != 0 && Main.user.rated != 1 && Main.user.level >= 3)
        {
            Main.user.Rate(0);
            DisplayReviewController();
        }

    }

    public void Unpause()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        // Uses ChangeTo, not ChangeBack, so Game is appended to the history again.
        SceneChanger.Instance.ChangeTo(SceneType.Game);
        GamePlay.Instance.UnpauseGame();
    }

    public void GameOver()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeToMain();
        GamePlay.Instance.state = GameState.Starting;
    }

    public void Retry()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeTo(SceneType.Game);
        GamePlay.Instance.StartGame();
        Achievements.UpdateValue(AchievementValueType.Games, 1);
        HealthBar.Instance.UnsubscribeLivesChange();
        if (GamePlay.Instance.gameMode == GameMode.Level)
        {
            Main.user.SpendLives(1);
        }
    }
}
