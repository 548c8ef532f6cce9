/// <summary>
/// MainMenu and Starting name one state: the board is set and waits for the first touch.
/// </summary>
public enum GameState
{
    MainMenu,
    Starting = MainMenu,
    Playing,
    Pause,
    GameOver
}
