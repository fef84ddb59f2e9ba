/*
 * Singleton whose private Show and Hide methods have empty bodies.
 */
using UnityEngine;

public class IGMenu : Singleton<IGMenu> {
	void Show(){
		
	}
	
	void Hide(){
	}
}
