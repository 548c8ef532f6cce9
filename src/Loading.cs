/*
 * Loads the "Game" scene in the background but holds back its activation until at least two
 * seconds have passed, which the Invoke of ShowScene marks. It then raises the vignette intensity
 * from 0.25 to 1 over 0.25 s on unscaled time. When that tween completes, it lets the pending load
 * activate, or loads the scene directly if the scene manager doesn't find it.
 */
using DG.Tweening;
using ElviRia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration preloading;

    AsyncOperation async;
    bool showScene;
    Scene nextScene;

    void Start()
    {
        NetworkTime.GetServerTime();

        Invoke("ShowScene", 2);
        StartCoroutine(LoadSceneCoroutine());
    }

    void ShowScene()
    {
        showScene = true;
    }

    IEnumerator LoadSceneCoroutine()
    {
        async = SceneManager.LoadSceneAsync("Game");
        // Holding activation keeps the load pending after it has finished, so the scene switch
        // waits for the intro and the fade.
        async.allowSceneActivation = false;

        while (!showScene)
        {
            yield return null;
        }

        DOTween.To(v => { preloading.intensity = v; }, 0.25f, 1, 0.25f).SetEase(Ease.InSine).SetUpdate(true).OnComplete(() =>
        {
            nextScene = SceneManager.GetSceneByName("Game");
            // If the scene can't be found by name, a synchronous load is used as the fallback.
            if (nextScene.IsValid())
            {
                async.allowSceneActivation = true;
            }
            else
            {
                SceneManager.LoadScene("Game");
            }
        });
    }
}
