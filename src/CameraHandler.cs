/*
 * Singleton whose static Camera property exposes the assigned UI camera.
 */
using UnityEngine;

public class CameraHandler : Singleton<CameraHandler> {

	public Camera uiCamera;

	public static Camera Camera {
		get { return Singleton<CameraHandler>.Instance.uiCamera; }
	}
}
