using UnityEngine;

/// <summary>
/// Counts the beams crossing it; LevelHandler hears only of the first one coming and the last one
/// going.
/// </summary>
public class Node : MonoBehaviour {

	private int count;

	public void OnBeamHit(){
		if(++count == 1)
			LevelHandler.OnNodeBeamed();
	}

	public void OnBeamGone(){
		if(--count == 0)
			LevelHandler.OnNodeUnbeamed();
	}

	public void ResetNode(){
		transform.parent = Singleton<LevelUtils>.Instance.levelParent.FindChild("Nodes");
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		count = 0;
	}

	public void FromString(string s){
		string[] split = s.Split('/');
		transform.localPosition = new Vector3(float.Parse(split[0]), float.Parse(split[1]), float.Parse(split[2]));
	}
}
