/*
 * Contract for a camera effect: a position and zoom refreshed by UpdateCameraEffect, plus a
 * priority.
 */
using UnityEngine;

public abstract class BaseCameraEffect : MonoBehaviour
{
	public abstract Vector2 Position { get ; }
	public abstract float Zoom { get ; }

	public abstract int Priority { get ; }

	public abstract void UpdateCameraEffect();
}
