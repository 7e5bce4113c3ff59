/*
 * Draws a trail behind target with a fixed-size LineRenderer and slides every stored point back
 * along x at the speed source's speed. Each add follows a removal, so the list always holds
 * vertexNumber points, as UpdatePositionList needs. Points are spaced minDistance apart toward the
 * target. Every fadeOutDuration seconds the oldest point is also replaced by the target position.
 */
using System.Collections.Generic;
using UnityEngine;

public class PositionTrail : MonoBehaviour {
	public BoostController speedSource;
	public Transform target;
	public int vertexNumber = 100;
	public float minDistance = 0.1f;
	public float fadeOutDuration = 0.2f;
	private List<Vector3> positionList;
	private LineRenderer lineRenderer;
	private float timer;

	void Awake() {
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(vertexNumber);
		positionList = new List<Vector3>(vertexNumber);
		ResetPositionList();
	}

	void Update() {
		// Move backward.
		var deltaX = speedSource.Speed * Time.deltaTime;
		for(int i = 0; i < positionList.Count; i++) {
			var pos = positionList[i];
			pos.x -= deltaX;
			positionList[i] = pos;
		}

		// Check if new point is needed.
		var targetPosition = target.position;
		var startPosition = positionList[positionList.Count - 1];
		var direction = targetPosition - startPosition;

		// E.g. a gap of 0.35 with minDistance 0.1 adds three points (0.35, 0.25 and 0.15 exceed
		// 0.1), leaving 0.05 behind.
		for (float distance = direction.magnitude; distance > minDistance; distance -= minDistance) {
			positionList.RemoveAt(0);
			var newVector = startPosition + direction.normalized * minDistance;
			positionList.Add(newVector);
			startPosition = newVector;
		}

		// Check if tail is out
		timer += (Time.deltaTime);
		if (timer > fadeOutDuration) {
			positionList.RemoveAt(0);
			positionList.Add(targetPosition);

			timer = 0.0f;
		}

		UpdatePositionList();
	}

	void UpdatePositionList() {
		for (int i = 0; i < vertexNumber; i++) {
			lineRenderer.SetPosition(i, positionList[i]);
		}
	}

	void ResetPositionList() {
		var pos = target.position;
		positionList.Clear();

		for (int i = 0; i < vertexNumber; i++) {
			positionList.Add(pos);
		}
	}
}
