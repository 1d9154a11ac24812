/*
 * Drives the online versus menu, which has a carousel stage for picking a stage widget and a
 * matching stage shown after a match is entered. Show switches between them. For the carousel it
 * refreshes fees and rewards, restores the saved index and calls SetIndex with no animation.
 * Button clicks arrive through OnButtonClick: left and right step the index, and play checks coins
 * and bow distance before EnterMatch. SetIndex slides the old and new widgets with position tweens
 * and fades the title out, and ChangeText is invoked later to swap the name and fade it back in.
 * Update times the matching stage and refreshes the achievement button after its dialog closes.
 */
using UnityEngine;

public class VsOnlineStageManager : MonoBehaviour, OnButtonClickListener
{
		public const int STAGE_SELECT = 0;
		public const int STAGE_MATCHING = 1;

		/// <summary>
		/// Evaluates to 58000; Update compares the summed Time.deltaTime against it and sends
		/// BUTTON_BACK once it is exceeded.
		/// </summary>
		private const float TIME_MAX_MATCHING = 1000f * 58;
		/// <summary>
		/// Stays -1 until Show is first called; Update, OnMatchResultRecieved and BUTTON_BACK all
		/// branch on it.
		/// </summary>
		private int stageCurrent = -1;

		public GameObject stageSelect;
		public GameObject stageMatching;

		private UISprite playerHead;
		public UILabel playerLevel;
		public UILabel playerName;
		public UISprite playerLevelProgress;
		public UIWidget[] stages;
		public UISprite[] sprites;
		public UILabel text;
		public TweenAlpha actionText;
		/// <summary>
		/// A tweens the outgoing stage widget and B the incoming one; ChangeText disables A after
		/// the slide.
		/// </summary>
		private TweenPosition actionStageA, actionStageB;

		public UIButton buttonLeft;
		public UIButton buttonRight;
		public UIButton buttonPlay;
		public UIButton buttonHead;
		public UIButton buttonAchievements;
		
		public LevelScene levelScene;
		private MatchingScene matchingScene;

		public DialogProfile dialogProfile;
		public DialogAchievements dialogAchivements;

		/// <summary>
		/// Assigned in Awake, so it holds whichever instance woke last.
		/// </summary>
		public static VsOnlineStageManager _instance;

		private float timeCounting = 0;

		/// <summary>
		/// Set when the achievements dialog is opened; Update polls it to refresh the button pulse
		/// once the dialog goes inactive.
		/// </summary>
		private bool is_showing_achievements = false;

		/// <summary>
		/// Selected stage, kept in [0, stages.Length) by SetIndex; map lookups use index + 1
		/// because maps are numbered from 1.
		/// </summary>
		private int index;


		void Awake()
		{
				_instance = this;
				matchingScene = stageMatching.GetComponent<MatchingScene> ();
				for (int i = 0; i < 5; i++) {
						sceneTexture [i] = (Texture2D)Resources.Load ("changjingVS" + (i + 1), typeof(Texture2D));
				}

				GameHelper.InitButtonClickListener (buttonLeft.gameObject, Var.BUTTON_LEFT, this);
				GameHelper.InitButtonClickListener (buttonRight.gameObject, Var.BUTTON_RIGHT, this);
				GameHelper.InitButtonClickListener (buttonPlay.gameObject, Var.BUTTON_PLAY, this);
				GameHelper.InitButtonClickListener (buttonHead.gameObject, Var.BUTTON_HEAD, this);
				GameHelper.InitButtonClickListener (buttonAchievements, Var.BUTTON_ACHIEVEMENT, this);
				// Only the first four stage widgets are wired here, although the label arrays hold
				// five. Each widget gets labels found by child path and a random player count from
				// 100 to 999, since the int Random.Range excludes its upper bound.
				for (int i = 0; i < 4; i++) {
						textEntryFee [i] = stages [i].transform.Find ("Bottom/cost/text1").GetComponent<UILabel> ();
						textAward [i] = stages [i].transform.Find ("Bottom/reward2/text2").GetComponent<UILabel> ();
						textOnlinePlayer [i] = stages [i].transform.Find ("Bottom/cost/text3").GetComponent<UILabel> ();
						textOnlinePlayer [i].text = "" + Random.Range (100, 1000);
						stages [i].transform.Find ("ItemLevelBig/Content/levelName/Label").GetComponent<UILabel> ().text = Var.sceneNames [i];
						// The picture is taken from VersionManage's list through stageIconIndex,
						// which maps each index to itself.
						stages [i].transform.Find ("ItemLevelBig/Content/levelImage").GetComponent<UITexture> ().mainTexture = VersionManage.Instance.ScenepvpPicture [stageIconIndex [i]];
				}
		}

