/*
 * Scene singleton exposing the main menu panel object.
 */
using UnityEngine;

public class LevelEditorReference : Singleton<LevelEditorReference>{
	public GameObject mainMenuPanel;
}
