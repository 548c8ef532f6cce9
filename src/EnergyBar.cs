/*
 * Shows the user's energy and refreshes through OnEnergyChange while enabled. When energy is
 * added, it plays a particle and a scale punch. Tapping opens the energy shop unless that shop is
 * already the top scene.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class EnergyBar : MonoBehaviour
{
    public TextMeshProUGUI text;
    public GameObject particle;

    public void UpdateState(bool isAdding)
    {
        text.text = Main.user.energy.ToString();
        if (isAdding)
        {
            Adding();
        }
    }

    public void Adding()
    {
        particle.SetActive(true);
        transform.DOPunchScale(Vector3.one * 0.25f, 1f);
    }

    private void OnEnable()
    {
        UpdateState(false);
        // The display is refreshed before subscribing, so a newly shown bar is already current.
        Main.user.OnEnergyChange += UpdateState;
    }

    private void OnDisable()
    {
        Main.user.OnEnergyChange -= UpdateState;
    }

    public void Touched()
    {
        if (SceneChanger.Instance.scenes.Last.Value == SceneType.ShopEnergy)
        {
            return;
        }

        SoundBase.PlayOneShot(SoundBase.Instance.click);

        SceneChanger.Instance.ChangeTo(SceneType.ShopEnergy);
    }
}
