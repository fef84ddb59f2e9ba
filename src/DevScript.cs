/*
 * MonoBehaviour whose Unity message methods all have empty bodies.
 */
using UnityEngine;

public class DevScript : MonoBehaviour {

	void Awake () {
	
	}

	void Start () {
	
	}

	void OnLevelFinished () {

	}

	void PrepareMenu () {

	}

	void OnMenuReady () {

	}

}
