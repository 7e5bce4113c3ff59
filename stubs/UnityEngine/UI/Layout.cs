// Stand-in for uGUI's canvas and layout (UnityEngine.UI, UnityEngine): Canvas, CanvasGroup, GridLayoutGroup, RectTransform keep their settings; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public partial class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public partial class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public partial class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public static partial class RectTransformUtility
    {
        // The point relative to the rect's world position, at the camera's scale (a screen-space canvas when cam is null).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 point = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            Vector3 local = rect == null ? point : rect.InverseTransformPoint(point);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public partial class LayoutGroup : UIBehaviour
    {
    }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
        public int constraintCount = 2;
    }
}
