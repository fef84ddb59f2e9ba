// Stand-in for the Unity 4 engine's object model: one static scene of game objects and components, the
// lifecycle messages as Unity sends them, and the frame loop that the start drives. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string mName;
		internal bool destroyed;
		public virtual string name { get { return mName; } set { mName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			Component c = original as Component;
			GameObject copy = Scene.Clone(c != null ? c.gameObject : (GameObject)original);
			return c != null ? copy.GetComponents()[Array.IndexOf(c.gameObject.GetComponents(), c)] : copy;
		}
		/// <summary>
		/// Destruction takes effect at once here and detaches the object from its parent; Unity
		/// defers it to the end of the frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject) Scene.Destroy((GameObject)o);
			else if (o is Component) Scene.Remove((Component)o);
			else if (!ReferenceEquals(o, null)) o.destroyed = true;
		}
		public static void DestroyImmediate(Object o) { Destroy(o); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		/// <summary>Components of that type on objects active in the hierarchy.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return Scene.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents()).Where(type.IsInstanceOfType).ToArray();
		}
		/// <summary>
		/// This does nothing, as the single scene is never unloaded; in Unity it keeps the object
		/// across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
	}

	public class ScriptableObject : Object { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		/// <summary>
		/// Any string is accepted; Unity throws when a tag is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		bool mActive = true;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Scene.objects.Add(this);
		}

		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy { get { return mActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			mActive = value;
			Scene.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Scene.Refresh(this);
			return c;
		}
		internal Component[] GetComponents() { return components.ToArray(); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		/// <summary>
		/// Inactive children are searched too, unlike Unity, which skips inactive objects unless
		/// asked.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.childCount; i++)
				found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			return found;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in GetComponents())
				received |= Scene.Invoke(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>A path "A/B/C" from an object named A, as Unity's Find reads a path without a leading slash.</summary>
		public static GameObject Find(string path)
		{
			// Inactive objects are found too; Unity's Find returns only active ones.
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject g in Scene.objects.Where(g => g.name == parts[0])) {
				Transform t = parts.Length == 1 ? g.transform : g.transform.FindChild(parts[1]);
				if (t != null) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		internal bool awoken, started, live;
		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; Scene.Refresh(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		Transform mParent;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>Setting it keeps the local values.</summary>
		public Transform parent
		{
			get { return mParent; }
			// Unity's parent setter keeps the world position and changes the local values instead.
			set
			{
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
				Scene.Refresh(gameObject);
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>A direct child by name, or a path "A/B" below this one.</summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
			return mParent == null ? inParent : mParent.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (mParent != null) p = mParent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
	}

	/// <summary>The one scene: every live game object, and the lifecycle messages.</summary>
	internal static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static bool Invoke(Component c, string name, object arg = null)
		{
			MethodInfo m;
			if (!methods.TryGetValue((c.GetType(), name), out m)) {
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(c.GetType(), name)] = m;
			}
			if (m == null) return false;
			m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			return true;
		}

		static IEnumerable<GameObject> Hierarchy(GameObject g)
		{
			yield return g;
			for (int i = 0; i < g.transform.childCount; i++)
				foreach (GameObject c in Hierarchy(g.transform.GetChild(i).gameObject)) yield return c;
		}

		/// <summary>Awakes what became active below g, then sends OnEnable and OnDisable where that changed.</summary>
		internal static void Refresh(GameObject g)
		{
			foreach (GameObject o in Hierarchy(g).ToList())
				foreach (Behaviour b in o.GetComponents().OfType<Behaviour>()) {
					if (b.destroyed || !o.activeInHierarchy && !b.live) continue;
					if (!b.awoken) {
						b.awoken = true;
						Invoke(b, "Awake");
					}
					bool live = b.enabled && o.activeInHierarchy;
					if (live == b.live) continue;
					b.live = live;
					Invoke(b, live ? "OnEnable" : "OnDisable");
				}
		}

		internal static void Remove(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.live) { b.live = false; Invoke(b, "OnDisable"); }
			if (b != null && b.awoken) Invoke(b, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		internal static void Destroy(GameObject g)
		{
			if (g.destroyed) return;
			List<GameObject> all = Hierarchy(g).ToList();
			foreach (GameObject o in all) {
				foreach (Component c in o.GetComponents()) if (!(c is Transform)) Remove(c);
				o.destroyed = true;
				objects.Remove(o);
			}
			g.transform.parent = null;
		}

		/// <summary>Copies g with its children: public fields copied, references inside the copy pointed at the copies.</summary>
		internal static GameObject Clone(GameObject g)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Copy(g, null, map);
			foreach (var pair in map) {
				if (pair.Key is Transform || !(pair.Key is Component)) continue;
				// Only public fields that are not readonly are copied, so a private field starts
				// at its default in the copy; Unity also copies serialized private fields.
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly) f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
				if (pair.Key is Behaviour) ((Behaviour)pair.Value).enabled = ((Behaviour)pair.Key).enabled;
			}
			copy.name = g.name + "(Clone)";
			copy.SetActive(g.activeSelf);
			return copy;
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<object, object> map)
		{
			GameObject c = new GameObject(g.name) { tag = g.tag };
			c.SetActive(false);
			Transform t = c.transform;
			t.parent = parent;
			t.localPosition = g.transform.localPosition; t.localRotation = g.transform.localRotation; t.localScale = g.transform.localScale;
			map[g] = c; map[g.transform] = t;
			foreach (Component k in g.GetComponents())
				if (!(k is Transform)) {
					Component n = (Component)Activator.CreateInstance(k.GetType());
					n.gameObject = c;
					c.components.Add(n);
					map[k] = n;
				}
			for (int i = 0; i < g.transform.childCount; i++) {
				GameObject child = Copy(g.transform.GetChild(i).gameObject, t, map);
				child.SetActive(g.transform.GetChild(i).gameObject.activeSelf);
			}
			return c;
		}

		static object Map(object v, Dictionary<object, object> map)
		{
			object m;
			if (v == null) return null;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Array) {
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType) {
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (IList)v) l.Add(Map(o, map));
				return l;
			}
			return v;
		}

		static List<Behaviour> Live()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents()).OfType<Behaviour>().Where(b => b.live).ToList();
		}

		/// <summary>
		/// Only Start, Update and LateUpdate are sent; Unity also sends FixedUpdate and OnGUI and
		/// runs coroutines.
		/// </summary>
		internal static void Frame()
		{
			List<Behaviour> pending;
			while ((pending = Live().Where(b => !b.started).ToList()).Count > 0)
				foreach (Behaviour b in pending) if (b.live && !b.started) { b.started = true; Invoke(b, "Start"); }
			foreach (string message in new[] { "Update", "LateUpdate" })
				foreach (Behaviour b in Live()) if (b.live && b.started) Invoke(b, message);
		}
	}

	/// <summary>What the start calls to run one frame.</summary>
	public static class Engine
	{
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Scene.Frame();
			Input.touches.Clear();
			Input.keysDown.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are writable fields here; in Unity they are read-only properties of the real
		/// display.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The start fills the touches and keys of the next frame; they clear after it.</summary>
	public static class Input
	{
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	/// <summary>
	/// RunFrame sets this; it is read-only in Unity.
	/// </summary>
	public static class Time { public static float deltaTime; }

	public static class Application
	{
		/// <summary>
		/// These are fixed values; Unity's depend on where the game runs.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	/// <summary>Keeps each achievement's progress; there is no server to report to.</summary>
	public static class Social
	{
		static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		/// <summary>
		/// The callback always gets true; Unity's comes from the active social platform.
		/// </summary>
		public static void ReportProgress(string id, double value, Action<bool> callback)
		{
			double old;
			progress.TryGetValue(id, out old);
			progress[id] = Math.Max(old, value);
			if (old < 100 && value >= 100) Debug.Log("Achievement unlocked: " + id);
			callback(true);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// This is ignored: AddComponent here does not add the required component as Unity does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
