/// <summary>
/// One level's settings, filled by LevelLoader from the level and challenge tables.
/// </summary>
public class DataLevel
{
	public int scoreTarget;
	public int scoreTargetMax;
	public int target9Count;
	public int target10Count;
	public int bullEyeCount;
	public int missCount;
	public int arrowCount;
	public int arrowCountMax;
	public int targetType;
	public int mapType;
	public int coinReward;
	public float airSpeedMin;
	public float airSpeedMax;
	public float targetPosX;
	public float targetPosY;
	public float targetMoveSpeedX;
}
