/// <summary>
/// Top-level game states: none, login, in game or reset.
/// </summary>
public enum GameState
{
    None,
    Login,
    InGame,
    Reset,
}
