/*
 * Checks the level scene end to end through Play. Each test boots a save with Map, which clicks
 * from the menu into scene 2, then clicks paths under LevelScene/ and reads back active objects,
 * sprite names, label texts, saved prefs and static game state. The constants and one-line helpers
 * build every path and read, so a renamed scene object is fixed in one place. Play.Start restores
 * the snapshotted static fields and opens a new prefs file, so Map can be called again mid-test
 * for a clean run, as the Christmas warning loop does.
 */
using UnityEngine;
using Xunit;
using static GameVar;

/// <summary>Level select jobs, through the level scene as the example builds it.</summary>
public class LevelSelectTests
{
	const string L = "LevelScene/", M = "LevelSmall/Level", W = "DialogWarning/panel/", T = W + "bar/TextScore", B = "LevelBig", D = "DialogAchievements";

	/// <summary>
	/// Boots with the given key/value pairs and clicks Play on the menu. Carriage returns are
	/// dropped, so a successful load prints output ending in "scene 2\n".
	/// </summary>
	static string Map(params object[] save) => (Play.Start(save) + Play.Do("click Menu/ButtonPlay")).Replace("\r", "");

	/// <summary>The example's commands; a path (under LevelScene/) is clicked.</summary>
	static string Do(params string[] lines)
	{
		string o = "";
		foreach (string s in lines)
			o += Play.Do(s == "Escape" ? "key Escape" : s.StartsWith("wait") ? s : "click " + L + s);
		return o.Replace("\r", "");
	}

	/// <summary>The game scene hands back to the level scene, as after a level.</summary>
	static void BackToMap()
	{
		// The 0.1 s wait lets the reloaded scene run its start-up before the next click or read.
		Application.LoadLevel(2);
		Do("wait 0.1");
	}

	/// <summary>The scene carousel, which no panel shows, made active.</summary>
	static LevelBigManager Carousel()
	{
		// LevelBig2 holds the arrows and dots the tests click and read, and LevelBig holds the
		// cards. Both are switched on and given 0.1 s before the manager is fetched.
		Play.Find(L + "LevelBig2").SetActiveRecursively(true);
		Play.Find(L + B).SetActive(true);
		Do("wait 0.1");
		return Play.Get<LevelBigManager>(L + B);
	}

	/// <summary>ChangeMusic() as the game scene calls it.</summary>
	static string Music()
	{
		MusicManager.GetInstance().ChangeMusic();
		return Song();
	}

	static string Song() => MusicManager.GetInstance().audio.clip.name + " " + MusicManager.GetInstance().audio.isPlaying;
	/// <summary>
	/// C(3, "lock") is LevelBig/3/Content/lock, on the fourth card because cards are named from 0.
	/// G(13, "level") is LevelSmall/Level13/GameObject/level.
	/// </summary>
	static string C(int card, string part) => B + "/" + card + "/Content/" + part;
	static string G(int level, string part) => M + level + "/GameObject/" + part;
	/// <summary>
	/// Strips each item's path prefix, so the checked text starts at the item's own child names.
	/// </summary>
	static string Items() => Play.Do("show " + L + D + "/Grid").Replace(L + D + "/Grid/Achievement/", "").Replace("\r", "");
	static bool Pulse() => Play.Get<TweenScale>(L + "ButtonAchievements").enabled;
	static bool A(string path) => Play.Active(L + path);
	static string Text(string path) => Play.Text(L + path);
	static string Sprite(string path) => Play.Get<UISprite>(L + path).spriteName;
	static bool On(string path) => Play.Get<UIWidget>(L + path).enabled;

