/*
 * Checks the three-challenge sets: progress counts only once the challenge screen has been seen.
 * Finishing all three moves the user to the next set, and skipping costs energy. The last test
 * relaunches the app on the same prefs file to prove the set survives a restart.
 */
using System.Linq;
using Xunit;

public class ChallengeTests : GameTest
{
    /// <summary>
    /// All gives the three current challenges, indexed the way the assertions use them.
    /// </summary>
    static Challenge[] All { get { return Challenges.Instance.all; } }

    [Fact]
    public void PlayMovesSeenChallengesAndCompletingAllThreeStartsTheNextSet()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.StartGame", "wait 1", "tap Paddle_Base.TouchLeft", "hit main0 board0");
        // The challenge screen has not been seen yet, so this hit must not count.
        Assert.Equal(0, All[1].value);
        var screen = Run("tap GamePlay.Pause", "wait 0.6", "tap ScenePauseGame.GameOver", "wait 0.6", "tap SceneMenu.ToChallenge", "wait 0.6", "show");
        Assert.Contains("Number \"1\"", screen);
        Assert.Contains("Name \"RELEASE BALLS\"", screen);
        Assert.Contains("Progress \"0 / 100\"", screen);
        Assert.True(Main.user.challengeSeen);

        Run("tap SceneChallenge.StartGame", "wait 1", "tap Paddle_Base.TouchLeft");
        Assert.Equal(GameMode.Level, GamePlay.Instance.gameMode);
        // Setting a value one short of the goal lets a single hit finish the challenge.
        All[2].value = 99;
        Run("hit main0 board0", "wait 1.5", "hit free0 board5", "wait 0.5");
        Assert.Equal(2, All[1].value);
        Assert.True(All[2].isComplete);
        GamePlay.Instance.score = 1;
        Run("hit free1 border", "wait 1");
        Assert.True(All[0].isComplete);
        All[1].value = 99;
        Run("hit main0 board0", "wait 1");
        // Once all three are complete, the user moves to set 2 and gets new types, and the
        // challenge notification slides into view.
        Assert.Equal(2, Main.user.challenge);
        Assert.Equal(new[] { ChallengeType.Score, ChallengeType.FreeBallsWithNormalBalls, ChallengeType.HitBoosters }, All.Select(c => c.type));
        Assert.True(Notifications.Instance.challenge.anchoredPosition.y < 1);
    }

    [Fact]
    public void SkippingCostsTenEnergyOrOpensTheShopAndTheSetIsKept()
    {
        if (Isolate()) return;
        var screen = Start("tap SceneMenu.ToChallenge", "wait 0.6", "tap SceneChallenge.Skip", "show");
        // A skip costs 10 of the 25 starting energy, leaving 15, and shows set 2.
        Assert.Equal(15, Main.user.energy);
        Assert.Contains("Number \"2\"", screen);
        Assert.Contains("Name \"SCORE\"", screen);
        // Below the 10 a skip costs, the tap opens the energy shop instead.
        Main.user.energy = 9;
        Run("tap SceneChallenge.Skip", "wait 0.6");
        Assert.True(SceneChanger.Instance.EnergyShopUI.activeSelf);
        All[0].value = 7;
        Challenges.Instance.Save();
        Run("quit");
        // The saved value 7 and the set must come back after a relaunch on the same prefs file.
        Relaunch(nameof(TheChallengeSetIsKept));
    }

    void TheChallengeSetIsKept()
    {
        Start();
        Assert.Equal(2, Main.user.challenge);
        Assert.Equal(ChallengeType.Score, All[0].type);
        Assert.Equal(7, All[0].value);
        Assert.Equal(210, All[0].max);
        Assert.Equal(1, Challenges.Instance.levels[ChallengeType.IncreaseLevel]);
    }
}
