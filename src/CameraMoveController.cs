/*
 * Keeps the camera following a target along x only. SetTarget snaps the camera's x onto the
 * target. Each frame after that, if the target sits outside the leftX to rightX window around the
 * camera, the camera moves by the target's x change since it was last recorded. Reset restores the
 * position captured in Start.
 */
using UnityEngine;

public class CameraMoveController : UnitySingleton<CameraMoveController> {
	Vector3 mDefaultPosition;
	Transform mTarget;
	float mTargetLastX;
	float mLastApproachDis;

	public float leftX = -2f;
	public float rightX = 2f;

	// Use this for initialization
	void Start () {
		mDefaultPosition = transform.position;
		mLastApproachDis = 0;
	}
	
	public void SetTarget(Transform target)
	{
		mTarget = target;
		mTargetLastX = mTarget.position.x;
		Debug.Log ("camera default: " + mDefaultPosition.x + " " + mDefaultPosition.y);
		Debug.Log ("target origin: " + mTarget.position.x + " " + mTarget.position.y);

		//init camera pos
		Vector3 position = transform.position;
		position.x = mTarget.position.x;
		transform.position = position;
	}

	public void Reset()
	{
		transform.position = mDefaultPosition;
	}
	
	void Update1 () {
		if (mTarget == null) {
			return;
		}


		if (mTarget.hasChanged) {
			float xx = mTarget.position.x - transform.position.x;
			// Example: the camera is at 0 and the target moves from 1.8 to 2.4. The offset 2.4
			// exceeds rightX 2, so the camera shifts by 0.6 to x 0.6.
			if (xx < leftX || xx > rightX) {
				Vector3 position = transform.position;
				position.x = position.x + mTarget.position.x - mTargetLastX;
				transform.position = position;
			}
			mTargetLastX = mTarget.position.x;
			mLastApproachDis = 0;
		} 
	}

	void Update()
	{
		Update1 ();
	}
}
