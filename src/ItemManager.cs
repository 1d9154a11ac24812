using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The players (0 self, saved; 1 the current match's opponent) and the VS arenas.
/// </summary>
public class ItemManager
{
	public const string KEY_NAME = "player_name";
	public const string KEY_ICON = "player_icon";
	public const string KEY_LEVEL = "player_level";
	public const string KEY_EXP = "player_exp";
	public const string KEY_WINS = "player_wins";
	public const string KEY_WIN_STREAK = "player_max_win_streak";
	public const string KEY_ACHIEVEMENTS = "player_achievements";

	/// <summary>The game's own arenas 1..4, used when the server gives no list.</summary>
	private static readonly int[] ENTRY_FEE = { 100, 500, 1000, 2000 };
	private static readonly int[] REWARD = { 180, 900, 1800, 3600 };
	private static readonly int[] DISTANCE = { 30, 40, 50, 60 };

	public static bool is_using_online_player = false;
	private static ItemManager instance;

	private ItemPlayer[] players = new ItemPlayer[2];
	private List<CCMap> maps;

	public static ItemManager Instance()
	{
		if (instance == null)
		{
			instance = new ItemManager();
		}
		return instance;
	}

	private ItemManager()
	{
		ItemPlayer self = new ItemPlayer();
		self.name = PlayerPrefs.GetString(KEY_NAME, "Archer");
		self.icon = PlayerPrefs.GetInt(KEY_ICON, 0);
		self.level = PlayerPrefs.GetInt(KEY_LEVEL, 1);
		self.exp = PlayerPrefs.GetInt(KEY_EXP, 0);
		self.wins = PlayerPrefs.GetInt(KEY_WINS, 0);
		self.max_win_streak = PlayerPrefs.GetInt(KEY_WIN_STREAK, 0);
		foreach (string id in PlayerPrefs.GetString(KEY_ACHIEVEMENTS, "").Split(','))
		{
			if (!Utils.isNull(id))
			{
				self.achievements.Add(int.Parse(id));
			}
		}
		players[0] = self;
		SetMapList(null);
	}

	/// <summary>That player's record; with no opponent, player 1 is a default record.</summary>
	public ItemPlayer GetPlayer(int player)
	{
		if (players[player] == null)
		{
			return new ItemPlayer();
		}
		return players[player];
	}

	public int GetIconIndex(int player)
	{
		return GetPlayer(player).icon;
	}

	public int GetLevel(int player)
	{
		return GetPlayer(player).level;
	}

	/// <summary>Progress to the next level, 0..1: exp out of level * 100.</summary>
	public float GetLevelProgress(int player)
	{
		ItemPlayer p = GetPlayer(player);
		return Mathf.Clamp01((float)p.exp / (p.level * 100));
	}

	public string GetName(int player)
	{
		return GetPlayer(player).name;
	}

	public List<int> GetAchievements(int player)
	{
		return GetPlayer(player).achievements;
	}

	public bool IsTaskAwardCollected(int taskId)
	{
		return players[0].achievements.Contains(taskId);
	}

	public void SaveSelfAchiv()
	{
		List<string> ids = players[0].achievements.ConvertAll(delegate(int id) { return id.ToString(); });
		PlayerPrefs.SetString(KEY_ACHIEVEMENTS, string.Join(",", ids.ToArray()));
	}

	public void SetReward(int coins, int player)
	{
		GetPlayer(player).reward = coins;
	}

	public void ReleaseOpponentData()
	{
		players[1] = null;
	}

	/// <summary>The server's arena list (arena id = position + 1); null: the game's own four.</summary>
	public void SetMapList(List<CCMap> list)
	{
		if (list == null)
		{
			list = new List<CCMap>();
			for (int i = 0; i < ENTRY_FEE.Length; i++)
			{
				list.Add(new CCMap(ENTRY_FEE[i], REWARD[i], DISTANCE[i]));
			}
		}
		maps = list;
	}

	/// <summary>Arena id (from 1), or null when there is none.</summary>
	public CCMap GetMap(int id)
	{
		if (id < 1 || id > maps.Count)
		{
			return null;
		}
		return maps[id - 1];
	}

	/// <summary>
	/// Asks the match server for an opponent in arena GameVar.contestType; the answer becomes player 1
	/// and reaches the level scene.
	/// </summary>
	public void EnterMatch()
	{
		MatchServer.RequestMatch(GameVar.contestType, delegate(MatchResponse answer)
		{
			ItemPlayer oppo = new ItemPlayer();
			oppo.name = answer.name;
			oppo.level = answer.level;
			oppo.icon = answer.headIcon;
			players[1] = oppo;
			GameVar.SetMatchResponse(answer);
			if (LevelScene.Instance() != null)
			{
				LevelScene.Instance().OnMatchResultReceived();
			}
		});
	}
}
