/*
 * Covers gameplay: how level, classic and hard modes start, the paddle launch, freeing and
 * breaking board dots, score doubling, obstacles, board descent and level-up. Collisions are
 * scripted with "hit" commands that name objects by list and index (main0, free0, board3,
 * obstacle0, activator, border). Direct calls such as FlameAtRow, or setting Game.score, reach a
 * state quickly before it is checked. FreeDots is a shared helper that frees dots and lets them
 * settle below the board.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>Frees n dots with the main ball and lets them fall below the board.</summary>
    void FreeDots(int n)
    {
        // board0 is hit n times, and a single wait afterwards lets all the freed dots fall
        // together.
        for (int i = 0; i < n; i++) Run("hit main0 board0");
        Run("wait 1.5");
    }

    [Fact]
    public void LevelGameSpendsALifeAndSetsTheBoard()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1");
        // Starting a level game spends a life, so the 5 lives shown on the menu become 4.
        Assert.Equal(4, Main.user.lives);
        // The board has 11 x 18 = 198 cells, split between plain dots and special activators.
        Assert.Equal(11 * 18, Game.boardBalls.Count + Game.specialActivators.Count);
        Assert.Equal(new Vector3(0, -4, 0), Game.mainBalls.Single().transform.position);
        // In level mode the score starts at 55 and counts down; the level-up test below raises the
        // level when it reaches zero.
        Assert.Equal("55", Game.scoreLabel.text);
        Assert.Contains("Continue \"O\" x3", Host.Show());
        Assert.True(Game.tutorial.gesture1.gameObject.activeSelf);
        Assert.False(Game.startBoosters.activeSelf);
    }

    [Fact]
    public void ClassicAndHardStartAtZeroWithOneContinueOnceUnlocked()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.NextGameMode", "tap SceneMenu.StartGame", "wait 1");
        // At the default level, the mode switch and start leave the menu up; after the level is
        // raised to 25, another NextGameMode press reaches Hard.
        Assert.True(SceneChanger.Instance.MenuUI.activeSelf);
        Main.user.level = 25;
        Run("tap SceneMenu.NextGameMode", "tap SceneMenu.StartGame", "wait 1");
        Assert.Equal(GameMode.Hard, Game.gameMode);
        Assert.Equal("0", Game.scoreLabel.text);
        Assert.Equal(1, Game.continueCount);
        // Hard mode does not spend a life, so lives stay at 5, and it allows one continue.
        Assert.Equal(5, Main.user.lives);
        Assert.True(Game.startBoosters.activeSelf);
    }

    [Fact]
    public void PaddlesStartPlayAndFreedDotsBreakAndScore()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft");
        Assert.Equal(GameState.Playing, Game.state);
        Assert.False(Game.tutorial.gesture1.gameObject.activeSelf);
        Assert.True(Game.mainBalls[0].isActive);
        Assert.True(Game.mainBalls[0].rigid.velocity.y > 0);

        // The dot is captured by board index before the hit, because once freed it is expected in
        // freeBalls as the same object.
        var dot = Game.boardBalls[3];
        Run("hit main0 board3", "wait 1.5");
        Assert.Same(dot, Game.freeBalls.Single());
        Assert.True(dot.transform.position.y < 3.9f);
        var other = Game.boardBalls[7];
        Run("hit free0 board7", "wait 0.5");
        // A free dot that frees another board dot raises its own freeCount to 2 and fades to alpha
        // 0.75.
        Assert.Equal(2, dot.freeCount);
        Assert.Equal(0.75f, dot.front.color.a, 3);
        Assert.True(other.isFree);
        Run("hit free0 border", "wait 0.2");
        // Breaking the free dot on the border lowers the level score from 55 to 54 and removes it
        // from freeBalls.
        Assert.Equal(54, Game.score);
        Assert.DoesNotContain(dot, Game.freeBalls);
    }

    [Fact]
    public void FiveNormalDotsInARowDoubleTheScoreAndClassicCountsUp()
    {
        if (Isolate()) return;
        Start();
        Main.user.level = 5;
        Run("tap SceneMenu.NextGameMode", "tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft");
        FreeDots(6);
        for (int i = 0; i < 6; i++) Run("hit free0 border");
        Assert.True(Game.doubleScore.isActive);
        // Six breaks give 8 points, more than one per dot, once doubling is active.
        Assert.Equal(8, Game.score);
    }

    [Fact]
    public void ManyFreeDotsBringAnObstacleThatExplodesDotsAndBreaks()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft");
        // FlameAtRow frees many dots at once (more than 20), enough to bring an obstacle without
        // many scripted hits.
        Game.FlameAtRow(4.7f);
        Run("wait 0.2");
        Assert.True(Game.freeBalls.Count > 20);
        var obstacle = Game.obsticles.Single();
        var dot = Game.freeBalls[1];
        Run("hit free1 obstacle0");
        Assert.True(dot.isExploded);
        Run("hit main0 obstacle0", "wait 1.1");
        // Unity's overloaded == treats a destroyed object as null, so a plain comparison is used
        // rather than Assert.Null.
        Assert.True(obstacle == null);
        Assert.Empty(Game.obsticles);
    }

    [Fact]
    public void ClearingTheLowestRowMovesTheBoardDownAndAddsRows()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft");
        // The row count is taken right after the flame call, before the wait in which new rows can
        // be added.
        Game.FlameAtRow(4f);
        int left = Game.boardBalls.Count + Game.specialActivators.Count;
        Run("wait 0.2");
        Assert.True(Creator.Instance.BallsMoving.transform.position.y < 0);
        Assert.True(Game.boardBalls.Count + Game.specialActivators.Count > left);
    }

    [Fact]
    public void LevelScoreReachingZeroRaisesTheLevel()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft");
        // A score of 1 means breaking one freed dot brings the level score to zero.
        Game.score = 1;
        FreeDots(1);
        Run("hit free0 border", "wait 1");
        Assert.Equal(2, Main.user.level);
        Assert.Equal(4, Main.user.lives);
        // Level 2 does not spend another life, so lives stay at 4, and its score starts at 60
        // where level 1 started at 55.
        Assert.Equal(60, Game.score);
        Assert.Equal("LEVEL 2", Notifications.Instance.newLevelTitle.text);
        // The level banner shows the new title, and an anchored y below 1 is taken to mean it is
        // shown.
        Assert.True(Notifications.Instance.newLevel.anchoredPosition.y < 1);
    }
}