	[Fact]
	public void PanelStackOverTheMap()
	{
		Assert.EndsWith("scene 2\n", Map());
		Do("ButtonCoin");
		Assert.True(A("PanelPurchase") && !A("LevelSmall"));
		Do("ButtonBack", "ButtonShop");
		Assert.True(A("PanelShop") && !A("LevelSmall"));
		Do("Escape");
		Assert.True(A("LevelSmall") && !A("PanelShop"));
		// With both top buttons disabled, neither Back nor Escape leaves scene 2. After they are
		// re-enabled, Back loads the menu scene.
		LevelScene.Instance().EnableTopButtons(false, false);
		Do("ButtonBack", "Escape");
		Assert.Equal(2, Application.loadedLevel);
		LevelScene.Instance().EnableTopButtons(true, true);
		Assert.Contains("scene 1", Do("ButtonBack"));
	}

	[Fact]
	public void LevelMapFollowsTheSavedProgress()
	{
		// Save indices are 0-based and map levels 1-based. Index 0 (3 stars, score 40) shows on
		// Level1, and index 1 (2 stars, score 30) shows on Level2.
		Map(KEY_LEVEL_UNLOCK, 12, KEY_LEVEL_STAR + 0, 3, KEY_LEVEL_SCORE + 0, 40,
			KEY_LEVEL_STAR + 1, 2, KEY_LEVEL_SCORE + 1, 30, KEY_LEVEL_STAR + 5, 3, KEY_LEVEL_SCORE + 5, 40);
		Assert.Equal("star1 star1 star2", Sprite(G(1, "star3")) + " " + Sprite(G(2, "star2")) + " " + Sprite(G(2, "star3")));
		Assert.True(Sprite(G(1, "cup")) == "jiangpai" && A(G(1, "cup/Sprite")));
		Assert.True(Sprite(G(2, "cup")) == "jiangpai1" && !A(G(2, "cup/Sprite")));
		// Levels 6, 12 and 13 show neither stars nor a cup, including Level6, whose index 5 has 3
		// stars saved.
		foreach (int n in new[] { 6, 12, 13 })
			Assert.False(A(G(n, "star1")) || A(G(n, "cup")));
		// An unlock value of 12 leaves Level13 as the last open level, and Level14 locked on the
		// guanka5 background.
		Assert.True(On(G(13, "level")) && !On(G(13, "lock")));
		Assert.True(!On(G(14, "level")) && On(G(14, "lock")) && Sprite(G(14, "bg")) == "guanka5");
		Do(M + "14");
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(A("LevelSmall/MapBg3") && !A("LevelSmall/MapBg0"));
		Assert.NotNull(Play.Find(L + M + "13/index"));
	}

	[Fact]
	public void OpenLevelStartsOrOpensTheReadyDialog()
	{
		Map(KEY_LEVEL_UNLOCK, 25);
		// Level6 goes straight to the game scene in Reward mode with levelSmall 5, so levelSmall
		// is the 0-based index of the clicked level.
		Assert.Contains("scene 0\nscene 3", Do(M + "6"));
		Assert.True(gameMode == GameMode.Reward && levelSmall == 5 && Platform.lastEvent == 105);
		BackToMap();
		Do(M + "20", "Escape");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("Level 20 Target: 27", Text("DialogReady/Level") + " " + Text("DialogReady/Target"));
		Do("DialogReady/ButtonClose");
		Assert.False(A("DialogReady"));
		Do(M + "20", "DialogReady/ButtonStart");
		// Starting Level20 from the dialog gives levelSmall 19 and levelBig 1.
		Assert.True(Application.loadedLevel == 3 && gameMode == GameMode.Single && levelSmall == 19);
		Assert.True(levelBig == 1 && SceneManager.Instance().sceneIndex == 1 && Platform.lastEvent == 149);
		BackToMap();
		Do(M + "12", "DialogReady/ButtonStart");
		Assert.Equal(GameMode.Gift, gameMode);
	}

	[Fact]
	public void ReadyDialogIsSkippedOnlyAfterNoneOrTheFirstThreeLevels()
	{
		// With unlock 5, Level4 still loads the game directly after Level3 has been played. Once
		// Level4 has been played, even Level1 opens the ready dialog.
		Map(KEY_LEVEL_UNLOCK, 5);
		Do(M + "3");
		BackToMap();
		Do(M + "4");
		Assert.Equal(3, Application.loadedLevel);
		BackToMap();
		Do(M + "1");
		Assert.True(A("DialogReady"));
	}

