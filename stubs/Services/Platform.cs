// Stand-in for the phone's native side (analytics, ad views, toasts): not the real service; it only records the calls.
/// <summary>The phone's native side: keeps the last event and toast, and whether the feature view is up.</summary>
public static class Platform
{
	public static int lastEvent = -1, lastToast = -1;
	public static bool featureViewShown;

	public static void FlurryLogEvent(int id)
	{
		lastEvent = id;
	}

	public static void ShowFeatureView()
	{
		featureViewShown = true;
	}

	public static void HideFeatureView()
	{
		featureViewShown = false;
	}

	public static void HideFakeLoading()
	{
	}

	public static void ShowFullScreenSmall()
	{
	}

	/// <summary>Time left on the native loading screen: there is none here.</summary>
	public static float GetTimeLeft()
	{
		return 0f;
	}

	public static void ShowToast(int id)
	{
		System.Console.WriteLine("toast: " + id);
		lastToast = id;
	}
}
