/*
 * Straight beam drawn with a LineRenderer between enter and exit, offset by Vector3.back. Each
 * Update raycasts along the segment and calls OnBeamHit on nodes newly crossed and OnBeamGone on
 * nodes no longer crossed, then keeps the new list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeamScript : MonoBehaviour {

	public Transform enter, exit;
	private LineRenderer mLine;

	public bool realBeam = true;

	List<Node> actualNodes = new List<Node>();

	void Awake() {
		mLine = GetComponent<LineRenderer>();
	}
	
	void Start() {

		mLine.SetPosition(0, enter.position + Vector3.back);
		mLine.SetPosition(1, exit.position + Vector3.back);

	}

	void Update() {

		mLine.SetPosition(0, enter.position + Vector3.back);
		mLine.SetPosition(1, exit.position + Vector3.back);
		UpdateNodeListFromBeam(enter, exit);
	}

	#region Pool

	/// <summary>
	/// Called when the gameobject is put back in the pool
	/// 
	/// Main usage : reset the prefab
	/// </summary>	
	void OnSendToPool () {
		// Clears the list without calling OnBeamGone, so a reused beam treats every node as newly
		// crossed.
		actualNodes.Clear();
	}

	#endregion

	void UpdateNodeListFromBeam (Transform enter, Transform exit) {
		Ray r = new Ray(enter.position, exit.position - enter.position);
		Debug.DrawRay(r.origin, r.direction, Color.magenta);
		RaycastHit[] hits = Physics.RaycastAll(r, Vector3.Distance(enter.position, exit.position));

		List<Node> actual = new List<Node>();
		
		for (int i = 0; i < hits.Length; i++) {
			if (hits[i].collider.tag == "Node") {
				Node n = hits[i].collider.GetComponent<Node>();
				actual.Add(n);
				// Only nodes missing from the previous frame's list are notified, so a node that
				// stays crossed gets no repeated calls.
				if(actualNodes.IndexOf(n) < 0)
				{
					n.OnBeamHit();
				}
			}
		}

		for (int i = 0; i < actualNodes.Count; i++) {
			if(actual.IndexOf(actualNodes[i]) < 0)
			{
				actualNodes[i].OnBeamGone();
			}
		}
		
		actualNodes = actual;
	}
}
