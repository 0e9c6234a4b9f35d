// Stand-in for DOTween's Tween, Tweener and Sequence.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal bool active = true;       // not killed
        internal bool isPlaying = true;    // tweens play as soon as they are made
        internal bool completed;
        internal bool autoKill = true;
        internal float delay;
        internal float duration;
        internal int loops = 1;            // -1: forever
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f;
        internal AnimationCurve curve;
        internal bool useCurve;
        internal UpdateType updateType = UpdateType.Normal;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal Sequence parent;          // the sequence that runs this tween
        internal float delayElapsed;
        internal double position;          // time played after the delay, all loops included

        internal double FullDuration { get { return loops < 0 ? double.PositiveInfinity : (double)duration * loops; } }

        internal float Eased(float p) { return useCurve ? EaseManager.Evaluate(curve, p) : EaseManager.Evaluate(ease, p, overshoot); }

        internal void Update(float dt)
        {
            if (!active || !isPlaying || completed) return;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            Goto(position + dt);
        }

        internal abstract void Goto(double pos);

        internal abstract void Rewind();

        internal void Finish()
        {
            completed = true;
            isPlaying = false;
            TweenManager.Call(onComplete, "OnComplete");
            if (autoKill && parent == null && active) Kill();
        }

        internal virtual void Kill()
        {
            active = false;
            isPlaying = false;
        }
    }

    public class Tweener : Tween
    {
        internal UnityEngine.Object target;   // a shortcut's target: once destroyed, the tween stops quietly
        internal Action startup;              // reads the start value when the tween starts
        internal Action<float> apply;         // sets the value at an eased progress
        internal bool isRelative;
        internal bool isFrom;
        bool started;

        internal Tweener() { }

        bool TargetGone { get { return (object)target != null && !target; } }

        internal override void Goto(double pos)
        {
            if (TargetGone) { Kill(); return; }
            if (!started)
            {
                started = true;
                if (!TweenManager.Run(startup, this)) return;
            }
            double full = FullDuration;
            bool end = duration <= 0f || pos >= full;
            position = end ? (duration <= 0f ? 0 : full) : pos;
            float p = end ? 1f : (float)((pos % duration) / duration);
            if (!TweenManager.Run(() => apply(Eased(p)), this)) return;
            TweenManager.Call(onUpdate, "OnUpdate");
            if (end && active) Finish();
        }

        internal override void Rewind()
        {
            if (started && active && !TargetGone) TweenManager.Run(() => apply(Eased(0f)), this);
            position = 0;
            completed = false;
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public double at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();   // by start time, then in the order they were added
        float lastTweenAt;   // where the last tween went: Join puts the next one there
        int loopsDone;

        internal Sequence() { }

        internal void Insert(float at, Tween t)
        {
            if (t == null || !t.active || t.parent != null || t == this) return;
            t.parent = this;
            if (t.loops < 0) t.loops = 1;   // a nested tween can't loop forever
            duration = Math.Max(duration, at + t.delay + t.duration * t.loops);
            Place(new Item { at = at, tween = t });
            lastTweenAt = at;
        }

        internal void InsertCallback(float at, TweenCallback callback)
        {
            duration = Math.Max(duration, at);
            Place(new Item { at = at, callback = callback });
        }

        internal void Append(Tween t) { Insert(duration, t); }
        internal void Join(Tween t) { Insert(lastTweenAt, t); }
        internal void AppendInterval(float interval) { duration += Math.Max(0f, interval); }

        void Place(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].at > item.at) i--;
            items.Insert(i, item);
        }

        /// <summary>
        /// Here a sequence is never eased and its time goes straight to its items, whereas DOTween
        /// applies a sequence's ease to its whole timeline.
        /// </summary>
        internal override void Goto(double pos)
        {
            double full = duration <= 0f ? 0 : FullDuration;
            bool end = pos >= full;
            if (end) pos = full;
            int loop = 0;
            if (duration > 0f) loop = end ? Math.Max(loops, 1) - 1 : (int)Math.Floor(pos / duration);
            while (loopsDone < loop)
            {
                Run(duration);
                if (!active) return;
                RewindItems();
                loopsDone++;
            }
            position = pos;
            Run(end ? duration : pos - (double)loop * duration);
            if (!active) return;
            TweenManager.Call(onUpdate, "OnUpdate");
            if (end && active) Finish();
        }

        void Run(double local)
        {
            foreach (Item item in items.ToArray())
            {
                if (!active || item.at > local) return;
                if (item.callback != null)
                {
                    if (item.fired) continue;
                    item.fired = true;
                    TweenManager.Call(item.callback, "sequence callback");
                    continue;
                }
                Tween t = item.tween;
                if (!t.active || t.completed) continue;
                double inner = local - item.at - t.delay;
                if (inner >= 0) t.Goto(inner);
            }
        }

        void RewindItems()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].fired = false;
                if (items[i].tween != null && items[i].tween.active) items[i].tween.Rewind();
            }
        }

        internal override void Rewind()
        {
            RewindItems();
            position = 0;
            loopsDone = 0;
            completed = false;
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Item item in items)
                if (item.tween != null) item.tween.Kill();
        }
    }
}
