/*
 * Drives the scene camera from three camera effects. Each LateUpdate updates every effect, then
 * starts from the current effect's position and zoom. It blends toward any effects still fading in
 * over crossFadeTime and adds the shake offset. The result goes to the transform (z kept) and the
 * orthographic size, and the frustum planes for IsVisible are recalculated afterward. Effects are
 * switched by name. enabledList acts as a stack, so disabling an effect falls back to the one most
 * recently enabled. Awake must run before any other call, because it builds every list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// One pending cross-fade: the target effect and the seconds elapsed since the fade was queued.
	/// </summary>
	[Serializable]
	class TransitionItem {
		public BaseCameraEffect cameraEffect;
		public float timer;
	}

	public float crossFadeTime = 1.0f;
	public StillCameraEffect stillCameraEffect;
	public TrackCameraEffect trackCameraEffect;
	public MotionCameraEffect motionCameraEffect;
	public CameraShake cameraShake;
	public bool enableDebug;

	BaseCameraEffect currentEffect;
	Plane[] planes;
	List<BaseCameraEffect> effectList;
	List<BaseCameraEffect> enabledList;
	List<TransitionItem> transitionList;
	List<TransitionItem> pendingList;
	Dictionary<string, BaseCameraEffect> nameDictionary;

	/// <summary>
	/// Found lazily on first request. OnDisable clears it, so a later call searches the scene
	/// again.
	/// </summary>
	static CameraController instance;
	public static CameraController GetInstance() {
		if (!instance) {
			instance = FindObjectOfType( typeof(CameraController) ) as CameraController;
			if (!instance) {
				GameDebug.Log("Can not find CameraController instance");
			}
		}
		return instance;
	}

	void OnDisable() {
		instance = null;
	}

	void Awake()
	{
		effectList = new List<BaseCameraEffect>();
		// The order matters: index 0, the track effect, is the default current effect here and in
		// ResetEffect.
		effectList.Add( trackCameraEffect );
		effectList.Add( stillCameraEffect );
		effectList.Add( motionCameraEffect );

		transitionList = new List<TransitionItem>();
		pendingList = new List<TransitionItem>();

		enabledList = new List<BaseCameraEffect>();
		nameDictionary = new Dictionary<string, BaseCameraEffect>();
		nameDictionary.Add( "StillCameraEffect", stillCameraEffect );
		nameDictionary.Add( "TrackCameraEffect", trackCameraEffect );
		nameDictionary.Add( "MotionCameraEffect", motionCameraEffect );

		currentEffect = effectList[0];
		enabledList.Add( currentEffect );
	}

	void LateUpdate()
	{
		// Every effect updates each frame, even when it is not current, so a fade always blends
		// toward fresh values.
		foreach(var item in effectList) {
			item.UpdateCameraEffect();
		}
		UpdateCamera();
		UpdatePlane();
	}

	void UpdateCamera() {
		var position = currentEffect.Position;
		var zoom = currentEffect.Zoom;
		// Each queued fade blends the running result toward its target by t = timer/crossFadeTime.
		// For example, with crossFadeTime 1 and timer 0.25, the result moves a quarter of the way.
		// With several fades queued, each one blends on top of the previous one.
		foreach(var item in transitionList) {
			item.timer += Time.deltaTime;
			float t = item.timer/crossFadeTime;
			var effectPos = item.cameraEffect.Position;
			position = Vector2.Lerp( position, effectPos, t );
			var effectZoom = item.cameraEffect.Zoom;
			zoom = Mathf.Lerp( zoom , effectZoom, t );

			if(item.timer>=crossFadeTime) {
				currentEffect = item.cameraEffect;
				// Finished fades are removed after the loop, because removing from transitionList
				// inside its foreach would throw.
				pendingList.Add( item );
			}
		}
		if(pendingList.Count>0) {
			foreach(var item in pendingList) {
				transitionList.Remove( item );
			}
			pendingList.Clear();
		}

		position += cameraShake.ShakeOffset;
		var finalPosition = new Vector3(position.x, position.y, transform.position.z );
		transform.position = finalPosition;
		GetComponent<Camera>().orthographicSize = zoom;
	}

	void UpdatePlane() {
		planes = GeometryUtility.CalculateFrustumPlanes( GetComponent<Camera>() );
	}

	public void ResetEffect() {
		currentEffect = effectList[0];
		enabledList.Clear();
		enabledList.Add( currentEffect );
		transitionList.Clear();
		pendingList.Clear();
	}

	public void EnableEffect( string name, bool smooth ) {
		// An unknown name throws KeyNotFoundException.
		var effect = nameDictionary[name];
		if(enabledList.Contains( effect )) {
			return;
		}
		// Priorities are 0 for track, 1 for motion and 2 for still. A fade changes currentEffect
		// only when it finishes, so during a fade this check compares against the effect being
		// faded out.
		if(effect.Priority < currentEffect.Priority) {
			return;
		}
		enabledList.Add( effect );
		if(enableDebug) {
			GameDebug.Log("EnableEffect " + name );
		}
		ChangeEffect( effect, smooth );
	}

	public void DisableEffect( string name, bool smooth ) {
		var effect = nameDictionary[name];
		if(!enabledList.Contains( effect )) {
			return;
		}
		enabledList.Remove( effect );
		if( enableDebug ) {
			GameDebug.Log("DisableEffect " + effect );
		}
		// Falls back to the last still-enabled effect. This requires at least one effect to remain
		// in enabledList.
		var newEffect = enabledList[ enabledList.Count - 1];
		if(enableDebug) {
			GameDebug.Log("NewEffect " + newEffect );
		}
		ChangeEffect( newEffect, smooth );
	}

	void ChangeEffect( BaseCameraEffect newEffect, bool smooth ) {
		// In smooth mode currentEffect changes only once the fade completes in UpdateCamera. In
		// instant mode it changes now, but fades already queued keep blending.
		if( smooth ) {
			var item = new TransitionItem();
			item.cameraEffect = newEffect;
			transitionList.Add( item );
			if(enableDebug) {
				GameDebug.Log(string.Format("Change camera effect from {0} to {1}", currentEffect.name, newEffect.name ));
			}
		}
		else {
			currentEffect = newEffect;
			if(enableDebug) {
				GameDebug.Log("Change camera effect to: " + newEffect.name);
			}
		}
	}

	/// <summary>
	/// Tests against the planes computed at the end of the last LateUpdate.
	/// </summary>
	public bool IsVisible( Bounds bounds ) {
		return GeometryUtility.TestPlanesAABB( planes, bounds );
	}

}
