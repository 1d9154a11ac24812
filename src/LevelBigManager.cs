/*
 * Builds and drives a horizontal carousel of five scene cards with a row of dots and left/right
 * arrows. Update calls Init whenever initliazed is false, which happens on the first frame, after
 * OnEnable and after ReInit. Init reads per-scene progress from GameVar, decides each scene's lock
 * state, stores the results in scene_list and level_list, and instantiates one card per scene
 * through AddItem(data, Id). Cards are named by their slot number, so Update can parse the name of
 * the object UICenterOnChild has centred and keep index and the dots in step with swipes. Arrow
 * presses go through OnButtonClick to SetIndex, and card taps go through OnItemClick to
 * levelScene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listens to the two arrow buttons, registered with ids 0 and 1 in Awake, and to card taps from
/// the ItemClicker components it wires up.
/// </summary>
public class LevelBigManager: MonoBehaviour, OnButtonClickListener, OnItemClickerListener{

	public LevelScene levelScene;
	public UIScrollView scrollView;
	public GameObject itemResource;
	public GameObject itemPaddingResource;
	/// <summary>
	/// False means the next Update rebuilds all cards; OnEnable and ReInit reset it.
	/// </summary>
	private bool initliazed;
	public bool scroll_to_end;
	/// <summary>
	/// Highest scene index unlocked by the main rule in Init, or -1 if none; the Christmas rule for
	/// the fifth scene reads it.
	/// </summary>
	private int last_unlock_level;
	
	private float timer;

	/// <summary>
	/// Holds the same LevelBigData objects as scene_list, in slot order; OnItemClick searches it by
	/// levelIndex.
	/// </summary>
	private List<LevelBigData> level_list = new List<LevelBigData>();
	/// <summary>
	/// Filled in Awake from Resources and read by the position-based AddItem overload.
	/// </summary>
	private Texture2D[] sceneTexture = new Texture2D[5];

    /// <summary>
    /// Card instances by slot, filled by AddItem(data, Id); SetIndex centres on these, so Init must
    /// have run first.
    /// </summary>
    public GameObject[] item = new GameObject[5];
    public UICenterOnChild centeronchild;
    /// <summary>
    /// Slot of the card currently shown, from 0 to 4.
    /// </summary>
    private int index = 0;
 	public UISprite[] dot;
    public UIButton buttonleft;
    public UIButton buttonright;

    private LevelBigData[] scene_list = new LevelBigData[5];

    /// <summary>
    /// Builds one card for slot Id and places it at Id times the prefab's widget width, so slots
    /// sit side by side from x = 0; for a 600-wide prefab, slot 3 lands at x = 1800.
    /// </summary>
    private void AddItem(LevelBigData data,int Id)
    {
        //step1: 实例化GameObject
        GameObject item = Instantiate(itemResource) as GameObject;
        this.item[Id] = item;
        // Update parses this name back with int.Parse to learn which slot is centred, so it must
        // stay the bare slot number.
        item.name = Id.ToString();

        //设置相关参数
        GameObject go = item.transform.Find("Content").gameObject;

        go.GetComponent<UIDragScrollView>().scrollView = scrollView;
        go.GetComponent<ItemClicker>().itemClickListener = this;
        // The clicker reports the 1-based levelIndex, not the slot, and that is what OnItemClick
        // matches on.
        go.GetComponent<ItemClicker>().id = data.levelIndex;

        float pos = item.GetComponent<UIWidget>().width;
        Transform trans = item.transform;
        // Parenting to this transform makes the card a child that Clear later destroys.
        trans.parent = transform;
        trans.localPosition = new Vector3(Id * pos, 0, 0);
        trans.localScale = Vector3.one;

        UISprite upper = trans.Find("bgShadowUpper").GetComponent<UISprite>();
        UISprite lower = trans.Find("bgShadowDown").GetComponent<UISprite>();
        UISprite locked = trans.Find("Content/lock").GetComponent<UISprite>();
        UISprite all_pass = trans.Find("Content/pass").GetComponent<UISprite>();


        UITexture image = trans.Find("Content/levelImage").GetComponent<UITexture>();
        UILabel passLevelCount = trans.Find("Content/levelCountText").GetComponent<UILabel>();
        UILabel name = trans.Find("Content/levelName/Label").GetComponent<UILabel>();
        UILabel starCount = trans.Find("Content/stars/Label").GetComponent<UILabel>();
        UILabel medalCount = trans.Find("Content/stars/medalCount").GetComponent<UILabel>();
        UISprite medal = trans.Find("Content/stars/medal").GetComponent<UISprite>();
        // levelIndex is 1-based, hence the minus one for the zero-based picture and name tables.
        image.mainTexture = VersionManage.Instance.SceneBigPicture[data.levelIndex - 1];
        name.text =   (data.index + 1) + ". " + VersionManage.Instance.SceneName[data.levelIndex - 1];
        name.color = Color.white;
        if (data.locked)
        {
            // Locked cards stay clickable too, so OnItemClick and SelectLevelBig also receive taps
            // on locked scenes.
            go.GetComponent<ItemClicker>().enabled = true;
            go.GetComponent<UIButtonScale>().enabled = true;

            lower.enabled = false;
            upper.enabled = true;
            locked.enabled = true;

            passLevelCount.enabled = false;
            all_pass.enabled = false;
            // A locked card shows the star requirement from Var.LEVEL_PASS_STAR_COUNT for this
            // scene instead of the star tally.
            starCount.text = Var.LEVEL_PASS_STAR_COUNT[data.levelIndex - 1] + " OF PREVIOUSE SCENE TO UNLOCK";
            medal.gameObject.active = false;
            medalCount.gameObject.active = false;
        }
        else
        {
            go.GetComponent<ItemClicker>().enabled = true; 
            go.GetComponent<UIButtonScale>().enabled = true; 
           
            lower.enabled = true;
            upper.enabled = false;
            locked.enabled = false;

            passLevelCount.enabled = false;
            all_pass.enabled = false;
            // The denominators 75, 25 and 30 are fixed here rather than read from level data.
            starCount.text = data.starGet + "/" + 75;
            medalCount.text = data.medalGet + "/25";
            medal.gameObject.active = true;
            medalCount.gameObject.active = true;
            // Exactly 30 passed small levels, the number Init scans per scene, counts as complete,
            // so the pass badge replaces the n/30 counter.
            if (data.passLevel == 30)
            {
                passLevelCount.enabled = false;
                all_pass.enabled = true;
            }
            else
            {
                passLevelCount.enabled = true;
                all_pass.enabled = false;
                passLevelCount.text = data.passLevel + "/" + 30;
            }
        }
    }


    /// <summary>
    /// Lights the dot at index and darkens the rest, then hides the left arrow on slot 0 and the
    /// right arrow on slot 4.
    /// </summary>
    void updatedotState(int index)
    {
        for (int i = 0; i < dot.Length; i++)
        {
            if (i == index)
            {
				dot[i].spriteName = "dot_light";
            }
            else
            {
                dot[i].spriteName = "dot_black";
            }
        }
        buttonleft.gameObject.SetActive(index != 0);
        buttonright.gameObject.SetActive(index != 4);
    }

	//向现有Grid中添加新的GameObject及数据
	private float AddItem(LevelBigData data,float pos,int width)
	{

		//step1: 实例化GameObject
		GameObject item = Instantiate(itemResource) as GameObject;
		
		//设置相关参数
		GameObject go = item.transform.Find("Content").gameObject;
		
		go.GetComponent<UIDragScrollView>().scrollView = scrollView;
		go.GetComponent<ItemClicker>().itemClickListener = this;
		go.GetComponent<ItemClicker>().id = data.levelIndex;
		
		float item_width = item.GetComponent<UIWidget>().width;
		Transform trans = item.transform;
		trans.parent = transform;
		// pos is the card's left edge: the centre goes half a width to the right, and pos plus the
		// width is returned as the next left edge; with pos 0 and width 400, the centre is 200 and
		// 400 is returned.
		trans.localPosition = new Vector3(pos + item_width/2, 0, 0);
		trans.localScale = Vector3.one;
		
		// item_width was read before this resize, so the centre and the returned advance use the
		// prefab width while the outer widget becomes two units wider than the content.
		trans.GetComponent<UIWidget>().width = width + 2;
		go.GetComponent<UIWidget>().width = width;
		
		UISprite upper = trans.Find("bgShadowUpper").GetComponent<UISprite>();
		UISprite lower = trans.Find("bgShadowDown").GetComponent<UISprite>();
		UISprite locked = trans.Find("Content/lock").GetComponent<UISprite>();
		UISprite all_pass = trans.Find("Content/pass").GetComponent<UISprite>();
		
		
		UITexture image = trans.Find("Content/levelImage").GetComponent<UITexture>();
		UISprite pass = trans.Find("Content/pass2").GetComponent<UISprite>();
		UILabel passLevelCount = trans.Find("Content/levelCountText").GetComponent<UILabel>();
		UILabel name = trans.Find("Content/levelName/Label").GetComponent<UILabel>();
		UILabel starCount = trans.Find("Content/stars/Label").GetComponent<UILabel>();
		UILabel medalCount = trans.Find("Content/stars/medalCount").GetComponent<UILabel>();
		UISprite medal = trans.Find("Content/stars/medal").GetComponent<UISprite>();
		
		// Takes the textures loaded in Awake and Var.sceneNames, whereas the slot-based overload
		// reads VersionManage.
		image.mainTexture = sceneTexture[data.levelIndex - 1];
		name.text =  (data.index + 1) + ". " + Var.sceneNames[data.levelIndex - 1];
		name.color = Color.white;
		if(data.locked)
		{
			go.GetComponent<ItemClicker>().enabled = true;
			go.GetComponent<UIButtonScale>().enabled = true;
			
			lower.enabled = false;
			upper.enabled = true;
			locked.enabled = true;
			
			pass.enabled = false;
			passLevelCount.enabled = false;
			all_pass.enabled = false;
			starCount.text = Var.LEVEL_PASS_STAR_COUNT[data.levelIndex - 1] + " TO UNLOCK";
			medal.gameObject.active = false;
			medalCount.gameObject.active = false;
		}
		else
		{
			go.GetComponent<ItemClicker>().enabled = true; 
			go.GetComponent<UIButtonScale>().enabled = true; 
			
			lower.enabled = true;
			upper.enabled = false;
			locked.enabled = false;
			
			pass.enabled = false;
			passLevelCount.enabled = false;
			all_pass.enabled = false;
			starCount.text = data.starGet + "/" + 75;
			medalCount.text = data.medalGet + "/25";
			medal.gameObject.active = true;
			medalCount.gameObject.active = true;
			if(data.passLevel == 30)
			{
				pass.enabled = false;
				passLevelCount.enabled = false;
				all_pass.enabled = true;
			}
			else
			{
				// Here the pass2 sprite goes along with the counter and shows whenever the scene
				// is unlocked but not complete.
				pass.enabled = true;
				passLevelCount.enabled = true;
				all_pass.enabled = false;
				passLevelCount.text = data.passLevel + "/" + 30;
			}
		}		
		return pos + item_width;
	}

	/// <summary>
	/// Places a padding prefab using the same left-edge convention as the position-based AddItem
	/// and returns the next free x.
	/// </summary>
	private float AddItemPadding(float pos)
	{
		GameObject item = Instantiate(itemPaddingResource) as GameObject;
		
		//设置相关参数
		item.GetComponent<UIDragScrollView>().scrollView = scrollView;
		
		float item_width = item.GetComponent<UIWidget>().width;
		Transform trans = item.transform;
		trans.parent = transform;
		trans.localPosition = new Vector3(pos + item_width/2, 0, 0);
		trans.localScale = Vector3.one;
		
		return pos + item_width;
	}
	/// <summary>
	/// Frees unused assets first, then loads the five scene textures by numbered resource name; the
	/// button ids 0 and 1 registered here are the cases OnButtonClick handles.
	/// </summary>
	void Awake()
	{        
		Resources.UnloadUnusedAssets();

		for(int i = 0;i < 5;i++)
		{
			sceneTexture[i] = (Texture2D)Resources.Load("changjing" + (i+1),typeof(Texture2D));

		}
        GameHelper.InitButtonClickListener(buttonleft.gameObject, 0, this);
        GameHelper.InitButtonClickListener(buttonright.gameObject, 1, this);
    }

    public void OnButtonClick(int buttonId)
    {
        switch (buttonId)
        {
            case 0:
                SetIndex(index-1);
                break;
            case 1:
                SetIndex(index + 1);
                break;

        }
    }
    /// <summary>
    /// Wraps the slot, so -1 becomes 4 and 5 becomes 0, then centres the carousel on that card and
    /// refreshes the dots and arrows.
    /// </summary>
    private void SetIndex(int index)
    {
        this.index = index;
        if (this.index < 0)
        {
            this.index = 4;
        }
        else if (this.index >= 5)
        {
            this.index = 0;
        }
        centeronchild.CenterOn(item[this.index].transform);
        updatedotState(this.index);

    }

	/// <summary>
	/// Empties the data list and destroys every child card. Unity's Destroy takes effect at the end
	/// of the frame, so childCount stays stable while this loop runs by index.
	/// </summary>
	private void Clear()
	{
		level_list.Clear();
		
		for(int i=0; i<transform.childCount;i++)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Runs once per reset: it recomputes all five scenes from saved progress and rebuilds their
	/// cards.
	/// </summary>
	private void Init()
	{
        
        if (!initliazed)
        {
            initliazed = true;
            Clear();
            // Holds the previous scene's star total. It is reassigned at the end of each
            // iteration, so each requirement is compared with the scene just before, not with a
            // running sum.
            int maxCount = 0;

            {
                Festivals festival = GameHelper.GetFestivalType();
             
                this.last_unlock_level = -1;
                for (int i = 0; i < 5; i++)
                {
                    LevelBigData newData = new LevelBigData(i);
                    newData.levelIndex = i + 1;
                    newData.passLevel = GameVar.GetLevelSmallUnlockCount(i);//每个句柄的大关闯关数
                    newData.starGet = GameVar.GetLevelSmallStartCountTotal(i);//每个句柄得到的星星总数
                    newData.medalGet = 0;
                    // A scene unlocks if it is the first, if the previous scene's stars reach its
                    // requirement, or if GameVar reports it unlocked; with 48 stars in scene 0 and
                    // a requirement of 40 for scene 1, scene 1 opens.
                    if (i == 0 || maxCount >= Var.LEVEL_PASS_STAR_COUNT[i]||GameVar.GetLevelBigLockStatus(i))
                    {
                        newData.locked = false;
                        this.last_unlock_level = i;
                        // Medals are counted only for scenes opened by this branch. A normal-map
                        // level whose best score reaches scoreTargetMax earns one, and the lookup
                        // uses the global level index i * 30 + j.
                        for (int j = 0; j < 30; j++)
                        {
                            DataLevel data = LevelLoader.getNewLevel(i * 30 + j);
                            if (data != null)
                            {
                                int starGet = GameVar.GetLevelHighestScore(i, j);//每难度得分最大值
                                if (data.mapType == LevelLoader.MAP_TYPE_NORMAL && starGet >= data.scoreTargetMax)
                                {
                                    newData.medalGet++;
                                }
                            }
                        }
                    }
                    else if (i == 4)
                    {                       
                        if (festival == Festivals.Christmas)
                        {
                            if (this.last_unlock_level >= 2)
                            {
                                newData.locked = false;
                            }
                            else
                            {
                                newData.locked = true;
                            }
                        }
                        else
                        {
                            newData.locked = newData.passLevel > 0 ? false : true;
                        }
                    }
                    else
                    {
                        newData.locked = true;

                    }

                    maxCount = newData.starGet;                    
                    // UNLOCKALL overrides every rule above, but it adds no medals to scenes that
                    // took a locked path.
                    if (GameHelper.UNLOCKALL)
                    {
                        newData.locked = false;
                    }
                    scene_list[i] = newData;
                }
            }
            // Cards are built in slot order, so the slot number and the array index match for
            // SetIndex and Update.
            for (int i = 0; i < scene_list.Length; i++)
            {
                LevelBigData _newData = scene_list[i];
                level_list.Add(_newData);
                
                AddItem(_newData,i);
            }
            updatedotState(index);
        }
	}
	/// <summary>
	/// Enabling the object discards old cards and data; the rebuild happens in the next Update.
	/// </summary>
	void OnEnable()
	{
		initliazed = false;
		Clear();
	}
	
	/// <summary>
	/// Finds the tapped scene's data by its 1-based levelIndex; if none matches, SelectLevelBig
	/// receives null.
	/// </summary>
	public void OnItemClick(int scrollViewId, int itemId)
	{
        LevelBigData tmpData = null;
		foreach (LevelBigData data in level_list)
		{
			if (data.levelIndex == itemId)
			{
				tmpData = data;
				break;
			}
		}
		levelScene.SelectLevelBig(itemId, tmpData);
	}

    /// <summary>
    /// Only marks the carousel stale; the next Update runs Init, which clears the old cards itself.
    /// </summary>
    public void ReInit()
    {
        initliazed = false;
    }
 
    void Update()
    {
        if (!initliazed)
        {
            Init();
        }
        // Keeps index in step with drags: the centred card's name is its slot, so a swipe that
        // centres another card updates index and the dots without going through SetIndex.
        if (this.centeronchild.mCenteredObject != null)
        {
            int current_index = int.Parse(this.centeronchild.mCenteredObject.name);
            if (current_index != index)
            {
                index = current_index;
                updatedotState(index);

            }
        }
    }
}
