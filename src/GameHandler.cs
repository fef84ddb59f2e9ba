/*
 * Declares an empty scene singleton with no members.
 */
using UnityEngine;

public class GameHandler : Singleton<GameHandler> {
	    
}
