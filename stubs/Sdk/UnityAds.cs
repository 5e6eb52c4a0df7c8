// Stand-in for the Unity Ads SDK (not the real one): it shows no ad and answers no server;
// the host says what the network has (Ready) and how the viewer ends an ad (Result).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	/// Options for one Show call; the result goes to resultCallback.
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// Unity Ads entry point; Ready and Result are set by the host.
	public static class Advertisement
	{
		public static bool Ready;
		public static ShowResult Result = ShowResult.Finished;

		static Advertisement() { Host.Resetting += () => { Ready = false; Result = ShowResult.Finished; }; }

		public static void Initialize(string gameId) { }
		public static bool isReady() { return Ready; }
		public static bool IsReady() { return Ready; }
		public static bool IsReady(string zone) { return Ready; }
		public static void Show() { Show(null, null); }

		public static void Show(string zone, ShowOptions options)
		{
			ShowResult result = ShowResult.Failed;
			if (Ready) {
				Debug.Log("Unity Ads: showing " + (zone ?? "defaultZone"));
				result = Result;
			}
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
