/// <summary>
/// The game's constants: shared button ids and the scene and bow tables.
/// </summary>
public class Var
{
	public const int BUTTON_BACK = -100;
	public const int BUTTON_LEFT = 1;
	public const int BUTTON_RIGHT = 2;
	public const int BUTTON_PLAY = 3;
	public const int BUTTON_HEAD = 4;
	public const int BUTTON_ACHIEVEMENT = 5;

	/// <summary>Coins to unlock scene 0..4.</summary>
	public static int[] unlockCoins = { 0, 1000, 2000, 3000, 5000 };
	/// <summary>Stars of the previous scene that unlock scene 0..4.</summary>
	public static int[] LEVEL_PASS_STAR_COUNT = { 0, 30, 40, 50, 60 };
	public static string[] sceneNames = { "Meadow", "Desert", "Forest", "Snowfield", "Christmas Eve" };
	/// <summary>Range of each bow, compared with an arena's Distance.</summary>
	public static int[] bowDistance = { 40, 50, 60, 70, 80, 90 };
}
