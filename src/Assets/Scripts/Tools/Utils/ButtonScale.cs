/*
 * Pulses the object's scale on click: it plays the click sound, tweens to 1.2 times the scale read
 * in Start over 0.1 s, then tweens back over 0.1 s.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;


public class ButtonScale : MonoBehaviour, IPointerClickHandler
{

    Vector3 endValue;
    Vector3 startValue;

    Tweener tween;

    public void OnPointerClick(PointerEventData eventData)
    {
        // A running pulse is killed first, so rapid clicks restart the pulse instead of stacking
        // tweens.
        if (tween != null)
        {
            tween.Kill();
        }

        BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.Click_button);
        tween = transform.DOScale(endValue, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            tween = transform.DOScale(startValue, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                tween.Kill();
            });
        });
    }

    void Start()
    {
        endValue = transform.localScale * 1.2f;
        startValue = transform.localScale;

        if (GetComponent<UIEventListenerForUGUI>() == null)
            return;

        GetComponent<UIEventListenerForUGUI>().onDown = (go) =>
        {
        };

    }
}
