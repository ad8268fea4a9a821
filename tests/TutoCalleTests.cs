// The "Tuto" scene (missions and booster lessons by the "mision" pref) and the "Calle"
// street match run by sceneManager, played through the example's scenes as a player would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the tutorial scene and the street-match scene the way a player would: each test seeds
/// prefs, loads a scene, then drives it with clicks, swipes and timed engine runs before checking
/// labels, prefs and saved totals. Start is called before every scenario, and some tests call it
/// twice, so each scenario starts from a reset engine, a fixed random seed and only the prefs it
/// writes itself. Swipes always begin at the same low, centred screen point, so a kick's direction
/// is set only by its end point. Saved, MissionManager and the named Text labels are read back to
/// confirm what the game stored and showed.
/// </summary>
public class TutoCalleTests : GameTest
{
    // A saved street-match list (as GameManager keeps it): two goal missions and a corner one.
    const string MissionsJson = "{\"missionList\":[" +
        "{\"missionType\":0,\"targetValue\":2,\"consecutive\":false,\"moneyYield\":10,\"skipCost\":25}," +
        "{\"missionType\":0,\"targetValue\":2,\"consecutive\":true,\"moneyYield\":20,\"skipCost\":25}," +
        "{\"missionType\":1,\"targetValue\":2,\"consecutive\":false,\"moneyYield\":20,\"skipCost\":25}]," +
        "\"constraintType\":{0},\"constraintValue\":{1},\"requirements\":{}}";

