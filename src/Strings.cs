/// <summary>
/// Holds shared string fields of two kinds. The lowercase and dotted ones are keys under which User
/// stores values in PlayerPrefs or ZPlayerPrefs and passes them to FirebaseManager. The uppercase
/// ones are challenge task titles. Because User writes and reads through these fields, changing a
/// key's text moves where that value is stored, and data already saved under the old text is no
/// longer found.
/// </summary>
public class Strings
{
    public static string bottomBorder = "BottomBorder";
    /// <summary>
    /// The six keys from energy through challenge name the values User keeps in ZPlayerPrefs. User
    /// also passes them as child names to FirebaseManager.UpdateChild, so one string addresses the
    /// same value in both stores.
    /// </summary>
    public static string energy = "energy";
    public static string lives = "lives";
    public static string level = "level";
    public static string classic = "classic";
    public static string hard = "hard";
    public static string challenge = "challenge";
    /// <summary>
    /// The two Dirty_ keys are written to plain PlayerPrefs on every lives or level change.
    /// User.SaveDirty later copies them into ZPlayerPrefs under the lives and level keys, then
    /// deletes them.
    /// </summary>
    public static string dirtyLives = "Dirty_lives";
    public static string dirtyLevel = "Dirty_level";
    public static string achievementsValues = "Achievements.Values";
    /// <summary>
    /// Key for the UTC file-time string that User rewrites along with each ZPlayerPrefs save of
    /// energy, hard, classic, challenge or pending dirty values.
    /// </summary>
    public static string timestamp = "timestamp";
    public static string chalengeKey1 = "Challenge.1";
    public static string chalengeKey2 = "Challenge.2";
    public static string chalengeKey3 = "Challenge.3";
    public static string chalengeLevels = "Challenge.Levels";
    #region Challenges
    /// <summary>
    /// The region's values are uppercase phrases describing challenge tasks, in contrast to the
    /// lowercase storage keys above.
    /// </summary>
    public static string chalengeCompleted = "COMPLETED";
    public static string chalengeIncreaseLevel = "INCREASE LEVEL";
    public static string chalengeTurnNormalToBrokenBall = "CHANGE NORMAL BALLS INTO BROKEN BALLS";
    public static string chalengeFreeBalls = "RELEASE BALLS";
    public static string chalengeFreeBallsWithMainBalls = "RELEASE BALLS WITH MAIN BALL";
    public static string chalengeFreeBallsWithNormalBalls = "RELEASE BALLS WITH NORMAL BALLS";
    public static string chalengeFreeBallsWithBrokenBalls = "RELEASE BALLS WITH BROKEN BALLS";
    public static string chalengeFreeBallsWithFreezedBalls = "RELEASE BALLS WITH FREEZED BALLS";
    public static string chalengeFreeBallsWithElectricBall = "RELEASE BALLS WITH ELECTRIC BALLS";
    public static string chalengeFreeBallsWithFlame = "RELEASE BALLS WITH FLAMES";
    public static string chalengeScore = "SCORE";
    public static string chalengeScoreNormalBalls = "SCORE WITH NORMAL BALLS";
    public static string chalengeScoreBrokenBalls = "SCORE WITH BROKEN BALLS";
    public static string chalengeScoreFreezedBalls = "SCORE WITH FREEZED BALLS";
    public static string chalengeDestroyObstacles = "DESTROY OBSTACLES";
    public static string chalengeDestroyBallsOnObstacles = "DESTROY BALLS WITH OBSTACLES";
    public static string chalengeTwoObstaclesAtSameTime = "CREATE TWO OBSTACLES AT THE SAME TIME";
    public static string chalengeHitBoosters = "HIT BOOSTERS";
    public static string chalengeSlowTime = "SLOW TIME";
    public static string chalengeFreezeBalls = "FREEZE BALLS";
    public static string chalengeSmallBall = "SHRINK MAIN BALLS";
    public static string chalengeBigBall = "EXPAND MAIN BALLS";
    public static string chalengeElectricBall = "CHANGE MAIN BALLS INTO ELECTRIC BALLS";
    public static string chalengeInvisibleBall = "CHANGE MAIN BALLS INTO INVISIBLE BALLS";
    public static string chalengeShield = "CREATE SHIELD ON MAIN BALLS";
    public static string chalengeFlame = "CREATE FLAMES";
    public static string chalengeAnotherMainBall = "CREATE EXTRA MAIN BALL AT THE SAME TIME";
    public static string chalengeDoubleScore = "GET DOUBLE SCORE";
    public static string chalengeCreateBoosters = "CREATE EXTRA BOOSTERS";
    public static string chalengeDestroyBallsOnShield = "DESTROY BALLS ON SHIELD";
    public static string chalengeShare = "SHARE ON FACEBOOK";
    #endregion
}
