/*
 * Each frame eases every target's local position toward its positionA or positionB, chosen by a
 * flag that SwitchToA and SwitchToB set; it starts heading to B.
 */
using UnityEngine;

public class NodeSwitcher : MonoBehaviour {
	[System.Serializable]
	public class NodeItem{
		public Transform target;
		public Transform positionA;
		public Transform positionB;
	}

	public NodeItem[] nodes;
	private bool switchToA = false;
	public float smooth = 1.0f;

	void Update() {
		if (switchToA) {
			foreach(var item in nodes) {
				// Lerp by smooth*deltaTime closes a fixed fraction of the gap per frame, e.g.
				// about 1.7% at smooth 1 and 60 fps.
				item.target.localPosition = Vector3.Lerp(item.target.localPosition, item.positionA.localPosition, smooth * Time.deltaTime);
			}
		} else {
			foreach(var item in nodes) {
				item.target.localPosition = Vector3.Lerp(item.target.localPosition, item.positionB.localPosition, smooth * Time.deltaTime);
			}
		}
	}

	public void SwitchToA() {
		switchToA = true;
	}

	public void SwitchToB() {
		switchToA = false;
	}
}
