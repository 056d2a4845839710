/*
 * Chase camera updated in LateUpdate: it eases its yaw and height toward the target, sits distance
 * units behind the target and aims just above it, then adds a fading jolt after Shake.
 */
using System;
using UnityEngine;

[Serializable]
public class camera_follow_player : MonoBehaviour
{
	public Transform target;
	public float distance = 5.0f;
	public float height = 3.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float lookAtAddedHeight = 1.0f;
	private float shakeDuration = 0.2f;
	private float shakePower = 0.0f;
	private float maxShakePower = 0.4f;
	private float curShakeAngle = 360 - 36;
	private float shakeTimeLeft = 0.0f;
	
	public void LateUpdate()
	{
		if (!target) return;
		float camWantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float curCamRotAngle = transform.eulerAngles.y;
		float curHeight = transform.position.y;
		// Damping times deltaTime is the lerp fraction; rotationDamping 3 at 60 fps closes 5% of
		// the remaining gap per frame.
		curCamRotAngle = Mathf.LerpAngle(curCamRotAngle, camWantedRotationAngle, rotationDamping*Time.deltaTime);
		curHeight = Mathf.Lerp(curHeight, wantedHeight, heightDamping*Time.deltaTime);
		Quaternion curCamRotation = Quaternion.Euler(0, curCamRotAngle, 0);
		transform.position = target.position;
		// Steps back opposite the damped yaw's forward; the damped height then replaces y.
		transform.position -= curCamRotation * Vector3.forward * distance;
		Vector3 lookAtPos;
		Vector3 camPos = transform.position;
		camPos.y = curHeight;
		transform.position = camPos;
		 lookAtPos = target.position;
		lookAtPos.y = lookAtPos.y +lookAtAddedHeight;
		transform.LookAt(lookAtPos);
		if (shakeTimeLeft>0) {
			// The angle jumps by a random quarter to three-quarter turn in radians, so successive
			// offsets swing to different sides.
			curShakeAngle+=UnityEngine.Random.Range(Mathf.PI/2, Mathf.PI * 3/2);
			// The offset shrinks linearly: with power 0.4, halfway through (0.1 of 0.2 s) it is
			// 0.2 units.
			float shakeOffsetFromCamPos=shakeTimeLeft/shakeDuration * shakePower;
			transform.Translate(shakeOffsetFromCamPos*Mathf.Cos(curShakeAngle),0,shakeOffsetFromCamPos*Mathf.Sin(curShakeAngle));
		}
		shakeTimeLeft-=Time.deltaTime;
	}
	
	/// <summary>
	/// percent scales maxShakePower, so 0.5 gives 0.2; each call restarts the full shake.
	/// </summary>
	public void Shake(float percent)//0 to 1
	{
		shakeTimeLeft=shakeDuration;
		shakePower=percent*maxShakePower;
	}
}
