/*
 * Tracks progress on a single mission from gameplay events and point totals, and raises
 * OnMissionHasBeenCompleted when progress first reaches the target. RegisterGameplayEvent and
 * RegisterGameplayPoints both snapshot MissionCompleted before updating and compare it afterwards.
 * Because of that comparison, the event fires once per crossing rather than on every later event.
 * Tier thresholds, requirements and drone points are held alongside for other code to read.
 */
using UnityEngine;
using System;
using Extensions.System.Numeric;

public class MissionController
{
  private MissionType missionType;

  private int currentValue;

  private int targetValue;

  private MissionConstraintType constraintType;

  private int constraintValue;

  private MissionTierSet tierSet;

  private MissionRequirements requirements;

  /// <summary>
  /// Starts at 50, grows by 50 per drone hit on a Destroy mission, and returns to 50 on a Destroy
  /// failure or through ResetDronePoints.
  /// </summary>
  private int dronePoints = 50;

  /// <summary>
  /// Initialized with an empty delegate so it can be invoked without a null check.
  /// </summary>
  public event Action OnMissionHasBeenCompleted = delegate {};

  public MissionController()
  {
    this.tierSet = new MissionTierSet();
    this.requirements = new MissionRequirements();
  }

  public MissionType MissionType
  {
    get { return this.missionType; }
    internal set { this.missionType = value; }
  }

  public int CurrentValue
  {
    get { return this.currentValue; }
    // The setter caps at the target, but RegisterGameplayEvent increments the field directly, so
    // the value can pass the target; completion is therefore tested with >=.
    internal set { this.currentValue = Mathf.Min(value, targetValue); }
  }

  public int TargetValue
  {
    get { return this.targetValue; }
    internal set { this.targetValue = value; }
  }

  public MissionConstraintType ConstraintType
  {
    get { return constraintType; }
    internal set { this.constraintType = value; }
  }

  public int ConstraintValue
  {
    get { return this.constraintValue; }
    // Kept within 0 to 999.
    internal set { this.constraintValue = value.ClampTo(0, 999); }
  }

  public MissionTierSet TierSet
  {
    get { return tierSet; }
    internal set { this.tierSet = value; }
  }

  public MissionRequirements Requirements
  {
    get { return this.requirements; }
    internal set { this.requirements = value; }
  }

  public bool MissionCompleted
  {
    get { return this.currentValue >= this.targetValue; }
  }

  public int DronePoints
  {
    get { return this.dronePoints; }
  }

  public string GetDescription(bool withQuanitites)
  {
    var description = string.Empty;

    // Get localized string
    var currentLanguage = GameManager.Instance.GameLanguage;
    var missionTypeKey = this.missionType.ToString();
    // Always reads the .Normal variant. The {0} substitution is applied only when the template
    // contains it, and the result is upper-cased with invariant rules.
    var currentDescKey = string.Format("Mission.Descriptions.{0}.Normal", missionTypeKey);
    var currentDescription = Localization.GetString(currentLanguage, currentDescKey);

    if (currentDescription.Contains("{0}"))
    {
      description = string.Format(currentDescription, this.TargetValue);  
    }
    else
    {
      description = currentDescription;
    }


    if (!MissionCompleted && withQuanitites)
    {
      var currentAmount = Localization.GetString(currentLanguage, "Mission.Amount");
      description = description + " " + string.Format(currentAmount, this.currentValue, this.targetValue);
    }

    return description.ToUpperInvariant();
  }

  public string GetShortDescription()
  {
    var description = string.Empty;

    // Get localized string
    var currentLanguage = GameManager.Instance.GameLanguage;

    var missionTypeKey = this.missionType.ToString();
    var currentDescKey = string.Format("Mission.ShortDescriptions.{0}", missionTypeKey);
    var currentDescription = Localization.GetString(currentLanguage, currentDescKey);

    description = string.Format(currentDescription, this.CurrentValue, this.TargetValue);
    
    return description.ToUpperInvariant();
  }

  public void RegisterGameplayEvent(GameplayEvents gameplayEvent)
  {
    bool wasCompleted = this.MissionCompleted;

    if (gameplayEvent == GameplayEvents.Fail && this.missionType == MissionType.Destroy)
    {
      this.dronePoints = 50;
    }

    if (gameplayEvent == GameplayEvents.DroneHit && this.missionType == MissionType.Destroy)
    {
      this.currentValue++;
      this.dronePoints += 50;
    }

    if (gameplayEvent == GameplayEvents.GoalBordered)
    {
      // A bordered goal also counts toward a GoalsNormal mission, while a normal goal counts only
      // for GoalsNormal.
      if (this.missionType == MissionType.GoalsBordered || this.missionType == MissionType.GoalsNormal)
      {
        this.currentValue++;  
      }
    }

    if (gameplayEvent == GameplayEvents.GoalNormal && this.missionType == MissionType.GoalsNormal)
    {
      this.currentValue++;
    }

    if (gameplayEvent == GameplayEvents.HitCrossbar && this.missionType == MissionType.HitsCrossbar)
    {
      this.currentValue++;
    }

    if (gameplayEvent == GameplayEvents.HitTarget && this.missionType == MissionType.HitsTarget)
    {
      this.currentValue++;
    }

    if (gameplayEvent == GameplayEvents.Pocket && this.missionType == MissionType.Pockets)
    {
      this.currentValue++;
    }

    if (!wasCompleted && this.MissionCompleted)
    {
      this.OnMissionHasBeenCompleted();  
    }
  }

  public void ResetDronePoints()
  {
    this.dronePoints = 50;
  }

  public void RegisterGameplayPoints(int points)
  {
    bool wasCompleted = this.MissionCompleted;

    if (this.missionType == MissionType.Points)
    {
      // Goes through the capping setter: with target 300 and 250 done, adding 80 yields 300 and
      // the completion event fires.
      this.CurrentValue += points;
    }

    if (!wasCompleted && this.MissionCompleted)
    {
      this.OnMissionHasBeenCompleted(); 
    }
  }

  public void ResetProgress()
  {
    // Only progress is cleared and drone points stay. Since completion is derived from progress,
    // reaching the target again raises the event again.
    this.currentValue = 0;
  }
}
