/// <summary>
/// Kinds of goal a GoalDetector reports through GoalInfo; Normal is the zero default.
/// </summary>
public enum GoalTypes {
    Normal,
    Sideways,
    Upper,
    Squad
}
