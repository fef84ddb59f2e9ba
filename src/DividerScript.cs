/*
 * Divider piece that collects its side-facing normals for Beam, which pairs normals[j] with
 * normalPoints[j] to split a beam. It also saves and restores its placement as a slash-separated
 * string. The placement spans two transforms: the parent carries position and rotation, and this
 * object carries scale and depth.
 */
using UnityEngine;
using System.Collections.Generic;

public class DividerScript : MonoBehaviour {

	Mesh mesh;
	public List<Vector3> normals = new List<Vector3>();
	public List<Transform> normalPoints = new List<Transform>();

	void Start () {

		mesh = GetComponent<MeshFilter>().mesh;
		mesh.RecalculateNormals();

		// Keeps each distinct mesh normal whose z is zero; normals with any z component are
		// skipped.
		for(int i = 0; i < mesh.normals.Length; i++)
		{
			Vector3 n = mesh.normals[i];
			if(n.z == 0)
			{
				if(normals.IndexOf(n) == -1)
				{
					normals.Add(n);
				}
			}
		}
	}

	Vector3 VerticesMiddle (int a, int b, int c) {
		return (mesh.vertices[a] + mesh.vertices[b] + mesh.vertices[c]) / 3;
	}

	public void ResetDivider () {
		transform.parent.parent = Singleton<LevelUtils>.Instance.levelParent.FindChild ("Dividers");
		transform.parent.localScale = Vector3.one;
		transform.parent.localPosition = Vector3.zero;
	}

	#region Copy

	/// <summary>
	/// Ten fields in the order FromString reads them; scale x is written three times, so a restored
	/// divider gets uniform scale.
	/// </summary>
	public override string ToString () {
		return 
			transform.parent.localPosition.x + "/" + transform.parent.localPosition.y + "/" + transform.parent.localPosition.z + "/" +
				transform.parent.localRotation.eulerAngles.x + "/" + transform.parent.localRotation.eulerAngles.y + "/" + transform.parent.localRotation.eulerAngles.z + "/" + 
				transform.localScale.x + "/" + transform.localScale.x + "/" + transform.localScale.x 
				+ "/" + transform.localPosition.z;
	}

	public void FromString (string s) {
		string[] tab = s.Split ('/');
		
		Vector3 pos = new Vector3 (float.Parse (tab [0]), float.Parse (tab [1]), float.Parse (tab [2]));
		Vector3 rot = new Vector3 (float.Parse (tab [3]), float.Parse (tab [4]), float.Parse (tab [5]));
		Vector3 scale = new Vector3 (float.Parse (tab [6]), float.Parse (tab [7]), float.Parse (tab [8]));
		float depth = float.Parse(tab [9]);
		
		Transform tr = transform;
		
		tr.parent.parent = Singleton<LevelUtils>.Instance.levelParent.FindChild ("Dividers");
		tr.parent.localPosition = pos;
		tr.parent.localRotation = Quaternion.Euler (rot);
		tr.localScale = scale;
		
		Vector3 localPos = tr.localPosition;
		localPos.z = depth;
		// Only the depth is kept; x and y are zeroed so the object sits on its parent's position.
		localPos.x = 0;
		localPos.y = 0;
		tr.localPosition = localPos;
	}
	#endregion
	
	
}
