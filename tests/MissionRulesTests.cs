// Rules the story and arcade games rest on: arcade missions (MissionManager, MissionGenerator),
// story missions (MissionController, MissionTierSet, Phase completion), mission texts, and the
// attempt Counter and Timer that end a game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks the mission, counter and timer rules directly, with no scene loaded. Arcade
/// MissionManagers get Missions from MissionGenerator, written into their private missionList.
/// Story MissionControllers come from a GameProgress parsed from StageCsv or the shipped
/// Stages.csv. Tests feed gameplay events and points, then read current values, the manager's Hash
/// and completion reports. Random is seeded because generated targets fall at random within ranges.
/// Counter and Timer are built as objects with a Text wired in after StartGame, and the timer runs
/// on engine frames.
/// </summary>
public class MissionRulesTests : GameTest
{
    // A stage as the Stages data file gives it, with one phase per story mission kind.
    const string StageCsv = "Kind,Stage,Index,MissionType,TargetValue,FirstTier,SecondTier,ThirdTier\n" +
        "Stage,S,0\nPhase,S,1,GoalsNormal,2,20,60,100\nPhase,S,2,Destroy,2\nPhase,S,3,Points,100\n";

    // At level 0 every counted mission asks for 2.
    static Mission Make(MissionType type, bool consecutive = false)
    {
        // The flag asks for the in-a-row kind of the same type.
        return MissionGenerator.GenerateMission(0, type, consecutive);
    }

    static MissionManager Manager(params Mission[] missions)
    {
        // Build.Set replaces the private missionList, so each test chooses its exact missions
        // instead of a generated set.
        return Build.Set(new MissionManager(), "missionList", missions.ToList());
    }

    static MissionController Story(int phase)
    {
        // Each call parses StageCsv again, so controllers from different calls share no state.
        return new GameProgress(StageCsv).GameStageList[0].GetPhase(phase).MissionController;
    }

    [Fact]
    public void ArcadeEventsCountOnlyForTheirMissionTypes()
    {
        UnityEngine.Random.InitState(1);
        // One mission per counted type, each with target 2. Each step gives an event, its value
        // and all seven current values expected afterwards.
        MissionManager manager = Manager(Make(MissionType.GoalsNormal), Make(MissionType.GoalsBordered),
            Make(MissionType.HitsCrossbar), Make(MissionType.HitsTarget), Make(MissionType.Pockets),
            Make(MissionType.PointsGoal), Make(MissionType.PointsTarget));
        var steps = new (GameplayEvents, int, int[])[] {
            (GameplayEvents.GoalBordered, 0, new[] { 1, 1, 0, 0, 0, 0, 0 }),
            (GameplayEvents.GoalNormal, 0, new[] { 2, 1, 0, 0, 0, 0, 0 }),
            (GameplayEvents.HitCrossbar, 0, new[] { 2, 1, 1, 0, 0, 0, 0 }),
            (GameplayEvents.HitTarget, 0, new[] { 2, 1, 1, 1, 0, 0, 0 }),
            (GameplayEvents.Pocket, 0, new[] { 2, 1, 1, 1, 1, 0, 0 }),
            (GameplayEvents.PointsByGoal, 30, new[] { 2, 1, 1, 1, 1, 30, 0 }),
            (GameplayEvents.PointsByTarget, 50, new[] { 2, 1, 1, 1, 1, 30, 50 }),
        };
        foreach (var (gameplayEvent, value, expected) in steps)
        {
            // The Hash must change on every counted event; DroneHit counts for none of these
            // missions, so it leaves the Hash unchanged.
            int hash = manager.Hash;
            manager.RegisterMissionEvent(gameplayEvent, value);
            Assert.Equal(expected, manager.Select(m => m.CurrentValue));
            // Pelota counts a shot as failed when the hash did not move.
            Assert.NotEqual(hash, manager.Hash);
        }
        int unchanged = manager.Hash;
        manager.RegisterMissionEvent(GameplayEvents.DroneHit, 0);
        Assert.Equal(unchanged, manager.Hash);
    }

