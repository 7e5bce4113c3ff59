/*
 * While shaking, produces a random offset within an intensity radius. If duration is positive, the
 * offset can fade linearly to zero and the shake stops once duration passes. A duration of 0 or
 * less shakes until StopShake is called.
 */
using UnityEngine;

public class ShakeController : MonoBehaviour
{
	public float intensity = 0.7f;
	public bool attenuation = true;
	public bool disableX;
	public bool disableY;

	public float duration;
	float timer;
	bool isShaking;
	public bool IsShaking
	{
		get {
			return isShaking;
		}
	}

	internal Vector2 shakeOffset;

	void Update()
	{
		if(!isShaking) {
			return;
		}
		float intensityNow = intensity;
		if(attenuation && duration>0.0f) {
			float t = timer/duration;
			// With attenuation, the radius fades linearly. For example, intensity 0.7 halfway
			// through gives 0.35.
			intensityNow = Mathf.Lerp( intensity, 0.0f, t);
		}
		// A random point inside the unit ball, with z dropped on conversion to Vector2.
		shakeOffset = Random.insideUnitSphere * intensityNow;
		if(disableX) {
			shakeOffset.x = 0.0f;
		}
		if(disableY) {
			shakeOffset.y = 0.0f;
		}
		// When deltaTime is zero, as while paused, there is no offset, so the camera holds still.
		if(Time.deltaTime == 0.0f) {
			shakeOffset = Vector2.zero;
		}
		if(duration>0.0f) {
			timer += Time.deltaTime;
			if(timer > duration) {
				StopShake();
			}
		}
	}


	public void StopShake() {
		isShaking = false;
		shakeOffset = Vector2.zero;
	}
	public void StartShake() {
		isShaking = true;
		timer = 0.0f;
		shakeOffset = Vector2.zero;
	}


}
