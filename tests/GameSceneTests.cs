// The GameScene games (kicks, win, lose, boosters, pause, in-game tutorials, arcade play), played in
// the "GameScene" scene as the example builds it, started as the menu starts a phase or an arcade
// game, with swipes, clicks and waits on the stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays whole GameScene games from start to finish. Each game seeds Random and starts on this
/// test's data folder through GameTest.StartGame. A callback then sets the GameManager as the menu
/// would, GameScene loads and the ball panel is closed. Play goes through swipes, clicks and timed
/// EngineHost.Run calls. Assertions read GameManager state, the PlaySceneManager in the loaded
/// scene, and UI Text found by object name. A test that starts several games resets the engine each
/// time but keeps the same folder, so what the game saved carries over.
/// </summary>
public class GameSceneTests : GameTest
{
    /// <summary>
    /// Swipe end straight up the middle of the screen. In phase 1 it scores a plain 10-point goal,
    /// and in phase 5 it meets the barrier.
    /// </summary>
    static readonly Vector2 Straight = new Vector2(540f, 1150f);
    /// <summary>
    /// Looked up on every access, so it reads whichever scene is loaded at the moment; it is null
    /// while no PlaySceneManager exists.
    /// </summary>
    static PlaySceneManager Manager => Object.FindObjectOfType<PlaySceneManager>();

    // A start of the game on this test's saved data, then what the menu does before loading GameScene.
    void Start(Action<GameManager> menu, int seed = 3)
    {
        // Seeded before anything starts, so random choices made during setup and in the scene
        // repeat from run to run.
        UnityEngine.Random.InitState(seed);
        menu(StartGame());
        Gm.GameSceneJustLoaded = true;
        EngineHost.LoadFirstScene("GameScene");
        // Half a second of frames lets the scene start up so the ball panel exists to be clicked.
        EngineHost.Run(0.5f);
        // The click result is not asserted, so the game goes on whether or not the panel appeared.
        Program.Click("Ball panel close button");
    }

    /// <summary>
    /// Money and stars are written after the phase is chosen and replace whatever was saved, so
    /// each phase starts from known balances (zero by default).
    /// </summary>
    void PlayPhase(string stage, int phase, int money = 0, int stars = 0)
    {
        Start(gm => {
            gm.SetCurrentPhase(stage, phase);
            gm.GameMode = GameMode.Story;
            gm.GamePersistentData.Money = money;
            gm.GamePersistentData.Stars = stars;
        });
    }

    void PlayArcade(ArcadeMode mode, int seed)
    {
        Start(gm => {
            // The arcade game uses stage Park and ball Can, and its missions are generated from
            // the stage index before the scene loads.
            gm.GameMode = GameMode.Arcade;
            gm.ArcadeMode = mode;
            gm.SetCurrentStage("Stage.Park");
            gm.CurrentBallKey = "Ball.Can";
            gm.MissionManager.GenerateNewMissionList(gm.CurrentStage.Index);
        }, seed);
        // The Go click is asserted, so a missing info panel fails here rather than on the first
        // kick.
        Assert.True(Program.Click("Go button"));
    }

    // A swipe from the kick spot to the screen point, then the flight and the ball's respawn.
    static void Kick(Vector2 end, float seconds = 3.2f)
    {
        // Every kick starts at screen point (540, 240), over the ball's spot.
        Program.Swipe(new Vector2(540f, 240f), end);
        // The default 3.2 s covers the flight and the respawn. Callers pass 1 s to read a
        // notification soon after a hit, and 6 or 8 s when the shot or the game's end takes
        // longer.
        EngineHost.Run(seconds);
    }

    static string TextOf(string name)
    {
        // First throws when no Text has the name, so a missing label fails the test with an
        // exception rather than a null.
        return Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    }

    static bool Shown(Component panel)
    {
        // activeInHierarchy is false when the panel or any of its parents is inactive.
        return panel.gameObject.activeInHierarchy;
    }

    [Fact]
    public void SwipeScoresAGoalAndACrossbarHitWithMissionProgress()
    {
        // Phase 1: one straight goal gives 10 points and one step on its goals mission.
        PlayPhase("Stage.Park", 1);
        Kick(Straight);
        Assert.Equal(10, Gm.CurrentPoints);
        Assert.Equal(1, Gm.CurrentPhase.MissionController.CurrentValue);

        // Phase 6 counts attempts. A shot aimed at the goal-line centre 2.26 m up gives 20 points
        // and one mission step, and it uses one attempt (10 to 9).
        PlayPhase("Stage.Park", 6);
        Assert.Equal("10", TextOf("Attempts left"));
        Kick(Aim(new Vector3(0f, 2.26f, 0f)));
        Assert.Equal(20, Gm.CurrentPoints);
        Assert.Equal(1, Gm.CurrentPhase.MissionController.CurrentValue);
        Assert.Equal("9", TextOf("Attempts left"));
    }

