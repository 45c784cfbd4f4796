// Stand-in for the Heyzap ads SDK, an ad service: an ad becomes available three seconds after a fetch; showing
// one tells the display listener "show", then after AdSeconds of frames (for a rewarded video)
// "incentivized_result_complete" or "incentivized_result_incomplete" as the host chose, then
// "hide". Banner and mediation-suite calls are recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		public static string PublisherId { get; private set; }
		public static int MediationTestShown { get; internal set; }
		/// <summary>How long a shown ad stays on screen, and how long a fetch takes.</summary>
		public static float AdSeconds = 1f;
		public static float FetchSeconds = 3f;

		public static void Start(string publisherId, int options)
		{
			PublisherId = publisherId;
			Debug.Log("[Heyzap] Start " + publisherId);
		}

		public static void ShowMediationTestSuite()
		{
			MediationTestShown++;
			Debug.Log("[Heyzap] ShowMediationTestSuite");
		}
	}

	public class HZBannerShowOptions
	{
		public const string POSITION_TOP = "top";
		public const string POSITION_BOTTOM = "bottom";
		public string Position = POSITION_BOTTOM;
	}

	public static class HZBannerAd
	{
		public static bool Showing { get; private set; }
		public static readonly List<string> Calls = new List<string>();

		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			Showing = true;
			Calls.Add("Show " + options.Position);
			Debug.Log("[Heyzap] Banner shown " + options.Position);
		}

		public static void Destroy()
		{
			Showing = false;
			Calls.Add("Destroy");
			Debug.Log("[Heyzap] Banner destroyed");
		}

		/// <summary>Host: the app starts with no banner up.</summary>
		public static void Reset() { Showing = false; }
	}

	/// <summary>One kind of ad: fetched, then shown once, telling its listener what happens.</summary>
	internal sealed class AdUnit
	{
		public Action<string> Listener;
		public bool Available;
		public int Shown;

		public void Fetch() { Host.After(HeyzapAds.FetchSeconds, () => Available = true); }

		public void Reset() { Listener = null; Available = false; Shown = 0; }

		/// <summary>Says "show", then after the ad's time the given results and "hide".</summary>
		public void Show(string name, params string[] results)
		{
			if (!Available) return;
			Available = false;
			Shown++;
			Debug.Log("[Heyzap] " + name + " shown");
			Listener?.Invoke("show");
			Host.After(HeyzapAds.AdSeconds, () =>
			{
				foreach (var result in results.Concat(new[] { "hide" })) Listener?.Invoke(result);
			});
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		private static readonly AdUnit _ad = new AdUnit();
		public static int Shown { get { return _ad.Shown; } }

		public static void SetDisplayListener(AdDisplayListener listener) { _ad.Listener = state => listener(state, null); }
		public static bool IsAvailable() { return _ad.Available; }
		public static void Fetch() { _ad.Fetch(); }
		public static void Show() { _ad.Show("Interstitial"); }
		public static void Reset() { _ad.Reset(); }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		private static readonly AdUnit _ad = new AdUnit();
		public static int Shown { get { return _ad.Shown; } }
		/// <summary>Host: whether the next rewarded video is watched to the end.</summary>
		public static bool NextComplete = true;

		public static void SetDisplayListener(AdDisplayListener listener) { _ad.Listener = state => listener(state, null); }
		public static bool IsAvailable() { return _ad.Available; }
		public static void Fetch() { _ad.Fetch(); }
		public static void Show() { _ad.Show("Rewarded video", NextComplete ? "incentivized_result_complete" : "incentivized_result_incomplete"); }

		/// <summary>Host: no video ready until the next fetch.</summary>
		public static void Withdraw() { _ad.Available = false; }

		public static void Reset()
		{
			_ad.Reset();
			NextComplete = true;
		}
	}
}
