using UnityEngine;

/// <summary>
/// A clickable list item: while enabled, NGUI's click reaches its listener with the list and item ids.
/// </summary>
public class ItemClicker : MonoBehaviour
{
	public OnItemClickerListener itemClickListener;
	public int scrollViewId;
	public int id;

	void OnClick()
	{
		if (enabled && itemClickListener != null)
		{
			itemClickListener.OnItemClick(scrollViewId, id);
		}
	}
}
