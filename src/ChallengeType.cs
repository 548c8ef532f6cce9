/// <summary>
/// The names are stored in saved challenge levels, so renaming one orphans its saved level.
/// </summary>
public enum ChallengeType
{
    IncreaseLevel,
    TurnNormalToBrokenBall,
    FreeBalls,
    FreeBallsWithMainBalls,
    FreeBallsWithNormalBalls,
    FreeBallsWithBrokenBalls,
    FreeBallsWithFreezedBalls,
    FreeBallsWithElectricBall,
    FreeBallsWithFlame,
    Score,
    ScoreNormalBalls,
    ScoreBrokenBalls,
    ScoreFreezedBalls,
    DestroyObstacles,
    DestroyBallsOnObstacles,
    TwoObstaclesAtSameTime,
    HitBoosters,
    SlowTime,
    FreezeBalls,
    SmallBall,
    BigBall,
    ElectricBall,
    InvisibleBall,
    Shield,
    Flame,
    AnotherMainBall,
    DoubleScore,
    CreateBoosters,
    DestroyBallsOnShield,
    Share
}
