// Stand-in for the Heyzap ads SDK, an ad service: an ad becomes available three seconds after a fetch; showing
// one tells the display listener "show", then after AdSeconds of frames (for a rewarded video)
// "incentivized_result_complete" or "incentivized_result_incomplete" as the host chose, then
// "hide". Banner and mediation-suite calls are recorded.
using System.Collections.Generic;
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
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		private static AdDisplayListener _listener;
		private static bool _available;
		public static int Shown { get; private set; }

		public static void SetDisplayListener(AdDisplayListener listener) { _listener = listener; }
		public static bool IsAvailable() { return _available; }
		public static void Fetch() { Host.After(HeyzapAds.FetchSeconds, () => _available = true); }

		public static void Show()
		{
			if (!_available) return;
			_available = false;
			Shown++;
			Debug.Log("[Heyzap] Interstitial shown");
			_listener?.Invoke("show", null);
			Host.After(HeyzapAds.AdSeconds, () => _listener?.Invoke("hide", null));
		}

		public static void Reset() { _listener = null; _available = false; Shown = 0; }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		private static AdDisplayListener _listener;
		private static bool _available;
		public static int Shown { get; private set; }
		/// <summary>Host: whether the next rewarded video is watched to the end.</summary>
		public static bool NextComplete = true;

		public static void SetDisplayListener(AdDisplayListener listener) { _listener = listener; }
		public static bool IsAvailable() { return _available; }
		public static void Fetch() { Host.After(HeyzapAds.FetchSeconds, () => _available = true); }

		public static void Show()
		{
			if (!_available) return;
			_available = false;
			Shown++;
			Debug.Log("[Heyzap] Rewarded video shown");
			_listener?.Invoke("show", null);
			bool complete = NextComplete;
			Host.After(HeyzapAds.AdSeconds, () =>
			{
				_listener?.Invoke(complete ? "incentivized_result_complete" : "incentivized_result_incomplete", null);
				_listener?.Invoke("hide", null);
			});
		}

		/// <summary>Host: no video ready until the next fetch.</summary>
		public static void Withdraw() { _available = false; }

		public static void Reset() { _listener = null; _available = false; Shown = 0; NextComplete = true; }
	}
}