    [Fact]
    public void FailAndMissResetOnlyPendingConsecutiveMissions()
    {
        UnityEngine.Random.InitState(2);
        // A consecutive goals mission, a plain goals mission and a consecutive target mission,
        // each with target 2.
        Mission inARow = Make(MissionType.GoalsNormal, true);
        Mission goals = Make(MissionType.GoalsNormal);
        Mission targetsInARow = Make(MissionType.HitsTarget, true);
        MissionManager manager = Manager(inARow, goals, targetsInARow);

        // Two target hits complete the consecutive target mission. Fail then resets the pending
        // in-a-row goals (1 to 0), but not the completed target mission or the plain goals.
        manager.RegisterMissionEvent(GameplayEvents.HitTarget, 0);
        manager.RegisterMissionEvent(GameplayEvents.HitTarget, 0);
        manager.RegisterMissionEvent(GameplayEvents.GoalNormal, 0);
        manager.RegisterMissionEvent(GameplayEvents.Fail, 0);
        Assert.Equal(new[] { 0, 1, 2 }, manager.Select(m => m.CurrentValue));
        Assert.True(targetsInARow.Completed);

        manager.RegisterMissionEvent(GameplayEvents.GoalNormal, 0);
        // None acts like a miss: the in-a-row goals go from 1 back to 0, while plain goals reach
        // 2.
        manager.RegisterMissionEvent(GameplayEvents.None, 0);
        Assert.Equal(new[] { 0, 2, 2 }, manager.Select(m => m.CurrentValue));
    }

    [Fact]
    public void CompletionIsReportedOnceWithTheMissionsJustCompleted()
    {
        UnityEngine.Random.InitState(3);
        Mission goals = Make(MissionType.GoalsNormal);
        Mission corners = Make(MissionType.GoalsBordered);
        Mission points = Make(MissionType.PointsGoal);
        MissionManager manager = Manager(goals, corners, points);
        var reports = new List<Mission[]>();
        // Each report is copied at the moment it is made.
        manager.OnMissionHasBeenCompleted += list => reports.Add(list.ToArray());

        // The 5000 points leave the points mission exactly at its target. One bordered goal puts
        // goals and corners at 1 each, so goals, the first list entry, is the first pending
        // mission.
        manager.RegisterMissionEvent(GameplayEvents.PointsByGoal, 5000);
        manager.RegisterMissionEvent(GameplayEvents.GoalBordered, 0);
        Assert.Equal(points.TargetValue, points.CurrentValue);
        Assert.Same(goals, manager.FirstPendingMission);
        Assert.False(manager.CompletedAllMissions);

        // The first of these two completes goals and corners together in one report; the second
        // changes nothing and reports nothing.
        manager.RegisterMissionEvent(GameplayEvents.GoalBordered, 0);
        manager.RegisterMissionEvent(GameplayEvents.GoalBordered, 0);
        Assert.Equal(2, reports.Count);
        Assert.Equal(new[] { points }, reports[0]);
        Assert.Equal(new[] { goals, corners }, reports[1]);
        Assert.Equal(new[] { 2, 2 }, new[] { goals.CurrentValue, corners.CurrentValue });
        Assert.True(manager.CompletedAllMissions);
        Assert.Equal(3, manager.CompletedMissions);
        Assert.Null(manager.FirstPendingMission);
    }

    [Fact]
    public void MinimumAttemptsIsTheMostAnyMissionNeeds()
    {
        UnityEngine.Random.InitState(4);
        // An empty manager needs 0 attempts, and two target-2 missions need 2. A points mission
        // needs one attempt per 50 points plus one, by integer division: a 200 target would need
        // 5.
        Mission points = MissionGenerator.GenerateMission(7, MissionType.PointsTarget);
        Assert.Equal(0, Manager().MinimumRequiredAttempts);
        Assert.Equal(2, Manager(Make(MissionType.HitsCrossbar), Make(MissionType.GoalsNormal)).MinimumRequiredAttempts);
        // A points mission needs one shot per 50 points, plus one.
        Assert.Equal(1 + points.TargetValue / 50, Manager(Make(MissionType.GoalsNormal), points).MinimumRequiredAttempts);
    }

    [Fact]
    public void GeneratedSetsHaveAConstraintAndTheObjectsTheirMissionsNeed()
    {
        UnityEngine.Random.InitState(5);
        var constraints = new HashSet<MissionConstraintType>();
        // Sixty sets over levels 0 to 3. A Time constraint is worth 30, and an Attempts constraint
        // is worth the minimum attempts plus 5. Any set with a target mission must require
        // targets, and both constraint kinds must occur.
        for (int i = 0; i < 60; i++)
        {
            var manager = new MissionManager();
            manager.GenerateNewMissionList(i % 4);
            constraints.Add(manager.Constraint);
            Assert.Equal(manager.Constraint == MissionConstraintType.Time ? 30 : manager.MinimumRequiredAttempts + 5, manager.ConstraintValue);
            Assert.Equal(3, manager.Count());
            Assert.All(manager, m => Assert.False(m.Completed));
            if (manager.Any(m => m.MissionType == MissionType.HitsTarget || m.MissionType == MissionType.PointsTarget))
            {
                Assert.True(manager.Requirements.Targets);
            }
        }
        Assert.Equal(new[] { MissionConstraintType.Attempts, MissionConstraintType.Time }, constraints.OrderBy(c => c));
    }

