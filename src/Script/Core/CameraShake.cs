/*
 * Sums the offsets of every active ShakeController each frame into ShakeOffset, which
 * CameraController adds to the camera position. Shakes are started and stopped by type through a
 * dictionary built in Awake. Dictionary.Add throws if a type appears twice in shakes. A draggable
 * debug window can toggle each shake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CameraShake : MonoBehaviour
{
	public enum ShakeType {
		None,
		Weak,
		Normal,
		Strong,
		ContinuousWeak,
		ContinuousNormal,
		ContinuousStrong
	}

	[Serializable]
	public class ShakeItem
	{
		public ShakeController controller;
		public ShakeType type;
	}

	Vector2 shakeOffset;
	public Vector2 ShakeOffset
	{
		get {
			return shakeOffset;
		}
	}

	public ShakeItem[] shakes;
	public bool enableDebug;

	public bool showDebugGUI;
	public int windowID;
	public Rect windowRect;

	Dictionary<ShakeType, ShakeController> shakeDictionary;

	/// <summary>
	/// A window function for GUI.Window: one button per entry toggles that shake, and the window
	/// can be dragged.
	/// </summary>
	void DebugWindow( int id )
	{
		GUILayout.BeginHorizontal();
		foreach(var item in shakes) {
			if( GUILayout.Button( item.type.ToString() )) {
				if( item.type == ShakeType.None ) {
					continue;
				}
				if( item.controller.IsShaking ) {
					item.controller.StopShake();
				}
				else {
					item.controller.StartShake();
				}
			}
		}
		GUILayout.EndHorizontal();
		GUI.DragWindow();
	}


	void Awake()
	{
		shakeDictionary = new Dictionary<ShakeType, ShakeController>();
		foreach(var item in shakes) {
			shakeDictionary.Add( item.type, item.controller );
		}
	}


	void Update(){
		// Resetting every frame ensures stopped shakes contribute nothing.
		shakeOffset = Vector2.zero;
		foreach(var item in shakes) {
			if( item.type == ShakeType.None ) {
				continue;
			}
			var sc = item.controller;
			if(sc.IsShaking) {
				shakeOffset += sc.shakeOffset;
			}
		}

	}

	public void StartCameraShake(ShakeType shakeType) {
		if(shakeType == ShakeType.None)
			return;

		// A type missing from shakes throws KeyNotFoundException.
		shakeDictionary[shakeType].StartShake();
		if(enableDebug) {
			GameDebug.Log("StartCameraShake: " + shakeType);
		}
	}

	public void StopCameraShake(ShakeType shakeType) {
		if(shakeType == ShakeType.None)
			return;

		shakeDictionary[shakeType].StopShake();
		if(enableDebug) {
			GameDebug.Log("StopCameraShake: " + shakeType);
		}
	}

	/// <summary>
	/// Skips None entries, which may carry no controller.
	/// </summary>
	public void StopAllCameraShake() {
		foreach(var item in shakes) {
			if( item.type == ShakeType.None ) {
				continue;
			}
			item.controller.StopShake();
		}
	}
}
