// Stand-in for the Facebook SDK for Unity: nothing reaches Facebook; Feed prints the post it would make.
using System.Collections.Generic;
using UnityEngine;
namespace Facebook {
	public delegate void InitDelegate();
	public delegate void FacebookDelegate(FBResult result);
	public class FBResult {
		public FBResult(string text, string error) { Text = text; Error = error; }
		public string Error { get; private set; }
		public string Text { get; private set; }
	}
	public static class FB {
		public static bool refuseNextLogin;
		public static string nextFeedError;
		public static bool IsLoggedIn { get; private set; }
		public static void Init(InitDelegate onInitComplete) { if (onInitComplete != null) onInitComplete(); }
		/// <summary>
		/// No dialog is shown: the login succeeds at once unless refuseNextLogin was set, and that
		/// flag lasts for one call.
		/// </summary>
		public static void Login(string scope, FacebookDelegate callback) {
			string error = refuseNextLogin ? "login refused" : null;
			refuseNextLogin = false;
			if (error == null) IsLoggedIn = true;
			if (callback != null) callback(new FBResult(string.Empty, error));
		}
		public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback) {
			Debug.Log("Facebook post: " + link + " | " + linkName + " | " + linkCaption + " | " + linkDescription);
			string error = nextFeedError;
			nextFeedError = null;
			if (callback != null) callback(new FBResult(string.Empty, error));
		}
	}
}
