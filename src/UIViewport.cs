using UnityEngine;

/// <summary>
/// Viewport camera allows you to have a sub-region of the screen be occupied by a UI element. Attach it to a 2nd
/// camera that has its viewport set to what you want. You can then choose to have it be positioned to the side of
/// an object, have top-left and bottom-right corners be anchored to other objects, and so on.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Source camera that will provide information for the viewport camera.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// If set to somewhere other than zero, the viewport camera will be laid out along side the source.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// If set to somewhere other than zero, the viewport camera will be laid out along side the source.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Vertical size of the viewport camera when the scene is at its full size.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Get a reference to all needed components.
	/// </summary>

	void Start ()
	{
		mCam = camera;

		// With no source camera assigned, the main camera is used.
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	/// <summary>
	/// Adjust the viewport camera's rectangle and orthographic size.
	/// </summary>

	void LateUpdate ()
	{
		// Without both anchors the camera keeps its current rect and size.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen points are divided by the screen size to get 0..1 viewport values, with y and
			// height taken from the lower anchor. Example: anchors at (100,500) and (300,200) on
			// 800x600 give x 0.125, y 0.333, width 0.25, height 0.5.
			Rect rect = new Rect(v0.x / Screen.width, v1.y / Screen.height,
				(v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);

			// We need to keep the ratio at all times and not just on changes or the bouncing camera won't work correctly
			float height = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;

			if (mCam.orthographicSize != height)
			{
				mCam.orthographicSize = height;
			}
		}
	}
}
