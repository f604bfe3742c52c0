// Stand-in for the AppLovin SDK: no ad service is reached. An interstitial preloads once the SDK
// is initialized; a show prints a line naming the placement.
using UnityEngine;

public static class AppLovin
{
	static bool initialized, preloaded;

	/// <summary>
	/// Not initialized and nothing preloaded, as at the app's start.
	/// </summary>
	public static void Reset()
	{
		initialized = false;
		preloaded = false;
	}

	public static void InitializeSdk()
	{
		initialized = true;
	}

	public static bool HasPreloadedInterstitial()
	{
		return preloaded;
	}

	public static void PreloadInterstitial()
	{
		preloaded = initialized;
	}

	public static void ShowInterstitial(string placement)
	{
		Engine.Print("AppLovin interstitial " + placement + " shown");
		preloaded = false;
	}
}
