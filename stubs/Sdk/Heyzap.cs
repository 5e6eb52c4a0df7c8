// Stand-in for the Heyzap SDK (not the real one): it shows no ad and answers no server;
// the host says what the network has (NetworkHasAd) and how the viewer ends an ad (ViewerCompletes).
using UnityEngine;

namespace Heyzap
{
	/// Heyzap start-up; does nothing here.
	public static class HeyzapAds
	{
		public static void Start(string publisherId, int flags) { }
	}

	/// Interstitial ads: shown when the host says the network has one.
	public static class HZInterstitialAd
	{
		public static bool NetworkHasAd;

		static HZInterstitialAd() { UnityEngine.Host.Resetting += () => NetworkHasAd = false; }

		public static void show()
		{
			if (NetworkHasAd) Debug.Log("Heyzap: showing interstitial");
		}
	}

	/// Video ads: a fetched one is available until shown.
	public static class HZVideoAd
	{
		public static bool NetworkHasAd;
		static bool available;

		static HZVideoAd() { UnityEngine.Host.Resetting += () => { NetworkHasAd = false; available = false; }; }

		public static void Fetch() { if (NetworkHasAd) available = true; }
		public static bool IsAvailable() { return available; }

		public static void Show()
		{
			if (!available) return;
			available = false;
			Debug.Log("Heyzap: showing video");
		}
	}

	/// Rewarded ads: display states reach the listener on a later frame.
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		public static bool NetworkHasAd;
		public static bool ViewerCompletes = true;
		static bool available;
		static AdDisplayListener listener;

		static HZIncentivizedAd()
		{
			UnityEngine.Host.Resetting += () => { NetworkHasAd = false; ViewerCompletes = true; available = false; listener = null; };
		}

		public static void Fetch()
		{
			if (NetworkHasAd) available = true;
			else if (!available) UnityEngine.Host.NextFrame(() => Tell("fetched_failed"));
		}

		public static void fetch() { Fetch(); }
		public static bool isAvailable() { return available; }
		public static void setDisplayListener(AdDisplayListener l) { listener = l; }

		public static void show()
		{
			if (!available) return;
			available = false;
			Debug.Log("Heyzap: showing incentivized ad");
			bool completes = ViewerCompletes;
			UnityEngine.Host.NextFrame(() => {
				Tell("show");
				Tell(completes ? "incentivized_result_complete" : "incentivized_result_incomplete");
				Tell("hide");
			});
		}

		static void Tell(string state)
		{
			if (listener != null) listener(state, "default");
		}
	}
}
