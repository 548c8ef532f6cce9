/*
 * A pooled ball that sits on the scrolling board until something knocks it loose, then falls under
 * physics and scores when it reaches the bottom border. Reload prepares a spawned ball and adds it
 * to GamePlay.boardBalls. SetFree moves it to freeBalls and reparents it under BallsStatic.
 * Explode removes it from whichever list matches isFree and returns it to the pool after a short
 * shrink. freeCount counts how far a free ball has been worn down, and it decides both the
 * challenge category and whether a hit explodes the ball. Resume restores whatever Pause last
 * saved, so the two are meant to be called as a pair.
 */
using System.Collections;
using DG.Tweening;
using EZ_Pooling;
using UnityEngine;

public class Ball : MonoBehaviour
{
    public bool isFree;             //is it in balls movind parent (false) or balls static (true)
    public bool canSetFree;
    public bool isFreezed;
    public bool isExploded;
    public int freeCount;
    public Rigidbody2D rigid;
    public CircleCollider2D ccollider;
    public SpriteRenderer back;
    public SpriteRenderer front;
    
    /// <summary>
    /// Pause saves these only while the body is simulated, so a second Pause in a row cannot
    /// overwrite them with the zeroed state.
    /// </summary>
    Vector3 savedVelocity;
    float savedAngularVelocity;

    /// <summary>
    /// These are the velocity and gravity tweens started by Freeze, kept so Reload can finish them
    /// before a pooled ball is reused.
    /// </summary>
    Tweener freeze1, freeze2;
    
    public void Pause()
    {
        if (rigid.simulated)
        {
            savedVelocity = rigid.velocity;
            savedAngularVelocity = rigid.angularVelocity;
            rigid.simulated = false;
        }
    }
    
    public void Resume()
    {
        rigid.simulated = true;
        rigid.velocity = savedVelocity;
        rigid.angularVelocity = savedAngularVelocity;
    }

    /// <summary>
    /// Kill(true) completes any leftover freeze tween first, so it can no longer change velocity or
    /// gravity after the fields below reset them. The ball then joins boardBalls as a kinematic
    /// body. The front overlay is made transparent and zero-scaled, which hides the broken look
    /// that Hit may have left.
    /// </summary>
    public void Reload(Color toChange)
    {
        this.back.DOKill ();
        if (freeze1 != null) {
            freeze1.Kill (true);
        }
        if (freeze2 != null) {
            freeze2.Kill (true);
        }

        GamePlay.Instance.boardBalls.Add (this);
        this.back.color = toChange;
        this.back.sprite = Creator.Instance.spriteNormal;
        // Kinematic keeps the ball fixed to its scrolling parent. SetFree switches it to Dynamic
        // so gravity takes over.
        rigid.bodyType = RigidbodyType2D.Kinematic;
        rigid.gravityScale = 1.5f;
        rigid.velocity = Vector2.zero;
        rigid.simulated = true;
        ccollider.enabled = true;
        isFree = false;
        canSetFree = false;
        isFreezed = false;
        isExploded = false;
        freeCount = 0;
        Color black = Color.black;
        black.a = 0.0f;
        this.front.color = black;
        this.front.transform.localScale = new Vector3 (0, 0, 1);
        this.transform.localScale = Vector3.one;
    }
    
    public virtual void OnTriggerEnter2D (Collider2D col)
    {   //it is destroyed when it gets on bottom border
        // DecreaseScore gets true while freeCount is 0 or 1. The challenge amount is 2 while
        // double score is active. Frozen balls are checked first, then normal (freeCount up to 1)
        // versus broken.
        if (col.gameObject.CompareTag (Strings.bottomBorder)) {
            this.Explode ();
            GamePlay.Instance.DecreaseScore ((this.freeCount <= 1));

            int amount = GamePlay.Instance.doubleScore.isActive ? 2 : 1;
            Challenges.UpdateChallenge (ChallengeType.Score, amount);

            if (this.isFreezed) {
                Challenges.UpdateChallenge (ChallengeType.ScoreFreezedBalls, amount);
            } else {
                if (this.freeCount <= 1) {
                    Challenges.UpdateChallenge (ChallengeType.ScoreNormalBalls, amount);
                } else {
                    Challenges.UpdateChallenge (ChallengeType.ScoreBrokenBalls, amount);
                }
            }
        }
    }

