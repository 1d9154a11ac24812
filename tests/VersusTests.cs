/*
 * Drives the VS-online arena select and matching in the level scene. Each test boots a save,
 * clicks ButtonVS on the menu, then clicks, waits or presses keys and checks labels, positions,
 * alpha, saved keys and GameVar state. Until advances time in 0.03 s waits while a condition is
 * false, so animations can be awaited without fixed delays. Centre reads which head the wheel
 * stopped on.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The VS-online arena select and matching, driven through the example's level scene.</summary>
public class VersusTests
{
	const string Sel = "LevelScene/PanelVSOnline/StageSelect/", Mat = "LevelScene/PanelVSOnline/StageMatching/";

	/// <summary>Runs frames until done (at most 60 s of game time); returns what they printed.</summary>
	static string Until(Func<bool> done)
	{
		string printed = "";
		// Stops as soon as done() holds, or after 1800 waits of 0.03 s. The condition is checked
		// before each wait, so an already-met condition runs no frames.
		for (int i = 0; i < 1800 && !done(); i++)
			printed += Play.Do("wait 0.03");
		return printed;
	}

	/// <summary>The head on the wheel card that sits at the centre, if any.</summary>
	static string Centre(Wheel wheel)
	{
		foreach (Transform card in wheel.transform)
			if (card.gameObject.activeSelf && Math.Abs(card.localPosition.x) < 1)
				return card.Find("head").GetComponent<UISprite>().spriteName;
		return null;
	}

	[Fact]
	public void ArenaSelectShowsTheSavedArenaAndWrapsWithSlideAndTitleFade()
	{
		Play.Start(GameVar.KEY_VS_SCENE, 2);
		Play.Do("click Menu/ButtonVS");
		UILabel title = Play.Get<UILabel>(Sel + "Title");
		// Saved arena index 2 selects the third stage, titled PREMIUM.
		Assert.Equal("PREMIUM", title.text);
		Assert.True(Play.Active(Sel + "Stage3") && !Play.Active(Sel + "Stage1"));
		for (int i = 1; i <= 4; i++)
		{
			Assert.Equal("" + ItemManager.Instance().GetMap(i).EntryFee, Play.Text(Sel + "Stage" + i + "/Bottom/cost/text1"));
			Assert.Equal("" + ItemManager.Instance().GetMap(i).Reward, Play.Text(Sel + "Stage" + i + "/Bottom/reward2/text2"));
		}
		// 0.2 s after Right, the old title is mid-fade while Stage4 slides in from the right and
		// Stage3 moves off to the left.
		Play.Do("click " + Sel + "ButtonRight", "wait 0.2");
		Assert.Equal("PREMIUM", title.text);
		Assert.InRange(title.alpha, 0.1f, 0.9f);
		Assert.InRange(Play.Find(Sel + "Stage4").transform.localPosition.x, 1f, GameHelper.nguiWidth - 1f);
		Assert.True(Play.Find(Sel + "Stage3").transform.localPosition.x < -1f);
		// After 0.9 s in all, the slide is done: MASTER at full alpha, Stage4 resting at (0, 21,
		// 0), and index 3 saved.
		Play.Do("wait 0.7");
		Assert.Equal("MASTER", title.text);
		Assert.Equal(1f, title.alpha);
		Assert.Equal(new Vector3(0, 21, 0), Play.Find(Sel + "Stage4").transform.localPosition);
		Assert.False(Play.Active(Sel + "Stage3"));
		Assert.Equal(3, PlayerPrefs.GetInt(GameVar.KEY_VS_SCENE));
		// Right from the last arena wraps to PRIMARY (index 0), and Left wraps back to MASTER.
		Play.Do("click " + Sel + "ButtonRight", "wait 1");
		Assert.Equal("PRIMARY", title.text);
		Assert.Equal(0, PlayerPrefs.GetInt(GameVar.KEY_VS_SCENE));
		Play.Do("click " + Sel + "ButtonLeft", "wait 1");
		Assert.Equal("MASTER", title.text);
		Assert.Equal(3, PlayerPrefs.GetInt(GameVar.KEY_VS_SCENE));
	}

	[Fact]
	public void PlayWithTheFeeAndRangeJustMetAsksTheServerAndShowsMatching()
	{
		// The map is read from a started game. The second start saves exactly its entry fee and
		// equips the bow whose range equals the map's.
		Play.Start();
		CCMap map = ItemManager.Instance().GetMap(3);
		Play.Start(GameVar.KEY_VS_SCENE, 2, GameVar.KEY_COINS, map.EntryFee, GameVar.KEY_BOW_EQUIP, Array.IndexOf(Var.bowDistance, map.Distance));
		Play.Do("click Menu/ButtonVS", "click " + Sel + "ButtonPlay");
		Assert.Equal(3, GameVar.contestType);
		Assert.True(Play.Active(Mat + "Wheel") && !Play.Active(Sel + "ButtonPlay"));
		Until(() => GameVar.GetMatchResponse() != null);
		Assert.Equal(3, GameVar.GetMatchResponse().contestType);
	}

	[Fact]
	public void PlayChecksCoinsBeforeTheBowRange()
	{
		Play.Start();
		int fee = ItemManager.Instance().GetMap(3).EntryFee;
		// One coin short opens the purchase panel before any range check. With the fee exactly
		// met, the default bow gets the range warning and no contest starts.
		Play.Start(GameVar.KEY_VS_SCENE, 2, GameVar.KEY_COINS, fee - 1);
		Play.Do("click Menu/ButtonVS", "click " + Sel + "ButtonPlay");
		Assert.True(Play.Active("LevelScene/PanelPurchase"));
		Assert.False(Play.Active("LevelScene/DialogWarning") || Play.Active(Mat + "Wheel"));
		Play.Start(GameVar.KEY_VS_SCENE, 2, GameVar.KEY_COINS, fee);
		Play.Do("click Menu/ButtonVS", "click " + Sel + "ButtonPlay");
		Assert.Contains("range is too low", Play.Text("LevelScene/DialogWarning/panel/bar/TextScore"));
		Assert.False(Play.Active(Mat + "Wheel"));
		Assert.NotEqual(3, GameVar.contestType);
	}

	[Fact]
	public void MatchingRollsToTheOpponentThenLoadsTheVsGame()
	{
		Play.Start(GameVar.KEY_VS_SCENE, 1, GameVar.KEY_COINS, 3000);
		Play.Do("click Menu/ButtonVS", "click " + Sel + "ButtonPlay", "wait 0.5");
		Wheel wheel = Play.Get<Wheel>(Mat + "Wheel");
		UIButton back = Play.Get<UIButton>("LevelScene/ButtonBack");
		Assert.True(back.isEnabled);
		float x = wheel.transform.GetChild(0).localPosition.x;
		// The wheel's first card moves between the samples at 0.5 s and 1.1 s, and the countdown
		// shows 00:01.
		Play.Do("wait 0.6");
		Assert.NotEqual(x, wheel.transform.GetChild(0).localPosition.x);
		Assert.Equal("00:01", Play.Text(Mat + "CountingDown/Time"));
		// Partway through the roll Back becomes disabled, and Shop is disabled with it.
		Until(() => !back.isEnabled);
		Assert.False(Play.Get<UIButton>("LevelScene/ButtonShop").isEnabled);
		Until(() => wheel.GetState() == Wheel.STATE_DONE);
		ItemPlayer oppo = ItemManager.Instance().GetPlayer(1);
		// The wheel stops with the head of ItemManager's player 1 at the centre.
		Assert.Equal("head" + oppo.icon, Centre(wheel));
		Play.Do("wait 0.1");
		Assert.InRange(Play.Get<UIWidget>(Mat + "PlayerOppo").alpha, 0.01f, 0.99f);
		Assert.Equal("head" + oppo.icon, Play.Get<UISprite>(Mat + "PlayerOppo/playerHead/head").spriteName);
		Assert.Equal(oppo.name, Play.Text(Mat + "PlayerOppo/playerName"));
		Assert.Equal("Lv." + oppo.level, Play.Text(Mat + "PlayerOppo/playerLevel"));
		// The stake label reads *500, the same EntryFee checked once the game scene loads.
		Assert.Equal("*500", Play.Text(Mat + "PlayerOppo/playerCoin"));
		Play.Do("wait 0.5");
		Transform coin = Play.Find(Mat + "Reward/CoinA").transform;
		float start = coin.position.x;
		UIWidget light = Play.Get<UIWidget>(Mat + "Reward/light");
		Until(() => light.gameObject.activeInHierarchy);
		Assert.InRange(start, -299f, coin.position.x - 1f);
		// The light fades below half, returns to full and fades below half again, all before the
		// game scene loads.
		Until(() => light.alpha < 0.5f);
		Until(() => light.alpha == 1f);
		Until(() => light.alpha < 0.5f);
		Assert.Equal(2, Application.loadedLevel);
		string printed = Until(() => Application.loadedLevel == 3);
		Assert.Equal("scene 0\nscene 3\n", printed.Replace("\r", ""));
		Assert.Equal(GameMode.VsOnline, GameVar.gameMode);
		Assert.Equal(500, GameVar.EntryFee);
		Assert.Equal(900, GameVar.RewardCoin);
	}

	[Fact]
	public void WithNoAnswerIn58SecondsTheToastShowsAndTheSelectComesBack()
	{
		Play.Start(GameVar.KEY_COINS, 3000);
		MatchServer.silent = true;
		Play.Do("click Menu/ButtonVS", "click " + Sel + "ButtonPlay");
		// With the server silent, toast 104 comes between 57.9 and 58.1 s. The select then returns
		// with the shop button re-enabled.
		Assert.DoesNotContain("toast", Play.Do("wait 57.9"));
		Assert.True(Play.Active(Mat + "Wheel"));
		Assert.Contains("toast: 104", Play.Do("wait 0.2"));
		Assert.True(Play.Active(Sel + "ButtonPlay") && !Play.Active(Mat + "Wheel"));
		Assert.True(Play.Get<UIButton>("LevelScene/ButtonShop").isEnabled);
	}

	[Fact]
	public void AnAnswerArrivingAfterTheLevelSceneIsGoneIsDropped()
	{
		Play.Start(GameVar.KEY_COINS, 3000);
		// Two Escapes leave matching and then the level scene, back to the menu. The answer still
		// arrives within 3.5 s but loads nothing.
		Play.Do("click Menu/ButtonVS", "click " + Sel + "ButtonPlay", "key Escape", "key Escape");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("", Play.Do("wait 3.5"));
		Assert.NotNull(GameVar.GetMatchResponse());
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void HeadButtonOpensTheProfileWhoseAchievementsButtonSwitchesDialogs()
	{
		Play.Start(ItemManager.KEY_NAME, "Robin", ItemManager.KEY_ICON, 3, ItemManager.KEY_LEVEL, 7, ItemManager.KEY_WINS, 12, ItemManager.KEY_WIN_STREAK, 4);
		string shown = Play.Do("click Menu/ButtonVS", "click " + Sel + "ButtonHead", "show LevelScene/DialogProfile");
		Assert.Contains("DialogProfile/Head sprite=head3", shown);
		Assert.Contains("DialogProfile/Name label=\"Robin\"", shown);
		Assert.Contains("DialogProfile/Level label=\"Lv.7\"", shown);
		Assert.Contains("DialogProfile/Wins label=\"12\"", shown);
		Assert.Contains("DialogProfile/Streak label=\"4\"", shown);
		Play.Do("click LevelScene/DialogProfile/ButtonAchievements");
		Assert.False(Play.Active("LevelScene/DialogProfile"));
		Assert.True(Play.Active("LevelScene/DialogAchievements"));
	}

	[Fact]
	public void BackClosesTheProfileThenAchievementsThenLeavesMatchingThenTheSelect()
	{
		Play.Start(GameVar.KEY_COINS, 3000);
		MatchServer.silent = true;
		// Escape closes the profile first, leaving achievements open. Back then closes them and
		// returns to the select.
		Play.Do("click Menu/ButtonVS", "click " + Sel + "ButtonHead", "click " + Sel + "ButtonAchievements", "key Escape");
		Assert.False(Play.Active("LevelScene/DialogProfile"));
		Assert.True(Play.Active("LevelScene/DialogAchievements"));
		Play.Do("click LevelScene/ButtonBack");
		Assert.False(Play.Active("LevelScene/DialogAchievements"));
		Assert.True(Play.Active(Sel + "ButtonPlay"));
		// Escape and Back each leave matching for the select, and a further Escape loads the menu
		// scene.
		Play.Do("click " + Sel + "ButtonPlay", "key Escape");
		Assert.True(Play.Active(Sel + "ButtonPlay") && !Play.Active(Mat + "Wheel"));
		Play.Do("click " + Sel + "ButtonPlay", "click LevelScene/ButtonBack");
		Assert.True(Play.Active(Sel + "ButtonPlay") && !Play.Active(Mat + "Wheel"));
		Assert.Contains("scene 1", Play.Do("key Escape"));
	}
}
