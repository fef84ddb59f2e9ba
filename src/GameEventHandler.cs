/*
 * Static event bus mapping each GameEvent to one multicast delegate. Listeners add or remove
 * Callbacks, and TriggerEvent invokes them in the order they were registered.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameEventHandler : MonoBehaviour {
 
	public enum GameEvent{
		OnMainMenuQuiting,
		OnMainMenuRequested,
		OnLevelLoading,
		OnLevelLoaded,
		OnLevelFinished,
		OnLevelStarted,
		OnLevelMapRequested,
		OnRate,
		OnEndLevelMenuQuit
	}
	
	
	private static Dictionary<GameEvent, Delegate> gameEvents = new Dictionary<GameEvent, Delegate>();
	
	public static void AddEventListener(GameEvent key, Callback value){
		if(!gameEvents.ContainsKey(key)){
			gameEvents.Add(key, null);
		}
		// Delegate.Combine with a null first argument returns the new value alone, so the first
		// listener needs no special case.
		gameEvents[key] = Delegate.Combine(gameEvents[key], value);
	}
	
	public static void RemoveEventListener(GameEvent key, Callback handler){
		if(gameEvents.ContainsKey(key)){
			gameEvents[key] = Delegate.Remove(gameEvents[key], handler);
		}
	}
	
	public static bool TriggerEvent(GameEvent e){
			Delegate ev;
			if(gameEvents.TryGetValue(e, out ev)){
				Callback callback = ev as Callback;
				if(callback != null){
					callback();
					return true;
				}
			}
		// Returns false if the event was never registered, or if every listener was removed, since
		// Delegate.Remove then leaves null.
		return false;
	}
	
	
 
    
}
