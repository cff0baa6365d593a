// Stand-in for DOTween (DG.Tweening): the DO... shortcuts on engine components. Each tween's
// target is the receiver; its start value is read when it starts (after its delay).
// Punch, shake and jump are own plain motions that end exactly where DOTween's end.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float Snap(float v, bool snap) => snap ? MathF.Round(v) : v;

        static Tweener F(object target, float dur, Func<float> get, Action<float> set, float end, bool snap = false)
        {
            float s = 0;
            return new Tweener(target, dur, () => s = get(),
                p => set(Snap(p == 1 ? end : s + (end - s) * p, snap)));
        }

        static Tweener V3(object target, float dur, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snap = false)
        {
            Vector3 s = default;
            return new Tweener(target, dur, () => s = get(), p =>
            {
                Vector3 v = p == 1 ? end : s + (end - s) * p;
                set(snap ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v);
            });
        }

        static Tweener V2(object target, float dur, Func<Vector2> get, Action<Vector2> set, Vector2 end, bool snap = false)
        {
            Vector2 s = default;
            return new Tweener(target, dur, () => s = get(), p =>
            {
                Vector2 v = p == 1 ? end : s + (end - s) * p;
                set(snap ? new Vector2(MathF.Round(v.x), MathF.Round(v.y)) : v);
            });
        }

        static float R(float s) => s == 0 ? 0 : UnityEngine.Random.Range(-s, s);

        /// <summary>Random offsets within strength, a new one per vibrato step, shrinking to zero
        /// with fadeOut; zero (the start value) at both ends.</summary>
        static Tweener Shake(object target, float dur, Vector3 strength, int vibrato, bool fadeOut,
            Action capture, Action<Vector3> setOffset)
        {
            int n = Math.Max(2, (int)(vibrato * dur)), seg = -1;
            Vector3 off = Vector3.zero;
            return new Tweener(target, dur, capture, p =>
            {
                if (p <= 0 || p >= 1) { seg = -1; setOffset(Vector3.zero); return; }
                int k = (int)(p * n);
                if (k != seg)
                {
                    seg = k;
                    off = new Vector3(R(strength.x), R(strength.y), R(strength.z)) * (fadeOut ? 1 - p : 1);
                }
                setOffset(off);
            });
        }

        // ---- Transform ----
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => V3(t, duration, () => t.position, v => t.position = v, endValue, snapping);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, duration, () => t.position.y, y => { var v = t.position; v.y = y; t.position = v; }, endValue, snapping);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => V3(t, duration, () => t.localPosition, v => t.localPosition = v, endValue, snapping);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, duration, () => t.localPosition.x, x => { var v = t.localPosition; v.x = x; t.localPosition = v; }, endValue, snapping);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, duration, () => t.localPosition.y, y => { var v = t.localPosition; v.y = y; t.localPosition = v; }, endValue, snapping);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => V3(t, duration, () => t.localScale, v => t.localScale = v, endValue);

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => F(t, duration, () => t.localScale.x, x => { var v = t.localScale; v.x = x; t.localScale = v; }, endValue);

        public static Tweener DOScaleZ(this Transform t, float endValue, float duration)
            => F(t, duration, () => t.localScale.z, z => { var v = t.localScale; v.z = z; t.localScale = v; }, endValue);

        /// <summary>Fast: shortest way to the euler target; FastBeyond360: euler angles
        /// interpolated; LocalAxisAdd / WorldAxisAdd: rotate by |v| degrees around v.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion s = Quaternion.identity, end = Quaternion.Euler(endValue);
            Vector3 se = Vector3.zero, axis = endValue.normalized;
            float angle = endValue.magnitude;
            return new Tweener(t, duration, () => { s = t.rotation; se = s.eulerAngles; }, p =>
            {
                switch (mode)
                {
                    case RotateMode.Fast:
                        t.rotation = p == 1 ? end : Quaternion.Slerp(s, end, p); break;
                    case RotateMode.FastBeyond360:
                        t.rotation = Quaternion.Euler(p == 1 ? endValue : se + (endValue - se) * p); break;
                    case RotateMode.LocalAxisAdd:
                        t.rotation = angle == 0 ? s : s * Quaternion.AngleAxis(angle * p, axis); break;
                    default:
                        t.rotation = angle == 0 ? s : Quaternion.AngleAxis(angle * p, axis) * s; break;
                }
            });
        }

        /// <summary>localScale swings around its start by punch, dying out, back on the start.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 s = default;
            return new Tweener(t, duration, () => s = t.localScale, p =>
            {
                if (p <= 0 || p >= 1) { t.localScale = s; return; }
                float w = MathF.Sin(p * MathF.PI * (Math.Max(vibrato, 0) + 1));
                if (w < 0) w *= Math.Clamp(elasticity, 0f, 1f);
                t.localScale = s + punch * (w * (1 - p));
            });
        }

        /// <summary>Straight to the end in x/z; y adds numJumps sine arcs of height jumpPower.</summary>
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // DOTween's DOJump returns a Sequence; this stub builds one Tweener that moves
            // straight and adds the arcs to y itself.
            Vector3 s = default;
            int n = Math.Max(1, numJumps);
            return new Tweener(t, duration, () => s = t.position, p =>
            {
                if (p == 1) { t.position = endValue; return; }
                Vector3 v = s + (endValue - s) * p;
                v.y += jumpPower * MathF.Abs(MathF.Sin(p * MathF.PI * n));
                t.position = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
            });
        }

        /// <summary>
        /// randomness is ignored in every shake here (also DOShakeRotation, DOShakeAnchorPos and
        /// the camera overload), while DOTween uses it to vary the direction of each shake step.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 s = default;
            return Shake(t, duration, strength, vibrato, fadeOut, () => s = t.localPosition, o => t.localPosition = s + o);
        }

        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            Quaternion s = Quaternion.identity;
            return Shake(t, duration, strength, vibrato, fadeOut, () => s = t.localRotation,
                o => t.localRotation = o == Vector3.zero ? s : s * Quaternion.Euler(o));
        }

        // ---- RectTransform ----
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
            => V2(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, snapping);

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
            => F(t, duration, () => t.anchoredPosition.x, x => { var v = t.anchoredPosition; v.x = x; t.anchoredPosition = v; }, endValue, snapping);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
            => F(t, duration, () => t.anchoredPosition.y, y => { var v = t.anchoredPosition; v.y = y; t.anchoredPosition = v; }, endValue, snapping);

        public static Tweener DOShakeAnchorPos(this RectTransform t, float duration, float strength = 100, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector2 s = default;
            return Shake(t, duration, new Vector3(strength, strength, 0), vibrato, fadeOut, () => s = t.anchoredPosition,
                o => t.anchoredPosition = s + new Vector2(o.x, o.y));
        }

        // ---- Camera, Rigidbody, UI ----
        public static Tweener DOShakePosition(this Camera cam, float duration, float strength = 3, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            Vector3 s = default;
            return Shake(cam, duration, new Vector3(strength, strength, strength), vibrato, fadeOut,
                () => s = cam.transform.localPosition, o => cam.transform.localPosition = s + o);
        }

        public static Tweener DOMove(this Rigidbody rb, Vector3 endValue, float duration, bool snapping = false)
            => V3(rb, duration, () => rb.position, v => rb.position = v, endValue, snapping);

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
            => F(g, duration, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue);

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
            => F(g, duration, () => g.alpha, a => g.alpha = a, endValue);

        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component c, bool complete = false) => TweenManager.KillTarget(c, complete);
    }
}
