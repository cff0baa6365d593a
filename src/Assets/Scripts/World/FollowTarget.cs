/*
 * Tracks the target's X and Z plus the offset in LateUpdate, keeping its own Y. SetFollow pauses
 * or resumes this, and CameraFollower.SetCameraToPos calls it.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

	[SerializeField]
	private Transform target;
	[SerializeField]
	private Vector3 offset;
	private bool doFollowTarget = true;

	public void LateUpdate()
	{
		if(doFollowTarget)
		{
			if(target != null)
			{
				transform.position = new Vector3(target.transform.position.x + offset.x, transform.position.y, target.transform.position.z + offset.z);
			}
		}
	}

	public void SetFollow(bool value)
	{
		doFollowTarget = value;
	}
		

}
