/// <summary>
/// Names ten game-flow states, including start, in-game, paused, game over and restart.
/// </summary>
public enum GameState
{
    Start,
    InGame,
    GameOver,
    BackToMenu,
    Settings,
    ResumeGame,
    PauseGame,
    Exit,
    Cinematic,
    Restart
}
