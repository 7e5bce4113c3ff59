/*
 * Holds a fixed position and zoom set from outside. Its per-frame update does nothing, and its
 * priority 2 is the highest of the three effects.
 */
using UnityEngine;

public class StillCameraEffect : BaseCameraEffect {

	Vector2 position;
	float zoom;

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
			return 2;
		}
	}


	public override void UpdateCameraEffect () {
		
	}

	public void SetPosition( Vector2 newPosition ) {
		position = newPosition;
	}

	public void SetZoom( float newZoom ) {
		zoom = newZoom;
	}

}
