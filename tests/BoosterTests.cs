/*
 * Checks the boosters by driving the app with the host's typed lines: taps, waits, and hits
 * between named objects. Most tests start a game from the menu, tap the left paddle, call
 * GamePlay.ActivateBooster directly, and let time pass with waits. The tests cover an activator
 * hit by a ball, every booster at once and its timeout, the dots freed by the bomb and the flame
 * ball, and start boosters paid for with energy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoosterTests : GameTest
{
    [Fact]
    public void AnActivatorHitByTheBallTurnsOnABooster()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft");
        Game.ActivateBooster(BoosterType.ReplaceSpecialActivators);
        Run("wait 0.5");
        // The activator is read only after the booster has had half a second to run. The hit on
        // "activator0" must turn it on, disable its collider and drop it from the list.
        var activator = Game.specialActivators[0];
        Run("hit main0 activator0");
        Assert.True(activator.isActive);
        Assert.False(activator.GetComponent<Collider2D>().enabled);
        Assert.DoesNotContain(activator, Game.specialActivators);
    }

    [Fact]
    public void EachBoosterHasItsEffectAndEndsWhenItsTimeIsUp()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft");
        var ball = Game.mainBalls[0];
        int activators = Game.specialActivators.Count;
        Game.FlameAtRow(4f);
        Run("wait 1");
        // Every type is started except AnotherMainBall, which needs a position and gets the main
        // ball's at the next line.
        foreach (BoosterType type in System.Enum.GetValues(typeof(BoosterType)))
            if (type != BoosterType.AnotherMainBall) Game.ActivateBooster(type);
        Game.ActivateBooster(BoosterType.AnotherMainBall, ball.transform.position);
        // After 2.5 s each effect must be visible at once. The ball back is at half scale and
        // transparent, free balls are frozen, time runs at 0.5, there is a second main ball, and
        // there are three more activators.
        Run("wait 2.5");
        Assert.Equal(0.5f, ball.back.transform.localScale.x, 2);
        Assert.Equal(0, ball.back.color.a, 2);
        Assert.NotNull(ball.shield);
        Assert.NotNull(ball.bomb);
        Assert.NotNull(ball.flame);
        Assert.True(Game.freeBalls.All(b => b.isFreezed));
        Assert.Equal(0.5f, Time.timeScale, 2);
        Assert.Equal(2, Game.mainBalls.Count);
        Assert.True(Game.doubleScore.isBooster);
        Assert.Equal(activators + 3, Game.specialActivators.Count);
        Assert.True(Paddle_Base.Instance.leftPaddle.isBooster);
        // With 16.5 s gone in total, FlameBall must be the only booster still active, and every
        // other effect must be back to normal.
        Run("wait 14");
        Assert.Equal(new[] { BoosterType.FlameBall }, Game.activeBoosters);
        Assert.Equal(1, ball.back.transform.localScale.x, 2);
        Assert.Equal(1, Time.timeScale, 2);
        Assert.True(ball.bomb == null && ball.shield == null);
        Assert.False(Game.doubleScore.isBooster);
        Assert.False(Paddle_Base.Instance.leftPaddle.isBooster);
    }

    [Fact]
    public void TheBombFreesTheDotsAroundAndTheFlameBallBurnsItsRow()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft");
        Game.ActivateBooster(BoosterType.FlameBall);
        Run("wait 0.5", "hit main0 board0");
        // With the flame ball on, one hit on board0 must free 18 dots, which is the row it burns.
        Assert.Equal(18, Game.freeBalls.Count);
        Game.ActivateBooster(BoosterType.Bomb);
        Run("wait 0.5", "hit main0 board20");
        // The bomb must free at least 5 and at most 20 more dots around board20, on top of the 18
        // already freed.
        Assert.InRange(Game.freeBalls.Count, 18 + 5, 18 + 20);
    }

    [Fact]
    public void StartBoostersSpendEnergyOrOpenTheEnergyShop()
    {
        if (Isolate()) return;
        Start();
        Main.user.level = 5;
        // Start booster 3 costs 3 energy: from the 25 a fresh start has (MenuTests checks this)
        // down to 22. It gives the main ball a flame and hides the start boosters.
        Run("tap SceneMenu.StartGame", "wait 1", "tap GamePlay.AddStartBooster 3");
        Assert.Equal(22, Main.user.energy);
        Assert.NotNull(Game.mainBalls[0].flame);
        Assert.False(Game.startBoosters.activeSelf);
        Assert.Contains("refused", Run("tap GamePlay.AddStartBooster 1"));

        Main.user.energy = 1;
        // With 1 energy the game is retried from the pause screen. Start booster 2 must then leave
        // the energy at 1 and open the energy shop.
        Run("tap ScenePauseGame.Retry", "tap GamePlay.Pause", "wait 0.6", "tap ScenePauseGame.Retry", "wait 1", "tap GamePlay.AddStartBooster 2", "wait 0.6");
        Assert.Equal(1, Main.user.energy);
        Assert.True(SceneChanger.Instance.EnergyShopUI.activeSelf);
    }
}
