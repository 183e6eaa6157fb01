// Stands in for DOTween (DG.Tweening): the shortcuts the game uses (DOLocalMove, DOScale, DORotate, DOAnchorPos),
// From, SetEase, OnComplete. Tweens run over frames (after the MonoBehaviour Updates) to their end value, then call
// OnComplete; a tween whose target is destroyed stops. iTween runs on the same runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutQuad, InOutElastic }

    public enum RotateMode { Fast }

    public class Tweener
    {
        internal Component target;
        internal string property;          // a newer tween of the same target and property replaces this one when it starts
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 from, to;
        internal bool isFrom, angles, started;
        internal float duration, delay, elapsed;
        internal Func<float, float> ease = t => t * (2 - t);
        internal TweenCallback onComplete;
        internal bool killed;

        static readonly List<Tweener> running = new List<Tweener>();

        internal Tweener(Component target, string property, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            this.target = target; this.property = property; this.get = get; this.set = set; to = end; this.duration = duration;
            running.Add(this);
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            PlayerLoop.AfterUpdate += StepAll;
            PlayerLoop.OnReset += running.Clear;
        }

        static void StepAll()
        {
            int count = running.Count;   // tweens made during this step start next frame
            for (int i = 0; i < count; i++)
            {
                Tweener tw = running[i];
                if (tw.killed) continue;
                if (tw.target == null) { tw.killed = true; continue; }
                try { tw.Step(Time.deltaTime); }
                catch (Exception e) { tw.killed = true; Debug.LogException(e); }
            }
            running.RemoveAll(t => t.killed);
        }

        void Step(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started)
            {
                started = true;
                // This stub kills an older started tween on the same target and property. DOTween
                // itself lets both keep running unless one is killed.
                foreach (Tweener other in running)
                    if (other != this && other.started && !other.killed && other.target == target && other.property == property) other.killed = true;
                Vector3 now = get();
                if (isFrom) { from = to; to = now; } else from = now;
            }
            float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
            float k = t >= 1 ? 1 : ease(t);
            set(angles ? new Vector3(Angle(from.x, to.x, k), Angle(from.y, to.y, k), Angle(from.z, to.z, k)) : from + (to - from) * k);
            if (t < 1) return;
            killed = true;
            onComplete?.Invoke();
        }

        // the short way round, as a rotation would turn
        static float Angle(float a, float b, float k)
        {
            float d = ((b - a) % 360 + 540) % 360 - 180;
            return a + d * k;
        }

        internal static float InOutElastic(float t)
        {
            const float p = 0.45f;
            float s = p / 4;
            return t < 0.5f
                ? -0.5f * (float)Math.Pow(2, 20 * t - 10) * (float)Math.Sin((2 * t - 1 - s) * 2 * Math.PI / p)
                : 0.5f * (float)Math.Pow(2, -20 * t + 10) * (float)Math.Sin((2 * t - 1 - s) * 2 * Math.PI / p) + 1;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored in this stub, while DOTween rounds the tweened values
        /// to whole numbers when it is set.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => new Tweener(target, "localPosition", () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => new Tweener(target, "localScale", () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new Tweener(target, "eulerAngles", () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration) { angles = true };
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => new Tweener(target, "anchoredPosition", () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Runs the tween from the given end value back to the target's current value.</summary>
        public static T From<T>(this T t) where T : Tweener { t.isFrom = true; return t; }

        /// <summary>
        /// Only InOutElastic changes the curve in this stub; any other Ease leaves the curve as it
        /// is, where DOTween would switch to that ease.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            if (ease == Ease.InOutElastic) t.ease = Tweener.InOutElastic;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tweener { t.onComplete = action; return t; }
    }
}
