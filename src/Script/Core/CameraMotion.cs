/*
 * Plays a scripted camera sequence. Actions run one after another, each interpolating offset and
 * zoom from A to B along curves over its duration. A separate list of shakes runs alongside, each
 * starting or stopping shakes on the controller's CameraShake when it begins and ends. Play seeds
 * the offset and zoom from the camera's current state, and Update advances both lists. The motion
 * stops itself once both lists are exhausted. MotionCameraEffect reads cameraOffset, cameraZoom
 * and IsPlaying.
 */
using System;
using UnityEngine;

public class CameraMotion : MonoBehaviour {

	/// <summary>
	/// Current uses the value in effect when the action starts. Parameter uses the stored value.
	/// </summary>
	public enum ParameterSource {
		Current,
		Parameter,
	}


	public enum ActionType {
		None,
		Play,
		Stop,
	}

	[Serializable]
	public class ShakeData
	{
		public CameraShake.ShakeType shakeType;
		public float duration = 1.0f;
		/// <summary>
		/// None does nothing. Play starts the shake type and Stop stops it.
		/// </summary>
		public ActionType startAction;
		public ActionType endAction;

		public void OnStart() {
			var cameraShake = CameraController.GetInstance().cameraShake;
			if(startAction == ActionType.Play) {
				cameraShake.StartCameraShake( shakeType );
			}
			else if(startAction == ActionType.Stop) {
				cameraShake.StopCameraShake( shakeType );
			}
		}

		public void OnEnd() {
			var cameraShake = CameraController.GetInstance().cameraShake;
			if(endAction == ActionType.Play) {
				cameraShake.StartCameraShake( shakeType );
			}
			else if(endAction == ActionType.Stop) {
				cameraShake.StopCameraShake( shakeType );
			}
		}
	}

	[Serializable]
	public class OffsetData {
		public ParameterSource startSource;
		public Vector2 start;
		public ParameterSource endSource;
		public Vector2 end;
		public AnimationCurve curve;
	}

	[Serializable]
	public class ZoomData {
		public ParameterSource startSource;
		public float start;
		public ParameterSource endSource;
		public float end;
		public AnimationCurve curve;
	}

	[Serializable]
	public class CameraAction {
		public float duration = 1.0f;
		public OffsetData offsetData;
		public ZoomData zoomData;

		internal Vector2 offsetA;
		internal Vector2 offsetB;
		internal float zoomA;
		internal float zoomB;

		/// <summary>
		/// Called when the action becomes active, with the offset and zoom where the previous
		/// action ended (or Play's seed), so Current continues without a jump.
		/// </summary>
		public void Init(Vector2 offset, float zoom) {
			offsetA = offsetData.startSource ==  ParameterSource.Current ? offset : offsetData.start;
			offsetB = offsetData.endSource ==  ParameterSource.Current ? offset : offsetData.end;
			zoomA = zoomData.startSource ==  ParameterSource.Current ? zoom : zoomData.start;
			zoomB = zoomData.endSource ==  ParameterSource.Current ? zoom : zoomData.end;
		}
	}

	public CameraAction[] actions;
	public ShakeData[] shakes;

	float actionTimer;
	float shakeTimer;
	int currentActionIndex;
	int currentShakeIndex;

	internal Vector2 cameraOffset;
	internal float cameraZoom;

	bool isPlaying;
	public	 bool IsPlaying {
		get {
			return isPlaying;
		}
	}

	void Update()
	{
		if(!isPlaying) {
			return;
		}

		UpdateAction();
		UpdateShake();

		// Empty lists count as finished, so a motion with neither actions nor shakes stops on its
		// first Update.
		if(shakes.Length==0 || currentShakeIndex>=shakes.Length) {
			if(actions.Length==0 || currentActionIndex>=actions.Length) {
				Stop();
			}
		}
	}

	void UpdateShake() {
		if(shakes.Length==0 || currentShakeIndex>=shakes.Length) {
			return;
		}

		var shake = shakes[ currentShakeIndex ];
		shakeTimer += Time.deltaTime;
		// Leftover time carries over. For example, duration 1 with the timer at 1.1 leaves 0.1 for
		// the next shake.
		if(shakeTimer > shake.duration) {
			shake.OnEnd();
			shakeTimer %= shake.duration;
			currentShakeIndex ++;
			if(currentShakeIndex<shakes.Length) {
				shakes[ currentShakeIndex ].OnStart();
			}
		}
	}

	void UpdateAction() {
		if(actions.Length==0 ||currentActionIndex >= actions.Length) {
			return;
		}

		var action = actions[ currentActionIndex ];
		actionTimer += Time.deltaTime;
		// Clamping keeps the curve input in 0..1, so the final frame samples the end of the curve
		// before advancing.
		float t = Mathf.Clamp01( actionTimer / action.duration);
		float curveT = action.offsetData.curve.Evaluate(t);
		cameraOffset = Vector2.Lerp( action.offsetA, action.offsetB, curveT );

		curveT =  action.zoomData.curve.Evaluate(t);
		cameraZoom = Mathf.Lerp( action.zoomA, action.zoomB, curveT );

		if(actionTimer>action.duration) {
			// Leftover time carries into the next action, as in UpdateShake.
			actionTimer %= action.duration;
			currentActionIndex++;
			if(currentActionIndex<actions.Length) {
				// The next action starts from the last sampled values.
				actions[ currentActionIndex ].Init( cameraOffset, cameraZoom );
			}
		}
	}

	public void Play() {
		isPlaying = true;
		actionTimer = 0.0f;
		shakeTimer = 0.0f;
		currentActionIndex = 0;
		currentShakeIndex = 0;

		// The seed is the camera position minus the character's projected position. Converting the
		// Vector3 to a Vector2 drops z.
		cameraOffset = CameraController.GetInstance().transform.position - MainCharacter.GetInstance().GetProjectedPosition();
		cameraZoom = CameraController.GetInstance().GetComponent<Camera>().orthographicSize;
		if(actions.Length > 0) {
			actions[currentActionIndex].Init( cameraOffset, cameraZoom );
		}
		if(shakes.Length > 0) {
			shakes[currentShakeIndex].OnStart();
		}

	}

	/// <summary>
	/// Resets the indices only: it does not call OnEnd on the current shake.
	/// </summary>
	public void Stop() {
		isPlaying = false;
		currentActionIndex = 0;
		currentShakeIndex = 0;
	}

}
