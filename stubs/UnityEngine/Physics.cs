// Stand-in for UnityEngine's physics, meshes and cameras: ray casts against box and mesh colliders, an orthographic
// camera's screen mapping, and the renderer components the game sets, which draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		/// <summary>The collider's triangles in its transform's space, each facing the side it is hit from.</summary>
		internal abstract IEnumerable<Vector3[]> Triangles();

		/// <summary>The nearest front face that the ray enters, past its origin and within the distance.</summary>
		internal bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Vector3[] t in Triangles()) {
				Vector3 a = transform.TransformPoint(t[0]), e1 = transform.TransformPoint(t[1]) - a, e2 = transform.TransformPoint(t[2]) - a;
				Vector3 n = Vector3.Cross(e1, e2);
				if (Vector3.Dot(n, ray.direction) >= 0) continue;
				Vector3 p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				if (Math.Abs(det) < 1e-12f) continue;
				Vector3 s = ray.origin - a;
				float u = Vector3.Dot(s, p) / det;
				Vector3 q = Vector3.Cross(s, e1);
				float v = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
				if (u < -1e-6f || v < -1e-6f || u + v > 1 + 1e-6f || d <= 1e-5f || d > maxDistance || (found && d >= hit.distance)) continue;
				hit = new RaycastHit { point = ray.GetPoint(d), normal = n.normalized, distance = d, collider = this };
				found = true;
			}
			return found;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		static readonly int[] faces = { 0, 2, 3, 1, 4, 5, 7, 6, 0, 1, 5, 4, 2, 6, 7, 3, 0, 4, 6, 2, 1, 3, 7, 5 };
		internal override IEnumerable<Vector3[]> Triangles()
		{
			Vector3[] c = new Vector3[8];
			for (int i = 0; i < 8; i++)
				c[i] = center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
			for (int f = 0; f < 24; f += 4) {
				yield return new[] { c[faces[f]], c[faces[f + 1]], c[faces[f + 2]] };
				yield return new[] { c[faces[f]], c[faces[f + 2]], c[faces[f + 3]] };
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Reads sharedMesh's arrays at every cast, so edits to the mesh take effect at once. Unity
		/// differs: it keeps the collision shape it built when sharedMesh was assigned.
		/// </summary>
		internal override IEnumerable<Vector3[]> Triangles()
		{
			int[] t = sharedMesh.triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
				yield return new[] { sharedMesh.vertices[t[i]], sharedMesh.vertices[t[i + 1]], sharedMesh.vertices[t[i + 2]] };
		}
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) {
				RaycastHit h;
				if (c.enabled && c.Cast(ray, maxDistance, out h)) hits.Add(h);
			}
			return hits.ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (RaycastHit h in RaycastAll(ray, maxDistance))
				if (!found || h.distance < hit.distance) { hit = h; found = true; }
			return found;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public int[] triangles = new int[0];
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				Vector3 a = vertices[triangles[i]];
				Vector3 f = Vector3.Cross(vertices[triangles[i + 1]] - a, vertices[triangles[i + 2]] - a).normalized;
				for (int k = 0; k < 3; k++) n[triangles[i + k]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class MeshFilter : Component { public Mesh mesh; }
	public class Material : Object { }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		/// <summary>
		/// Plain fields that nothing integrates here, unlike Unity, whose physics step moves a
		/// non-kinematic body by its velocity.
		/// </summary>
		public Vector3 velocity, angularVelocity;
	}

	public class LineRenderer : Component
	{
		readonly List<Vector3> positions = new List<Vector3>();
		public void SetPosition(int index, Vector3 position)
		{
			while (positions.Count <= index) positions.Add(Vector3.zero);
			positions[index] = position;
		}
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	/// <summary>An orthographic camera looking along +z and filling the screen.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.tag == "MainCamera") return c;
				return null;
			}
		}
		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
		/// <summary>
		/// Uses only the camera's position and orthographicSize and ignores its rotation and rect,
		/// unlike Unity, which maps through the camera's full view and viewport rect.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
		}
	}
}
