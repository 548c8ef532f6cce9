/*
 * Draws one challenge row: a fill bar, a progress label, a name and an icon. UpdateBar reads
 * progress and progressString from the Challenge, then switches on the type to pick the localized
 * name from Strings and an icon from sprites. Related types share icons, so sprites is indexed by
 * group and not one entry per type. Index 16 is the highest one used, so the array needs at least
 * 17 entries.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeBar : MonoBehaviour
{
    public TextMeshProUGUI txt_name;
    public Image image;
    public TextMeshProUGUI txt_progress;
    public RectTransform progress;
    public Sprite[] sprites;

    /// <summary>
    /// The bar can be redrawn at any time from a Challenge's current fields, since it keeps no
    /// state of its own between calls.
    /// </summary>
    public void UpdateBar(Challenge challenge)
    {
        // The full bar is 450 units wide and its height is kept. For example, progress 0.5 gives a
        // width of 225, and a completed challenge clamps to 450.
        progress.sizeDelta = new Vector2(challenge.progress * 450f, progress.sizeDelta.y);
        txt_progress.text = challenge.progressString;
        // A type with no case here leaves the name and icon from the previous call in place.
        switch (challenge.type)
        {
            case ChallengeType.IncreaseLevel:
                txt_name.text = Strings.chalengeIncreaseLevel;
                image.sprite = sprites[0];
                break;
            case ChallengeType.TurnNormalToBrokenBall:
                txt_name.text = Strings.chalengeTurnNormalToBrokenBall;
                image.sprite = sprites[1];
                break;
            // All the FreeBalls variants share icon 2, so adding a new variant only needs its own
            // name string.
            case ChallengeType.FreeBalls:
                txt_name.text = Strings.chalengeFreeBalls;
                image.sprite = sprites[2];
                break;
            case ChallengeType.FreeBallsWithMainBalls:
                txt_name.text = Strings.chalengeFreeBallsWithMainBalls;
                image.sprite = sprites[2];
                break;
            case ChallengeType.FreeBallsWithNormalBalls:
                txt_name.text = Strings.chalengeFreeBallsWithNormalBalls;
                image.sprite = sprites[2];
                break;
            case ChallengeType.FreeBallsWithBrokenBalls:
                txt_name.text = Strings.chalengeFreeBallsWithBrokenBalls;
                image.sprite = sprites[2];
                break;
            case ChallengeType.FreeBallsWithFreezedBalls:
                txt_name.text = Strings.chalengeFreeBallsWithFreezedBalls;
                image.sprite = sprites[2];
                break;
            case ChallengeType.FreeBallsWithElectricBall:
                txt_name.text = Strings.chalengeFreeBallsWithElectricBall;
                image.sprite = sprites[2];
                break;
            case ChallengeType.FreeBallsWithFlame:
                txt_name.text = Strings.chalengeFreeBallsWithFlame;
                image.sprite = sprites[2];
                break;
            // The Score, ScoreNormalBalls, ScoreBrokenBalls and ScoreFreezedBalls types all use
            // icon 3.
            case ChallengeType.Score:
                txt_name.text = Strings.chalengeScore;
                image.sprite = sprites[3];
                break;
            case ChallengeType.ScoreNormalBalls:
                txt_name.text = Strings.chalengeScoreNormalBalls;
                image.sprite = sprites[3];
                break;
            case ChallengeType.ScoreBrokenBalls:
                txt_name.text = Strings.chalengeScoreBrokenBalls;
                image.sprite = sprites[3];
                break;
            case ChallengeType.ScoreFreezedBalls:
                txt_name.text = Strings.chalengeScoreFreezedBalls;
                image.sprite = sprites[3];
                break;
            // The three obstacle challenges share icon 4.
            case ChallengeType.DestroyObstacles:
                txt_name.text = Strings.chalengeDestroyObstacles;
                image.sprite = sprites[4];
                break;
            case ChallengeType.DestroyBallsOnObstacles:
                txt_name.text = Strings.chalengeDestroyBallsOnObstacles;
                image.sprite = sprites[4];
                break;
            case ChallengeType.TwoObstaclesAtSameTime:
                txt_name.text = Strings.chalengeTwoObstaclesAtSameTime;
                image.sprite = sprites[4];
                break;
            // HitBoosters and CreateBoosters both use icon 5.
            case ChallengeType.HitBoosters:
                txt_name.text = Strings.chalengeHitBoosters;
                image.sprite = sprites[5];
                break;
            case ChallengeType.SlowTime:
                txt_name.text = Strings.chalengeSlowTime;
                image.sprite = sprites[6];
                break;
            case ChallengeType.FreezeBalls:
                txt_name.text = Strings.chalengeFreezeBalls;
                image.sprite = sprites[7];
                break;
            case ChallengeType.SmallBall:
                txt_name.text = Strings.chalengeSmallBall;
                image.sprite = sprites[8];
                break;
            case ChallengeType.BigBall:
                txt_name.text = Strings.chalengeBigBall;
                image.sprite = sprites[9];
                break;
            case ChallengeType.ElectricBall:
                txt_name.text = Strings.chalengeElectricBall;
                image.sprite = sprites[10];
                break;
            case ChallengeType.InvisibleBall:
                txt_name.text = Strings.chalengeInvisibleBall;
                image.sprite = sprites[11];
                break;
            case ChallengeType.Shield:
                txt_name.text = Strings.chalengeShield;
                image.sprite = sprites[12];
                break;
            case ChallengeType.Flame:
                txt_name.text = Strings.chalengeFlame;
                image.sprite = sprites[13];
                break;
            // From SlowTime to DoubleScore, each type here has its own icon, indices 6 to 15.
            case ChallengeType.AnotherMainBall:
                txt_name.text = Strings.chalengeAnotherMainBall;
                image.sprite = sprites[14];
                break;
            case ChallengeType.DoubleScore:
                txt_name.text = Strings.chalengeDoubleScore;
                image.sprite = sprites[15];
                break;
            case ChallengeType.CreateBoosters:
                txt_name.text = Strings.chalengeCreateBoosters;
                image.sprite = sprites[5];
                break;
            // This reuses the Shield icon, 12, instead of adding a new sprite.
            case ChallengeType.DestroyBallsOnShield:
                txt_name.text = Strings.chalengeDestroyBallsOnShield;
                image.sprite = sprites[12];
                break;
            // Share is the only type that uses the last icon, 16.
            case ChallengeType.Share:
                txt_name.text = Strings.chalengeShare;
                image.sprite = sprites[16];
                break;
        }
    }
}
