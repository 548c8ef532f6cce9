/*
 * Settings screen that toggles sound and music, each stored as a PlayerPrefs int where 1 means on
 * and a missing key also counts as on. OnEnable syncs the icons and labels from those prefs. Each
 * toggle flips the pref, sets the matching source volume, saves, and relabels. The screen also
 * handles Facebook login and logout, rating and sharing.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class SceneSettings : MonoBehaviour
{
    public Sprite soundOn, soundOff, musicOn, musicOff;
    public Image soundImage, musicImage;
    public GameObject loginFBInfo;
    public TextMeshProUGUI txt_FBLogin, txt_Music, txt_Sound;

    private void OnEnable()
    {
        soundImage.sprite = PlayerPrefs.GetInt("Sound", 1) == 1 ? soundOn : soundOff;
        musicImage.sprite = PlayerPrefs.GetInt("Music", 1) == 1 ? musicOn : musicOff;

        txt_Sound.text = "SOUNDS  " + (PlayerPrefs.GetInt("Sound", 1) == 1 ? "ON" : "OFF");
        txt_Music.text = "MUSIC  " + (PlayerPrefs.GetInt("Music", 1) == 1 ? "ON" : "OFF");

        // When logged in, the login button's parent and the info panel are hidden.
        if (FBConnect.isLoggedIn)
        {
            txt_FBLogin.transform.parent.gameObject.SetActive(false);
            loginFBInfo.SetActive(false);
        }
        else
        {
            txt_FBLogin.text = "LOGIN TO FB";
        }
    }

    public void ToogleSounds()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        // Any nonzero value counts as on and is switched to 0.
        if (PlayerPrefs.GetInt("Sound", 1) != 0)
        {
            soundImage.sprite = soundOff;
            SoundBase.Instance.audioSource.volume = 0;
            PlayerPrefs.SetInt("Sound", 0);
        }
        else
        {
            soundImage.sprite = soundOn;
            SoundBase.Instance.audioSource.volume = 1;
            PlayerPrefs.SetInt("Sound", 1);
        }
        PlayerPrefs.Save();

        txt_Sound.text = "SOUNDS  " + (PlayerPrefs.GetInt("Sound", 1) == 1 ? "ON" : "OFF");
    }

    public void ToogleMusic()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        if (PlayerPrefs.GetInt("Music", 1) != 0)
        {
            musicImage.sprite = musicOff;
            SoundBase.Instance.musicSource.volume = 0;
            PlayerPrefs.SetInt("Music", 0);
        }
        else
        {
            musicImage.sprite = musicOn;
            // Turning music on restores volume 0.2, while sound uses full volume 1.
            SoundBase.Instance.musicSource.volume = 0.2f;
            PlayerPrefs.SetInt("Music", 1);
        }
        PlayerPrefs.Save();

        txt_Music.text = "MUSIC  " + (PlayerPrefs.GetInt("Music", 1) == 1 ? "ON" : "OFF");
    }

    public void Rate()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        Application.OpenURL("market://details?id=sk.lanvemex.one.thousand.pinball.dots");
    }

    public void ShareApp()
    {
        // Opens the native share sheet with a text/html link.
        NativeShare.Share("Check out this game!", null, "http://studio.example/1239872290.html", string.Empty, "text/html", false, "Select sharing app");
    }

    public void ToogleFBLogin()
    {
        if (FBConnect.isLoggedIn)
        {
            FBConnect.Instance.Logout();
            txt_FBLogin.text = "LOGIN TO FB";
            loginFBInfo.SetActive(true);
        }
        else
        {
            FBConnect.Instance.Login(
                (success) =>
                {
                    // Checks the login state itself rather than the success argument.
                    if (FBConnect.isLoggedIn)
                    {
                        txt_FBLogin.transform.parent.gameObject.SetActive(false);
                        loginFBInfo.SetActive(false);
                    }
                }
                );
        }
    }

    public void Back()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeBack();
    }
}
