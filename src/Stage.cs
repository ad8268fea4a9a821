/*
 * One stage of the story mode, read from the Stages data file: its key and position, the stars
 * that open it (or the money that buys it), the attempts and time of its arcade games, the balls it
 * makes available in arcade and its phases. A stage is locked until it is purchased or the player's
 * stars reach its requirement.
 */
using System.Collections.Generic;

public class Stage
{
    private string key;
    private int index;
    private int starRequirement;
    private int unlockCost;
    private int arcadeAttempts;
    private int arcadeTime;
    private List<string> availableBallList;
    private List<Phase> phaseList;
    private bool purchased;

    public Stage(string key, int index, int starRequirement, int unlockCost,
                 int arcadeAttempts, int arcadeTime, List<string> availableBallList)
    {
        this.key = key;
        this.index = index;
        this.starRequirement = starRequirement;
        this.unlockCost = unlockCost;
        this.arcadeAttempts = arcadeAttempts;
        this.arcadeTime = arcadeTime;
        this.availableBallList = availableBallList ?? new List<string>();
        this.phaseList = new List<Phase>();
    }

    public string Key
    {
        get { return this.key; }
    }

    public int Index
    {
        get { return this.index; }
    }

    public int StarRequirement
    {
        get { return this.starRequirement; }
    }

    public int UnlockCost
    {
        get { return this.unlockCost; }
    }

    public int ArcadeAttempts
    {
        get { return this.arcadeAttempts; }
    }

    public int ArcadeTime
    {
        get { return this.arcadeTime; }
    }

    public List<string> AvailableBallList
    {
        get { return this.availableBallList; }
    }

    public List<Phase> PhaseList
    {
        get { return this.phaseList; }
    }

    public bool Purchased
    {
        get { return this.purchased; }
        set { this.purchased = value; }
    }

    public bool Locked
    {
        get
        {
            return !this.purchased && this.starRequirement > 0 &&
                Singleton<GameManager>.Instance.GamePersistentData.Stars < this.starRequirement;
        }
    }

    /// <summary>
    /// The unlocked phase with the highest index: the one the player plays next.
    /// </summary>
    public Phase LastUnlockedPhase
    {
        get
        {
            Phase lastUnlockedPhase = null;

            foreach (Phase phase in this.phaseList)
            {
                if (!phase.Locked && (lastUnlockedPhase == null || phase.Index > lastUnlockedPhase.Index))
                {
                    lastUnlockedPhase = phase;
                }
            }

            return lastUnlockedPhase;
        }
    }

    public Phase GetPhase(int phaseIndex)
    {
        foreach (Phase phase in this.phaseList)
        {
            if (phase.Index == phaseIndex)
            {
                return phase;
            }
        }

        return null;
    }
}
