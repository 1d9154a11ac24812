/// <summary>
/// Holds one level button's display state; LevelSmallManager.OnEnable builds it and AddItem draws
/// it.
/// </summary>
internal class LevelSmallData
{
	public int levelIndex;
	public bool locked;
	public int mapType;
	public int starCount;
	public int cupStatus;
}
