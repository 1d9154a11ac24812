using System;
using UnityEngine;

/// <summary>
/// Navigation state shared between scenes, and helpers for buttons, dialogs and scene changes.
/// </summary>
public class GameHelper
{
	/// <summary>The scene LoadingScene (scene 0) goes on to.</summary>
	public static int NEXTSCENE = 1;
	public static int EnterMainSceneCount;
	public static int menuButtonClickId;
	public static int shopFrom;
	public static int nguiWidth = 1280;
	public static bool isNGUIWidthGet;
	public static bool isFeatureViewShowed;
	public static bool isTutorialShowed;
	public static bool isTutorialFromHelpButton;
	public static bool isDailyBonusShow;
	public static bool UNLOCKALL = false;

	private static GameHelper instance;
	private MenuScene menuScene;

	/// <summary>On each menu entry: clears the navigation state that must not leak into it.</summary>
	public static void init()
	{
		shopFrom = 0;
	}

	public static GameHelper getInstance()
	{
		if (instance == null)
		{
			instance = new GameHelper();
		}
		return instance;
	}

	public void SetMenuScene(MenuScene scene)
	{
		menuScene = scene;
	}

	/// <summary>A click on go calls listener.OnButtonClick(id), replacing any earlier registration.</summary>
	public static void InitButtonClickListener(GameObject go, int id, OnButtonClickListener listener)
	{
		UIEventListener.Get(go).onClick = delegate { listener.OnButtonClick(id); };
	}

	public static void InitButtonClickListener(Component c, int id, OnButtonClickListener listener)
	{
		InitButtonClickListener(c.gameObject, id, listener);
	}

	public static void DismissDialog(GameObject dialog)
	{
		dialog.SetActiveRecursively(false);
	}

	public static void DismissDialog(Component dialog)
	{
		DismissDialog(dialog.gameObject);
	}

	/// <summary>Starts the game scene (3) in that mode, through the loading scene.</summary>
	public static void GotoGameScene(GameMode mode)
	{
		GameVar.gameMode = mode;
		NEXTSCENE = 3;
		Application.LoadLevel(0);
	}

	/// <summary>Christmas from Dec 15 to Jan 5, else None.</summary>
	public static Festivals GetFestivalType()
	{
		DateTime now = DateTime.Now;
		if ((now.Month == 12 && now.Day >= 15) || (now.Month == 1 && now.Day <= 5))
		{
			return Festivals.Christmas;
		}
		return Festivals.None;
	}

	public static void setNguiWidth(int width, int height)
	{
		nguiWidth = width;
		isNGUIWidthGet = true;
	}
}
