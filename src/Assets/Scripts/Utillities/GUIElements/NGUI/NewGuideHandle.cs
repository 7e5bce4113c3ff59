/*
 * Keeps the child "Hand" pulsing between its own scale and 0.85 in an endless yoyo tween while
 * enabled. SetUpdate(true) lets it run while timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;

public class NewGuideHandle : BaseSingleton<NewGuideHandle> 
{
	public Transform hand;

    Tweener t;

    void Awake()
    {
        base.Awake();
        hand = transform.FindChild("Hand");
    }

    void OnEnable()
    {
        t = hand.DOScale(0.85f, 0.5f).SetLoops(-1, LoopType.Yoyo);

        t.SetUpdate(true);
    }

    void OnDisable()
    {
        if (t != null)
        {
            t.Kill();
            // Killing the tween mid-loop would leave a partial scale, so the scale is reset.
            hand.localScale = Vector3.one;
        }
    }
}
