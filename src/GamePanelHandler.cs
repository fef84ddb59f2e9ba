/*
 * Shows the game panel when a level starts loading and hides it when the level map is requested,
 * by setting the panel alpha.
 */
using UnityEngine;


public class GamePanelHandler : Singleton<GamePanelHandler> {
	public UIPanel mPanel;
	
	void Awake(){
	    GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelLoading, Show);
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelMapRequested, Hide);
	}
	
	public void Show(){
		mPanel.alpha = 1f;
	}
	
	public void Hide(){
		mPanel.alpha = 0f;
	}
}
