using UnityEngine;

public class UnlockLevelPanel : Singleton<UnlockLevelPanel> {

	public UITweener tween;
	int levelId;

	public void Show(int id){
		levelId = id;
		tween.PlayForward();
	}

	/// <summary>
	/// The level is unlocked only once the video has played to its end.
	/// </summary>
	public void OnUnlockPressed(){
		Singleton<AdsHandler>.Instance.ShowVideo(Unlock);
	}

	void Unlock(){
		LevelMapHandler map = Singleton<LevelMapHandler>.Instance;
		map.SetLevelState(map.ActualCategory.buttons[levelId - 1].lvl, LevelButton.LevelState.UNLOCKED);
		tween.PlayReverse();
	}
}
