/// <summary>
/// A menu screen of MultiscreenMenuSystem: OnEnter runs when the screen becomes the current one
/// (also the first one at start), OnExit when the system starts leaving it.
/// </summary>
public interface MultiscreenMenuItem {
    void OnEnter();
    void OnExit();
}
