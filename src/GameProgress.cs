/*
 * The story's stages and phases, read from the Stages data file, and the player's progress on
 * them. The file has one header row naming the columns; each later row is a Stage or a Phase (see
 * the Kind column), and a phase row follows the row of its stage. Lists inside a cell (balls,
 * requirements) are separated by ';'. The progress (stage purchased; phase locked, stars, times
 * completed) is written to JSON on its own and merged back into freshly read stages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Built from the stage text first, then LoadProgress overlays saved progress; SaveProgress writes
/// only flags and counters, so stage and phase definitions always come from the data file.
/// </summary>
public class GameProgress
{
    /// <summary>
    /// Saved state of one phase, matched back to a Phase by its Index within the stage; public
    /// fields because JsonUtility serializes those.
    /// </summary>
    [Serializable]
    private class PhaseProgress
    {
        public int index;
        public bool locked;
        public int achievedStars;
        public int timesCompleted;
    }

    /// <summary>
    /// Saved state of one stage, matched back to a Stage by Key; on load, a key the current data
    /// lacks is skipped.
    /// </summary>
    [Serializable]
    private class StageProgress
    {
        public string key;
        public bool purchased;
        public List<PhaseProgress> phaseList = new List<PhaseProgress>();
    }

    /// <summary>
    /// Top-level object for JsonUtility, which serializes an object rather than a bare list.
    /// </summary>
    [Serializable]
    private class ProgressData
    {
        public List<StageProgress> stageList = new List<StageProgress>();
    }

    // Usable in arcade from the start.
    private const string AlwaysAvailableBall = "Ball.Can";
    private const char ListSeparator = ';';

    /// <summary>
    /// Stages in file order, each holding its phases in row order; never null, even for empty data.
    /// </summary>
    private List<Stage> gameStageList;

    /// <summary>
    /// Null or empty text gives an empty stage list; other text goes to Parse, where a bad number
    /// or enum name throws out of the constructor.
    /// </summary>
    public GameProgress(string stageData)
    {
        this.gameStageList = new List<Stage>();

        if (!string.IsNullOrEmpty(stageData))
        {
            this.Parse(new CsvData(stageData));
        }
    }

    public List<Stage> GameStageList
    {
        get { return this.gameStageList; }
    }

    /// <summary>
    /// Whether the ball can be chosen in arcade: the can always, any other ball once an unlocked
    /// stage lists it.
    /// </summary>
    public bool BallWasUsed(string ballKey)
    {
        if (ballKey == AlwaysAvailableBall)
        {
            return true;
        }

        foreach (Stage stage in this.gameStageList)
        {
            // Any unlocked stage listing the ball is enough; a locked stage is ignored even if it
            // lists the ball.
            if (!stage.Locked && stage.AvailableBallList.Contains(ballKey))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Purchases every stage and opens every phase; stars and completion counts stay as they are,
    /// and nothing is saved until SaveProgress is called.
    /// </summary>
    public void UnlockAll()
    {
        foreach (Stage stage in this.gameStageList)
        {
            stage.Purchased = true;

            foreach (Phase phase in stage.PhaseList)
            {
                phase.Locked = false;
            }
        }
    }

    /// <summary>
    /// Linear search by exact key: with duplicate keys the first stage wins, and an unknown key
    /// gives null, which Parse and LoadProgress both check.
    /// </summary>
    internal Stage GetStage(string stageKey)
    {
        foreach (Stage stage in this.gameStageList)
        {
            if (stage.Key == stageKey)
            {
                return stage;
            }
        }

        return null;
    }

    /// <summary>
    /// One entry per stage and phase now in the list, so a stage dropped from the data also drops
    /// out of the next save.
    /// </summary>
    internal string SaveProgress()
    {
        ProgressData data = new ProgressData();

        foreach (Stage stage in this.gameStageList)
        {
            StageProgress stageProgress = new StageProgress();
            stageProgress.key = stage.Key;
            stageProgress.purchased = stage.Purchased;

            foreach (Phase phase in stage.PhaseList)
            {
                PhaseProgress phaseProgress = new PhaseProgress();
                phaseProgress.index = phase.Index;
                phaseProgress.locked = phase.Locked;
                phaseProgress.achievedStars = phase.AchievedStars;
                phaseProgress.timesCompleted = phase.TimesCompleted;
                stageProgress.phaseList.Add(phaseProgress);
            }

            data.stageList.Add(stageProgress);
        }

        return JsonUtility.ToJson(data);
    }

    /// <summary>
    /// Must run after the constructor, since it only changes stages already parsed; anything absent
    /// from the save keeps its parsed values.
    /// </summary>
    internal void LoadProgress(string json)
    {
        ProgressData data = new ProgressData();
        // Fills an object already built, so fields the JSON lacks keep their starting values, such
        // as the empty stageList.
        JsonUtility.FromJsonOverwrite(json, data);

        if (data.stageList == null)
        {
            return;
        }

        foreach (StageProgress stageProgress in data.stageList)
        {
            Stage stage = this.GetStage(stageProgress.key);

            // An unknown stage key, or an entry without a phase list, is skipped whole, purchased
            // flag included.
            if (stage == null || stageProgress.phaseList == null)
            {
                continue;
            }

            stage.Purchased = stageProgress.purchased;

            foreach (PhaseProgress phaseProgress in stageProgress.phaseList)
            {
                // Looked up by the saved phase number; a number the stage no longer has gives null
                // and is skipped.
                Phase phase = stage.GetPhase(phaseProgress.index);

                if (phase != null)
                {
                    // Phase 1 of every stage stays open.
                    phase.Locked = phaseProgress.locked && phase.Index > 1;
                    phase.AchievedStars = phaseProgress.achievedStars;
                    phase.TimesCompleted = phaseProgress.timesCompleted;
                }
            }
        }
    }

    /// <summary>
    /// Maps header names to column positions, then reads each later row by its Kind; rows with any
    /// other Kind, blank rows included, are skipped silently.
    /// </summary>
    private void Parse(CsvData data)
    {
        if (data.Count == 0)
        {
            return;
        }

        Dictionary<string, int> columns = new Dictionary<string, int>();
        CsvRow header = data[0];

        for (int column = 0; column < header.Count; column++)
        {
            // Trimmed, so " Kind" matches "Kind"; lookups stay case-sensitive, and if two headers
            // share a name the later column wins.
            columns[header[column].Trim()] = column;
        }

        for (int rowIndex = 1; rowIndex < data.Count; rowIndex++)
        {
            CsvRow row = data[rowIndex];
            string kind = Cell(row, columns, "Kind");

            if (kind == "Stage")
            {
                this.gameStageList.Add(ReadStage(row, columns));
            }
            else if (kind == "Phase")
            {
                Phase phase = ReadPhase(row, columns);
                // Only stages read so far are searched, so a phase row placed before its stage row
                // is dropped with a warning.
                Stage stage = this.GetStage(phase.StageKey);

                if (stage != null)
                {
                    stage.PhaseList.Add(phase);
                }
                else
                {
                    Debug.LogWarning(string.Format("Stages: phase {0} of an unknown stage {1}", phase.Index, phase.StageKey));
                }
            }
        }
    }

    /// <summary>
    /// Column order does not matter: a missing column reads as empty text, 0 or an empty list.
    /// </summary>
    private static Stage ReadStage(CsvRow row, Dictionary<string, int> columns)
    {
        return new Stage(Cell(row, columns, "Stage"),
                         IntCell(row, columns, "Index"),
                         IntCell(row, columns, "StarRequirement"),
                         IntCell(row, columns, "UnlockCost"),
                         IntCell(row, columns, "ArcadeAttempts"),
                         IntCell(row, columns, "ArcadeTime"),
                         ListCell(row, columns, "AvailableBalls"));
    }

    /// <summary>
    /// Each phase gets its own MissionController; the three tier columns become one MissionTierSet
    /// in First, Second, Third order.
    /// </summary>
    private static Phase ReadPhase(CsvRow row, Dictionary<string, int> columns)
    {
        MissionController missionController = new MissionController();
        missionController.MissionType = EnumCell<MissionType>(row, columns, "MissionType");
        missionController.TargetValue = IntCell(row, columns, "TargetValue");
        missionController.ConstraintType = EnumCell<MissionConstraintType>(row, columns, "ConstraintType");
        missionController.ConstraintValue = IntCell(row, columns, "ConstraintValue");
        missionController.TierSet = new MissionTierSet(IntCell(row, columns, "FirstTier"),
                                                       IntCell(row, columns, "SecondTier"),
                                                       IntCell(row, columns, "ThirdTier"));
        missionController.Requirements = ReadRequirements(ListCell(row, columns, "Requirements"));

        // AllowBoosters is true only for the text true in any letter case; empty, yes or 1 give
        // false.
        return new Phase(Cell(row, columns, "Stage"),
                         IntCell(row, columns, "Index"),
                         Cell(row, columns, "BallKey"),
                         Cell(row, columns, "TutorialKey"),
                         IntCell(row, columns, "Money"),
                         string.Equals(Cell(row, columns, "AllowBoosters"), "true", StringComparison.OrdinalIgnoreCase),
                         missionController);
    }

    /// <summary>
    /// Names are lowercased before matching and flags are only ever set, so "Drone" and a repeated
    /// name both work; an unknown name only logs a warning.
    /// </summary>
    private static MissionRequirements ReadRequirements(List<string> requirementList)
    {
        MissionRequirements requirements = new MissionRequirements();

        foreach (string requirement in requirementList)
        {
            switch (requirement.ToLowerInvariant())
            {
                case "barriers":
                    requirements.Barriers = true;
                    break;
                case "drone":
                    requirements.Drone = true;
                    break;
                case "goalkeeper":
                    requirements.GoalKeeper = true;
                    break;
                case "pockets":
                    requirements.Pockets = true;
                    break;
                case "targets":
                    requirements.Targets = true;
                    break;
                default:
                    Debug.LogWarning("Stages: unknown requirement " + requirement);
                    break;
            }
        }

        return requirements;
    }

    /// <summary>
    /// Trimmed text, or an empty string when the header lacks the column or the row is shorter than
    /// the header, so short rows read as blanks instead of throwing.
    /// </summary>
    private static string Cell(CsvRow row, Dictionary<string, int> columns, string columnName)
    {
        int column;

        if (columns.TryGetValue(columnName, out column) && column < row.Count)
        {
            return row[column].Trim();
        }

        return string.Empty;
    }

    /// <summary>
    /// Empty reads as 0; other text must be a plain integer, so "1,000" or "2.5" throws and stops
    /// the whole parse.
    /// </summary>
    private static int IntCell(CsvRow row, Dictionary<string, int> columns, string columnName)
    {
        string text = Cell(row, columns, columnName);
        return text.Length == 0 ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Empty reads as the enum's zero value; names match ignoring case, an unknown name throws, and
    /// numeric text parses even when no member has that value.
    /// </summary>
    private static T EnumCell<T>(CsvRow row, Dictionary<string, int> columns, string columnName) where T : struct
    {
        string text = Cell(row, columns, columnName);
        return text.Length == 0 ? default(T) : (T)Enum.Parse(typeof(T), text, true);
    }

    /// <summary>
    /// Keeps the trimmed, non-empty items: " a ; ;b" gives a and b, and an empty cell gives an
    /// empty list, never null.
    /// </summary>
    private static List<string> ListCell(CsvRow row, Dictionary<string, int> columns, string columnName)
    {
        List<string> itemList = new List<string>();

        foreach (string item in Cell(row, columns, columnName).Split(ListSeparator))
        {
            if (item.Trim().Length > 0)
            {
                itemList.Add(item.Trim());
            }
        }

        return itemList;
    }
}
