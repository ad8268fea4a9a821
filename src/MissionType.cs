/// <summary>
/// The kinds of objective a mission counts, from goals to points.
/// </summary>
public enum MissionType {
    GoalsNormal,
    GoalsBordered,
    HitsCrossbar,
    HitsTarget,
    Pockets,
    Destroy,
    Points,
    PointsGoal,
    PointsTarget
}
