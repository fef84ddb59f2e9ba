/*
 * A draggable laser node that eases toward a target position each frame and slides along mirror
 * and node colliders instead of passing through them. Input and loaders set TargetPos; Update
 * lerps toward it, raycasts that step and, on a hit, places the node just off the surface. Level
 * data round-trips through ToString and FromString as slash-separated fields: local x, y, z,
 * sprite width, locked and an optional directional flag.
 */
using UnityEngine;

public class LaserNode : MonoBehaviour {
	
	public GameObject grabCircle;
	public GameObject beamDirection;
	
	bool mLocked;
	public bool locked{
		get{return mLocked;}
		set{
			mLocked = value;
			// Turning off the collider keeps touch raycasts from selecting a locked node.
			collider.enabled = !mLocked;
			grabCircle.SetActive(!value);
		}
	}

	bool mDirectional;
	public bool Directional{
		get{return mDirectional;}
		set{
			mDirectional = value;
			beamDirection.SetActive(value);
		}
	}
	
	
	Transform mTransform;
	
	public Transform cachedTransform{
		get{
			// Fills the cache lazily on first access, although Awake normally sets it first.
			if(mTransform == null)
				return mTransform = transform;
			else return mTransform;
		}
	}
	
	
	
	Vector3 targetPos;
	public Vector3 TargetPos{
		get{return targetPos;}
		set{
			setTargetPos(value);
		}
	}
	
	
	
	void Awake(){
		mTransform = transform;
		TargetPos = mTransform.position;
		mTransform.position = targetPos;
		GetComponent<UISprite>().depth = -1;
	}
	
	void Update () {
		UpdatePosition();
	}
	
	
	private void UpdatePosition(){
		// Covers 15 times deltaTime of the remaining distance each frame; at 60 fps that is 25%
		// per frame, so the node decelerates as it nears the target.
		Vector3 pos = Vector3.Lerp(mTransform.position, targetPos, 15f * Time.deltaTime);	
		pos.z = 0f;
		
		Vector3 originPos = cachedTransform.position;
		originPos.z = 0f;
		Vector3 move = pos - originPos;

		Ray r = new Ray(originPos, move);
		
		
		// The extra 0.04 in the ray length catches a surface lying just beyond the step. Only the
		// nearest hit tagged Mirror or Node counts.
		RaycastHit hit = SortRaycastHits(r, Physics.RaycastAll(r, move.magnitude + 0.04f));
		
		//Check if a collider has been hit
		if(hit.collider != null){
			//Infos
			Vector3 wallDirection = Quaternion.Euler(0f, 0f, 90f) * hit.normal;
			
			// The hit normal rotated 90 degrees about z is the wall tangent; projecting the step
			// onto it keeps only the part that slides along the wall.
			Vector3 parallelMove = Vector3.Project(move, wallDirection);
			
			Debug.DrawRay(cachedTransform.position, move, Color.green);
			// The 0.04 push along the normal matches the ray margin, so the node rests slightly
			// off the surface rather than on it.
			pos = new Ray(hit.point + parallelMove, hit.normal).GetPoint(0.04f); //Set position at hit.point + hit.normal change of 0.04f
					
			Debug.DrawRay(cachedTransform.position, parallelMove, Color.yellow);
			Debug.DrawRay(hit.point, parallelMove, Color.red);
			Debug.DrawRay(hit.point, wallDirection, Color.cyan);
		}
		
		// Depth is forced to -0.5 after the flat collision work, the same value setTargetPos uses.
		pos.z = -0.5f;
		
		mTransform.position = pos;
	}

	void setTargetPos(Vector3 val){
			val.z = -0.5f;
			targetPos = val;
	}
	
	
	public void UpdateBeamDirection(Vector3 rot){
		if(!beamDirection.activeSelf) {
			beamDirection.SetActive(true);
		}
		beamDirection.transform.localRotation = Quaternion.Euler(rot);
	}
	
	
	public void ResetLaserNode(){
		// The node is parented under the level's LaserNodes child before its local position is
		// zeroed, so TargetPos becomes that child's world origin.
		transform.parent = Singleton<LevelUtils>.Instance.levelParent.FindChild("LaserNodes");
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		TargetPos = transform.position; //pos in world, targetPos doit être le resultat de ScreenToWorldPoint !
		Directional = false;
	}
		
		
	public void FromString(string s){
		 string[] split = s.Split('/');
	     // For example, "1.5/2/0/80/True/False" gives local position (1.5, 2, 0), width 80, locked
	     // and not directional; bool.Parse reads the True/False text that ToString writes.
	     Vector3 pos = new Vector3(float.Parse(split[0]), float.Parse(split[1]), float.Parse(split[2]));
			int width = int.Parse(split[3]);
	     bool isLocked = bool.Parse(split[4]);
			bool dir = false;
			//Compatibility before directional
			if(split.Length > 5){dir = bool.Parse(split[5]);}
			
		 
		 Transform t = transform;
	     UISprite sprite = GetComponent<UISprite>();
		
	     GameObject canHandle = t.FindChild("CanHandle").gameObject;
	     canHandle.SetActive(!isLocked);
		
			// The locked setter also switches the collider and grab circle, separately from the
			// CanHandle child set above.
			locked = isLocked;
			Directional = dir;
			
		 t.parent = Singleton<LevelUtils>.Instance.levelParent.FindChild("LaserNodes");
		 t.localScale = Vector3.one;
		
			sprite.SetDimensions(width, width);
			
		 t.localPosition = pos;
			
			// TargetPos is read from the world position after parenting and placement, so the lerp
			// in Update does not move the node away.
			TargetPos = t.position;
	}
	
	public override string ToString (){
	     return transform.localPosition.x+"/"+transform.localPosition.y+"/"+transform.localPosition.z+"/"+
				GetComponent<UISprite>().localSize.x +
				"/"+locked+"/"+mDirectional;
	}
	
	
	//Sort Raycast arrays
	private RaycastHit SortRaycastHits(Ray r, RaycastHit[] unsortedHits){
		System.Collections.Generic.List<RaycastHit> list = new System.Collections.Generic.List<RaycastHit>();
		
		// Insertion sort by squared distance from the ray origin that skips hits with other tags;
		// only the first element is used.
		for(int i = 0; i < unsortedHits.Length; i++){
			if(unsortedHits[i].collider.tag != "Mirror" && unsortedHits[i].collider.tag != "Node") continue;
			
			bool added = false;
			for(int j = 0; j < list.Count; j++){
				if((unsortedHits[i].point - r.origin).sqrMagnitude < (list[j].point - r.origin).sqrMagnitude){
					list.Insert(j, unsortedHits[i]);
					added = true;
					break;
				}
				
			}
			if(!added)
				list.Add(unsortedHits[i]);
			
		}
		
		if(list.Count >= 1)
		return list[0];
		
		// A default RaycastHit has a null collider, which UpdatePosition treats as no hit.
		return new RaycastHit();
		
	}
}
