/*
 * Drives levels through the shared scene and checks what loading, dragging and beam tracing leave
 * behind. Each test loads a catalogue level or one built from slash-separated strings, feeds touch
 * and wait commands through Play, then reads positions, links and each node's private power count
 * back in child order. The beam test swaps SocialHandler's unlock keys for its own and restores
 * them in finally, so later tests see the real ones.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelTests
{
	static readonly string[] None = new string[0];
	static string[] A(params string[] s) { return s; }

	/// <summary>
	/// Reads each node's private count by reflection, in Nodes child order; a result of {1, 0}
	/// means only the first node is lit.
	/// </summary>
	static int[] Powers()
	{
		FieldInfo count = typeof(Node).GetField("count", BindingFlags.NonPublic | BindingFlags.Instance);
		return Play.Loaded<Node>("Nodes").Select(n => (int)count.GetValue(n)).ToArray();
	}

	/// <summary>Where the objects sit under the UI root, in whole pixels.</summary>
	static string[] At<T>(string container) where T : Component
	{
		// Dividers are measured on their parent, which carries their rotation; rounding lets float
		// drift such as 175.9 read as 176.
		return Play.Loaded<T>(container).Select(c => c is DividerScript ? c.transform.parent : c.transform)
			.Select(t => Math.Round(t.localPosition.x) + "/" + Math.Round(t.localPosition.y)).ToArray();
	}

	static string Load(string[] nodes, string[] lasers, string[] beams, string[] mirrors = null, string[] portals = null, string[] dividers = null)
	{
		return Play.Output(() => Play.Load(nodes, lasers, beams, mirrors, portals, dividers));
	}

	/// <summary>
	/// Waits after each touch so its phase is handled before the next one; longer waits let a drag
	/// settle.
	/// </summary>
	static void Touch(string phase, float x, float y, float wait = 0.02f)
	{
		Play.Run("touch " + phase + " " + Play.Screen(x, y), "wait " + wait);
	}

	[Fact]
	public void LoadingPlacesTheLevelAndClearsTheOneBefore()
	{
		// Loading a catalogue level first shows that the custom level replaces it, since each
		// container then holds only the new objects.
		Play.Load(1, 2);
		// By the checks below, each string starts with its position; a laser's fifth field is its
		// lock, a mirror's sixth is its z rotation and the next three its scale, and a portal's
		// last is its partner's index.
		Play.Load(A("0/300/0", "500/-300/0"), A("-400/0/0/60/False", "400/0/0/60/True"), A("0/1"), A("0/-200/0/0/0/45/200/20/100/True"),
			A("-100/100/0/0/0/0/1", "100/100/0/0/0/90/0"), A("300/200/0/0/0/30/100/100/100/0"));
		Assert.Equal(A("0/300", "500/-300"), At<Node>("Nodes"));
		Assert.Equal(A("-400/0", "400/0"), At<LaserNode>("LaserNodes"));
		Assert.Equal(A("0/-200"), At<MirrorScript>("Mirrors"));
		Assert.Equal(A("-100/100", "100/100"), At<Portal>("Portals"));
		Assert.Equal(A("300/200"), At<DividerScript>("Dividers"));
		LaserNode[] l = Play.Loaded<LaserNode>("LaserNodes");
		Beam b = Play.Loaded<Beam>("LaserBeams").Single();
		Assert.Equal(new[] { false, true }, l.Select(n => n.locked));
		Assert.Equal(new[] { l[0].transform, l[1].transform }, new[] { b.enter, b.exit });
		Transform m = Play.Loaded<MirrorScript>("Mirrors")[0].transform;
		Assert.Equal(new Vector3(200, 20, 100), m.localScale);
		Assert.Equal(45f, m.localRotation.eulerAngles.z, 3);
		Portal[] p = Play.Loaded<Portal>("Portals");
		Assert.Equal(new[] { p[1], p[0] }, p.Select(x => x.connectedPortal));
		Assert.Equal(90f, p[1].transform.localRotation.eulerAngles.z, 3);
		Transform d = Play.Loaded<DividerScript>("Dividers")[0].transform;
		Assert.Equal(new Vector3(100, 100, 100), d.localScale);
		Assert.Equal(30f, d.parent.localRotation.eulerAngles.z, 3);
	}

	[Fact]
	public void DraggingBringsTheNodeToTheFingerAndAlongMirrors()
	{
		// Laser 0 is free, laser 1 is locked, and the mirror at x = 200 stands in the drag path.
		Play.Load(None, A("0/0/0/60/False", "-300/-200/0/60/True"), None, A("200/0/0/0/0/0/20/400/100/True"));
		Touch("Began", 0, 0);
		Touch("Moved", 100, 50, 0.5f);
		Assert.Equal(A("100/50", "-300/-200"), At<LaserNode>("LaserNodes"));
		Touch("Moved", 400, 150, 1f);
		Touch("Ended", 400, 150);
		// Pulled towards 400/150, the node keeps the finger's y but stops at 176, short of the
		// mirror.
		Assert.Equal(A("176/150", "-300/-200"), At<LaserNode>("LaserNodes"));
		// Dragging the locked node, a canceled touch and a drag from empty space all leave both
		// nodes where they were.
		Touch("Began", -300, -200);
		Touch("Moved", -100, -200, 0.5f);
		Touch("Ended", -100, -200);
		Assert.Equal(A("176/150", "-300/-200"), At<LaserNode>("LaserNodes"));
		Touch("Began", 176, 150);
		Touch("Canceled", 176, 150);
		Touch("Began", 0, -300);
		Touch("Moved", 0, -250, 0.5f);
		Touch("Ended", 0, -250);
		Assert.Equal(A("176/150", "-300/-200"), At<LaserNode>("LaserNodes"));
	}

	[Fact]
	public void BeamsPowerNodesThroughMirrorsWallsPortalsAndDividers()
	{
		SocialHandler s = Singleton<SocialHandler>.Instance;
		string[] keys = { s.firstMirrorKey, s.firstPortalKey, s.firstDividerKey, s.infinity }, lz = A("-300/0/0/60/False", "300/0/0/60/False"), b = A("0/1");
		s.firstMirrorKey = "mirror7"; s.firstPortalKey = "portal7"; s.firstDividerKey = "divider7"; s.infinity = "infinity7";
		try {
			// A beam from -300/0 to 300/0 crosses only the node at the origin.
			Load(A("0/0/0", "0/300/0"), lz, b);
			Assert.Equal(new[] { 1, 0 }, Powers());
			GameObject beam = Play.Loaded<Beam>("LaserBeams")[0].gameObject;
			// Toggling the beam's object makes it trace again, which prints a Beam_ line.
			beam.SetActive(false);
			beam.SetActive(true);
			Assert.Contains("Beam_", Play.Output("wait 0.05"));
			// The mirror turned 45 degrees sends the beam up to 0/200, and the first mirror hit
			// prints its key.
			Assert.Contains("unlocked: mirror7", Load(A("0/200/0", "150/0/0"), lz, b, A("0/0/0/0/0/45/200/20/100/True")));
			Assert.Equal(new[] { 1, 0 }, Powers());
			// Ending in False, the same kind of object blocks the beam, so only the node before it
			// is lit.
			Load(A("-150/0/0", "150/0/0"), lz, b, A("0/0/0/0/0/0/20/200/100/False"));
			Assert.Equal(new[] { 1, 0 }, Powers());
			Assert.Contains("unlocked: portal7", Load(A("300/200/0", "0/0/0"), lz, b, null, A("-100/0/0/0/0/0/1", "100/200/0/0/0/0/0")));
			Assert.Equal(new[] { 1, 0 }, Powers());
			// The divider sends the beam to both off-axis nodes and none straight on to 200/0.
			Assert.Contains("unlocked: divider7", Load(A("114.4/198.2/0", "114.4/-198.2/0", "200/0/0"), lz, b, null, null, A("0/0/0/0/0/0/100/100/100/0")));
			Assert.Equal(new[] { 1, 1, 0 }, Powers());
			Assert.Contains("(-0.833, 0.000) a1.00 (4.722, 0.000)", Load(A("400/0/0", "0/300/0"), A("-300/0/0/60/True/True"), A("0/0")));
			Assert.Equal(new[] { 1, 0 }, Powers());
			// Mirrors on both sides trap the beam: the last trace holds 23 full segments and one
			// at 0.20, and infinity unlocks.
			string inf = Load(None, A("0/0/0/60/False", "300/0/0/60/False"), b, A("-200/0/0/0/0/0/20/400/100/True", "200/0/0/0/0/0/20/400/100/True"));
			string line = inf.Split('\n').Last(x => x.StartsWith("Beam_"));
			Assert.Equal(23, line.Split("a1.00").Length - 1);
			Assert.Contains("a0.20", line);
			Assert.Contains("unlocked: infinity7", inf);
			// With fresh keys, a level that just keeps running announces nothing.
			s.firstMirrorKey = "mirror8"; s.infinity = "infinity8";
			Assert.DoesNotContain("unlocked", Play.Output("wait 0.1"));
		} finally {
			s.firstMirrorKey = keys[0]; s.firstPortalKey = keys[1]; s.firstDividerKey = keys[2]; s.infinity = keys[3];
		}
	}

	[Fact]
	public void AllNodesPoweredForHalfASecondFinishTheLevel()
	{
		Play.Load(1, 1);
		Touch("Began", 300, -200);
		Touch("Moved", 300, 0, 0.3f);
		Assert.Equal(new[] { 1, 1 }, Powers());
		// Breaking the beam after 0.3 s, under half a second, keeps the level playing; 0.8 s of
		// power afterwards finishes it.
		Touch("Moved", 300, -200, 0.6f);
		Assert.True(Singleton<InputScript>.Instance.Playing);
		Touch("Moved", 300, 0, 0.8f);
		Touch("Ended", 300, 0);
		Assert.False(Singleton<InputScript>.Instance.Playing);
	}

	[Fact]
	public void CopiedLaserNodesAndDividersReadBackTheSame()
	{
		Play.Load(None, A("-100.5/20/0/60/True/True"), None, null, null, A("10/20/0/0/0/30/100/100/100/5"));
		string l = Play.Loaded<LaserNode>("LaserNodes")[0].ToString(), d = Play.Loaded<DividerScript>("Dividers")[0].ToString();
		// The third field reads back as -180 even though 0 was given.
		Assert.Equal(new[] { -100.5f, 20, -180, 60 }, l.Split('/').Take(4).Select(float.Parse));
		Assert.EndsWith("/True/True", l);
		Assert.Equal(new float[] { 10, 20, 0, 0, 0, 30, 100, 100, 100, 5 }, d.Split('/').Select(float.Parse));
		// Loading the printed strings must yield objects that print the same strings again.
		Play.Load(None, A(l), None, null, null, A(d));
		Assert.Equal(l, Play.Loaded<LaserNode>("LaserNodes")[0].ToString());
		Assert.Equal(d, Play.Loaded<DividerScript>("Dividers")[0].ToString());
	}

	[Fact]
	public void BeamScriptFollowsItsEndsAndPowersTheNodesOnIt()
	{
		Play.Load(A("0/0/0", "0/300/0"), None, None);
		GameObject g = new GameObject("BeamScript"), enter = new GameObject("Enter"), exit = new GameObject("Exit");
		LineRenderer line = g.AddComponent<LineRenderer>();
		BeamScript bs = g.AddComponent<BeamScript>();
		bs.enter = enter.transform;
		bs.exit = exit.transform;
		enter.transform.position = new Vector3(-1, 0, 0);
		exit.transform.position = new Vector3(1, 0, 0);
		Play.Run("wait 0.05");
		Assert.Equal(new[] { 1, 0 }, Powers());
		// Raising the exit takes the line off the node, and the renderer follows both ends at z =
		// -1.
		exit.transform.position = new Vector3(1, 1, 0);
		Play.Run("wait 0.05");
		Assert.Equal(new[] { 0, 0 }, Powers());
		Assert.Equal(new[] { new Vector3(-1, 0, -1), new Vector3(1, 1, -1) }, new[] { line.GetPosition(0), line.GetPosition(1) });
		foreach (GameObject o in new[] { g, enter, exit }) UnityEngine.Object.Destroy(o);
	}
}
