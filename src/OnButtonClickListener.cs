/// <summary>
/// Receives the clicks registered through GameHelper.InitButtonClickListener, by button id.
/// </summary>
public interface OnButtonClickListener
{
	void OnButtonClick(int buttonId);
}
