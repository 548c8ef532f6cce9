/*
 * Routes player input to the left and right paddles through three paths: keyboard keys in Clicks,
 * screen touches in Touches, and button events in TouchLeft, TouchRight and their UnTouch pair. On
 * every path, a press while the game is Starting begins play and launches the main balls, and a
 * press while Paused unpauses. The paddle is then activated, and releasing lowers it. The class
 * also holds a timed input lock and the shared PaddleMove booster timer, and exposes itself
 * through a static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Paddle_Base : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so this stays null until this object's Start has run.
    /// </summary>
    public static Paddle_Base Instance;

    public Paddle leftPaddle;
    public Paddle rightPaddle;
    public RectTransform pauseRect;

    /// <summary>
    /// Of the input paths shown, only TouchLeft and TouchRight read this flag.
    /// </summary>
    public bool inputLocked;

    public void UnlockInput()
    {
        inputLocked = false;
    }

    public void LockInput(float time)
    {
        inputLocked = true;

        // Cancelling first means the newest call sets the unlock time. For example, LockInput(1)
        // followed at once by LockInput(0.2) unlocks after 0.2 s.
        CancelInvoke("UnlockInput");
        Invoke("UnlockInput", time);
    }

    void Update()
    {
        if(inputLocked)
        {
            return;
        }
    }

    void Start()
    {
        Instance = this;
    }

    public void Clicks()
    {
        // GetKey stays true while the key is held, so every call re-applies the flip torque, and
        // every call without the key applies the drop torque.
        if (Input.GetKey(KeyCode.RightArrow))
        {
            if(GamePlay.Instance.state == GameState.Starting)
            {
                GamePlay.Instance.StartPlaying();
                rightPaddle.StartGamePush();
            }
            else if(GamePlay.Instance.state == GameState.Pause)
            {
                GamePlay.Instance.UnpauseGameInternal();
            }
            rightPaddle.Activate();
        }
        else
        {
            rightPaddle.Deactivate();
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            if (GamePlay.Instance.state == GameState.Starting)
            {
                GamePlay.Instance.StartPlaying();
                leftPaddle.StartGamePush();
            }
            else if (GamePlay.Instance.state == GameState.Pause)
            {
                GamePlay.Instance.UnpauseGameInternal();
            }
            leftPaddle.Activate();
        }
        else
        {
            leftPaddle.Deactivate();
        }

    }

    public void Touches()
    {
        bool left = false;
        bool right = false;

        foreach (var touch in Input.touches)
        {
            // Both tests below use world coordinates from the main camera, not screen pixels.
            var touchPos = Camera.main.ScreenToWorldPoint(touch.position);

            // While Starting or Paused, touches above world y -1 are ignored, so only the lower
            // part of the screen can start or resume play.
            if ((touchPos.y > -1) && (GamePlay.Instance.state == GameState.Starting || GamePlay.Instance.state == GameState.Pause))
            {
                continue;
            }

            if (touchPos.x < 0)
            {
                // A left-half touch on the pause button doesn't flip the left paddle. A touch
                // exactly at x 0 counts for neither side.
                if (!RectTransformUtility.RectangleContainsScreenPoint(pauseRect, touch.position))
                {
                    left = true;
                }
            }
            if (touchPos.x > 0)
            {
                right = true;
            }
        }

        // The flags are combined across all touches, so two fingers on one side still produce one
        // activation per call.
        if(left)
        {
            if (GamePlay.Instance.state == GameState.Starting)
            {
                GamePlay.Instance.StartPlaying();
                leftPaddle.StartGamePush();
            }
            else if (GamePlay.Instance.state == GameState.Pause)
            {
                GamePlay.Instance.UnpauseGameInternal();
            }
            leftPaddle.Activate();
        }
        else
        {
            leftPaddle.Deactivate();
        }

        if (right)
        {
            if (GamePlay.Instance.state == GameState.Starting)
            {
                GamePlay.Instance.StartPlaying();
                rightPaddle.StartGamePush();
            }
            else if (GamePlay.Instance.state == GameState.Pause)
            {
                GamePlay.Instance.UnpauseGameInternal();
            }
            rightPaddle.Activate();
        }
        else
        {
            rightPaddle.Deactivate();
        }
    }

    public void DeactivateAll()
    {
        leftPaddle.DeactivateFail();
        rightPaddle.DeactivateFail();
    }

    public void ActivateBooster(bool shouldDeactivate = true)
    {
        leftPaddle.isBooster = true;
        rightPaddle.isBooster = true;
        // Cancelling the pending timer stops an earlier 10 s countdown from ending a booster that
        // has just been refreshed. Passing false leaves the booster on until DeactivateBooster is
        // called.
        CancelInvoke("DeactivateBooster");
        if (shouldDeactivate) Invoke("DeactivateBooster", 10);
    }

    public void DeactivateBooster()
    {
        // Removing PaddleMove from the active list lets SpecialActivator offer it again.
        GamePlay.Instance.activeBoosters.Remove(BoosterType.PaddleMove);
        leftPaddle.isBooster = false;
        rightPaddle.isBooster = false;
        leftPaddle.DeactivateBooster();
        rightPaddle.DeactivateBooster();
    }

    public void TouchLeft()
    {
        if (inputLocked)
        {
            return;
        }

        if (GamePlay.Instance.state == GameState.Starting)
        {
            GamePlay.Instance.StartPlaying();
            leftPaddle.StartGamePush();
        }
        else if (GamePlay.Instance.state == GameState.Pause)
        {
            GamePlay.Instance.UnpauseGameInternal();
        }
        leftPaddle.Activate();
    }

    /// <summary>
    /// Release isn't gated by inputLocked, so a paddle can always drop back even while input is
    /// locked.
    /// </summary>
    public void UnTouchLeft()
    {
        leftPaddle.Deactivate();
    }

    public void TouchRight()
    {
        if (inputLocked)
        {
            return;
        }

        if (GamePlay.Instance.state == GameState.Starting)
        {
            GamePlay.Instance.StartPlaying();
            rightPaddle.StartGamePush();
        }
        else if (GamePlay.Instance.state == GameState.Pause)
        {
            GamePlay.Instance.UnpauseGameInternal();
        }
        rightPaddle.Activate();
    }

    public void UnTouchRight()
    {
        rightPaddle.Deactivate();
    }
}
