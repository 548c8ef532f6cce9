/*
 * A round obstacle that grows in, registers in GamePlay.obsticles and destroys ordinary balls that
 * collide with it. A hit from a MainBall makes the obstacle explode instead. Explode disables the
 * collider at once, but the obstacle leaves the list only when its one-second shrink finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Obsticle : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public CircleCollider2D ccollider;
    public bool exploded;

    // Use this for initialization
    void Start ()
    {
        // The collider stays off for the first 0.1 seconds of the grow-in, and the particles start
        // at 0.25 seconds.
        ccollider.enabled = false;
        GamePlay.Instance.obsticles.Add(this);
        transform.localScale = Vector3.zero;
        transform.DOScale(new Vector3(0.2549447f, 0.2549447f, 1f), 0.5f).SetEase(Ease.OutSine);
        Invoke("ActivateCollider", 0.1f);
        Invoke("ActivateParticleSystem", 0.25f);
    }

    void ActivateCollider()
    {
        ccollider.enabled = true;
    }

    void ActivateParticleSystem()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        // Simulate(5, true) advances the system and its children by five seconds, so it already
        // looks running when Play starts.
        ps.Simulate(5, true);
        ps.Play(true);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Hits after Explode has started are ignored, so the punch cannot undo the shrink.
        if (exploded) return;
        transform.DOKill();
        // Scale is reset to full size first, so repeated punches do not stack.
        transform.localScale = new Vector3(0.2549447f, 0.2549447f, 1f);
        transform.DOPunchScale(new Vector3(-0.05f, -0.05f, 0), 0.5f, 2, 1).SetEase(Ease.OutElastic);
        
        Ball b = col.gameObject.GetComponent<Ball>();
        if (b != null)
        {
            if (!(b is MainBall))
            {
                spriteRenderer.color = Creator.Instance.currentColor;
                spriteRenderer.DOBlendableColor(Color.white, 0.5f);
                GameObject explosion = Instantiate(Creator.Instance.explosion_prefab.transform, transform.position, Quaternion.identity).gameObject;
                var main = explosion.GetComponent<ParticleSystem>().main;
                // The explosion takes the ball's back color and is placed at the first contact
                // point.
                main.startColor = b.back.color;
                explosion.transform.parent = Creator.Instance.Specials.transform;
                explosion.transform.position = col.contacts[0].point;
                Destroy(explosion, 1.5f);

                b.Explode();
                SoundBase.PlayOneShot(SoundBase.Instance.explode, 0.25f);                
                Challenges.UpdateChallenge(ChallengeType.DestroyBallsOnObstacles, 1);
            }
            else
            {
                Explode();
            }            
        }    
    }

    public virtual void Explode()
    {
        exploded = true;
        transform.DOKill();
        spriteRenderer.DOKill();
        SoundBase.PlayOneShot(SoundBase.Instance.explodeObsticle, 0.25f);
        ccollider.enabled = false;
        spriteRenderer.DOColor(Color.red, 1);
        transform.DOShakePosition(0.5f, 0.2f, 20, 90, false, true);
        // Removal from obsticles waits for this tween, so BoardBallRemoved still counts the
        // obstacle until it is gone.
        transform.DOScale(Vector3.zero, 1f).SetEase(Ease.OutSine).OnComplete(()=> {
            GamePlay.Instance.obsticles.Remove(this);
            Destroy(gameObject);
        });
        Achievements.UpdateValue(AchievementValueType.Obstacles, 1);
        Challenges.UpdateChallenge(ChallengeType.DestroyObstacles, 1);
    }
}
