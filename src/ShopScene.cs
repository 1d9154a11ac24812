using UnityEngine;

/// <summary>
/// The shop panel; the back key first closes the detail open inside it.
/// </summary>
public class ShopScene : MonoBehaviour
{
	public GameObject panelDetail;

	/// <summary>Closes the open detail and says whether there was one.</summary>
	public bool OnButtonBackClick()
	{
		if (panelDetail.activeSelf)
		{
			panelDetail.SetActiveRecursively(false);
			return true;
		}
		return false;
	}
}
