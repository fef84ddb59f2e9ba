using UnityEngine;

/// <summary>
/// Simple example script of how a panel's clipping can be modified.
/// NOTE: You probably want to take a look at SpringPanel as well.
/// </summary>

[AddComponentMenu("NGUI/Examples/Pan With Mouse")]
public class PanWithMouse : MonoBehaviour
{
	/// <summary>
	/// How far the clipping will be allowed to go.
	/// </summary>

	public Vector2 degrees = new Vector2(5f, 3f);

	/// <summary>
	/// How much the screen has to be dragged to get to the maximum allowed offset.
	/// </summary>

	public float range = 1f;

	Transform mTrans;
	Quaternion mStart;
	Vector2 mRot = Vector2.zero;

	void Start ()
	{
		mTrans = transform;
		mStart = mTrans.localRotation;
	}

	void Update ()
	{
		float delta = RealTime.deltaTime;
		Vector3 pos = Input.mousePosition;
		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;
		// The floor keeps the divisions below away from zero.
		if (range < 0.1f) range = 0.1f;
		// The mouse offset from the centre maps to -1..1. With range 0.5 the limit is reached
		// halfway to the screen edge.
		float x = Mathf.Clamp((pos.x - halfWidth) / halfWidth / range, -1f, 1f);
		float y = Mathf.Clamp((pos.y - halfHeight) / halfHeight / range, -1f, 1f);
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), delta * 5f);
		// Vertical mouse offset turns around X and horizontal offset around Y. The turn is
		// relative to the starting rotation and limited by degrees on each axis.
		mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * degrees.y, mRot.x * degrees.x, 0f);
	}
}
