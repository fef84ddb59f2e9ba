/*
 * Shows the main panel by playing its tween forward.
 */
using UnityEngine;

public class MainPanelScript : Singleton<MainPanelScript> {

	public UITweener tween;

	public void Show(){
		tween.PlayForward();
	}
}