		/// <summary>
		/// Indexed by the carousel index; an array passed to SetTextNames needs an entry for every
		/// stage index.
		/// </summary>
		private string[] textNames = {"PRIMARY", "MEDIUM", "PREMIUM", "MASTER", "SPECIAL"};
		private int[] stageIconIndex = {0, 1, 2, 3, 4, 5};
		private Texture2D[] sceneTexture = new Texture2D[5];
		private UILabel[] textEntryFee = new UILabel[5];
		private UILabel[] textAward = new UILabel[5];
		private UILabel[] textOnlinePlayer = new UILabel[5];

		/// <summary>
		/// Previous index recorded by SetIndex; -1 means there is no earlier stage, so there is no
		/// outgoing slide.
		/// </summary>
		private int lastIndex = -1;

		/// <summary>
		/// Invoked after the title fade-out: sets the new title, fades it back in over 0.4s, then
		/// hides the outgoing stage and stops its tween.
		/// </summary>
		void ChangeText ()
		{
				text.text = textNames [index];
				actionText.from = 0f;
				actionText.to = 1f;
				actionText.duration = 0.4f;
				actionText.ResetToBeginning ();
				actionText.PlayForward ();
				if (lastIndex != -1) {
						stages [lastIndex].gameObject.SetActiveRecursively (false);
						actionStageA.enabled = false;
				}
		}

		// 检查是否有成就可以领取
		private bool CheckAchievementsFinished ()
		{
				// Returns true at the first uncollected task whose progress reaches item.count;
				// value stays -1 for task types not matched below.
				var taskList = LevelLoader.taskList;
				if (taskList != null) {
						var itemM = ItemManager.Instance ();
						for (int i = 0; i < taskList.Length; i++) {
								ItemTask item = taskList [i];
								if (item != null && !itemM.IsTaskAwardCollected (item.id)) {
										int value = -1;
					if (item.id_big==ItemTask.TASK_BIG_LOGIN_DAY){
											value = GameVar.GetMaxLoginDays ();
					}else if (item.id_big==ItemTask.TASK_BIG_LEVEL){
											value = itemM.GetLevel (0);
					}else if (item.id_big==ItemTask.TASK_BIG_WIN){
											value = itemM.GetPlayer (0).wins;
					}else if (item.id_big==ItemTask.TASK_BIG_WIN_ROW){
											value = itemM.GetPlayer (0).max_win_streak;
					} else if (item.id_big <= ItemTask.TASK_BIG_COMPLATE5 && item.id_big >= ItemTask.TASK_BIG_COMPLATE1) {
											// Completion tasks read the scene play counter at
											// id_big minus one.
											value = GameVar.GetScenePlayCount (item.id_big - 1);
					} else if (item.id_big <= 9 && item.id_big >= ItemTask.TASK_BIG_GET1ST) {
											// Ring tasks read counter id_big - TASK_BIG_GET1ST +
											// 8, so TASK_BIG_GET1ST itself reads counter 8.
											value = GameVar.GetRingCount (item.id_big - ItemTask.TASK_BIG_GET1ST + 8);
					}
					if (value >= item.count) {
												return true;
										}
								} 
						}
				}
				return false;
		}



		private void CheckButtonAchievement ()
		{
				TweenScale action = buttonAchievements.GetComponent<TweenScale> ();
				// Scale is reset first so a stopped pulse does not leave the button half-scaled.
				buttonAchievements.transform.localScale = Vector3.one;
				if (CheckAchievementsFinished ()) {
						action.enabled = true;
						action.ResetToBeginning ();
						action.PlayForward ();
				} else {
						action.enabled = false;
				}
		}

