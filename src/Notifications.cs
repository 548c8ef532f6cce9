/*
 * Plays the level-up sound and bounces a banner down to anchored y 0, then eases it back to y 50.
 * Instance is set in Start, so other code can reach it only after that.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class Notifications : MonoBehaviour
{
    public static Notifications Instance;
    public RectTransform challenge;
    public RectTransform newLevel;
    public TextMeshProUGUI newLevelTitle;

    private void Start()
    {
        Instance = this;
    }

    public void ShowChallengeCompleted()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.nextLevel);
        challenge.DOAnchorPosY(0f, 1).SetEase(Ease.OutBounce);
        // Both tweens start at once; the delay of 3 lets the 1 s bounce finish, so the banner
        // rests for about 2 s before rising.
        challenge.DOAnchorPosY(50f, .5f).SetEase(Ease.InSine).SetDelay(3);
    }

    public void ShowIncreasedLevel()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.nextLevel);
        newLevelTitle.text = "LEVEL " + Main.user.level;
        newLevel.DOAnchorPosY(0f, 1).SetEase(Ease.OutBounce);
        newLevel.DOAnchorPosY(50f, .5f).SetEase(Ease.InSine).SetDelay(3);
    }
}
