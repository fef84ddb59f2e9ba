/*
 * Lets up to five simultaneous touches each drag one laser node. Touch index i owns slot i: the
 * slot fills when a touch begins over a LaserNode collider, empties on end or cancel, and on move
 * sets that node's target position. Touches are ignored from a level finishing until the next
 * level has loaded.
 */
using UnityEngine;

public class InputScript : Singleton<InputScript> {
	
	
	private LaserNode[] laserNodesSelected;
	private int laserNodesMaxAmount = 5;
	
	
	private bool playing = true;
	
	public bool Playing{
		get{return playing;}
		set{playing = value;}
	}
	
	void Awake(){
	 	laserNodesSelected = new LaserNode[laserNodesMaxAmount];
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelFinished, NotPlaying);
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelLoaded, SetPlaying);
	}
	

	void SetPlaying(){
		playing = true;
	}
	
	void NotPlaying(){
		playing = false;
	}
	

	void LateUpdate () {

		if(!playing) return;
		
		// Touches past the fifth are skipped because the slot array holds only laserNodesMaxAmount
		// entries.
		for (int i = 0; i < Input.touchCount && i < laserNodesMaxAmount; i++){  
			Touch touch = Input.GetTouch(i);  
		
	    	if (touch.phase == TouchPhase.Began && laserNodesSelected[i] == null) {
				Vector3 wp = CameraHandler.Camera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0f));
				// The ray starts at z = -10 and points along +z, so it reaches colliders lying at
				// z greater than -10.
				wp.z = -10f;
				Ray r = new Ray(wp, Vector3.forward);
				RaycastHit hit;
				if (Physics.Raycast(r, out hit) && hit.collider.tag == "LaserNode") {
					laserNodesSelected[i] = hit.collider.GetComponent<LaserNode>();
				}
	    	} else if((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && laserNodesSelected[i] != null){
				laserNodesSelected[i] = null;
			} else if (touch.phase == TouchPhase.Moved && laserNodesSelected[i] != null){
					// The z coming from ScreenToWorldPoint does not matter, because the TargetPos
					// setter forces z to -0.5.
					laserNodesSelected[i].TargetPos = CameraHandler.Camera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0f));
			}
		}
	}
	
	
}
