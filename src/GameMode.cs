/// <summary>
/// Level counts down to the next level; Classic and Hard count up without end. HealthBar calls the
/// level mode Lives.
/// </summary>
public enum GameMode
{
    Level,
    Lives = Level,
    Classic,
    Hard
}
