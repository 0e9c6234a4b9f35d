// Stand-in for DOTween (DG.Tweening): the DOTween class, the enums and the delegates.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Numbered as DOTween numbers them, so that a serialized value means the same ease.
    public enum Ease
    {
        Linear = 1, InSine = 2, OutSine = 3, InOutSine = 4, OutQuad = 6, OutCubic = 9, InOutCubic = 10,
        OutQuint = 15, OutExpo = 18, InOutCirc = 22, InBack = 26, OutBack = 27
    }

    /// <summary>
    /// Only Restart exists here; DOTween also has Yoyo and Incremental.
    /// </summary>
    public enum LoopType { Restart = 0 }

    public enum RotateMode { Fast = 0, LocalAxisAdd = 3 }

    public enum UpdateType { Normal = 0, Late = 1 }

    public enum LogBehaviour { Default = 0 }

    public static class DOTween
    {
        /// <summary>
        /// All three arguments are ignored here; DOTween applies them as recycling, safe-mode and
        /// logging defaults.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            TweenManager.EnsureDriver();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Make(null, () => getter(), x => setter(x), endValue, duration, TweenManager.LerpFloat, (a, b) => a + b);
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return TweenManager.Make(null, () => startValue, x => setter(x), endValue, duration, TweenManager.LerpFloat, (a, b) => a + b);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        public static int KillAll()
        {
            return TweenManager.KillAll();
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
