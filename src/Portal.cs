using UnityEngine;

public class Portal : MonoBehaviour {

	public Portal connectedPortal;

	/// <summary>
	/// Where Beam brings the beam out: the partner's world position at z = 0.
	/// </summary>
	public Vector3 getPosition(){
		Vector3 pos = connectedPortal.transform.position;
		pos.z = 0;
		return pos;
	}

	public void ResetPortal(){
		transform.parent = Singleton<LevelUtils>.Instance.levelParent.FindChild("Portals");
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// "x/y/z/ex/ey/ez/partner"; Level.Load reads the partner's index.
	/// </summary>
	public void FromString(string s){
		string[] tab = s.Split('/');
		transform.localPosition = new Vector3(float.Parse(tab[0]), float.Parse(tab[1]), float.Parse(tab[2]));
		transform.localRotation = Quaternion.Euler(float.Parse(tab[3]), float.Parse(tab[4]), float.Parse(tab[5]));
	}
}
