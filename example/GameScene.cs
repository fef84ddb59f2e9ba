// Unity's part of the start: the game's scene and prefabs built in code, the levels read from Resources/Levels.json,
// and the typed commands that give each frame its input. The tests reuse it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class GameScene
{
	public static List<LevelList> categories;
	/// <summary>
	/// The parentless objects from Add, in creation order. Build activates all of them but Prefabs,
	/// so the templates under it get no Awake while it stays off.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>A new object; a root stays inactive until Build has set every field.</summary>
	static GameObject Add(string name, Transform parent, params Type[] types)
	{
		GameObject g = new GameObject(name);
		// Children inherit this state through activeInHierarchy, so only roots need to be switched
		// off.
		if (parent == null) { g.SetActive(false); roots.Add(g); }
		// Parenting comes before AddComponent, so a child's components are added straight under
		// the inactive root and none wakes early.
		g.transform.parent = parent;
		foreach (Type t in types) g.AddComponent(t);
		return g;
	}

	static T Add<T>(string name, Transform parent) where T : Component { return Add(name, parent, typeof(T)).GetComponent<T>(); }

	static GameObject Prefab(string name, Transform parent, string tag, Vector3 size, params Type[] types)
	{
		GameObject g = Add(name, parent, types);
		g.tag = tag;
		g.AddComponent<BoxCollider>().size = size;
		return g;
	}

	/// <summary>
	/// A missing file throws. IncludeFields is needed because LevelList keeps its levels in a
	/// public field, which System.Text.Json skips by default.
	/// </summary>
	public static List<LevelList> LoadLevels()
	{
		string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels.json"));
		return JsonSerializer.Deserialize<List<LevelList>>(json, new JsonSerializerOptions { IncludeFields = true });
	}

	public static void Build()
	{
		// These are set before anything wakes; the 720 matches the UI scale below.
		Screen.width = 1280;
		Screen.height = 720;
		categories = LoadLevels();

		Camera cam = Add<Camera>("Camera", null);
		cam.tag = "MainCamera";
		// Size 1 makes the view 2 units tall, and 720 UI pixels times 2/720 is also 2 units, so
		// the full screen height fits.
		cam.orthographicSize = 1f;
		cam.transform.position = new Vector3(0f, 0f, -10f);

		// All handlers share one object, so a send to Handlers reaches every one of them that has
		// the method.
		GameObject handlers = Add("Handlers", null, typeof(Factory), typeof(LevelHandler), typeof(InputScript), typeof(CameraHandler),
			typeof(BeamConfigHandler), typeof(AdsHandler), typeof(FacebookHandler), typeof(SocialHandler), typeof(GameHandler));
		handlers.GetComponent<CameraHandler>().uiCamera = cam;
		handlers.GetComponent<BeamConfigHandler>().beamMaterial = new Material();
		handlers.GetComponent<AdsHandler>().showAds = true;
		SocialHandler social = handlers.GetComponent<SocialHandler>();
		social.infinity = "infinity";
		social.firstMirrorKey = "firstMirror";
		social.firstPortalKey = "firstPortal";
		social.firstDividerKey = "firstDivider";
		social.dingKey = "ding";
		BuildPrefabs(handlers.GetComponent<Factory>());

		// One pixel of the 720-pixel screen is one unit under the UI root.
		Transform ui = Add("UI Root", null).transform;
		ui.localScale = Vector3.one * (2f / 720f);
		// FindChild finds the Main just made, so its tween sits on a child of Main; Popup below is
		// built the same way.
		Add<MainPanelScript>("Main", ui).tween = Add<TweenPosition>("MainTween", ui.FindChild("Main"));
		LevelCategoryHandler categoriesPanel = Add<LevelCategoryHandler>("Categories", ui);
		categoriesPanel.enter = Add<TweenPosition>("CategoriesTween", categoriesPanel.transform);

		LevelMapHandler map = Add<LevelMapHandler>("Map", ui);
		map.tween = Add<TweenPosition>("MapTween", map.transform);
		map.indicator = Add<LevelIndicatorScript>("Indicator", map.transform);
		map.indicator.mover = map.indicator.gameObject.AddComponent<TweenPosition>();
		foreach (LevelList list in categories) {
			GameObject categ = Add(list.name, categoriesPanel.transform, typeof(LevelCategoryButton), typeof(LevelCategory));
			LevelCategoryButton button = categ.GetComponent<LevelCategoryButton>();
			button.categ = categ.GetComponent<LevelCategory>();
			button.newLevel = Add<UISprite>("New", categ.transform);
			button.categ.levels = list;
			button.categ.buttons = new List<LevelButton>();
			Transform levels = Add(list.name, map.transform).transform;
			// There is one button per level, which LevelCategory's Awake relies on to pair
			// buttons[i] with levels[i]; button i is named i + 1 and placed 150 pixels after the
			// one before, so the third is at x = 300.
			for (int i = 0; i < list.levels.Count; i++) {
				LevelButton b = Add<LevelButton>((i + 1).ToString(), levels);
				b.transform.localPosition = new Vector3(150f * i, 0f, 0f);
				b.levelLabel = Add<UILabel>("Label", b.transform);
				b.topSprite = Add<UISprite>("Top", b.transform);
				b.backgroundSprite = Add<UISprite>("Background", b.transform);
				b.lockSprite = Add<UISprite>("Lock", b.transform);
				b.isNewSprite = Add<UISprite>("IsNew", b.transform);
				b.isNewSprite.enabled = false;
				button.categ.buttons.Add(b);
			}
		}
		Add<BackButton>("Back", ui);

		GamePanelHandler game = Add<GamePanelHandler>("Game", ui);
		game.mPanel = game.gameObject.AddComponent<UIPanel>();
		// The LevelUtils object is its own levelParent, and the containers become its children, so
		// ClearLevel and the Reset methods find them by name.
		Transform level = Add<LevelUtils>("Level", game.transform).levelParent = game.transform.FindChild("Level");
		foreach (string container in LevelUtils.containers)
			Add(container, level);

		IGMenuButton menu = Add<IGMenuButton>("IGMenu", ui);
		// The next lines hand these tweens out by index, so their order must follow this name
		// list.
		UITweener[] tweens = new[] { "H", "W", "Restart", "Skip", "Settings", "Quit" }.Select(n => (UITweener)Add<TweenPosition>(n, menu.transform)).ToArray();
		menu.tweenH = tweens[0]; menu.tweenW = tweens[1]; menu.restartTween = tweens[2];
		menu.skipTween = tweens[3]; menu.settingsTween = tweens[4]; menu.quitTween = tweens[5];
		IGMenuBackground background = Add("IGMenuBackground", ui, typeof(UISprite), typeof(IGMenuBackground)).GetComponent<IGMenuBackground>();
		background.l = Add<UILabel>("Label", background.transform);
		background.button = menu.transform;

		LevelCompletePanel complete = Add<LevelCompletePanel>("LevelComplete", ui);
		complete.enterTween = complete.gameObject.AddComponent<TweenPosition>();
		complete.title = Add<UILabel>("Title", complete.transform);
		complete.nextLevelButton = Add<NextLevelButton>("Next", complete.transform);
		complete.nextLevel = complete.nextLevelButton.gameObject;
		Add<FacebookShare>("Share", complete.transform);

		UnlockLevelPanel unlock = Add<UnlockLevelPanel>("Unlock", ui);
		unlock.tween = unlock.gameObject.AddComponent<TweenPosition>();
		Add<PopupHandler>("Popup", ui).label = Add<UILabel>("PopupLabel", ui.FindChild("Popup"));

		// Roots wake in creation order (Camera, Handlers, then UI Root), each depth-first, so
		// every handler's Awake runs before any panel's.
		foreach (GameObject root in roots.Where(r => r.name != "Prefabs")) root.SetActive(true);
	}

	static void BuildPrefabs(Factory factory)
	{
		Transform prefabs = Add("Prefabs", null).transform;
		// Colliders are in pixels under the UI root and span z = 0, where beams are traced.
		factory.nodePrefab = Prefab("Node", prefabs, "Node", new Vector3(40f, 40f, 100f), typeof(UISprite), typeof(Node));

		GameObject laser = Prefab("LaserNode", prefabs, "LaserNode", new Vector3(80f, 80f, 400f), typeof(UISprite), typeof(LaserNode));
		LaserNode ln = laser.GetComponent<LaserNode>();
		ln.grabCircle = Add("GrabCircle", laser.transform, typeof(UISprite));
		ln.beamDirection = Add("BeamDirection", laser.transform);
		Add("Ahead", ln.beamDirection.transform).transform.localPosition = new Vector3(2000f, 0f, 0f);
		Add("CanHandle", laser.transform);
		factory.laserNodePrefab = laser;

		factory.mirrorPrefab = Prefab("Mirror", prefabs, "Mirror", Vector3.one, typeof(MirrorScript));
		factory.beamPrefab = Add("Beam", prefabs, typeof(Beam));
		factory.portalPrefab = Prefab("Portal", prefabs, "Portal", new Vector3(20f, 120f, 100f), typeof(Portal));

		// A triangular prism of side 1: three side faces, in the order of DividerScript's normals, then the two ends.
		Vector3[] corners = { new Vector3(-0.288675f, -0.5f, 0f), new Vector3(0.57735f, 0f, 0f), new Vector3(-0.288675f, 0.5f, 0f) };
		// This is half the depth, so the prism runs from z = -0.5 to 0.5 across z = 0. The corners
		// lie 0.57735 from the centre and 1 apart, and the first and last differ only by 1 in y.
		Vector3 h = new Vector3(0f, 0f, 0.5f);
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		GameObject divider = Add("Divider", prefabs);
		GameObject prism = Add("Prism", divider.transform, typeof(MeshFilter), typeof(MeshCollider), typeof(DividerScript));
		prism.tag = "Divider";
		DividerScript ds = prism.GetComponent<DividerScript>();
		for (int i = 0; i < 3; i++) {
			// Each edge from a to b gives a quad a - h, b - h, b + h, a + h, split into two
			// triangles along the diagonal from its first corner to its third.
			Vector3 a = corners[i], b = corners[(i + 1) % 3];
			int v = vertices.Count;
			vertices.AddRange(new[] { a - h, b - h, b + h, a + h });
			triangles.AddRange(new[] { v, v + 1, v + 2, v, v + 2, v + 3 });
			// (dy, -dx) turns the edge a quarter clockwise, out of this counter-clockwise
			// triangle. Edge 0 has d = (0.866, 0.5), so outward is (0.5, -0.866), and Side0 sits
			// 0.05 beyond the midpoint (0.144, -0.25).
			Vector3 outward = new Vector3(b.y - a.y, a.x - b.x, 0f).normalized;
			Add("Side" + i, prism.transform).transform.localPosition = (a + b) / 2f + outward * 0.05f;
			ds.normalPoints.Add(prism.transform.GetChild(i));
		}
		int c = vertices.Count;
		vertices.AddRange(corners.Select(p => p + h).Concat(corners.Select(p => p - h)));
		// c to c + 2 are the +z corners and c + 3 to c + 5 the -z ones; the -z triangle is listed
		// in reverse so it faces the other way.
		triangles.AddRange(new[] { c, c + 1, c + 2, c + 3, c + 5, c + 4 });
		Mesh mesh = new Mesh { vertices = vertices.ToArray(), triangles = triangles.ToArray() };
		prism.GetComponent<MeshFilter>().mesh = mesh;
		prism.GetComponent<MeshCollider>().sharedMesh = mesh;
		factory.dividerPrefab = divider;
	}

	/// <summary>One typed command: send PATH METHOD, touch PHASE X Y, key KEY or wait SECONDS. False when it can't be read.</summary>
	public static bool Execute(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		TouchPhase phase;
		KeyCode key;
		float x, y, seconds;
		NumberStyles f = NumberStyles.Float;
		CultureInfo inv = CultureInfo.InvariantCulture;
		// The path is a single word, as in send Main Show; if the object is not found, the line
		// falls through the other tests to false.
		GameObject target = w.Length == 3 && w[0] == "send" ? GameObject.Find(w[1]) : null;
		// touch and key only queue input for the next frame, which a later wait runs.
		// Enum.TryParse also takes numbers, so touch 0 10 20 is a Began touch. wait runs seconds ×
		// 60 frames, rounded, each of 1/60 s: wait 0.5 gives 30 and wait 0.005 gives none.
		if (target != null)
			target.SendMessage(w[2]);
		else if (w.Length == 4 && w[0] == "touch" && Enum.TryParse(w[1], out phase) && float.TryParse(w[2], f, inv, out x) && float.TryParse(w[3], f, inv, out y))
			Input.touches.Add(new Touch { phase = phase, position = new Vector2(x, y) });
		else if (w.Length == 2 && w[0] == "key" && Enum.TryParse(w[1], out key))
			Input.keysDown.Add(key);
		else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], f, inv, out seconds))
			for (int i = 0; i < Math.Round(seconds * 60f); i++) Engine.RunFrame(1f / 60f);
		else
			return false;
		return true;
	}
}
