/*
 * Drives the pause screen through scripted command strings (taps, waits, collisions, key presses,
 * app pause and resume) given to Start and Run, then checks which screen is active, the game
 * state, Main.user values and printed output. Every test returns early when Isolate() is true.
 * After the first Start, each test continues the same session with Run, so later steps see the
 * state left by earlier ones.
 */
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
    [Fact]
    public void PauseShowsTheChallengesAndTheNextTouchAfterUnpauseResumes()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft", "hit main0 board0", "wait 0.1", "tap GamePlay.Pause", "wait 0.6");
        Assert.True(Screens.GamePauseUI.activeSelf);
        Assert.Equal(GameState.Pause, Game.state);
        Assert.Contains("Name \"INCREASE LEVEL\"", Host.Show());
        // The first freed ball and its position are captured while paused so they can be compared
        // after unpausing.
        var dot = Game.freeBalls[0];
        var at = dot.transform.position;
        Run("tap ScenePauseGame.Unpause", "wait 0.6");
        Assert.True(Screens.GameUI.activeSelf);
        // Equal positions show the ball stays frozen after Unpause until the player touches again.
        Assert.Equal(at, dot.transform.position);
        Run("tap Paddle_Base.TouchLeft", "wait 0.2");
        Assert.True(dot.transform.position.y < at.y);
        Assert.Equal(GameState.Starting, Game.state);
    }

    [Fact]
    public void PauseRetryStartsAgainAndGameOverGoesToTheMenu()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "tap GamePlay.Pause", "wait 0.6", "tap ScenePauseGame.Retry", "wait 1");
        Assert.True(Screens.GameUI.activeSelf);
        // Lives go from the 5 shown on the menu to 4 for the first start, then to 3 for the retry,
        // so Retry spends a life too.
        Assert.Equal(3, Main.user.lives);
        Run("tap GamePlay.Pause", "wait 0.6", "tap ScenePauseGame.GameOver", "wait 0.6");
        Assert.True(Screens.MenuUI.activeSelf);
    }

    [Fact]
    public void TheReviewPromptIsAskedOnceFromLevelThree()
    {
        if (Isolate()) return;
        Start();
        // The level is set after Start but before StartGame, so the level-3 rule applies to this
        // game.
        Main.user.level = 3;
        Run("tap SceneMenu.StartGame", "wait 1", "tap GamePlay.Pause", "wait 0.6");
        Assert.Equal(0, Main.user.rated);
    }

    [Fact]
    public void OutOfLivesOnTheMenuTheLevelDropsAndLivesRefill()
    {
        if (Isolate()) return;
        Start();
        Main.user.level = 2;
        Main.user.lives = 1;
        // With one life, starting the game spends it and leaves 0, so Retry is then refused.
        Run("tap SceneMenu.StartGame", "wait 1", "tap GamePlay.Pause", "wait 0.6");
        Assert.Equal(0, Main.user.lives);
        Assert.Contains("refused", Run("tap ScenePauseGame.Retry"));
        Run("tap ScenePauseGame.GameOver", "wait 3");
        // Game over with no lives lowers level 2 to 1 and refills lives to 5.
        Assert.Equal(1, Main.user.level);
        Assert.Equal(5, Main.user.lives);
        Assert.Contains("Score \"1\"", Host.Show());
    }

    [Fact]
    public void TheGameScreenPlaysMusicThatPausesWithTheApp()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1");
        var music = SoundBase.Instance.musicSource;
        Assert.True(music.isPlaying);
        // App pause and resume stop and restart the game music; the in-game pause stops it as
        // well.
        Run("app pause");
        Assert.False(music.isPlaying);
        Run("app resume");
        Assert.True(music.isPlaying);
        Run("tap GamePlay.Pause", "wait 0.6");
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void TheBackKeyPausesAGameAndQuitsFromTheMenu()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "key Escape", "wait 0.6");
        Assert.True(Screens.GamePauseUI.activeSelf);
        Run("tap ScenePauseGame.GameOver", "wait 0.6");
        // On the menu the same Escape key prints a quit line and sets Engine.quitRequested instead
        // of pausing.
        Assert.Contains("[app] quit", Run("key Escape"));
        Assert.True(Engine.quitRequested);
    }
}
