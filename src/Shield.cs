/*
 * Grows in over 0.5 s and removes itself after 10 s through Explode. Explode clears the Shield
 * entry from the active boosters and shrinks the object before destroying it. Any ball other than
 * a main ball that enters the trigger is told it was hit.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Shield : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(1f, 0.5f).SetEase(Ease.OutSine);

        Invoke("Explode", 10);
    }

    public void Explode()
    {
        GamePlay.Instance.activeBoosters.Remove(BoosterType.Shield);
        transform.DOKill();
        transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InOutSine).OnComplete(() => { Destroy(gameObject); });
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        Ball ball = col.gameObject.GetComponent<Ball>();
        if (ball != null)
        {
            if (!(ball is MainBall))
                ball.HitByShield();
        }
    }
}
