/*
 * Checks smaller rules in the shared scene: object pooling, the NGUI example scripts, game event
 * listeners, a node lit by two beams, debug mode and the back button. Each test builds or loads
 * what it needs, runs commands through Play, and undoes any shared change by destroying its
 * objects or resetting a flag in finally.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Counts the OnRecycle and OnSendToPool messages the pool sends to its items.
/// </summary>
public class Recorder : MonoBehaviour
{
	public int recycled, sent;
	void OnRecycle() { recycled++; }
	void OnSendToPool() { sent++; }
}

public class RulesTests
{
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
	}

	[Fact]
	public void PoolMakesRecyclesAndDestroysItems()
	{
		GameObject prefab = new GameObject("Item");
		prefab.AddComponent<PoolItem>();
		prefab.AddComponent<Recorder>();
		Singleton<Pool>.Instance.prefabDictionary = new Pool.PrefabDictionary {
			names = new List<string> { "item" }, prefabs = new List<GameObject> { prefab } };
		Assert.Null(Pool.GetItem("unknown"));

		// Getting with true recycles the new copy once, and each later Recycle call recycles it
		// again and runs RecycleCallback.
		PoolItem item = Pool.GetItem("item", true);
		Recorder r = item.GetComponent<Recorder>();
		Assert.NotSame(prefab, item.gameObject);
		Assert.Equal(1, r.recycled);
		int calls = 0;
		item.RecycleCallback = () => calls++;
		item.Recycle();
		Assert.Equal(new[] { 2, 1 }, new[] { r.recycled, calls });

		bool activeInCallback = false;
		// The callback runs while the object is still active; afterwards the object is inactive
		// and destroyed, which Unity's == null reports.
		item.SendToPoolCallback = () => activeInCallback = item.gameObject.activeSelf;
		GameObject go = item.gameObject;
		item.SendToPool();
		Assert.Equal(1, r.sent);
		Assert.True(activeInCallback);
		Assert.False(go.activeSelf);
		Assert.True(go == null);
		Object.Destroy(prefab);
	}

	[Fact]
	public void NguiExamplesDoTheirOneThing()
	{
		GameObject looker = new GameObject("Looker");
		looker.AddComponent<LookAtTarget>().target = new GameObject("Target").transform;
		looker.GetComponent<LookAtTarget>().target.position = new Vector3(3f, 0f, 0f);
		GameObject pan = new GameObject("Pan");
		pan.AddComponent<PanWithMouse>();
		Input.mousePosition = new Vector3(Screen.width, Screen.height / 2f, 0f);
		GameObject spin = new GameObject("Spin");
		spin.AddComponent<SpinWithMouse>();
		GameObject view = new GameObject("View");
		view.AddComponent<Camera>();
		UIViewport port = view.AddComponent<UIViewport>();
		port.topLeft = new GameObject("TopLeft").transform;
		port.topLeft.position = new Vector3(-8f / 9f, 0.5f, 0f);
		port.bottomRight = new GameObject("BottomRight").transform;
		port.bottomRight.position = new Vector3(8f / 9f, -0.5f, 0f);
		// Three seconds let the looker turn to its target at x = 3 and let the pan, with the mouse
		// at the right edge, reach its 5 degree turn.
		Play.Run("wait 3");
		spin.SendMessage("OnDrag", new Vector2(10f, 0f));

		Near(Vector3.right, looker.transform.rotation * Vector3.forward);
		Near(new Vector3(0f, 5f, 0f), pan.transform.localRotation.eulerAngles);
		// A 10 pixel drag turns the spinner 5 degrees the other way, reported as 355 because Euler
		// angles stay between 0 and 360.
		Near(new Vector3(0f, 355f, 0f), spin.transform.localRotation.eulerAngles);
		Assert.Equal(UICamera.ClickNotification.None, UICamera.currentTouch.clickNotification);
		Rect r = view.GetComponent<Camera>().rect;
		// The viewport set by the two corners covers the middle half of the screen in both
		// directions, with an orthographic size of 0.5.
		Near(new Vector3(0.25f, 0.25f, 0.5f), new Vector3(r.x, r.y, r.width));
		Assert.Equal(0.5f, r.height, 4);
		Assert.Equal(0.5f, view.GetComponent<Camera>().orthographicSize, 4);
		foreach (GameObject g in new[] { looker, pan, spin, view }) Object.Destroy(g);
	}

	[Fact]
	public void GameEventListenersAddUpAndRemoveSafely()
	{
		int calls = 0;
		Callback count = () => calls++;
		// Adding the same delegate twice registers it twice, and removing a lambda that was never
		// added changes nothing.
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnRate, count);
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnRate, count);
		GameEventHandler.RemoveEventListener(GameEventHandler.GameEvent.OnRate, () => calls += 10);
		Assert.True(GameEventHandler.TriggerEvent(GameEventHandler.GameEvent.OnRate));
		Assert.Equal(2, calls);
		GameEventHandler.RemoveEventListener(GameEventHandler.GameEvent.OnRate, count);
		GameEventHandler.RemoveEventListener(GameEventHandler.GameEvent.OnRate, count);
		// TriggerEvent returns false once every listener is removed, and also for an event that
		// never had one.
		Assert.False(GameEventHandler.TriggerEvent(GameEventHandler.GameEvent.OnRate));
		Assert.False(GameEventHandler.TriggerEvent(GameEventHandler.GameEvent.OnMainMenuQuiting));
	}

	[Fact]
	public void NodeCrossedByTwoBeamsStaysPoweredUntilBothAreGone()
	{
		Play.Load(new[] { "0/0/0", "500/300/0" }, new[] { "-300/0/0/60/False", "300/0/0/60/False", "0/-300/0/60/False", "0/300/0/60/False" },
			new[] { "0/1", "2/3" });
		// Moving laser 1 off the line leaves the vertical beam, so the node stays lit; moving
		// laser 3 next removes its last beam.
		string first = Play.Output("touch Began " + Play.Screen(300, 0), "wait 0.02", "touch Moved " + Play.Screen(300, -200), "wait 1", "touch Ended 0 0", "wait 0.02");
		Assert.DoesNotContain("A node is unbeamed", first);
		string second = Play.Output("touch Began " + Play.Screen(0, 300), "wait 0.02", "touch Moved " + Play.Screen(200, 300), "wait 1", "touch Ended 0 0", "wait 0.02");
		Assert.Contains("A node is unbeamed", second);
	}

	[Fact]
	public void LevelHandlerInDebugNeverFinishes()
	{
		// The flag is reset in finally because LevelHandler is shared; a powered level must still
		// print no finish within a second.
		Singleton<LevelHandler>.Instance.DEBUG = true;
		try {
			Play.Load(new[] { "0/0/0" }, new[] { "-300/0/0/60/False", "300/0/0/60/False" }, new[] { "0/1" });
			Assert.DoesNotContain("Level finished", Play.Output("wait 1"));
		} finally {
			Singleton<LevelHandler>.Instance.DEBUG = false;
		}
	}

	[Fact]
	public void BackButtonClearsTheCategory()
	{
		// Opening a category and then pressing back leaves no category selected.
		Play.Run("send Categories/Category2 OnClick", "send Back OnButtonPressed");
		Assert.Null(Singleton<LevelMapHandler>.Instance.ActualCategory);
	}
}