    [Fact]
    public void TargetHitScoresAndTheBarrierStopsAStraightShot()
    {
        PlayPhase("Stage.Park", 4);
        // Only a lower bound of 50 is checked, so the target's exact score may vary.
        Kick(Aim(GameObject.FindGameObjectWithTag("Diana").transform.position));
        Assert.True(Gm.CurrentPoints >= 50);
        Assert.Equal(1, Gm.CurrentPhase.MissionController.CurrentValue);

        PlayPhase("Stage.Park", 5);
        // Phase 5 places an object tagged barrera. The straight shot scores nothing and moves the
        // mission by nothing.
        Assert.NotNull(GameObject.FindGameObjectWithTag("barrera"));
        Kick(Straight);
        Assert.Equal(0, Gm.CurrentPoints);
        Assert.Equal(0, Gm.CurrentPhase.MissionController.CurrentValue);
    }

    [Fact]
    public void WinGivesStarsAndMoneyUnlocksTheNextPhaseAndContinues()
    {
        PlayPhase("Stage.Park", 1);
        // Two plain goals win phase 1. Twenty points give one star and 20 money, and the next
        // phase is unlocked at once.
        Kick(Straight);
        Kick(Straight);
        Assert.True(Shown(Manager.menuWin));
        Assert.Equal(1, Gm.CurrentPhase.AchievedStars);
        Assert.Equal(1, Gm.GamePersistentData.Stars);
        Assert.Equal(20, Gm.GamePersistentData.Money);
        Assert.False(Gm.NextPhase.Locked);

        // Eight seconds lets the win menu finish before its money text is read.
        EngineHost.Run(8f);
        Assert.Equal("+20", TextOf("Money gained"));
        // Continue stays in GameScene and moves on to phase 2, showing its info panel.
        Assert.True(Program.Click("Win continue button"));
        Assert.Equal(2, Gm.CurrentPhase.Index);
        Assert.True(Shown(Manager.phaseInformationPanel));

        // A fresh start on the same folder shows that the unlock and the money were saved, not
        // only held in memory.
        StartGame();
        Assert.False(Gm.GetStage("Stage.Park").GetPhase(2).Locked);
        Assert.Equal(20, Gm.GamePersistentData.Money);
    }

    [Fact]
    public void EnoughStarsShowTheStageUnlockedSlideThenTheNextStage()
    {
        // Nine saved stars plus the one earned here make ten, the count this test needs for the
        // stage-unlocked slide.
        PlayPhase("Stage.Park", 1, stars: 9);
        Kick(Straight);
        Kick(Straight);
        EngineHost.Run(6f);
        Assert.True(Program.Click("Win continue button"));
        // An alpha of exactly 1 means the stage group has fully faded in by the time of the check.
        Assert.Equal(1f, Manager.menuWin.stageGroup.alpha);
        // Next stage returns to the main menu with School as the current stage.
        Assert.True(Program.Click("Next stage button"));
        Assert.Equal("Main menu", SceneManager.GetActiveScene().name);
        Assert.Equal("Stage.School", Gm.CurrentStage.Key);
    }

    [Fact]
    public void LosingOffersResumeByMoneyAndByVideo()
    {
        // No kicks: 48 s runs out phase 5's clock. The retry offer by money costs 100 (150 to 50),
        // and Go restarts with 10 s on the clock.
        PlayPhase("Stage.Park", 5, money: 150);
        EngineHost.Run(48f);
        Assert.True(Shown(Manager.menuFail));
        Assert.True(Shown(Manager.menuFail.RetryPanel));
        Assert.True(Program.Click("Retry money button"));
        Assert.Equal(50, Gm.GamePersistentData.Money);
        Assert.True(Program.Click("Go button"));
        Assert.Equal("10", TextOf("Time left"));

        // Thirteen seconds lets the 10 s run out again. With 50 left, the money retry cannot be
        // clicked, but the video retry can. The video retry logs the ad and records Park as
        // LastVideoStage.
        EngineHost.Run(13f);
        Assert.False(Program.Click("Retry money button"));
        Assert.True(Program.Click("Video button"));
        Assert.Contains("Unity Ads: showed placement rewardedVideo", log);
        Assert.Equal("Stage.Park", Gm.LastVideoStage);
        Assert.True(Program.Click("Go button"));
        Assert.Equal("10", TextOf("Time left"));
    }

