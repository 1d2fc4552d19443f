// Replacement of the DOTween plug-in for this build: the tween list and the object whose Update drives it.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static List<Tween> live = new List<Tween>();
        private static DOTweenComponent runner;

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        /// <summary>
        /// A tween plays from its creation. The first one makes the hidden "[DOTween]" object that
        /// ticks them all, kept across scene loads.
        /// </summary>
        internal static T Play<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(go);
            }
            if (!live.Contains(t))
            {
                live.Add(t);
            }
            return t;
        }

        // A tween appended to a Sequence is played by it, not on its own.
        internal static void Stop(Tween t)
        {
            live.Remove(t);
        }

        internal static void Update(float dt)
        {
            // Callbacks may start new tweens: those tick from the next frame.
            foreach (Tween t in live.ToArray())
            {
                if (t.Tick(dt) >= 0)
                {
                    live.Remove(t);
                }
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
