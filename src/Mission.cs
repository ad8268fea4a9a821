/*
 * Holds one serialized mission's progress toward a target and builds its localized text. Progress
 * moves through the CurrentValue setter, which stops at the target and latches Completed.
 * SetCompleted, Reset and SetLocked are the internal ways to override that state. GetDescription
 * and GetShortDescription read that state to fill localization templates.
 */
using UnityEngine;
using System;
using Extensions.System.Numeric;

[Serializable]
public class Mission
{
  [SerializeField]
  private MissionType missionType;

  [SerializeField]
  private int currentValue;

  [SerializeField]
  private int targetValue;

  [SerializeField]
  private bool consecutive;

  [SerializeField]
  private int moneyYield = 0;

  [SerializeField]
  private int skipCost = 0;

  [SerializeField]
  private bool completed = false;

  [SerializeField]
  private bool locked = false;

  public Mission()
  {
  }

  public MissionType MissionType
  {
    get { return this.missionType; }
    internal set { this.missionType = value; }
  }

  public int CurrentValue
  {
    get { return this.currentValue; }
    set {
      // A locked mission ignores every write, and a completed one keeps its value, so a caller
      // that zeroes progress on a broken streak cannot undo a finished mission. Example: with
      // target 3, writing 5 gives CurrentValue 3 and Completed true, and a later write of 0 is
      // dropped.
      if (this.locked)
        return;

      if (!this.completed)
      {
        this.currentValue = value;

        if (this.currentValue >= this.targetValue)
        {
          this.currentValue = this.targetValue;
          this.completed = true;
        }
      }
    }
  }

  public int TargetValue
  {
    get { return this.targetValue; }
    internal set { this.targetValue = value; }
  }

  public bool Consecutive
  {
    get { return this.consecutive; }
    internal set { this.consecutive = value; }
  }

  public int MoneyYield
  {
    get { return this.moneyYield; }
    internal set { this.moneyYield = value.ClampToPositive(); }
  }

  public int SkipCost
  {
    get { return this.skipCost; }
    internal set { this.skipCost = value.ClampToPositive(); }
  }

  public bool Completed
  {
    get { return this.completed; }
  }

  public bool Locked
  {
    get { return this.locked; }
  }

  public string GetDescription()
  {
    return this.GetDescription(false);
  }

  public string GetDescription(bool withQuanitites)
  {
    var description = string.Empty;
    var currentLanguage = GameManager.Instance.GameLanguage;
    Debug.LogFormat("Mission type: {0}", this.missionType.ToString());

    // The key is built as Mission.Descriptions.<type> plus .Consecutive or .Normal, so each type
    // needs both entries in the localization table; the template's {0} receives the target.
    var currentDescriteionTag = string.Format("Mission.Descriptions.{0}", this.missionType.ToString());
    currentDescriteionTag = currentDescriteionTag + (this.consecutive ? ".Consecutive" : ".Normal");

    var currentDescription = Localization.GetString(currentLanguage, currentDescriteionTag);
    description = string.Format(currentDescription, this.TargetValue);

    // The Mission.Amount template gets the current value as {0} and the target as {1}, and is
    // appended only while the mission is unfinished.
    if (!completed && withQuanitites)
    {
      var currentAmount = Localization.GetString(currentLanguage, "Mission.Amount");
      description = description + " " + string.Format(currentAmount, this.currentValue, this.targetValue);
    }

    return description;
  }

  public string GetShortDescription()
  {
    var description = string.Empty;

    // Get localized string
    var currentLanguage = GameManager.Instance.GameLanguage;

    var missionTypeKey = this.missionType.ToString();
    var currentDescKey = string.Format("Mission.ShortDescriptions.{0}", missionTypeKey);
    var currentDescription = Localization.GetString(currentLanguage, currentDescKey);

    // The short template takes the current value as {0} and the target as {1}.
    description = string.Format(currentDescription, this.CurrentValue, this.TargetValue);
    
    return description;
  }
  
  /// <summary>
  /// Clears progress directly, so it also works on a locked mission, unlike the CurrentValue
  /// setter.
  /// </summary>
  internal void Reset()
  {
    this.completed = false;
    this.currentValue = 0;
  }

  internal void SetCompleted(bool completedValue)
  {
    if (completedValue)
    {
      this.completed = true;
      this.currentValue = this.targetValue;
    }
    else
    {
      this.completed = false; 
      // Progress is zeroed only when it sits exactly at the target, so a partly done mission keeps
      // its count when marked incomplete.
      if (currentValue == targetValue)
        this.currentValue = 0;
    }
  }

  internal void SetLocked(bool lockedValue)
  {
    this.locked = lockedValue;
  }
}
