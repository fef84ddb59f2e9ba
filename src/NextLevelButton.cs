using UnityEngine;

public class NextLevelButton : MonoBehaviour {

	int nextLevel;

	/// <summary>
	/// index is 0-based in the category's list: the finished level's id is the next level's index.
	/// </summary>
	public void SetNextLevel(int index){
		nextLevel = index;
	}

	void OnClick(){
		Singleton<LevelCompletePanel>.Instance.Hide();
		LevelMapHandler map = Singleton<LevelMapHandler>.Instance;
		map.OnLevelSelected(map.ActualCategory.levels.levels[nextLevel]);
	}
}
