/*
 * Checks the end of a game: losing the ball uses up the continues and then shows the end screen.
 * From there the player can continue by watching an ad, spending energy, rating, or sharing, each
 * allowed once per game. Retry and game over are checked too, as are the storing and reporting of
 * a classic best score. Each lost ball is played as a paddle tap, a hit on the border and a
 * one-second wait.
 */
using Xunit;

public class EndTests : GameTest
{
    void Lose() { Run("tap Paddle_Base.TouchLeft", "hit main0 border", "wait 1"); }

    void ToEndScreen()
    {
        // This takes at most three losses. It stops as soon as the end screen is up, so it can be
        // used right after a continue.
        for (int i = 0; i < 3 && !Screens.GameEndUI.activeSelf; i++) Lose();
    }

    [Fact]
    public void LosingTheBallUsesTheContinuesThenEndsTheGame()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1");
        Lose();
        // A game starts with 3 continues, as the retry test shows, so one loss leaves 2. The ball
        // is left inactive and the game waits in Starting.
        Assert.Equal(2, Game.continueCount);
        Assert.False(Game.mainBalls[0].isActive);
        Assert.Equal(GameState.Starting, Game.state);
        Lose();
        Assert.False(Screens.GameEndUI.activeSelf);
        Lose();
        Assert.True(Screens.GameEndUI.activeSelf);
        Assert.Equal(GameState.GameOver, Game.state);
        Assert.Equal(1, Game.lostCount);
    }

    [Fact]
    public void OnlyANewClassicBestIsStoredAndReported()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.Leaderboards");
        // Level 5 unlocks the classic mode (see the lock text in MenuTests).
        Main.user.level = 5;
        Run("tap SceneMenu.NextGameMode", "tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft",
            "hit main0 board0", "hit main0 board0", "wait 1.5", "hit free0 border", "hit free0 border");
        // Two free balls lost on the border give a classic score of 2. It is stored in the user
        // and reported to the leaderboard and Firebase.
        var printed = Run("hit main0 border", "wait 1");
        Assert.Equal(2, Main.user.classic);
        Assert.Contains("[playgames] score 2 to LEADERBOARD_CLASSIC_ID_PLACEHOLDER", printed);
        Assert.Contains("[firebase] users/g0001/classic = 2", printed);
        printed = Run("tap SceneEndGame.Retry", "wait 1", "tap Paddle_Base.TouchLeft", "hit main0 border", "wait 1");
        Assert.True(Screens.GameEndUI.activeSelf);
        // The retried game scores less than the best of 2, so nothing is reported.
        Assert.DoesNotContain("LEADERBOARD_CLASSIC", printed);
    }

    [Fact]
    public void WatchingTheAdContinuesOnceAndTheFourthEndShowsAnInterstitial()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1");
        ToEndScreen();
        Assert.Contains("[ads] rewarded video shown", Run("tap SceneEndGame.WatchVideo", "wait 0.6"));
        Assert.True(Screens.GameUI.activeSelf);
        Assert.True(Game.watchedAD);
        Lose();
        Assert.Contains("refused", Run("tap SceneEndGame.WatchVideo"));
        Run("tap SceneEndGame.Retry", "wait 1");
        ToEndScreen();
        Run("tap SceneEndGame.Retry", "wait 1");
        // These losses bring the fourth end. The ends so far came at the first ToEndScreen, the
        // loss after the ad, and the second ToEndScreen.
        Assert.Contains("[ads] interstitial shown", Run("tap Paddle_Base.TouchLeft", "hit main0 border", "wait 1", "tap Paddle_Base.TouchLeft", "hit main0 border", "wait 1", "tap Paddle_Base.TouchLeft", "hit main0 border", "wait 1"));
    }

    [Fact]
    public void EnergyBuysAContinueForFiveEachLostGameOrOpensTheShop()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1");
        ToEndScreen();
        Assert.Contains("SpendEnergy \"5 ENERGY\"", Host.Show());
        Run("tap SceneEndGame.SpendEnergy", "wait 0.6");
        // A continue costs 5 of the 25 starting energy, leaving 20, and returns to the game.
        Assert.Equal(20, Main.user.energy);
        Assert.True(Screens.GameUI.activeSelf);
        Main.user.energy = 9;
        Lose();
        // With 9 energy the next continue is not bought. Energy stays at 9 and the energy shop
        // opens.
        Run("tap SceneEndGame.SpendEnergy", "wait 0.6");
        Assert.Equal(9, Main.user.energy);
        Assert.True(Screens.EnergyShopUI.activeSelf);
    }

    [Fact]
    public void RatingContinuesOnceFromLevelFive()
    {
        if (Isolate()) return;
        Start();
        Main.user.level = 5;
        Run("tap SceneMenu.StartGame", "wait 1");
        ToEndScreen();
        // Rating opens the store page, marks the user as having rated, and resumes the game. A
        // second try in the same game is refused.
        Assert.Contains("[app] open market://", Run("tap SceneEndGame.Rate", "wait 0.6"));
        Assert.Equal(1, Main.user.rated);
        Assert.True(Screens.GameUI.activeSelf);
        Lose();
        Assert.Contains("refused", Run("tap SceneEndGame.Rate"));
    }

    [Fact]
    public void SharingSignsInToFacebookThenSharesAndContinues()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1");
        ToEndScreen();
        var printed = Run("tap SceneEndGame.FBShare", "wait 0.6");
        Assert.Contains("[facebook] signed in", printed);
        Assert.Contains("[facebook] feed share", printed);
        Assert.True(Game.sharedToFB);
        Assert.True(Screens.GameUI.activeSelf);
        Lose();
        Assert.Contains("refused", Run("tap SceneEndGame.FBShare"));
    }

    [Fact]
    public void RetryNeedsALifeAndGameOverGoesToTheMenu()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1");
        ToEndScreen();
        Run("tap SceneEndGame.Retry", "wait 1");
        // Retry restores the full 3 continues. With no lives left, a retry is refused and only
        // game over is possible.
        Assert.Equal(3, Main.user.lives);
        Assert.Equal(3, Game.continueCount);
        Main.user.lives = 0;
        ToEndScreen();
        Assert.Contains("refused", Run("tap SceneEndGame.Retry"));
        Run("tap SceneEndGame.GameOver", "wait 0.6");
        Assert.True(Screens.MenuUI.activeSelf);
        Assert.Equal(GameState.Starting, Game.state);
    }
}
