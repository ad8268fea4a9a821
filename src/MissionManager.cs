/*
 * Owns the current set of missions for a match, its limit type and value, and the feature flags
 * the set needs. GenerateNewMissionList replaces the list with three generated missions, picks a
 * time or attempts limit, and sizes that limit. RegisterMissionEvent then feeds gameplay events
 * into each unfinished mission and reports the ones finished by that event. The summary properties
 * and the enumerator read the live list, and ResetProgress clears progress for a replay without
 * generating new missions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Extensions.System.Numeric;
using Extensions.System.Colections;
using Extensions.UnityEngine;

[Serializable]
public class MissionManager : IEnumerable<Mission>
{
  /// <summary>
  /// Serialized with the manager, so a saved set keeps each mission's progress and completion.
  /// </summary>
  [SerializeField]
  private List<Mission> missionList;

  [SerializeField]
  private MissionConstraintType constraintType;

  [SerializeField]
  private int constraintValue;

  [SerializeField]
  private MissionRequirements requirements;

  /// <summary>
  /// Receives only the missions completed by the one RegisterMissionEvent call that raised it. The
  /// empty default delegate allows invoking it without a null check.
  /// </summary>
  public event Action<IEnumerable<Mission>> OnMissionHasBeenCompleted = delegate(IEnumerable<Mission> a) { };

  public MissionManager()
  {
    this.missionList = new List<Mission>();
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return this.GetEnumerator();
  }


  public MissionConstraintType Constraint
  {
    get { return this.constraintType; }
  }

  public int ConstraintValue
  {
    get { return this.constraintValue; }
  }

  public MissionRequirements Requirements
  {
    get { return this.requirements; }
  }

  public bool CompletedAllMissions 
  {
    get
    {
      // An empty list yields true, since no mission is pending.
      foreach (var mission in this.missionList)
      {
        if (!mission.Completed)
          return false;
      }

      return true;
    }
  }

  public int CompletedMissions 
  {
    get
    {
      var completedCount = 0;

      foreach (var mission in this.missionList)
      {
        if (mission.Completed)
          completedCount++;
      }

      return completedCount;
    }
  }

  public int Hash 
  {
    get
    {
      var missionHash = 0;

      for (int i = 0; i < this.missionList.Count; i++)
      {
        // Packs each mission's progress modulo 16 into its own 4-bit slot, with slot i shifted by
        // (i % 8) * 4 bits. The trailing % 32 changes nothing, since the shift is at most 28. A
        // ninth mission wraps back onto the first slot and XORs with it. Example: values 3, 5 and
        // 2 give 3 + (5 << 4) + (2 << 8) = 595.
        missionHash ^= (this.missionList[i].CurrentValue % 16) << ((i % 8 * 4) % 32);
      }

      return missionHash;
    }
  }

  public Mission FirstPendingMission 
  {
    get
    {
      foreach (var mission in this.missionList)
      {
        if(!mission.Completed)
          return mission;
      }

      // Null when every mission is completed or the list is empty.
      return null;
    }
  }

  public int MinimumRequiredAttempts
  {
    get
    {
      var minRequiredAttempts = 0;
      foreach (var mission in this.missionList)
      {
        var requiredAttempts = 0;
        // Counting missions need one attempt per unit of target. Point missions assume at most 50
        // points per attempt plus one spare, so a 240-point target needs 1 + 240 / 50 = 5. The set
        // needs the largest of these values, and an empty list gives 0.
        switch (mission.MissionType)
        {
          case MissionType.Destroy:
          case MissionType.GoalsBordered:
          case MissionType.GoalsNormal:
          case MissionType.HitsCrossbar:
          case MissionType.HitsTarget:
          case MissionType.Pockets:
            requiredAttempts = mission.TargetValue;
            break;

          case MissionType.Points:
          case MissionType.PointsGoal:
          case MissionType.PointsTarget:
            requiredAttempts = 1 + (mission.TargetValue / 50);
            break;
        }
        minRequiredAttempts = Mathf.Max(requiredAttempts, minRequiredAttempts);
      }

      return minRequiredAttempts;
    }
  }

  public Mission this[int i]
  {
    // Returns null instead of throwing when IndexInRange rejects the index.
    get { return this.missionList.IndexInRange(i) ? this.missionList[i] : null; }
  }

  public void RegisterMissionEvent(GameplayEvents missionEvent, int eventValue)
  {
    var completedMissionList = new List<Mission>();

    foreach (var mission in missionList)
    {
      // Finished missions are skipped, so they are neither reset nor reported twice.
      if (!mission.Completed)
      {
        if (missionEvent == GameplayEvents.GoalBordered)
        {
          // A bordered goal counts for both goal missions; a normal goal, handled below, counts
          // only for GoalsNormal.
          if (mission.MissionType == MissionType.GoalsBordered || mission.MissionType == MissionType.GoalsNormal)
          {
            mission.CurrentValue++;
          }
        }

        if (missionEvent == GameplayEvents.GoalNormal && mission.MissionType == MissionType.GoalsNormal)
        {
          mission.CurrentValue++;
        }

        if (missionEvent == GameplayEvents.HitCrossbar && mission.MissionType == MissionType.HitsCrossbar)
        {
          mission.CurrentValue++;
        }

        if (missionEvent == GameplayEvents.HitTarget && mission.MissionType == MissionType.HitsTarget)
        {
          mission.CurrentValue++;
        }

        // A failure or an empty event breaks a streak, so consecutive missions drop back to zero;
        // the Mission setter ignores this write if the mission is locked.
        if (missionEvent == GameplayEvents.Fail || missionEvent == GameplayEvents.None)
        {
          if (mission.Consecutive)
          {
            mission.CurrentValue = 0;
          }
        }

        // Point events add eventValue, and the Mission setter caps the total at the target; count
        // events ignore eventValue.
        if (missionEvent == GameplayEvents.PointsByGoal && mission.MissionType == MissionType.PointsGoal)
        {
          mission.CurrentValue += eventValue;
        }

        if (missionEvent == GameplayEvents.PointsByTarget && mission.MissionType == MissionType.PointsTarget)
        {
          mission.CurrentValue += eventValue;
        }

        if (missionEvent == GameplayEvents.Pocket && mission.MissionType == MissionType.Pockets)
        {
          mission.CurrentValue++;
        }

        // A mission lands here only if this call completed it, because finished ones were filtered
        // out above.
        if (mission.Completed)
        {
          completedMissionList.Add(mission);
        }
      }
    }

    // Listeners are called at most once per event, with every mission that event finished.
    if (completedMissionList.Count > 0)
    {
      this.OnMissionHasBeenCompleted(completedMissionList);
    }
  }

  public void GenerateNewMissionList(int difficultyLevel)
  {
    // The list must be generated first: GenerateSet sets constraintType, and
    // MinimumRequiredAttempts reads the new list, and the next line uses both.
    this.missionList = this.GenerateSet(difficultyLevel);
    // The street match's limit: 30 seconds, or the attempts the set needs and five misses.
    this.constraintValue = this.constraintType == MissionConstraintType.Time ? 30 : this.MinimumRequiredAttempts + 5;
  }

  public void ResetProgress()
  {
    foreach (var mission in missionList)
    {
      // Reset clears progress even for locked missions; the constraint, requirements and mission
      // targets stay as they are.
      mission.Reset();
    }
  }

  private List<Mission> GenerateSet(int difficultyLevel)
  {
    var missions = new List<Mission>();

    // A coin flip chooses the limit type, which is stored before the set is built so
    // GenerateNewMissionList can size the limit from it.
    var constraint = RandomExtended.NextBoolean ? MissionConstraintType.Time : MissionConstraintType.Attempts;
    this.constraintType = constraint;

    switch (constraint)
    {
      case MissionConstraintType.Time:
      missions = this.GenerateTimedSet(difficultyLevel);
      break;

      case MissionConstraintType.Attempts:
      missions = this.GenerateTriedSet(difficultyLevel);
      break;
    }

    return missions;
  }

  private List<Mission> GenerateTimedSet(int currentLevel)
  {
    var missions = new List<Mission>();
    // Random.Range(0, 10) yields 0 through 9, one case each. Every case adds three missions and
    // replaces the requirements with the flags that set needs, or with all flags off in case 7.
    switch (UnityEngine.Random.Range(0, 10))
    {
      case 0:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal, true));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsBordered));

      // Requirements are a fresh object per generation, so flags from the previous set never carry
      // over.
      this.requirements = new MissionRequirements { Barriers = true };
      break;

      case 1:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsGoal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal, true));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsCrossbar));

      this.requirements = new MissionRequirements { Barriers = true };
      break;

      case 2:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsTarget));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget, true));

      this.requirements = new MissionRequirements { Targets = true };
      break;

      case 3:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsGoal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal, true));

      this.requirements = new MissionRequirements { Barriers = true };
      break;

      case 4:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget, true));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));

      this.requirements = new MissionRequirements { Targets = true };
      break;

      case 5:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal, true));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget));

      this.requirements = new MissionRequirements { Targets = true };
      break;

      case 6:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsGoal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsBordered));

      this.requirements = new MissionRequirements { Barriers = true };
      break;

      case 7:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsBordered));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsBordered, true));

      this.requirements = new MissionRequirements();
      break;

      case 8:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsGoal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsTarget));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsCrossbar));

      this.requirements = new MissionRequirements { Targets = true };
      break;

      case 9:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsCrossbar));

      this.requirements = new MissionRequirements { Targets = true };
      break;
    }

    return missions;
  }

  private List<Mission> GenerateTriedSet(int currentLevel)
  {
    var missions = new List<Mission>();
    // Lists the same ten three-mission combinations and requirement flags as GenerateTimedSet;
    // only the caller's choice of limit differs.
    switch (UnityEngine.Random.Range(0, 10))
    {
      case 0:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal, true));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsBordered));

      this.requirements = new MissionRequirements { Barriers = true };
      break;

      case 1:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsGoal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal, true));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsCrossbar));

      this.requirements = new MissionRequirements { Barriers = true };
      break;

      case 2:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsTarget));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget, true));

      this.requirements = new MissionRequirements { Targets = true };
      break;

      case 3:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsGoal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal, true));

      this.requirements = new MissionRequirements { Barriers = true };
      break;

      case 4:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget, true));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));

      this.requirements = new MissionRequirements { Targets = true };
      break;

      case 5:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal, true));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget));

      this.requirements = new MissionRequirements { Targets = true };
      break;

      case 6:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsGoal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsBordered));

      this.requirements = new MissionRequirements { Barriers = true };
      break;

      case 7:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsBordered));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsBordered, true));

      this.requirements = new MissionRequirements();
      break;

      case 8:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsGoal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.PointsTarget));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsCrossbar));

      this.requirements = new MissionRequirements { Targets = true };
      break;

      case 9:
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.GoalsNormal));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsTarget));
      missions.Add(MissionGenerator.GenerateMission(currentLevel, MissionType.HitsCrossbar));

      this.requirements = new MissionRequirements { Targets = true };
      break;
    }

    return missions;
  }
  
  /// <summary>
  /// Yields from the live list, so the missions seen are the same objects that RegisterMissionEvent
  /// updates.
  /// </summary>
  public IEnumerator<Mission> GetEnumerator()
  {
    foreach (Mission mission in missionList)
    {
      yield return mission;
    }
  }
}
