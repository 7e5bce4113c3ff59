/*
 * While a CameraMotion plays, follows the main character with a smoothed height and adds the
 * motion's offset and zoom. Play starts a motion and asks the controller to fade to this effect.
 * When the motion reports it is no longer playing, Stop stops all shakes and fades back.
 */
using UnityEngine;

public class MotionCameraEffect : BaseCameraEffect {

	public bool enableDebug;

	CameraMotion currentMotion;
	float cameraMotionY;
	public float heightSpringiness = 1.0f;
	float zoom;
	Vector2 position;

	public override Vector2 Position {
		get {
			return position;
		}
	}
	public override float Zoom {
		get {
			return zoom;
		}
	}
	public override int Priority {
		get {
			return 1;
		}
	}

	public override void UpdateCameraEffect () {
		var mc = MainCharacter.GetInstance();
		Vector2 mainPosition = mc.transform.position;
		// While jumping, the height stays frozen so the camera does not bob. Otherwise it eases
		// toward the character by heightSpringiness × deltaTime each frame, for example 1.0 ×
		// 0.016, which covers 1.6% of the gap.
		if(mc.InJumpMotion) {
			mainPosition.y = cameraMotionY;
		}
		else {
			cameraMotionY = Mathf.Lerp( cameraMotionY, mainPosition.y, heightSpringiness * Time.deltaTime );
			mainPosition.y = cameraMotionY;
		}
		// With no motion playing, position and zoom keep their last values.
		if(currentMotion!=null) {
			position = mainPosition + currentMotion.cameraOffset;
			zoom = currentMotion.cameraZoom;
			if(!currentMotion.IsPlaying) {
				Stop( currentMotion );
			}
		}
	}

	public void Play( CameraMotion motion ) {
		if(currentMotion!=null) {
			currentMotion.Stop();
		}
		var mc = MainCharacter.GetInstance();
		Vector3 mainPosition = mc.transform.position;
		if(mc.InJumpMotion) {
			mainPosition = mc.GetProjectedPosition();
		}
		// Seeds the smoothed height, using the projected landing point when mid-jump.
		cameraMotionY = mainPosition.y;
		currentMotion = motion;
		currentMotion.Play();
		CameraController.GetInstance().EnableEffect( "MotionCameraEffect", true );
		if(enableDebug) {
			GameDebug.Log("PlayCameraMotion", gameObject);
		}
	}

	public void Stop( CameraMotion motion ) {
		if(currentMotion == null)
			return;
		// Calls naming a motion that is not current are ignored.
		if(currentMotion != motion)
			return;

		currentMotion.Stop();
		currentMotion = null;
		CameraController.GetInstance().cameraShake.StopAllCameraShake();
		CameraController.GetInstance().DisableEffect( "MotionCameraEffect", true );

		if(enableDebug) {
			GameDebug.Log("StopCameraMotion", gameObject);
		}
	}

	public void ForceStop() {
		Stop( currentMotion );
	}
}
