/*
 * Runs the example program's commands with the console redirected into a buffer, then checks the
 * time-stamped lines it printed. Each test starts the game afresh and plays command scripts. It
 * then counts or parses lines from the whole buffer, which only ShowTwice clears, so counts add up
 * across a test's plays. Parallel runs are turned off because the engine, the SDK classes and
 * Console.Out are shared process-wide.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scripts in src/ run in the example's scenes on the stand-in engine; what the program prints
/// is the evidence.
/// </summary>
public class GameTests
{
	/// <summary>
	/// 130 frames reach the point where NextButton is shown. Press starts the game, and the half
	/// second lets Level load.
	/// </summary>
	const string ToLevel = "wait 6.5\npress\nwait 0.5";

	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// Starts the game afresh at scene 0 with these ad manager settings.
	/// </summary>
	void Start(params string[] settings)
	{
		// Redirected before Program.Start, so scene 0's load lines are caught.
		Console.SetOut(output);
		Program.Start(settings);
	}

	string Play(string commands)
	{
		foreach (string line in commands.Split('\n'))
		{
			Program.Command(line);
		}
		// The whole buffer since the last clear, not only this play.
		return output.ToString();
	}

	int Count(string text)
	{
		// Escaped so the dots in "LOADING..." match literally.
		return Regex.Matches(output.ToString(), Regex.Escape(text)).Count;
	}

	/// <summary>
	/// The game times of the printed lines that hold this text.
	/// </summary>
	double[] TimesOf(string text)
	{
		// Print pads the time to six characters, so "  6.50  ..." parses as 6.5.
		return output.ToString().Split('\n').Where(l => l.Contains(text)).Select(l => double.Parse(l.Substring(0, 6))).ToArray();
	}

	/// <summary>
	/// The interstitials shown since the last start, without their times.
	/// </summary>
	string[] Shows()
	{
		// Drops the six-character time and its two spaces.
		return output.ToString().Split('\n').Where(l => l.Contains("interstitial") && l.EndsWith(" shown")).Select(l => l.Substring(8)).ToArray();
	}

	/// <summary>
	/// Starts afresh with these settings and, once the ads have loaded, calls the chain twice in a
	/// frame.
	/// </summary>
	string[] ShowTwice(Action<AllAdvertisements> chain, params string[] settings)
	{
		output.GetStringBuilder().Clear();
		Start(settings);
		// Two frames, enough for callbacks delivered on the next frame to arrive.
		Play("wait 0.1");
		chain(AllAdvertisements.instance);
		// No frame runs between the two calls, so a Facebook close, which arrives a frame later,
		// has not come back before the second call.
		chain(AllAdvertisements.instance);
		return Shows();
	}

	[Fact]
	public void AdManagerStartsUpAndSurvivesSceneLoads()
	{
		Start();
		string text = Play(ToLevel);
		Assert.Contains("ironSource user id " + IronSource.Agent.getAdvertiserId(), text);
		Assert.Contains("ironSource init with app key sample-ironsource-key", text);
		// Stamped 0.00, so the banner is hidden while scene 0 is built and woken.
		Assert.Contains("  0.00  AdMob banner sample-admob-banner hidden", text);
		// Still listed after Level loaded, so the manager's object survived the scene drop.
		Assert.Contains(AllAdvertisements.instance.gameObject, Engine.Objects);
		AllAdvertisements.instance.ShowReloadInterstitial();
		Assert.Equal(1, Count("Facebook interstitial sample-facebook-2 shown"));
	}

	[Fact]
	public void EntranceChainFallsThroughNetworksWithNothingReady()
	{
		Action<AllAdvertisements> entrance = ads => ads.ShowEntranceAds();
		Assert.Equal(new[] { "Facebook interstitial sample-facebook-1 shown", "AdMob interstitial sample-admob-interstitial shown" }, ShowTwice(entrance));
		// AdMob's Show raises its close at once, and the expected second AdMob show depends on it
		// being ready again in the same frame.
		Assert.Equal(new[] { "AdMob interstitial sample-admob-interstitial shown", "AdMob interstitial sample-admob-interstitial shown" }, ShowTwice(entrance, "FacebookInterstitialID_1="));
		Assert.Equal(new[] { "ironSource interstitial sample-ironsource-key shown", "AppLovin interstitial 1 shown" }, ShowTwice(entrance, "FacebookInterstitialID_1=", "AdMobInterstitialID_1="));
		Assert.Equal(new[] { "AppLovin interstitial 1 shown" }, ShowTwice(entrance, "FacebookInterstitialID_1=", "AdMobInterstitialID_1=", "IronSourceAppKey="));
		// The buffer holds only the last ShowTwice run, so both load failures happened within that
		// one run.
		Assert.Equal(2, Count("Iron Source I got InterstitialAdLoadFailedEvent, code: 510"));

		// AdMob's first load fails; the show that finds nothing ready starts a new one.
		Action<AllAdvertisements> admobBack = ads =>
		{
			ads.AdMobInterstitialID_1 = "sample-admob-interstitial";
			ads.ShowEntranceAds();
		};
		// AdMob's LoadAd sets loaded at once, so the load started by the first call is ready for
		// the second.
		Assert.Equal(new[] { "AdMob interstitial sample-admob-interstitial shown" }, ShowTwice(admobBack, "FacebookInterstitialID_1=", "AdMobInterstitialID_1=", "IronSourceAppKey="));
	}

	[Fact]
	public void ReloadChainUsesFacebook2AndAppLovin2()
	{
		Action<AllAdvertisements> reload = ads => ads.ShowReloadInterstitial();
		Assert.Equal(new[] { "Facebook interstitial sample-facebook-2 shown", "AdMob interstitial sample-admob-interstitial shown" }, ShowTwice(reload));
		Assert.Equal(new[] { "ironSource interstitial sample-ironsource-key shown", "AppLovin interstitial 2 shown" }, ShowTwice(reload, "FacebookInterstitialID_2=", "AdMobInterstitialID_1="));
	}

	[Fact]
	public void InterstitialsComeBackAfterTheyClose()
	{
		Start();
		Play("wait 0.1");
		AllAdvertisements.instance.ShowEntranceAds();
		Play("wait 0.1");
		// The frame between the calls lets the first Facebook close arrive, so Facebook shows
		// again.
		AllAdvertisements.instance.ShowEntranceAds();
		Assert.Equal(2, Count("Facebook interstitial sample-facebook-1 shown"));

		ShowTwice(ads => ads.ShowEntranceAds(), "FacebookInterstitialID_1=", "AdMobInterstitialID_1=");
		// Called in the same frame. ironSource raises opened, show-succeeded and closed inside its
		// show, and the expectation is that it is ready again.
		AllAdvertisements.instance.ShowEntranceAds();
		Assert.Equal(new[] { "ironSource interstitial sample-ironsource-key shown", "AppLovin interstitial 1 shown", "ironSource interstitial sample-ironsource-key shown" }, Shows());
		Assert.Equal(2, Count("Iron Source I got InterstitialAdOpenedEvent"));
		Assert.Equal(2, Count("Iron Source I got InterstitialAdShowSucceededEvent"));
	}

	[Fact]
	public void BannerFollowsMainPanel()
	{
		Start();
		Play("wait 6.5");
		Assert.Equal(0, Count("AdMob banner sample-admob-banner shown"));
		Play("press\nwait 0.5");
		Assert.Equal(1, Count("AdMob banner sample-admob-banner shown"));
		Play("hide MainPanel\nwait 0.5");
		Assert.Equal(2, Count("AdMob banner sample-admob-banner hidden"));
		Play("show GameOver\nwait 3.5\ntap\nwait 0.5");
		// Reloading Level shows the banner once more, while the hidden count stays 2: once at
		// start, once for MainPanel.
		Assert.Equal(2, Count("AdMob banner sample-admob-banner shown"));
		Assert.Equal(2, Count("AdMob banner sample-admob-banner hidden"));
	}

	[Fact]
	public void SplashFadesThenShowsLoadingPanelThenNextButton()
	{
		Start();
		Image splash = Engine.Objects.First(o => o.name == "Splash").GetComponent<Image>();
		Play("wait 2.5");
		Assert.Equal(1f, splash.canvasRenderer.GetAlpha());
		Play("wait 0.25");
		// The fade starts at 2.50 and steps each frame, so a quarter second in, the alpha lies
		// between 1 and 0.25.
		Assert.InRange(splash.canvasRenderer.GetAlpha(), 0.3f, 0.95f);
		string text = Play("wait 3.5");
		Assert.Equal(0.25f, splash.canvasRenderer.GetAlpha(), 0.001f);
		Assert.Contains("  2.50  Splash fades to 0.25 over 0.5 s", text);
		Assert.Contains("  3.00  LoadingPanel shown", text);
		Assert.Contains("  6.00  LoadingPanel hidden\n  6.00  NextButton shown", text);
	}

	[Fact]
	public void NextButtonShowsEntranceInterstitialAndLoadsLevel()
	{
		Start();
		// The press shows the ad at 6.50. The next frame loads Level before time advances, so both
		// lines carry 6.50.
		Assert.Matches(@"  6.50  Facebook interstitial sample-facebook-1 shown\n  6.50  scene 1 Level loaded", Play("wait 6.5\npress\nwait 0.1"));
	}

	[Fact]
	public void LoadingTextRunsThirteenTextsOnce()
	{
		Start();
		string text = Play("show LoadingPanel\nwait 4.5");
		string[] texts = Regex.Matches(text, "LoadingPanel text: (.*)").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading...", "Loading..", "Loading.", "Loading", "Loading.", "Loading..", "Loading...", "Loading..", "Loading.", "Loading" }, texts);
		double[] times = TimesOf("LoadingPanel text: ");
		// Zip pairs each time with the one before it. Thirteen texts mean twelve 0.3 s steps,
		// which fit in 4.5 s.
		Assert.All(times.Skip(1).Zip(times), pair => Assert.Equal(0.3, pair.First - pair.Second, 3));
	}

	[Fact]
	public void GameOverIgnoresTapsDuringCooldownThenReloadsLevel()
	{
		Start();
		Play(ToLevel + "\nshow GameOver\nwait 2.9\ntap");
		Assert.Equal(0, Count("LOADING..."));
		Play("wait 0.2");
		// Two because the text is set on both GUIText fields.
		Assert.Equal(2, Count("GameOver text: TAP TO RETURN HOME"));
		Play("tap\nwait 0.5");
		Assert.Equal(2, Count("GameOver text: LOADING..."));
		// Seven frames of 0.05 s from LOADING... to the reload.
		Assert.Equal(0.35, TimesOf("scene 1 Level loaded").Last() - TimesOf("LOADING...").Last(), 3);
	}

	[Fact]
	public void ReloadInterstitialShowsOnEverySecondDeath()
	{
		Start();
		Play(ToLevel);
		int[] counters = new int[4];
		int[] ads = new int[4];
		for (int death = 0; death < 4; death++)
		{
			Play("show GameOver\nwait 3.5\ntap\nwait 0.5");
			counters[death] = PlayerPrefs.GetInt("DeathCounter");
			ads[death] = Count("Facebook interstitial sample-facebook-2 shown");
		}
		// PlayerPrefs last until the next Engine.Start, so DeathCounter carries across reloads,
		// alternating 1, 0.
		Assert.Equal(new[] { 1, 0, 1, 0 }, counters);
		// Counts are cumulative over the unclear buffer: a reload interstitial comes on the second
		// and fourth deaths.
		Assert.Equal(new[] { 0, 1, 1, 2 }, ads);
	}
}
