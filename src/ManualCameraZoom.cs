using UnityEngine;

public class ManualCameraZoom : MonoBehaviour {

	public static Transform target;
	public static float x;
	public static bool followingAircraft;
	public float distance = 5f;
	public float height = 1f;

	// Puts the camera behind the target at yaw x, looking at it.
	public void LateUpdate()
	{
		if ( target == null ) return;
		transform.position = target.position - Quaternion.Euler(0f, x, 0f) * Vector3.forward * distance + Vector3.up * height;
		transform.LookAt(target.position);
	}
}
