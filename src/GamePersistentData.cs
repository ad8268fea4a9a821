/*
 * The player's saved totals: money, stars, experience, goal/kick/match/point counts, the best
 * match score and the boosters held. GameManager keeps it in PlayerPrefs as JSON.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable, with every private field marked SerializeField, so Unity's JSON serializer saves
/// and restores the fields themselves; the properties below are not what gets saved.
/// </summary>
[Serializable]
public class GamePersistentData
{
    [SerializeField]
    private int money;

    [SerializeField]
    private int stars;

    [SerializeField]
    private int experiencePoints;

    [SerializeField]
    private int totalGoals;

    [SerializeField]
    private int totalKicks;

    [SerializeField]
    private int totalMatches;

    [SerializeField]
    private int totalPoints;

    [SerializeField]
    private int matchRecord;

    /// <summary>
    /// Created with the object so a new save holds a BoosterStatus rather than null; there is no
    /// setter, so callers change this object in place instead of replacing it.
    /// </summary>
    [SerializeField]
    private BoosterStatus boosterStatus = new BoosterStatus();

    /// <summary>
    /// Each setter stores any value unchecked, negatives included, and none of them saves; a caller
    /// such as IAPManager changes Money and then calls GameManager.SaveData itself.
    /// </summary>
    public int Money
    {
        get { return this.money; }
        set { this.money = value; }
    }

    public int Stars
    {
        get { return this.stars; }
        set { this.stars = value; }
    }

    public int ExperiencePoints
    {
        get { return this.experiencePoints; }
        set { this.experiencePoints = value; }
    }

    public int TotalGoals
    {
        get { return this.totalGoals; }
        set { this.totalGoals = value; }
    }

    public int TotalKicks
    {
        get { return this.totalKicks; }
        set { this.totalKicks = value; }
    }

    public int TotalMatches
    {
        get { return this.totalMatches; }
        set { this.totalMatches = value; }
    }

    public int TotalPoints
    {
        get { return this.totalPoints; }
        set { this.totalPoints = value; }
    }

    public int MatchRecord
    {
        get { return this.matchRecord; }
        set { this.matchRecord = value; }
    }

    public BoosterStatus BoosterStatus
    {
        get { return this.boosterStatus; }
    }
}
