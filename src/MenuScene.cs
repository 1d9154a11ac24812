/*
 * Drives the main menu: Awake resets global game state, caches widgets, wires every button to
 * OnButtonClick and fills the player card, coin total and level progress. OnButtonClick loads
 * other scenes, toggles the audio settings or opens panels through ShowPanel, which holds the show
 * and hide rules for the daily bonus, on-sale, purchase and warning dialogs. Update polls shared
 * static flags each frame: it opens the daily bonus when LevelScene.SignInt signals, keeps the
 * coin label and sale countdown current, shows the feature view once the platform timer ends, and
 * closes the connecting dialog to go on to online versus play. The Escape or Backspace key closes
 * the top open dialog in a fixed order, or exits when none is open.
 */
using System;
using UnityEngine;

public class MenuScene : MonoBehaviour, OnButtonClickListener
{
    private const int BUTTON_PLAY = 0;
    private const int BUTTON_VS = 1;
    private const int BUTTON_MOREGAMES = 2;
    private const int BUTTON_VS_ONLINE = 3;
    private const int BUTTON_RATE = 5;
    private const int BUTTON_HELP = 6;
    private const int BUTTON_MUSIC = 7;
    private const int BUTTON_SOUND = 8;
    private const int BUTTON_DAILYBONUS = 9;
    private const int BUTTON_ONSALE = 10;
    private const int BUTTON_SHOP = 11;
    private const int BUTTON_DIALOG_CANCEL = 12;
    private const int BUTTON_SETTING = 13;
    private const int BUTTON_ACHIEVEMENT = 14;
    private const int BUTTON_COIN = 15;
    private const int BUTTON_CLOSE_PURCHASE = 16;
    private const int BUTTON_CLOSE_SETTING = 17;
    private const int BUTTON_MORE_GAME = 48;
    
    /// <summary>
    /// Panel ids understood by ShowPanel.
    /// </summary>
    public const int PANEL_DAILY_BONUS = 0;
    public const int PANEL_ONSALE = 1;
    public const int PANEL_PURCHASE = 2;
    public const int DIALOG_WARNING = 3;

    public GameObject buttonPlay;
    public GameObject buttonVS;
    public GameObject buttonMoreGames;
    public GameObject buttonHelp;
    public GameObject buttonMusic;
    public GameObject buttonSound;
    public GameObject buttonDailyBonus;
    public GameObject buttonOnSale;
    public GameObject buttonShop;
    public GameObject buttonSetting;
    public GameObject buttonAchievement;
    public GameObject buttonCoin;
    public GameObject buttonClosePurchase;
    public GameObject buttonCloseSetting;
    public UILabel textOnSaleTime;
    public GameObject panelDailyBonus;
    public GameObject panelExit;
    public GameObject panelPurchase;
    public GameObject panelSetting;
    public GameObject dialogWarning;
    public GameObject snowEffect;
    public UITexture nguiWidthTexture;
    public OnSaleManager onSaleManager;
    /// <summary>
    /// Static, so it outlives scene reloads: once the automatic daily bonus has been scheduled it
    /// is not scheduled again while the process runs.
    /// </summary>
    private static bool isShowingDailyBonus = false;

    public ArrowTypeChanger arrowTypeChanger;
    public SoundManager soundManager;
    
    UILabel warnText;
    UILabel warnTextTips;
    /// <summary>
    /// Selects the warning dialog text: 101 gives the connecting message and 103 the no-network
    /// message; ShowDialog only ever sets 101.
    /// </summary>
    int warnType;
    /// <summary>
    /// While true, Update leaves an open connecting dialog on screen; once it is false, Update
    /// closes that dialog and starts online versus play.
    /// </summary>
    public bool is_showing_connecting;
    
    public GameObject BtCoin;
    
    public UISprite peopleHead;
    
    public UILabel peopleLevel;
    
    public UISprite peopleLevelProgress;
    
    public UILabel peopleName;
    
    public UISlider levelProgress;
    public UILabel levelValue;

    UISprite btDailyBounsSprite;
    
    UILabel coinsTotal;
    /// <summary>
    /// Last coin total written to coinsTotal, so Update rewrites the label only when GameVar
    /// reports a different value.
    /// </summary>
    float userCoins;
    
    public GameObject panelShop3d;

    public GameObject panelShop;
    
