// Stand-in for DOTween (DG.Tweening): tweens that the frames of UnityEngine.Loop.Frame move, with only the members the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { FastBeyond360 }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal bool active = true;
        Action startup;
        Action<float> apply;
        bool started;

        internal Tween(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            DOTweenComponent.Add(this);
        }

        /// <summary>
        /// Takes no argument, unlike DOTween's Kill(bool complete), so it cannot jump to the end;
        /// the tween only stops at its next Step.
        /// </summary>
        public void Kill()
        {
            active = false;
        }

        // One frame of the tween; false once it has ended or was killed.
        internal bool Step()
        {
            if (!active)
                return false;
            if (target == null)
            {
                active = false;
                return false;
            }
            if (!started)
            {
                started = true;
                startup();
            }
            // No per-tween or global timeScale is applied here, unlike DOTween, which scales each
            // tween's delta time by both.
            elapsed += isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (loops >= 0 && elapsed >= duration * loops)
            {
                apply(Evaluate(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f));
                active = false;
                if (onComplete != null)
                    onComplete();
                return false;
            }
            int loop = (int)(elapsed / duration);
            float position = elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                position = 1f - position;
            apply(Evaluate(position));
            return true;
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                        return 7.5625f * t * t;
                    if (t < 2f / 2.75f)
                        return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f)
                        return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default:
                    return t;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
            : base(target, duration, startup, apply)
        {
        }
    }
}
