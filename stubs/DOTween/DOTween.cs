// Stand-in for DOTween (DG.Tweening): the DOTween static entry points and the chained settings
// (SetEase, SetLoops, SetDelay, SetUpdate, SetTarget, OnStart, OnComplete, Play), which return their tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Nothing to set up: the manager hooks the engine's frame loop by itself.</summary>
        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true,
            LogBehaviour logBehaviour = LogBehaviour.Default) { }

        /// <summary>
        /// This stub ignores the capacities; DOTween uses them to size its tween pools.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        public static Sequence Sequence() => new Sequence();

        /// <summary>Tweens a float from a given start value; the tween has no target.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
            => new Tweener(null, duration, null,
                p => setter(p == 1 ? endValue : startValue + (endValue - startValue) * p));

        /// <summary>Kills the tweens whose target is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
            => TweenManager.KillTarget(targetOrId, complete);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        { t.ease = ease; t.curve = null; return t; }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        { t.curve = curve; return t; }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        { t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        { t.delay = delay; return t; }

        /// <summary>true: advances by Time.unscaledDeltaTime (ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        { t.independent = isIndependentUpdate; return t; }

        /// <summary>The object that DOTween.Kill and DOKill find the tween by.</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween
        { t.target = target; return t; }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        { t.onStart = action; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        { t.onComplete = action; return t; }

        public static T Play<T>(this T t) where T : Tween
        { if (!t.killed) t.playing = true; return t; }
    }
}
