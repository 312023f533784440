// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialised; every video plays to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		static Advertisement()
		{
			Engine.Resetting += () => initialized = false;
		}

		public static bool isSupported => true;

		public static void Initialize(string appId, bool testMode)
		{
			initialized = true;
			Console.WriteLine("[ads] unity ads initialize " + appId + (testMode ? " (test)" : ""));
		}

		public static bool IsReady() { return initialized; }

		/// <summary>
		/// The callback runs before Show returns; Unity Ads calls it after the video closes.
		/// </summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("[ads] video " + zoneId + ": finished");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
