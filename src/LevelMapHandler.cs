/*
 * Runs the level map. Opening a category hides the category list, clears the current level, plays
 * the map tween in and points the indicator at a level. Choosing a level plays the map out and
 * loads that level between the OnLevelLoading and OnLevelLoaded events. A finished level is marked
 * done and the next locked one unlocked, each state saved in PlayerPrefs under the level's name.
 * SetLevelState and the finish listener both search ActualCategory's buttons, so SetActualCategory
 * must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelMapHandler : Singleton<LevelMapHandler> {

	public UITweener tween;
	public LevelIndicatorScript indicator;

	public LevelCategory ActualCategory { get; set; }

	void Awake(){
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelFinished, OnLevelFinished);
	}

	public void SetActualCategory(LevelCategory categ){
		ActualCategory = categ;
		Singleton<LevelCategoryHandler>.Instance.Hide();
		LevelHandler.ActualLevel = null;
		tween.PlayForward();
		// The first level not done, or the last one when all are.
		LevelButton b = categ.buttons.Find(x => x.State != LevelButton.LevelState.DONE);
		indicator.IndicateLevel(b != null ? b : categ.buttons[categ.buttons.Count - 1]);
		GameEventHandler.TriggerEvent(GameEventHandler.GameEvent.OnLevelMapRequested);
	}

	public void OnLevelSelected(Level lvl){
		QUATATRA.Log("LevelMapHandler - Loading level " + lvl.id + " (" + lvl.name + ")");
		tween.PlayReverse();
		GameEventHandler.TriggerEvent(GameEventHandler.GameEvent.OnLevelLoading);
		lvl.Load();
		GameEventHandler.TriggerEvent(GameEventHandler.GameEvent.OnLevelLoaded);
	}

	/// <summary>
	/// Sets the state of lvl's button in ActualCategory and saves it under the level's name.
	/// </summary>
	public void SetLevelState(Level lvl, LevelButton.LevelState state){
		ActualCategory.buttons.Find(x => x.lvl == lvl).State = state;
		PlayerPrefs.SetInt(lvl.name, (int)state);
	}

	void OnLevelFinished(){
		List<LevelButton> buttons = ActualCategory.buttons;
		int i = buttons.FindIndex(x => x.lvl == LevelHandler.ActualLevel);
		SetLevelState(LevelHandler.ActualLevel, LevelButton.LevelState.DONE);
		// Finishing the 3rd of 5 (i = 2) unlocks the 4th only if it is still locked; a done or
		// unlocked one is left as it is, and the last level has no next.
		if(i + 1 < buttons.Count && buttons[i + 1].State == LevelButton.LevelState.LOCKED)
			SetLevelState(buttons[i + 1].lvl, LevelButton.LevelState.UNLOCKED);
	}
}
