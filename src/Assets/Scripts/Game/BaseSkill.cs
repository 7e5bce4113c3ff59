/*
 * Base for skills that subclasses start and stop, carrying shared timing and camera references.
 */
using UnityEngine;

public abstract class BaseSkill : MonoBehaviour {
	internal SkillController owner;
	public SlowMotionController timeController;
	public CameraMotion cameraMotion;
	public float duration;

	public abstract void StartSkill();

	public abstract void StopSkill();
}