    public GameObject achievementPanel;
    DialogAchievements dialogAchievement;
	
    public bool isPanelShop = true;
    
    //在外面是否存在奖励拿的红点
    public UISprite redPoint;
    
    /// <summary>
    /// Global setup has to come before the reads below, since the coin total, player card and
    /// unlock count all come from GameVar and ItemManager; the opponent data, map list and match
    /// response are cleared on every entry to the menu.
    /// </summary>
    void Awake()
    {
        GlobalDefine.init();
        GameVar.init();
        GameHelper.init();
        LevelLoader.LoadLevels();
        ItemManager.Instance().ReleaseOpponentData();
        ItemManager.Instance().SetMapList(null);
        GameVar.contestType = 1; 
        GameVar.SetMatchResponse(null);
        
        btDailyBounsSprite = buttonDailyBonus.transform.FindChild("bg").transform.GetComponent<UISprite>();
		
        dialogAchievement = achievementPanel.GetComponent<DialogAchievements>();

        coinsTotal = BtCoin.transform.FindChild("Label").GetComponent<UILabel>();
        userCoins = GameVar.GetUserCoins();
        coinsTotal.text = userCoins.ToString();
        
        warnText = dialogWarning.transform.Find("panel/bar/TextScore").GetComponent<UILabel>();
        warnTextTips = dialogWarning.transform.Find("panel/bar/Label").GetComponent<UILabel>();

        GameHelper.InitButtonClickListener(buttonPlay, BUTTON_PLAY, this);
        GameHelper.InitButtonClickListener(buttonVS, BUTTON_VS, this);
        GameHelper.InitButtonClickListener(buttonHelp, BUTTON_HELP, this);
        GameHelper.InitButtonClickListener(buttonSound, BUTTON_SOUND, this);
        GameHelper.InitButtonClickListener(buttonMusic, BUTTON_MUSIC, this);
        GameHelper.InitButtonClickListener(buttonDailyBonus, BUTTON_DAILYBONUS, this);
        GameHelper.InitButtonClickListener(buttonOnSale, BUTTON_ONSALE, this);
        GameHelper.InitButtonClickListener(buttonShop, BUTTON_SHOP, this);
        // Both the close and OK buttons of the warning dialog send BUTTON_DIALOG_CANCEL, so either
        // one simply hides it.
        GameHelper.InitButtonClickListener(dialogWarning.transform.Find("panel/BtClose"), BUTTON_DIALOG_CANCEL, this);
        GameHelper.InitButtonClickListener(dialogWarning.transform.Find("panel/BtOK"), BUTTON_DIALOG_CANCEL, this);
        GameHelper.InitButtonClickListener(buttonSetting, BUTTON_SETTING, this);
        GameHelper.InitButtonClickListener(buttonAchievement, BUTTON_ACHIEVEMENT, this);
        GameHelper.InitButtonClickListener(buttonCoin, BUTTON_COIN, this);
        GameHelper.InitButtonClickListener(buttonClosePurchase, BUTTON_CLOSE_PURCHASE, this);
        GameHelper.InitButtonClickListener(buttonCloseSetting, BUTTON_CLOSE_SETTING, this);
		// The music button's icon is set from GetSoundOn and the sound button's from GetMusicOn,
		// matching the way BUTTON_MUSIC and BUTTON_SOUND toggle those settings below.
		SetMusicButtonStatus(GameVar.GetSoundOn());
		SetSoundButtonStatus(GameVar.GetMusicOn());
		
        // Counts menu entries in this process; Update uses it to hold back the automatic daily
        // bonus on the first entry after a first open.
        GameHelper.EnterMainSceneCount++;
        GameHelper.getInstance().SetMenuScene(this);

        peopleHead.spriteName = "head" + ItemManager.Instance().GetIconIndex(0);
        peopleLevel.text = "Lv." + ItemManager.Instance().GetLevel(0);
        peopleLevelProgress.fillAmount = ItemManager.Instance().GetLevelProgress(0);
        peopleName.text = ItemManager.Instance().GetName(0);
        
        RiseSdk.Instance.Init();
        SceneManager.Instance().FirstSceneSet();
    
        // Fills the progress bar out of 150 levels: 75 unlocked gives a value of 0.5 and the label
        // "75 / 150".
        int levelCount = GameVar.GetNewLevelSmallUnlockCount();
        levelProgress.value = levelCount / 150f;
        levelValue.text = "" + levelCount +" / 150";
        
        
        RiseSdk.Instance.ShowBanner(4);
        SetRedPoint();
    }
    
