// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces and a host call that clicks a uGUI object.
namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 delta;
    }

    public partial class EventSystem : UIBehaviour
    {
        // Stand-in's own call (the host's touch on a uGUI object): down, up and click, each to the nearest object
        // from the touched one up through its parents that handles it, as the input module sends them.
        public static void Click(GameObject target)
        {
            PointerEventData data = new PointerEventData();
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(target)) h.OnPointerDown(data);
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(target)) h.OnPointerUp(data);
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(target)) h.OnPointerClick(data);
        }

        static T[] Handlers<T>(GameObject target)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] found = t.GetComponents<T>();
                if (found.Length > 0) return found;
            }
            return new T[0];
        }
    }
}
