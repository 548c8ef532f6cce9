/*
 * Animates a popup in by fading it from transparent and scaling it from half size with an
 * overshoot, and switches on the shared shadow held by Popups_Base. Hide reverses both tweens and
 * deactivates the object once the scale-down finishes. The other handlers play a click and open
 * the native share sheet or the store page.
 */
using DG.Tweening;
using ElviRia;
using UnityEngine;

public class Popup : MonoBehaviour
{
    public CanvasGroup group;

    public void Show()
    {
        gameObject.SetActive(true);
        group.alpha = 0;
        group.DOFade(1, 0.5f);
        transform.localScale = Vector3.one * 0.5f;
        transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);

        Popups_Base.Instance.shadow.SetActive(true);
    }

    public void ShareApp()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        NativeShare.Share("Check out this game!", null, "http://share.example/game.html", string.Empty, "text/html", false, "Select sharing app");
    }

    public void Rate()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        Application.OpenURL("market://details?id=com.example.pinball");
    }

    public void Hide()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);

        // Running tweens are killed first so that an unfinished Show can't override the fade-out.
        group.DOKill();
        group.DOFade(0, 0.5f);
        transform.DOKill();
        transform.DOScale(0.5f, 0.5f).SetEase(Ease.InBack).OnComplete(() => gameObject.SetActive(false));

        // The shadow goes off at once and doesn't wait for the closing animation.
        Popups_Base.Instance.shadow.SetActive(false);
    }
}
