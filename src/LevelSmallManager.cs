/*
 * Refills the small-level map each time it is enabled. It shows the active season's background,
 * places a marker on the furthest unlocked level once and scrolls to it. It then builds a
 * LevelSmallData for each of 150 levels from saved progress and LevelLoader and draws it onto the
 * matching object in smallLevels. Each button's ItemClicker reports its zero-based index to
 * OnItemClick, which opens the ready dialog or passes the level to LevelScene.SelectLevelSmall.
 */
using System;
using UnityEngine;

public class LevelSmallManager : MonoBehaviour, OnItemClickerListener
{
	public UIScrollView scrollView;
	public GameObject itemResource;
	public LevelScene levelScene;
	public DialogReady dialogReady;
	public GameObject[] smallLevels ;
	public GameObject[] lines;
	private GameObject  index;
    public GameObject[] MapBg;
	
	#region Function
	
	/// <summary>
	/// Skips items whose index has no object in smallLevels.
	/// </summary>
	private void AddItem(LevelSmallData item, int index)
	{
		if( index >= smallLevels.Length )
			return ;
		
		GameObject obj = smallLevels[index] ;
		
		obj.GetComponent<UIDragScrollView>().scrollView = scrollView; 
		
		//获本items的参数
		Transform objTransform = obj.transform;
		
		ItemClicker itemClicker = obj.GetComponent<ItemClicker>();
		itemClicker.itemClickListener = this;
		itemClicker.scrollViewId = 1;
		itemClicker.id = index;	//记录本items的id
		
		UISprite spriteBg = objTransform.Find("GameObject/bg").GetComponent<UISprite>();	
		UISprite spriteStar = objTransform.Find("GameObject/star").GetComponent<UISprite>();
		UISprite spriteLock = objTransform.Find("GameObject/lock").GetComponent<UISprite>();
		UILabel labelLevel = objTransform.Find("GameObject/level").GetComponent<UILabel>();
		UISprite spriteCup = objTransform.Find("GameObject/cup").GetComponent<UISprite>();
		labelLevel.text = string.Empty + item.levelIndex;
		
		// Levels with starCount -1, and reward or gift maps, show no stars. Otherwise stars up to
		// starCount use "star1" and the rest "star2", so starCount 2 gives star1, star1, star2.
		if (item.starCount == -1 || item.mapType == LevelLoader.MAP_TYPE_REWARD || item.mapType == LevelLoader.MAP_TYPE_GIFT)
		{
			objTransform.Find("GameObject/star1").gameObject.SetActiveRecursively(false);
			objTransform.Find("GameObject/star2").gameObject.SetActiveRecursively(false);
			objTransform.Find("GameObject/star3").gameObject.SetActiveRecursively(false);
		}
		else
		{
			for (int star_index = 1; star_index < 4; ++star_index)
			{
				GameObject star = objTransform.Find("GameObject/star" + star_index).gameObject;
				star.SetActiveRecursively(true);
				if (star_index <= item.starCount)
				{
					star.GetComponent<UISprite>().spriteName = "star1";
				}
				else
				{
					star.GetComponent<UISprite>().spriteName = "star2";
				}
			}
		}
		
		// A locked item has its clicker disabled, so it never reaches OnItemClick.
		if( item.locked )
		{
			obj.GetComponent<ItemClicker>().enabled = false;
			obj.GetComponent<UIPlayAnimation>().enabled = false;
			spriteBg.spriteName = "guanka5";
			spriteLock.enabled = true;
			labelLevel.enabled = false;
		}
		else
		{
			obj.GetComponent<ItemClicker>().enabled = true;
			obj.GetComponent<UIPlayAnimation>().enabled = true;
			spriteBg.spriteName = "guanka_3";
			spriteLock.enabled = false;
			labelLevel.enabled = true;
		}
		// A cupStatus of 0 hides the cup, 1 shows "jiangpai" and any other value shows
		// "jiangpai1".
		if (item.cupStatus == 0)
		{
			spriteCup.gameObject.SetActiveRecursively(false);
		}
		else
		{
			spriteCup.gameObject.SetActiveRecursively(true);
			if (item.cupStatus == 1)
			{
				spriteCup.spriteName = "jiangpai";
			}
			else
			{
				spriteCup.spriteName = "jiangpai1";
				spriteCup.transform.Find("Sprite").gameObject.SetActiveRecursively(false);//去除奖杯
			}
		}

		if (item.mapType == LevelLoader.MAP_TYPE_REWARD || item.mapType == LevelLoader.MAP_TYPE_GIFT)
		{
			spriteStar.enabled = true;
			labelLevel.color = Color.white;
		}
		else
		{
			spriteStar.enabled = false;
		}
	}
	
