/*
 * Builds a Mission for a level and type by picking a random target from a level-scaled range and
 * deriving its money reward from that target. The level is clamped to 0..7 before use. The
 * counting types double their reward when the mission is consecutive.
 */
using UnityEngine;
using Extensions.System.Numeric;

public static class MissionGenerator
{
  public static Mission GenerateMission(int level, MissionType missionType) 
  {
    return MissionGenerator.GenerateMission(level, missionType, false);
  }

  public static Mission GenerateMission(int level, MissionType missionType, bool consecutive)
  {
    Mission mission = new Mission();
    // Levels outside 0..7 behave like the nearest end of that range.
    var clampedLevel = level.ClampTo(0, 7);

    var lowBase = 0;
    var highBase = 0;

    mission.MissionType = missionType;
    mission.Consecutive = consecutive;
    mission.SkipCost = GameMath.SkipCostForLevel(clampedLevel);

    // Types without a case here, such as Destroy and Points, keep TargetValue and MoneyYield at
    // zero.
    switch (missionType)
    {
      case MissionType.GoalsNormal:
      {
        if (consecutive)
        {
          lowBase = 2 + clampedLevel / 4;
          highBase = 4 + clampedLevel / 2;
        }
        else
        {
          lowBase = 2 + clampedLevel / 3;
          highBase = 2 + (1 * clampedLevel);
        }

        // Integer Random.Range excludes the upper bound, so the target lies in low..high-1, and
        // equal bounds give low. Example: level 3 non-consecutive gives low 3 and high 5, so the
        // target is 3 or 4 and the yield 15 or 20.
        mission.TargetValue = UnityEngine.Random.Range(lowBase, highBase);
        mission.MoneyYield = (mission.TargetValue * 5) * (consecutive ? 2 : 1);

      }
      break;

      case MissionType.GoalsBordered:
      {
        if (consecutive)
        {
          lowBase = (2);
          highBase = 2 + (clampedLevel / 4);
        }
        else
        {
          lowBase = (2);
          highBase = 2 + (clampedLevel / 4);
        }

        // Both branches share one range, and with levels capped at 7 the upper bound is at most 3,
        // so the target comes out 2 at every level.
        mission.TargetValue = UnityEngine.Random.Range(lowBase, highBase);
        mission.MoneyYield = (mission.TargetValue * 10) * (consecutive ? 2 : 1);

      } 
      break;

      case MissionType.HitsCrossbar:
      {
        if (consecutive)
        {
          lowBase = 2 + clampedLevel / 6;
          highBase = 2 + clampedLevel / 4;
        }
        else
        {
          lowBase = 2 + clampedLevel / 4;
          highBase = 2 + clampedLevel / 2;
        }

        mission.TargetValue = UnityEngine.Random.Range(lowBase, highBase);
        mission.MoneyYield = (mission.TargetValue * 10) * (consecutive ? 2 : 1);
      } 
      break;

      case MissionType.HitsTarget:
      {
        if (consecutive)
        {
          lowBase = 2 + clampedLevel / 4;
          highBase = 2 + clampedLevel / 2;
        }
        else
        {
          lowBase = 2 + clampedLevel / 2;
          highBase = 2 + (clampedLevel);
        }

        mission.TargetValue = UnityEngine.Random.Range(lowBase, highBase);
        mission.MoneyYield = (mission.TargetValue * 5) * (consecutive ? 2 : 1);
      }
      break;

      case MissionType.Pockets:
      {
        if (consecutive)
        {
          lowBase = 2 + clampedLevel / 8;
          highBase = 2 + clampedLevel / 6;
        }
        else
        {
          lowBase = 2 + clampedLevel / 6;
          highBase = 2 + clampedLevel / 4;
        }

        mission.TargetValue = UnityEngine.Random.Range(lowBase, highBase);
        mission.MoneyYield = (mission.TargetValue * 15) * (consecutive ? 2 : 1);
      }
      break;

      case MissionType.PointsGoal:
      {
        lowBase = 100 + (clampedLevel * 20);
        highBase = 200 + (clampedLevel * 40);

        // Example: level 2 gives a raw draw between 140 and 279 before FitToMultiple(20). The
        // yield is a fifth of the target, using integer division, and is then fitted to a multiple
        // of 5.
        mission.TargetValue = UnityEngine.Random.Range(lowBase, highBase).FitToMultiple(20);
        mission.MoneyYield = mission.TargetValue / 5;
        mission.MoneyYield = mission.MoneyYield.FitToMultiple(5);
      }
      break;

      case MissionType.PointsTarget:
      {
        lowBase = 200 + (clampedLevel * 25);
        highBase = 250 + (clampedLevel * 50);

        mission.TargetValue = UnityEngine.Random.Range(lowBase, highBase).FitToMultiple(25);
        // The yield here is an eighth of the target, using integer division.
        mission.MoneyYield = mission.TargetValue / 8;
        mission.MoneyYield = mission.MoneyYield.FitToMultiple(5);
      }
      break;
    }

    return mission;
  }
}
