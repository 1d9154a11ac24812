/*
 * Loads the game's CSV tables from Resources into static arrays once and serves lookups over them.
 * LoadLevels must run before the getters return data; it reads challenge, vs, level and task in
 * that order and treats the first line of each as a header. Every level row is stored twice: in
 * the 5 by 30 table datas by its id column, and in the flat 150-entry newDatas by row order. The
 * getters clamp out-of-range indexes to slot 0 instead of throwing, and GetAchievement searches
 * the task list by a combined id.
 */
using System;
using System.Globalization;
using UnityEngine;
public class LevelLoader
{
    /// <summary>
    /// These values are compared with DataLevel.mapType and targetType as read from the CSV
    /// columns; LevelBigManager checks MAP_TYPE_NORMAL when counting medals.
    /// </summary>
    public const int MAP_TYPE_GIFT = 2;
    public const int MAP_TYPE_NORMAL = 0;
    public const int MAP_TYPE_REWARD = 1;
    public const int TARGET_TYPE_DYNAMIC = 1;
    public const int TARGET_TYPE_STATIC = 0;
    /// <summary>
    /// One entry per challenge row; at most five data rows fit.
    /// </summary>
    private static DataLevel[] challengeLevel = new DataLevel[5];
    private static DataLevel[,] datas = new DataLevel[5, 30];
    private static DataLevel[] newDatas = new DataLevel[150];
    private static bool levelLoaded = false;
    public static ItemTask[] taskList;
    /// <summary>
    /// For each vs row, seven min/max pairs filled from columns 2 to 15.
    /// </summary>
    public static float[,] VsMax = new float[5, 7];
    public static float[,] VsMin = new float[5, 7];

    /// <summary>
    /// Linear search by combined id; returns null before LoadLevels has run or when no task
    /// matches, and skips null slots at the end of taskList.
    /// </summary>
    public static ItemTask GetAchievement(int id)
    {
        if (taskList != null)
        {
            for (int i = 0; i < taskList.Length; i++)
            {
                if (taskList[i] != null && taskList[i].id == id)
                {
                    return taskList[i];
                }
            }
        }
        return null;
    }

    public static DataLevel GetChallengeLevel(int oppoIndex)
    {
        // Any index outside 0 to 4 falls back to the first challenge rather than throwing.
        if (oppoIndex < 0 || oppoIndex >= 5)
        {
            return challengeLevel[0];
        }
        return challengeLevel[oppoIndex];
    }

    /// <summary>
    /// Each index is clamped separately, so (7, 12) reads datas[0, 12]; the result can still be
    /// null if the file had no row for that id.
    /// </summary>
    public static DataLevel getLevel(int levelBig, int levelSmall)
    {
        if (levelBig < 0 || levelBig >= 5)
        {
            levelBig = 0;
        }
        if (levelSmall < 0 || levelSmall >= 30)
        {
            levelSmall = 0;
        }
        return datas[levelBig, levelSmall];
    }

    /// <summary>
    /// Indexes outside 0 to 149 fall back to entry 0; an entry is null when the level file had
    /// fewer rows.
    /// </summary>
    public static DataLevel getNewLevel(int levelSmall)
    {
        if (levelSmall < 0 || levelSmall >= 150)
        {
            levelSmall = 0;
        }
        return newDatas[levelSmall];
    }

