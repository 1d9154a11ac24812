using System.Collections.Generic;

/// <summary>
/// One player's record kept by ItemManager: self (saved) or the current opponent.
/// </summary>
public class ItemPlayer
{
	public string name = "";
	public int level = 1;
	public int exp;
	public int icon;
	public int wins;
	public int max_win_streak;
	/// <summary>The last reward given to this player (coins).</summary>
	public int reward;
	/// <summary>Ids of the tasks whose award is collected.</summary>
	public List<int> achievements = new List<int>();
}