		/// <summary>
		/// Same path as the play button but without the coin check: stores fee and reward, stops
		/// with a warning if the equipped bow's distance is below the map's, otherwise sets
		/// contestType and enters matching.
		/// </summary>
		public void PlayFreeGame ()
		{
				CCMap map = ItemManager.Instance ().GetMap (index + 1);
				if (map == null) {
						LogUtils.w ("no map is getted?");
				}
				int fee = map.EntryFee;
				GameVar.EntryFee = fee;
				GameVar.RewardCoin = map.Reward;
		
				int distance = Var.bowDistance [GameVar.GetBowEquipIndex ()];
				if (distance < map.Distance) {
						levelScene.WarnDistance ();
						return;
				}
				GameVar.contestType = index + 1;
				ItemManager.Instance ().EnterMatch ();
		

				Show (STAGE_MATCHING);
		}

		public void OnButtonClick (int buttonId)
		{
				switch (buttonId) {
				case Var.BUTTON_LEFT:
						// With -1, SetIndex slides the outgoing stage to +nguiWidth and brings the
						// new one in from -nguiWidth; BUTTON_RIGHT mirrors this.
						SetIndex (index - 1, -1);
						break;
				case Var.BUTTON_RIGHT:
						SetIndex (index + 1, 1);
						break;
				case Var.BUTTON_PLAY:
						CCMap map = ItemManager.Instance ().GetMap (index + 1);
						if (map == null) {
								LogUtils.w ("no map is getted?");
						}
						int fee = map.EntryFee;
						GameVar.EntryFee = fee;
						GameVar.RewardCoin = map.Reward;
						if (GameVar.GetUserCoins () < fee) {
								// Too few coins opens the purchase panel and stays on the select
								// stage.
								levelScene.ShowPurchasePanel (true);
								return;
						} else {
								int distance = Var.bowDistance [GameVar.GetBowEquipIndex ()];
								if (distance < map.Distance) {
										levelScene.WarnDistance ();
										// This break also skips Show, so the view stays on the
										// carousel.
										break;
								}
								GameVar.contestType = index + 1;
								ItemManager.Instance ().EnterMatch ();
						}
						Show (STAGE_MATCHING);
						break;
				case Var.BUTTON_HEAD:
						// The delegate calls ShowDialogAchievement by name, so that method must
						// keep its name and stay public.
						dialogProfile.Init (DialogProfile.PROFILE_EXIT, new EventDelegate (this, "ShowDialogAchievement"));
						dialogProfile.gameObject.SetActiveRecursively (true);
						break;
				case Var.BUTTON_ACHIEVEMENT:
						is_showing_achievements = true;
						dialogAchivements.gameObject.SetActiveRecursively (true);
						break;
				// Back closes an open dialog first; otherwise the select stage loads scene 1 and
				// the matching stage returns to select.
				case Var.BUTTON_BACK:
						if (dialogProfile.gameObject.active) {
								GameHelper.DismissDialog (dialogProfile);
						} else if (dialogAchivements.gameObject.active) {
								GameHelper.DismissDialog (dialogAchivements);
						} else if (stageCurrent == STAGE_SELECT) {
								Application.LoadLevel (1);
						} else {
								Show (STAGE_SELECT);	
						}
						break;
				}
		}

		void OnEnable ()
		{

		}

		public void OnMatchResultRecieved ()
		{
				// If the player is still on the matching view, the result is shown there;
				// otherwise the game scene is opened directly.
				if (stageCurrent == STAGE_MATCHING) {
						levelScene.EnableTopButtons (false, false);
						matchingScene.ShowResult ();
				} else {
						GameHelper.GotoGameScene (GameMode.VsOnline);
				}
		}

