/*
 * Drives the menu scene through Play. Each test boots a save, often through Start with the taken
 * pairs so no daily bonus opens by itself. It then clicks, presses keys or waits, and checks
 * active objects, label and sprite text, audio sources and saved values. Play.Start sets pairs in
 * order, so a key repeated in more overrides the taken one. Sale turns an hour offset from now
 * into the tick string the sale end is saved as.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Main menu jobs, through the menu scene as the example builds it.</summary>
public class MenuTests
{
	static readonly int today = GameVar.Today();
	// a returning player whose bonus is taken today: nothing opens by itself
	static readonly object[] taken = { GameVar.KEY_FIRST_RUN, 1, GameVar.KEY_BONUS_DATE, today };

	static string Start(params object[] more)
	{
		object[] all = new object[taken.Length + more.Length];
		taken.CopyTo(all, 0);
		more.CopyTo(all, taken.Length);
		return Play.Start(all);
	}

	static string Sale(double hours)
	{
		return DateTime.Now.AddHours(hours).Ticks.ToString();
	}

	[Fact]
	public void StartShowsTheSavedPlayerMusicLightmapAndCharacter()
	{
		// Cleared first, so the lightmap read below can only come from this start.
		LightmapSettings.lightmaps = null;
		Start(GameVar.KEY_COINS, 1234, ItemManager.KEY_NAME, "Robin", ItemManager.KEY_LEVEL, 7, ItemManager.KEY_EXP, 350,
			ItemManager.KEY_ICON, 3, GameVar.KEY_LEVEL_UNLOCK, 30, GameVar.KEY_CHARACTER, 1);
		string menu = Play.Do("show Menu");
		Assert.Contains("Menu/People/Head sprite=head3", menu);
		Assert.Contains("Menu/People/Level label=\"Lv.7\"", menu);
		Assert.Contains("Menu/People/Name label=\"Robin\"", menu);
		Assert.Contains("Menu/ButtonCoin/Label label=\"1234\"", menu);
		// Unlock 30 gives "30 / 150" and a slider of 30 / 150 = 0.20.
		Assert.Contains("Menu/LevelProgress slider=0.20", menu);
		Assert.Contains("Menu/LevelProgress/Value label=\"30 / 150\"", menu);
		Assert.Equal(0.5f, Play.Get<UISprite>("Menu/People/Progress").fillAmount);
		Assert.True(Play.Active("Menu/ButtonAchievement/RedPoint"));
		AudioSource music = Play.Get<AudioSource>("MusicManager");
		Assert.True(music.isPlaying);
		Assert.Equal("menu", music.clip.name);
		Assert.Equal("LightmapFar-0", LightmapSettings.lightmaps[0].lightmapFar.name);
		Assert.False(Play.Active("Characters/Character0"));
		Animation anim = Play.Get<Animation>("Characters/Character1");
		// The chosen character plays shejianposs first and has moved on to huxi 1.5 s later.
		Assert.Equal("shejianposs", anim.playingClip);
		Play.Do("wait 1.5");
		Assert.Equal("huxi", anim.playingClip);
	}

	[Fact]
	public void RedPointShowsOnlyWhileARewardIsReady()
	{
		Start();
		Assert.False(Play.Active("Menu/ButtonAchievement/RedPoint"));
		Start(GameVar.KEY_SCENE_PLAY + 0, 10);
		Assert.True(Play.Active("Menu/ButtonAchievement/RedPoint"));
		Play.Do("click Menu/ButtonAchievement", "click Menu/DialogAchievements/Grid/Achievement/Sprite", "click Menu/DialogAchievements/ButtonClose");
		Assert.False(Play.Active("Menu/ButtonAchievement/RedPoint"));
	}

	[Fact]
	public void ButtonsWaitForTheFeatureViewThenPlayVsAndHelpLoadTheirScenes()
	{
		Start();
		GameHelper.isFeatureViewShowed = Platform.featureViewShown = false;
		// With the feature view not yet shown, the first Play click loads nothing and shows it.
		// The second click loads scene 2.
		Assert.Equal("", Play.Do("click Menu/ButtonPlay"));
		Assert.True(Platform.featureViewShown);
		Assert.Equal("scene 2\n", Play.Do("click Menu/ButtonPlay").Replace("\r", ""));
		Assert.True(Play.Active("LevelScene/LevelSmall"));
		Start();
		Play.Do("click Menu/ButtonVS");
		Assert.True(Play.Active("LevelScene/PanelVSOnline/StageSelect"));
		Start();
		// Help goes through scene 0 to the game scene and starts the tutorial as level 0 of scene
		// 0 in Single mode.
		Assert.Equal("scene 0\nscene 3\n", Play.Do("click Menu/ButtonHelp").Replace("\r", ""));
		Assert.Equal(GameMode.Single, GameVar.gameMode);
		Assert.True(GameVar.levelBig == 0 && GameVar.levelSmall == 0);
		Assert.True(GameHelper.isTutorialFromHelpButton && !GameHelper.isTutorialShowed);
	}

	[Fact]
	public void MusicAndSoundButtonsToggleTheirSettingSpriteAndMusic()
	{
		Start(GameVar.KEY_SOUND, 0);
		AudioSource click = Play.Get<AudioSource>("SoundManager"), music = Play.Get<AudioSource>("MusicManager");
		Assert.Contains("sprite=music2", Play.Do("show Menu/ButtonMusic"));
		// Starting with sound off, clicking ButtonMusic turns the sound setting on while the click
		// source stays silent. ButtonSound then stops the music, and its click plays.
		Assert.Contains("sprite=music1", Play.Do("click Menu/ButtonMusic", "show Menu/ButtonMusic"));
		Assert.True(GameVar.GetSoundOn());
		Assert.False(click.isPlaying);
		Assert.Contains("sprite=sound2", Play.Do("click Menu/ButtonSound", "show Menu/ButtonSound"));
		Assert.True(click.isPlaying);
		Assert.False(GameVar.GetMusicOn() || music.isPlaying);
		Assert.Contains("sprite=sound1", Play.Do("click Menu/ButtonSound", "show Menu/ButtonSound"));
		Assert.True(GameVar.GetMusicOn() && music.isPlaying);
	}

	[Fact]
	public void DailyBonusOpensAfterASecondGivesOnceBlocksButtonsAndEscapeCloses()
	{
		Play.Start(GameVar.KEY_FIRST_RUN, 1, GameVar.KEY_COINS, 100, GameVar.KEY_BONUS_DATE, today - 1, GameVar.KEY_BONUS_DAY, 2);
		// The bonus opens between 0.9 and 1.1 s after start. With day 2 and yesterday's date
		// saved, Day4 is lit and coins go from 100 to 300.
		Play.Do("wait 0.9");
		Assert.False(Play.Active("Menu/DailyBonus"));
		Play.Do("wait 0.2");
		Assert.True(Play.Active("Menu/DailyBonus/Day4") && Play.Get<UISprite>("Menu/DailyBonus/Day4").spriteName == "day_on");
		Assert.Equal(300, GameVar.GetUserCoins());
		// While the bonus is open, menu buttons print nothing and change no setting.
		Assert.Equal("", Play.Do("click Menu/ButtonPlay", "click Menu/ButtonMusic"));
		Assert.Equal("300", Play.Text("Menu/ButtonCoin/Label"));
		Assert.True(GameVar.GetSoundOn());
		Play.Do("key Escape");
		Assert.False(Play.Active("Menu/DailyBonus"));
		// Reopening by button pays nothing more.
		Play.Do("click Menu/ButtonDailyBonus");
		Assert.True(Play.Active("Menu/DailyBonus"));
		Assert.Equal(300, GameVar.GetUserCoins());
	}

	[Fact]
	public void DailyBonusDayRules()
	{
		// a missed day starts the run again
		Play.Start(GameVar.KEY_FIRST_RUN, 1, GameVar.KEY_COINS, 0, GameVar.KEY_BONUS_DATE, today - 2, GameVar.KEY_BONUS_DAY, 4);
		// Two days since the last bonus restarts the run, paying the first day's coins and leaving
		// Day2 off.
		Play.Do("wait 1.1");
		Assert.Equal(DailyBonusManager.COINS[0], GameVar.GetUserCoins());
		Assert.Equal("day_off", Play.Get<UISprite>("Menu/DailyBonus/Day2").spriteName);
		// reopened by the button after midnight, the stored day is shown and not paid again
		Start(GameVar.KEY_COINS, 0, GameVar.KEY_BONUS_DAY, 3);
		Play.Do("wait 1.1");
		// The date is moved to yesterday only after start, so the button shows the stored day 3
		// without paying.
		PlayerPrefs.SetInt(GameVar.KEY_BONUS_DATE, today - 1);
		Play.Do("click Menu/ButtonDailyBonus");
		Assert.True(Play.Active("Menu/DailyBonus"));
		Assert.True(GameVar.GetUserCoins() == 0 && GameVar.GetBonusCount() == 3);
		// the first run waits for the second entry to the menu
		Play.Start(GameVar.KEY_COINS, 0);
		Play.Do("wait 2");
		Assert.False(Play.Active("Menu/DailyBonus"));
		// A first run opens no bonus until the menu is entered a second time, here by going to the
		// level scene and back.
		Play.Do("click Menu/ButtonPlay", "click LevelScene/ButtonBack", "wait 1.1");
		Assert.True(Play.Active("Menu/DailyBonus"));
		Assert.Equal(DailyBonusManager.COINS[0], GameVar.GetUserCoins());
	}

	[Fact]
	public void PanelsOpenAndClose()
	{
		Start(GameVar.KEY_SALE_END, Sale(2));
		// Two hours ahead shows as 01:59:.. because a little time passes between saving the end
		// and drawing it.
		Assert.StartsWith("01:59:", Play.Text("Menu/ButtonOnSale/Time"));
		Play.Do("click Menu/ButtonOnSale");
		Assert.Contains("01:59:", Play.Text("Menu/OnSale/Price"));
		Play.Do("key Escape", "click Menu/ButtonShop");
		Assert.True(Play.Active("Menu/Shop3d") && Play.Active("Menu/PanelShop"));
		Play.Do("click Menu/PanelShop/ButtonClose", "click Menu/ButtonSetting");
		Assert.False(Play.Active("Menu/Shop3d") || Play.Active("Menu/PanelShop"));
		Assert.True(Play.Active("Menu/PanelSetting"));
		Play.Do("click Menu/PanelSetting/ButtonClose", "click Menu/ButtonCoin");
		Assert.False(Play.Active("Menu/PanelSetting"));
		Assert.True(Play.Active("Menu/PanelPurchase"));
		Play.Do("key Escape", "click Menu/ButtonAchievement");
		Assert.Equal(13, Play.Find("Menu/DialogAchievements/Grid").transform.childCount);
	}

	[Fact]
	public void SaleButtonHidesOnceOverBoughtOrOwned()
	{
		// The sale button hides when the sale has ended, when the sale was bought, or when its bow
		// is already owned.
		Start(GameVar.KEY_SALE_END, Sale(-1));
		Assert.False(Play.Active("Menu/ButtonOnSale"));
		Start(GameVar.KEY_SALE_END, Sale(2), GameVar.KEY_ONSALE_BUY, 1);
		Assert.False(Play.Active("Menu/ButtonOnSale"));
		Start(GameVar.KEY_SALE_END, Sale(2), GameVar.KEY_BOW_BOUGHT + GameVar.ON_SALE_BOW, 1);
		Assert.False(Play.Active("Menu/ButtonOnSale"));
		Start(GameVar.KEY_SALE_END, Sale(2));
		Assert.True(Play.Active("Menu/ButtonOnSale"));
		// Moving the saved end into the past hides the button within 0.1 s, without a restart.
		PlayerPrefs.SetString(GameVar.KEY_SALE_END, Sale(-1));
		Play.Do("wait 0.1");
		Assert.False(Play.Active("Menu/ButtonOnSale"));
	}

	[Fact]
	public void BackKeyClosesOnePanelAPressThenExits()
	{
		// The first-run flag and yesterday's bonus date make the daily bonus open during the 1.1 s
		// wait, over the sale and purchase panels opened by the clicks.
		Play.Start(GameVar.KEY_FIRST_RUN, 1, GameVar.KEY_BONUS_DATE, today - 1, GameVar.KEY_SALE_END, Sale(2));
		Play.Do("click Menu/ButtonOnSale", "click Menu/ButtonCoin", "wait 1.1");
		MenuScene menu = Play.Get<MenuScene>("Menu");
		menu.is_showing_connecting = true;
		menu.ShowDialog(1);
		Play.Find("Menu/DialogExit").SetActive(true);
		// This is the expected closing order, one panel per press, alternating Escape and
		// Backspace. It is not the reverse of the opening order.
		string[] order = { "Menu/PanelPurchase", "Menu/OnSale", "Menu/DailyBonus", "Menu/DialogWarning", "Menu/DialogExit" };
		for (int i = 0; i < order.Length; i++)
		{
			Assert.True(Play.Active(order[i]));
			Play.Do(i % 2 == 0 ? "key Escape" : "key Backspace");
			Assert.False(Play.Active(order[i]));
			if (i + 1 < order.Length)
				Assert.True(Play.Active(order[i + 1]));
		}
		// With nothing left open, Escape quits.
		Assert.Equal("quit\n", Play.Do("key Escape").Replace("\r", ""));
	}

	[Fact]
	public void ConnectingDialogWaitsForTheFlagThenOpensVsOnline()
	{
		Start();
		MenuScene menu = Play.Get<MenuScene>("Menu");
		menu.is_showing_connecting = true;
		// ShowDialog(1) with the connecting flag set shows the waiting message. Clearing the flag
		// loads scene 2 within 0.1 s and opens the VS select.
		menu.ShowDialog(1);
		Play.Do("wait 1");
		Assert.True(Play.Active("Menu/DialogWarning"));
		Assert.Equal("connecting to the server, please wait...", Play.Text("Menu/DialogWarning/panel/bar/TextScore"));
		menu.is_showing_connecting = false;
		Assert.Contains("scene 2", Play.Do("wait 0.1"));
		Assert.True(Play.Active("LevelScene/PanelVSOnline/StageSelect"));
	}
}
