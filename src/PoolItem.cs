using UnityEngine;

/// <summary>
/// Marks an object as pooled under id. Recycle activates it and notifies listeners. SendToPool
/// notifies listeners, deactivates the object and hands it to Pool.
/// </summary>
public class PoolItem : MonoBehaviour
{
	#region Serialized Variables

	public string id;

	#endregion

	#region Cached Reference

	private Transform mTransform;
	/// <summary>
	/// Transform on which the script is attached. Best to not call this method all the time with 
	/// GetComponent(), thus the caching mechanism.
	/// </summary>
	public Transform cachedTransform
	{
		get {
			// Fetched lazily so the getter also works before Awake has run.
			if (mTransform == null)
				return mTransform = transform;

			return mTransform;
		}
	}

	private GameObject mObject;
	/// <summary>
	/// The game object this component is attached to. A small performance boost.
	/// </summary>
	public GameObject cachedGameObject
	{
		get {
			if (mObject == null)
				return mObject = gameObject;

			return mObject;
		}
	}
	private Rigidbody mBody;
	/// <summary>
	/// Rigidbody attached onto the object at first.
	/// </summary>
	public Rigidbody cachedRigidbody
	{
		get {
			if (mBody == null)
				return mBody = rigidbody;

			return mBody;
		}
	}

	#endregion

	/// <summary>
	/// SendToPool reads mBody and mObject directly, so it relies on these being filled here.
	/// </summary>
	private void Awake()
	{
		mTransform = transform;
		mObject = gameObject;
		mBody = rigidbody;
	}

	#region Callback
	private Callback onRecycleCallback;
	private Callback onSendToPoolCallback;

	/// <summary>
	/// Callback for the recycle event.
	/// </summary>
	public Callback RecycleCallback
	{
		set {
			// Assigning adds a handler rather than replacing one. Two assignments register two
			// handlers, and assigning null changes nothing.
			this.onRecycleCallback += value;
		}
		get {
			return onRecycleCallback;
		}
	}
	/// <summary>
	/// Callback for the send to Pool event.
	/// </summary>
	public Callback SendToPoolCallback
	{
		set {
			this.onSendToPoolCallback += value;
		}
		get {
			return onSendToPoolCallback;
		}
	}
	#endregion


	/// <summary>
	/// Recycle this instance.
	/// </summary>
	public void Recycle()
	{
		if (!cachedGameObject.activeSelf)
		{
			cachedGameObject.SetActive(true);
		}

		// Messages go out only in play mode. Callbacks run in both modes.
		if (Application.isPlaying)
		{
			cachedGameObject.SendMessage("OnRecycle", SendMessageOptions.DontRequireReceiver);
		}

		if (onRecycleCallback != null)
			onRecycleCallback();
	}
	/// <summary>
	/// Items get destroyed after that call. Resets the velocity if there is a rigidbody attached to the object.
	/// </summary>
	public void SendToPool()
	{
		// Resets the velocity 
		if (mBody != null && !mBody.isKinematic)
		{
			// Kinematic bodies keep their velocity.
			mBody.velocity = Vector3.zero;
			mBody.angularVelocity = Vector3.zero;
		}

		// Warn the object that it's about to be recycled
		if (Application.isPlaying)
		{
			mObject.SendMessage("OnSendToPool", SendMessageOptions.DontRequireReceiver);
		}

		if (onSendToPoolCallback != null)
			onSendToPoolCallback();

		// Listeners are notified while the object is still active, and it is deactivated
		// afterwards.
		if (mObject.activeSelf)
		{
			mObject.SetActive(false);
		}
		
		Pool.SendToPool(id, this);
	}
}
