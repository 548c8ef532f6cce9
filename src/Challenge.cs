/*
 * Holds one challenge's type, count and target. For example, 30 of 120 gives a progress of 0.25.
 */
using UnityEngine;

public class Challenge
{
    public ChallengeType type;
    public int value;
    public int max;

    public bool isComplete { get { return value >= max; } }
    public float progress { get { return Mathf.Clamp((float)value / max, 0f, 1f); } }
    public string progressString { get { return isComplete ? Strings.chalengeCompleted : value.ToString() + " / " + max.ToString(); } }
}
