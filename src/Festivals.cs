/// <summary>
/// The festival season of today's date (see GameHelper.GetFestivalType).
/// </summary>
public enum Festivals
{
	None,
	Christmas
}