    /// <summary>
    /// The mision pref and any extra prefs are written before setup and scene load, so the tests
    /// can check stored values in labels straight after Start returns.
    /// </summary>
    void Start(string scene, int mision, Action prefs = null)
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = dir;
        // A fixed seed makes Random-based placement repeat from run to run, so fixed screen points
        // keep hitting the same objects.
        UnityEngine.Random.InitState(7);
        PlayerPrefs.SetInt("mision", mision);
        prefs?.Invoke();
        Host.Setup();
        EngineHost.LoadFirstScene(scene);
        // Runs half a second so the scene's first frames have run before any assertion.
        EngineHost.Run(0.5f);
    }

    static GamePersistentData Saved => GameManager.Instance.GamePersistentData;

    /// <summary>
    /// Takes the first Text whose GameObject has this name, or null when none exists, which is how
    /// Completed2 is checked for presence.
    /// </summary>
    static Text Label(string name) => UnityEngine.Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.name == name);

    /// <summary>
    /// The swipe starts at (540, 240), so an end x of 540 is a straight kick and larger or smaller
    /// x values bend right or left.
    /// </summary>
    static void Kick(float x, float y) => Program.Swipe(new Vector2(540f, 240f), new Vector2(x, y));

    // Where the player sees the object, a little higher for the drop over 20 m.
    static Vector2 Aim(GameObject target)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
        return new Vector2(screen.x, screen.y + 50f);
    }

    [Fact]
    public void TutorialMissionsPassOnAGoalAndEndWithACornerGoal()
    {
        Start("Tuto", 0);
        Assert.Equal("1) MARCA 1 GOL", Label("Mission1").text);
        Assert.True(Program.Click("StartButton"));
        // An end point straight up from the start makes a central shot that scores.
        Kick(540f, 960f);
        EngineHost.Run(2.5f);
        Assert.Equal(1, Saved.TotalGoals);
        // The goal moves the mision pref from 0 to 1 while the scene stays Tuto.
        Assert.Equal(1, PlayerPrefs.GetInt("mision"));
        Assert.Equal("Tuto", SceneManager.GetActiveScene().name);
        Assert.Equal("1) COMPLETADA", Label("Mission1").text);

        Start("Tuto", 2);
        Assert.True(Program.Click("StartButton"));
        // Ending up and to the right, at (868, 1100), sends the ball into the top corner.
        Kick(868f, 1100f);
        EngineHost.Run(0.6f);
        Assert.Equal("Top corner!", Label("GoalText").text);
        EngineHost.Run(1.5f);
        Assert.Equal(3, PlayerPrefs.GetInt("mision"));
        Assert.True(UnityEngine.Object.FindObjectOfType<WinningPanelController>() != null);
        Assert.Equal(50, Saved.Money);
        Assert.Equal(100, Saved.ExperiencePoints);
        // Waits 10 s before reading the gained labels on the winning panel.
        EngineHost.Run(10f);
        Assert.Equal("+100", Label("ExperienceGained").text);
        Assert.Equal("+50", Label("MoneyGained").text);
        Assert.True(Program.Click("WinContinueButton"));
        // Continuing from the tutorial win leads into Calle.
        Assert.Equal("Calle", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BoosterLessonTakesTheBoosterThenADoubleSwipeAroundTheWallPassesToTheNextLesson()
    {
        // With mision at 3, Tuto shows the booster lesson.
        Start("Tuto", 3);
        Assert.Equal("Hit a booster with the ball to pick it up", Label("BoosterTutorialText").text);
        GameObject taken = GameObject.FindGameObjectWithTag("Booster");
        EngineHost.Run(1.4f);
        Vector3 finger = UnityEngine.Object.FindObjectOfType<FingerHelperTUTO>().GetComponent<RectTransform>().position;
        Vector3 seen = Camera.main.WorldToScreenPoint(taken.transform.position);
        // After 1.4 s the finger helper must be within 20 pixels of the booster's screen position.
        Assert.InRange(new Vector2(finger.x - seen.x, finger.y - seen.y).magnitude, 0f, 20f);
        Vector2 booster = Aim(taken);
        Kick(booster.x, booster.y);
        EngineHost.Run(3.5f);
        Assert.Null(GameObject.FindGameObjectWithTag("Booster"));
        Assert.Equal("Tap a booster to use it", Label("BoosterTutorialText").text);
        Vector3 wall = GameObject.FindGameObjectWithTag("barrera").transform.position;
        // The wall tagged barrera stands between z 9 and 13, between the kick spot and the goal.
        Assert.InRange(wall.z, 9f, 13f);

        Assert.True(Program.Click("DoubleSwipeButton"));
        // With double swipe active, a far-left swipe and then a right swipe 0.1 s later bend the
        // ball around the wall.
        Kick(144f, 960f);
        EngineHost.Run(0.1f);
        Kick(800f, 960f);
        EngineHost.Run(2f);
        Assert.Equal(4, PlayerPrefs.GetInt("mision"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("Booster"));
        // Passing the lesson sets mision to 4 and spawns a SuperForce booster.
        Assert.Equal(BoosterTypes.SuperForce, GameObject.FindGameObjectWithTag("Booster").GetComponent<Booster>().boosterType);
    }

    [Fact]
    public void StreetMatchListsItsMissionsSkipsOneForMoneyAndShowsThePauseStats()
    {
        Start("Calle", 3, () => {
            PlayerPrefs.SetString("GamePersistentData", "{\"money\":200,\"totalGoals\":7,\"totalKicks\":9}");
            // Constraint type 1 with value 7 is the setup in which AttemptsLeft reads 7 in the
            // next test.
            PlayerPrefs.SetString("MissionManager", MissionsJson.Replace("{0}", "1").Replace("{1}", "7"));
        });
        Assert.Equal("SCORE 2 GOALS IN A ROW", Label("PauseMission2").text);
        // Skipping costs 25, so money falls from 200 to 175 and the second mission (index 1) is
        // marked completed.
        Assert.Equal("25", Label("SkipCost2").text);
        Assert.True(Program.Click("SkipButton2"));
        Assert.Equal(175, Saved.Money);
        Assert.True(GameManager.Instance.MissionManager[1].Completed);
        Assert.NotNull(Label("Completed2"));

        Assert.True(Program.Click("StartButton"));
        Assert.True(Program.Click("PauseButton"));
        Assert.Equal("9", Label("KicksValue").text);
        Assert.Equal("7", Label("GoalsValue").text);
        // 7 goals out of 9 kicks is 77.7%, and the label reads 77%, so the value is truncated
        // rather than rounded.
        Assert.Equal("77%", Label("AccuracyValue").text);
    }

    [Fact]
    public void StreetMatchIsWonByKicksOnceEveryMissionIsDone()
    {
        // A stored extra try is used at the start; a stored double money is used by its button.
        Start("Calle", 3, () => {
            PlayerPrefs.SetString("GamePersistentData", "{\"boosterStatus\":{\"doubleMoneyActive\":true,\"extraTry1Active\":true}}");
            PlayerPrefs.SetString("MissionManager", MissionsJson.Replace("{0}", "1").Replace("{1}", "7"));
        });
        Assert.Equal("7", Label("AttemptsLeft").text);
        // The button click fails because the stored extra try was already used when the match
        // started.
        Assert.False(Program.Click("ExtraTryButton"));
        Assert.True(Program.Click("DoubleMoneyButton"));
        Assert.True(Program.Click("StartButton"));
        Program.Swipe(new Vector2(540f, 240f), Aim(new Vector3(2.6f, 1.85f, -0.3f)));
        EngineHost.Run(3.2f);
        Assert.Equal("6", Label("AttemptsLeft").text);
        Program.Swipe(new Vector2(540f, 240f), Aim(new Vector3(-2.6f, 1.85f, -0.3f)));
        EngineHost.Run(3.2f);
        Assert.True(GameManager.Instance.MissionManager.CompletedAllMissions);
        // Two corner goals finish all three missions, whose yields add to 10 + 20 + 20 = 50, and
        // double money turns that into 100.
        Assert.Equal((50, 100, 1), (Saved.ExperiencePoints, Saved.Money, Saved.TotalMatches));

        // Placements after the win take no attempt and win nothing more.
        Kick(60f, 1150f);
        EngineHost.Run(10f);
        // After the win, AttemptsLeft stays at 6 and the gained labels and saved totals do not
        // change.
        Assert.Equal(("6", "+50", "+100"), (Label("AttemptsLeft").text, Label("ExperienceGained").text, Label("MoneyGained").text));
        Assert.Equal((50, 100, 1), (Saved.ExperiencePoints, Saved.Money, Saved.TotalMatches));
    }

    [Fact]
    public void StreetMatchCountsEachTargetHitAndAMissEndsARow()
    {
        // Turning missionType 1 into 3 makes the third mission count target hits.
        string targetSet = MissionsJson.Replace("{0}", "1").Replace("{1}", "7").Replace("\"missionType\":1,", "\"missionType\":3,");
        // Only the requirements {} is replaced, since the slots were filled before this call;
        // targets:true makes the Diana target appear.
        Start("Calle", 3, () => PlayerPrefs.SetString("MissionManager", targetSet.Replace("{}", "{\"targets\":true}")));
        MissionManager missions = GameManager.Instance.MissionManager;
        Assert.True(Program.Click("StartButton"));
        Vector3 target = GameObject.FindGameObjectWithTag("Diana").transform.position;
        Program.Swipe(new Vector2(540f, 240f), Aim(target));
        EngineHost.Run(1.2f);
        Assert.StartsWith("+", Label("PointsPopup(Clone)").text);
        EngineHost.Run(2f);
        Assert.Equal(1, missions[2].CurrentValue);

        // Goal, miss, goal: the row of goals starts again after the miss.
        foreach (float x in new[] { 2f, 12f, 2f })
        {
            Program.Swipe(new Vector2(540f, 240f), Aim(new Vector3(x, 0.6f, -0.8f)));
            EngineHost.Run(3.2f);
        }
        // Mission 0 counts both goals, while the consecutive mission restarts after the miss at x
        // 12 and ends at 1.
        Assert.Equal((2, 1), (missions[0].CurrentValue, missions[1].CurrentValue));

        // Each shot may hit the target once more.
        Program.Swipe(new Vector2(540f, 240f), Aim(target));
        EngineHost.Run(3.2f);
        Assert.True(missions[2].Completed);
    }

    [Fact]
    public void StreetMatchLostOnTimeRetriesByTheMisionPref()
    {
        // 15 seconds and a stored extra time, used at the start.
        Start("Calle", 0, () => {
            PlayerPrefs.SetString("GamePersistentData", "{\"boosterStatus\":{\"extraTime15Active\":true}}");
            // Constraint type 2 with value 15 is a 15 s limit, and the used extra time adds 15, so
            // the losing panel is absent at 29.5 s and shows by 30.5 s.
            PlayerPrefs.SetString("MissionManager", MissionsJson.Replace("{0}", "2").Replace("{1}", "15"));
        });
        Assert.False(Program.Click("ExtraTimeButton"));
        Assert.True(Program.Click("StartButton"));
        EngineHost.Run(29.5f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<LosingPanelController>());
        EngineHost.Run(1f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<LosingPanelController>());
        Assert.Equal(1, Saved.TotalMatches);
        EngineHost.Run(5.5f);
        Assert.True(Program.Click("RetryButton"));
        EngineHost.Run(0.2f);
        // With the mision pref at 0, Retry loads Tuto.
        Assert.Equal("Tuto", SceneManager.GetActiveScene().name);
    }
}
