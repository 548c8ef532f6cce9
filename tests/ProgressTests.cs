/*
 * Covers progress features: a review bar that offers a Facebook invite for a gift, its one-day
 * snooze, Play Games sign-in with achievement and leaderboard reports, and saving user data both
 * encrypted locally and to a cloud path. Tests that check saved data end with "quit" and then
 * Relaunch, passing the name of a private method that holds the checks for the next start. Bar and
 * PauseAndUnpause are shared helpers, because the review bar is checked right after a pause and
 * unpause.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    /// <summary>
    /// Read through GamePlay.Instance on each access, so it always refers to the current game's
    /// bar.
    /// </summary>
    static ReviewBar Bar { get { return GamePlay.Instance.reviewBar; } }

    /// <summary>
    /// The paddle touch first puts the game into play before it is paused and resumed.
    /// </summary>
    void PauseAndUnpause() { Run("tap Paddle_Base.TouchLeft", "tap GamePlay.Pause", "wait 0.6", "tap ScenePauseGame.Unpause", "wait 0.6"); }

    [Fact]
    public void TheReviewBarInvitesFriendsForAGiftOnce()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1");
        PauseAndUnpause();
        // At level 1 without a Facebook login the bar stays hidden.
        Assert.False(Bar.gameObject.activeSelf);
        Main.user.level = 5;
        // The level is raised to 5 and Facebook login is switched on in settings, then a new game
        // is started, so the bar can appear.
        Run("tap GamePlay.Pause", "wait 0.6", "tap ScenePauseGame.GameOver", "wait 0.6", "tap SceneMenu.Settings", "wait 0.6", "tap SceneSettings.ToogleFBLogin",
            "tap SceneSettings.Back", "wait 0.6", "tap SceneMenu.StartGame", "wait 1");
        PauseAndUnpause();
        Assert.True(Bar.initialBar.activeSelf);
        Run("tap ReviewBar.GameLikeYes");
        Assert.True(Bar.shareBar.activeSelf);
        // The request goes to 0 friends, yet the gift bar still follows.
        Assert.Contains("[facebook] app request \"Come play this game!\" to 0 friends", Run("tap ReviewBar.Share"));
        Assert.True(Bar.giftBar.activeSelf);
        // The gift is credited and the shared flag is set as soon as Share is tapped, before
        // Claim, bringing energy to 30.
        Assert.Equal(30, Main.user.energy);
        Assert.True(Main.user.shared);
        Run("tap ReviewBar.Claim");
        Assert.False(Bar.gameObject.activeSelf);
        PauseAndUnpause();
        // Once shared, the bar stays hidden after later pauses.
        Assert.False(Bar.gameObject.activeSelf);
    }

    [Fact]
    public void SayingNoHidesTheReviewBarForADay()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.Settings", "wait 0.6", "tap SceneSettings.ToogleFBLogin", "tap SceneSettings.Back", "wait 0.6");
        Main.user.level = 5;
        Run("tap SceneMenu.StartGame", "wait 1");
        PauseAndUnpause();
        Run("tap ReviewBar.GameLikeNo");
        Assert.False(Bar.gameObject.activeSelf);
        // Answering No starts a review timer with between 23.9 and 24 hours left.
        Assert.InRange(Main.timerReviewBar.GetTimeLeft().TotalHours, 23.9, 24);
        PauseAndUnpause();
        Assert.False(Bar.gameObject.activeSelf);
    }

    [Fact]
    public void PlayGamesSignsInOnDemandThenShowsAndReportsAndSignsInByItselfNextTime()
    {
        if (Isolate()) return;
        var printed = Start("tap SceneMenu.Leaderboards");
        // The first Leaderboards tap only signs in and enables Play Games; leaderboards are shown
        // on the second tap.
        Assert.Contains("[playgames] signed in as Player (g0001)", printed);
        Assert.DoesNotContain("leaderboards shown", printed);
        Assert.True(Main.user.isAndroidGamePlayEnabled);
        Assert.Contains("[playgames] leaderboards shown", Run("tap SceneMenu.Leaderboards"));
        Assert.Contains("[playgames] achievements shown", Run("tap SceneMenu.ToAchievements"));

        printed = Run("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft");
        // Starting a game reports one step of the games achievement.
        Assert.Contains("[playgames] achievement ACHIEVEMENT_ID_GAMES_50 +1", printed);
        // The booster turns board dots into activators, so hitting activator0 reports the boosters
        // achievement.
        GamePlay.Instance.ActivateBooster(BoosterType.ReplaceSpecialActivators);
        Run("wait 0.5");
        Assert.Contains("ACHIEVEMENT_ID_BOOSTERS_50 +1", Run("hit main0 activator0"));
        GamePlay.Instance.FlameAtRow(4.7f);
        Run("wait 0.2");
        Assert.Contains("ACHIEVEMENT_ID_OBSTACLES_50 +1", Run("hit main0 obstacle0", "wait 1.1"));
        printed = Run("tap GamePlay.Pause", "wait 0.6", "tap ScenePauseGame.GameOver", "wait 0.6", "tap SceneMenu.ToChallenge", "wait 0.6", "tap SceneChallenge.Skip");
        // Skipping the challenge reports the energy achievement and a challenge score of 2.
        Assert.Contains("ACHIEVEMENT_ID_ENERGY_25 +1", printed);
        Assert.Contains("[playgames] score 2 to LEADERBOARD_CHALLENGE_ID_PLACEHOLDER", printed);
        Run("tap SceneChallenge.StartGame", "wait 1", "tap Paddle_Base.TouchLeft", "hit main0 board0", "wait 1.5");
        // With the score at 1, breaking the freed dot raises the level to 2, which reports 2 to
        // the normal leaderboard and a step of the level achievement.
        GamePlay.Instance.score = 1;
        printed = Run("hit free0 border");
        Assert.Contains("[playgames] score 2 to LEADERBOARD_NORMAL_ID_PLACEHOLDER", printed);
        Assert.Contains("ACHIEVEMENT_ID_LEVEL_10 +1", printed);
        Run("quit");
        // The relaunched run checks that sign-in happens on start without any Leaderboards tap.
        Relaunch(nameof(PlayGamesSignsInByItself));
    }

    void PlayGamesSignsInByItself()
    {
        Assert.Contains("[playgames] signed in as Player (g0001)", Start("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft", "hit main0 board0", "wait 1.5"));
        GamePlay.Instance.score = 1;
        Assert.Contains("ACHIEVEMENT_ID_LEVEL_10 +1", Run("hit free0 border"));
    }

    [Fact]
    public void ProgressIsSavedEncryptedWithACloudCopyAndComesBackOnTheNextStart()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.Leaderboards", "tap SceneMenu.StartGame");
        // Lives are first written under the dirty key while the plain key is still absent.
        Assert.Equal(4, PlayerPrefs.GetInt(Strings.dirtyLives));
        Assert.False(PlayerPrefs.HasKey(Strings.lives));
        // After 0.6 seconds the cloud copy is written, the dirty key is removed, and lives are
        // read back through ZPlayerPrefs with its final flag true.
        Assert.Contains("[firebase] users/g0001/lives = 4", Run("wait 0.6"));
        Assert.False(PlayerPrefs.HasKey(Strings.dirtyLives));
        Assert.Equal(4, ZPlayerPrefs.GetInt(Strings.lives, 0, true));

        Assert.Contains("[firebase] users/g0001/energy = 15", Run("tap GamePlay.Pause", "wait 0.6", "tap ScenePauseGame.GameOver", "wait 0.6", "tap SceneMenu.ToChallenge", "wait 0.6", "tap SceneChallenge.Skip"));
        // Energy is not stored as the plain text "15".
        Assert.NotEqual("15", PlayerPrefs.GetString(Strings.energy));
        // These values (hard 40, classic 30, rated 1, shared, infinity lives, one more level) are
        // checked after the relaunch.
        Main.user.SaveHard(40);
        Main.user.SaveClassic(30);
        Main.user.Rate(1);
        Main.user.SetShared();
        Main.user.SetInfinityLives();
        Main.user.IncreaseLevel();
        Run("quit");
        Relaunch(nameof(TheProgressComesBack));
    }

    void TheProgressComesBack()
    {
        Start();
        var user = Main.user;
        // The expected array follows the order energy, lives, level, challenge, hard, classic,
        // rated.
        Assert.Equal(new[] { 15, 5, 2, 2, 40, 30, 1 }, new[] { user.energy, user.lives, user.level, user.challenge, user.hard, user.classic, user.rated });
        Assert.True(user.shared && user.infinityLife);
    }
}
