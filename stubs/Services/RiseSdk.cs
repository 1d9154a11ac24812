// Stand-in for the RiseSdk ads SDK: not the real service; it shows no ads, only remembers whether a banner is up.
using UnityEngine;

/// <summary>The ads SDK: banners are only a flag here; its exit dialog quits the game.</summary>
public class RiseSdk
{
	static RiseSdk instance;

	public static RiseSdk Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new RiseSdk();
			}
			return instance;
		}
	}

	public bool bannerShown;

	public void Init()
	{
	}

	public void ShowBanner(int pos)
	{
		bannerShown = true;
	}

	public void CloseBanner()
	{
		bannerShown = false;
	}

	/// <summary>The SDK's exit dialog, answered "exit": the game quits.</summary>
	public void OnExit()
	{
		Application.Quit();
	}
}
