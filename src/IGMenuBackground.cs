/*
 * On its first LateUpdate it sizes its sprite to an 86-unit square centered on the button;
 * clicking it closes the in-game menu.
 */
using UnityEngine;

public class IGMenuBackground : MonoBehaviour {

	public UILabel l;
	public Transform button;
	bool uninit = true;
	
	void LateUpdate () {
		if(!uninit) return;
					
		UISprite sprite = GetComponent<UISprite>();
		sprite.SetRect(
			button.localPosition.x - 43f, button.localPosition.y - 43f,
			86f, 86f);
		
		uninit = false;
	}
	
	void OnClick(){
		Singleton<IGMenuButton>.Instance.Hide();
	}
}
