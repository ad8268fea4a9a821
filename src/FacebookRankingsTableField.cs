/// <summary>
/// Columns of a rankings table: position, user name and total points.
/// </summary>
public enum FacebookRankingsTableField {
    Position,
    UserName,
    TotalPoints
}