    /// <summary>
    /// Shows the red dot only while the achievements dialog reports at least one reward to collect.
    /// </summary>
    public void SetRedPoint()
    {
        int counts = dialogAchievement.HaveAchievementCollect();
        if(counts > 0)
        {
            redPoint.gameObject.SetActive(true);
        }
        else
        {
            redPoint.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Does the same as the Play button, without OnButtonClick's guards or click sound.
    /// </summary>
    public void ClickSaleTweo()
    {
        GameHelper.menuButtonClickId = 0;
        GameVar.levelBig = -1;
        GameVar.levelSmall = -1;
        Application.LoadLevel(2);
    }
    
    public void OnButtonClick(int buttonId){
        
        // Clicks are ignored until Update has shown the feature view, and also while the daily
        // bonus or exit panel is open.
        if(GameHelper.isFeatureViewShowed == false)
        {
            return;
        }

        if (panelDailyBonus.active || panelExit.active)
        {
            return;
        }
        // Records the NGUI screen size from the reference texture on the first handled click only.
        if (!GameHelper.isNGUIWidthGet) {
            GameHelper.setNguiWidth(this.nguiWidthTexture.width, this.nguiWidthTexture.height);
        }

        if (soundManager != null)
        {
            soundManager.PlaySound(SoundIds.SOUND_BUTTON);
        }
        
        switch (buttonId)
        {
            case BUTTON_PLAY:
                GameHelper.menuButtonClickId = 0;
                GameVar.levelBig = -1;
                GameVar.levelSmall = -1;
                Application.LoadLevel(2);
                break;
            case BUTTON_VS:
            case BUTTON_VS_ONLINE:
                // Both versus buttons set menu click id 7 before loading scene 2; Play sets 0 and
                // clears the selected level.
                GameHelper.menuButtonClickId = 7;
                Application.LoadLevel(2);
                break;
            case BUTTON_MOREGAMES:
                break;
            case BUTTON_RATE:
                break;
            case BUTTON_HELP:
                Platform.FlurryLogEvent(51);
                Platform.HideFeatureView();
                GameVar.gameMode = GameMode.Single;
                GameVar.levelBig = 0;
                GameVar.levelSmall = 0;
                GameHelper.isTutorialShowed = false;
                GameHelper.isTutorialFromHelpButton = true;
                // The tutorial is reached by loading scene 0 with NEXTSCENE set to 3, starting at
                // level 0-0 in single mode with the tutorial flagged as coming from the help
                // button.
                GameHelper.NEXTSCENE = 3;
                Application.LoadLevel(0);
                break;
            case BUTTON_MUSIC:
                bool musicOn = !GameVar.GetSoundOn();
                GameVar.SetSoundOn(musicOn);
                SetMusicButtonStatus(musicOn);
                break;
            case BUTTON_SOUND:
                bool soundOn = !GameVar.GetMusicOn();
                GameVar.SetMusicOn(soundOn);
                SetSoundButtonStatus(soundOn);
                // Besides saving the toggled setting, this button also switches the running music
                // through MusicManager.
                MusicManager.GetInstance().SetMusicOn(soundOn);
                break;
            case BUTTON_DAILYBONUS:
                ShowPanel(PANEL_DAILY_BONUS, true);
                break;
            case BUTTON_ONSALE:
                ShowPanel(PANEL_ONSALE, true);
                break;
            case BUTTON_SHOP:
                // The shop opens both its 3D part and its UI panel, and BUTTON_CLOSE_PURCHASE
                // hides the same two.
                panelShop3d.SetActiveRecursively(true);
                panelShop.SetActiveRecursively(true);
                break;
            case BUTTON_DIALOG_CANCEL:
                ShowPanel(MenuScene.DIALOG_WARNING, false);
                break;
            case BUTTON_SETTING:
                panelSetting.SetActiveRecursively(true);
                break;
            case BUTTON_ACHIEVEMENT:
                achievementPanel.SetActiveRecursively(true);
                break;
            case BUTTON_COIN:
                panelPurchase.SetActiveRecursively(true);
                break;
            case BUTTON_CLOSE_PURCHASE:
                panelShop3d.SetActiveRecursively(false);
                panelShop.SetActiveRecursively(false);
                break;
            case BUTTON_CLOSE_SETTING:
                panelSetting.SetActiveRecursively(false);
                break;
            case BUTTON_MORE_GAME:
                RiseSdk.Instance.OnExit();
                break;
            default:
                break;
        }
    }

    void OnEnable()
    {
        // Shows the selected character's arrow and has it play "shejianposs" once before
        // cross-fading into the looping "huxi" animation.
        arrowTypeChanger.ChangeArrow(GameVar.GetCharacterIndex(), true).GetComponent<LoopAnimation>().SetAnimationNames("shejianposs", "huxi");
        MusicManager.GetInstance().SetMusicOn(GameVar.GetMusicOn());
        // The sale button is hidden if the offer was already bought, its time has run out or the
        // offered bow is already owned.
        if(GameVar.GetOnSaleBuyCount() >= 1 || GameVar.GetTimeOnSaleLeft() < 0 || GameVar.GetBowsBuyStatus(GameVar.GetOnSaleBowIndex()))
        {
            ShowButtonOnSale(false);
        }
        else
        {
            ShowButtonOnSale(true);
        }
    }

    private void SetMusicButtonStatus(bool musicOn)
    {
        if(musicOn)
        {
            buttonMusic.GetComponent<UISprite>().spriteName = "music1";
            buttonMusic.GetComponent<UIButton>().normalSprite = "music1";
        }
        else
        {
            buttonMusic.GetComponent<UISprite>().spriteName = "music2";
            buttonMusic.GetComponent<UIButton>().normalSprite = "music2";
        }
    }

    private void SetSoundButtonStatus(bool soundOn)
    {
        if(soundOn)
        {
            buttonSound.GetComponent<UISprite>().spriteName = "sound1";
            buttonSound.GetComponent<UIButton>().normalSprite = "sound1";
        }
        else
        {
            buttonSound.GetComponent<UISprite>().spriteName = "sound2";
            buttonSound.GetComponent<UIButton>().normalSprite = "sound2";
        }
    }

    public void ShowButtonOnSale(bool visible)
    {
        buttonOnSale.SetActiveRecursively(visible);
    }
    
    private void ShowDailyBonus()
    {
        ShowPanel(PANEL_DAILY_BONUS, true);
    }

    public void ShowDialog(int dialog_id)
    {
        if(dialog_id == 1)
        {
            warnType = 101;
            ShowPanel(MenuScene.DIALOG_WARNING, true);
        }
    }
    
    /// <summary>
    /// Shows or hides one panel by id; hiding goes through GameHelper.DismissDialog, except the
    /// on-sale panel, which hides itself.
    /// </summary>
    public void ShowPanel(int panelId, bool visible)
    {
        switch (panelId)
        {
            case PANEL_DAILY_BONUS:
                if(visible)
                {
                    // If the daily bonus was already shown this session, the panel opens at the
                    // saved bonus count; otherwise the flag is set and the panel opens only when
                    // DailyBonusManager reports a current day of 0 or more, closing the exit
                    // dialog if it is open.
                    if(GameHelper.isDailyBonusShow)
                    {
                        GameHelper.isDailyBonusShow = true;
                        int index = GameVar.GetBonusCount();
                        panelDailyBonus.SetActiveRecursively(true);
                        panelDailyBonus.GetComponent<DailyBonusManager>().Init(index);
                    }
                    else
                    {
                        GameHelper.isDailyBonusShow = true;
                        int daily_bonus = panelDailyBonus.GetComponent<DailyBonusManager>().DailyBonusDaysCurrent();
                        if(daily_bonus >= 0)
                        {
                            panelDailyBonus.SetActiveRecursively(true);
                            panelDailyBonus.GetComponent<DailyBonusManager>().Init(daily_bonus);
                            if (panelExit.active)
                            {
                                panelExit.GetComponent<DialogExitController>().Hide();
                            }
                        }
                    }
                }
                else
                {
                    GameHelper.DismissDialog(panelDailyBonus);
                }
                break;
            case PANEL_ONSALE:
                this.onSaleManager.Show(visible);
                break;
            case PANEL_PURCHASE:
                if(visible)
                {
                    // When isPanelShop is false, the 3D shop is hidden before the purchase panel
                    // opens.
                    if(!isPanelShop)
                    {
                        panelShop3d.SetActive(false);
                    }
                    panelPurchase.SetActiveRecursively(true);
                }
                else
                {
                    GameHelper.DismissDialog(panelPurchase);
                }
                break;
            case DIALOG_WARNING:
                if(visible)
                {
                    // A warnType other than 101 or 103 leaves whatever text the dialog already
                    // has.
                    if(warnType == 101)
                    {
                        warnText.text = "connecting to the server, please wait...";
                        warnTextTips.text = "";
                    }
                    else if(warnType == 103)
                    {
                        warnText.text = "No network access, please check it.";
                        warnTextTips.text = "";
                    }
                    dialogWarning.SetActiveRecursively(true);
                }
                else
                {
                    GameHelper.DismissDialog(dialogWarning);
                }
                break;
        }
    }
    
    void Update()
    {
        // LevelScene sets SignInt to 1 to ask for the daily bonus; resetting it to -1 makes the
        // request run once.
        if(LevelScene.SignInt == 1)
        {
            ShowPanel(PANEL_DAILY_BONUS,true);
            LevelScene.SignInt = -1;
        }
        
        // The highlight sprite on the daily bonus button is on only while its panel is open.
        if(panelDailyBonus.activeSelf)
        {
            btDailyBounsSprite.enabled = true;
        }
        else
        {
            btDailyBounsSprite.enabled = false;
        }
        if(userCoins != GameVar.GetUserCoins())
        {
            userCoins = GameVar.GetUserCoins();
            coinsTotal.text = "" + userCoins;
        }
        // The no-network warning (103) is left for the player to close; any other warning closes
        // as soon as connecting has finished, and the menu then goes straight to online versus
        // play.
        if (!is_showing_connecting && 
            dialogWarning.active && warnType != 103)
        {
            ShowPanel(MenuScene.DIALOG_WARNING, false);
            OnButtonClick(BUTTON_VS_ONLINE);
        }
        
        /* onsale button logic */
        if(buttonOnSale.active){
            float timeLeft = GameVar.GetTimeOnSaleLeft();
            // A negative time left means the sale has ended, so the button is hidden and its label
            // is no longer updated.
            if(timeLeft < 0){
                ShowButtonOnSale(false);
            }else{
                textOnSaleTime.text = Utils.FormatTimeFloat(timeLeft);
            }
        }
        
        // Runs once, when the platform timer reaches zero: it swaps the fake loading screen for
        // the feature view and sets the flag that lets OnButtonClick handle clicks.
        if(GameHelper.isFeatureViewShowed == false && Platform.GetTimeLeft() <= 0)
        {
            GameHelper.isFeatureViewShowed = true;
            Platform.HideFakeLoading();
            Platform.ShowFeatureView();
            Platform.ShowFullScreenSmall();
        }

        // Schedules the daily bonus one second later, once per process; on a first open it waits
        // until the menu has been entered more than once.
        if(GameHelper.isDailyBonusShow == false && isShowingDailyBonus == false)
        {
            if(GameVar.isFirstOpen)
            {
                if(GameHelper.EnterMainSceneCount > 1)
                {
                    isShowingDailyBonus = true;
                    Invoke("ShowDailyBonus", 1);
                }
            }
            else
            {
                isShowingDailyBonus = true;
                Invoke("ShowDailyBonus", 1);
            }
        }
        
        /* 返回键退出 */
        if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Backspace)){
            // The back key closes the first open panel in this order (purchase, on sale, daily
            // bonus, warning, exit), and asks the SDK to exit only when none is open.
            if(panelPurchase.gameObject.active){
                ShowPanel(PANEL_PURCHASE, false);
            }else if(onSaleManager.gameObject.active){
                ShowPanel(PANEL_ONSALE, false);
            }else if(panelDailyBonus.active){
                ShowPanel(PANEL_DAILY_BONUS, false);
            }else if(dialogWarning.active){
                ShowPanel(DIALOG_WARNING, false);
            }else if(panelExit.active){
                panelExit.GetComponent<DialogExitController>().Hide();
            }else{
                RiseSdk.Instance.OnExit();
            }
        }
    }
}
