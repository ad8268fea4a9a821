/// <summary>
/// What can happen in a shot, reported to MissionManager with a value; None is the zero default.
/// </summary>
public enum GameplayEvents {
    None,
    Fail,
    GoalNormal,
    GoalBordered,
    HitCrossbar,
    HitTarget,
    Pocket,
    DroneHit,
    PointsByGoal,
    PointsByTarget
}
