/*
 * Checks the settings screen: sound and music toggles change the audio volumes and are kept across
 * a relaunch, Rate and Share print their platform actions, and Facebook sign-in and sign-out
 * change which login widgets the screen shows.
 */
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void SoundAndMusicToggleTheirVolumeAndAreKept()
    {
        if (Isolate()) return;
        var screen = Start("tap SceneMenu.Settings", "wait 0.6", "tap SceneSettings.ToogleSounds", "tap SceneSettings.ToogleMusic", "show");
        Assert.Contains("Sounds \"SOUNDS  OFF\"", screen);
        Assert.Contains("Music \"MUSIC  OFF\"", screen);
        // Switching off sets the volume to 0; switching music back on restores 0.2.
        Assert.Equal(0, SoundBase.Instance.audioSource.volume);
        Assert.Equal(0, SoundBase.Instance.musicSource.volume);
        Run("tap SceneSettings.ToogleMusic");
        Assert.Equal(0.2f, SoundBase.Instance.musicSource.volume);
        Run("quit");
        // The relaunched run expects sounds still off and music back on.
        Relaunch(nameof(TheSoundSettingIsKept));
    }

    void TheSoundSettingIsKept()
    {
        var screen = Start("tap SceneMenu.Settings", "wait 0.6", "show");
        Assert.Contains("Sounds \"SOUNDS  OFF\"", screen);
        Assert.Contains("Music \"MUSIC  ON\"", screen);
        Assert.Equal(0, SoundBase.Instance.audioSource.volume);
    }

    [Fact]
    public void SettingsRateShareAndSignInAndOutOfFacebook()
    {
        if (Isolate()) return;
        Start("tap SceneMenu.Settings", "wait 0.6");
        Assert.Contains("[app] open market://", Run("tap SceneSettings.Rate"));
        Assert.Contains("[share] Select sharing app", Run("tap SceneSettings.ShareApp"));
        // Before login the button reads LOGIN TO FB. While signed in, neither FacebookLogin nor
        // FacebookInfo appears; after signing out FacebookInfo appears.
        Assert.Contains("FacebookLogin\n      Label \"LOGIN TO FB\"", Host.Show());
        Assert.Contains("[facebook] signed in", Run("tap SceneSettings.ToogleFBLogin"));
        Assert.True(FBConnect.isLoggedIn);
        var screen = Host.Show();
        Assert.DoesNotContain("FacebookLogin", screen);
        Assert.DoesNotContain("FacebookInfo", screen);
        Assert.Contains("[facebook] signed out", Run("tap SceneSettings.ToogleFBLogin"));
        Assert.False(FBConnect.isLoggedIn);
        Assert.Contains("FacebookInfo", Host.Show());
        Run("tap SceneSettings.Back", "wait 0.6");
        Assert.True(SceneChanger.Instance.MenuUI.activeSelf);
    }
}
