/*
 * Slides the level category screen in and out with a tween; pressing Escape while it is shown
 * hides it and shows the main panel.
 */
using UnityEngine;

public class LevelCategoryHandler : Singleton<LevelCategoryHandler> {
	
	public UITweener enter;
	public bool isShowed=false;
	
	public void Show(){
		enter.PlayForward();
		isShowed = true;
	}
	
	public void Hide(){
		enter.PlayReverse();
		isShowed = false;
	}
	
	void Update(){
		if(isShowed && Input.GetKeyDown(KeyCode.Escape)){
			Hide();	
			Singleton<MainPanelScript>.Instance.Show();
		}
	}
}
