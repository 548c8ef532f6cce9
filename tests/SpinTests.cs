/*
 * Checks the prize wheel and the activity claim. A spin awards 1 to 3 lives or energy once it
 * finishes, only one spin is allowed per hour, and the spin timer survives a relaunch. Play time
 * spent with the app paused does not count toward the ten-minute activity claim, and without
 * server time the wheel is off and cannot be opened.
 */
using UnityEngine;
using Xunit;

public class SpinTests : GameTest
{
    [Fact]
    public void TheWheelSpinsOnceAnHourForAPrizeAndItsTimerSurvivesARestart()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.ToSpin", "wait 0.6");
        Assert.True(Screens.SpinUI.activeSelf);
        // The timer already shows about 59 minutes, so Invalidate clears it to allow a spin.
        Assert.Contains("SpinTime \"59 : 5", Host.Show());
        Main.timerSpin.Invalidate();
        int before = Main.user.lives + Main.user.energy;
        Run("tap SceneSpin.Spin", "wait 1");
        Assert.True(Main.timerSpin.isActive);
        // The prize is not added one second into the spin, only after the wheel finishes.
        Assert.Equal(before, Main.user.lives + Main.user.energy);
        Run("wait 15");
        int won = Main.user.lives + Main.user.energy - before;
        Assert.InRange(won, 1, 3);
        var angle = Screens.SpinUI.GetComponent<SceneSpin>().spinWheel.eulerAngles;
        Run("tap SceneSpin.Spin", "wait 11");
        // A second spin inside the hour leaves the wheel angle and the totals unchanged.
        Assert.Equal(angle, Screens.SpinUI.GetComponent<SceneSpin>().spinWheel.eulerAngles);
        Assert.Equal(before + won, Main.user.lives + Main.user.energy);
        Main.timerSpin.Invalidate();
        // Leaving the screen during a spin still pays out its prize.
        Run("tap SceneSpin.Spin", "wait 1", "tap SceneSpin.Back", "wait 15");
        Assert.InRange(Main.user.lives + Main.user.energy - before - won, 1, 3);
        Run("quit");
        Relaunch(nameof(TheSpinTimerRunsOn));
    }

    void TheSpinTimerRunsOn()
    {
        Start();
        Assert.True(Main.timerSpin.isActive);
        Assert.InRange(Main.timerSpin.GetTimeLeft().TotalMinutes, 59, 60);
    }

    [Fact]
    public void TenMinutesOfPlayEarnTheActivityClaim()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.ToSpin", "wait 0.6");
        // The 5 paused seconds do not count, so 598 counted seconds are not yet enough and energy
        // stays 25; 2 more seconds reach 600 and the claim adds one.
        Run("app pause", "wait 5", "app resume", "wait 598", "tap SceneSpin.ClaimActivity");
        Assert.Equal(25, Main.user.energy);
        Assert.Contains("Activity \"00 : 0", Host.Show());
        Run("wait 2", "tap SceneSpin.ClaimActivity");
        Assert.Equal(26, Main.user.energy);
        Assert.True(Main.timerActivity.isActive);
    }

    [Fact]
    public void WithoutServerTimeTheSpinButtonIsOffAndTheWheelGoesBack()
    {
        if (Isolate()) return;
        Boot();
        // Setting port 1 before the wait leaves the game without server time.
        NetworkTime.port = 1;
        Run("wait 3");
        Assert.Contains("Spin \"SPIN\" [off]", Host.Show());
        Assert.Contains("refused", Run("tap SceneMenu.ToSpin"));
        // Forcing the Spin screen anyway sends the player back to the menu within 1.2 seconds.
        Screens.ChangeTo(SceneType.Spin);
        Run("wait 1.2");
        Assert.True(Screens.MenuUI.activeSelf);
    }
}
