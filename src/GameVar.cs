using System;
using UnityEngine;

/// <summary>
/// The game's state: the current choice (static fields, not saved) and the player's data, saved
/// through PlayerPrefs under the KEY_ names below (a trailing "_" takes an index).
/// </summary>
public class GameVar
{
	public const string KEY_FIRST_RUN = "first_run";
	public const string KEY_COINS = "coins";
	public const string KEY_MUSIC = "music_on";
	public const string KEY_SOUND = "sound_on";
	public const string KEY_SALE_END = "sale_end";
	public const string KEY_ONSALE_BUY = "onsale_buy";
	public const string KEY_LOGIN_DAY = "login_day";
	public const string KEY_LOGIN_DAYS = "login_days";
	public const string KEY_LOGIN_DAYS_MAX = "login_days_max";
	public const string KEY_BONUS_DAY = "bonus_day";
	public const string KEY_BONUS_DATE = "bonus_date";
	public const string KEY_LEVEL_UNLOCK = "level_unlock";
	public const string KEY_LEVEL_STAR = "level_star_";
	public const string KEY_LEVEL_SCORE = "level_score_";
	public const string KEY_SCENE_UNLOCKED = "scene_unlocked_";
	public const string KEY_SCENE_PLAY = "scene_play_";
	public const string KEY_RING = "ring_";
	public const string KEY_NOTICE_CHRISTMAS = "notice_christmas";
	public const string KEY_CHARACTER = "character";
	public const string KEY_BOW_EQUIP = "bow_equip";
	public const string KEY_BOW_BOUGHT = "bow_bought_";
	public const string KEY_VS_SCENE = "vs_scene";

	public const int NEW_PLAYER_COINS = 500;
	public const int LEVEL_COUNT = 150;
	public const int SCENE_LEVELS = 30;
	public const int SALE_HOURS = 72;
	public const int ON_SALE_BOW = 3;

	public static int levelBig = -1;
	public static int levelSmall = -1;
	public static GameMode gameMode = GameMode.Single;
	public static int contestType;
	public static int EntryFee;
	public static int RewardCoin;
	public static bool isFirstOpen;
	private static bool inited;
	private static MatchResponse matchResponse;

	/// <summary>
	/// Once per run: the first-run flag (and on the first run the sale's end) and the login-day streak.
	/// </summary>
	public static void init()
	{
		if (inited)
		{
			return;
		}
		inited = true;
		isFirstOpen = !PlayerPrefs.HasKey(KEY_FIRST_RUN);
		if (isFirstOpen)
		{
			PlayerPrefs.SetInt(KEY_FIRST_RUN, 1);
			PlayerPrefs.SetString(KEY_SALE_END, DateTime.Now.AddHours(SALE_HOURS).Ticks.ToString());
		}
		int today = Today();
		int last = PlayerPrefs.GetInt(KEY_LOGIN_DAY, 0);
		if (last != today)
		{
			int days = last == today - 1 ? PlayerPrefs.GetInt(KEY_LOGIN_DAYS, 0) + 1 : 1;
			PlayerPrefs.SetInt(KEY_LOGIN_DAY, today);
			PlayerPrefs.SetInt(KEY_LOGIN_DAYS, days);
			if (days > GetMaxLoginDays())
			{
				PlayerPrefs.SetInt(KEY_LOGIN_DAYS_MAX, days);
			}
		}
	}

	/// <summary>Today as a day number (days since year 1, local time).</summary>
	public static int Today()
	{
		return (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay);
	}

	public static int GetUserCoins()
	{
		return PlayerPrefs.GetInt(KEY_COINS, NEW_PLAYER_COINS);
	}

	/// <summary>Adds delta coins; a negative delta pays.</summary>
	public static void SaveCoins(int delta)
	{
		PlayerPrefs.SetInt(KEY_COINS, GetUserCoins() + delta);
	}

	public static bool GetMusicOn()
	{
		return PlayerPrefs.GetInt(KEY_MUSIC, 1) == 1;
	}

	public static void SetMusicOn(bool on)
	{
		PlayerPrefs.SetInt(KEY_MUSIC, on ? 1 : 0);
	}

	public static bool GetSoundOn()
	{
		return PlayerPrefs.GetInt(KEY_SOUND, 1) == 1;
	}

	public static void SetSoundOn(bool on)
	{
		PlayerPrefs.SetInt(KEY_SOUND, on ? 1 : 0);
	}

