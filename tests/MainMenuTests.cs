// The main menu (menus, story and arcade starts, stage unlock, rankings, buying money, language,
// saved data and the offerwall), played through the "Main menu" scene as the example builds it, with
// clicks and waits on the stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the main menu from start to finish. The constructor seeds Random with 5, starts the game
/// on a data folder that no other test uses, loads Main menu and runs half a second, so each test
/// begins at the first menu. Tests click objects by name and wait with EngineHost.Run so
/// transitions finish. They read UI Text, Animator bools and GameManager state. Calling StartMenu
/// again restarts on the same folder to show what was saved. One test runs the built program as a
/// separate process, fed commands on standard input.
/// </summary>
public class MainMenuTests : GameTest
{
    public MainMenuTests()
    {
        UnityEngine.Random.InitState(5);
        StartMenu();
    }

    // A start of the game (again) on this test's saved data, up to the first typed command.
    void StartMenu()
    {
        // StartGame resets the engine first, so a second call drops the loaded scene and rebuilds
        // everything from the saved data.
        StartGame();
        EngineHost.LoadFirstScene("Main menu");
        EngineHost.Run(0.5f);
    }

    static T Find<T>(string name) where T : Component
    {
        // First throws when nothing has the name, which fails the test at the lookup.
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    static string TextOf(string name)
    {
        return Find<Text>(name).text;
    }

    static void Open(string menuButton)
    {
        Assert.True(Program.Click(menuButton));
        // Two seconds let the menu transition finish before the next click or read.
        EngineHost.Run(2f);
    }

    static void UnlockSchool()
    {
        Open("Play button");
        // The Next and Select clicks are not asserted; the price check after them is. Callers set
        // the money beforehand.
        Program.Click("Next stage button");
        Program.Click("Select stage button");
        Assert.Equal("500", TextOf("Unlock money"));
        Assert.True(Program.Click("Unlock button"));
    }

    [Fact]
    public void MenuOpensLocalizedAndSwitchesMenus()
    {
        // With no forced language, texts are in English.
        Assert.Equal("Free Kick Challenge", TextOf("Portrait title"));
        Assert.Equal("Play", TextOf("Play label"));

        Open("Rankings button");
        // Rankings is menu index 2 and sets the logo's Copa bool. Opening Arcade clears it, hides
        // the flag and darkens the background.
        Assert.Equal(2, Find<MultiscreenMenuSystem>("Menu system").CurrentMenu);
        Assert.True(Find<Animator>("Logo").GetBool("Copa"));
        Open("Rankings back button");
        Open("Arcade button");
        Assert.False(Find<Animator>("Logo").GetBool("Copa"));
        Assert.True(Find<Animator>("Flag").GetBool("Hidden"));
        Assert.True(Find<Animator>("Background").GetBool("Dark"));
    }

    [Fact]
    public void TheShopButtonHidesTheLogoAndStripesAndShowsTheShop()
    {
        Assert.True(Program.Click("Shop button"));
        // The logo and the stripes are removed outright, not only hidden: no component with those
        // names remains.
        Assert.DoesNotContain(Object.FindObjectsOfType<Component>(), c => c.name == "Logo" || c.name.StartsWith("Stripe"));
        Assert.Equal(("Locker room", "Shop"), (TextOf("Locker room"), TextOf("Shop")));
    }

    [Fact]
    public void PhaseInfoThenGoLoadsGameSceneForThatPhase()
    {
        Open("Play button");
        Assert.True(Program.Click("Select stage button"));
        EngineHost.Run(1f);
        // On fresh data, phase 2 is locked and its click fails; phase 1 opens the info panel after
        // 1 s.
        Assert.False(Program.Click("Phase 2"));
        Assert.True(Program.Click("Phase 1"));
        EngineHost.Run(1f);
        Assert.Equal("Park", TextOf("Info stage name"));
        // The info text must equal the phase mission's description with the flag false.
        Assert.Equal(Gm.GetStage("Stage.Park").GetPhase(1).MissionController.GetDescription(false), TextOf("Info mission"));

        Assert.True(Program.Click("Go button"));
        // Go loads GameScene at once, in story mode, for Park phase 1.
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(GameMode.Story, Gm.GameMode);
        Assert.Equal("Stage.Park", Gm.CurrentStage.Key);
        Assert.Equal(1, Gm.CurrentPhase.Index);
    }

    [Fact]
    public void ArcadeStartsWithChosenBallStageAndMode()
    {
        // Ten stars let Next arcade stage reach School. Choosing a ball and then a mode starts the
        // game with three generated missions.
        Gm.GamePersistentData.Stars = 10;
        Open("Arcade button");
        Assert.True(Program.Click("Next arcade stage button"));
        Assert.True(Program.Click("Ball.Classic"));
        Assert.True(Program.Click("One fail button"));

        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(GameMode.Arcade, Gm.GameMode);
        Assert.Equal(ArcadeMode.OneFail, Gm.ArcadeMode);
        Assert.Equal("Stage.School", Gm.CurrentStage.Key);
        Assert.Equal("Ball.Classic", Gm.CurrentBallKey);
        Assert.Equal(3, Gm.MissionManager.Count());
    }

    [Fact]
    public void LockedStageIsUnlockedWithMoney()
    {
        Gm.GamePersistentData.Money = 600;
        UnlockSchool();

        Assert.False(Gm.GetStage("Stage.School").Locked);
        // The School unlock costs 500, so 600 leaves 100, and School's lock text is removed.
        Assert.Equal(100, Gm.GamePersistentData.Money);
        Assert.DoesNotContain(Object.FindObjectsOfType<Text>(), t => t.name == "School lock");
    }

    // Every row of both rankings tables, the header left out, has its player's name.
    static void AssertEveryRowHasAName()
    {
        foreach (string table in new[] { "Rankings rows", "Points rows" })
        {
            // Both tables mix Name and Points name texts. Skip(1) drops the header's label,
            // leaving five rows per table.
            Text[] names = Find<Transform>(table).GetComponentsInChildren<Text>().Where(t => t.name == "Name" || t.name == "Points name").Skip(1).ToArray();
            Assert.Equal(5, names.Length);
            Assert.All(names, name => Assert.False(string.IsNullOrEmpty(name.text)));
        }
    }

    [Fact]
    public void LoginShowsFriendsInRankingsAndLikePays()
    {
        // The folder may not exist yet, so it is created before the friends' score file is
        // written.
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "social-scores.json"), "{ \"2001\": { \"name\": \"Ana Diaz\", \"score\": 15728652 } }");
        Assert.True(Program.Click("Login button"));
        Assert.True(Singleton<FacebookManager>.Instance.LoggedIn);

