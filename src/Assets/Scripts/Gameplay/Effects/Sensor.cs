/*
 * Forwards trigger entries on this collider to the owner as an EnterSensor message that the
 * receiver may leave unhandled, and outlines the collider's bounds in yellow in the editor.
 */
using UnityEngine;

public class Sensor : MonoBehaviour {

	public GameObject owner;
	
	void OnTriggerEnter(Collider other) {
		owner.SendMessage("EnterSensor", other, SendMessageOptions.DontRequireReceiver);
	}
	
    void OnDrawGizmos()
	{
		if( GetComponent<Collider>() )
		{
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
		}
    }
}
