/*
 * Keeps a pool of slot transforms (this object's direct children) and hands free slots out and
 * takes them back. GetNode claims the first free slot and SetNode frees it again. Update frees any
 * claimed slot whose children are gone. FillTargetList collects the first active child of each
 * occupied slot, and ResetNodeList frees all slots and destroys their contents.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeController : MonoBehaviour {
	/// <summary>
	/// True when at least one slot is claimed, i.e. the free list is shorter than the full list.
	/// </summary>
	public bool HasTarget {
		get {
			return !(freeNodes.Count == nodes.Count);
		}
	}

	private List<Transform> nodes;
	private List<Transform> freeNodes;

	void Awake() {
		nodes = new List<Transform>();
		freeNodes = new List<Transform>();

		foreach(Transform node in transform) {
			nodes.Add(node);
		}

		ResetNodeList();
	}

	/// <summary>
	/// Reclaims slots whose occupant was destroyed elsewhere, so they can be handed out again
	/// without an explicit SetNode.
	/// </summary>
	void Update() {
		foreach(Transform node in nodes) {
			if (freeNodes.Contains(node))
				continue;
			
			if (node.childCount == 0) {
				GameDebug.LogWarning("Found free node");
				freeNodes.Add(node);
			}
		}
	}

	/// <summary>
	/// Appends to the caller's list without clearing it; empty or inactive slots are skipped.
	/// </summary>
	public void FillTargetList(List<GameObject> list) {
		foreach(Transform node in nodes) {
			if (freeNodes.Contains(node))
				continue;

			if (node.childCount == 0)
				continue;

			GameObject child = node.GetChild(0).gameObject;
			if (child == null || !child.activeSelf)
				continue;

			list.Add(child);
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so children may still be counted until then;
	/// their slots are already free.
	/// </summary>
	public void ResetNodeList() {

		freeNodes.Clear();
		freeNodes.AddRange(nodes);

		foreach(Transform node in nodes) {
			if (node.childCount == 0)
				continue;

			foreach(Transform child in node) {
				Destroy(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Returns null when no slot is free.
	/// </summary>
	public Transform GetNode() {
		Transform claimedNode = null;
		if (freeNodes.Count > 0) {
			claimedNode = freeNodes[0];
			freeNodes.Remove(claimedNode);
		}

		return claimedNode;
	}

	/// <summary>
	/// Foreign transforms are rejected, and freeing an already free slot does nothing, so there are
	/// no duplicates.
	/// </summary>
	public void SetNode(Transform node) {
		if (!nodes.Contains(node)) {
			GameDebug.LogWarning("Invalid node");
			return;
		}

		if (!freeNodes.Contains(node))
			freeNodes.Add(node);
	}
}
