/*
 * Runs the pre-match screen for online versus play as a small state machine kept in state. Each
 * enable fills in the local player's card and restarts STATE_ROLLING, in which the opponent wheel
 * spins and an elapsed-time label ticks. ShowResult sets the wheel's result to the opponent's icon
 * from ItemManager slot 1. Once the wheel reports Wheel.STATE_DONE, Update moves to
 * STATE_SHOW_OPPO, which fades the wheel out and the opponent card in. After that 0.4 s fade,
 * ShowMoneyEffect reveals the reward and sets STATE_SHOW_MONEY, and Update loads the versus-online
 * game once timeCoinLast seconds have built up.
 */
using System.Linq;
using UnityEngine;

public class MatchingScene : MonoBehaviour
{
    /// <summary>
    /// Opponent head icon index, stored by ShowResult and read by ShowPlayerOppo to build the
    /// sprite name; it stays -1 until ShowResult has run.
    /// </summary>
    int oppo_icon_index = -1;
    
    /// <summary>
    /// Values held in state; STATE_SHOW_MONEY is set directly by ShowMoneyEffect rather than
    /// through ChangeState, so entering it does not clear time.
    /// </summary>
    private const int STATE_ROLLING = 1;
    private const int STATE_SHOW_OPPO = 2;
    private const int STATE_SHOW_MONEY = 3;
    
    public LevelScene levelScene;
    public VsOnlineStageManager vsOnlineScene;
    public Wheel oppoWheel;
    
    // mine
    public GameObject playerMine;
    UISprite playerHeadA;
    UILabel playerLevelA;
    UILabel playerNameA;
    UILabel playerCoinA;
    
    // oppo
    public GameObject playerOppo;
    UILabel playerLevelB;
    UILabel playerNameB;
    UILabel playerCoinB;
    
    // money
    public GameObject rewardObject;
    GameObject rewardLight;
    CoinEffect coinEffect;
    /// <summary>
    /// Seconds spent in STATE_SHOW_MONEY before the game scene loads; the reward light comes on 0.5
    /// s before that.
    /// </summary>
    float timeCoinLast = 2.1f;
    
    public UISprite spriteCountingDown;
    public UILabel textCountingDown;

    int state;
    float time;
    /// <summary>
    /// Grows only while in STATE_SHOW_MONEY; ChangeState does not clear it.
    /// </summary>
    float totalTime;

    /// <summary>
    /// Caches the card labels and reward parts by child path so that OnEnable, which Unity calls
    /// after Awake, can fill them in.
    /// </summary>
    void Awake()
    {
        playerHeadA = playerMine.transform.Find("playerHead/head").GetComponent<UISprite>();
        playerLevelA = playerMine.transform.Find("playerLevel").GetComponent<UILabel>();
        playerLevelB = playerOppo.transform.Find("playerLevel").GetComponent<UILabel>();
        playerNameA = playerMine.transform.Find("playerName").GetComponent<UILabel>();
        playerNameB = playerOppo.transform.Find("playerName").GetComponent<UILabel>();
        playerCoinA = playerMine.transform.Find("playerCoin").GetComponent<UILabel>();
        playerCoinB = playerOppo.transform.Find("playerCoin").GetComponent<UILabel>();
        
        rewardLight = rewardObject.transform.Find("light").gameObject;
        coinEffect = rewardObject.transform.GetComponent<CoinEffect>();
    }

