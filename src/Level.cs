/*
 * ScriptableObject that holds one level as arrays of serialized strings; Load makes it the current
 * level and rebuilds its objects through Factory. Laser nodes are created before beams because
 * beams refer to them by their index in load order. All portals are created before any are linked,
 * because each portal names its partner by index in its last field.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : ScriptableObject {
 
	public int id;
	public string[] nodes, laserNodes, beams, mirrors, portals, dividers;
	
	public bool isNew;
	
	public void Load(){
		LevelHandler.ActualLevel = this;
		Singleton<LevelUtils>.Instance.levelParent.gameObject.name = name;
		
		List<LaserNode> ll = new List<LaserNode>();
		
		//Create object for each string in arrays LaserNodes, Nodes, Mirrors, Beams
		for(int i = 0; i < nodes.Length; i++){
			Node n = Factory.CreateNode();
			n.FromString(nodes[i]);
		}
		
		for(int i = 0; i < laserNodes.Length; i++){
			//Add to list for the beams
			LaserNode ln = Factory.CreateLaserNode();
			ln.FromString(laserNodes[i]);
			
			ll.Add(ln);
			
		}
	
		//Create beam - node1,node2
		
		for(int i = 0; i < beams.Length; i++){
			Beam b = Factory.CreateBeam();
			string[] spl = beams[i].Split('/');
			// A beam string is "a/b", two indices into laserNodes; "0/2" joins the first and third
			// laser node.
			int ind1 = int.Parse(spl[0]);
			int ind2 = int.Parse(spl[1]);

			
			// A beam with a -1 index is logged and left out.
			if(ind1 == -1 || ind2 == -1)
			{
				QUATATRA.LogError("Level - Incorrect beam syntax !");
				// The beam object already exists at this point, so it is destroyed before the loop
				// moves on.
				Destroy(b.gameObject);
				continue;
			}
			
			b.LoadBeam(ll[ind1], ll[ind2]);
		}
		
		for(int i = 0; i < mirrors.Length;i++){
			MirrorScript ms = Factory.CreateMirror();
			ms.FromString(mirrors[i]);
		}
		
		List<Portal> lp = new List<Portal>();
		
		for(int i = 0; i < portals.Length;i++){
			Portal p = Factory.CreatePortal();
			p.FromString(portals[i]);
			lp.Add(p);
		}
		
		//Connect portals
		for(int i = 0; i < portals.Length;i++){
			string[] spl = portals[i].Split('/');
			
			lp[i].connectedPortal = lp[int.Parse(spl[spl.Length-1])];
					
		}
		
		for(int i = 0; i < dividers.Length;i++){
			DividerScript ds = Factory.CreateDivider();
			ds.FromString(dividers[i]);
		}
		
	}
	
}
