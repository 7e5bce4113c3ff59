/*
 * Attaches click, down and up callbacks to a uGUI object through the EventSystem pointer
 * interfaces. Each callback is called with this GameObject. Get reuses an existing listener or
 * adds one, so repeated calls share the same delegates.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// uGUI 的事件监听, 用法同 NGUI 的 UIEventListener: UIEventListenerForUGUI.Get(go).onClick = ...
/// </summary>
public class UIEventListenerForUGUI : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public delegate void VoidDelegate(GameObject go);

    /// <summary>
    /// Assigning with = replaces earlier handlers, while += adds to them.
    /// </summary>
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;

    public static UIEventListenerForUGUI Get(GameObject go)
    {
        UIEventListenerForUGUI listener = go.GetComponent<UIEventListenerForUGUI>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListenerForUGUI>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Unset delegates are skipped, so an event with no handler does nothing.
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp(gameObject);
        }
    }
}