    [Fact]
    public void GeneratedTargetsFollowTheClampedLevelAndConsecutivePaysDouble()
    {
        UnityEngine.Random.InitState(6);
        for (int i = 0; i < 40; i++)
        {
            // Level 100 is clamped. Plain goals ask 4 to 8 and pay 5 each; in-a-row goals ask 3 to
            // 6 and pay 10 each, so 6 pays 60 instead of 30. Level -3 points ask 100 to 200 in
            // steps of 20.
            Mission goals = MissionGenerator.GenerateMission(100, MissionType.GoalsNormal);
            Assert.InRange(goals.TargetValue, 4, 8);
            Assert.Equal(goals.TargetValue * 5, goals.MoneyYield);

            Mission inARow = MissionGenerator.GenerateMission(100, MissionType.GoalsNormal, true);
            Assert.InRange(inARow.TargetValue, 3, 6);
            Assert.Equal(inARow.TargetValue * 10, inARow.MoneyYield);

            Mission points = MissionGenerator.GenerateMission(-3, MissionType.PointsGoal);
            Assert.InRange(points.TargetValue, 100, 200);
            Assert.Equal(0, points.TargetValue % 20);
            Assert.Equal(0, points.MoneyYield % 5);
        }
    }

    [Fact]
    public void StoryEventsCountOnlyForTheirMissionAndDroneHitsRaiseDronePoints()
    {
        // From StageCsv: phase 1 asks 2 goals with point tiers, phase 2 asks 2 for Destroy, phase
        // 3 asks 100 points.
        MissionController goals = Story(1), drone = Story(2), points = Story(3);
        int completions = 0;
        drone.OnMissionHasBeenCompleted += () => completions++;

        // A crossbar hit and the points do not count for the goals mission; only the bordered goal
        // does.
        goals.RegisterGameplayEvent(GameplayEvents.GoalBordered);
        goals.RegisterGameplayEvent(GameplayEvents.HitCrossbar);
        goals.RegisterGameplayPoints(500);
        Assert.Equal(1, goals.CurrentValue);

        // The plain goal counts for nothing here. Each DroneHit adds 100 drone points and Fail
        // takes 50. The second DroneHit completes the mission and fires the event once.
        drone.RegisterGameplayEvent(GameplayEvents.GoalNormal);
        drone.RegisterGameplayEvent(GameplayEvents.DroneHit);
        Assert.Equal(100, drone.DronePoints);
        drone.RegisterGameplayEvent(GameplayEvents.Fail);
        Assert.Equal(50, drone.DronePoints);
        Assert.False(drone.MissionCompleted);
        Assert.Equal(0, completions);
        drone.RegisterGameplayEvent(GameplayEvents.DroneHit);
        Assert.True(drone.MissionCompleted);
        Assert.Equal(1, completions);
        // Events and points after completion report it no more.
        drone.RegisterGameplayEvent(GameplayEvents.DroneHit);
        drone.RegisterGameplayPoints(150);
        Assert.Equal(1, completions);

        // The points mission ignores events: 60 is not enough, and a second 60 completes it with
        // CurrentValue shown as 100.
        points.RegisterGameplayEvent(GameplayEvents.GoalNormal);
        points.RegisterGameplayPoints(60);
        Assert.False(points.MissionCompleted);
        points.RegisterGameplayPoints(60);
        Assert.True(points.MissionCompleted);
        Assert.Equal(100, points.CurrentValue);
    }

    [Fact]
    public void EveryStoryPhaseStartsPendingAndIsWonByWhatTheGameReports()
    {
        // What PlaySceneManager and Drone send to the phase's mission during a story game.
        var events = new[] { GameplayEvents.GoalNormal, GameplayEvents.GoalBordered, GameplayEvents.HitCrossbar,
            GameplayEvents.HitTarget, GameplayEvents.DroneHit };
        // The shipped Stages.csv is read. Each phase must start pending and be won within 20
        // rounds of all five events plus 90 points. The phase name passed as the message shows
        // which one failed.
        string stages = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Stages.csv"));
        foreach (Phase phase in new GameProgress(stages).GameStageList.SelectMany(s => s.PhaseList))
        {
            MissionController mission = phase.MissionController;
            string name = phase.StageKey + " " + phase.Index;
            Assert.False(mission.MissionCompleted, name);
            for (int shot = 0; shot < 20 && !mission.MissionCompleted; shot++)
            {
                Array.ForEach(events, mission.RegisterGameplayEvent);
                mission.RegisterGameplayPoints(90);
            }
            Assert.True(mission.MissionCompleted, name);
        }
    }

