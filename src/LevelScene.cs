/*
 * Runs the level-select screen: it shows one panel at a time (small-level list, shop, purchase,
 * warning dialog, VS online select) and records the panel ids in a small stack so that back
 * returns to the previous one. PushPanel records an id and ShowPanel switches the matching
 * GameObjects on and off. PopPanel returns to the entry below, or loads scene 1 when no entry is
 * left. Button presses arrive as integer ids through OnButtonClick, and the shared warning dialog
 * changes its text and its OK action by warnType. Awake stores the instance returned by Instance()
 * and loads global data, and then OnEnable picks the first panel from
 * GameHelper.menuButtonClickId.
 */
using System;
using UnityEngine;

public class LevelScene : MonoBehaviour, OnButtonClickListener
{

	public UIScrollView levelBig;
	public GameObject levelBig2;
	public UIScrollView levelSmall;
	public VsOnlineStageManager panelVSOnlineSelect;
	public GameObject panelShop;
	public UIWidget panelShopUI;
	public GameObject dialogWarning;
	public UILabel dialogWarningContent;
	public UILabel coinsTotal;
	public UIWidget panelPurchase;
	private LevelBigManager levelBigManager;

	//顶部按钮
	public UIButton buttonBack;
	public UIButton buttonCoin;
	public UIButton buttonShop;
	private UISprite shopSprite;
   
    //特效
    public GameObject snowEffect;

	public SoundManager soundManager;

	private static LevelScene _instance;
	private bool featureViewShowing;
	//页面栈
	private int[] panelIdStack = new int[5];
	private int top;
	/// <summary>
	/// Chooses the warning dialog's text and its OK and cancel handling: 3 offers a better bow, 4
	/// offers to unlock the selected big level for coins, and 104 announces the Christmas level. It
	/// must be set before PushPanel(5).
	/// </summary>
	private int warnType;
	/// <summary>
	/// Last coin total written to coinsTotal; Update rewrites the label only when GameVar reports a
	/// different value.
	/// </summary>
	private int userCoins;

	//左上角头像
	public UISprite peopleHead;
	public UILabel peopleLevel;
	public UISprite peopleLevelProgress;
	public UILabel peopleName;
    public UIButton btDailyBouns;
	private bool is_showing_achievements;
	public DialogAchievements dialogAchivements;
	public UIButton btAchivements;
	public GameObject[] gamePanels ;
	/// <summary>
	/// Set to 1 when the mail button (id 49) loads scene 1.
	/// </summary>
	public static int SignInt = -1;
	/// <summary>
	/// Set when opening achievements had to hide the shop; read and written through GetIsGunShow
	/// and SetIsGunShow.
	/// </summary>
	private bool isGunShow;

	public bool GetIsGunShow()
	{
		return isGunShow;
	} 
	public 	UISprite redpoint;  
	public void SetIsGunShow(bool show)
	{
		isGunShow = show;
	}
	/// <summary>
	/// Shows the red dot while dialogAchivements reports at least one achievement ready to collect.
	/// </summary>
	public void setRedPoint()
	{  int counts = dialogAchivements.HaveAchievementCollect();

		if (counts > 0) {
			redpoint.gameObject.SetActive (true);
		}
		else {
			redpoint.gameObject.SetActive (false);
		}
	}
	#region Function
	/// <summary>
	/// Global data and level tables are initialised here, before OnEnable opens a panel. The
	/// integers passed to InitButtonClickListener below are the ids that OnButtonClick switches on.
	/// </summary>
	void Awake()
	{
		_instance = this;
		
		GlobalDefine.init ();
		GameVar.init ();

		LevelLoader.LoadLevels ();

		// create or find level manager
		levelBigManager = levelBig.GetComponent<LevelBigManager>();

		GameHelper.InitButtonClickListener(buttonBack, Var.BUTTON_BACK, this);
		GameHelper.InitButtonClickListener(buttonCoin, 1, this);
		GameHelper.InitButtonClickListener(buttonShop, 2, this);
		
		
		GameHelper.InitButtonClickListener(dialogWarning.transform.Find("panel/BtOK").gameObject, 4, this);
		GameHelper.InitButtonClickListener(dialogWarning.transform.Find("panel/BtClose").gameObject, 5, this);
        GameHelper.InitButtonClickListener(btDailyBouns, 49, this);
		GameHelper.InitButtonClickListener(btAchivements, 50, this);
		
		MusicManager.GetInstance().ChangeMusic();
		
		// get people head status
		peopleHead.spriteName = "head" + ItemManager.Instance().GetIconIndex(0);
		peopleLevel.text = "Lv." + ItemManager.Instance().GetLevel(0);
		peopleLevelProgress.fillAmount = ItemManager.Instance().GetLevelProgress(0);
		peopleName.text = ItemManager.Instance().GetName(0);
		shopSprite = buttonShop.transform.FindChild("bg").transform.GetComponent<UISprite>();
		setRedPoint();
        RiseSdk.Instance.CloseBanner();
	}
	
