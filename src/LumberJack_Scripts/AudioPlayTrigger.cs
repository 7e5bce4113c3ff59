/*
 * Plays the AudioManager sound named by eventType when an object tagged Player enters this
 * trigger, and outlines the collider in the editor: green normally, magenta when selected.
 */
using UnityEngine;

public class AudioPlayTrigger : MonoBehaviour
{
	public string eventType;

	public AudioPlayTrigger()
	{
	}

	private void OnDrawGizmos()
	{
		if (base.GetComponent<Collider>() != null)
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(base.GetComponent<Collider>().bounds.center, base.GetComponent<Collider>().bounds.size);
		}
	}

	private void OnDrawGizmosSelected()
	{
		if (base.GetComponent<Collider>() != null)
		{
			Gizmos.color = Color.magenta;
			Gizmos.DrawWireCube(base.GetComponent<Collider>().bounds.center, base.GetComponent<Collider>().bounds.size);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player"))
		{
			return;
		}
		// Does nothing if no AudioManager is found.
		if (AudioManager.GetInstance())
		{
			AudioManager.GetInstance().PlayAudio(this.eventType, null);
		}
	}
}
