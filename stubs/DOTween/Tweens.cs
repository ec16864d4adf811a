// Small working replacement for DOTween (DG.Tweening): tweens, sequences and their settings. Written
// from the callers in src/; tweens really run, advanced each engine frame by Time.deltaTime through
// an updater component kept across scenes (see DOTween.Step).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, OutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    [Flags] public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public static class DOTween
    {
        static readonly List<Tween> playing = new List<Tween>();
        static GameObject updater;

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween tween)
        {
            if (updater == null)
            {
                updater = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(updater);
                updater.AddComponent<DOTweenUpdater>();
            }
            tween.createdFrame = Time.frameCount;
            playing.Add(tween);
        }

        internal static void Remove(Tween tween) => playing.Remove(tween);

        /// <summary>Advances every playing tween that was made before this frame.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (var tween in playing.ToList())
            {
                if (tween.killed || tween.paused || tween.createdFrame >= Time.frameCount) continue;
                tween.elapsed += deltaTime;
                tween.Goto(tween.elapsed);
                if (tween.complete) tween.KillNow();
            }
        }

        class DOTweenUpdater : MonoBehaviour
        {
            void Update() => Step(Time.deltaTime);
        }
    }

    public abstract class Tween
    {
        public TweenCallback onStart, onUpdate, onComplete, onKill;
        internal TweenCallback<int> onWaypointChange;
        internal float duration, delay, elapsed;
        internal int loops = 1, createdFrame;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool isRelative, isFrom, speedBased, initialized, started, complete, killed, paused;
        internal Sequence parent;

        protected Tween(float duration) { this.duration = duration; DOTween.Add(this); }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + duration * loops;

        internal void Startup()
        {
            if (initialized) return;
            initialized = true;
            OnStartup();
        }

        /// <summary>Renders the tween at time t from its place (its delay included).</summary>
        internal void Goto(float t)
        {
            if (killed || complete || t < delay) return;
            Startup();
            if (!started) { started = true; onStart?.Invoke(); }
            float local = t - delay;
            bool done = loops >= 0 && local >= duration * Math.Max(loops, 1);
            int loop = done ? Math.Max(loops, 1) - 1 : duration > 0 ? (int)(local / duration) : 0;
            float fraction = done || duration <= 0 ? 1 : (local - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) fraction = 1 - fraction;
            Apply(Evaluate(fraction), loop);
            onUpdate?.Invoke();
            AfterUpdate();
            if (done) { complete = true; onComplete?.Invoke(); }
        }

        float Evaluate(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                case Ease.OutBack: return 1 + (back + 1) * (t - 1) * (t - 1) * (t - 1) + back * (t - 1) * (t - 1);
                default: return t;
            }
        }

        protected virtual void OnStartup() { }
        internal abstract void Apply(float eased, int loop);
        internal virtual void AfterUpdate() { }

        /// <summary>Back to the start of a new pass of the parent sequence, keeping its values.</summary>
        internal virtual void Rewind() { complete = false; }

        internal void KillNow()
        {
            if (killed) return;
            killed = true;
            DOTween.Remove(this);
            onKill?.Invoke();
            if (this is Sequence s) foreach (var child in s.Children) child.KillNow();
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(float duration) : base(duration) { }
    }

    /// <summary>Goes from the value read at its start to its end value. lerp is unclamped so that
    /// incremental loops carry on; add makes a relative end.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        internal Func<T, T> endFromStart;
        internal Func<T, T, float> distance;
        T start, end;

        public ValueTweener(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add) : base(duration)
        {
            this.getter = getter; this.setter = setter; this.end = end; this.lerp = lerp; this.add = add;
        }

        protected override void OnStartup()
        {
            T current = getter();
            if (endFromStart != null) end = endFromStart(current);
            T target = isRelative ? add(current, end) : end;
            start = isFrom ? target : current;
            end = isFrom ? current : target;
            if (speedBased && parent == null && distance != null && duration > 0) duration = distance(start, end) / duration;
            // The from value is written only here, when the tween first renders after its delay,
            // so at the earliest on the frame after it is made and never if it is killed before
            // then; DOTween's From sends the target to its from value as soon as From is called.
            if (isFrom) setter(start);
        }

        internal override void Apply(float eased, int loop) => setter(lerp(start, end, loopType == LoopType.Incremental ? loop + eased : eased));
    }

    public sealed class Sequence : Tween
    {
        class Entry { public float at; public Tween tween; public TweenCallback callback; public bool fired; }

        readonly List<Entry> entries = new List<Entry>();
        float lastAt;
        int lastLoop;

        internal Sequence() : base(0) { ease = Ease.Linear; }
        internal IEnumerable<Tween> Children => entries.Where(e => e.tween != null).Select(e => e.tween).ToList();

        Sequence Place(float at, Tween tween, TweenCallback callback)
        {
            // Infinite loops are for root tweens only: a nested one plays a single loop.
            if (tween != null) { DOTween.Remove(tween); tween.parent = this; if (tween.loops < 0) tween.loops = 1; }
            entries.Add(new Entry { at = at, tween = tween, callback = callback });
            lastAt = at;
            duration = Math.Max(duration, at + (tween?.FullDuration ?? 0));
            return this;
        }

        public Sequence Append(Tween t) => Place(duration, t, null);
        public Sequence Join(Tween t) => Place(lastAt, t, null);
        public Sequence Insert(float atPosition, Tween t) => Place(atPosition, t, null);
        public Sequence AppendCallback(TweenCallback callback) => Place(duration, null, callback);
        public Sequence InsertCallback(float atPosition, TweenCallback callback) => Place(atPosition, null, callback);
        public Sequence AppendInterval(float interval) { lastAt = duration; duration += interval; return this; }

        /// <summary>Drives its children and callbacks at the eased time, in timeline order.</summary>
        internal override void Apply(float eased, int loop)
        {
            if (loop != lastLoop)
            {
                lastLoop = loop;
                Rewind();
            }
            float position = eased * duration;
            foreach (var e in entries.OrderBy(e => e.at).ToList())
            {
                if (e.callback != null && !e.fired && e.at <= position) { e.fired = true; e.callback(); }
                else if (e.tween != null && position >= e.at) e.tween.Goto(position - e.at);
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            foreach (var e in entries) { e.fired = false; e.tween?.Rewind(); }
        }
    }

    public class TweenParams
    {
        internal bool speedBased;
        public TweenParams SetSpeedBased(bool isSpeedBased = true) { speedBased = isSpeedBased; return this; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAs<T>(this T t, TweenParams p) where T : Tween { t.speedBased = p.speedBased; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T From<T>(this T t) where T : Tweener { t.isFrom = true; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { t.onWaypointChange = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is, or first at its end with complete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete && !t.complete && !float.IsInfinity(t.FullDuration)) t.Goto(t.FullDuration);
            t.KillNow();
        }
        public static void Pause(this Tween t) => t.paused = true;
        public static void ForceInit(this Tween t) => t.Startup();
        public static bool IsInitialized(this Tween t) => t.initialized;
        public static bool IsComplete(this Tween t) => t.complete;
        /// <summary>The path's length, or -1 for a tween that is not an initialized path.</summary>
        public static float PathLength(this Tween t) => t is Plugins.PathTweener p && p.initialized ? p.changeValue.length : -1;
    }
}

namespace DG.Tweening.Core
{
    /// <summary>A Tweener that holds its change value (the path tween's is its Path).</summary>
    public abstract class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 changeValue;
        public TPlugOptions plugOptions;
        protected TweenerCore(float duration) : base(duration) { }
    }
}