	/// <summary>
	/// The coin and shop buttons share one flag, and both the visual state and isEnabled are set,
	/// so a disabled button also looks disabled.
	/// </summary>
	public void EnableTopButtons(bool back, bool shop)
	{
		LogUtils.w("enable buttons: " + back + "  " + shop);
		buttonBack.state = back ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		buttonCoin.state = shop ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		buttonShop.state = shop ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		buttonBack.isEnabled = back;
		buttonCoin.isEnabled = shop;
		buttonShop.isEnabled = shop;

	}

	public static LevelScene Instance()
	{
		return _instance;
	}
	
	/// <summary>
	/// Hides every active object in gamePanels without touching the panel stack.
	/// </summary>
	public void ClosePanel()
	{
		for( int i = 0; i < gamePanels.Length; ++i )
		{
			if( gamePanels[i].activeSelf )
				gamePanels[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Back goes to the topmost visible layer, checked in this order: purchase panel, warning
	/// dialog, VS online select, shop, then the level lists. Only the first match acts.
	/// </summary>
	public void OnButtonBackClick()
	{
		if (soundManager != null) soundManager.PlaySound(SoundIds.SOUND_BUTTON);

		if (panelPurchase.gameObject.active)
		{
			ShowPurchasePanel(false);
			return;
		}
		if (dialogWarning.active)
		{
			// Dismissing the Christmas notice marks it as seen and lets the big-level list scroll
			// to its end.
			if (warnType == 104)
			{
				GameVar.SetIsNoticeChritstmasShow();		
				levelBigManager.scroll_to_end = true;
			}
			dialogWarning.SetActiveRecursively(false);
			// -1 clears the big level that was chosen for the unlock offer.
			GameVar.levelBig = -1;
			PopPanel();
			return;
		}
		if(panelVSOnlineSelect.gameObject.active)
		{
			panelVSOnlineSelect.OnButtonClick(Var.BUTTON_BACK);
			return ;
		}
		if (panelShop.active)
		{
			ShopScene ss = panelShopUI.GetComponent<ShopScene>();
			if (ss != null)
			{
				// A false result from ShopScene means it had no inner page to close, so the scene
				// leaves the shop.
				if (!ss.OnButtonBackClick())
				{
					// When the shop is the only entry and was opened from entry 3, the stack is
					// replaced with the panel for the current mode (7 for VsOnline, 1 for Vs, 6
					// otherwise). Popping it instead would empty the stack and load scene 1.
					if (top <= 1 && GameHelper.shopFrom == 3)
					{
						if( GameVar.gameMode == GameMode.VsOnline )
						{
							PushPanel(7, true);
						}
						else if( GameVar.gameMode == GameMode.Vs )
						{
							PushPanel(1, true);
						}
						else
						{
							PushPanel(6, true);
						}
						
					}
					else
					{
						PopPanel();
					}
				}
			}
			return;
		}
		// From either level list, back leaves for scene 1.
		if (levelBig.gameObject.active)
		{
			Application.LoadLevel(1);
			return;
		}
		if (levelSmall.gameObject.active)
		{
			Application.LoadLevel(1);
			return;
		}

		// If no known layer is visible, the stack restarts from panel 0.
		PushPanel(0, true);
	}
	
	public void OnButtonClick(int buttonId)
	{
		switch (buttonId)
		{
		case 1: // add coin
			ShowPurchasePanel( true );			
			break;
		
		case 2: // shop
			PushPanel(2, false);
			break;
		
		case 4: // buy 确认   
			// OK on the warning dialog.
			if (warnType != 104)
			{
				// Bow warning: drops the dialog from the stack, then opens the shop through case
				// 2.
				if (warnType == 3)
				{
					PopPanel();
					GameHelper.DismissDialog(dialogWarning);
					OnButtonClick(2);
				}
				else if (warnType == 4 && GameVar.GetUserCoins() >= Var.unlockCoins[GameVar.levelBig])
				{
					// Unlock: SaveCoins gets the negative price, so a price of 500 with 800 coins
					// leaves 300. The lock status is then saved, the big-level list is rebuilt and
					// the dialog is popped.
					GameVar.SaveCoins(-Var.unlockCoins[GameVar.levelBig]);
					GameVar.SetLevelBigLockStatus(GameVar.levelBig);
					dialogWarning.SetActiveRecursively(false);
					levelBigManager.ReInit();
					GameVar.levelBig = -1;
					PopPanel();
				}
				else
				{
					// Any other case, including an unlock without enough coins, swaps the dialog
					// for the purchase panel. Lowering top lets the push overwrite the dialog
					// entry, so back from purchase returns to the panel below it.
					dialogWarning.SetActiveRecursively(false);
					GameVar.levelBig = -1;
					if (top > 1)
					{
						top--;
					}
					PushPanel(3, false);
				}
				break;
			}
			else if (warnType == 104)
			{
				GameVar.SetIsNoticeChritstmasShow();
				dialogWarning.SetActiveRecursively(false);
				GameVar.levelBig = -1;
				levelBigManager.scroll_to_end = true;
				PopPanel();
				break;
			}
			break;
		
		case 5: // 取消
			// Cancel closes the dialog the same way back does.
			if (warnType == 104)
			{
				GameVar.SetIsNoticeChritstmasShow();
				levelBigManager.scroll_to_end = true;
			}
			dialogWarning.SetActiveRecursively(false);
			GameVar.levelBig = -1;
			PopPanel();
			break;
		case 49: //邮件
			Application.LoadLevel(1);
			SignInt = 1;
			break;
		case 50:   //成就
			// Opening achievements hides the shop and records that in isGunShow. Update then
			// watches is_showing_achievements and refreshes the achievements button once the
			// dialog closes.
			if( panelShop.activeSelf )
			{
				isGunShow = true;
				panelShop.SetActive( false );
			}
			is_showing_achievements = true;
		 
             dialogAchivements.gameObject.SetActiveRecursively(true);
			break;
		case Var.BUTTON_BACK: // 返回键
			OnButtonBackClick();
			break;
		}
	}    
	    /// <summary>
	    /// Each enable starts a cleared stack from GameHelper.menuButtonClickId. The value 0 opens
	    /// panel 6 when GameVar.levelBig holds a big level and panel 0 otherwise; any other value
	    /// is pushed as the panel id.
	    /// </summary>
	    void OnEnable()
		{
			EnableTopButtons(true, true);
			
			if (GameHelper.menuButtonClickId == 0)
			{
				if (GameVar.levelBig >= 0)
				{
					PushPanel(6, true);
				}
				else
				{
					PushPanel(0, true);
				}
			}
			else if( GameHelper.menuButtonClickId == 7 )
			{
				PushPanel( GameHelper.menuButtonClickId, true );
			}
			else
			{
				PushPanel(GameHelper.menuButtonClickId, true);
			}
			snowEffect.SetActiveRecursively(false);
			coinsTotal.text = string.Empty + GameVar.GetUserCoins();
		} 

	/// <summary>
	/// A match result goes to the VS online panel if it is open; otherwise the game scene starts
	/// directly in VsOnline mode.
	/// </summary>
	public void OnMatchResultReceived()
	{
		if( panelVSOnlineSelect.gameObject.active )
		{
			panelVSOnlineSelect.OnMatchResultRecieved();
		}
		else
		{
			GameHelper.GotoGameScene(GameMode.VsOnline);
		}
	}
	
	/// <summary>
	/// Example: the stack [6, 5] with top 2 becomes top 1 and shows panel 6. Popping the last entry
	/// clamps top to 0 and loads scene 1.
	/// </summary>
	private void PopPanel()
	{
		top--;
		if (top > 0)
		{
			ShowPanel(panelIdStack[top - 1]);
		}
		if (top <= 0)
		{
			top = 0;
			Application.LoadLevel(1); 
		}
	}
	/// <summary>
	/// Pushing the id already on top does nothing, and clear empties the stack first. Otherwise,
	/// with four entries stored, top 4 is set back to 3, slot 3 is overwritten and top returns to
	/// 4, so at most four slots are used.
	/// </summary>
	private void PushPanel(int panel_id, bool clear)
	{
		Debug.Log ("<<<<<<<<<<<<<<<<<<<level scene panel show: " + panel_id);
		
		if (top > 0 && panelIdStack[top - 1] == panel_id)
			return;
		
		if (clear)
		{
			top = 0;
		}
		else
		{
			if (top >= 4)
			{
				top = 3;
			}
		}
		panelIdStack[top++] = panel_id;
		ShowPanel(panel_id);
	}
	
	/// <summary>
	/// level is one-based and is stored zero-based in GameVar.levelBig; the unlock offer later uses
	/// that value to index Var.unlockCoins.
	/// </summary>
	public void SelectLevelBig(int level, LevelBigData data)
	{
		if (soundManager != null) soundManager.PlaySound(SoundIds.SOUND_BUTTON);

		GameVar.levelBig = level - 1;
		if (!data.locked)
		{
			PushPanel(6, false);
		}
		else
		{
			warnType = 4;
			PushPanel(5, false);
		}
	}

	/// <summary>
	/// Maps a small-level number to a big-level index from 0 to 3 through fixed ranges, and the
	/// first matching branch wins. For example, 100 falls in 94-110 and returns 1, while a number
	/// outside every range, such as 0 or 151, returns 0.
	/// </summary>
	public int getBigLevelIndex(int i)
	{
		if ((i >= 1 && i <= 17) || (i >= 79 && i <= 93) || (i >= 140 && i <= 150) )
		{
			return 0; 
		}
		else if ((i >= 18 && i <= 38) || (i >= 94 && i <= 110) )
		{
			return 1;
		}
		else if ((i >= 39 && i <= 56) || (i >= 111 && i <= 121) )
		{
			return 2;
		}
		else if ((i >= 54 && i <= 78) || (i >= 122 && i <= 139) )
		{
			return 3;
		}
		return 0;
	}
	/// <summary>
	/// Stores the choice in GameVar, sets the game mode from the level's map type and leaves for
	/// the game.
	/// </summary>
	public void SelectLevelSmall(int level)
	{
		if (soundManager != null) soundManager.PlaySound(SoundIds.SOUND_BUTTON);

		// this is very important
		GameVar.levelSmall = level;
		GameVar.levelBig = getBigLevelIndex(GameVar.levelSmall);
		SceneManager.Instance().SetScene(GameVar.levelBig);// set the scene to load when start game

		// The analytics event id is 100 + levelBig * 30 + levelSmall, so big 1 and small 20 give
		// 150.
		Platform.FlurryLogEvent(100 + GameVar.levelBig * 30 + GameVar.levelSmall);

		DataLevel current_level = LevelLoader.getNewLevel( GameVar.levelSmall );
		if( current_level.mapType == LevelLoader.MAP_TYPE_REWARD )
		{
			GameVar.gameMode = GameMode.Reward;
		}
		else if( current_level.mapType == LevelLoader.MAP_TYPE_GIFT )
		{
			GameVar.gameMode = GameMode.Gift;
		}
		else
		{
			GameVar.gameMode = GameMode.Single;
		}
		
		
		Platform.HideFeatureView();
		
		GameHelper.isTutorialFromHelpButton = false;
		// The tutorial counts as shown for every level except big 0 with small 0.
		if (GameVar.levelBig != 0 || GameVar.levelSmall != 0)
		{
			GameHelper.isTutorialShowed = true;
		}
		
		// Resetting this to 0 makes the next OnEnable of this scene reopen the level list.
		GameHelper.menuButtonClickId = 0;
		
        // LoadingScene.Update passes NEXTSCENE to LoadLevelAsync.
        GameHelper.NEXTSCENE = 3; 
		Application.LoadLevel(0);
	}
	
	public void SelectVsOnlineStage( int stageId )
	{
	}
	
	/// <summary>
	/// Switches GameObjects for one panel id. An id without a case, such as 1, changes no panel but
	/// still runs the feature-view step at the end.
	/// </summary>
	private void ShowPanel(int panel_id)
	{
		bool backgroundVisible = true;
		switch (panel_id)
		{
		case 0:
			panelShopUI.gameObject.SetActiveRecursively(false);
			panelShop.SetActiveRecursively(false);
			panelPurchase.gameObject.SetActiveRecursively(false);
			panelVSOnlineSelect.gameObject.SetActiveRecursively(false);
			levelSmall.gameObject.SetActiveRecursively(true);
			levelBig.gameObject.SetActiveRecursively(false);
			levelBig2.gameObject.SetActiveRecursively(false);
			break;
		case 2:
			levelBig2.gameObject.SetActiveRecursively(false);
			levelBig.gameObject.SetActiveRecursively(false);
			levelSmall.gameObject.SetActiveRecursively(false);			
			panelVSOnlineSelect.gameObject.SetActiveRecursively(false);
			panelPurchase.gameObject.SetActiveRecursively(false);
			panelShop.SetActiveRecursively(true);
			panelShopUI.gameObject.SetActiveRecursively(true);
			break;
		case 3:
			levelBig2.gameObject.SetActiveRecursively(false);
			levelBig.gameObject.SetActiveRecursively(false);
			levelBig2.gameObject.SetActiveRecursively(false);
			levelSmall.gameObject.SetActiveRecursively(false);
			panelShopUI.gameObject.SetActiveRecursively(false);
			panelShop.SetActiveRecursively(false);
			panelPurchase.gameObject.SetActiveRecursively(true);
			break;
		// The dialog is laid over whatever else is still active, since only the level lists are
		// hidden. Its text depends on the warnType that the caller set.
		case 5:
			levelBig.gameObject.SetActiveRecursively(false);
			levelSmall.gameObject.SetActiveRecursively(false);
			dialogWarning.SetActiveRecursively(true);
			if (warnType == 4)
			{
				dialogWarningContent.text = "Do you want to speed " + Var.unlockCoins[GameVar.levelBig] + " Gold to unlock this scene right now?";
			}
			else if (warnType == 3)
			{
				dialogWarningContent.text = "Your bow's range is too low for this stage, do you want to purchase a better one?";
			}
			else if (warnType == 104)
			{
				dialogWarningContent.text = "We have added the [ff0000]Christmas Eve[-] Level, Would you want to have a try?";
			}
			break;
		case 6:
			panelShopUI.gameObject.SetActiveRecursively(false);
			panelShop.SetActiveRecursively(false);
			panelPurchase.gameObject.SetActiveRecursively(false);
			panelVSOnlineSelect.gameObject.SetActiveRecursively(false);
			levelBig2.gameObject.SetActiveRecursively(false);
			levelBig.gameObject.SetActiveRecursively(false);
            levelBig2.gameObject.SetActiveRecursively(false);
			// Only panel 6 hides the background, which also makes the scene below follow
			// GameVar.levelBig.
			backgroundVisible = false;
			levelSmall.gameObject.SetActiveRecursively(true);
			RiseSdk.Instance.CloseBanner();
			break;
		case 7:
			// show vs online stage select
			levelBig.gameObject.SetActiveRecursively(false);
			levelSmall.gameObject.SetActiveRecursively(false);
			panelShopUI.gameObject.SetActiveRecursively(false);
			panelShop.SetActiveRecursively(false);
			panelPurchase.gameObject.SetActiveRecursively(false);
			panelVSOnlineSelect.Show( 0 );
			break;
		}
		if (!backgroundVisible)
		{
			SceneManager.Instance().SetScene(GameVar.levelBig);
		}
		// featureViewShowing stops ShowFeatureView or HideFeatureView from being called twice in a
		// row. The view is on for every panel except 6.
		if (backgroundVisible && !featureViewShowing)
		{
			featureViewShowing = true;
			Platform.ShowFeatureView();
		}
		else if (!backgroundVisible && featureViewShowing)
		{
			featureViewShowing = false;
			Platform.HideFeatureView();
		}
	}
	
	/// <summary>
	/// Pushes only when the purchase panel is hidden and pops only when it is shown, so repeated
	/// calls add or remove no extra stack entries.
	/// </summary>
	public void ShowPurchasePanel( bool visible )
	{
		Debug.Log("show purchase panel! " + visible);

		if (visible && !panelPurchase.gameObject.active)
		{
			if (soundManager != null) soundManager.PlaySound(SoundIds.SOUND_BUTTON);

			PushPanel(3, false);
		}
		else if (!visible && panelPurchase.gameObject.active)
		{
			PopPanel();
		}
	}
    void Update()
	{
		// The shop button's bg sprite stays lit while the shop is open.
		if (panelShop.activeSelf)
		{
			shopSprite.enabled = true;
		}
		else
		{
			shopSprite.enabled = false;
		}
    
		// Escape acts as back only while the back button is enabled and the small-level ready
		// dialog is closed.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			LevelSmallManager levelSmallManager = levelSmall.transform.GetComponent<LevelSmallManager>();
			if (buttonBack.isEnabled && !levelSmallManager.dialogReady.gameObject.activeSelf)
				OnButtonBackClick();
		}

		// only update coin text when coins changed.
		if (userCoins != GameVar.GetUserCoins())
		{
			userCoins = GameVar.GetUserCoins();
			coinsTotal.text = string.Empty + userCoins;
		}

		// Runs once, on the first frame after the achievements dialog closes.
		if (is_showing_achievements && !dialogAchivements.gameObject.active)
		{
			is_showing_achievements = false;
			CheckButtonAchievement();
		}
	}
	
	/// <summary>
	/// Resets the achievements button's scale. If any task is ready, it replays the scale tween
	/// from the start; otherwise it stops the tween.
	/// </summary>
	private void CheckButtonAchievement()
	{
		TweenScale ts = btAchivements.GetComponent<TweenScale>();
		btAchivements.transform.localScale = Vector3.one;
		if (CheckAchievementsFinished())
		{
			ts.enabled = true;
			ts.ResetToBeginning();
			ts.PlayForward();
		}
		else
		{
			ts.enabled = false;
		}
	}
	
	/// <summary>
	/// Returns true at the first uncollected task whose progress reaches task.count. Progress is
	/// chosen by id_big from login days, player level, wins, best streak, scene play counts or ring
	/// counts; for any other category current stays -1.
	/// </summary>
	private bool CheckAchievementsFinished()
	{
		ItemTask[] taskList = LevelLoader.taskList;
		if (taskList != null)
		{
			ItemManager im = ItemManager.Instance();
			for (int i = 0; i < taskList.Length; ++i)
			{
				ItemTask task = taskList[i];
				if (task != null && !im.IsTaskAwardCollected(task.id))
				{
					int current = -1;
					if (task.id_big == ItemTask.TASK_BIG_LOGIN_DAY)
					{
						current = GameVar.GetMaxLoginDays();
					}
					else if (task.id_big == ItemTask.TASK_BIG_LEVEL)
					{
						current = im.GetLevel(0);
					}
					else if (task.id_big == ItemTask.TASK_BIG_WIN)
					{
						current = im.GetPlayer(0).wins;
					}
					else if (task.id_big == ItemTask.TASK_BIG_WIN_ROW)
					{
						current = im.GetPlayer(0).max_win_streak;
					}
					else if (task.id_big <= ItemTask.TASK_BIG_COMPLATE5 && task.id_big >= ItemTask.TASK_BIG_COMPLATE1)
					{
						// Reads the play count of scene id_big - 1.
						current = GameVar.GetScenePlayCount(task.id_big - 1);
					}
					else if (task.id_big <= 9 && task.id_big >= ItemTask.TASK_BIG_GET1ST)
					{
						// These categories map onto ring counters from index 8, so an id_big equal
						// to TASK_BIG_GET1ST reads ring 8.
						current = GameVar.GetRingCount(task.id_big - ItemTask.TASK_BIG_GET1ST + 8);
					}
					
					if (current >= task.count)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	#endregion
	
	#region 成就圣诞
	/// <summary>
	/// Does nothing while the dialog is already shown, so an open dialog keeps its warnType.
	/// </summary>
	public void WarnChristmasLevel()
	{
		if (!dialogWarning.active)
		{
			warnType = 104;
			PushPanel(5, false);
		}
	}
	#endregion

	#region Distance
	/// <summary>
	/// The OK button of this warning leads to the shop.
	/// </summary>
	public void WarnDistance()
	{
		warnType = 3;
		PushPanel(5, false);
	}
	#endregion
}
