/*
 * Loads the level, challenge, vs and task tables through LevelLoader and checks each parsed value
 * against the raw comma-separated rows of the Resources text files. Rows calls LoadLevels before
 * reading a file. Every test then compares LevelLoader's static getters with those rows. Parallel
 * runs are turned off because the tests share LevelLoader's static state, and one test also
 * changes the process culture for a while.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Linq;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// LevelLoader on the shipped Resources files, checked against the raw lines.
/// </summary>
public class LevelLoaderTests
{
	static string[][] Rows(string file)
	{
		LevelLoader.LoadLevels();
		string[] lines = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", file + ".txt")).Split('\n');
		// Skip(1) drops the header line, and Take(Length - 2) drops the last piece of the split,
		// which is what follows the final newline; for example, 152 pieces give 150 rows.
		return lines.Skip(1).Take(lines.Length - 2).Select(l => l.Split(',')).ToArray();
	}

	[Fact]
	public void LevelsKeepIdOrderAndSceneLayout()
	{
		string[][] rows = Rows("level");
		Assert.Equal(150, rows.Length);
		int lastTarget = 0;
		for (int i = 0; i < 150; i++)
		{
			// Scene index i / 30 and slot i % 30: id 47 maps to getLevel(1, 17).
			DataLevel n = LevelLoader.getNewLevel(i), b = LevelLoader.getLevel(i / 30, i % 30);
			int slot = i % 30 + 1;
			Assert.Equal(i + 1, int.Parse(rows[i][0]));
			// Every sixth slot gets a special map, alternating between types: slot 6 gives 1, slot
			// 12 gives 2, and slot 7 gives 0.
			Assert.Equal(slot % 6 != 0 ? 0 : slot / 6 % 2 == 1 ? 1 : 2, n.mapType);
			Assert.Equal(int.Parse(rows[i][16]), n.scoreTargetMax);
			Assert.Equal((float.Parse(rows[i][8]), float.Parse(rows[i][10])), (n.airSpeedMax, n.targetPosX));
			Assert.Equal((n.scoreTarget, n.targetPosX, n.coinReward, n.mapType), (b.scoreTarget, b.targetPosX, b.coinReward, b.mapType));
			// Targets never fall as the id grows.
			Assert.True(n.scoreTargetMax > n.scoreTarget && n.scoreTarget >= lastTarget && n.arrowCount <= n.arrowCountMax);
			Assert.True(n.airSpeedMin <= n.airSpeedMax && (n.targetType == 1 || n.targetMoveSpeedX == 0));
			lastTarget = n.scoreTarget;
		}
	}

	[Fact]
	public void ACommaDecimalLocaleReadsTheSameNumbers()
	{
		CultureInfo was = CultureInfo.CurrentCulture, comma = (CultureInfo)was.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		// Clears the private static levelLoaded flag through reflection before loading again under
		// the comma culture.
		typeof(LevelLoader).GetField("levelLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		CultureInfo.CurrentCulture = comma;
		try
		{
			LevelLoader.LoadLevels();
		}
		finally
		{
			CultureInfo.CurrentCulture = was;
		}
		// These checks run after the original culture is restored, so their float.Parse reads the
		// raw rows with it.
		LevelsKeepIdOrderAndSceneLayout();
		ChallengeReadsItsColumns();
		VsReadsSevenMinMaxPairs();
	}

	[Fact]
	public void OutOfRangeFallsBackToFirstEntry()
	{
		LevelLoader.LoadLevels();
		// Ids outside the tables give the very same object as the first entry; 1401 is group 14,
		// past the last group, 13.
		Assert.Same(LevelLoader.getNewLevel(0), LevelLoader.getNewLevel(-1));
		Assert.Same(LevelLoader.getNewLevel(0), LevelLoader.getNewLevel(150));
		Assert.Same(LevelLoader.getLevel(0, 0), LevelLoader.getLevel(5, 40));
		Assert.Same(LevelLoader.GetChallengeLevel(0), LevelLoader.GetChallengeLevel(9));
		Assert.Null(LevelLoader.GetAchievement(1401));
	}

	[Fact]
	public void ChallengeReadsItsColumns()
	{
		string[][] rows = Rows("challenge");
		Assert.Equal(5, rows.Length);
		for (int i = 0; i < 5; i++)
		{
			DataLevel c = LevelLoader.GetChallengeLevel(i);
			// The column indexes line up in order with the fields below; for example, column 13 is
			// mapType and column 14 is coinReward.
			float[] f = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 13, 14 }.Select(k => float.Parse(rows[i][k])).ToArray();
			Assert.Equal(f, new[] { c.scoreTarget, c.arrowCount, c.airSpeedMin, c.airSpeedMax, c.targetType, c.targetPosX, c.targetPosY, c.targetMoveSpeedX, c.mapType, c.coinReward });
		}
	}

	[Fact]
	public void VsReadsSevenMinMaxPairs()
	{
		string[][] rows = Rows("vs");
		Assert.Equal(5, rows.Length);
		for (int i = 0; i < 5; i++)
			for (int k = 0; k < 7; k++)
			{
				// Pair k sits in columns 2 + 2k and 3 + 2k: k = 0 reads columns 2 and 3, and k = 6
				// reads columns 14 and 15.
				Assert.Equal(float.Parse(rows[i][2 + 2 * k]), LevelLoader.VsMin[i, k]);
				Assert.Equal(float.Parse(rows[i][3 + 2 * k]), LevelLoader.VsMax[i, k]);
				Assert.True(LevelLoader.VsMin[i, k] <= LevelLoader.VsMax[i, k]);
			}
	}

	[Fact]
	public void TasksAreFoundByBigTimes100PlusSmall()
	{
		string[][] rows = Rows("task");
		ItemTask last = null;
		foreach (string[] r in rows)
		{
			// The lookup key is group * 100 + tier, so group 3, tier 2 is 302.
			ItemTask t = LevelLoader.GetAchievement(int.Parse(r[0]) * 100 + int.Parse(r[1]));
			Assert.Equal((r[0], r[1], r[3], r[4], r[5], r[6]), (t.id_big + "", t.id_small + "", t.count + "", t.reward + "", t.desp, t.name));
			bool next = last != null && last.id_big == t.id_big;
			// Within a group, the tier goes up by one and both count and reward rise. A new group
			// starts at tier 1 with the next group number, and the first group is 1.
			Assert.True(next ? t.id_small == last.id_small + 1 && t.count > last.count && t.reward > last.reward : t.id_small == 1 && t.id_big == (last?.id_big ?? 0) + 1);
			// Only groups 1 to 5 carry a {0} placeholder in desp.
			Assert.Equal(t.id_big <= 5, t.desp.Contains("{0}"));
			last = t;
		}
		Assert.Equal(13, last.id_big);
		Assert.All(rows.GroupBy(r => r[0]), g => Assert.InRange(g.Count(), 2, 3));
	}
}
