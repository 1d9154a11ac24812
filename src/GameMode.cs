/// <summary>
/// How the game scene is played.
/// </summary>
public enum GameMode
{
	Single,
	Vs,
	VsOnline,
	Reward,
	Gift
}
