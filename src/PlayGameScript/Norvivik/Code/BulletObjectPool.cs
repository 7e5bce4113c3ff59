/*
 * Gives scene-wide access to a GenericObjectPool for bullets. GetInstance finds the component
 * lazily with FindObjectOfType and caches it in a static field, which OnDisable clears so the next
 * call searches again. A freed bullet that has trail renderers is deactivated at once and returned
 * to the pool only after its longest trail time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletObjectPool : MonoBehaviour
{
	public GenericObjectPool pool;

	static private BulletObjectPool instance;

	static public BulletObjectPool GetInstance()
	{
		// Unity's overloaded check treats a destroyed instance as missing; if none is found the
		// error is logged and null is returned.
		if (!instance)
		{
			instance = UnityEngine.Object.FindObjectOfType(typeof(BulletObjectPool)) as BulletObjectPool;

			if (!instance)
			{
				GameDebug.Log("Can not find BulletObjectPool instance");
			}
		}

		return instance;
	}
	
	private void OnDisable()
	{
		instance = null;
	}

	public GameObject GetObject(GameObject prefab)
	{
		GameObject result = pool.GetObject(prefab);
		return result;
	}
	
	public void FreeObject(GameObject obj)
	{
		TrailRenderer[] trails = obj.GetComponentsInChildren<TrailRenderer>();
		
		if(trails.Length > 0)
		{
			float maxTime = 0f;
			foreach(TrailRenderer trail in trails)
			{
				// Waits for the longest trail: trails of 0.3 s and 0.5 s delay the return by 0.5
				// s.
				maxTime = Mathf.Max(maxTime, trail.time);
			}
			
			StartCoroutine(FreeObjectWithDelay(obj, maxTime));
		}
		else
		{
			// With no trails the object goes back to the pool immediately.
			pool.FreeObject(obj);
		}
	}

	private IEnumerator FreeObjectWithDelay(GameObject obj, float time)
	{
		if(pool.enableDebug)
		{
			GameDebug.Log("Free Object with delay: " + time);
		}

		// To make boomerang's trail at the same position
		obj.SetActive(false);

		// The coroutine runs on this pool component, so the object comes back only if the pool
		// survives the wait.
		yield return new WaitForSeconds(time);

		pool.FreeObject(obj);
	}
}
