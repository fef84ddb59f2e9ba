using UnityEngine;

/// <summary>
/// This script makes the transform it's attached to look at the specified target.
/// </summary>

[AddComponentMenu("NGUI/Examples/Look At Target")]
public class LookAtTarget : MonoBehaviour
{
	/// <summary>
	/// How fast to interpolate from the current rotation to target rotation.
	/// </summary>

	public float speed = 8f;

	public int level;

	/// <summary>
	/// Transform that will be looked at.
	/// </summary>

	public Transform target;

	Transform mTrans;

	// Use this for initialization
	void Start ()
	{
		mTrans = transform;
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		if (target != null)
		{
			Vector3 dir = target.position - mTrans.position;
			float mag = dir.magnitude;

			// Skips near-zero distances, where LookRotation has no usable direction.
			if (mag > 0.001f)
			{
				Quaternion rot = Quaternion.LookRotation(dir);

				// Clamp01 caps the blend at 1, so a long frame snaps to the target. At speed 8 and
				// 60 fps each frame covers about 13%.
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, rot,
					Mathf.Clamp01(speed * Time.deltaTime));
			}
		}
	}
	
}
