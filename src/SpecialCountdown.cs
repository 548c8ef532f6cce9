using DG.Tweening;
using ElviRia;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ring obstacle drawn with a LineRenderer and registered in the GamePlay obstacle list. Over 7.5
/// s the ring erases itself, and it explodes when the countdown ends. A main ball hitting it
/// triggers the success path. Other balls push the countdown ahead and flash the bad colour. The
/// collider is enabled 0.25 s after spawning.
/// </summary>
public class SpecialCountdown : Obsticle
{
    public LineRenderer lr;
    public Color cOrigin;
    public Color cGood;
    public Color cBad;

    int segments = 100;
    float radius = 0.5f;
    Tweener countdown;

    void Start()
    {
        ccollider.enabled = false;

        GamePlay.Instance.obsticles.Add(this);

        // 101 points let the last point land back on the first, at 360°, which closes the ring.
        lr.positionCount = segments + 1;
        lr.startWidth = radius;
        lr.endWidth = radius;

        DrawCircle();

        // Tweening the integer point count down to 1 shortens the drawn arc, so the ring shrinks
        // visually as time runs out.
        countdown = DOTween.To(() => lr.positionCount, x => lr.positionCount = x, 1, 7.5f).SetEase(Ease.Linear).OnComplete(Explode);

        transform.localScale = Vector3.zero;
        transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutSine);

        Invoke("ActivateCollider", 0.25f);
    }

    void DrawCircle()
    {
        float x = 0f;
        float y = 0f;
        float z = 0f;
        float angle = 0f;
        for (int i = 0; i < (segments + 1); i++)
        {
            // Using sine for x and cosine for y starts the ring at the top (0, 0.5) and goes
            // clockwise in steps of 3.6°.
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * radius;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * radius;
            lr.SetPosition(i, new Vector3(x, y, z));
            angle += (360f / segments);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Ball ball = col.gameObject.GetComponent<Ball>();
        if (ball != null)
        {
            if (!(ball is MainBall))
            {
                // Each hit skips 0.5 s of the countdown. For example, at 3 s elapsed a hit jumps
                // to 3.5 s, leaving 4 s.
                countdown.fullPosition += 0.5f;
                lr.DOColor(new Color2(cBad, cBad), new Color2(cOrigin, cOrigin), 0.5f);
            }
            else
            {
                Activate();
            }
        }
    }

    public void Activate()
    {
        lr.startColor = cGood;
        lr.endColor = cGood;
        Explode();
    }

    public override void Explode()
    {
        GamePlay.Instance.obsticles.Remove(this);
        ccollider.enabled = false;
        countdown.Kill();
        transform.DOKill();
        transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InOutSine).OnComplete(() => Destroy(gameObject));
    }
}
