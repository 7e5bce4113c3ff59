/*
 * Per-mount settings that PlayerAvatar reads on a mount swap: rider root offset and two animator
 * overrides.
 */
using UnityEngine;

public class MountCustomization : MonoBehaviour {
	public MountType mountType;
	public Vector3 rootOffset;
	public AnimatorOverrideController rootNodeOverrideController;
	public AnimatorOverrideController mountOverrideController;

	public enum MountType {
		Horse, Wolf, Tiger, Fox, Deer
	}
}
