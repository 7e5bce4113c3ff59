// Stand-in for DOTween (DG.Tweening): the hidden object whose Update runs the live tweens each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(t);
        }

        /// <summary>
        /// Only Update drives tweens here; DOTween also steps tweens set to run in LateUpdate or
        /// FixedUpdate.
        /// </summary>
        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.Step())
                    tweens.Remove(t);
            }
        }
    }
}
