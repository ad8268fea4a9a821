/// <summary>
/// The kinds of notification: booster, mission and Archivement.
/// </summary>
public enum NotificationTypes {
    Booster,
    Mission,
    Archivement
}
