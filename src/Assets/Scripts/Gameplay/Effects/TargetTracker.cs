/*
 * Keeps a list of GameObjects inside this trigger that are tagged Enemy, or Breakable when
 * trackBreakable is set. Entries are added on trigger enter and removed on exit. Every Update, and
 * each GetTargetList call, also prunes entries that are destroyed, inactive, or whose collider
 * bounds no longer overlap this collider's bounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetTracker : MonoBehaviour {

	private List<GameObject> targetList = new List<GameObject>();
	private List<GameObject> invalidTargetList = new List<GameObject>();
	
	public bool				trackBreakable = true;
	
	void Update()
	{
		UpdateTargetList();
	}

	void OnDrawGizmos()
	{
		if( GetComponent<Collider>() )
		{
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
		}

		foreach( GameObject target in targetList )
		{
			if(target == null || !target.activeSelf)
			{
				continue;
			}
	        Gizmos.DrawLine(transform.position, target.transform.position);
		}
    }
	
	void OnTriggerEnter(Collider other)
	{
		// Breakable objects fall through to the add step when trackBreakable is on; anything else
		// must be tagged Enemy, and an object already in the list is not added twice.
		if( trackBreakable && other.CompareTag("Breakable"))
		{
		}
		else if(!other.CompareTag("Enemy"))
		{
			return;
		}
		
		if(!targetList.Contains(other.gameObject))
		{
			targetList.Add(other.gameObject);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if( targetList.Contains( other.gameObject ) )
		{
			targetList.Remove( other.gameObject );
		}
	}

	public List<GameObject> GetTargetList()
	{
		UpdateTargetList();
		return targetList;
	}

	/// <summary>
	/// Invalid entries are gathered first and removed afterwards so the list is not changed while
	/// it is being indexed; the scratch list is then cleared for reuse.
	/// </summary>
	void UpdateTargetList()
	{
		Bounds bounds = GetComponent<Collider>().bounds;
		for(int j = 0; j < targetList.Count; j++)
		{
			GameObject target = targetList[j];

			if( target == null || !target.activeSelf )
			{
				invalidTargetList.Add( target );
				continue;
			}
			
			// The overlap test compares the world-space axis-aligned boxes of both colliders, not
			// their exact shapes.
			if( !bounds.Intersects( target.GetComponent<Collider>().bounds ))
			{
				invalidTargetList.Add( target );
			}
		}

		if( invalidTargetList.Count > 0 )
		{
			for(int j = 0; j < invalidTargetList.Count; j++)
			{
				GameObject target = invalidTargetList[j];
				targetList.Remove( target );
			}
			
			invalidTargetList.Clear();
		}
	}
}
