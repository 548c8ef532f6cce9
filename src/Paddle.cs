/*
 * Drives a flipper on a hinged Rigidbody2D by applying torque. Activate clears the current motion
 * and applies a strong torque one way. Deactivate applies a weaker torque the other way, so the
 * flipper drops back. With the booster on, each press also flashes the colour and nudges the
 * transform outward and up. About 0.3 s after the last press, MoveToOrigin tweens it back, and
 * moveOrigin holds that tween so the next nudge can cancel it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using ElviRia;

public class Paddle : MonoBehaviour
{
    public PaddleType type;
    public bool isActive;
    public bool isBooster;
    public Rigidbody2D rigid;
    public HingeJoint2D joint;
    public SpriteRenderer paddleRenderer;
    public Transform paddleTransform;
    public float paddlePosOriginX;
    public Color paddleColorOrigin;
    public Color paddleColorBad;

    Tweener moveOrigin;

    void OnEnable()
    { 
        // Applies the same resting torque as Deactivate, so an enabled paddle starts out in its
        // lowered position.
        rigid.AddTorque((type == PaddleType.Left ? -1f : 1f) * 100000);
    }

    public void StartGamePush()
    {
        foreach (MainBall mainball in GamePlay.Instance.mainBalls)
        {
            if (!mainball.isActive)
            {
                // The launch vector is mirrored by side: the left paddle sends balls to (10,30),
                // up and to the right, and the right paddle sends them to (-10,30).
                mainball.Activate(type == PaddleType.Left ? new Vector2(10,30) : new Vector2(-10, 30));
            }
        }
    }

    public void Activate()
    {
        isActive = true;
        // Motion is cleared first so that the flip starts from rest even if the paddle was still
        // falling back.
        rigid.velocity = Vector2.zero;
        rigid.angularVelocity = 0;        
        // The left paddle gets positive torque and the right negative, each six times the resting
        // torque used in Deactivate.
        float torque = (type == PaddleType.Left ? 1f : -1f) * 600000;
        rigid.AddTorque(torque);

        if (isBooster) ActiveBooster();

        SoundBase.PlayOneShotTimeLock(SoundBase.Instance.whoosh, 0.1f, 0.15f);
    }

    public void Deactivate()
    {
        isActive = false;
        rigid.velocity = Vector2.zero;
        rigid.angularVelocity = 0;

        float torque = (type == PaddleType.Left ? -1f : 1f) * 100000;
        rigid.AddTorque(torque);
    }

    public void DeactivateFail()
    {
        isActive = false;
        rigid.velocity = Vector2.zero;
        rigid.angularVelocity = 0;

        float torque = (type == PaddleType.Left ? -1f : 1f) * 100000;
        rigid.AddTorque(torque);
    }

    public void ActiveBooster()
    {
        paddleRenderer.color = paddleColorBad;
        paddleRenderer.DOKill();
        paddleRenderer.DOColor(paddleColorOrigin, 0.25f);

        if (moveOrigin != null)
        {
            moveOrigin.Kill();
        }

        float move = type == PaddleType.Left ? -0.5f : 0.5f;

        // A paddle already past 4 in x or above 1 in y is pulled to the limit point (±4, 1) rather
        // than pushed further. For example, a left paddle at x -4.5 tweens to (-4, 1).
        if (Mathf.Abs(paddleTransform.localPosition.x) > 4 || paddleTransform.localPosition.y > 1f)
        {
            paddleTransform.DOLocalMove(new Vector3(type == PaddleType.Left ? -4f : 4f, 1, 0), 5f).SetSpeedBased().SetEase(Ease.OutQuad);
        }
        else
        {
            // For both sides the nudge is 0.5 outward and 0.25 up. For the left paddle, move is
            // -0.5 and y is -1 * -0.5 / 2 = 0.25. The speed is 5 units per second.
            paddleTransform.DOBlendableLocalMoveBy(new Vector3(move, (type == PaddleType.Left ? -1f : 1f) * move / 2), 5f).SetSpeedBased().SetEase(Ease.OutQuad);
        }

        // Restarting the timer means the return begins 0.3 s after the last press, so rapid
        // presses keep the paddle displaced.
        CancelInvoke("MoveToOrigin");
        Invoke("MoveToOrigin", 0.3f);
    }

    public void MoveToOrigin()
    {
        // Any nudge that is still running is killed so it can't fight the return tween.
        paddleTransform.DOKill();
        moveOrigin = paddleTransform.DOLocalMove(new Vector3(paddlePosOriginX, 0, 0), 3f).SetSpeedBased().SetEase(Ease.InQuad);
    }

    public void DeactivateBooster()
    {
        isBooster = false;
        paddleRenderer.DOKill();
        paddleRenderer.DOColor(paddleColorOrigin, 0.25f);
        paddleTransform.DOKill();
        // Unlike MoveToOrigin, this return takes a fixed 0.5 s instead of running at a set speed.
        paddleTransform.DOLocalMove(new Vector3(paddlePosOriginX, 0, 0), 0.5f);
    }
}
