// Stand-in for DOTween's shortcut tweens on Transform, Material and SpriteRenderer.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration,
                TweenManager.LerpVector, (a, b) => a + b);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration,
                TweenManager.LerpVector, (a, b) => a + b);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return TweenManager.Make(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration, TweenManager.LerpFloat, (a, b) => a + b);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return TweenManager.Make(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration, TweenManager.LerpFloat, (a, b) => a + b);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }

        static Tweener Rotate(Transform target, Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue, float duration, RotateMode mode)
        {
            var t = new Tweener { target = target, duration = duration };
            Quaternion from = Quaternion.identity, to = Quaternion.identity;
            // This rotation never reads isFrom; in DOTween, From() makes a tween start at the
            // given angles and end at the current rotation.
            t.startup = () =>
            {
                from = get();
                to = Quaternion.Euler(t.isRelative ? from.eulerAngles + endValue : endValue);
            };
            t.apply = p =>
            {
                if (mode == RotateMode.LocalAxisAdd) set(from * Quaternion.Euler(endValue * p));
                else set(p == 1f ? to : Quaternion.SlerpUnclamped(from, to, p));
            };
            TweenManager.Add(t);
            return t;
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var t = new Tweener { target = target, duration = duration };
            Vector3 from = Vector3.zero;
            int halfWaves = Math.Max(2, (int)(vibrato * duration));
            float back = Mathf.Clamp01(elasticity);
            t.startup = () => from = target.localScale;
            t.apply = p =>
            {
                float wave = (float)Math.Sin(p * halfWaves * Math.PI);
                if (wave < 0f) wave *= back;
                target.localScale = p >= 1f ? from : from + punch * (wave * (1f - p));
            };
            TweenManager.Add(t);
            return t;
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return TweenManager.Make(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, TweenManager.LerpFloat, (a, b) => a + b);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return TweenManager.Make(target, () => target.color, c => target.color = c, endValue, duration,
                TweenManager.LerpColor, (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
        }
    }
}
