/*
 * A player ball that extends Ball. It registers in GamePlay.mainBalls when it starts and stays
 * still until Activate makes its body dynamic. It then frees board balls it hits and carries the
 * boosters applied by GamePlay.ActivateBooster. Touching the bottom border calls Explode, which
 * removes it from the list, clears its bomb, flame and shield flags and destroys it a second
 * later. When the list becomes empty, control passes to GamePlay.EndGame.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MainBall : Ball
{
    public bool isActive;
    public GameObject tail;
    public Bomb bomb;
    public GameObject flame;
    public GameObject shield;

    // Use this for initialization
    void Start ()
    {
        // The tail prefab is chosen by the user's skin index. It is parented with
        // worldPositionStays false, so it sits at the ball's local origin.
        tail = Instantiate(Creator.Instance.tails[Main.user.skin].transform, Vector3.zero, Quaternion.identity).gameObject;
        tail.transform.SetParent(transform, false);
        GamePlay.Instance.mainBalls.Add(this);
        // Grows from zero to full size over half a second.
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutSine);
        back.sprite = Creator.Instance.skins[Main.user.skinSprite];
    }

    public void Activate(Vector2 force)
    {
        rigid.bodyType = RigidbodyType2D.Dynamic;
        rigid.AddForce(force);
        isActive = true;
    }

    public override void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.CompareTag(Strings.bottomBorder))
        {
            Explode();
            // Explode has already removed this ball, so an empty list means it was the last one.
            // The state check stops EndGame from running again while the round is already over.
            if(GamePlay.Instance.mainBalls.Count == 0 && GamePlay.Instance.state != GameState.GameOver)
            {
                GamePlay.Instance.state = GameState.GameOver;
                GamePlay.Instance.EndGame();
            }
        }
    }
    public override void OnCollisionEnter2D(Collision2D col)
    {
        Ball ball = col.gameObject.GetComponent<Ball>();
        if (ball != null && !ball.isFree)
        {
            // With a bomb attached, the hit ball is left to Bomb.SetFreeAround instead of being
            // freed here, and no challenge is counted.
            if (bomb != null)
            {
                bomb.SetFreeAround();
            }
            else
            {
                if(flame != null)
                {
                    // A flame ball also burns its row, everything at or below its height plus
                    // 0.33, before freeing the hit ball.
                    GamePlay.Instance.FlameAtRow(transform.position.y);
                }
                ball.SetFree();
                Challenges.UpdateChallenge(ChallengeType.FreeBalls, 1);
                Challenges.UpdateChallenge(ChallengeType.FreeBallsWithMainBalls, 1);
            }
        }
    }

    public void BoosterBig()
    {
        // Grows the sprite to 2.1 over one second. The restore tween is created now but waits 10
        // seconds before clearing BigBall; BoosterSmall works the same way at 0.5.
        back.transform.DOScale(2.1f, 1).SetEase(Ease.InOutElastic);
        back.transform.DOScale(1f, 1).SetEase(Ease.InOutElastic).SetDelay(10).OnComplete(()=> { GamePlay.Instance.activeBoosters.Remove(BoosterType.BigBall); });
    }
    public void BoosterSmall()
    {
        back.transform.DOScale(0.5f, 1).SetEase(Ease.InOutElastic);
        back.transform.DOScale(1f, 1).SetEase(Ease.InOutElastic).SetDelay(10).OnComplete(() => { GamePlay.Instance.activeBoosters.Remove(BoosterType.SmallBall); });
    }
    public void BoosterInvisible()
    {
        // The back fades out and the front fades to 0.3, and both are restored after 5 seconds.
        // The flag is cleared when the front fade ends.
        back.DOFade(0f, 1).SetEase(Ease.InOutElastic);
        back.DOFade(1f, 1).SetEase(Ease.InOutElastic).SetDelay(5);
        front.DOFade(0.3f, 1).SetEase(Ease.InOutElastic);
        front.DOFade(0f, 1).SetEase(Ease.InOutElastic).SetDelay(5).OnComplete(() => { GamePlay.Instance.activeBoosters.Remove(BoosterType.InvisibleBall); });
    }
    public void BoosterShield()
    {
        // The shield is made a child, so it follows the ball and is destroyed in Explode.
        shield = Instantiate(Creator.Instance.shield_prefab.transform, transform.position, Quaternion.identity).gameObject;
        shield.transform.parent = transform;
    }
    public void BoosterBomb(bool shouldDeactivate = true)
    {
        // A second bomb booster is ignored while one is attached. With shouldDeactivate true,
        // which ActivateBooster passes for a zero position, Bomb.Explode is scheduled after 10
        // seconds.
        if (bomb != null) return;
        GameObject bombObject = Instantiate(Creator.Instance.bomb_prefab.transform, transform.position, Quaternion.identity).gameObject;
        bombObject.transform.parent = transform;
        bomb = bombObject.GetComponent<Bomb>();
        if (shouldDeactivate)
        {
            bomb.Invoke("Explode", 10);
        }
    }

    public void BoosterFlame()
    {
        flame = Instantiate(Creator.Instance.flameBall_prefab.transform, transform.position, Quaternion.identity).gameObject;
        flame.transform.parent = transform;
    }

    public override void Explode()
    {
        rigid.velocity = Vector2.zero;
        ccollider.enabled = false;
        GamePlay.Instance.mainBalls.Remove(this);
        // DOKill(true) completes running tweens before killing them. The scale-in finishes, and
        // any size tweens on back complete at once, firing their callbacks so BigBall or SmallBall
        // leave activeBoosters.
        transform.DOKill(true);
        transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InOutSine);
        back.transform.DOKill(true);

        if (bomb != null)
        {
            GamePlay.Instance.activeBoosters.Remove(BoosterType.Bomb);
            Destroy(bomb.gameObject);
        }
        if(flame != null)
        {
            GamePlay.Instance.activeBoosters.Remove(BoosterType.FlameBall);
            Destroy(flame);
        }
        if (shield != null)
        {
            GamePlay.Instance.activeBoosters.Remove(BoosterType.Shield);
            Destroy(shield);
        }
        if (tail != null)
        {
            var tailPS = tail.GetComponent<ParticleSystem>();
            if (tailPS != null)
            {
                tailPS.Stop();
            }
        }
        // The explosion is tinted red and, like the ball, destroyed one second later, while the
        // ball's zero-scale tween runs.
        GameObject explosion = Instantiate(Creator.Instance.explosion_prefab.transform, transform.position, Quaternion.identity).gameObject;
        var main = explosion.GetComponent<ParticleSystem>().main;
        main.startColor = Color.red;
        explosion.transform.parent = Creator.Instance.Specials.transform;
        explosion.transform.position = transform.position;
        Destroy(explosion, 1);
        Destroy(gameObject, 1);
    }
}
