/*
 * Tracks a streak toward double scoring and drives its slider and text. ChangeValue(true) extends
 * the streak and switches double scoring on when it reaches doubleScoreToogle; ChangeValue(false)
 * clears the streak and switches it off. SetBooster forces double scoring on and makes ChangeValue
 * ignore input until DeactivateBooster runs, which by default is invoked 7.5 s later.
 * DeactivateBooster resets through ChangeValue(false).
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DoubleScore : MonoBehaviour
{
    public bool isActive, isBooster;
    public int toDoubleScoreCount, doubleScoreToogle = 5;

    public Slider boosterDoubleSlider;
    public Text text;
    public Color cOriginal, cGood, cBad, cBooster;

    public void Reset ()
    {
        this.isBooster = false;
        this.isActive = false;
        this.toDoubleScoreCount = 0;
        this.boosterDoubleSlider.value = 0;
        this.transform.DOKill ();
        this.transform.localScale = Vector3.one;
        this.text.color = cOriginal;
    }

    /// <summary>
    /// Cancels a pending deactivation and stops the running tweens when the object is disabled.
    /// </summary>
    void OnDisable ()
    {
        CancelInvoke ("DeactivateBooster");
        boosterDoubleSlider.DOKill ();
        text.DOKill ();
    }

    public void ChangeValue (bool doubleScoreCheck)
    {
        if (isBooster) {
            return;
        }

        if (doubleScoreCheck) {
            this.toDoubleScoreCount++;
            // Only reaching exactly the threshold fires the challenge and the punch. Further good
            // events keep isActive set without repeating them.
            if (this.toDoubleScoreCount == this.doubleScoreToogle) {
                Challenges.UpdateChallenge (ChallengeType.DoubleScore, 1);
                this.isActive = true;
                this.transform.DOKill ();
                this.transform.localScale = Vector3.one;
                this.transform.DOPunchScale (new Vector3 (1.2f, 1.2f, 1), 0.25f, 10, 1);
                this.text.color = cGood;
                this.text.DOKill ();
                this.text.DOColor (cOriginal, 0.25f);
            }
        } else {
            // Only a broken streak longer than 3 gets the shrinking punch, but any break resets
            // the count.
            if (this.toDoubleScoreCount > 3) {
                this.transform.DOKill ();
                this.transform.localScale = Vector3.one;
                this.transform.DOPunchScale (new Vector3 (0.8f, 0.8f, 1), 0.25f, 10, 1);
            }
            this.text.color = cBad;
            this.text.DOKill ();
            this.text.DOColor (cOriginal, 0.25f);

            this.toDoubleScoreCount = 0;
            this.isActive = false;
        }

        // The slider shows progress toward the threshold, for example 3 / 5 = 0.6.
        this.boosterDoubleSlider.DOValue ((float)this.toDoubleScoreCount / this.doubleScoreToogle, 0.25f);
    }

    public void SetBooster (bool shouldDeactivate = true)
    {
        Challenges.UpdateChallenge (ChallengeType.DoubleScore, 1);
        
        this.isBooster = true;
        this.isActive = true;

        boosterDoubleSlider.DOKill ();
        boosterDoubleSlider.DOValue (1, 0.5f);
        this.transform.DOKill ();
        this.transform.localScale = Vector3.one;
        // A loop count of -1 repeats forever, until DeactivateBooster or Reset kills the tween.
        this.transform.DOPunchScale (new Vector3 (0.25f, 0.25f, 1), 0.5f, 10, 1).SetLoops (-1, LoopType.Yoyo);
        text.DOKill ();
        this.text.color = cGood;

        if (shouldDeactivate) {
            Invoke ("DeactivateBooster", 7.5f);
        }
    }

    public void DeactivateBooster ()
    {
        GamePlay.Instance.activeBoosters.Remove(BoosterType.DoubleScore);

        this.boosterDoubleSlider.DOKill ();
        this.transform.DOKill ();
        this.text.DOKill ();
        this.isBooster = false;
        // isBooster must be cleared first, or ChangeValue would return before resetting the
        // streak.
        this.ChangeValue (false);
    }
}