	[Fact]
	public void MusicFollowsTheLoadedSceneAndMode()
	{
		Play.Start(KEY_LEVEL_UNLOCK, 10);
		AudioClip menu = MusicManager.GetInstance().audio.clip;
		Play.Do("click Menu/ButtonPlay");
		Assert.True(MusicManager.GetInstance().audio.clip == menu && Song() == "menu True");
		foreach (int level in new[] { 1, 6 })
		{
			Do(M + level);
			Assert.Equal("scene1 True", Music());
			BackToMap();
			Assert.Equal("menu True", Song());
		}
		// Vs mode also plays scene1. Just after the menu scene reloads, ChangeMusic leaves it
		// stopped, and half a second later it plays again.
		GameHelper.GotoGameScene(GameMode.Vs);
		Do("wait 0.5");
		Assert.Equal("scene1 True", Music());
		Application.LoadLevel(0);
		Do("wait 0.05");
		Assert.Equal("scene1 False", Music());
		Do("wait 0.5");
		Assert.Equal("scene1 True", Music());
		SetMusicOn(false);
		Assert.Equal("scene1 False", Music());
	}

	[Fact]
	public void SceneCarouselShowsProgressAndSteps()
	{
		// Ten saved 3-star levels give 30 of 75 stars on card 0. KEY_SCENE_UNLOCKED + 2 opens card
		// 2, while card 3 stays locked.
		Map(KEY_LEVEL_UNLOCK, 35, KEY_LEVEL_SCORE + 0, 40, KEY_LEVEL_SCORE + 1, 30, KEY_SCENE_UNLOCKED + 2, 1);
		for (int i = 0; i < 10; i++)
			PlayerPrefs.SetInt(KEY_LEVEL_STAR + i, 3); // as the game saves them
		LevelBigManager bm = Carousel();
		Assert.Equal("1. Meadow 30/75 1/25", Text(C(0, "levelName/Label")) + " " + Text(C(0, "stars/Label")) + " " + Text(C(0, "stars/medalCount")));
		Assert.True(On(C(0, "pass")) && !On(C(0, "levelCountText")));
		Assert.Equal("5/30", Text(C(1, "levelCountText")));
		Assert.True(!On(C(1, "lock")) && !On(C(2, "lock")) && On(C(3, "lock")));
		Assert.Equal("50 OF PREVIOUSE SCENE TO UNLOCK", Text(C(3, "stars/Label")));
		Assert.Equal(GameHelper.GetFestivalType() != Festivals.Christmas, On(C(4, "lock")));
		// The left arrow is hidden on the first card. Three more right steps from Dot2 reach Dot5,
		// where the right arrow hides.
		Assert.False(A("LevelBig2/ButtonLeft"));
		Do("LevelBig2/ButtonRight");
		Assert.Equal("dot_light", Sprite("LevelBig2/Dot2"));
		Do("LevelBig2/ButtonRight", "LevelBig2/ButtonRight", "LevelBig2/ButtonRight");
		Assert.True(Sprite("LevelBig2/Dot5") == "dot_light" && !A("LevelBig2/ButtonRight"));
		bm.OnButtonClick(1); // the arrows' handler (they hide at the ends) wraps
		Assert.Equal("0", bm.centeronchild.mCenteredObject.name);
		// From card 0, button 0 wraps to the last card, lighting Dot5 and darkening Dot1.
		bm.OnButtonClick(0);
		Assert.True(Sprite("LevelBig2/Dot5") == "dot_light" && Sprite("LevelBig2/Dot1") == "dot_black");
		Do(B + "/1/Content", M + "1"); // its map, where the ready dialog opens now that levelBig > 0
		Assert.True(!A(B) && A("DialogReady") && levelBig == 1);
	}

