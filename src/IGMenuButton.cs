/*
 * Toggles the six tweens of the in-game menu together and tracks whether the menu is open. Escape
 * toggles the menu only between a level loading and the level map being requested. Finishing or
 * loading a level closes the menu if it is open.
 */
using UnityEngine;

public class IGMenuButton : Singleton<IGMenuButton> {

	public UITweener tweenH, tweenW, restartTween, skipTween, settingsTween, quitTween;
	
	bool showed=false, isPlaying=false;
	
	
	void Awake(){
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelFinished, Hide);
	    GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelLoading, Hide);
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelLoaded, PlayStarted);
		
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelMapRequested, PlayEnded);

	}
	
	void Update(){
		if(isPlaying && Input.GetKeyDown(KeyCode.Escape))
			OnClick();
	}
	
	void OnClick(){
		tweenH.Toggle();
		tweenW.Toggle();
		restartTween.Toggle();
		skipTween.Toggle();
		settingsTween.Toggle();
		quitTween.Toggle();
		showed = !showed;
	}
	
	public void Hide(){
		// The showed guard is needed because OnClick toggles rather than closes, so an unguarded
		// Hide would reopen a closed menu.
		if(showed) OnClick();	
	}
	
	void PlayStarted(){
		isPlaying = true;
	}
	
	void PlayEnded(){
		isPlaying = false;
	}
}
