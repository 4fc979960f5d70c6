/*
 * Smoothly moves the camera toward the target's x and z each frame while keeping its own height.
 */
using UnityEngine;

public class camFollow : MonoBehaviour {
	public Transform target;
	public float smoothTime = 0.3f;
	
	/// <summary>
	/// Carries SmoothDamp's speed between frames.
	/// </summary>
	private Vector3 velocity = Vector3.zero;

	void Update() {
		Vector3 targetPosition = target.position;
		targetPosition.y = transform.position.y;
		targetPosition.x = target.position.x;
		targetPosition.z = target.position.z;
		transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
	}
}
