/*
 * Trigger component that adds itself to the track effect's modifier list on enter and removes
 * itself on exit. The PopModifier type instead removes the modifier added most recently.
 * ApplyCameraModifier writes this component's values into the track effect's cameraData according
 * to its type.
 */
using UnityEngine;

public class CameraModifier : MonoBehaviour {

	public enum ModifyType {
		OverrideOffset,
		OverrideZoomRange,
		AddOffset,
		PopModifier,
		OverrideZoomSpringiness,
		OverrideZoom
	}

	public Vector2 offset;
	public Vector2 zoomRange;
	public float zoomSpringiness;
	public ModifyType modifyType;

	void EnterTrigger() {
		if(modifyType == ModifyType.PopModifier) {
			CameraController.GetInstance().trackCameraEffect.PopModifier();
		}
		else {
			CameraController.GetInstance().trackCameraEffect.AddModifier( this );
		}
	}

	void ExitTrigger() {
		// A PopModifier-type instance was never added, so this call only logs the "Unknown
		// modifier" warning.
		CameraController.GetInstance().trackCameraEffect.RemoveModifier( this );
	}

	public void ApplyCameraModifier() {
		var data = CameraController.GetInstance().trackCameraEffect.cameraData;
		switch( modifyType ) {
		case ModifyType.OverrideOffset:
			data.offset = offset;
			break;
		case ModifyType.AddOffset:
			// Adds onto whatever offset earlier modifiers produced, so the replay order in
			// RemoveModifier matters.
			data.offset += offset;
			break;
		case ModifyType.OverrideZoomRange:
			data.zoomRange = zoomRange;
			break;
		case ModifyType.OverrideZoomSpringiness:
			data.zoomSpringiness = zoomSpringiness;
			break;
		// Sets both the zoom range and the springiness.
		case ModifyType.OverrideZoom:
			data.zoomRange = zoomRange;
			data.zoomSpringiness = zoomSpringiness;
			break;
		default:
			GameDebug.LogError("Unhandled modify type " + modifyType, gameObject);
			break;
		}
	}
}