    [Fact]
    public void ExitAsksForConfirmationAndEveryThirdLossShowsAnInterstitial()
    {
        PlayPhase("Stage.Park", 5);
        // Three losses in a row in one game. Right after the clock runs out, Retry cannot be
        // clicked; 5 s later it can.
        for (int loss = 1; loss <= 3; loss++)
        {
            EngineHost.Run(48f);
            Assert.False(Program.Click("Retry button"));
            EngineHost.Run(5f);
            // log.Any scans the whole log, so the false checks on losses 1 and 2 prove that no
            // interstitial had appeared earlier.
            Assert.Equal(loss == 3, log.Any(line => line.StartsWith("AdMob: showed interstitial")));
            if (loss < 3)
            {
                Assert.True(Program.Click("Retry button"));
                Assert.True(Program.Click("Go button"));
            }
        }
        // Exit asks first: No keeps GameScene, and Yes loads the main menu.
        Assert.True(Program.Click("Lose exit button"));
        Assert.True(Program.Click("No button"));
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.True(Program.Click("Lose exit button"));
        Assert.True(Program.Click("Yes button"));
        Assert.Equal("Main menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ABoosterPickedUpIsNotifiedAndOffered()
    {
        PlayPhase("Stage.Park", 6);
        // Kicks wide to the left, up to 20 times, until a Booster-tagged object exists; seed 3
        // keeps the count repeatable. If none appears, the next line throws.
        for (int kick = 0; kick < 20 && GameObject.FindGameObjectWithTag("Booster") == null; kick++)
        {
            Kick(new Vector2(100f, 1150f));
        }
        Booster booster = GameObject.FindGameObjectWithTag("Booster").GetComponent<Booster>();
        // Aims at the booster itself and waits only 1 s, so the notification is read soon after
        // the pickup.
        Kick(Aim(booster.transform.position), 1f);
        Assert.Equal("Booster picked up!", TextOf("Booster notification caption"));
        // The expected text comes from the booster's own type, so the check holds for whichever
        // type spawned.
        Assert.Equal(Localization.GetString("Booster." + booster.boosterType + ".ShortDescription"), TextOf("Booster notification description"));
        Assert.True(Program.Click("Booster " + booster.boosterType));
    }

    [Fact]
    public void AnAchievementHitIsNotified()
    {
        PlayPhase("Stage.Park", 6);
        // Hits the scene's Archivements object and reads the notification soon after.
        Kick(Aim(Object.FindObjectOfType<Archivements>().transform.position), 1f);
        Assert.Equal("Achievement unlocked!", TextOf("Achievement notification caption"));
        Assert.Equal(Localization.GetString("Achievement.parqueManzana"), TextOf("Achievement notification description"));
    }

    [Fact]
    public void EachBoosterIsBoughtInTheShopAndUsed()
    {
        // Buying one booster of each type must spend exactly the 800 given, leaving 0.
        PlayPhase("Stage.Park", 5, money: 800);
        foreach (BoosterTypes type in Enum.GetValues(typeof(BoosterTypes)))
        {
            Assert.True(Program.Click("Booster shop button"));
            Assert.True(Program.Click("Buy " + type));
        }
        Assert.Equal(0, Gm.GamePersistentData.Money);
        Assert.True(Gm.GamePersistentData.BoosterStatus.MagnetActive);

        // Time and attempts are read before any booster is used, as baselines.
        int time = int.Parse(TextOf("Time left")), attempts = Manager.counter.CounterValue;
        foreach (string booster in new[] { "ExtraTime", "ExtraTime25", "ExtraTry", "ExtraTry3", "DoubleMoney", "DoubleSwipe", "Magnet" })
        {
            Assert.True(Program.Click("Booster " + booster));
        }
        // The two time boosters add 40 s between them; the range allows for the clock ticking a
        // second during the clicks. The two try boosters add 4 attempts.
        Assert.InRange(int.Parse(TextOf("Time left")), time + 39, time + 40);
        Assert.Equal(attempts + 4, Manager.counter.CounterValue);
        Assert.True(Manager.doubleSwipeEnabled);
        Assert.NotNull(GameObject.Find("Booster.Magnet(Clone)"));
        // Using the magnet spawns its object and clears MagnetActive, which the purchase had set.
        Assert.False(Gm.GamePersistentData.BoosterStatus.MagnetActive);

        Assert.NotNull(GameObject.FindGameObjectWithTag("barrera"));
        // With SuperForce, the straight shot gets past the barrier for 10 points, and the barrier
        // stays in place.
        Assert.True(Program.Click("Booster SuperForce"));
        Kick(Straight, 8f);
        Assert.Equal(10, Gm.CurrentPoints);
        Assert.NotNull(GameObject.FindGameObjectWithTag("barrera"));
        // The next straight shot, without the booster, adds nothing, so SuperForce lasts one kick.
        Kick(Straight);
        Assert.Equal(10, Gm.CurrentPoints);
    }

    [Fact]
    public void PauseShowsMissionProgressThenContinueRestartAndExit()
    {
        PlayPhase("Stage.Park", 5);
        Assert.True(Program.Click("Pause button"));
        Assert.Equal("SCORE 3 GOALS (0/3)", TextOf("Pause mission 1"));
        string time = TextOf("Time left");
        // Three seconds paused leave the time text unchanged; after Continue, 3 s change it.
        EngineHost.Run(3f);
        Assert.Equal(time, TextOf("Time left"));
        Assert.True(Program.Click("Continue button"));
        Assert.False(Shown(Manager.pausemenu));
        EngineHost.Run(3f);
        Assert.NotEqual(time, TextOf("Time left"));

        Assert.True(Program.Click("Pause button"));
        // Restart goes back to the info panel. Exit from pause loads the main menu with no
        // confirmation step.
        Assert.True(Program.Click("Restart button"));
        Assert.True(Shown(Manager.phaseInformationPanel));
        Assert.True(Program.Click("Go button"));
        Assert.True(Program.Click("Pause button"));
        Assert.True(Program.Click("Exit button"));
        Assert.Equal("Main menu", SceneManager.GetActiveScene().name);

        // Continue while a shot is in flight: the ball still comes back and the attempt counts.
        PlayPhase("Stage.Park", 6);
        // Pause is clicked with no frames run after the swipe, so the ball is still in flight.
        Program.Swipe(new Vector2(540f, 240f), new Vector2(60f, 1150f));
        Assert.True(Program.Click("Pause button"));
        Assert.True(Program.Click("Continue button"));
        EngineHost.Run(4f);
        Assert.Equal("9", TextOf("Attempts left"));
    }

    [Fact]
    public void ArcadeMissionsCompleteWithNotificationsAndPayMoney()
    {
        // Seed 27: score 2 goals, 2 top-corner goals and 2 top-corner goals in a row.
        PlayArcade(ArcadeMode.Normal, 27);
        // The seed is checked through the second mission's type, so a change in mission generation
        // fails here first.
        Assert.Equal(MissionType.GoalsBordered, Gm.MissionManager[1].MissionType);
        // Two shots at the top corners (x ±2.6, 1.85 m up, just in front of the goal line) finish
        // all three missions. The test expects the first mission's notification caption, the win
        // menu and 70 money.
        Kick(Aim(new Vector3(2.6f, 1.85f, -0.3f)));
        Kick(Aim(new Vector3(-2.6f, 1.85f, -0.3f)));
        Assert.Equal(3, Gm.MissionManager.CompletedMissions);
        Assert.Equal(Gm.MissionManager[0].GetDescription(), TextOf("Mission notification caption"));
        Assert.True(Shown(Manager.menuWin));
        Assert.Equal(70, Gm.GamePersistentData.Money);
    }

    [Fact]
    public void OneFailGoesOnWhileGoalsAreScoredAndEndsOnTheFirstMiss()
    {
        PlayArcade(ArcadeMode.OneFail, 3);
        // In OneFail, goals keep the game going; the first wide shot ends it, with 6 s allowed for
        // the fail menu.
        Kick(Straight);
        Kick(Straight);
        Assert.Equal(20, Gm.CurrentPoints);
        Assert.False(Shown(Manager.menuFail));
        Kick(new Vector2(60f, 1150f), 6f);
        Assert.True(Shown(Manager.menuFail));
    }

    [Fact]
    public void TheInGameTutorialIsShownOnce()
    {
        PlayPhase("Stage.Park", 1);
        // The basics tutorial is shown on phase 1; after a kick its clone is gone, and a restart
        // does not create it again.
        Assert.Equal("Swipe up to shoot", TextOf("Tutorial basics text"));
        Kick(Straight);
        Assert.Null(GameObject.Find("Tutorial basics(Clone)"));

        Assert.True(Program.Click("Pause button"));
        Assert.True(Program.Click("Restart button"));
        Assert.True(Program.Click("Go button"));
        Assert.Null(GameObject.Find("Tutorial basics(Clone)"));
    }
}
