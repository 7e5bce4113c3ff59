/*
 * Dragging turns the main town's current actor about the vertical axis by -0.5 × delta.x × speed
 * degrees; with speed 1, a 20-pixel drag to the right turns it -10 degrees.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class SpinWithMouse : MonoBehaviour, IDragHandler
{

    public float speed = 1.0f;

    public void OnDrag(PointerEventData eventData)
    {
        if (BaseSingleton<MainTownController>.Instance.switchActor.currentActor == null)
        {
            return;
        }
        BaseSingleton<MainTownController>.Instance.switchActor.currentActor.transform.localRotation = Quaternion.Euler(0, -0.5f * eventData.delta.x * speed, 0) *
                           BaseSingleton<MainTownController>.Instance.switchActor.currentActor.transform.localRotation;

    }

}
