/// <summary>
/// One achievement task of the task table; id = id_big * 100 + id_small.
/// </summary>
public class ItemTask
{
	public const int TASK_BIG_COMPLATE1 = 1;
	public const int TASK_BIG_COMPLATE5 = 5;
	public const int TASK_BIG_GET1ST = 6;
	public const int TASK_BIG_WIN = 10;
	public const int TASK_BIG_WIN_ROW = 11;
	public const int TASK_BIG_LEVEL = 12;
	public const int TASK_BIG_LOGIN_DAY = 13;

	public int id;
	public int id_big;
	public int id_small;
	public int icon_index;
	public int count;
	public int reward;
	public string desp;
	public string name;
}