		/// <summary>
		/// Wraps level around the ends, so with four stages -1 becomes 3 and 4 becomes 0. It saves
		/// the index to GameVar so Show can restore it. show_action 0 shows the stage at once, and
		/// ±1 slides it in from that side.
		/// </summary>
		public void SetIndex (int level, int show_action)
		{
				if (level < 0) {
						level = stages.Length - 1;
				} else if (level >= stages.Length) {
						level = 0;
				}
				lastIndex = index;
				index = level;
		
				GameVar.SetVsOnlineSceneIndex (index);
		
				LogUtils.w ("set index: " + index + " show_action:" + show_action + "  " + lastIndex);
				// Loops over sprites.Length but also indexes stages, so stages needs at least as
				// many entries as sprites.
				for (int i = 0; i < sprites.Length; i++) {
						sprites [i].spriteName = "yuandian2";
						stages [i].gameObject.SetActiveRecursively (false);
						// Every widget is reset to y = 21, which is the positionY read below.
						stages [i].gameObject.transform.localPosition = new Vector3 (0f, 21, 0f);
						stages [i].gameObject.GetComponent<TweenPosition> ().enabled = false;
						stages [i].gameObject.GetComponent<TweenPosition> ().isUsingAnimationCurve = false;
				}
		
				sprites [level].spriteName = "yuandian1";
				stages [index].gameObject.SetActiveRecursively (true);
				if (show_action != 0) {
						float positionY = stages [index].gameObject.transform.localPosition.y;
						if (lastIndex == -1) {
								actionStageA = null;
						} else {
								stages [lastIndex].gameObject.SetActiveRecursively (true);
								actionStageA = stages [lastIndex].gameObject.GetComponent<TweenPosition> ();
								actionStageA.enabled = true;
								// The outgoing stage moves opposite to show_action, one nguiWidth
								// off-screen.
								actionStageA.to = new Vector3 (-show_action * GameHelper.nguiWidth, positionY, 0);
								actionStageA.from = new Vector3 (0, positionY, 0);
								actionStageA.method = UITweener.Method.EaseOut;
								actionStageA.delay = 0.0f;
								actionStageA.duration = 0.8f;
								actionStageA.ResetToBeginning ();
								actionStageA.PlayForward ();
						}
			
						stages [index].gameObject.SetActiveRecursively (true);
						actionStageB = stages [index].gameObject.GetComponent<TweenPosition> ();
						Vector3 from = new Vector3 (show_action * GameHelper.nguiWidth, positionY, 0);
						stages [index].gameObject.transform.position = from;
						actionStageB.enabled = true;
						actionStageB.from = from;
						actionStageB.to = new Vector3 (0, positionY, 0);
						actionStageB.method = UITweener.Method.EaseOut;
						actionStageB.delay = 0.0f;
						actionStageB.duration = 0.8f;
						actionStageB.ResetToBeginning ();
						actionStageB.PlayForward ();


						actionText.from = 1f;
						actionText.to = 0f;
						actionText.duration = 0.4f;
						actionText.ResetToBeginning ();
						actionText.PlayForward ();
						// ChangeText runs after delay plus duration, so the title changes while it
						// is fully faded out.
						Invoke ("ChangeText", actionText.delay + actionText.duration);
				} else {
						// The unanimated path sets the title directly and forces the stage opaque.
						text.text = textNames [index];
						stages [index].alpha = 1f;
				}
		}

		public void SetTextNames (string[] names)
		{
				textNames = names;
		}

		public void Show (int stage)
		{
				gameObject.SetActiveRecursively (true);
				stageCurrent = stage;
				if (stage == STAGE_SELECT) {
						levelScene.EnableTopButtons (true, true);

						CheckButtonAchievement ();
			
						// Restores the saved index; SetIndex(index, 0) then records it as
						// lastIndex too, and no slide plays.
						index = GameVar.GetVsOnlineSceneIndex ();

						stageMatching.SetActiveRecursively (false);
						for (int i = 0; i < sprites.Length; i++) {
								CCMap map = ItemManager.Instance ().GetMap (i + 1);
								if (map != null) {
										textEntryFee [i].text = "" + map.EntryFee;
										textAward [i].text = "" + map.Reward;
										// Player counts are re-randomised only while this flag is
										// set.
										if (ItemManager.is_using_online_player) {
												textOnlinePlayer [i].text = "" + Random.Range (100, 1000);
										}
								}
						}
						SetIndex (index, 0);
				} else {
						levelScene.EnableTopButtons (true, false);

						stageSelect.SetActiveRecursively (false);

						// Restarts the timer that Update accumulates during matching.
						timeCounting = 0;
				}
		}

		public void ShowDialogAchievement ()
		{
				GameHelper.DismissDialog (dialogProfile);
				// Goes through the button path so is_showing_achievements is set and Update later
				// refreshes the button.
				OnButtonClick (Var.BUTTON_ACHIEVEMENT);
		}

	

		// Update is called once per frame
		void Update ()
		{
				if (stageCurrent == STAGE_MATCHING) {
						timeCounting += Time.deltaTime;
						if (timeCounting > TIME_MAX_MATCHING) {
								OnButtonClick (Var.BUTTON_BACK);
						}
				} else {
						// Runs once after the achievements dialog deactivates, clearing the flag
						// and rechecking the pulse.
						if (is_showing_achievements && !dialogAchivements.gameObject.active) {
								is_showing_achievements = false;
								CheckButtonAchievement ();
						}
				}
		}
}
