/*
 * Checks the menu and the shops. It covers cycling game modes with their titles, scores and locks,
 * and the energy shop with the unpaid store the host answers with. A paid store is added whose
 * purchases go straight to Purchaser. It also checks the health shop selling lives and infinite
 * lives, the back stack of shop screens, and the missions popup.
 */
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void GameModesCycleAndShowTheirTitleScoreAndLock()
    {
        if (Isolate()) return;
        Start();
        Main.user.hard = 7;
        // The next mode after the level mode is Classic. It stays locked below level 5 and shows
        // that level in place of a score.
        var screen = Run("tap SceneMenu.NextGameMode", "show");
        Assert.Contains("Title \"CLASSIC\"", screen);
        Assert.Contains("Play \"LOCKED\"", screen);
        Assert.Contains("Score \"LEVEL 5\"", screen);
        Assert.Contains("Lives \"---\"", screen);
        Main.user.level = 25;
        // At level 25 the next mode is Hard, which shows the hard best of 7. One more step wraps
        // back to the level mode, which shows level 25 and 5 lives.
        screen = Run("tap SceneMenu.NextGameMode", "show");
        Assert.Contains("Title \"HARD\"", screen);
        Assert.Contains("Play \"PLAY\"", screen);
        Assert.Contains("Score \"7\"", screen);
        screen = Run("tap SceneMenu.NextGameMode", "show");
        Assert.Contains("Score \"25\"", screen);
        Assert.Contains("Lives \"5\"", screen);
        Assert.Contains("Title \"HARD\"", Run("tap SceneMenu.PreviousGameMode", "show"));
    }

    [Fact]
    public void TheEnergyShopShowsItsPacksAndTheStoreAnswersUnpaid()
    {
        if (Isolate()) return;
        Start("tap EnergyBar.Touched", "wait 0.6");
        var screen = Host.Show();
        Assert.Contains("Amount0 \"+10\"", screen);
        Assert.Contains("Amount2 \"+150\"", screen);
        Assert.Contains("[store] purchase of energy_pack_1 declined", Run("tap SceneShopEnergy.BuyPack 0"));
        // A declined purchase must leave the starting 25 energy untouched.
        Assert.Equal(25, Main.user.energy);
    }

    class PaidStore : IStoreController
    {
        public ProductCollection products { get; } = new ProductCollection(Purchaser.coinsPacks.Select(id => new Product(id, "2,99 €")));
        public void InitiatePurchase(string productId) { Purchaser.Instance.ProcessPurchase(new PurchaseEventArgs(products.WithID(productId))); }
    }

    [Fact]
    public void APaidPackAddsItsEnergy()
    {
        if (Isolate()) return;
        Start();
        Purchaser.Instance.OnInitialized(new PaidStore(), null);
        Assert.Contains("Price1 \"2,99 €\"", Run("tap EnergyBar.Touched", "wait 0.6", "tap SceneShopEnergy.BuyPack 1", "show"));
        // Pack 1 adds 50 energy: 25 + 50 = 75, and the energy bar shows it.
        Assert.Equal(75, Main.user.energy);
        Assert.Contains("Amount \"75\"", Host.Show());
    }

    [Fact]
    public void TheHealthShopSellsLivesAndInfiniteLivesForEnergy()
    {
        if (Isolate()) return;
        Start("tap HealthBar.Touched", "wait 0.6", "tap SceneShopHealth.Buy 1");
        // Life pack 1 costs 12 energy (25 - 12 = 13) and brings the lives to 8.
        Assert.Equal(13, Main.user.energy);
        Assert.Equal(8, Main.user.lives);
        Assert.DoesNotContain("Sparkle", Run("wait 2", "show"));
        // Infinite lives cost more than the 13 energy left, so the tap opens the energy shop and
        // energy stays at 13.
        Run("tap SceneShopHealth.BuyInfinity", "wait 0.6");
        Assert.Equal(13, Main.user.energy);
        Assert.True(Screens.EnergyShopUI.activeSelf);
        Main.user.energy = 60;
        Run("tap HealthBar.Touched", "wait 0.6");
        Assert.True(Screens.HealthShopUI.activeSelf);
        Run("tap SceneShopHealth.BuyInfinity", "wait 0.6");
        Assert.True(Main.user.infinityLife);
        // With 60 energy the purchase costs 50, leaving 10, and returns to the menu. After that,
        // touching the health bar no longer opens the shop.
        Assert.Equal(10, Main.user.energy);
        Assert.True(Screens.MenuUI.activeSelf);
        Assert.Contains("InfinityLives \"INFINITE\"", Host.Show());
        Run("tap HealthBar.Touched", "wait 0.6");
        Assert.True(Screens.MenuUI.activeSelf);
    }

    [Fact]
    public void ShortOfEnergyTheHealthShopGoesBackToTheEnergyShopBeforeIt()
    {
        if (Isolate()) return;
        Start("tap EnergyBar.Touched", "wait 0.6", "tap HealthBar.Touched", "wait 0.6");
        Main.user.energy = 0;
        // The screens form a stack. Being short of energy in a health shop opened from the energy
        // shop goes back to that energy shop rather than stacking a new one.
        Run("tap SceneShopHealth.Buy 0", "wait 0.6");
        Assert.True(Screens.EnergyShopUI.activeSelf);
        Assert.Equal(new[] { SceneType.Menu, SceneType.ShopEnergy }, Screens.scenes);
        Run("tap HealthBar.Touched", "wait 0.6", "tap EnergyBar.Touched", "wait 0.6", "tap HealthBar.Touched", "wait 0.6");
        Assert.True(Screens.HealthShopUI.activeSelf);
        // Opening a shop that is already on the stack returns to it, so the stack ends as Menu,
        // ShopEnergy, ShopHealth and not longer.
        Assert.Equal(new[] { SceneType.Menu, SceneType.ShopEnergy, SceneType.ShopHealth }, Screens.scenes);
    }

    [Fact]
    public void TheMissionsPopupSharesRatesAndHides()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.ToMissions", "wait 0.6");
        var popups = Popups_Base.Instance;
        Assert.True(popups.popup.gameObject.activeSelf && popups.shadow.activeSelf);
        Assert.Contains("[share] Select sharing app: Check out this game!", Run("tap Popup.ShareApp"));
        Assert.Contains("[app] open market://", Run("tap Popup.Rate"));
        Run("tap Popup.Hide", "wait 0.6");
        // Hide must turn off both the popup and its shadow.
        Assert.False(popups.popup.gameObject.activeSelf || popups.shadow.activeSelf);
    }
}
