/*
 * Shows two hand-gesture sprites at fixed spots on the left and right, fades them in, and loops a
 * punch of position and scale without end. Every tween uses unscaled time, so the hints keep
 * moving while time is stopped. Disable finishes all tweens and hides both gestures.
 */
using DG.Tweening;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public Transform gesture1;
    public Transform gesture2;

    public SpriteRenderer sp1;
    public SpriteRenderer sp2;

    public void Enable()
    {
        // Old tweens are cleared so that repeated Enable calls don't stack extra looping punches
        // on top of each other.
        sp1.DOKill(true);
        sp2.DOKill(true);
        gesture1.DOKill();
        gesture2.DOKill();

        gesture1.gameObject.SetActive(true);
        gesture2.gameObject.SetActive(true);

        gesture1.localPosition = new Vector3(-4.2f, -5.89f, -5f);
        gesture2.localPosition = new Vector3(4.2f, -5.89f, -5f);

        gesture1.localScale = new Vector3(0.1569139f, 0.1569139f, 1);
        gesture2.localScale = new Vector3(0.1569139f, 0.1569139f, 1);

        // The sprites start fully transparent and fade to white over 0.25 s.
        sp1.color = Color.clear;
        sp2.color = Color.clear;

        sp1.DOColor(Color.white, 0.25f).SetUpdate(true);
        sp2.DOColor(Color.white, 0.25f).SetUpdate(true);

        gesture1.DOPunchPosition(new Vector2(0, 0.1f), 1f, 1, 1f).SetLoops(-1).SetUpdate(true);
        gesture1.DOPunchScale(new Vector2(-0.03f, -0.03f), 1f, 1, 1f).SetLoops(-1).SetUpdate(true);

        gesture2.DOPunchPosition(new Vector2(0, 0.1f), 1f, 1, 1f).SetLoops(-1).SetUpdate(true);
        gesture2.DOPunchScale(new Vector2(-0.03f, -0.03f), 1f, 1, 1f).SetLoops(-1).SetUpdate(true);
    }

    public void Disable()
    {
        // Completing before killing leaves the sprites at their final values before they are
        // hidden.
        sp1.DOKill(true);
        sp2.DOKill(true);
        gesture1.DOKill(true);
        gesture2.DOKill(true);

        gesture1.gameObject.SetActive(false);
        gesture2.gameObject.SetActive(false);
    }
}
