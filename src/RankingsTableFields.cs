/// <summary>
/// Names the five columns of a rankings table: position, user name, experience, goals, matches.
/// </summary>
public enum RankingsTableFields {
    Position,
    UserName,
    ExperiencePoints,
    Goals,
    Matches
}
