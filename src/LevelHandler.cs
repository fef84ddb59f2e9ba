/*
 * Tracks how many of the current level's nodes are beamed and, once all are, waits half a second
 * of real time before resetting the counts and raising OnLevelFinished. Setting ActualLevel clears
 * the old level and reloads the node count. The beam callbacks move the count, and the wait in
 * Update is shared static state.
 */
using UnityEngine;


public class LevelHandler : Singleton<LevelHandler> {
	public bool DEBUG;
	private static int nodes = 0;
	private static int nodesBeamed = 0;
	
	private static float waitDuration = 0.5f;
	
	
	private static bool waiting = false;
	private static float elapsedTime = 0f;
	
	
	private static Level actualLevel;
	public static Level ActualLevel{
		get{
			return actualLevel;
		}
		set{
			setActualLevel(value);
		}
	}
	
	void Update(){
		if(waiting){
			elapsedTime += RealTime.deltaTime;
			if(elapsedTime >= waitDuration){
				QUATATRA.Log("GameHandler - Level finished !");
				
				nodes = 0;
				nodesBeamed = 0;
				
				waiting = false;
				elapsedTime = 0f;
				GameEventHandler.TriggerEvent(GameEventHandler.GameEvent.OnLevelFinished);
			}
		}
	}
	
	static void setActualLevel(Level lvl){
		actualLevel = lvl;		
		nodes = 0;
		nodesBeamed = 0;
		
		if(Singleton<LevelHandler>.Instance.DEBUG){
			QUATATRA.LogWarning("LevelHandler - A new level is set. Clearing the old level.");
		}
		LevelUtils.ClearLevel();
		if(actualLevel != null){
			nodes = lvl.nodes.Length;
			nodesBeamed = 0;
		}
	}

	public static void OnNodeUnbeamed(){
		QUATATRA.Log("A node is unbeamed ! : " + nodesBeamed);
		// Checked before the decrement, so unbeaming while all nodes are beamed cancels a pending
		// finish.
		if(nodesBeamed >= nodes){
			waiting = false;
			elapsedTime = 0f;
		}
		nodesBeamed--;
	}
	
	public static void OnNodeBeamed(){
		nodesBeamed++;
		Singleton<SocialHandler>.Instance.UnlockSuccess(Singleton<SocialHandler>.Instance.dingKey);
		if(Singleton<LevelHandler>.Instance.DEBUG){
			QUATATRA.Log("A node is beamed ! : " + nodesBeamed +" / "+ nodes);
		}
		if(nodesBeamed >= nodes){
			// With DEBUG on, the wait never starts, so the level never finishes.
			if(!Singleton<LevelHandler>.Instance.DEBUG)
				waiting = true;	
		}
	}
}
