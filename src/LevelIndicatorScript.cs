/*
 * Slides the indicator to a chosen level button by tweening from its own local position to the
 * button's, using the transform cached in Awake.
 */
using UnityEngine;

public class LevelIndicatorScript : MonoBehaviour {
	
	private LevelButton actualLevel;
	public TweenPosition mover;
	
	Transform mTransform;
	
	public Transform cachedTransform{
		get{ return mTransform;}
	}
	
	void Awake(){
		mTransform = transform;
	}
	
	public void IndicateLevel(LevelButton level){
		actualLevel = level;
		mover.from = mTransform.localPosition;
		mover.to = actualLevel.cachedTransform.localPosition;
		mover.ResetToBeginning();
		mover.PlayForward();
	}	
	
	
	
	public void OnLevelIndicated(){
		QUATATRA.Log("Done !");
	}
}
