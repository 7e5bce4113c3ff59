/*
 * While enabled, spins the first child a full turn every two seconds, linearly and without end; on
 * disable it resets that child's rotation and kills the tween.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Waiting circle.
/// </summary>
public class WaitingCircle : MonoBehaviour {
	
	private Tweener anim;

	private void OnEnable()
    {
		anim = transform.GetChild(0).DOLocalRotate(Vector3.forward*360, 2, RotateMode.FastBeyond360)
			.SetEase(Ease.Linear).SetLoops(-1);
	}

	private void OnDisable()
    {
		transform.GetChild(0).rotation = Quaternion.identity;
        if (anim != null)
            anim.Kill();
	}
}
