/*
 * Shown when a level finishes, this panel puts the level id in its title and offers a next-level
 * button only while more levels remain in the current category. Hiding it resets the tween and
 * raises OnEndLevelMenuQuit.
 */
using UnityEngine;

public class LevelCompletePanel : Singleton<LevelCompletePanel> {

	public UITweener enterTween;
	public UILabel title;
	public GameObject nextLevel;
	public NextLevelButton nextLevelButton;
	
	void Awake() {
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelFinished, Show);
	}
	
	public void Show(){
		enterTween.PlayForward();
		title.text = string.Format(Localization.Get("levelComplete"), LevelHandler.ActualLevel.id.ToString());
		
		int id = LevelHandler.ActualLevel.id;
		int totalLevelAmount = Singleton<LevelMapHandler>.Instance.ActualCategory.levels.levels.Count;
		
		// The id is compared with the level count, so in a category of 20 levels, level 20 shows
		// no next-level button.
		nextLevel.SetActive(id < totalLevelAmount);
		
		if(nextLevel.activeSelf)
		nextLevelButton.SetNextLevel(id);
		
	}
	
	public void Hide(){
		enterTween.ResetToBeginning();
		GameEventHandler.TriggerEvent(GameEventHandler.GameEvent.OnEndLevelMenuQuit);
	}
}
