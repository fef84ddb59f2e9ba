using UnityEngine;

public class LevelUtils : Singleton<LevelUtils> {

	public Transform levelParent;

	public static readonly string[] containers = { "Nodes", "LaserNodes", "LaserBeams", "Mirrors", "Portals", "Dividers" };

	/// <summary>
	/// Destroys everything inside the containers and keeps the containers.
	/// </summary>
	public static void ClearLevel(){
		foreach(string c in containers){
			Transform t = Singleton<LevelUtils>.Instance.levelParent.FindChild(c);
			// From the last child down, as a destroyed child may leave its parent at once.
			for(int i = t.childCount - 1; i >= 0; i--)
				Destroy(t.GetChild(i).gameObject);
		}
	}
}
