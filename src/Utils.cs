/// <summary>
/// Small string helpers.
/// </summary>
public class Utils
{
	public static bool isNull(string s)
	{
		return string.IsNullOrEmpty(s);
	}

	/// <summary>"mm:ss", e.g. 75 gives "01:15".</summary>
	public static string FormatTimeInt(int seconds)
	{
		return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>"hh:mm:ss" of the whole seconds; a negative time shows as "00:00:00".</summary>
	public static string FormatTimeFloat(float seconds)
	{
		int s = seconds > 0 ? (int)seconds : 0;
		return (s / 3600).ToString("00") + ":" + (s / 60 % 60).ToString("00") + ":" + (s % 60).ToString("00");
	}
}
