/*
 * Fly moves the object from its current position toward target over duration seconds, for example
 * halfway after 0.25 s when duration is 0.5. On arrival the object deactivates and FlyEnd fires.
 */
using System;
using UnityEngine;

/// <summary>
/// 飞向目标的体力图标，飞到后通知
/// </summary>
public class StaminaItem : MonoBehaviour
{
	public Transform target;
	public float duration = 0.5f;

	public event Action FlyEnd;

	private Vector3 from;
	/// <summary>
	/// A negative value means idle, so Update does nothing until Fly sets the timer to 0.
	/// </summary>
	private float timer = -1f;

	public void Fly()
	{
		from = transform.position;
		timer = 0f;
	}

	private void Update()
	{
		if (timer < 0f)
		{
			return;
		}
		timer += Time.deltaTime;
		float t = Mathf.Clamp01(timer / duration);
		if (target != null)
		{
			transform.position = Vector3.Lerp(from, target.position, t);
		}
		if (t >= 1f)
		{
			timer = -1f;
			gameObject.SetActive(false);
			Action end = FlyEnd;
			// Cleared before invoking, so handlers run once per flight and any handler added
			// inside them waits for the next flight.
			FlyEnd = null;
			if (end != null)
			{
				end();
			}
		}
	}
}
