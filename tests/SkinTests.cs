/*
 * Checks skin unlocking and selection: a skin above the user's level needs an energy unlock, a
 * sprite skin the user cannot afford sends them to the energy shop, and the chosen skin and sprite
 * dress the main ball of the next game. The choices are checked again after a relaunch.
 */
using System.Linq;
using Xunit;

public class SkinTests : GameTest
{
    [Fact]
    public void SkinsUnlockByLevelOrEnergyAndTheChosenOnesDressTheNextMainBall()
    {
        if (Isolate()) return;
        Start();
        Main.user.level = 10;
        Main.user.energy = 60;
        var screen = Run("tap SceneMenu.ToSkins", "wait 0.6", "show");
        Assert.Contains("Skin1\n      Preview", screen);
        Assert.Contains("Skin2\n      Locked \"LEVEL 20\"", screen);
        // Setting a locked skin is ignored, so skin stays 0.
        Run("tap SceneSkins.Set Skin2");
        Assert.Equal(0, Main.user.skin);
        // Unlocking costs energy: 60 before and 10 after, so 50 is spent.
        Run("tap SceneSkins.Unlock", "tap SceneSkins.Set Skin2");
        Assert.Equal(2, Main.user.skin);
        Assert.Equal(10, Main.user.energy);
        Assert.Contains("Skin2\n      Selected \"SELECTED\"\n      Preview", Host.Show());
        Run("tap SceneSkins.Back", "wait 0.6", "tap SceneMenu.ToSkinsSprite", "wait 0.6", "tap SceneSkinsSprite.Unlock", "wait 0.6");
        // With only 10 energy left, unlocking a sprite skin opens the energy shop instead.
        Assert.True(SceneChanger.Instance.EnergyShopUI.activeSelf);
        Run("tap SceneShopEnergy.Back", "wait 0.6", "tap SceneSkinsSprite.Set BallSkin1");
        Assert.Equal(1, Main.user.skinSprite);
        Run("tap SceneSkinsSprite.Back", "wait 0.6", "tap SceneMenu.StartGame", "wait 1");
        var ball = GamePlay.Instance.mainBalls.Single();
        // The main ball takes sprite 1 for its back and the tail prefab for skin 2.
        Assert.Equal("BallSprite1", ball.back.sprite.name);
        Assert.Equal("Tail2(Clone)", ball.tail.name);
        Run("quit");
        Relaunch(nameof(TheChosenSkinsAreKept));
    }

    void TheChosenSkinsAreKept()
    {
        Start();
        Assert.Equal(2, Main.user.skin);
        Assert.Equal(1, Main.user.skinSprite);
        Assert.True(Main.user.unlockedSkins);
    }
}
