/*
 * One user and score of a FacebookLeaderboards. Entries sort by score, highest first.
 */
using System;

public class FacebookLeaderboardsEntry : IComparable<FacebookLeaderboardsEntry>
{
    public FacebookLeaderboardsEntry(FacebookUser user, FacebookScore score)
    {
        User = user;
        Score = score;
    }

    public FacebookUser User { get; private set; }

    public FacebookScore Score { get; private set; }

    public int CompareTo(FacebookLeaderboardsEntry other)
    {
        if (other == null)
        {
            return 1;
        }
        return other.Score.ScoreValue.CompareTo(Score.ScoreValue);
    }
}
