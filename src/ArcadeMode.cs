/// <summary>
/// The variants of arcade play; only the names are defined here.
/// </summary>
public enum ArcadeMode {
    Normal,
    TimeTrial,
    OneFail
}
