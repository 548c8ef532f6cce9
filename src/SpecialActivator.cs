/*
 * A booster pickup that registers with GamePlay on Awake. On its first collision with a ball, it
 * picks a random booster from a pool shaped by the boosters already active and hands it to
 * GamePlay. It then unregisters, plays a punch animation and fade, and destroys itself after 2 s.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SpecialActivator : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public bool isActive;

    void Awake()
    {
        GamePlay.Instance.specialActivators.Add(this);
    }

    public void StartingAnimation()
    {
        spriteRenderer.color = new Color(0, 1, 0, 0);
        transform.localScale = Vector3.zero;
        spriteRenderer.DOColor(Color.white, 1f).SetEase(Ease.InOutElastic);
        transform.DOScale(1f, 1f).SetEase(Ease.InOutElastic);
    }

    public void Activate()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.special);
        Achievements.UpdateValue(AchievementValueType.Boosters, 1);
        Challenges.UpdateChallenge(ChallengeType.HitBoosters, 1);

        // The pool holds at most 12 entries, so a capacity of 15 avoids any resizing.
        List<BoosterType> boosters = new List<BoosterType>(15);

        boosters.Add(BoosterType.BigBall);
        boosters.Add(BoosterType.SmallBall);
        // InvisibleBall is offered only when Shield, Bomb and FlameBall are all inactive. Shield
        // and Bomb additionally require InvisibleBall to be inactive.
        if (!GamePlay.Instance.activeBoosters.Contains(BoosterType.Shield) && !GamePlay.Instance.activeBoosters.Contains(BoosterType.Bomb) && !GamePlay.Instance.activeBoosters.Contains(BoosterType.FlameBall))
        {
            boosters.Add(BoosterType.InvisibleBall);

            if (!GamePlay.Instance.activeBoosters.Contains(BoosterType.InvisibleBall))
            {
                boosters.Add(BoosterType.Shield);
                boosters.Add(BoosterType.Bomb);
            }
        }

        boosters.Add(BoosterType.Freeze);
        if (!GamePlay.Instance.activeBoosters.Contains(BoosterType.SlowTime))
        {
            boosters.Add(BoosterType.SlowTime);
        }
        boosters.Add(BoosterType.AnotherMainBall);
        if (!GamePlay.Instance.activeBoosters.Contains(BoosterType.DoubleScore))
        {
            boosters.Add(BoosterType.DoubleScore);
        }

        boosters.Add(BoosterType.ReplaceSpecialActivators);

        float height = transform.position.y;
        // FlameLine is offered only when this activator sits below world y 6.5.
        if (height < 6.5f)
        {
            boosters.Add(BoosterType.FlameLine);
        }

        if (!GamePlay.Instance.activeBoosters.Contains(BoosterType.PaddleMove))
        {
            boosters.Add(BoosterType.PaddleMove);
        }

        // The choice is uniform. With no boosters active and a height below 6.5, the pool has 12
        // entries, so each has a 1 in 12 chance.
        BoosterType activeBooster = boosters[Random.Range(0, boosters.Count)];

        // Only these two boosters are spawned at the activator's own position.
        if (activeBooster == BoosterType.FlameLine || activeBooster == BoosterType.AnotherMainBall)
        {
            GamePlay.Instance.ActivateBooster(activeBooster, transform.position);
        }
        else
        {
            GamePlay.Instance.ActivateBooster(activeBooster);
        }

        // The flag blocks re-triggering during the 2 s fade, and the collider is also disabled
        // below.
        isActive = true;
        GamePlay.Instance.specialActivators.Remove(this);
        transform.DOPunchRotation(new Vector3(0, 0, 10f), 2f, 3, 1f);
        transform.DOPunchScale(new Vector3(-0.5f, -0.5f, 0), 2f, 3, 1f);

        spriteRenderer.DOFade(0, 2f);
        Destroy(gameObject, 2f);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        var ball = col.gameObject.GetComponent<Ball>();
        if (ball != null)
        {
            if (!isActive)
            {
                Activate();
                // In Collision2D, otherCollider is this object's own collider, so disabling it
                // stops any further contact with balls.
                col.otherCollider.enabled = false;
            }
        }
    }
}
