/*
 * A bomb booster that grows in on Start and frees nearby board balls when SetFreeAround runs.
 * Explode removes the bomb from the active boosters, shrinks it and then destroys it.
 */
using DG.Tweening;
using EZ_Pooling;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public float radius = 5;

    void Start ()
    {
        this.transform.localScale = Vector3.zero;
        this.transform.DOScale (1, 0.5f).SetEase (Ease.OutSine);
    }

    public void Explode ()
    {
        GamePlay.Instance.activeBoosters.Remove(BoosterType.Bomb);

        this.transform.DOKill ();
        this.transform.DOScale (Vector3.zero, 0.25f).SetEase (Ease.InOutSine).OnComplete (delegate {
            Destroy (gameObject);
        });
    }

    public void SetFreeAround ()
    {
        SoundBase.PlayOneShot (SoundBase.Instance.explodeBomb, 0.5f);
        
        GameObject explosion = Instantiate (Creator.Instance.bombExplosion_prefab.transform, transform.position, Quaternion.identity).gameObject;
        explosion.transform.parent = Creator.Instance.Specials.transform;
        explosion.transform.position = transform.position;
        Destroy (explosion, 1.5f);

        int count = 0;
        // With the default radius of 5, the overlap circle is 1.65 units. Only colliders carrying
        // a Ball that is not yet free are counted, and that count is sent to both challenges even
        // when it is zero.
        Collider2D[] cols = Physics2D.OverlapCircleAll (this.transform.position, 0.33f * this.radius);
        foreach (Collider2D col in cols) {
            Ball ball = col.gameObject.GetComponent<Ball> ();
            if (ball != null) {
                if (!ball.isFree) {
                    ball.SetFree ();
                    count++;
                }
            }
        }

        Challenges.UpdateChallenge (ChallengeType.FreeBalls, count);
        Challenges.UpdateChallenge (ChallengeType.FreeBallsWithElectricBall, count);
    }
}
