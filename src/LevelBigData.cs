/// <summary>
/// One scene card of the stage carousel: its progress and whether it is locked.
/// </summary>
public class LevelBigData
{
	public int index;
	public int levelIndex;
	public int passLevel;
	public int starGet;
	public int medalGet;
	public bool locked;

	public LevelBigData(int index)
	{
		this.index = index;
	}
}