	public void OnEnable()
	{    
        if (VersionManage._instance.Winter)
        {
            // Each season flag hides the MapBg entries before the last one and then activates its
            // own; the loop never touches the last entry.
            for (int i = 0; i < MapBg.Length - 1;i++ )
            {
                MapBg[i].SetActive(false);
            }
            MapBg[3].SetActive(true);
        }
        if (VersionManage._instance.Antumn)
        {
            for (int i = 0; i < MapBg.Length-1; i++)
            {
                MapBg[i].SetActive(false);
            }
            MapBg[2].SetActive(true);
        }
        if (VersionManage._instance.Summer)
        {
            for (int i = 0; i < MapBg.Length - 1; i++)
            {
                MapBg[i].SetActive(false);
            }
            MapBg[1].SetActive(true);
        }
        if (VersionManage._instance.Spring)
        {
            for (int i = 0; i < MapBg.Length - 1; i++)
            {
                MapBg[i].SetActive(false);
            }
            MapBg[0].SetActive(true);
        }
		int levelUnlocked = GameVar.GetNewLevelSmallUnlockCount();
		// The marker is created only once, and later enables leave it where it is. Its position is
		// clamped to index 148, so 160 unlocked levels still put it on item 148.
		if (index == null)
		{
			int idx = levelUnlocked;
			if( levelUnlocked >= 148 )
				idx = 148;

			index = UnityEngine.Object.Instantiate(Resources.Load("index")) as GameObject ;
			
			index.transform.parent = smallLevels[idx].transform ;
			index.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
			
			
			// Moves the view and the clip offset so the marked level is on screen.
			Vector3 v = transform.position ;
			v.x = -smallLevels[idx].transform.position.x ;
			transform.position = v ;
			
			UIPanel panel = GetComponent<UIPanel>() ;
			Vector2 va = panel.clipOffset ;
			panel.clipOffset = new Vector2(smallLevels[idx].transform.localPosition.x, va.y);
										
		}
		 
		// Lines from index levelUnlocked onward lose their active highlight, and the loop stops at
		// the first null line.
		for (int i = 0; i < lines.Length; ++i)
		{
			if (i >= levelUnlocked)
			{
				if( lines[i] == null )
					break ;
				
				lines[i].transform.FindChild("activeline").transform.gameObject.SetActive(false);
			}
		}
		const int nSmallLevel = 150; // fixed
		for (int i = 0; i < nSmallLevel; i ++)
		{
			LevelSmallData smallLevel = new LevelSmallData();
			smallLevel.levelIndex = i + 1;
			// Index i is open when i <= levelUnlocked, so 5 opens indices 0 to 5; UNLOCKALL opens
			// every level.
			smallLevel.locked = i > levelUnlocked;
			
			if (GameHelper.UNLOCKALL) smallLevel.locked = false;
			
			/// convert to new data
			DataLevel current_level = LevelLoader.getNewLevel( i );
			smallLevel.mapType = current_level.mapType;
			// Stars and cup are read only for unlocked normal maps. The cup is 1 when the best
			// score reaches scoreTargetMax, 0 with no score and 2 otherwise.
			smallLevel.starCount = smallLevel.locked || smallLevel.mapType != LevelLoader.MAP_TYPE_NORMAL ? -1 : GameVar.GetNewLevelSmallStarCount(i);
			int highestScore = GameVar.GetNewLevelHighestScore(i);
			smallLevel.cupStatus = smallLevel.locked || smallLevel.mapType != LevelLoader.MAP_TYPE_NORMAL ? 0 : ((highestScore >= current_level.scoreTargetMax) ? 1 : (highestScore == 0 ? 0 : 2));
			
			//当前最大等级还没有通关，把星星和奖杯设为0时，显示为锁
			if( highestScore == 0 && smallLevel.starCount == 0 )
			{
				smallLevel.starCount = -1;
			}
			AddItem(smallLevel, i);
		}
	}

	/// <summary>
	/// Once past the first levels (GameVar big level above 0 or small level 3 or more), a click
	/// opens the ready dialog for that item; before that it starts the level at once.
	/// </summary>
	public void OnItemClick(int scrollViewId, int itemId)
	{
		if (GameVar.levelBig > 0 || GameVar.levelSmall >= 3)
		{
			dialogReady.gameObject.SetActiveRecursively(true);
			dialogReady.init(itemId);
		}
		else
		{
			levelScene.SelectLevelSmall(itemId);
		}
	}
	#endregion 
}