	/// <summary>Levels passed, 0..150.</summary>
	public static int GetNewLevelSmallUnlockCount()
	{
		return Mathf.Clamp(PlayerPrefs.GetInt(KEY_LEVEL_UNLOCK, 0), 0, LEVEL_COUNT);
	}

	/// <summary>Stars (0..3) of level 0..149.</summary>
	public static int GetNewLevelSmallStarCount(int level)
	{
		return PlayerPrefs.GetInt(KEY_LEVEL_STAR + level, 0);
	}

	public static int GetNewLevelHighestScore(int level)
	{
		return PlayerPrefs.GetInt(KEY_LEVEL_SCORE + level, 0);
	}

	/// <summary>Levels passed in scene big, 0..30.</summary>
	public static int GetLevelSmallUnlockCount(int big)
	{
		return Mathf.Clamp(GetNewLevelSmallUnlockCount() - big * SCENE_LEVELS, 0, SCENE_LEVELS);
	}

	/// <summary>Stars of the 30 levels of scene big.</summary>
	public static int GetLevelSmallStartCountTotal(int big)
	{
		int stars = 0;
		for (int i = 0; i < SCENE_LEVELS; i++)
		{
			stars += GetNewLevelSmallStarCount(big * SCENE_LEVELS + i);
		}
		return stars;
	}

	public static int GetLevelHighestScore(int big, int small)
	{
		return GetNewLevelHighestScore(big * SCENE_LEVELS + small);
	}

	/// <summary>True once scene big is bought with coins.</summary>
	public static bool GetLevelBigLockStatus(int big)
	{
		return PlayerPrefs.GetInt(KEY_SCENE_UNLOCKED + big, 0) == 1;
	}

	public static void SetLevelBigLockStatus(int big)
	{
		PlayerPrefs.SetInt(KEY_SCENE_UNLOCKED + big, 1);
	}

	public static void SetIsNoticeChritstmasShow()
	{
		PlayerPrefs.SetInt(KEY_NOTICE_CHRISTMAS, 1);
	}

	public static int GetMaxLoginDays()
	{
		return PlayerPrefs.GetInt(KEY_LOGIN_DAYS_MAX, 0);
	}

	public static int GetScenePlayCount(int scene)
	{
		return PlayerPrefs.GetInt(KEY_SCENE_PLAY + scene, 0);
	}

	public static int GetRingCount(int ring)
	{
		return PlayerPrefs.GetInt(KEY_RING + ring, 0);
	}

	public static int GetCharacterIndex()
	{
		return PlayerPrefs.GetInt(KEY_CHARACTER, 0);
	}

	public static int GetBowEquipIndex()
	{
		return PlayerPrefs.GetInt(KEY_BOW_EQUIP, 0);
	}

	/// <summary>Whether the bow is owned; bow 0 is owned from the start.</summary>
	public static bool GetBowsBuyStatus(int bow)
	{
		return bow == 0 || PlayerPrefs.GetInt(KEY_BOW_BOUGHT + bow, 0) == 1;
	}

	public static int GetOnSaleBowIndex()
	{
		return ON_SALE_BOW;
	}

	public static int GetOnSaleBuyCount()
	{
		return PlayerPrefs.GetInt(KEY_ONSALE_BUY, 0);
	}

	/// <summary>Seconds to the sale's end; negative once past.</summary>
	public static float GetTimeOnSaleLeft()
	{
		DateTime end = new DateTime(long.Parse(PlayerPrefs.GetString(KEY_SALE_END, "0")));
		return (float)(end - DateTime.Now).TotalSeconds;
	}

	/// <summary>0-based day of the last daily bonus taken (DailyBonusManager records it).</summary>
	public static int GetBonusCount()
	{
		return PlayerPrefs.GetInt(KEY_BONUS_DAY, 0);
	}

	public static void SetVsOnlineSceneIndex(int index)
	{
		PlayerPrefs.SetInt(KEY_VS_SCENE, index);
	}

	public static int GetVsOnlineSceneIndex()
	{
		return PlayerPrefs.GetInt(KEY_VS_SCENE, 0);
	}

	/// <summary>Keeps the match server's answer for the game scene; null clears it.</summary>
	public static void SetMatchResponse(MatchResponse answer)
	{
		matchResponse = answer;
	}

	public static MatchResponse GetMatchResponse()
	{
		return matchResponse;
	}
}
