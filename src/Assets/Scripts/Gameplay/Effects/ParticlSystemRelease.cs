/*
 * Counts time since the object was last enabled and, once it exceeds duration, either deactivates
 * the object and restarts the count or destroys it, depending on onlyDeactive.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticlSystemRelease : MonoBehaviour {
	
	public float duration;
	public bool onlyDeactive;
	
	private float timer;
	
	void OnEnable()
	{
		Enable();
	}
	
	void Enable()
	{
		timer = 0;
	}	
	
	void Disable()
	{
		duration = 0;
	}
	
	void Update () 
	{
		timer += Time.deltaTime;
		if( timer > duration )
		{
			if( onlyDeactive )
			{
				gameObject.SetActive( false );
				timer = 0;
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
