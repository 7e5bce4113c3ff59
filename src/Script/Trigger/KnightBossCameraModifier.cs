/*
 * When triggered, pins the still effect at this object's position plus offset with the chosen zoom
 * and switches to it instantly. After duration seconds, Update calls ExitTrigger to switch back,
 * also instantly. Entering again restarts the timer and moves the still effect, even though
 * EnableEffect ignores an effect that is already enabled.
 */
using UnityEngine;

public class KnightBossCameraModifier : MonoBehaviour {

	public enum ZoomType {
		KeepCurrent,
		Parameter
	}

	public Vector2 offset;
	public ZoomType zoomSource;
	public float zoom;
	public float duration = 2.0f;
	bool triggered;
	float timer;

	void Update()
	{
		if(triggered) {
			timer += Time.deltaTime;
			if(timer >= duration) {
				ExitTrigger ();
			}
		}
	}

	public void EnterTrigger() {
		timer = 0.0f;
		triggered = true;
		var cameraController = CameraController.GetInstance();
		var steady = cameraController.stillCameraEffect;
		steady.SetPosition( (Vector2)transform.position + offset );
		if( zoomSource == ZoomType.KeepCurrent ) {
			// KeepCurrent captures the camera's orthographic size at the moment of entry.
			steady.SetZoom( cameraController.GetComponent<Camera>().orthographicSize );
		}
		else {
			steady.SetZoom( zoom );
		}
		cameraController.EnableEffect( "StillCameraEffect", false );
	}

	public void ExitTrigger() {
		triggered = false;
		var cameraController = CameraController.GetInstance();
		cameraController.DisableEffect( "StillCameraEffect", false );
	}
}
