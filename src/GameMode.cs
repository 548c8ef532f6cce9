/// <summary>
/// Level counts down to the next level; Classic and Hard count up without end.
/// </summary>
public enum GameMode
{
    Level,
    Classic,
    Hard
}
