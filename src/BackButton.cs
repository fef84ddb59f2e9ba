/*
 * Button handler that clears the level map's ActualCategory when pressed.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	
	public void OnButtonPressed () {

		Singleton<LevelMapHandler>.Instance.ActualCategory = null;

	}

}
