/// <summary>
/// Receives the clicks of ItemClicker items: which list and which item.
/// </summary>
public interface OnItemClickerListener
{
	void OnItemClick(int scrollViewId, int itemId);
}