	[Fact]
	public void LockedSceneWarningBuysOrSendsToPurchase()
	{
		Map(KEY_COINS, 2500);
		Carousel();
		Do(B + "/1/Content");
		Assert.Contains("1000 Gold", Text(T));
		Do(W + "BtClose");
		Assert.True(!A("DialogWarning") && A("LevelSmall"));
		Carousel();
		Do(B + "/3/Content", W + "BtOK");
		Assert.True(A("PanelPurchase") && !A("DialogWarning") && GetUserCoins() == 2500);
		Do("Escape");
		Carousel();
		Do(B + "/1/Content", W + "BtOK");
		// OK on card 1's warning charges 1000 (2500 becomes 1500). GetLevelBigLockStatus reads
		// true for the bought scene.
		Assert.True(GetUserCoins() == 1500 && GetLevelBigLockStatus(1) && !GetLevelBigLockStatus(3));
	}

	[Fact]
	public void WarningsShowTheirTextAndActOnOk()
	{
		Map();
		LevelScene.Instance().WarnDistance();
		Assert.Contains("bow's range", Text(T));
		Do(W + "BtOK");
		Assert.True(A("PanelShop") && !A("DialogWarning"));
		// Each way of closing the Christmas warning runs on a fresh start, and each stores
		// KEY_NOTICE_CHRISTMAS as 1.
		foreach (string close in new[] { W + "BtOK", W + "BtClose", "Escape" })
		{
			Map();
			LevelScene.Instance().WarnChristmasLevel();
			Assert.Contains("Christmas Eve", Text(T));
			Do(close);
			Assert.True(!A("DialogWarning") && PlayerPrefs.GetInt(KEY_NOTICE_CHRISTMAS, 0) == 1);
		}
	}

	[Fact]
	public void TopButtonsOpenDailyBonusAndAchievements()
	{
		Map(KEY_SCENE_PLAY + 0, 12);
		Do("ButtonShop", "ButtonAchievements");
		Assert.True(!A("PanelShop") && A(D));
		Do(D + "/ButtonClose", "wait 0.1");
		Assert.True(A("PanelShop") && Pulse());
		Do("ButtonDailyBonus");
		Assert.True(Application.loadedLevel == 1 && Play.Active("Menu/DailyBonus"));
	}

	[Fact]
	public void AchievementsListOneTaskAGroupAndCollect()
	{
		Map(KEY_SCENE_PLAY + 0, 12, KEY_COINS, 1000);
		// Twelve Meadow plays meet the first 10-play task, so the red point shows and that task's
		// button is Normal.
		Assert.True(A("ButtonAchievements/RedPoint"));
		Do("ButtonAchievements");
		Assert.Contains("Meadow 10 times\"\ncoin label=\"12/10\"\nSprite button=Normal\n", Items());
		Assert.Contains("Desert 10 times\"\ncoin label=\"0/10\"\nSprite button=Disabled\n", Items());
		// Collecting pays 50 (1000 becomes 1050) and saves "101" under KEY_ACHIEVEMENTS. The group
		// then shows its 50-play task, Disabled at 12/50.
		Do(D + "/Grid/Achievement/Sprite");
		Assert.True(GetUserCoins() == 1050 && ItemManager.Instance().IsTaskAwardCollected(101) && PlayerPrefs.GetString(ItemManager.KEY_ACHIEVEMENTS) == "101");
		Assert.Contains("Meadow 50 times\"\ncoin label=\"12/50\"\nSprite button=Disabled\n", Items());
		Do(D + "/ButtonClose", "wait 0.1");
		Assert.False(A("ButtonAchievements/RedPoint") || Pulse());
		Do("ButtonBack");
		Play.Do("click Menu/ButtonAchievement");
		Assert.Contains("Play Meadow 50 times", Play.Do("show Menu/DialogAchievements/Grid"));
	}
}
