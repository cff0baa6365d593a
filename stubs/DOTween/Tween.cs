// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, and the manager that
// advances every root tween once per frame on the engine stand-in's Host.TweenUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Of DOTween's controls on a running tween, only Kill, Rewind and the Play extension exist in
    /// this stub; DOTween also offers Pause, Restart, Complete, Goto and others, which are absent
    /// here.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, pos, lastLt;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal AnimationCurve curve;
        internal bool independent, playing = true, started, killed, done;
        internal TweenCallback onStart, onComplete;
        internal Sequence parent;
        internal float offset; // insertion time inside the parent sequence

        internal Tween() { TweenManager.Add(this); }

        /// <summary>Active time of all loops, without the delay (infinite for endless loops).</summary>
        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;
        /// <summary>Active time inside a sequence: endless nested loops count as one.</summary>
        internal float NestedFull => duration * Math.Max(1, loops);

        internal abstract void Capture();
        internal abstract void Goto(float lt);
        internal abstract bool Dead();
        internal virtual void RewindValues() { if (started) Goto(0); }

        internal float Eval(float x)
        {
            if (x <= 0) return 0;
            if (x >= 1) return 1;
            if (curve != null) return curve.Evaluate(x);
            return EaseMath.Get(ease, x);
        }

        internal static void Call(TweenCallback cb)
        {
            try { cb?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal void Begin()
        {
            if (started) return;
            started = true;
            try { Capture(); } catch (Exception e) { Debug.LogException(e); }
            Call(onStart);
        }

        /// <summary>One frame of a root tween.</summary>
        internal void Step()
        {
            if (Dead()) { killed = true; return; }
            if (!playing) return;
            pos += independent ? Time.unscaledDeltaTime : Time.deltaTime;
            if (pos < delay) return;
            Begin();
            if (killed) return;
            float lt = pos - delay;
            if (lt >= Full) Finish(Full);
            else Goto(lastLt = lt);
        }

        void Finish(float lt) { Goto(lastLt = lt); killed = true; Call(onComplete); }

        /// <summary>Stops the tween; with complete, first jumps to its end and calls OnComplete
        /// (an endless loop goes to the end of its current loop, without OnComplete).</summary>
        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (!complete) { killed = true; return; }
            Begin();
            if (killed) return;
            if (loops >= 0) { Finish(Full); return; }
            float d = duration > 0 ? duration : 1;
            Goto(Math.Max(1, (float)Math.Ceiling(lastLt / d)) * d);
            killed = true;
        }

        /// <summary>Puts the targets back on their start values and pauses.</summary>
        public void Rewind(bool includeDelay = true)
        {
            if (killed) return;
            playing = false;
            RewindValues();
            pos = includeDelay ? 0 : delay;
            lastLt = 0;
        }

        /// <summary>Loop index k and fraction (0..1, Yoyo flipped) of local time lt.</summary>
        internal float Frac(float lt, out int k)
        {
            k = 0;
            if (duration <= 0) return 1;
            if (lt > 0) k = (int)Math.Ceiling(lt / duration) - 1;
            if (loops > 0 && k > loops - 1) k = loops - 1;
            float f = Math.Clamp((lt - k * duration) / duration, 0f, 1f);
            return loopType == LoopType.Yoyo && (k & 1) == 1 ? 1 - f : f;
        }

        internal static bool DeadTarget(object o) => o is UnityEngine.Object u && u == null;
    }

    /// <summary>A tween of one value: capture reads the start value, apply sets the value at an
    /// eased fraction p (0 = start, 1 = end exactly).</summary>
    public sealed class Tweener : Tween
    {
        readonly Action capture;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action capture, Action<float> apply)
        { this.target = target; this.duration = duration; this.capture = capture; this.apply = apply; }

        internal override void Capture() { capture?.Invoke(); }
        internal override bool Dead() => DeadTarget(target);

        internal override void Goto(float lt)
        {
            float p = Eval(Frac(lt, out _));
            if (Dead()) return;
            try { apply(p); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Tweens laid out on a timeline (Append, Join) and driven by it.</summary>
    public sealed class Sequence : Tween
    {
        /// <summary>
        /// Only Append and Join fill this timeline in this stub; DOTween's Sequence also has
        /// Insert, Prepend, AppendInterval and AppendCallback, which this stub lacks.
        /// </summary>
        readonly List<Tween> items = new List<Tween>();
        float lastInsert;
        int loop;

        internal Sequence() { ease = Ease.Linear; }

        /// <summary>Puts t after everything so far.</summary>
        public Sequence Append(Tween t) { if (Add(t, duration)) lastInsert = t.offset; return this; }

        /// <summary>Runs t alongside the last appended tween.</summary>
        public Sequence Join(Tween t) { Add(t, lastInsert); return this; }

        bool Add(Tween t, float at)
        {
            if (t == null || t.parent != null || t == this) return false;
            t.parent = this;
            t.offset = at;
            items.Add(t);
            duration = Math.Max(duration, at + t.delay + t.NestedFull);
            return true;
        }

        internal override void Capture() { }

        internal override bool Dead() => items.Exists(t => t.Dead());

        internal override void RewindValues()
        {
            for (int i = items.Count - 1; i >= 0; i--) items[i].RewindValues();
            foreach (var t in items) t.done = false;
            loop = 0;
        }

        internal override void Goto(float lt)
        {
            float d = duration;
            if (d <= 0) { Render(0, 0); return; }
            Frac(lt, out int k);
            float t = Math.Min(lt - k * d, d);
            while (loop < k)
            {
                Render(loop, d);
                loop++;
                if (loopType == LoopType.Restart)
                    for (int i = items.Count - 1; i >= 0; i--) items[i].RewindValues();
                foreach (var c in items) c.done = false;
            }
            Render(k, Math.Max(t, 0));
        }

        void Render(int k, float t)
        {
            float d = duration;
            bool back = loopType == LoopType.Yoyo && (k & 1) == 1;
            float st = d <= 0 ? 0 : Eval((back ? d - t : t) / d) * d;
            if (!back)
            {
                foreach (var c in items.ToArray())
                {
                    if (c.killed || c.done) continue;
                    float clt = st - c.offset - c.delay;
                    if (clt < 0) continue;
                    c.Begin();
                    if (clt >= c.NestedFull)
                    {
                        c.Goto(c.NestedFull);
                        c.done = true;
                        Call(c.onComplete);
                    }
                    else c.Goto(clt);
                }
                return;
            }
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var c = items[i];
                if (c.killed || !c.started || c.done) continue;
                float clt = st - c.offset - c.delay;
                if (clt >= c.NestedFull) continue;
                c.Goto(Math.Max(clt, 0));
                if (clt <= 0) c.done = true;
            }
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Host.TweenUpdate += Update;
            Host.SceneReset += Clear;
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.parent != null) continue;
                try { t.Step(); } catch (Exception e) { Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.killed || t.parent != null);
        }

        static void Clear() { foreach (var t in tweens) t.killed = true; tweens.Clear(); }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            if (target == null) return 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.parent != null || !ReferenceEquals(t.target, target)) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }
    }

    internal static class EaseMath
    {
        const float C1 = 1.70158f, C2 = C1 * 1.525f;

        internal static float Get(Ease e, float x)
        {
            switch (e)
            {
                case Ease.Linear:
                case Ease.Flash: // plain stand-in: a straight flash
                    return x;
                case Ease.OutSine: return MathF.Sin(x * MathF.PI / 2);
                case Ease.OutBack: return 1 + (C1 + 1) * MathF.Pow(x - 1, 3) + C1 * MathF.Pow(x - 1, 2);
                case Ease.InOutBack:
                    return x < 0.5f
                        ? MathF.Pow(2 * x, 2) * ((C2 + 1) * 2 * x - C2) / 2
                        : (MathF.Pow(2 * x - 2, 2) * ((C2 + 1) * (2 * x - 2) + C2) + 2) / 2;
                case Ease.InOutExpo:
                    return x < 0.5f ? MathF.Pow(2, 20 * x - 10) / 2 : (2 - MathF.Pow(2, -20 * x + 10)) / 2;
                case Ease.InOutFlash: // plain stand-in: quadratic in and out
                    return x < 0.5f ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x);
                default: // Unset: DOTween's default ease, OutQuad
                    return x * (2 - x);
            }
        }
    }
}
