// Rules the game's data rest on: the CSV reader and the translations, the social leaderboards and
// their packed scores, the saved game, stage and phase locking, and the random helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Extensions.UnityEngine;
using UnityEngine;
using Xunit;

public class DataRulesTests : GameTest
{
    /// <summary>
    /// Localization is initialized again after the base teardown, so a translation table that a
    /// test registered, as the translation test does, is not left in place for the tests that
    /// follow.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        Localization.Initialize();
    }

    /// <summary>
    /// Builds the shape that Parse reads for one leaderboard entry: a "user" dictionary holding
    /// "id" and "name", and a "score" stored as a long.
    /// </summary>
    static Dictionary<string, object> Entry(string id, string name, long score)
    {
        var user = new Dictionary<string, object> { { "id", id }, { "name", name } };
        return new Dictionary<string, object> { { "user", user }, { "score", score } };
    }

    [Fact]
    public void CsvKeepsQuotedCommasAndBlankLines()
    {
        // The blank second line is kept as a row with one empty field, which is why Count is 4 and
        // not 3. A comma inside quotes stays part of its field.
        var data = new CsvData("Key,en,es\n\nList,\"one, two\",\"uno, dos, tres\"\nOk,\"yes\",si");
        Assert.Equal(4, data.Count);
        Assert.Equal(new[] { "" }, data[1]);
        Assert.Equal(new[] { "List", "one, two", "uno, dos, tres" }, data[2]);
        Assert.Equal(new[] { "Ok", "yes", "si" }, data[3]);
        // With ';' given as the separator, a quoted semicolon stays inside its field.
        Assert.Equal(new[] { "a", "b;c", "d" }, new CsvRow("a;\"b;c\";d", ';'));
        // A quoted field that begins with the separator.
        Assert.Equal(new[] { "a", ",b", "c" }, new CsvRow("a,\",b\",c"));
        // The separator is also matched when the quoted field opens the line.
        Assert.Equal(new[] { ";b", "c" }, new CsvRow("\";b\";c", ';'));
    }

    [Fact]
    public void TranslationsFollowTheHeaderAndTheGameLanguage()
    {
        GameManager gm = StartGame();
        EngineHost.RegisterResource("Localization",
            new TextAsset("Key,es,en\nHello,Hola,Hello\n\nList,\"uno, dos\",\"one, two\"\nHello,Otra,Other\n"));
        Localization.Initialize();

        Assert.Equal("Hola", Localization.GetString("es", "Hello"));
        Assert.Equal("one, two", Localization.GetString("en", "List"));
        // An unknown key comes back unchanged. For the unknown language "fr", the expected "Hello"
        // equals both the key and the English text.
        Assert.Equal("Missing.Key", Localization.GetString("en", "Missing.Key"));
        Assert.Equal("Hello", Localization.GetString("fr", "Hello"));

        string changed = null;
        // The one-argument GetString follows GameLanguage. The handler records each language the
        // event reports.
        gm.OnGameLanguageChanged += language => changed = language;
        gm.GameLanguage = "es";
        Assert.Equal(("es", "uno, dos"), (changed, Localization.GetString("List")));
        gm.GameLanguage = "en";
        Assert.Equal(("en", "one, two"), (changed, Localization.GetString("List")));
    }

    [Fact]
    public void LeaderboardsParseWellFormedEntriesHighestFirst()
    {
        // The "junk" string and the entry whose "user" is a string are dropped, which leaves three
        // well-formed entries.
        var response = new Dictionary<string, object> { { "data", new List<object> {
            Entry("1", "Ana", 250), "junk", new Dictionary<string, object> { { "user", "nobody" }, { "score", 9L } },
            Entry("2", "Ben", 900), Entry("3", "Cai", 40) } } };
        FacebookLeaderboards board = FacebookLeaderboards.Parse(response);
        // Entries are ordered by score, highest first: 900, 250, 40.
        Assert.Equal(new[] { "Ben", "Ana", "Cai" }, board.Select(e => e.User.Name));
        Assert.Equal(900u, board[0].Score.ScoreValue);
        Assert.Equal("Ana", board.UserFromId("1").Name);
        Assert.Null(board.UserFromId("9"));

        // Add keeps the order. 500 lands between Ben's 900 and Ana's 250.
        board.Add(new FacebookUser { Id = "4", Name = "Dee" }, new FacebookScore(500));
        Assert.Equal(new[] { "Ben", "Dee", "Ana", "Cai" }, board.Select(e => e.User.Name));
    }

    [Fact]
    public void ScoreBitFieldsStayApartAndScoreValueIsTheLow32Bits()
    {
        // sceneManager's layout: matches, goals, points.
        var score = new FacebookScore();
        // The three fields fill all 64 bits: bits 0–18 (max 524287), 19–38 (max 1048575) and 39–63
        // (max 33554431). Each test value fits its width.
        score.SetBytes(0, 19, 300000);
        score.SetBytes(19, 20, 1000000);
        score.SetBytes(39, 25, 30000000);
        Assert.Equal(new uint[] { 300000, 1000000, 30000000 }, new[] { score.GetBytes(0, 19), score.GetBytes(19, 20), score.GetBytes(39, 25) });

        // A value wider than its 19 bits reads back as 7 from the first field. The second field is
        // rewritten to 5 right after, and the third field is untouched.
        score.SetBytes(0, 19, 7 | (1 << 19));
        score.SetBytes(19, 20, 5);
        Assert.Equal(new uint[] { 7, 5, 30000000 }, new[] { score.GetBytes(0, 19), score.GetBytes(19, 20), score.GetBytes(39, 25) });
        // ScoreValue is the low 32 bits: 7 + 5·2^19 = 2621447. That covers the whole first field
        // and the low 13 bits of the second.
        Assert.Equal(7u | (5u << 19), score.ScoreValue);

        // Setting ScoreValue replaces only the low 32 bits, so the field at bit 39 keeps 30000000.
        score.ScoreValue = 1234;
        Assert.Equal((1234u, 30000000u), (score.ScoreValue, score.GetBytes(39, 25)));
    }

    [Fact]
    public void SavedGameComesBackAfterARestartAndDeleteDataStartsOver()
    {
        GameManager gm = StartGame();
        gm.GamePersistentData.Money = 750;
        gm.GamePersistentData.Stars = 12;
        gm.GamePersistentData.BoosterStatus.MagnetActive = true;
        Stage park = gm.GetStage("Stage.Park");
        park.GetPhase(1).RegisterCompletion(100);
        park.GetPhase(2).Locked = false;
        gm.GetStage("Stage.Beach").Purchased = true;
        // A fixed seed makes GenerateNewMissionList(2) reproducible. The three zero-valued events
        // and the 30 points give the missions progress worth saving.
        UnityEngine.Random.InitState(9);
        gm.MissionManager.GenerateNewMissionList(2);
        foreach (GameplayEvents e in new[] { GameplayEvents.GoalBordered, GameplayEvents.HitTarget, GameplayEvents.HitCrossbar })
        {
            gm.MissionManager.RegisterMissionEvent(e, 0);
        }
        gm.MissionManager.RegisterMissionEvent(GameplayEvents.PointsByGoal, 30);
        // The projection flattens the constraint, the targets and each mission's state into values
        // that compare equal across two GameManager instances.
        Func<GameManager, object> missions = g => (g.MissionManager.Constraint, g.MissionManager.Requirements?.Targets,
            string.Join(";", g.MissionManager.Select(m => $"{m.MissionType} {m.Consecutive} {m.CurrentValue}/{m.TargetValue} {m.MoneyYield}")));
        object saved = missions(gm);
        gm.SaveData();

        // Starting a new game simulates a restart that must read back what SaveData stored.
        gm = StartGame();
        park = gm.GetStage("Stage.Park");
        Assert.Equal((750, 12, true), (gm.GamePersistentData.Money, gm.GamePersistentData.Stars, gm.GamePersistentData.BoosterStatus.MagnetActive));
        // RegisterCompletion(100) gives three stars and one completion. The hand-unlocked phase 2
        // persists, while phase 3 stays locked.
        Assert.Equal((3, 1, false, true), (park.GetPhase(1).AchievedStars, park.GetPhase(1).TimesCompleted, park.GetPhase(2).Locked, park.GetPhase(3).Locked));
        Assert.Equal((true, false), (gm.GetStage("Stage.Beach").Purchased, gm.GetStage("Stage.School").Purchased));
        Assert.Equal(2, gm.CurrentPhase.Index);
        Assert.Equal(saved, missions(gm));

        gm.DeleteData();
        // The checks run twice: right after DeleteData, and again after a restart, so the defaults
        // hold both in memory and in what was stored.
        for (int start = 0; start < 2; start++)
        {
            park = gm.GetStage("Stage.Park");
            Assert.Equal((0, 0, false), (gm.GamePersistentData.Money, gm.GamePersistentData.Stars, gm.GamePersistentData.BoosterStatus.MagnetActive));
            Assert.Equal((0, 0, true), (park.GetPhase(1).AchievedStars, park.GetPhase(1).TimesCompleted, park.GetPhase(2).Locked));
            Assert.False(gm.GetStage("Stage.Beach").Purchased);
            Assert.Empty(gm.MissionManager);
            gm = StartGame();
        }
    }

    [Fact]
    public void StagesOpenByStarsOrPurchaseAndPhasesOneAfterAnother()
    {
        GameManager gm = StartGame();
        Stage school = gm.GetStage("Stage.School");
        Assert.False(gm.GetStage("Stage.Park").Locked);
        Assert.True(school.Locked);
        Assert.False(gm.GameProgress.BallWasUsed("Ball.Classic"));
        // The threshold is inclusive: one star short keeps the stage locked, and exactly
        // StarRequirement opens it.
        gm.GamePersistentData.Stars = school.StarRequirement - 1;
        Assert.True(school.Locked);
        gm.GamePersistentData.Stars = school.StarRequirement;
        Assert.False(school.Locked);
        Assert.True(gm.GameProgress.BallWasUsed("Ball.Classic"));
        gm.GamePersistentData.Stars = 0;
        // A purchase opens the stage even with zero stars.
        school.Purchased = true;
        Assert.False(school.Locked);

        // In a fresh game, every stage has only phase 1 unlocked.
        Assert.All(gm.GameProgress.GameStageList, stage =>
            Assert.Equal(new[] { 1 }, stage.PhaseList.Where(p => !p.Locked).Select(p => p.Index)));

        // A won phase, as PlaySceneManager records it.
        gm.SetCurrentStage("Stage.Park");
        Assert.Equal(1, gm.CurrentPhase.Index);
        // Completing the phase does not unlock the next one by itself. NextPhase is unlocked by
        // hand, and selecting the stage again then moves to phase 2.
        gm.CurrentPhase.RegisterCompletion(0);
        gm.NextPhase.Locked = false;
        gm.SetCurrentStage("Stage.Park");
        Assert.Equal(2, gm.CurrentPhase.Index);
        Assert.True(gm.CurrentPhase.HasNewContent);
        Assert.False(gm.GetStage("Stage.Park").GetPhase(1).HasNewContent);
        // Phase indices start at 1, so index PhaseList.Count is the last phase and has no
        // NextPhase.
        gm.SetCurrentPhase("Stage.Park", gm.CurrentStage.PhaseList.Count);
        Assert.Null(gm.NextPhase);
    }

    [Fact]
    public void RandomHelpersFollowTheirDistributions()
    {
        UnityEngine.Random.InitState(11);
        const int n = 4000;
        // The expected count is 2000 with a standard deviation near 31.6, so ±150 is about 4.7
        // deviations.
        Assert.InRange(Enumerable.Range(0, n).Count(_ => RandomExtended.NextBoolean), 1850, 2150);

        // For a triangular distribution with min 0, max 10 and mode 2, the mean is (0+10+2)/3 = 4,
        // and P(x<2) = 2/10, about 800 of 4000 draws.
        float[] triangular = Enumerable.Range(0, n).Select(_ => RandomExtended.NextTriangular(0f, 10f, 2f)).ToArray();
        Assert.All(triangular, x => Assert.InRange(x, 0f, 10f));
        Assert.InRange(triangular.Average(), 3.85, 4.15);
        Assert.InRange(triangular.Count(x => x < 2f), 0.17 * n, 0.23 * n);

        float[] normal = Enumerable.Range(0, n).Select(_ => RandomExtended.NextGaussian(5f, 2f)).ToArray();
        double mean = normal.Average();
        Assert.InRange(mean, 4.85, 5.15);
        // The population standard deviation is checked against the requested 2 with a ±0.1 margin.
        Assert.InRange(Math.Sqrt(normal.Average(x => (x - mean) * (x - mean))), 1.9, 2.1);
    }
}
