using UnityEngine;

/// <summary>
/// The daily bonus panel: a run of 7 consecutive days, each giving its coins once.
/// </summary>
public class DailyBonusManager : MonoBehaviour, OnButtonClickListener
{
	public static readonly int[] COINS = { 50, 100, 150, 200, 300, 400, 500 };
	public UISprite[] days;
	public GameObject buttonClose;

	void Awake()
	{
		GameHelper.InitButtonClickListener(buttonClose, 0, this);
	}

	public void OnButtonClick(int buttonId)
	{
		GameHelper.DismissDialog(gameObject);
	}

	/// <summary>
	/// The day (0..6) of today's bonus, or -1 when it is taken: the day after yesterday's, else 0.
	/// </summary>
	public int DailyBonusDaysCurrent()
	{
		int last = PlayerPrefs.GetInt(GameVar.KEY_BONUS_DATE, 0);
		if (last == GameVar.Today())
		{
			return -1;
		}
		if (last == GameVar.Today() - 1)
		{
			return (GameVar.GetBonusCount() + 1) % COINS.Length;
		}
		return 0;
	}

	/// <summary>Marks the days up to day; when day is today's bonus not taken yet, gives it.</summary>
	public void Init(int day)
	{
		for (int i = 0; i < days.Length; i++)
		{
			days[i].spriteName = i <= day ? "day_on" : "day_off";
		}
		if (day == DailyBonusDaysCurrent())
		{
			GameVar.SaveCoins(COINS[day]);
			PlayerPrefs.SetInt(GameVar.KEY_BONUS_DATE, GameVar.Today());
			PlayerPrefs.SetInt(GameVar.KEY_BONUS_DAY, day);
		}
	}
}
