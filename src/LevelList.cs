/*
 * A category's ordered levels; GameScene reads them from Levels.json.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelList : ScriptableObject {
	public List<Level> levels;
}
