/// <summary>
/// An enum with no named members, so every value of it is an unnamed integer.
/// </summary>
public enum AchievementTypes {
}
