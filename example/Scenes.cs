// The example start's scene builders: what Unity reads from the game's scene files. Each builder creates the
// objects the scripts look up (by their Find paths and public fields), with the components they get, and sets
// those fields, as a scene file would. It does the engine's part of starting the game and no more.
using System;
using UnityEngine;

/// <summary>
/// Builds scenes 0 (loading), 1 (main menu), 2 (level select) and 3 (the game, not in this code: empty).
/// </summary>
public static class Scenes
{
	/// <summary>Registers the four builders with the engine.</summary>
	public static void Register()
	{
		// These numbers are the ones Engine loads: Program boots scene 0, LoadingScene goes on to
		// GameHelper.NEXTSCENE, and GotoGameScene sets that to 3 before reloading 0.
		Engine.SetScene(0, Loading);
		Engine.SetScene(1, Menu);
		Engine.SetScene(2, Levels);
		Engine.SetScene(3, delegate { });
	}

	/// <summary>
	/// Component types in comps are attached by the constructor. With a null parent the object
	/// stays a root, which Show's root listing prints on its own line.
	/// </summary>
	static GameObject Go(string name, GameObject parent, params Type[] comps)
	{
		GameObject go = new GameObject(name, comps);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// comps go on first and T last, and T is returned rather than the object, so callers can set
	/// its public fields in the same expression.
	/// </summary>
	static T Add<T>(string name, GameObject parent, params Type[] comps) where T : Component
	{
		return Go(name, parent, comps).AddComponent<T>();
	}

	/// <summary>
	/// Returns its argument so a builder can create, hide and store an object in one expression.
	/// The object is only deactivated, so whatever holds it can show it again with SetActive.
	/// </summary>
	static GameObject Hide(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Deactivates the component's whole object, not just the component, and keeps the component's
	/// type for the caller's assignment.
	/// </summary>
	static T Hide<T>(T c) where T : Component
	{
		c.gameObject.SetActive(false);
		return c;
	}

	static UILabel Label(string name, GameObject parent)
	{
		return Add<UILabel>(name, parent);
	}

	static UISprite Sprite(string name, GameObject parent)
	{
		// The sprite name starts as the object's name, so Show prints e.g. sprite=RedPoint until a
		// script sets another name.
		UISprite s = Add<UISprite>(name, parent);
		s.spriteName = name;
		return s;
	}

	static UIButton Btn(string name, GameObject parent)
	{
		// Every button object also carries a UISprite, added by the constructor before the
		// UIButton.
		return Add<UIButton>(name, parent, typeof(UISprite));
	}

	static GameObject Button(string name, GameObject parent)
	{
		// For fields typed GameObject: it is the same object Btn makes, but Btn returns its
		// UIButton.
		return Btn(name, parent).gameObject;
	}

	static TweenScale Pulse(Component c)
	{
		// A ping-pong scale tween toward 1.2 on x and y. It is left disabled, so nothing pulses
		// until a script enables it. Its other settings keep the tween's defaults.
		TweenScale t = c.gameObject.AddComponent<TweenScale>();
		t.style = UITweener.Style.PingPong;
		t.to = new Vector3(1.2f, 1.2f, 1f);
		t.enabled = false;
		return t;
	}

	static void Loading()
	{
		// Scene 0 holds only these two roots. Boot's Settle stops after 300 frames if
		// Application.loadedLevel is still 0.
		Go("Loading", null, typeof(LoadingScene));
		Go("MusicManager", null, typeof(AudioSource), typeof(MusicManager));
	}

	/// <summary>The edition's settings; built first, so its Awake runs before the scripts that read it.</summary>
	static void Version()
	{
		VersionManage v = Add<VersionManage>("VersionManage", null);
		v.Winter = true;
		// Each array has five entries, one per scene index 0..4. This is the same count as the
		// MapBg backgrounds and dots that Levels builds.
		v.SceneName = new string[] { "Meadow", "Desert", "Forest", "Snowfield", "Christmas Eve" };
		v.taskAtlasname = new string[] { "task_scene1", "task_scene2", "task_scene3", "task_scene4", "task_scene5" };
		v.SceneBigPicture = new Texture2D[5];
		v.ScenepvpPicture = new Texture2D[5];
		for (int i = 0; i < 5; i++)
		{
			// Names use the index written 1-based: i = 0 loads changjing1 and changjingVS1. The
			// as-cast leaves a null slot when a resource is missing or is not a Texture2D.
			v.SceneBigPicture[i] = Resources.Load("changjing" + (i + 1)) as Texture2D;
			v.ScenepvpPicture[i] = Resources.Load("changjingVS" + (i + 1)) as Texture2D;
		}
	}

	static SoundManager Sound()
	{
		return Add<SoundManager>("SoundManager", null, typeof(AudioSource));
	}

	/// <summary>The warning dialog both menus use: panel/bar/TextScore, panel/bar/Label, panel/BtOK, panel/BtClose.</summary>
	static GameObject Warning(GameObject parent)
	{
		// Only the outer DialogWarning is deactivated, while its panel and children stay active,
		// so showing that one root reveals the whole dialog. Levels looks up panel/bar/TextScore
		// by this exact path, so renaming a child here breaks that lookup.
		GameObject d = Hide(Go("DialogWarning", parent)), p = Go("panel", d), bar = Go("bar", p);
		Label("TextScore", bar);
		Label("Label", bar);
		Button("BtOK", p);
		Button("BtClose", p);
		return d;
	}

	static void People(GameObject parent, out UISprite head, out UILabel level, out UISprite progress, out UILabel name)
	{
		// The out parameters let Menu and Levels write the four widgets straight into their own
		// fields, giving both scenes the same People/Head, Level, Progress, Name layout.
		GameObject p = Go("People", parent);
		head = Sprite("Head", p);
		level = Label("Level", p);
		progress = Sprite("Progress", p);
		name = Label("Name", p);
	}

	/// <summary>The achievements dialog (hidden) with its item prefab and grid.</summary>
	static DialogAchievements Achievements(GameObject parent, MenuScene menu)
	{
		// menu is null when Levels builds this dialog. The item layout is built with no parent
		// rather than under the dialog, and Engine.MakePrefab turns it into itemPrefab.
		DialogAchievements d = Hide(Add<DialogAchievements>("DialogAchievements", parent));
		d.menuScene = menu;
		d.buttonClose = Btn("ButtonClose", d.gameObject);
		d.grid = Add<UIGrid>("Grid", d.gameObject);
		GameObject item = Go("Achievement", null);
		// count sits under the ItemAchievement sprite and money under the Sprite button, so within
		// an item their paths are ItemAchievement/count and Sprite/money.
		Label("count", Sprite("ItemAchievement", item).gameObject);
		Sprite("check", item);
		Label("desp", item);
		Label("coin", item);
		Label("money", Button("Sprite", item));
		d.itemPrefab = Engine.MakePrefab(item);
		return d;
	}

	static void Menu()
	{
		Version();
		Go("Lightmap", null, typeof(LightingMappingAdd));
		SoundManager sound = Sound();
		// ArrowTypeChanger.ChangeArrow indexes characters directly, so callers must pass an index
		// below these three.
		ArrowTypeChanger arrows = Add<ArrowTypeChanger>("Characters", null);
		arrows.characters = new GameObject[3];
		for (int i = 0; i < 3; i++)
			arrows.characters[i] = Go("Character" + i, arrows.gameObject, typeof(Animation), typeof(LoopAnimation));

		MenuScene m = Add<MenuScene>("Menu", null);
		GameObject r = m.gameObject;
		m.soundManager = sound;
		m.arrowTypeChanger = arrows;
		People(r, out m.peopleHead, out m.peopleLevel, out m.peopleLevelProgress, out m.peopleName);
		// Two fields point to the same object, and its text label sits at ButtonCoin/Label.
		m.BtCoin = m.buttonCoin = Button("ButtonCoin", r);
		Label("Label", m.BtCoin);
		m.levelProgress = Add<UISlider>("LevelProgress", r);
		// The Value label is a child of the slider, so Show prints Menu/LevelProgress/Value right
		// after the slider's own line.
		m.levelValue = Label("Value", m.levelProgress.gameObject);
		m.buttonPlay = Button("ButtonPlay", r);
		m.buttonVS = Button("ButtonVS", r);
		m.buttonMoreGames = Button("ButtonMoreGames", r);
		m.buttonHelp = Button("ButtonHelp", r);
		m.buttonMusic = Button("ButtonMusic", r);
		m.buttonSound = Button("ButtonSound", r);
		m.buttonDailyBonus = Button("ButtonDailyBonus", r);
		Sprite("bg", m.buttonDailyBonus);
		m.buttonOnSale = Button("ButtonOnSale", r);
		m.textOnSaleTime = Label("Time", m.buttonOnSale);
		m.buttonShop = Button("ButtonShop", r);
		m.buttonSetting = Button("ButtonSetting", r);
		m.buttonAchievement = Button("ButtonAchievement", r);
		m.redPoint = Sprite("RedPoint", m.buttonAchievement);
		m.nguiWidthTexture = Add<UITexture>("WidthTexture", r);
		// This is the same 1280 that GameHelper.nguiWidth starts with.
		m.nguiWidthTexture.width = 1280;
		m.nguiWidthTexture.height = 720;
		m.snowEffect = Go("SnowEffect", r);

		// Seven day sprites, Day1..Day7 for indices 0..6, one for each entry of
		// DailyBonusManager.COINS. Init(day) renames each one to day_on or day_off; e.g. Init(2)
		// turns Day1..Day3 on.
		DailyBonusManager bonus = Hide(Add<DailyBonusManager>("DailyBonus", r));
		m.panelDailyBonus = bonus.gameObject;
		bonus.days = new UISprite[7];
		for (int i = 0; i < 7; i++)
			bonus.days[i] = Sprite("Day" + (i + 1), bonus.gameObject);
		bonus.buttonClose = Button("ButtonClose", bonus.gameObject);
		// PanelSetting, PanelShop and DailyBonus each get a child named ButtonClose, so a Find
		// path needs the parent to tell them apart.
		m.panelExit = Hide(Go("DialogExit", r, typeof(DialogExitController)));
		m.panelPurchase = Hide(Go("PanelPurchase", r));
		m.panelSetting = Hide(Go("PanelSetting", r));
		m.buttonCloseSetting = Button("ButtonClose", m.panelSetting);
		m.panelShop3d = Hide(Go("Shop3d", r));
		m.panelShop = Hide(Go("PanelShop", r));
		// This close button lives inside PanelShop, while PanelPurchase gets no children here.
		m.buttonClosePurchase = Button("ButtonClose", m.panelShop);
		m.onSaleManager = Hide(Add<OnSaleManager>("OnSale", r));
		m.onSaleManager.textPrice = Label("Price", m.onSaleManager.gameObject);
		m.dialogWarning = Warning(r);
		m.achievementPanel = Achievements(r, m).gameObject;
	}

	static void Levels()
	{
		// Levels builds its own VersionManage and SoundManager, just as Menu does.
		Version();
		SoundManager sound = Sound();
		LevelScene s = Add<LevelScene>("LevelScene", null);
		GameObject r = s.gameObject;
		s.soundManager = sound;
		People(r, out s.peopleHead, out s.peopleLevel, out s.peopleLevelProgress, out s.peopleName);
		s.buttonBack = Btn("ButtonBack", r);
		s.buttonCoin = Btn("ButtonCoin", r);
		s.coinsTotal = Label("Label", s.buttonCoin.gameObject);
		s.buttonShop = Btn("ButtonShop", r);
		Sprite("bg", s.buttonShop.gameObject);
		s.btDailyBouns = Btn("ButtonDailyBonus", r);
		s.btAchivements = Btn("ButtonAchievements", r);
		Pulse(s.btAchivements);
		s.redpoint = Sprite("RedPoint", s.btAchivements.gameObject);
		s.snowEffect = Go("SnowEffect", r);

		// the level map: 150 levels along x, the lines between them, the season backgrounds
		LevelSmallManager sm = Add<LevelSmallManager>("LevelSmall", r, typeof(UIScrollView), typeof(UIPanel));
		// A single UIScrollView, added by the constructor, serves as both
		// LevelSmallManager.scrollView and LevelScene.levelSmall.
		s.levelSmall = sm.scrollView = sm.GetComponent<UIScrollView>();
		sm.levelScene = s;
		// Five backgrounds, the same count as 150 levels divided by GameVar.SCENE_LEVELS of 30.
		sm.MapBg = new GameObject[5];
		for (int i = 0; i < 5; i++)
			sm.MapBg[i] = Go("MapBg" + i, sm.gameObject);
		// Lines number one fewer than levels. Line i sits halfway between level i and level i+1:
		// e.g. Line1 at x 75, between Level1 at 0 and Level2 at 150.
		sm.smallLevels = new GameObject[150];
		sm.lines = new GameObject[149];
		for (int i = 0; i < 150; i++)
		{
			GameObject lv = sm.smallLevels[i] = Go("Level" + (i + 1), sm.gameObject, typeof(UIDragScrollView), typeof(ItemClicker), typeof(UIPlayAnimation));
			lv.transform.localPosition = new Vector3(i * 150, 0, 0);
			// All of a node's widgets sit under a plain child named GameObject, so paths read
			// LevelSmall/Level1/GameObject/star.
			GameObject g = Go("GameObject", lv);
			Sprite("bg", g);
			Sprite("star", g);
			Sprite("lock", g);
			Label("level", g);
			// cup has a child sprite named Sprite, and star1..star3 are separate from the single
			// star.
			Sprite("Sprite", Sprite("cup", g).gameObject);
			for (int k = 1; k <= 3; k++)
				Sprite("star" + k, g);
			// The last level, index 149, gets no line after it.
			if (i < 149)
			{
				sm.lines[i] = Go("Line" + (i + 1), sm.gameObject);
				sm.lines[i].transform.localPosition = new Vector3(i * 150 + 75, 0, 0);
				Go("activeline", sm.lines[i]);
			}
		}
		// DialogReady hangs from LevelScene's root, not from LevelSmall, and starts deactivated.
		DialogReady ready = sm.dialogReady = Hide(Add<DialogReady>("DialogReady", r));
		ready.levelScene = s;
		ready.labelLevel = Label("Level", ready.gameObject);
		ready.labelTarget = Label("Target", ready.gameObject);
		ready.buttonStart = Button("ButtonStart", ready.gameObject);
		ready.buttonClose = Button("ButtonClose", ready.gameObject);

		// the scene cards (hidden: no panel of LevelScene shows them); its children are the cards it makes
		LevelBigManager bm = Hide(Add<LevelBigManager>("LevelBig", r, typeof(UIScrollView), typeof(UIPanel), typeof(UICenterOnChild)));
		// The constructor's centering component becomes centeronchild, and the scroll view is
		// shared with LevelScene.levelBig.
		s.levelBig = bm.scrollView = bm.GetComponent<UIScrollView>();
		bm.levelScene = s;
		bm.centeronchild = bm.GetComponent<UICenterOnChild>();
		// The dots and arrow buttons live in LevelBig2, a separate deactivated root child, so
		// LevelBig's own children stay just the cards.
		GameObject big2 = s.levelBig2 = Hide(Go("LevelBig2", r));
		bm.dot = new UISprite[5];
		for (int i = 0; i < 5; i++)
			bm.dot[i] = Sprite("Dot" + (i + 1), big2);
		bm.buttonleft = Btn("ButtonLeft", big2);
		bm.buttonright = Btn("ButtonRight", big2);
		// The card template is a root UIWidget 600 wide, turned into itemResource. ItemPadding is
		// a second template with only a widget and drag support.
		UIWidget card = Add<UIWidget>("ItemLevelBig", null);
		card.width = 600;
		Sprite("bgShadowUpper", card.gameObject);
		Sprite("bgShadowDown", card.gameObject);
		GameObject c = Go("Content", card.gameObject, typeof(UIWidget), typeof(UIDragScrollView), typeof(ItemClicker), typeof(UIButtonScale));
		Sprite("lock", c);
		Sprite("pass", c);
		Sprite("pass2", c);
		Add<UITexture>("levelImage", c);
		Label("levelCountText", c);
		// The card has two children named Label, levelName/Label and stars/Label, told apart only
		// by their parents.
		Label("Label", Go("levelName", c));
		GameObject stars = Go("stars", c);
		Label("Label", stars);
		Label("medalCount", stars);
		Sprite("medal", stars);
		bm.itemResource = Engine.MakePrefab(card.gameObject);
		bm.itemPaddingResource = Engine.MakePrefab(Go("ItemPadding", null, typeof(UIWidget), typeof(UIDragScrollView)));

		// shop, purchase, warning, achievements, profile
		s.panelShop = Hide(Go("PanelShop", r));
		ShopScene shop = Hide(Add<ShopScene>("ShopUI", r, typeof(UIWidget)));
		// LevelScene keeps ShopUI's widget rather than the ShopScene. ShopDetail is a sibling
		// under LevelScene's root, not a child of ShopUI.
		s.panelShopUI = shop.GetComponent<UIWidget>();
		shop.panelDetail = Hide(Go("ShopDetail", r));
		s.panelPurchase = Hide(Add<UIWidget>("PanelPurchase", r));
		s.dialogWarning = Warning(r);
		// Transform.Find searches children whether or not they are active, so this lookup works
		// although DialogWarning is deactivated.
		s.dialogWarningContent = s.dialogWarning.transform.Find("panel/bar/TextScore").GetComponent<UILabel>();
		s.dialogAchivements = Achievements(r, null);
		// Four panels in this order: PanelShop, ShopUI, PanelPurchase, DialogWarning. The profile,
		// achievements and versus panels are not among them.
		s.gamePanels = new GameObject[] { s.panelShop, shop.gameObject, s.panelPurchase.gameObject, s.dialogWarning };
		DialogProfile dp = Hide(Add<DialogProfile>("DialogProfile", r));
		GameObject p = dp.gameObject;
		dp.head = Sprite("Head", p);
		dp.labelName = Label("Name", p);
		dp.labelLevel = Label("Level", p);
		dp.labelWins = Label("Wins", p);
		dp.labelStreak = Label("Streak", p);
		dp.buttonAchievements = Button("ButtonAchievements", p);
		dp.buttonClose = Button("ButtonClose", p);

		// online versus: the arena select and the matching screen (hidden until LevelScene shows it)
		VsOnlineStageManager vs = s.panelVSOnlineSelect = Hide(Add<VsOnlineStageManager>("PanelVSOnline", r));
		vs.levelScene = s;
		// The versus manager shares the profile and achievements dialogs built above, so those
		// must be built before this point.
		vs.dialogProfile = dp;
		vs.dialogAchivements = s.dialogAchivements;
		GameObject sel = vs.stageSelect = Go("StageSelect", vs.gameObject);
		vs.stages = new UIWidget[4];
		vs.sprites = new UISprite[4];
		for (int i = 0; i < 4; i++)
		{
			// stages[i] and sprites[i] share index i, named Stage(i+1) and Dot(i+1).
			UIWidget st = vs.stages[i] = Add<UIWidget>("Stage" + (i + 1), sel);
			st.gameObject.AddComponent<TweenPosition>().enabled = false;
			GameObject bottom = Go("Bottom", st.gameObject), cost = Go("cost", bottom);
			Label("text1", cost);
			Label("text3", cost);
			Label("text2", Go("reward2", bottom));
			// Content sits under an ItemLevelBig child, so each stage repeats a scene card's path
			// shape: ItemLevelBig/Content/levelName/Label and levelImage.
			GameObject content = Go("Content", Go("ItemLevelBig", st.gameObject));
			Label("Label", Go("levelName", content));
			Add<UITexture>("levelImage", content);
			vs.sprites[i] = Sprite("Dot" + (i + 1), sel);
		}
		vs.text = Label("Title", sel);
		// The title's fade is kept as actionText and left disabled.
		vs.actionText = vs.text.gameObject.AddComponent<TweenAlpha>();
		vs.actionText.enabled = false;
		vs.buttonLeft = Btn("ButtonLeft", sel);
		vs.buttonRight = Btn("ButtonRight", sel);
		vs.buttonPlay = Btn("ButtonPlay", sel);
		vs.buttonHead = Btn("ButtonHead", sel);
		vs.playerLevel = Label("Level", vs.buttonHead.gameObject);
		vs.playerName = Label("Name", vs.buttonHead.gameObject);
		vs.playerLevelProgress = Sprite("Progress", vs.buttonHead.gameObject);
		vs.buttonAchievements = Btn("ButtonAchievements", sel);
		Pulse(vs.buttonAchievements);

		// StageMatching is a child of PanelVSOnline, beside StageSelect, so it is inactive
		// whenever that panel is.
		MatchingScene ms = Add<MatchingScene>("StageMatching", vs.gameObject);
		GameObject mg = vs.stageMatching = ms.gameObject;
		ms.levelScene = s;
		ms.vsOnlineScene = vs;
		ms.oppoWheel = Add<Wheel>("Wheel", mg, typeof(UISprite), typeof(TweenAlpha));
		ms.oppoWheel.GetComponent<TweenAlpha>().enabled = false;
		// WheelHead is a root template with a head sprite child, made into the wheel's headPrefab.
		GameObject head = Go("WheelHead", null, typeof(UISprite));
		Sprite("head", head);
		ms.oppoWheel.headPrefab = Engine.MakePrefab(head);
		ms.playerMine = Player("PlayerMine", mg);
		ms.playerOppo = Player("PlayerOppo", mg, typeof(UIWidget), typeof(TweenAlpha));
		ms.playerOppo.GetComponent<TweenAlpha>().enabled = false;
		// The two cards are placed at x -300 and 300 in StageMatching's local space.
		ms.playerMine.transform.localPosition = new Vector3(-300, 0, 0);
		ms.playerOppo.transform.localPosition = new Vector3(300, 0, 0);
		CoinEffect coins = Add<CoinEffect>("Reward", mg);
		// CoinEffect.Update does nothing until Init supplies a from transform.
		ms.rewardObject = coins.gameObject;
		coins.labelCoins = Label("Coins", coins.gameObject);
		coins.coinA = Sprite("CoinA", coins.gameObject).transform;
		coins.coinB = Sprite("CoinB", coins.gameObject).transform;
		LightTweenManager light = Add<LightTweenManager>("light", coins.gameObject, typeof(UIWidget), typeof(TweenAlpha), typeof(TweenPosition));
		TweenAlpha la = light.GetComponent<TweenAlpha>();
		la.from = 0f;
		la.duration = 0.2f;
		// Both 0.2 second tweens call the light's OnFinish through an EventDelegate that names the
		// method as a string. Renaming OnFinish breaks both links, and OnFinish runs once for each
		// tween that finishes.
		la.onFinished.Add(new EventDelegate(light, "OnFinish"));
		TweenPosition lp = light.GetComponent<TweenPosition>();
		lp.from = new Vector3(-100, 0, 0);
		lp.to = new Vector3(100, 0, 0);
		lp.duration = 0.2f;
		lp.onFinished.Add(new EventDelegate(light, "OnFinish"));
		ms.spriteCountingDown = Sprite("CountingDown", mg);
		// The countdown label is a child of its sprite, at StageMatching/CountingDown/Time.
		ms.textCountingDown = Label("Time", ms.spriteCountingDown.gameObject);
	}

	/// <summary>A player card of the matching screen: playerHead/head, playerLevel, playerName, playerCoin.</summary>
	static GameObject Player(string name, GameObject parent, params Type[] comps)
	{
		// The comps go on the card root, as PlayerOppo's widget and fade do. The head sprite sits
		// one level down under playerHead, while the three labels are direct children.
		GameObject p = Go(name, parent, comps);
		Sprite("head", Go("playerHead", p));
		Label("playerLevel", p);
		Label("playerName", p);
		Label("playerCoin", p);
		return p;
	}
}
