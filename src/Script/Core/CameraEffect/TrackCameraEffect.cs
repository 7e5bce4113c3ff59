/*
 * The default effect (priority 0), which tracks the main character. X follows exactly, y eases,
 * and an offset eases toward cameraData.offset. Zoom eases toward a goal taken from the boost
 * state, the counter state, or the boost shift spread across zoomRange. cameraData is a working
 * copy of the inspector values that CameraModifiers overwrite. Removing a modifier rebuilds it
 * from the inspector values and reapplies the remaining modifiers in order. SnapTarget, run from
 * Start, jumps to the goals with no easing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TrackCameraEffect : BaseCameraEffect {

	[Serializable]
	public class CameraData
	{
		public Vector2 offset;
		public Vector2 zoomRange;
		public float zoomSpringiness;

		/// <summary>
		/// The offset actually in use, easing toward offset each frame.
		/// </summary>
		internal Vector2 goalOffset;
	}

	[Serializable]
	public class ZoomData {
		public float zoom;
		public float zoomSpringiness;
	}

	public Vector2 offset;
	public ZoomData boostZoom;
	public ZoomData counterZoom;

	public float heightSpringiness = 1.0f;
	public float offsetSpringiness = 1.0f;
	public Vector2 zoomRange = new Vector2(6.0f, 8.0f);
	public float zoomSpringiness = 1.0f;
	public bool enableDebug;

	/// <summary>
	/// Reset by RefreshCameraData and changed by CameraModifier.ApplyCameraModifier.
	/// </summary>
	internal CameraData cameraData = new CameraData();

	List<CameraModifier> modifierList = new List<CameraModifier>();
	Vector2 goalPosition;
	Vector2 finalPosition;

	/// <summary>
	/// When trackY is set, y follows the character even mid-jump, using trackSpringinessY.
	/// </summary>
	float trackSpringinessY = 1;
	bool trackY = false;

	float goalZoom;

	public override Vector2 Position {
		get {
			return finalPosition;
		}
	}
	public override float Zoom {
		get {
			return goalZoom;
		}
	}
	public override int Priority {
		get {
			return 0;
		}
	}

	void Start()
	{
		RefreshCameraData();
		SnapTarget();
	}

	void RefreshCameraData() {
		cameraData.offset = offset;
		cameraData.zoomRange = zoomRange;
		cameraData.zoomSpringiness = zoomSpringiness;
	}

	public override void UpdateCameraEffect() {
		UpdatePosition(false);
		UpdateZoom(false);
	}

	public void SnapTarget() {
		UpdatePosition( true );
		UpdateZoom( true );
		if(enableDebug) {
			GameDebug.Log("Camera snapped to target", gameObject);
		}
	}

	void UpdateZoom(bool snap)
	{
		float goal;
		var mc = MainCharacter.GetInstance();
		// Boosting takes precedence over the counter state, which takes precedence over the
		// shift-based zoom.
		if(mc.BoostController.IsBoosting) {
			goal = boostZoom.zoom;
		}
		else if(mc.knight.InCounterState) {
			goal = counterZoom.zoom;
		}
		else {
			int shift = mc.BoostController.Shift;
			float t= 0.0f;
			// Example: ShiftCount 3 and shift 1 give t = 0.5, so zoomRange (6, 8) yields 7. A
			// ShiftCount of 1 or less keeps t at 0, which gives zoomRange.x.
			if(mc.BoostController.ShiftCount>1) {
				t = (float)shift /(float)(mc.BoostController.ShiftCount-1);
			}
			goal = Mathf.Lerp( cameraData.zoomRange.x, cameraData.zoomRange.y, t );
		}
		if(snap) {
			goalZoom = goal;
		}
		else
		{
			float springiness = zoomSpringiness;
			if(mc.BoostController.IsBoosting) {
				springiness = boostZoom.zoomSpringiness;
			}
			else if(mc.knight.InCounterState) {
				springiness = counterZoom.zoomSpringiness;
			}
			// Exponential easing: each frame covers springiness × deltaTime of the remaining gap.
			goalZoom = Mathf.Lerp( goalZoom, goal, springiness * Time.deltaTime );
		}
	}

	void UpdatePosition(bool snap) {
		var mc = MainCharacter.GetInstance();
		Vector3 mainPosition = mc.transform.position;
		// Snapping sets the position and the offset at once.
		if(snap) {
			goalPosition.x = mainPosition.x;
			goalPosition.y = mainPosition.y;
			cameraData.goalOffset = cameraData.offset;
		}
		else {
			goalPosition.x = mainPosition.x;
			if(trackY) {
				goalPosition.y = Mathf.Lerp( goalPosition.y, mainPosition.y, trackSpringinessY * Time.deltaTime );
			}
			else if(!mc.InJumpMotion) {
				goalPosition.y = Mathf.Lerp( goalPosition.y, mainPosition.y, heightSpringiness * Time.deltaTime );
			}

			
			cameraData.goalOffset = Vector2.Lerp( cameraData.goalOffset, cameraData.offset, offsetSpringiness * Time.deltaTime );

		}

		finalPosition = goalPosition + cameraData.goalOffset;
	}

	public void AddModifier( CameraModifier modifier)
	{
		if(modifierList.Contains(modifier)) {
			GameDebug.LogWarning("Duplicated modifier " + modifier.name, modifier.gameObject);
			return;
		}
		// The new modifier is applied on top of the current data. A duplicate only logs a warning.
		modifierList.Add(modifier);
		modifier.ApplyCameraModifier();

		if(enableDebug) {
			GameDebug.Log("AddModifier " + modifier.name, modifier.gameObject);
		}
	}

	public void RemoveModifier( CameraModifier modifier )
	{
		if(!modifierList.Contains(modifier)) {
			GameDebug.LogWarning("Unknown modifier " + modifier.name, modifier.gameObject);
			return;
		}
		modifierList.Remove(modifier);
		if(enableDebug) {
			GameDebug.Log("RemoveModifier " + modifier.name, modifier.gameObject);
		}
		// Some modifiers, such as AddOffset, accumulate, so removal rebuilds from the inspector
		// values and replays the remaining modifiers in insertion order.
		RefreshCameraData();
		foreach(var item in modifierList) {
			item.ApplyCameraModifier();
		}
	}

	public void PopModifier() {
		if(modifierList.Count==0) {
			return;
		}
		// Removes the modifier added most recently.
		var item = modifierList[ modifierList.Count - 1];
		RemoveModifier( item );
	}

	public void CleanModifier() {
		// Drops every modifier and restores the inspector values.
		modifierList.Clear();
		RefreshCameraData();
		if(enableDebug) {
			GameDebug.Log("CleanModifier", gameObject);
		}
	}

	public void EnableTrackY( float springiness ) {
		trackY = true;
		trackSpringinessY = springiness;
	}

	public void DisableTrackY() {
		trackY = false;
		trackSpringinessY = 0.0f;
	}
}
