/*
 * Fills a profile dialog from the player at index 0 of ItemManager and routes its two buttons.
 * Awake registers the buttons once, with ids 1 (achievements) and 0 (close). Init stores an
 * EventDelegate that the achievements button runs, so Init must come before that click. Close
 * deactivates the dialog.
 */
using UnityEngine;

/// <summary>
/// The player's profile dialog: head, name, level, wins and best streak, and a way to the achievements.
/// </summary>
public class DialogProfile : MonoBehaviour, OnButtonClickListener
{
	public const int PROFILE_EXIT = 0;
	private const int BUTTON_CLOSE = 0;
	private const int BUTTON_ACHIEVEMENTS = 1;
	public UISprite head;
	public UILabel labelName;
	public UILabel labelLevel;
	public UILabel labelWins;
	public UILabel labelStreak;
	public GameObject buttonAchievements;
	public GameObject buttonClose;
	private EventDelegate onAchievements;

	void Awake()
	{
		GameHelper.InitButtonClickListener(buttonAchievements, BUTTON_ACHIEVEMENTS, this);
		GameHelper.InitButtonClickListener(buttonClose, BUTTON_CLOSE, this);
	}

	public void Init(int mode, EventDelegate onAchievements)
	{
		this.onAchievements = onAchievements;
		ItemPlayer self = ItemManager.Instance().GetPlayer(0);
		// The head sprite name is built from the icon number, e.g. icon 3 gives head3.
		head.spriteName = "head" + self.icon;
		labelName.text = self.name;
		labelLevel.text = "Lv." + self.level;
		labelWins.text = "" + self.wins;
		labelStreak.text = "" + self.max_win_streak;
	}

	public void OnButtonClick(int buttonId)
	{
		if (buttonId == BUTTON_ACHIEVEMENTS)
		{
			onAchievements.Execute();
		}
		else
		{
			GameHelper.DismissDialog(gameObject);
		}
	}
}
