using UnityEngine;

/// <summary>
/// The game's one-time global settings.
/// </summary>
public class GlobalDefine
{
	public const int FRAME_RATE = 30;
	private static bool inited;

	public static void init()
	{
		if (inited)
		{
			return;
		}
		inited = true;
		Application.targetFrameRate = FRAME_RATE;
	}
}
