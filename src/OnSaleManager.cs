using UnityEngine;

/// <summary>
/// The sale panel: shows the bow on sale and the time left.
/// </summary>
public class OnSaleManager : MonoBehaviour
{
	public UILabel textPrice;

	public void Show(bool visible)
	{
		gameObject.SetActiveRecursively(visible);
		if (visible)
		{
			textPrice.text = "Bow " + (GameVar.GetOnSaleBowIndex() + 1) + " on sale: " + Utils.FormatTimeFloat(GameVar.GetTimeOnSaleLeft());
		}
	}
}
