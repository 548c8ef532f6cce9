/// <summary>
/// Named kinds of booster, from ball size to shields, time and paddles.
/// </summary>
public enum BoosterType
{
    BigBall,
    SmallBall,
    InvisibleBall,
    Shield,
    Bomb,
    Freeze,
    SlowTime,
    AnotherMainBall,
    DoubleScore,
    ReplaceSpecialActivators,
    FlameLine,
    FlameBall,
    PaddleMove
}
