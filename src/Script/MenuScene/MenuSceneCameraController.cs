/*
 * Menu camera that eases toward the target set by SetTargetPosition, or jumps there on the next
 * LateUpdate when snap is requested. The frustum planes are computed once in Awake, with the side
 * distances replaced by clipSize. As a result, IsVisible tests a fixed region and does not follow
 * later camera moves.
 */
using UnityEngine;

public class MenuSceneCameraController : MonoBehaviour {

	static MenuSceneCameraController instance;
	public static MenuSceneCameraController GetInstance() {
		if (!instance) {
			instance = FindObjectOfType( typeof(MenuSceneCameraController) ) as MenuSceneCameraController;
			if (!instance) {
				GameDebug.Log("Can not find MenuSceneCameraController instance");
			}
		}
		return instance;
	}
	void OnDisable() {
		instance = null;
	}


	public float panSpringiness = 0.4f;
	Vector3 targetPosition;
	public Vector2 clipSize;
	Plane[] planes;

	bool snapFlag;

	void Awake() {
		targetPosition = transform.position;
		planes = GeometryUtility.CalculateFrustumPlanes( GetComponent<Camera>() );
		// CalculateFrustumPlanes returns left, right, bottom, top, near and far. The two side
		// planes get clipSize.x and the bottom and top get clipSize.y.
		planes[0].distance = clipSize.x;
		planes[1].distance = clipSize.x;
		planes[2].distance = clipSize.y;
		planes[3].distance = clipSize.y;
	}

	void LateUpdate(){
		Vector3 position = transform.position;
		// Each frame covers panSpringiness × deltaTime of the gap, for example 0.4 × 0.016 ≈
		// 0.64%.
		Vector3 finalPosition = Vector3.Lerp( position, targetPosition, panSpringiness * Time.deltaTime );
		// The snap request is used once, then cleared.
		if(snapFlag) {
			finalPosition = targetPosition;
			snapFlag = false;
		}
		transform.position = finalPosition;
	}

	public void SetTargetPosition(Vector3 targetPosition, bool snap) {
		this.targetPosition = targetPosition;
		snapFlag = snap;
	}

	public bool IsVisible( Bounds bounds ) {
		return GeometryUtility.TestPlanesAABB( planes, bounds );
	}
}
