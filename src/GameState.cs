/// <summary>
/// Starting: the board is set and waits for the first touch.
/// </summary>
public enum GameState
{
    Starting,
    Playing,
    Pause,
    GameOver
}
