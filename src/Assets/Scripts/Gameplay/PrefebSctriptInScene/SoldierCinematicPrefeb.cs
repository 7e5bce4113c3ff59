/*
 * Holds inspector-set references to cinematic actor objects and their shock icons, with no
 * behavior of its own.
 */
using UnityEngine;

public class SoldierCinematicPrefeb : MonoBehaviour {
	public GameObject[]			actors;
	public GameObject[]			shockIcons;
}
