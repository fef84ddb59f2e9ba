// Stand-in for Unity Ads (UnityEngine.Advertisements): no video is fetched; Show reports the result a test chose.
using System;
namespace UnityEngine.Advertisements {
	public enum ShowResult { Finished, Skipped, Failed }
	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}
	public static class Advertisement {
		public static ShowResult nextResult = ShowResult.Finished;
		public static bool allowPrecache;
		static bool initialized;
		public static bool isSupported { get { return true; } }
		public static void Initialize(string appId, bool testMode) { initialized = true; }
		public static bool isReady() { return initialized; }
		/// <summary>
		/// The callback runs inside Show with nextResult, not after a video.
		/// </summary>
		public static void Show(string zoneId, ShowOptions options) {
			Debug.Log("Video played: " + nextResult);
			if (options != null && options.resultCallback != null) options.resultCallback(nextResult);
		}
	}
}
