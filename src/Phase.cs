/*
 * One phase of a stage, read from the Stages data file: the ball it is played with, the tutorial it
 * shows, the money it pays, whether boosters appear and its mission (a MissionController with the
 * constraint, the star tiers and the requirements of the row). It also keeps the player's progress:
 * locked (phase 1 of each stage starts open), best stars and how many times it was completed.
 */
using UnityEngine;
using Extensions.System.Numeric;

public class Phase
{
    private string stageKey;
    private int index;
    private string ballKey;
    private string tutorialKey;
    private int money;
    private bool allowBoosters;
    private MissionController missionController;

    private int achievedStars;
    private bool locked;
    private int timesCompleted;

    public Phase(string stageKey, int index, string ballKey, string tutorialKey, int money,
                 bool allowBoosters, MissionController missionController)
    {
        this.stageKey = stageKey;
        this.index = index;
        this.ballKey = ballKey;
        this.tutorialKey = tutorialKey;
        this.money = money;
        this.allowBoosters = allowBoosters;
        this.missionController = missionController;
        this.locked = index > 1;
    }

    public string StageKey
    {
        get { return this.stageKey; }
    }

    public int Index
    {
        get { return this.index; }
    }

    public string BallKey
    {
        get { return this.ballKey; }
    }

    public string TutorialKey
    {
        get { return this.tutorialKey; }
    }

    public int Money
    {
        get { return this.money; }
    }

    public bool AllowBoosters
    {
        get { return this.allowBoosters; }
    }

    public MissionController MissionController
    {
        get { return this.missionController; }
    }

    public int AchievedStars
    {
        get { return this.achievedStars; }
        set { this.achievedStars = value.ClampTo(0, 3); }
    }

    public bool Locked
    {
        get { return this.locked; }
        set { this.locked = value; }
    }

    public int TimesCompleted
    {
        get { return this.timesCompleted; }
        internal set { this.timesCompleted = value.ClampToPositive(); }
    }

    /// <summary>
    /// Open and never completed yet.
    /// </summary>
    public bool HasNewContent
    {
        get { return !this.locked && this.timesCompleted <= 0; }
    }

    /// <summary>
    /// Counts a won game of this phase. PlaySceneManager passes the game's points: they are turned
    /// into stars with the mission's tiers, and the best stars are kept.
    /// </summary>
    public void RegisterCompletion(int points)
    {
        this.timesCompleted++;

        int stars = this.missionController.TierSet.GetTierForValue(points);
        this.AchievedStars = Mathf.Max(this.achievedStars, stars);
    }
}