    [Fact]
    public void StarsComeFromThePointTiersAndTheBestIsKept()
    {
        Phase phase = new GameProgress(StageCsv).GameStageList[0].GetPhase(1);
        MissionTierSet tiers = phase.MissionController.TierSet;
        // Tiers 20, 60 and 100: below 20 gives 0 stars, 20 to 59 gives 1, 60 to 99 gives 2, and
        // 100 gives 3.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { 19, 20, 59, 60, 99, 100 }.Select(tiers.GetTierForValue));

        Assert.True(phase.HasNewContent);
        // A 20 after a 100 keeps the 3 stars. Both completions count, and the first one clears
        // HasNewContent.
        phase.RegisterCompletion(100);
        phase.RegisterCompletion(20);
        Assert.Equal(3, phase.AchievedStars);
        Assert.Equal(2, phase.TimesCompleted);
        Assert.False(phase.HasNewContent);
    }

    [Fact]
    public void MissionTextsAreInTheGameLanguageWithTheTargetFilledIn()
    {
        // StartGame is needed because mission texts are read in the GameManager's language.
        GameManager gm = StartGame();
        UnityEngine.Random.InitState(7);
        Mission mission = MissionGenerator.GenerateMission(3, MissionType.GoalsNormal, true);
        int target = mission.TargetValue;
        mission.CurrentValue = 1;

        gm.GameLanguage = "es";
        // The Spanish description fills in the target and the progress of 1.
        Assert.Equal("Mete " + target + " goles seguidos (1/" + target + ")", mission.GetDescription(true));
        Assert.Equal("Goles 1/" + target, mission.GetShortDescription());

        gm.GameLanguage = "en";
        mission.CurrentValue = target;
        // With CurrentValue at the target, the English description has no progress part. The phase
        // read from the saved data shows its progress as 0/3.
        Assert.Equal("Score " + target + " goals in a row", mission.GetDescription(true));
        Assert.Equal("SCORE 3 GOALS (0/3)", gm.GetStage("Stage.Park").GetPhase(2).MissionController.GetDescription(true));
    }

    [Fact]
    public void CounterRaisesZeroThenNegativeAndStopsInInfinityMode()
    {
        StartGame();
        Counter counter = Build.Obj<Counter>("Counter");
        Text text = Build.Text("Count", counter);
        // Build.Set wires the private counterText field.
        Build.Set(counter, "counterText", text);
        int zero = 0, negative = 0;
        counter.OnZero += () => zero++;
        counter.OnNegative += () => negative++;

        counter.CounterValue = 2;
        // Starting at 2: the step to 0 fires OnZero once. The step to -1 fires OnNegative, and the
        // text stays at 0.
        counter.DecrementTry();
        Assert.Equal((1, 0, 0, "1"), (counter.CounterValue, zero, negative, text.text));
        counter.DecrementTry();
        Assert.Equal((0, 1, 0, "0"), (counter.CounterValue, zero, negative, text.text));
        counter.DecrementTry();
        Assert.Equal((-1, 1, 1, "0"), (counter.CounterValue, zero, negative, text.text));

        counter.InfinityMode = true;
        // In InfinityMode a decrement leaves the value, fires nothing and shows ∞.
        counter.DecrementTry();
        Assert.Equal((-1, 1, 1, "∞"), (counter.CounterValue, zero, negative, text.text));
    }

    [Fact]
    public void TimerEndsOnceAndOnlyRunsWhenStartedAndNotPaused()
    {
        StartGame();
        Timer timer = Build.Obj<Timer>("Timer");
        Text text = Build.Text("Time", timer);
        // Build.Set wires the private timeText field.
        Build.Set(timer, "timeText", text);
        int ended = 0;
        timer.OnTimerEnded += () => ended++;

        // Attempt games resume a timer that was never started.
        timer.ResumeTimer();
        EngineHost.Run(1f);
        Assert.Equal(0, ended);

        // The text rounds up. After 0.5 s of 2 s, 1.5 s remain and show as 2; the 5 s paused do
        // not count; extending by 1 makes 2.5, shown as 3.
        timer.StartTimer(2f);
        EngineHost.Run(0.5f);
        timer.PauseTimer();
        EngineHost.Run(5f);
        Assert.Equal("2", text.text);
        timer.ExtendTimer(1f);
        Assert.Equal("3", text.text);

        timer.ResumeTimer();
        // After 2.4 s, 0.1 s remains and shows as 1; 0.2 s more ends the timer once and shows 0.
        EngineHost.Run(2.4f);
        Assert.Equal((0, "1"), (ended, text.text));
        EngineHost.Run(0.2f);
        Assert.Equal((1, "0"), (ended, text.text));

        // Extending and resuming after the end does not run the timer again or end it a second
        // time.
        timer.ExtendTimer(5f);
        timer.ResumeTimer();
        EngineHost.Run(6f);
        Assert.Equal((1, "0"), (ended, text.text));
    }
}