        // The menu loaded again with the player logged in shows the Like button.
        SceneManager.LoadScene("Main menu");
        EngineHost.Run(0.5f);
        // Like pays 200 once; a second click fails.
        Assert.True(Program.Click("Like button"));
        Assert.Equal(200, Gm.GamePersistentData.Money);
        Assert.False(Program.Click("Like button"));

        // A rankings menu left before the leaderboards answer leaves no rows in the next one.
        Assert.True(Program.Click("Rankings button"));
        // Waits up to 60 frames of 1/30 s (two seconds) for the first rows, then reloads the menu
        // while the leaderboards may still be answering.
        for (int frame = 0; frame < 60 && Object.FindObjectsOfType<RankingsMenuItem>().Length == 0; frame++) EngineHost.Run(1f / 30);
        SceneManager.LoadScene("Main menu");
        Open("Rankings button");
        // Six entries of each kind: the header plus the five rows checked next. Nothing from the
        // abandoned request was added.
        Assert.Equal((6, 6), (Object.FindObjectsOfType<RankingsTableEntry>().Length, Object.FindObjectsOfType<FacebookRankingsTableEntry>().Length));
        AssertEveryRowHasAName();
        Transform rows = Find<Transform>("Rankings rows");
        // The friend's row, found by its upper-case name, is expected first, with the goals and
        // matches the test derives from the stored score.
        RankingsTableEntry ana = rows.GetComponentsInChildren<RankingsTableEntry>().Single(e => e.userNameText.text == "ANA");
        Assert.Equal("1", ana.positionText.text);
        Assert.Equal("30", ana.goalsText.text);
        Assert.Equal("12", ana.matchesText.text);

