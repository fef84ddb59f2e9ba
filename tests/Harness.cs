using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The one scene that every test plays in, built once as the start builds it.</summary>
public static class Play
{
	[ModuleInitializer]
	internal static void Build() { GameScene.Build(); }

	/// <summary>Runs the start's commands; each must be readable.</summary>
	public static void Run(params string[] lines)
	{
		foreach (string line in lines) Assert.True(GameScene.Execute(line), line);
	}

	/// <summary>What the game prints while it runs the commands.</summary>
	public static string Output(params string[] lines) { return Output(() => Run(lines)); }

	public static string Output(Action play)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { play(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	public static LevelCategory Category(int index)
	{
		return GameObject.Find("Categories/Category" + index).GetComponent<LevelCategory>();
	}

	/// <summary>Opens the category and plays its level through the map, as a tap on an unlocked level does.</summary>
	public static Level Load(int category, int id)
	{
		Run("send Categories/Category" + category + " OnClick");
		Level lvl = Category(category).levels.levels[id - 1];
		Singleton<LevelMapHandler>.Instance.OnLevelSelected(lvl);
		Run("wait 0.05");
		return lvl;
	}

	/// <summary>Loads a level made in the test from its strings, in the first category.</summary>
	public static Level Load(string[] nodes, string[] lasers, string[] beams, string[] mirrors = null, string[] portals = null, string[] dividers = null)
	{
		Level lvl = new Level { name = "test", id = 1, nodes = nodes, laserNodes = lasers, beams = beams,
			mirrors = mirrors ?? new string[0], portals = portals ?? new string[0], dividers = dividers ?? new string[0] };
		Run("send Categories/Category1 OnClick");
		Singleton<LevelMapHandler>.Instance.OnLevelSelected(lvl);
		Run("wait 0.05");
		return lvl;
	}

	public static T[] Loaded<T>(string container) where T : Component
	{
		Transform t = Singleton<LevelUtils>.Instance.levelParent.FindChild(container);
		return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponentInChildren<T>()).ToArray();
	}

	/// <summary>A position under the UI root, in pixels, as a touch's screen point.</summary>
	public static string Screen(float x, float y) { return (640 + x) + " " + (360 + y); }
}
