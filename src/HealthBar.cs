/*
 * Shows the user's lives, or an infinity bar when lives are unlimited, and refreshes through
 * OnLivesChange while enabled. In level mode at game over or pause, it shows one more life than
 * the current count and flashes it in a looping tween. The loop is killed on disable. Tapping
 * opens the health shop, or returns to it when it sits directly beneath the current scene.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public static HealthBar Instance;

    public TextMeshProUGUI text;
    public GameObject infinityLifeBar;
    public GameObject particle;
    public Color cBad;

    Sequence sequence;

    private void Awake()
    {
        Instance = this;
    }

    public void UpdateState(bool isAdding)
    {
        if (GamePlay.Instance.gameMode != GameMode.Level)
        {
            // Outside level mode, the count is hidden as "---" in the menu, at game over or at
            // pause, except while the health shop is the current scene.
            if (SceneChanger.Instance.GetCurrentScene() != SceneType.ShopHealth && (SceneChanger.Instance.GetCurrentScene() == SceneType.Menu || GamePlay.Instance.state == GameState.GameOver || GamePlay.Instance.state == GameState.Pause))
            {
                text.text = "---";
            }
            else
            {
                text.text = Main.user.lives.ToString();
            }
        }
        else
        {
            text.text = Main.user.lives.ToString();
        }

        // Unlimited lives swap the number for the infinity bar.
        text.gameObject.SetActive(!Main.user.infinityLife);
        infinityLifeBar.SetActive(Main.user.infinityLife);

        if (isAdding)
        {
            Adding();
        }

        if (GamePlay.Instance != null)
        {
            if (GamePlay.Instance.gameMode == GameMode.Level)
			{
                if (GamePlay.Instance.state == GameState.GameOver || GamePlay.Instance.state == GameState.Pause)
                {
                    AnimateLifeWarning();
                }
            }
        }
    }

    public void Adding()
    {
        particle.SetActive(true);
        // Tweens on this transform are rewound to their start first, so repeated adds don't stack
        // the punch on a scale that is already enlarged.
        transform.DOGoto(0f);
        transform.DOPunchScale(Vector3.one * 0.25f, 1f);
    }

    private void OnEnable()
    {
        UpdateState(false);
        Main.user.OnLivesChange += UpdateState;
    }

    private void OnDisable()
    {
        Main.user.OnLivesChange -= UpdateState;
		// Stops the warning loop and restores the text colour, so the bar comes back plain the
		// next time it is enabled.
		if (sequence != null)
		{
            sequence.Kill();
            sequence = null;
            text.color = Color.white;
        }
    }


    public void Touched()
    {
        if (SceneChanger.Instance.GetCurrentScene() == SceneType.ShopHealth || Main.user.infinityLife)
        {
            return;
        }

        SoundBase.PlayOneShot(SoundBase.Instance.click);

        // If the health shop is the previous scene, the bar goes back to it instead of pushing
        // another copy onto the scene list.
        if (SceneChanger.Instance.scenes.Last.Previous != null)
        {
            if (SceneChanger.Instance.scenes.Last.Previous.Value == SceneType.ShopHealth)
            {
                SceneChanger.Instance.ChangeBack();
                return;
            }
        }

        SceneChanger.Instance.ChangeTo(SceneType.ShopHealth);
    }

    public void UnsubscribeLivesChange()
    {
        Main.user.OnLivesChange -= UpdateState;
    }

    public void AnimateLifeWarning()
    {
        // Displays lives + 1. Each loop fades to white over 0.25 s, waits 0.25 s, then fades to
        // cBad over 0.25 s, for a 0.75 s cycle.
        text.text = (Main.user.lives + 1).ToString();
        sequence.Kill();
        sequence = DOTween.Sequence().Append(text.DOColor(Color.white, 0.25f)).Append(text.DOColor(cBad, 0.25f).SetDelay(0.25f)).SetLoops(-1);
    }

    public void AnimateRefillLives()
    {
        UpdateState(true);
    }
}
