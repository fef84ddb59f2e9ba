using UnityEngine;

/// <summary>
/// Opens its category and shows a marker while any level in it is new and not done.
/// </summary>
public class LevelCategoryButton : MonoBehaviour {
	
	public LevelCategory categ;
	public UISprite newLevel;
	
	void OnClick(){
		Singleton<LevelMapHandler>.Instance.SetActualCategory(categ);	
	}
	
	void Start(){
		//If we find one level done and one new and undone
		//Activate the little yellow sprite which indicate that level is
		//new and never played 
		foreach(LevelButton lb in categ.buttons){
			// One new, unfinished level is enough to show the marker.
			if(lb.State != LevelButton.LevelState.DONE && lb.lvl.isNew) {
				newLevel.enabled = true;
				return;
			}
		}
		newLevel.enabled = false;
	}
}
