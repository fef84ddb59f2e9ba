/*
 * Scene singleton that holds the level object prefabs. Each static Create method instantiates one
 * prefab, fetches its script and runs that script's Reset method before returning it. The
 * singleton instance must exist with every prefab assigned.
 */
using UnityEngine;

public class Factory : Singleton<Factory> {
	public GameObject nodePrefab;
	public GameObject laserNodePrefab, mirrorPrefab, beamPrefab, portalPrefab, dividerPrefab;
	
	
	/// <summary>
	/// Creates the node.
	/// </summary>
	/// <returns>The node.</returns>
	public static Node CreateNode(){
		// If the prefab is missing, or lacks the component, the instantiate, cast and GetComponent
		// chain fails here with a null reference.
		Node n = (Instantiate(Singleton<Factory>.Instance.nodePrefab) as GameObject).GetComponent<Node>();
		n.ResetNode();
		return n;
	}
	
	/// <summary>
	/// Creates the laser node.
	/// </summary>
	/// <returns>The laser node.</returns>
	public static LaserNode CreateLaserNode(){
		LaserNode ln = (Instantiate(Singleton<Factory>.Instance.laserNodePrefab) as GameObject).GetComponent<LaserNode>();
		ln.ResetLaserNode();
		return ln;
	}
	
	public static MirrorScript CreateMirror(){
		MirrorScript ms = (Instantiate(Singleton<Factory>.Instance.mirrorPrefab) as GameObject).GetComponent<MirrorScript>();
		ms.ResetMirror();
		return ms;
	}
	
	public static Beam CreateBeam(){
		Beam b = (Instantiate(Singleton<Factory>.Instance.beamPrefab) as GameObject).GetComponent<Beam>();
		b.ResetBeam();
		return b;
	}
	
	public static Portal CreatePortal(){
		Portal p = (Instantiate(Singleton<Factory>.Instance.portalPrefab) as GameObject).GetComponent<Portal>();
		p.ResetPortal();
		return p;
	}
	
	public static DividerScript CreateDivider(){
		// The divider script lives on a child of the prefab root, so callers get that child
		// component and not the root.
		DividerScript ds = (Instantiate(Singleton<Factory>.Instance.dividerPrefab) as GameObject).GetComponentInChildren<DividerScript>();
		ds.ResetDivider();
		return ds;
	}


}