    public static void LoadLevels()
    {
        if (levelLoaded)
        {
            return;
        }
        // The flag is set before any parsing, so repeated calls return at once.
        levelLoaded = true;
        TextAsset challengeAsset = Resources.Load("challenge", typeof(TextAsset)) as TextAsset;
        string[] challengeLines = challengeAsset.text.Split('\n');
        // The last split piece is never parsed: the text "h\na\nb\n" gives four pieces, count is
        // 3, and the loop reads rows 1 and 2 only, so the final line needs a trailing newline to
        // be read.
        int challengeCount = challengeLines.Length - 1;
        // A count of zero means no newline was found, so the text is split on carriage returns
        // instead.
        if (challengeCount <= 0)
        {
            challengeLines = challengeAsset.text.Split('\r');
            challengeCount = challengeLines.Length - 1;
        }
        // Index 0 of each fields array stays unused because row 0 is the header.
        string[][] challengeFields = new string[challengeCount][];
        for (int i = 1; i < challengeCount; i++)
        {
            challengeFields[i] = challengeLines[i].Split(',');
            // Row i lands in slot i - 1; columns 0 and 9 to 12 are not read for challenges.
            challengeLevel[i - 1] = new DataLevel();
            challengeLevel[i - 1].scoreTarget = int.Parse(challengeFields[i][1]);
            challengeLevel[i - 1].arrowCount = int.Parse(challengeFields[i][2]);
            challengeLevel[i - 1].airSpeedMin = float.Parse(challengeFields[i][3], CultureInfo.InvariantCulture);
            challengeLevel[i - 1].airSpeedMax = float.Parse(challengeFields[i][4], CultureInfo.InvariantCulture);
            challengeLevel[i - 1].targetType = int.Parse(challengeFields[i][5]);
            challengeLevel[i - 1].targetPosX = float.Parse(challengeFields[i][6], CultureInfo.InvariantCulture);
            challengeLevel[i - 1].targetPosY = float.Parse(challengeFields[i][7], CultureInfo.InvariantCulture);
            challengeLevel[i - 1].targetMoveSpeedX = float.Parse(challengeFields[i][8], CultureInfo.InvariantCulture);
            challengeLevel[i - 1].mapType = int.Parse(challengeFields[i][13]);
            challengeLevel[i - 1].coinReward = int.Parse(challengeFields[i][14]);
        }
        TextAsset vsAsset = Resources.Load("vs", typeof(TextAsset)) as TextAsset;
        string[] vsLines = vsAsset.text.Split('\n');
        int vsCount = vsLines.Length - 1;
        if (vsCount <= 0)
        {
            vsLines = vsAsset.text.Split('\r');
            vsCount = vsLines.Length - 1;
        }
        string[][] vsFields = new string[vsCount][];
        for (int j = 1; j < vsCount; j++)
        {
            vsFields[j] = vsLines[j].Split(',');
            // column advances only on the Max line, so each Min/Max pair of CSV columns shares one
            // slot: columns 2 and 3 go to slot 0, and columns 14 and 15 go to slot 6.
            int column = 0;
            VsMin[j - 1, column] = float.Parse(vsFields[j][2], CultureInfo.InvariantCulture);
            VsMax[j - 1, column++] = float.Parse(vsFields[j][3], CultureInfo.InvariantCulture);
            VsMin[j - 1, column] = float.Parse(vsFields[j][4], CultureInfo.InvariantCulture);
            VsMax[j - 1, column++] = float.Parse(vsFields[j][5], CultureInfo.InvariantCulture);
            VsMin[j - 1, column] = float.Parse(vsFields[j][6], CultureInfo.InvariantCulture);
            VsMax[j - 1, column++] = float.Parse(vsFields[j][7], CultureInfo.InvariantCulture);
            VsMin[j - 1, column] = float.Parse(vsFields[j][8], CultureInfo.InvariantCulture);
            VsMax[j - 1, column++] = float.Parse(vsFields[j][9], CultureInfo.InvariantCulture);
            VsMin[j - 1, column] = float.Parse(vsFields[j][10], CultureInfo.InvariantCulture);
            VsMax[j - 1, column++] = float.Parse(vsFields[j][11], CultureInfo.InvariantCulture);
            VsMin[j - 1, column] = float.Parse(vsFields[j][12], CultureInfo.InvariantCulture);
            VsMax[j - 1, column++] = float.Parse(vsFields[j][13], CultureInfo.InvariantCulture);
            VsMin[j - 1, column] = float.Parse(vsFields[j][14], CultureInfo.InvariantCulture);
            VsMax[j - 1, column++] = float.Parse(vsFields[j][15], CultureInfo.InvariantCulture);
        }
        TextAsset levelAsset = Resources.Load("level", typeof(TextAsset)) as TextAsset;
        string[] levelLines = levelAsset.text.Split('\n');
        int levelCount = levelLines.Length - 1;
        if (levelCount <= 0)
        {
            levelLines = levelAsset.text.Split('\r');
            levelCount = levelLines.Length - 1;
        }
        string[][] levelFields = new string[levelCount][];
        for (int k = 1; k < levelCount; k++)
        {
            levelFields[k] = levelLines[k].Split(',');
            // The first column is a 1-based level id; id 31 becomes levelId 30, which gives big 1,
            // small 0.
            int levelId = int.Parse(levelFields[k][0]) - 1;
            int big = levelId / 30;
            int small = levelId % 30;
            datas[big, small] = new DataLevel();
            datas[big, small].scoreTarget = int.Parse(levelFields[k][1]);
            datas[big, small].target9Count = int.Parse(levelFields[k][2]);
            datas[big, small].target10Count = int.Parse(levelFields[k][3]);
            datas[big, small].bullEyeCount = int.Parse(levelFields[k][4]);
            datas[big, small].missCount = int.Parse(levelFields[k][5]);
            datas[big, small].arrowCount = int.Parse(levelFields[k][6]);
            datas[big, small].airSpeedMin = float.Parse(levelFields[k][7], CultureInfo.InvariantCulture);
            datas[big, small].airSpeedMax = float.Parse(levelFields[k][8], CultureInfo.InvariantCulture);
            datas[big, small].targetType = int.Parse(levelFields[k][9]);
            datas[big, small].targetPosX = float.Parse(levelFields[k][10], CultureInfo.InvariantCulture);
            datas[big, small].targetPosY = float.Parse(levelFields[k][11], CultureInfo.InvariantCulture);
            datas[big, small].targetMoveSpeedX = float.Parse(levelFields[k][12], CultureInfo.InvariantCulture);
            datas[big, small].mapType = int.Parse(levelFields[k][13]);
            datas[big, small].coinReward = int.Parse(levelFields[k][14]);
            datas[big, small].arrowCountMax = int.Parse(levelFields[k][15]);
            datas[big, small].scoreTargetMax = int.Parse(levelFields[k][16]);
            // newDatas is indexed by row position rather than by the id column, so getNewLevel(i *
            // 30 + j) matches datas[i, j] only when rows are sorted by id with none missing. The
            // two tables hold separate objects with the same values.
            newDatas[k - 1] = new DataLevel();
            newDatas[k - 1].scoreTarget = int.Parse(levelFields[k][1]);
            newDatas[k - 1].target9Count = int.Parse(levelFields[k][2]);
            newDatas[k - 1].target10Count = int.Parse(levelFields[k][3]);
            newDatas[k - 1].bullEyeCount = int.Parse(levelFields[k][4]);
            newDatas[k - 1].missCount = int.Parse(levelFields[k][5]);
            newDatas[k - 1].arrowCount = int.Parse(levelFields[k][6]);
            newDatas[k - 1].airSpeedMin = float.Parse(levelFields[k][7], CultureInfo.InvariantCulture);
            newDatas[k - 1].airSpeedMax = float.Parse(levelFields[k][8], CultureInfo.InvariantCulture);
            newDatas[k - 1].targetType = int.Parse(levelFields[k][9]);
            newDatas[k - 1].targetPosX = float.Parse(levelFields[k][10], CultureInfo.InvariantCulture);
            newDatas[k - 1].targetPosY = float.Parse(levelFields[k][11], CultureInfo.InvariantCulture);
            newDatas[k - 1].targetMoveSpeedX = float.Parse(levelFields[k][12], CultureInfo.InvariantCulture);
            newDatas[k - 1].mapType = int.Parse(levelFields[k][13]);
            newDatas[k - 1].coinReward = int.Parse(levelFields[k][14]);
            newDatas[k - 1].arrowCountMax = int.Parse(levelFields[k][15]);
            newDatas[k - 1].scoreTargetMax = int.Parse(levelFields[k][16]);
        }
        TextAsset taskAsset = Resources.Load("task", typeof(TextAsset)) as TextAsset;
        string[] taskLines = taskAsset.text.Split('\n');
        int taskCount = taskLines.Length - 1;
        if (taskCount <= 0)
        {
            taskLines = taskAsset.text.Split('\r');
            taskCount = taskLines.Length - 1;
        }
        // Sized by line count, so skipped rows leave null entries at the end.
        taskList = new ItemTask[taskCount];
        string[][] taskFields = new string[taskCount][];
        int line = 1;
        int index = 0;
        while (line < taskCount)
        {
            taskFields[line] = taskLines[line].Split(',');
            // Rows whose first field Utils.isNull accepts are skipped, and index advances only for
            // kept rows, so taskList stays packed from the front.
            if (!Utils.isNull(taskFields[line][0]))
            {
                taskList[index] = new ItemTask();
                taskList[index].id_big = int.Parse(taskFields[line][0]);
                taskList[index].id_small = int.Parse(taskFields[line][1]);
                taskList[index].icon_index = int.Parse(taskFields[line][2]);
                taskList[index].count = int.Parse(taskFields[line][3]);
                taskList[index].reward = int.Parse(taskFields[line][4]);
                taskList[index].desp = taskFields[line][5];
                taskList[index].name = taskFields[line][6];
                // The combined id is big * 100 + small, so 3 and 7 give 307; GetAchievement
                // matches on this value.
                taskList[index].id = (taskList[index].id_big * 100) + taskList[index].id_small;
                index++;
            }
            line++;
        }
    }
}
