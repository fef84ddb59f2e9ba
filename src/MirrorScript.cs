using UnityEngine;

public class MirrorScript : MonoBehaviour {

	bool reflects;

	/// <summary>
	/// Vector3.zero for a mirror that does not reflect: Beam ends the beam on it.
	/// </summary>
	public Vector3 OnBeamHit(ref RaycastHit hit, ref Ray ray){
		return reflects ? Vector3.Reflect(ray.direction, hit.normal) : Vector3.zero;
	}

	public void ResetMirror(){
		transform.parent = Singleton<LevelUtils>.Instance.levelParent.FindChild("Mirrors");
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Position x, y, z, Euler x, y, z, scale x, y, z, then whether it reflects ("True"/"False").
	/// </summary>
	public void FromString(string s){
		string[] tab = s.Split('/');
		Transform tr = transform;
		tr.parent = Singleton<LevelUtils>.Instance.levelParent.FindChild("Mirrors");
		tr.localPosition = new Vector3(float.Parse(tab[0]), float.Parse(tab[1]), float.Parse(tab[2]));
		tr.localRotation = Quaternion.Euler(float.Parse(tab[3]), float.Parse(tab[4]), float.Parse(tab[5]));
		tr.localScale = new Vector3(float.Parse(tab[6]), float.Parse(tab[7]), float.Parse(tab[8]));
		reflects = bool.Parse(tab[9]);
	}
}
