/*
 * Switches between UI screens by hiding every panel, then turning on the panels for the target
 * screen, with each switch hidden behind a vignette fade. A linked list serves as the navigation
 * history. ChangeTo appends the target unless the move is a back move; ChangeBack drops the last
 * entry and reopens the one before it; ChangeToMain clears the list before opening the menu.
 * During a switch, input is off: the vignette rises, the panels swap, user data is saved, then the
 * vignette falls and input returns. Instance is assigned in Start, so other scripts can reach it
 * only after that runs.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SceneChanger : MonoBehaviour
{
    public static SceneChanger Instance;

    public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration preloading;

    public UnityEngine.EventSystems.EventSystem eventSystem;
    /// <summary>
    /// Navigation history where Last is the current screen; Start seeds it with Menu.
    /// </summary>
    public LinkedList<SceneType> scenes = new LinkedList<SceneType>();
    /// <summary>
    /// Seconds for each half of the fade, so a full switch takes twice this long.
    /// </summary>
    public float changeTime = 0.25f;

    public GameObject TopBar, EnergyShopUI, HealthShopUI, Game, GameUI, GamePauseUI, GameEndUI, MenuUI, SpinUI, SkinsUI, SkinsSpriteUI, ChallengeUI, SettingsUI, MissionsUI;

    void Start()
    {
        Instance = this;
        Main.Instance.enabled = true;

        Reset();
        MenuUI.SetActive(true);
        TopBar.SetActive(true);
        scenes.AddFirst(SceneType.Menu);
        // Intro fade that drops vignette intensity from 1 to 0.25, revealing the menu.
        DOTween.To((x) => { preloading.intensity = x; }, 1, 0.25f, changeTime).SetEase(Ease.OutSine).OnComplete(delegate { });
    }

    void Reset()
    {
        Game.SetActive(false);
        GameUI.SetActive(false);
        GamePauseUI.SetActive(false);
        GameEndUI.SetActive(false);
        HealthShopUI.SetActive(false);
        EnergyShopUI.SetActive(false);
        TopBar.SetActive(false);
        MenuUI.SetActive(false);
        ChallengeUI.SetActive(false);
        SkinsUI.SetActive(false);
        SkinsSpriteUI.SetActive(false);
        SpinUI.SetActive(false);
        SettingsUI.SetActive(false);
        MissionsUI.SetActive(false);
    }


    /// <summary>
    /// When isBack is true the target is already last in the history, so it is not appended again.
    /// </summary>
    public void ChangeTo(SceneType type, bool isBack = false)
    {
        // Blocks clicks for the whole transition, so a second change cannot start mid-fade; input
        // comes back only when the fade-out completes.
        eventSystem.enabled = false;

        if (isBack == false)
        {
            scenes.AddLast(type);
        }
        // SetUpdate(true) makes the tween ignore Time.timeScale, so the fade still runs while
        // timescale is zero.
        DOTween.To((x) => { preloading.intensity = x; }, 0.25f, 1, changeTime).SetEase(Ease.InSine).SetUpdate(true).OnComplete(delegate
        {
            // The panel swap happens only at full vignette intensity, so it is never seen half
            // done.
            switch (type)
            {
                case SceneType.Menu: ChangeToMenu(); break;
                case SceneType.Game: ChangeToGame(); break;
                case SceneType.EndGame: ChangeToEndGame(); break;
                case SceneType.Pause: ChangeToPause(); break;
                case SceneType.ShopEnergy: ChangeToEnergyShop(); break;
                case SceneType.ShopHealth: ChangeToHealthShop(); break;
                case SceneType.Skins: ChangeToSkins(); break;
                case SceneType.SkinsSprite: ChangeToSkinsSprite(); break;
                case SceneType.Challenge: ChangeToChallenge(); break;
                case SceneType.Spin: ChangeToSpin(); break;
                case SceneType.Settings: ChangeToSettings(); break;
                case SceneType.Missions: ChangeToMissions(); break;
            }
            Main.user.SaveDirty();
            DOTween.To((x) => { preloading.intensity = x; }, 1, 0.25f, changeTime).SetEase(Ease.OutSine).SetUpdate(true).OnComplete(delegate
            {
                eventSystem.enabled = true; 
            });
        });
    }

    public void ChangeBack()
    {
        // Example: history Menu, Game, Pause becomes Menu, Game, and Game opens without being
        // appended again.
        scenes.RemoveLast();
        ChangeTo(scenes.Last.Value, true);
    }

    public void ChangeToMain()
    {
        // Afterwards the history holds Menu only.
        scenes.Clear();
        ChangeTo(SceneType.Menu, false);
    }

    void ChangeToMenu()
    {
        // Each ChangeTo... helper calls Reset first, so only its own panels remain active.
        Reset();
        MenuUI.SetActive(true);
        TopBar.SetActive(true);
    }

    void ChangeToPause()
    {
        Reset();
        GamePauseUI.SetActive(true);
    }

    void ChangeToGame()
    {
        Reset();
        Game.SetActive(true);
        GameUI.SetActive(true);
    }

    void ChangeToEndGame()
    {
        Reset();
        TopBar.SetActive(true);
        GameEndUI.SetActive(true);
        // Shows an interstitial ad every time the end screen opens.
        GoogleAds.Instance.ShowInterstitial();
    }

    void ChangeToEnergyShop()
    {
        Reset();
        EnergyShopUI.SetActive(true);
        TopBar.SetActive(true);
    }

    void ChangeToHealthShop()
    {
        Reset();
        HealthShopUI.SetActive(true);
        TopBar.SetActive(true);
    }

    void ChangeToSkins()
    {
        Reset();
        SkinsUI.SetActive(true);
        TopBar.SetActive(true);
    }

    void ChangeToSkinsSprite()
    {
        Reset();
        SkinsSpriteUI.SetActive(true);
        TopBar.SetActive(true);
    }

    void ChangeToChallenge()
    {
        Reset();
        ChallengeUI.SetActive(true);
    }

    void ChangeToSpin()
    {
        Reset();
        TopBar.SetActive(true);
        SpinUI.SetActive(true);
    }

    void ChangeToSettings()
    {
        Reset();
        SettingsUI.SetActive(true);
    }

    void ChangeToMissions()
    {
        Reset();
        MissionsUI.SetActive(true);
    }

    public SceneType GetCurrentScene()
    {
        // The target is appended at the start of ChangeTo, so during a fade this already reports
        // the new screen.
        return scenes.Last.Value;
    }
}
