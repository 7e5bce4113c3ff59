// Stand-in for DOTween (DG.Tweening): the DO... shortcuts the game calls on transforms.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale,
                e => target.localScale = from + (endValue - from) * e);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.y, e =>
            {
                Vector3 p = target.localPosition;
                p.y = from + (endValue - from) * e;
                if (snapping)
                    p.y = Mathf.Round(p.y);
                target.localPosition = p;
            });
        }

        // FastBeyond360: the euler angles go from the current ones to endValue, full turns included.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localEulerAngles,
                e => target.localRotation = Quaternion.Euler(from + (endValue - from) * e));
        }
    }
}
