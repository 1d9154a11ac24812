/// <summary>
/// One VS arena: its entry fee, the winner's reward and the bow range it needs.
/// </summary>
public class CCMap
{
	public int EntryFee;
	public int Reward;
	public int Distance;

	public CCMap(int entryFee, int reward, int distance)
	{
		EntryFee = entryFee;
		Reward = reward;
		Distance = distance;
	}
}