    /// <summary>
    /// Records the new state and clears the rolling timer; only the rolling and show-opponent
    /// states have entry actions here.
    /// </summary>
    void ChangeState(int state)
    {
        this.state = state;
        time = 0;
        switch (state)
        {
            // Makes the wheel fully visible again with its fade tween off, since a previous
            // show-opponent pass leaves it faded out, and hides the opponent card and the reward
            // until the wheel stops.
            case STATE_ROLLING:
                oppoWheel.StartRolling(18000000.0f, 0, 2);
                oppoWheel.GetComponent<TweenAlpha>().enabled = false;
                oppoWheel.GetComponent<UISprite>().alpha = 1;
                playerOppo.SetActiveRecursively(false);
                rewardObject.SetActiveRecursively(false);
                spriteCountingDown.gameObject.SetActiveRecursively(true);
                break;
            case STATE_SHOW_OPPO:
                spriteCountingDown.gameObject.SetActiveRecursively(false);
                ShowPlayerOppo();
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Runs on every enable, so showing the screen again refreshes the local card, sets up the coin
    /// effect to move between the two player cards and restarts the wheel.
    /// </summary>
    void OnEnable()
    {
        playerHeadA.spriteName = "head" + ItemManager.Instance().GetIconIndex(0);
        playerHeadA.MakePixelPerfect();
        playerLevelA.text = "Lv." + ItemManager.Instance().GetLevel(0);
        playerNameA.text = "" + ItemManager.Instance().GetName(0);
        playerCoinA.text = "*" + GameVar.EntryFee;
        coinEffect.Init(false, GameVar.RewardCoin, 2.5f, true, playerMine.transform, playerOppo.transform, true, true);
        ChangeState(STATE_ROLLING);
    }
    
    public void ShowMoneyEffect()
    {
        rewardObject.SetActiveRecursively(true);
        rewardLight.SetActiveRecursively(false);
        state = STATE_SHOW_MONEY;
    }
    
    /// <summary>
    /// Both tweens last 0.4 s, and ShowMoneyEffect is invoked after the same delay so the coins
    /// appear as the cross-fade ends.
    /// </summary>
    void ShowPlayerOppo()
    {
        TweenAlpha tweenWheel = oppoWheel.GetComponent<TweenAlpha>();
        tweenWheel.from = 1;
        tweenWheel.to = 0;
        tweenWheel.duration = 0.4f;
        tweenWheel.ResetToBeginning();
        tweenWheel.PlayForward();
        
        playerOppo.gameObject.SetActiveRecursively(true);
        // Starts transparent so the tween below fades it in from 0 to 1.
        playerOppo.GetComponent<UIWidget>().alpha = 0;
        
        UISprite opponentHeadSprite = playerOppo.transform.Find("playerHead/head").GetComponent<UISprite>();
        opponentHeadSprite.spriteName = "head" + oppo_icon_index;
        opponentHeadSprite.MakePixelPerfect();
        
        playerLevelB.text = "Lv." + ItemManager.Instance().GetLevel(1);
        playerNameB.text = ItemManager.Instance().GetName(1);
        playerCoinB.text = "*" + GameVar.EntryFee;
        
        TweenAlpha tween = playerOppo.GetComponent<TweenAlpha>();
        tween.from = 0;
        tween.to = 1;
        tween.duration = 0.4f;
        tween.ResetToBeginning();
        tween.PlayForward();
        
        Invoke("ShowMoneyEffect", 0.4f);
    }
    
    public void ShowResult()
    {
        oppo_icon_index = ItemManager.Instance().GetIconIndex(1);
        oppoWheel.SetResult(oppo_icon_index);
    }
    
    void ShowTimeCountingDown()
    {
        // Shows the elapsed rolling seconds, truncated to a whole number: after 3.7 s the label
        // shows the formatted value of 3.
        textCountingDown.text = Utils.FormatTimeInt((int)time);
    }

    void Update()
    {
        if (state == STATE_ROLLING)
        {
            // change logo and name
            if(oppoWheel.GetState() == Wheel.STATE_DONE)
            {
                ChangeState(STATE_SHOW_OPPO);
            }
            else
            {
                time += Time.deltaTime;
                
                // After 58 seconds of rolling without the wheel finishing, a toast is shown and
                // the versus-online scene's back-button handling runs.
                if(time > 58)
                {
                    // timeout
                    Platform.ShowToast(104);
                    vsOnlineScene.OnButtonClick(Var.BUTTON_BACK);
                }
                
            }
            ShowTimeCountingDown();
        }
        else if (state == STATE_SHOW_MONEY)
        {
            totalTime += Time.deltaTime;
            if(totalTime > timeCoinLast)
            {
                GameHelper.GotoGameScene(GameMode.VsOnline);
            }
            else
            {
                // With timeCoinLast at 2.1 the ratio is totalTime / 1.6, so the light turns on at
                // 1.6 s and the game scene loads after 2.1 s; the active check stops it from being
                // switched on again every frame.
                float ratio = totalTime  / (timeCoinLast - 0.5f);
                if(ratio >= 1 && !rewardLight.active)
                {
                    rewardLight.SetActiveRecursively(true);
                }
            }
        }
    }
}
