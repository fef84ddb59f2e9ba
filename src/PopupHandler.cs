/*
 * Shows a label for a given time, counts it down in real time each frame, then hides it.
 */
using UnityEngine;

public class PopupHandler : Singleton<PopupHandler> {

	public UILabel label;
	float timeLeft;

	public void ShowPopup(string text, float seconds){
		label.text = text;
		label.enabled = true;
		timeLeft = seconds;
	}

	void Update(){
		if(timeLeft > 0f){
			timeLeft -= RealTime.deltaTime;
			if(timeLeft <= 0f)
				label.enabled = false;
		}
	}
}
