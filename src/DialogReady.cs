/*
 * Shows a 0-based level as "Level n+1" with its score target from LevelLoader, and on Start hands
 * that stored level to LevelScene.SelectLevelSmall; Close deactivates the dialog. init must come
 * before Start is clicked, since level keeps its last value (0 before any init). For example,
 * init(4) shows "Level 5".
 */
using UnityEngine;

/// <summary>
/// The level map's "ready?" dialog: the level's number and target, start and close.
/// </summary>
public class DialogReady : MonoBehaviour, OnButtonClickListener
{
	private const int BUTTON_CLOSE = 0;
	private const int BUTTON_START = 1;
	public LevelScene levelScene;
	public UILabel labelLevel;
	public UILabel labelTarget;
	public GameObject buttonStart;
	public GameObject buttonClose;
	private int level;

	void Awake()
	{
		GameHelper.InitButtonClickListener(buttonStart, BUTTON_START, this);
		GameHelper.InitButtonClickListener(buttonClose, BUTTON_CLOSE, this);
	}

	public void init(int level)
	{
		this.level = level;
		labelLevel.text = "Level " + (level + 1);
		labelTarget.text = "Target: " + LevelLoader.getNewLevel(level).scoreTarget;
	}

	public void OnButtonClick(int buttonId)
	{
		if (buttonId == BUTTON_START)
		{
			levelScene.SelectLevelSmall(level);
		}
		else
		{
			GameHelper.DismissDialog(gameObject);
		}
	}
}
