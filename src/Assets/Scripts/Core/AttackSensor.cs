/*
 * Keeps a list of enemy colliders that overlap this trigger and are flagged as combo targets, and
 * switches the owner's combo on or off. Trigger events add and remove entries. Each Update first
 * prunes entries that are gone, inactive or no longer overlapping, then combines the list with the
 * block node controller's target. EnableCombo is called only when that combined condition changes,
 * not on every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackSensor : MonoBehaviour
{
	public Knight owner;
	/// <summary>
	/// Holds the condition from the previous Update, so EnableCombo gets one call per transition
	/// (false→true or true→false) instead of one call per frame.
	/// </summary>
	private bool previouseState;

	private List<GameObject> targetList;
	/// <summary>
	/// Scratch list reused each frame so that removals happen after the loop over targetList ends;
	/// a List cannot be modified while it is being enumerated.
	/// </summary>
	private List<GameObject> invalidTargetList;

	private void Awake()
	{
		targetList = new List<GameObject>();
		invalidTargetList = new List<GameObject>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Enemy"))
		{
			BaseEnemy be = other.GetComponent<BaseEnemy>();
			if (be == null) return;
			// Enemies that are not combo targets are never tracked, even though they touch the
			// trigger.
			if (!be.IsComboTarget) return;
			
			if (!targetList.Contains(other.gameObject))
			{
				targetList.Add(other.gameObject);
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (targetList.Contains(other.gameObject))
		{
			targetList.Remove(other.gameObject);
		}
	}

	private void Update()
	{
		if (owner == null) return;
		
		UpdateTargetList();
		// The combo stays available while any tracked target overlaps or the block node controller
		// has a target of its own.
		bool newConditionMet = targetList.Count > 0 || owner.mainCharacter.blockNodeController.HasTarget;
		
		if (newConditionMet && !previouseState)
		{
			owner.EnableCombo(true);
		}

		if (!newConditionMet && previouseState)
		{
			owner.EnableCombo(false);
		}

		previouseState = newConditionMet;
	}

	private void OnDrawGizmos()
	{
		if(GetComponent<Collider>())
		{
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
		}
	}

	private void UpdateTargetList()
	{
		Bounds selfBounds = GetComponent<Collider>().bounds;
		
		foreach (var targetGo in targetList)
		{
			// A destroyed or deactivated object may never raise OnTriggerExit, so it is pruned
			// here.
			if (targetGo == null || !targetGo.activeSelf)
			{
				invalidTargetList.Add(targetGo);
				continue;
			}
			
			// Remove invalid target
			if (!selfBounds.Intersects(targetGo.GetComponent<Collider>().bounds))
			{
				// The bounds test catches targets that have moved out of the trigger without an
				// exit event.
				invalidTargetList.Add(targetGo);
			}
		}

		if (invalidTargetList.Count > 0)
		{
			foreach (var invalidTarget in invalidTargetList)
			{
				targetList.Remove(invalidTarget);
			}
			invalidTargetList.Clear();
		}
	}

	public bool CheckValidComboTarget()
	{
		if (targetList.Count == 0)
			return false;
		
		for (int i = 0, amount = targetList.Count; i < amount; i++)
		{
			if(targetList[i] !=null && targetList[i].activeSelf)
				return true;
		}	
		
		return false;
	}

	/// <summary>
	/// Picks the target with the largest world x. Because the search starts at 0, a target whose x
	/// is 0 or below is never chosen, and null is returned if no target has a positive x.
	/// </summary>
	public GameObject GetFurthestTarget()
	{
		if (targetList.Count == 0) return null;
		GameObject target = null;
		float maxFarAway = 0;
		for (int i = 0; i < targetList.Count; i++)
		{
			if (targetList[i].transform.position.x > maxFarAway)
			{
				maxFarAway = targetList[i].transform.position.x;
				target = targetList[i];
			}
		}
		return target;
	}
}
