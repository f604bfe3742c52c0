// The engine's part: builds the two scenes, runs the frames and passes on the player's input,
// one command a line: wait S, tap, press, show NAME, hide NAME.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// The FieldName=value arguments of the last Start; BuildSplash reads them again each time
	/// scene 0 is built.
	/// </summary>
	static string[] settings;
	/// <summary>
	/// Set by BuildSplash; the press command calls StartGame on it.
	/// </summary>
	static Hide_Splash splashScript;

	public static void Main(string[] args)
	{
		Start(args);
		string line;
		// ReadLine returns null at end of input, which ends the program.
		while ((line = Console.ReadLine()) != null)
		{
			Command(line);
		}
	}

	/// <summary>
	/// Starts the game afresh at scene 0. Each argument FieldName=value sets that field of the ad
	/// manager in place of its sample value.
	/// </summary>
	public static void Start(params string[] args)
	{
		// Engine.Print formats times and wait parses numbers in the current culture, so invariant
		// culture keeps "6.50" with a dot on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		settings = args;
		// Both resets run before Engine.Start, which builds and wakes scene 0 at once, so a
		// repeated start leaves no agent, subscribers or preload state from the previous run.
		IronSource.Reset();
		AppLovin.Reset();
		// Scene indices follow this order: Splash is 0 and loads now, Level is 1.
		Engine.Start(("Splash", BuildSplash), ("Level", BuildLevel));
	}

	public static void Command(string line)
	{
		// At most two words, the command and the rest. A blank line yields none.
		string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		else if (words[0] == "wait" && words.Length > 1)
		{
			// Seconds become whole frames, e.g. 6.5 / 0.05 rounds to 130. A wait below half a step
			// runs no frame.
			for (int i = (int)Math.Round(double.Parse(words[1]) / Engine.Step); i > 0; i--)
			{
				Engine.Frame();
			}
		}
		else if (words[0] == "tap")
		{
			Engine.Tap();
		}
		else if (words[0] == "press")
		{
			// Find only returns active objects, and BuildSplash makes NextButton hidden, so press
			// does nothing until it is shown.
			if (GameObject.Find("NextButton") != null)
			{
				splashScript.StartGame();
			}
		}
		else if ((words[0] == "show" || words[0] == "hide") && words.Length > 1 && Engine.Objects.Any(o => o.name == words[1]))
		{
			// Unlike Find, this also finds hidden objects. With duplicate names the first made
			// wins.
			Engine.Objects.First(o => o.name == words[1]).SetActive(words[0] == "show");
		}
		else
		{
			Console.WriteLine("unknown command: " + line);
		}
	}

	static void BuildSplash()
	{
		AllAdvertisements ads = new GameObject("Advertisements").AddComponent<AllAdvertisements>();
		ads.AdMobBannerID = "sample-admob-banner";
		ads.AdMobInterstitialID_1 = "sample-admob-interstitial";
		ads.FacebookInterstitialID_1 = "sample-facebook-1";
		ads.FacebookInterstitialID_2 = "sample-facebook-2";
		ads.IronSourceAppKey = "sample-ironsource-key";
		foreach (string setting in settings)
		{
			string[] pair = setting.Split('=', 2);
			// The name must match a public field exactly. "FieldName=" sets an empty string, which
			// the tests use to leave a network without an id.
			typeof(AllAdvertisements).GetField(pair[0]).SetValue(ads, pair[1]);
		}

		// Made hidden, so the scene load does not wake it.
		GameObject loadingPanel = new GameObject("LoadingPanel", false);
		loadingPanel.AddComponent<Text>();
		loadingPanel.AddComponent<LoadingText>();

		splashScript = new GameObject("SplashScreen").AddComponent<Hide_Splash>();
		splashScript.splash = new GameObject("Splash").AddComponent<Image>();
		splashScript.LoadingPanel = loadingPanel;
		splashScript.nextButton = new GameObject("NextButton", false);
	}

	static void BuildLevel()
	{
		new GameObject("MainPanel");
		// GameOver starts hidden until a show command. The retry script's two GUIText fields both
		// sit on it, so each text it sets prints twice.
		GameObject gameOver = new GameObject("GameOver", false);
		GameOverRetr retry = gameOver.AddComponent<GameOverRetr>();
		retry.gt1 = gameOver.AddComponent<GUIText>();
		retry.gt2 = gameOver.AddComponent<GUIText>();
	}
}
