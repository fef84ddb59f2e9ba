using UnityEngine;

/// <summary>
/// Simple example script of how a 3D object can be spun with a mouse.
/// </summary>

[AddComponentMenu("NGUI/Examples/Spin With Mouse")]
public class SpinWithMouse : MonoBehaviour
{
	public Transform target;
	public float speed = 1f;

	Transform mTrans;

	void Start () { mTrans = transform; }

	void OnDrag (Vector2 delta)
	{
		// Clearing the notification keeps NGUI from also treating this drag as a click when the
		// touch is released.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
		// Multiplying on the left turns about the parent's Y axis. At speed 1 a 10-pixel drag to
		// the right turns by -5 degrees.
		if (target != null) target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
		else mTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * mTrans.localRotation;
	}
}
