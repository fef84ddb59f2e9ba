// Stand-in for NGUI: only the members the game calls; it draws nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
public class UIWidget : MonoBehaviour {
	public Color color = new Color(1, 1, 1, 1);
	public int depth, width = 100, height = 100;
	public Vector2 localSize { get { return new Vector2(width, height); } }
	public void SetDimensions(int w, int h) { width = w; height = h; }
	public void SetRect(float x, float y, float w, float h) {
		SetDimensions((int)Math.Floor(w + 0.5f), (int)Math.Floor(h + 0.5f));
		transform.localPosition = new Vector3(x + w / 2f, y + h / 2f, transform.localPosition.z);
	}
}
public class UISprite : UIWidget { }
public class UILabel : UIWidget {
	string mText = "";
	/// <summary>
	/// Each new text is printed with the label's name, which NGUI does not do.
	/// </summary>
	public string text { get { return mText; } set { mText = value; Debug.Log(name + ": " + value); } }
}
public class UIPanel : MonoBehaviour {
	float mAlpha = 1f;
	/// <summary>
	/// Each change is printed, which NGUI does not do.
	/// </summary>
	public float alpha { get { return mAlpha; } set { mAlpha = value; Debug.Log(name + " alpha " + value.ToString(CultureInfo.InvariantCulture)); } }
}
public class UITweener : MonoBehaviour {
	public float duration = 1f;
	float mFactor;
	int mDir = 1;
	bool mPlaying;
	public float tweenFactor { get { return mFactor; } }
	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }
	public void Toggle() { Play(mFactor > 0f ? -mDir : 1); }
	void Play(int dir) {
		mDir = dir;
		mPlaying = true;
		Debug.Log(name + (dir > 0 ? " forward" : " reverse"));
	}
	public void ResetToBeginning() { mFactor = mDir > 0 ? 0f : 1f; OnUpdate(mFactor); }
	protected virtual void OnUpdate(float factor) { }
	void Update() {
		if (!mPlaying) return;
		mFactor = Mathf.Clamp01(mFactor + mDir * (duration > 0f ? RealTime.deltaTime / duration : 1f));
		OnUpdate(mFactor);
		if (mFactor == (mDir > 0 ? 1f : 0f)) mPlaying = false;
	}
}
public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}
public class UICamera : MonoBehaviour {
	public enum ClickNotification { None, Always, BasedOnDelta }
	public class MouseOrTouch { public ClickNotification clickNotification = ClickNotification.Always; }
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}
public static class RealTime {
	/// <summary>
	/// This is the frame's game time, where NGUI measures real time unaffected by Time.timeScale.
	/// </summary>
	public static float deltaTime { get { return Time.deltaTime; } }
}
public static class Localization {
	static Dictionary<string, string> mDict;
	public static string Get(string key) {
		if (mDict == null) {
			mDict = new Dictionary<string, string>();
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
			string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
			for (int i = 1; i < lines.Length; i++) {
				int c = lines[i].IndexOf(',');
				if (c < 0) continue;
				string v = lines[i].Substring(c + 1);
				if (v.Length > 1 && v[0] == '"' && v[v.Length - 1] == '"') v = v.Substring(1, v.Length - 2).Replace("\"\"", "\"");
				mDict[lines[i].Substring(0, c)] = v;
			}
		}
		string s;
		return key != null && mDict.TryGetValue(key, out s) ? s : key;
	}
}
