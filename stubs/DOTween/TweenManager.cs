// Stand-in for DOTween's tween runner: a hidden "[DOTween]" GameObject steps the tweens.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();   // tweens and sequences not nested in a sequence
        static DG.Tweening.Core.DOTweenComponent driver;
        static bool hooked;

        internal static void EnsureDriver()
        {
            if (!hooked)
            {
                hooked = true;
                Host.Resetting += Clear;
            }
            if (driver) return;
            var go = new GameObject("[DOTween]");
            driver = go.AddComponent<DG.Tweening.Core.DOTweenComponent>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        internal static void Add(Tween t)
        {
            EnsureDriver();
            tweens.Add(t);
        }

        internal static Tweener Make<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var t = new Tweener { target = target, duration = duration };
            T from = default(T), to = end;
            t.startup = () =>
            {
                T current = get();
                T other = t.isRelative ? add(current, end) : end;
                if (t.isFrom)
                {
                    from = other;
                    to = current;
                    set(from);
                }
                else
                {
                    from = current;
                    to = other;
                }
            };
            t.apply = p => set(p == 1f ? to : lerp(from, to, p));
            Add(t);
            return t;
        }

        internal static float LerpFloat(float a, float b, float p) { return a + (b - a) * p; }
        internal static Vector3 LerpVector(Vector3 a, Vector3 b, float p) { return a + (b - a) * p; }

        internal static Color LerpColor(Color a, Color b, float p)
        {
            return new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);
        }

        internal static void Step(UpdateType type, float dt)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.active && t.parent == null && t.updateType == type) t.Update(dt);
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        internal static bool Run(Action step, Tween t)
        {
            try
            {
                step();
            }
            catch (Exception e)
            {
                Loop.Report(e, null, "DOTween setter");
                t.Kill();
            }
            return t.active;
        }

        internal static void Call(TweenCallback callback, string what)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Loop.Report(e, null, "DOTween " + what);
            }
        }

        internal static int KillAll()
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                t.Kill();
                count++;
            }
            tweens.Clear();
            return count;
        }

        static void Clear()
        {
            foreach (Tween t in tweens) t.Kill();
            tweens.Clear();
            driver = null;   // its GameObject goes with the rest of the scene
        }
    }
}

namespace DG.Tweening.Core
{
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// Only Normal and Late tweens are stepped, so a tween with any other update type never
        /// advances here, whereas DOTween's own component also runs Fixed tweens from FixedUpdate.
        /// </summary>
        void Update() { DG.Tweening.TweenManager.Step(UpdateType.Normal, Time.deltaTime); }
        void LateUpdate() { DG.Tweening.TweenManager.Step(UpdateType.Late, Time.deltaTime); }
    }
}
