/*
 * Shows a scrollable list of achievements and lets the player claim their rewards. Each time the
 * dialog is enabled it clears the grid, walks the task list once, and adds one row per run of
 * tasks that share an id_big. Each row shows the first task of its run, moved on to a later
 * id_small only while the shown task's reward is already collected. A row compares the player's
 * progress counter with the task count to choose between a check mark, an enabled claim button and
 * a disabled one. Claiming records the task, rebuilds the list, adds the coins and saves.
 */
using UnityEngine;

public class DialogAchievements : MonoBehaviour, OnButtonClickListener {
    public UIButton buttonClose;
	public GameObject itemPrefab;
	public UIGrid grid;

	private static DialogAchievements _instance;
	public MenuScene menuScene;
	/// <summary>
	/// Creates a prefab row under the grid and fills it through fixed child paths, so renaming
	/// children in the prefab breaks these Find calls.
	/// </summary>
	private void AddItem(ItemTask task) {
		Transform mTransform = NGUITools.AddChild(grid.gameObject, itemPrefab).transform;
		UISprite icon = mTransform.Find("ItemAchievement").GetComponent<UISprite>();
		UISprite check = mTransform.Find("check").GetComponent<UISprite>();
		UILabel count = mTransform.Find("ItemAchievement/count").GetComponent<UILabel>();

		UILabel labelDesp = mTransform.Find("desp").GetComponent<UILabel>();
		UILabel labelDetail = mTransform.Find("coin").GetComponent<UILabel>();
        UILabel money = mTransform.Find("Sprite/money").GetComponent<UILabel>();
		UIButton button = mTransform.Find("Sprite").GetComponent<UIButton>();
        
		count.gameObject.SetActive(false);

        //特殊处理
        if (task.id_big <= ItemTask.TASK_BIG_COMPLATE5)
        {
            // Big ids up to TASK_BIG_COMPLATE5 index the atlas and scene arrays with id_big - 1,
            // so those ids are 1-based; id_big 1 reads element 0.
            icon.spriteName = VersionManage.Instance.taskAtlasname[task.id_big-1];
            labelDesp.text = string.Format(task.desp, VersionManage.Instance.SceneName[task.id_big - 1]);
        }
        else
        {
            icon.spriteName = "task" + task.icon_index;
		    labelDesp.text = task.desp;
        }
        money.text = task.reward.ToString();

		ItemManager itemManager =	ItemManager.Instance();
		// Progress stays -1 when id_big matches none of the branches below.
		int selfNums = -1;
        if (task.id_big == ItemTask.TASK_BIG_LOGIN_DAY)
        {
            selfNums = GameVar.GetMaxLoginDays();
        }
        else if (task.id_big == ItemTask.TASK_BIG_LEVEL)
            selfNums = itemManager.GetLevel(0);
        else if (task.id_big == ItemTask.TASK_BIG_WIN)
            selfNums = itemManager.GetPlayer(0).wins;
        else if (task.id_big == ItemTask.TASK_BIG_WIN_ROW)
            selfNums = itemManager.GetPlayer(0).max_win_streak;
        else if (task.id_big <= ItemTask.TASK_BIG_COMPLATE5 && task.id_big >= ItemTask.TASK_BIG_COMPLATE1)
            selfNums = GameVar.GetScenePlayCount(task.id_big - 1);
        else if (task.id_big <= 9 && task.id_big >= ItemTask.TASK_BIG_GET1ST)
        {
            // The ring index is offset by 8: id_big equal to TASK_BIG_GET1ST reads ring count 8,
            // the next id reads 9.
            selfNums = GameVar.GetRingCount(task.id_big - ItemTask.TASK_BIG_GET1ST + 8);
        }
        // Shows progress against the goal, for example 3/10.
        labelDetail.text = selfNums + "/" + task.count;

		// A collected task shows only the check mark, and its button is hidden so it can't be
		// claimed twice.
		if (itemManager.IsTaskAwardCollected(task.id)) {
			check.gameObject.SetActiveRecursively(true);
            button.gameObject.SetActiveRecursively(false);
        }
        else{
            check.gameObject.SetActiveRecursively(false);
			if (selfNums >= task.count) {
				button.gameObject.SetActiveRecursively(true);
                button.state = UIButtonColor.State.Normal;
                button.isEnabled = true;
                // The click id is the task id plus 1000, so task 5 reports 1005 and never clashes
                // with the close button's id 0.
                GameHelper.InitButtonClickListener(button, task.id + 1000, this);
			}
			else {
				button.gameObject.SetActiveRecursively(true);
                button.state = UIButtonColor.State.Disabled;
                button.isEnabled = false;
			}
		}
	}

