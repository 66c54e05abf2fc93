// Stand-in for the DOTween tweening plug-in (DG.Tweening), only the members the game calls.
// Every tween runs from the engine's Host.Ticked event, one step per frame, in scaled time
// (Time.deltaTime) unless SetUpdate(true) makes it ignore the time scale; DOVirtual.DelayedCall
// always counts unscaled time. DOColor/DOScale move their value each frame (start value read when
// the tween first runs, eased by SetEase) and end exactly on the target. A Sequence plays its
// appended tweens one after another; SetLoops with any count but 1 repeats it for ever (the game
// asks for -1). A tween whose target object, or the object SetLink links it to, was destroyed
// stops. Host.Resetting drops every tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutExpo }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            Host.Ticked += Tick;
            Host.Resetting += running.Clear;
        }

        internal float duration, time;
        internal Ease ease = Ease.Linear;
        internal bool unscaled;
        internal int loops = 1;
        internal UnityEngine.Object target;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        internal Tween(float duration, UnityEngine.Object target, Action<float> apply)
        {
            this.duration = duration;
            this.target = target;
            this.apply = apply;
            running.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tween SetLoops(int loops) { this.loops = loops; return this; }
        public Tween SetLink(GameObject gameObject) { target = gameObject; return this; }

        internal static void Stop(Tween t) { running.Remove(t); }

        // progress 0..1 of the whole tween, eased
        internal void Apply(float t)
        {
            float p = duration > 0 ? Math.Min(t / duration, 1f) : 1f;
            if (ease == Ease.OutExpo && p < 1f) p = 1f - (float)Math.Pow(2, -10 * p);
            if (apply != null) apply(p);
        }

        static void Tick()
        {
            foreach (Tween t in running.ToArray())
            {
                if (!ReferenceEquals(t.target, null) && !t.target) { running.Remove(t); continue; }
                t.time += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                while (t.loops != 1 && t.duration > 0 && t.time >= t.duration)
                {
                    t.Apply(t.duration);
                    t.time -= t.duration;
                }
                t.Apply(t.time);
                if (t.time >= t.duration)
                {
                    running.Remove(t);
                    if (t.onComplete != null) t.onComplete();
                }
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> parts = new List<KeyValuePair<float, Tween>>();

        internal Sequence() : base(0, null, null)
        {
            apply = p =>
            {
                float at = p * duration;
                foreach (var part in parts)
                    if (at >= part.Key) part.Value.Apply(at - part.Key);
            };
        }

        public Sequence Append(Tween t)
        {
            Stop(t);
            parts.Add(new KeyValuePair<float, Tween>(duration, t));
            duration += t.duration;
            return this;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            Tween t = new Tween(delay, null, null);
            t.unscaled = true;
            t.onComplete = callback;
            return t;
        }
    }

    public static class DOTweenShortcuts
    {
        public static Tween DOColor(this Material mat, Color endValue, float duration)
        {
            bool started = false;
            Color from = endValue;
            return new Tween(duration, mat, p =>
            {
                if (!started) { from = mat.color; started = true; }
                mat.color = p >= 1f ? endValue : Color.Lerp(from, endValue, p);
            });
        }

        public static Tween DOScale(this Transform tr, Vector3 endValue, float duration)
        {
            bool started = false;
            Vector3 from = endValue;
            return new Tween(duration, tr, p =>
            {
                if (!started) { from = tr.localScale; started = true; }
                tr.localScale = p >= 1f ? endValue : Vector3.Lerp(from, endValue, p);
            });
        }
    }
}
