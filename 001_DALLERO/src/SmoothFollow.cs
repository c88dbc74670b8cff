/*
 * Camera follow. Each LateUpdate eases its yaw and height toward the target's, places itself
 * distance behind the target along that yaw, and looks at the target.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;

	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	[AddComponentMenu("Camera-Control/Smooth Follow")]

	void LateUpdate() {
		if (!target) return;
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// Damping times deltaTime is the lerp fraction: with damping 3 at 0.02 s per frame, 6% of
		// the remaining angle closes each frame.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;

		Vector3 temp = transform.position;
		temp.y = currentHeight;
		transform.position = temp;
		
		transform.LookAt(target);
	}
}