    public virtual void OnCollisionEnter2D (Collision2D col)
    {   //if it is static it sets free others it hits
        // canSetFree only turns on once the ball has dropped below y 3.9 or been frozen, so a ball
        // freed near the top does not immediately knock loose its neighbours.
        if (isFree && canSetFree) {
            Ball ball = col.gameObject.GetComponent<Ball> ();
            if (ball != null) {
                if (!ball.isFree) {
                    Hit ();
                    ball.SetFree ();

                    Challenges.UpdateChallenge (ChallengeType.FreeBalls, 1);
                    if (this.isFreezed) {
                        Challenges.UpdateChallenge (ChallengeType.FreeBallsWithFreezedBalls, 1);
                    } else {
                        if (this.freeCount <= 1) {
                            Challenges.UpdateChallenge (ChallengeType.FreeBallsWithNormalBalls, 1);
                        } else {
                            Challenges.UpdateChallenge (ChallengeType.FreeBallsWithBrokenBalls, 1);
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// With freeCount 1, the first hit fades in a dark overlay and raises freeCount to 2 only when
    /// the 0.25 s scale tween completes, so further hits during the tween change nothing. From 2
    /// upward a hit explodes the ball, and 0 does nothing.
    /// </summary>
    public void Hit ()
    {
        if (this.freeCount == 1) {
            Color c = this.back.color;
            float h, s, v;
            Color.RGBToHSV (c, out h, out s, out v);
            Color black = Color.black;
            black.a = 0.75f;
            this.front.DOKill ();
            this.front.DOColor (black, 0.25f);
            this.front.transform.DOScale (new Vector3 (0.75f, 0.75f, 1), 0.25f).SetEase (Ease.InOutQuart).OnComplete (delegate {
                this.freeCount += 1;
            });
            Challenges.UpdateChallenge (ChallengeType.TurnNormalToBrokenBall, 1);
        } else if (this.freeCount >= 2) {
            Explode ();
        }
    }

    /// <summary>
    /// Only free balls react. The particle burst is tinted with the ball's current color, parented
    /// under Specials and destroyed after 1.5 s.
    /// </summary>
    public void HitByShield ()
    {
        if (this.isFree) {
            GameObject explosion = Instantiate (Creator.Instance.explosion_prefab.transform, transform.position, Quaternion.identity).gameObject;
            ParticleSystem.MainModule m = explosion.GetComponent<ParticleSystem> ().main;
            m.startColor = this.back.color;
            explosion.transform.parent = Creator.Instance.Specials.transform;
            explosion.transform.position = transform.position;
            Destroy (explosion, 1.5f);
            Explode ();

            SoundBase.PlayOneShot (SoundBase.Instance.explode, 0.25f);

            Challenges.UpdateChallenge (ChallengeType.DestroyBallsOnShield, 1);
        }
    }
    
    /// <summary>
    /// The hue wraps with % 1, so hue 0.9 plus 0.2 becomes 0.1. Saturation and value are reset to
    /// 0.75 and 1 whatever they were.
    /// </summary>
    public void ChangeColor (float amount)
    {
        Color c = this.back.color;
        float h, s, v;
        Color.RGBToHSV (c, out h, out s, out v);
        this.back.DOKill ();
        this.back.DOColor (Color.HSVToRGB ((h + amount) % 1, 0.75f, 1.0f), 0.5f);
    }
    
    /// <summary>
    /// This runs once per reuse. Reparenting with worldPositionStays keeps the ball where it is but
    /// stops it following the scrolling parent. The color keeps its hue and saturation and drops to
    /// value 0.5, and the yoyo loop shrinks the sprite and returns it. The ball moves from
    /// boardBalls to freeBalls before GamePlay is notified.
    /// </summary>
    public void SetFree ()
    {
        if (this.isFree == false) {
            StartCoroutine (SetCanSetFree ());
            rigid.bodyType = RigidbodyType2D.Dynamic;
            this.transform.SetParent (Creator.Instance.BallsStatic.transform, true);
            
            Color c = this.back.color;
            float h, s, v;
            Color.RGBToHSV (c, out h, out s, out v);
            this.back.DOKill ();
            this.back.DOColor (Color.HSVToRGB (h, s, 0.5f), 0.25f);
            this.back.transform.DOScale (new Vector3 (0.75f, 0.75f, 1), 0.1f).SetEase (Ease.InOutSine).SetLoops (2, LoopType.Yoyo);
            GamePlay.Instance.boardBalls.Remove (this);   //it is not on the board anymore
            GamePlay.Instance.freeBalls.Add (this);
            GamePlay.Instance.BoardBallRemoved ();
            this.isFree = true;

            SoundBase.PlayOneShotTimeLock (SoundBase.Instance.pop, 0.05f);
        }
    }
    
    /// <summary>
    /// Polls every 0.1 s until the ball falls below y 3.9, then allows it to free others. It also
    /// raises freeCount, so a normally freed ball reaches 1. Explode's StopAllCoroutines ends it
    /// early.
    /// </summary>
    public IEnumerator SetCanSetFree ()
    {
        while (this.transform.position.y >= 3.9f) {
            yield return new WaitForSeconds (0.1f);
        }
        
        this.canSetFree = true;
        this.freeCount += 1;
    }

    /// <summary>
    /// Lets the ball free others at once and raises freeCount to at least 1, so a later Hit can
    /// break it. Over 1 s, velocity and gravity tween to zero, leaving the ball hovering.
    /// </summary>
    public void Freeze ()
    {
        this.isFreezed = true;
        this.canSetFree = true;
        if (this.freeCount == 0) {
            this.freeCount = 1;
        }
        this.freeze1 = DOTween.To (() => rigid.velocity, x => rigid.velocity = x, Vector2.zero, 1.0f);
        this.freeze2 = DOTween.To (() => rigid.gravityScale, x => rigid.gravityScale = x, 0.0f, 1.0f);
        this.back.DOKill ();
        this.back.DOColor (new Color (136.0f / 255.0f, 228.0f / 255.0f, 228.0f / 255.0f), 1.0f);
        this.back.sprite = Creator.Instance.spriteFreeze;
        this.back.transform.Rotate (0.0f, 0.0f, Random.Range (-180.0f, 180.0f));
    }

    /// <summary>
    /// Leaves boardBalls and stops colliding right away, but only explodes 0.25 s later. OnDestroy
    /// cancels the pending Invoke.
    /// </summary>
    public void Replace ()
    {
        GamePlay.Instance.boardBalls.Remove (this);
        this.ccollider.enabled = false;
        Invoke ("Explode", 0.25f);
    }

    public virtual void Explode ()
    {
        // isExploded turns repeated calls into no-ops until Reload clears it. The ball goes back
        // to the pool rather than being destroyed, which is why Reload has to reset every field.
        if (this.isExploded == false) {
            this.isExploded = true;
            this.rigid.velocity = Vector2.zero;
            this.ccollider.enabled = false;
            StopAllCoroutines ();
            if (this.isFree) {
                GamePlay.Instance.freeBalls.Remove (this);
            } else {
                GamePlay.Instance.boardBalls.Remove (this);
            }
            this.transform.DOScale (Vector3.zero, 0.1f).SetEase (Ease.InOutSine).OnComplete (delegate {
                EZ_PoolManager.Despawn (this.transform);
            });
        }
    }

    void OnDestroy ()
    {
        CancelInvoke ();
    }
}