        // With no friend's score, the filler rows alone, named.
        File.Delete(Path.Combine(dir, "social-scores.json"));
        // After the restart the player logs in again before opening rankings.
        StartMenu();
        Assert.True(Program.Click("Login button"));
        Open("Rankings button");
        AssertEveryRowHasAName();
    }

    [Fact]
    public void BuyMoneyIsAnsweredUnpaid()
    {
        // With payments set to fail, buying pack 0 (20000 bills) leaves money at 0 and logs a
        // decline.
        UnityPurchasing.TestPaymentsSucceed = false;
        Assert.True(Program.Click("Buy money button"));
        Assert.Equal("20000", TextOf("Buy money 0 bills"));
        Assert.True(Program.Click("Buy money 0"));

        Assert.Equal(0, Gm.GamePersistentData.Money);
        Assert.Contains(log, line => line.Contains("declined"));

        // Only a paid purchase (which a test alone can make) adds the pack's bills.
        UnityPurchasing.TestPaymentsSucceed = true;
        // The switch is static and shared by every test, so finally resets it even when the click
        // throws.
        try
        {
            Assert.True(Program.Click("Buy money 0"));
        }
        finally
        {
            UnityPurchasing.TestPaymentsSucceed = false;
        }
        Assert.Equal(20000, Gm.GamePersistentData.Money);
    }

    [Fact]
    public void TextsFollowTheForcedLanguage()
    {
        // The variable is cleared as soon as StartMenu returns, yet the texts stay Spanish, so the
        // language is taken during start-up.
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "es");
        try
        {
            StartMenu();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
        }
        Assert.Equal("Reto de Tiro Libre", TextOf("Portrait title"));
        Assert.Equal("Jugar", TextOf("Play label"));
        Open("Play button");
        Assert.Equal("Parque", TextOf("Stage name"));
    }

    [Fact]
    public void ProgressSurvivesRestartAndKeyDDeletesIt()
    {
        Gm.GamePersistentData.Money = 700;
        // The 500 unlock leaves 200 of 700; after a restart both money and unlock are still there.
        UnlockSchool();

        StartMenu();
        Assert.Equal(200, Gm.GamePersistentData.Money);
        Assert.False(Gm.GetStage("Stage.School").Locked);

        // Pressing D and running 0.1 s deletes the saved data; the next start has 0 money and a
        // locked School.
        EngineHost.PressKey(KeyCode.D);
        EngineHost.Run(0.1f);
        StartMenu();
        Assert.Equal(0, Gm.GamePersistentData.Money);
        Assert.True(Gm.GetStage("Stage.School").Locked);

        // The Like bonus, never saved by the game itself, is kept when the program quits.
        ProcessStartInfo program = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true
        };
        // GAME_DATA_PATH points the separate program at this test's folder.
        program.Environment["GAME_DATA_PATH"] = dir;
        using (Process run = Process.Start(program))
        {
            // The three commands log in, click Like, then quit.
            run.StandardInput.Write("click Login button\nclick Like button\nquit\n");
            run.StandardInput.Close();
            // Standard output is read to the end before WaitForExit, so a full output pipe cannot
            // stall the child process.
            run.StandardOutput.ReadToEnd();
            run.WaitForExit();
        }
        StartMenu();
        // The restarted menu finds the 200 from the Like bonus saved by that program's quit.
        Assert.Equal(200, Gm.GamePersistentData.Money);
    }

    [Fact]
    public void OfferwallOutlineAndOrientationGroups()
    {
        Assert.True(Program.Click("Offerwall button"));
        Assert.Contains(log, line => line.Contains("offerwall opened"));

        // The portrait title's outline adds mesh vertices, so it must have more than the plain
        // Play label.
        Text outlined = Object.FindObjectsOfType<Text>().First(t => t.name == "Portrait title");
        Text plain = Object.FindObjectsOfType<Text>().First(t => t.name == "Play label");
        Assert.True(outlined.MeshVertices.Count > plain.MeshVertices.Count);

        // Landscape orientation removes the portrait title and shows the landscape one after 1 s.
        // Screen.orientation is static, so finally puts it back to Portrait for later tests.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        try
        {
            EngineHost.Run(1f);
            Assert.Null(Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.name == "Portrait title"));
            Assert.Equal("Free Kick Challenge", TextOf("Landscape title"));
        }
        finally
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }
}
