/*
 * Holds knight, mount and weapon names set in the Inspector; no behaviour.
 */
using UnityEngine;

public class CustomPreload : MonoBehaviour {
	public string knight;
	public string mount;
	public string weapon;

	void Awake()
	{
	}
}
