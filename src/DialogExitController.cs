using UnityEngine;

/// <summary>
/// The menu's exit dialog.
/// </summary>
public class DialogExitController : MonoBehaviour
{
	public void Hide()
	{
		GameHelper.DismissDialog(gameObject);
	}
}
