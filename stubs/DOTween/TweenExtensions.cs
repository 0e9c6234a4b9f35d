// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) { t.ease = ease; t.useCurve = false; }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null) { t.ease = ease; t.overshoot = overshoot; t.useCurve = false; }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null) { t.curve = animCurve; t.useCurve = true; }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) t.delay = delay < 0f ? 0f : delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.parent == null) t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // loopType is dropped, unlike DOTween, which stores it and plays Yoyo or Incremental
            // loops as asked.
            return SetLoops(t, loops);
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            Tweener tw = t as Tweener;
            if (tw != null) tw.isRelative = true;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            if (t != null) t.updateType = updateType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null) t.isFrom = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null) s.Append(t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null) s.Join(t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null) s.Insert(atPosition, t);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null) s.InsertCallback(atPosition, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null) s.AppendInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null) s.InsertCallback(s.duration, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.completed && t.parent == null) t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.parent == null) t.isPlaying = false;
            return t;
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (t == null || !t.active || t.parent != null) return;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            t.Rewind();
            t.delayElapsed = includeDelay ? 0f : t.delay;
            t.isPlaying = true;
        }

        // A tween inside a sequence is killed only with its sequence.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.parent != null) return;
            if (complete && !t.completed && t.loops >= 0) t.Goto(t.FullDuration);
            t.Kill();
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }

        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying; }
    }
}
