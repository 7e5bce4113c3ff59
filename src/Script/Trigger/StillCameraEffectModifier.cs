/*
 * Trigger that aims the still effect at a position and zoom, then enables it, with a cross-fade if
 * smoothEnter is set. The position is either an offset from this transform or an absolute world
 * point. Exit disables the effect, with a fade if smoothExit is set. The triggered flag makes
 * repeated enters or exits on one instance do nothing. Because the still effect is shared, the
 * trigger entered last sets its target.
 */
using UnityEngine;

public class StillCameraEffectModifier : MonoBehaviour {

	public enum PositionType {
		Offset,
		Position
	}

	public enum ZoomType {
		KeepCurrent,
		Parameter
	}

	public bool smoothEnter = true;
	public bool smoothExit = true;

	public PositionType positionSource;
	public Vector2 position;

	public ZoomType zoomSource;
	public float zoom;
	public bool activeOnStart;

	bool triggered;

	bool firstUpdate = true;

	/// <summary>
	/// Draws a line from this object to the point the camera will aim at.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = Color.white;
		Vector3 point;
		if( positionSource == PositionType.Offset ) {
			point = transform.position + (Vector3)position;
		}
		else {
			point = (Vector3)position;
		}
		Gizmos.DrawLine( transform.position, point );
	}

	void LateUpdate() {
		// activeOnStart waits until the first LateUpdate, when every object's Awake and Start in
		// the loaded scene have already run.
		if(firstUpdate) {
			if(activeOnStart) {
				EnterTrigger();
			}
			firstUpdate = false;
		}
	}

	public void EnterTrigger() {
		if(triggered) {
			return;
		}
		triggered = true;
		var cameraController = CameraController.GetInstance();
		var steady = cameraController.stillCameraEffect;
		if( positionSource == PositionType.Offset ) {
			// Example: a transform at (10, 2) with position (0, 3) aims at (10, 5).
			steady.SetPosition( (Vector2)transform.position + position );
		}
		else {
			steady.SetPosition( position );
		}
		if( zoomSource == ZoomType.KeepCurrent ) {
			steady.SetZoom( cameraController.GetComponent<Camera>().orthographicSize );
		}
		else {
			steady.SetZoom( zoom );
		}

		// If the still effect is already enabled, EnableEffect returns early, but the target set
		// above still takes effect.
		cameraController.EnableEffect( "StillCameraEffect", smoothEnter );
	}

	public void ExitTrigger() {
		if(!triggered) {
			return;
		}
		triggered = false;
		var cameraController = CameraController.GetInstance();
		cameraController.DisableEffect( "StillCameraEffect", smoothExit );
	}
}
