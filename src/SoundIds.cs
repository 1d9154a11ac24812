/// <summary>
/// Sound effect ids for SoundManager.PlaySound, and the Resources path of each id's clip.
/// </summary>
public class SoundIds
{
	public const int SOUND_BUTTON = 0;

	public static readonly string[] PATHS = { "sound/button" };
}