    void Awake()
    {
        // The static instance is set only here, so Instance() returns null until a dialog has
        // woken.
        _instance = this;
        GameHelper.InitButtonClickListener(buttonClose, 0, this);
    }
	public static DialogAchievements Instance(){
		return _instance;
	}
    public void OnButtonClick(int buttonId)
    {
        if (buttonId == 0)
        {
            GameHelper.DismissDialog(gameObject);
            // If the gun-show flag was set on the level scene, closing hands back to its shop
            // panel and clears the flag.
            if(LevelScene.Instance() != null && LevelScene.Instance().GetIsGunShow())
            {
                LevelScene.Instance().SetIsGunShow(false);
                LevelScene.Instance().panelShop.SetActive(true);
            }
            if (LevelScene.Instance() != null)
                LevelScene.Instance().setRedPoint();
			if (menuScene != null)
			{
				menuScene.SetRedPoint();
			}
        }
        //成就确认领取奖励
        if(buttonId >= 1000)
        {
            
            // Reverses the 1000 offset set in AddItem.
            int taskId = buttonId - 1000;
            // Ignores repeated clicks on a task whose reward is already recorded.
            if (!ItemManager.Instance().IsTaskAwardCollected(taskId))
            {
                ItemManager.Instance().GetAchievements(0).Add(taskId);
                // Rebuilds the rows right after the id is added, so the claimed task now shows its
                // check mark.
                Instance().OnCollectSuccess();
                // The reward is read from the task list, and the same amount is given to
                // ItemManager and to the saved coins.
                int rewardCount = GetTaskReward(taskId);
                ItemManager.Instance().SetReward(rewardCount, 0);
                GameVar.SaveCoins(rewardCount);
                ItemManager.Instance().SaveSelfAchiv();
            }
            
        }
    }

    /// <summary>
    /// Linear search by task id; an unknown id yields 0 coins.
    /// </summary>
    private int GetTaskReward(int _taskId)
    {
        ItemTask[] tasks = LevelLoader.taskList;
        for (int i = 0; i < tasks.Length; i++)
        {
            if (_taskId == tasks[i].id)
            {
                return tasks[i].reward;
            }
        }
        return 0;
    }

    public void OnCollectSuccess()
    {
        this.OnEnable();
    }

    /// <summary>
    /// Counts claimable rows, using the same grouping walk as OnEnable, with isCollectTask in place
    /// of AddItem.
    /// </summary>
    public int HaveAchievementCollect()
    {
        int tasksNum = 0;
        ItemTask[] tasks = LevelLoader.taskList;
        if (tasks != null)
        {
			ItemTask groupTask = null;
            for (int i = 0; i < tasks.Length; i++)
            {
                ItemTask item = tasks[i];
                if (item != null)
                {
					if (groupTask != null)
					{
						if (groupTask.id_big != item.id_big)
						{
							if (isCollectTask(groupTask))
							{
								tasksNum+=1;
							}
							groupTask = null;
						}
					}
					// Starts a new group, or moves to a later task of the same group once the
					// current one is collected. A later entry with a lower id_small is skipped.
					if (groupTask == null 
                        || (item.id_big == groupTask.id_big 
						&& item.id_small > groupTask.id_small && ItemManager.Instance().IsTaskAwardCollected(groupTask.id)))
                    {
                        groupTask = item;
                    }
                }
            }
			if (groupTask != null)
			{
				if (isCollectTask(groupTask))
				{
					tasksNum+=1;
				}
			}
        }
		return tasksNum;
    }

	/// <summary>
	/// Repeats AddItem's progress lookup, so the badge count and the buttons agree only while both
	/// copies stay the same.
	/// </summary>
	public bool isCollectTask(ItemTask task)
	{
		ItemManager itemManager =	ItemManager.Instance();
		int selfNums = -1;
		if (task.id_big == ItemTask.TASK_BIG_LOGIN_DAY) 
		{
			selfNums = GameVar.GetMaxLoginDays();
		}
		else if (task.id_big == ItemTask.TASK_BIG_LEVEL)
			selfNums = itemManager.GetLevel(0);
		else if (task.id_big == ItemTask.TASK_BIG_WIN)
			selfNums = itemManager.GetPlayer(0).wins;
		else if (task.id_big == ItemTask.TASK_BIG_WIN_ROW)
			selfNums = itemManager.GetPlayer(0).max_win_streak;
		else if (task.id_big <= ItemTask.TASK_BIG_COMPLATE5 && task.id_big >= ItemTask.TASK_BIG_COMPLATE1) {
			selfNums = GameVar.GetScenePlayCount(task.id_big - 1);
        }
		else if (task.id_big <= 9 && task.id_big >= ItemTask.TASK_BIG_GET1ST) {
			selfNums = GameVar.GetRingCount(task.id_big - ItemTask.TASK_BIG_GET1ST + 8);
		}
			
			// A task is claimable only if it is uncollected and its progress has reached the
			// count.
			if (itemManager.IsTaskAwardCollected(task.id)) {
                return false;
            }
            else{
                if (selfNums >= task.count) {
                    return true;
                }
            }
        return false;
	}

    //生成当前父节点所有子节点
    void OnEnable()
    {
        // DestroyImmediate makes childCount drop at once; with a deferred Destroy this loop would
        // never end.
        while (grid.transform.childCount > 0)
        {
            DestroyImmediate(grid.transform.GetChild(0).gameObject);
        }

		ItemTask[] tasks = LevelLoader.taskList;
        if (tasks != null)
        {
			ItemTask groupTask = null;
			for (int i = 0; i < tasks.Length; i++)
			{
				ItemTask item = tasks[i];
				if (item != null)
				{
					if (groupTask != null)
					{
						if (groupTask.id_big != item.id_big)
						{
							AddItem(groupTask);
							groupTask = null;
						}
					}
					if (groupTask == null 
						|| (item.id_big == groupTask.id_big 
					    && item.id_small > groupTask.id_small && ItemManager.Instance().IsTaskAwardCollected(groupTask.id)))
					{
						groupTask = item;
					}
				}
			}
			// The last group has no following id_big to close it, so its row is added here.
			if (groupTask != null)
			{
				AddItem(groupTask);
			}
			// New children are not laid out until the grid repositions.
			grid.repositionNow = true;
			grid.Reposition();
        }
    }
}
