/*
 * Snapshots the local position, rotation and scale each time the object is enabled and writes them
 * back when it is disabled, so changes made while active are undone on deactivation.
 */
using UnityEngine;

public class TransformMemento : MonoBehaviour {
	
	private Vector3 srcPosition;
	private Quaternion srcRotation;
	private Vector3 srcScale;
	
	void OnEnable() {
		srcPosition = transform.localPosition;
		srcRotation = transform.localRotation;
		srcScale = transform.localScale;
	}
	
	void OnDisable() {
		transform.localPosition = srcPosition;
		transform.localRotation = srcRotation;
		transform.localScale = srcScale;
	}
}
