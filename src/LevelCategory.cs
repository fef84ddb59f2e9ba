using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Button i shows levels.levels[i], whose id is i + 1. A level never saved is unlocked if it is
/// the first one, locked otherwise.
/// </summary>
public class LevelCategory : MonoBehaviour {

	public LevelList levels;
	public List<LevelButton> buttons;

	void Awake(){
		for(int i = 0; i < buttons.Count; i++){
			LevelButton b = buttons[i];
			b.lvl = levels.levels[i];
			b.lvl.id = i + 1;
			LevelButton.LevelState def = i == 0 ? LevelButton.LevelState.UNLOCKED : LevelButton.LevelState.LOCKED;
			b.State = (LevelButton.LevelState)PlayerPrefs.GetInt(b.lvl.name, (int)def);
		}
	}
}
