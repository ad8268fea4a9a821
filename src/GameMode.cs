/// <summary>
/// Two ways to play; Story is the zero value, and so the default.
/// </summary>
public enum GameMode {
    Story,
    Arcade
}
