// Small working replacement for DOTween's shortcuts (DG.Tweening.ShortcutExtensions): the
// Transform, Rigidbody, Material, CanvasGroup and Light tweens that the scripts call.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly Func<float, float, float, float> LerpF = (a, b, t) => a + (b - a) * t;
        static readonly Func<Vector3, Vector3, float, Vector3> LerpV = Vector3.LerpUnclamped;
        static readonly Func<Color, Color, float, Color> LerpC = (a, b, t) => a + (b - a) * t;
        static readonly Func<Quaternion, Quaternion, float, Quaternion> LerpQ = Quaternion.SlerpUnclamped;

        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;

        static Tweener Vector(Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false) =>
            new ValueTweener<Vector3>(get, v => set(Snap(v, snapping)), end, duration, LerpV, (a, b) => a + b) { distance = Vector3.Distance };

        static Tweener Float(Func<float> get, Action<float> set, float end, float duration, bool snapping = false) =>
            new ValueTweener<float>(get, v => set(snapping ? Mathf.Round(v) : v), end, duration, LerpF, (a, b) => a + b) { distance = (a, b) => Math.Abs(b - a) };

        static Tweener Axis(Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration, bool snapping) =>
            Float(() => get()[axis], v => { var p = get(); p[axis] = v; set(p); }, end, duration, snapping);

        static Tweener Rotation(Func<Quaternion> get, Action<Quaternion> set, Vector3 euler, float duration, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
                return new ValueTweener<Vector3>(() => get().eulerAngles, v => set(Quaternion.Euler(v)), euler, duration, LerpV, (a, b) => a + b);
            if (mode == RotateMode.Fast)
                return Quat(get, set, Quaternion.Euler(euler), duration);
            // Axis-add modes turn by the given angles from where the target was when it started.
            var from = Quaternion.identity;
            return new ValueTweener<Vector3>(() => { from = get(); return Vector3.zero; },
                v => set(mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(v) * from : from * Quaternion.Euler(v)), euler, duration, LerpV, (a, b) => a + b);
        }

        static Tweener Quat(Func<Quaternion> get, Action<Quaternion> set, Quaternion end, float duration) =>
            new ValueTweener<Quaternion>(get, set, end, duration, LerpQ, (a, b) => a * b);

        /// <summary>Turns toward a point; with an axis constraint, only around that axis.</summary>
        static Tweener LookAt(Func<Vector3> position, Func<Quaternion> get, Action<Quaternion> set, Vector3 towards, float duration, AxisConstraint axis, Vector3? up)
        {
            var tween = new ValueTweener<Quaternion>(get, set, Quaternion.identity, duration, LerpQ, (a, b) => b);
            tween.endFromStart = start =>
            {
                var look = Quaternion.LookRotation(towards - position(), up ?? Vector3.up);
                if (axis == AxisConstraint.None) return look;
                Vector3 e = look.eulerAngles, s = start.eulerAngles;
                return Quaternion.Euler(axis == AxisConstraint.X ? e.x : s.x, axis == AxisConstraint.Y ? e.y : s.y, axis == AxisConstraint.Z ? e.z : s.z);
            };
            return tween;
        }

        /// <summary>Swings by punch and back, vibrato times, the back swings scaled by elasticity, and
        /// ends where it started.</summary>
        static Tweener Punch(Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping = false)
        {
            return new ValueTweener<Vector3>(get, v => set(Snap(v, snapping)), Vector3.zero, duration, (start, end, t) =>
            {
                float wave = Mathf.Sin(Mathf.Clamp01(t) * Math.Max(vibrato, 1) * Mathf.PI) * (1 - Mathf.Clamp01(t));
                return start + punch * (wave < 0 ? wave * elasticity : wave);
            }, (a, b) => a);
        }

        /// <summary>Jumps between random offsets of the given strength, each turned from the last by up to
        /// randomness degrees, fading out if asked, and ends where it started.</summary>
        static Tweener Shake(Func<Vector3> get, Action<Vector3> set, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            int count = Math.Max(1, (int)(vibrato * duration));
            var offsets = new Vector3[count + 1];
            var direction = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
            for (int i = 0; i < count; i++)
            {
                offsets[i] = direction * strength * (fadeOut ? 1 - i / (float)count : 1);
                direction = Quaternion.Euler(UnityEngine.Random.Range(-randomness, randomness), UnityEngine.Random.Range(-randomness, randomness), 0) * -direction;
            }
            return new ValueTweener<Vector3>(get, v => set(Snap(v, snapping)), Vector3.zero, duration, (start, end, t) =>
            {
                if (t >= 1) return start;
                float at = Mathf.Clamp01(t) * count;
                int i = (int)at;
                return start + Vector3.Lerp(offsets[i], offsets[i + 1], at - i);
            }, (a, b) => a);
        }

        static TweenerCore<Vector3, Path, PathOptions> PathTween(Func<Vector3> get, Action<Vector3> set, Func<Quaternion> getRotation, Action<Quaternion> setRotation,
            Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution) =>
            new PathTweener(get, set, getRotation, setRotation, path ?? new Vector3[0], duration, pathType, pathMode, resolution);

        // Transform ---------------------------------------------------------------------------
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Vector(() => t.position, v => t.position = v, endValue, duration, snapping);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Vector(() => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) => Axis(() => t.position, v => t.position = v, 0, endValue, duration, snapping);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Axis(() => t.position, v => t.position = v, 1, endValue, duration, snapping);
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false) => Axis(() => t.position, v => t.position = v, 2, endValue, duration, snapping);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) => Axis(() => t.localPosition, v => t.localPosition = v, 0, endValue, duration, snapping);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Axis(() => t.localPosition, v => t.localPosition = v, 1, endValue, duration, snapping);
        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false) => Axis(() => t.localPosition, v => t.localPosition = v, 2, endValue, duration, snapping);
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotation(() => t.rotation, v => t.rotation = v, endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotation(() => t.localRotation, v => t.localRotation = v, endValue, duration, mode);
        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration) => Quat(() => t.rotation, v => t.rotation = v, endValue, duration);
        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration) => Quat(() => t.localRotation, v => t.localRotation = v, endValue, duration);
        public static Tweener DOLookAt(this Transform t, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null) => LookAt(() => t.position, () => t.rotation, v => t.rotation = v, towards, duration, axisConstraint, up);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => Vector(() => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) => Axis(() => t.localScale, v => t.localScale = v, 0, endValue, duration, false);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) => Axis(() => t.localScale, v => t.localScale = v, 1, endValue, duration, false);
        public static Tweener DOScaleZ(this Transform t, float endValue, float duration) => Axis(() => t.localScale, v => t.localScale = v, 2, endValue, duration, false);
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) => Punch(() => t.localPosition, v => t.localPosition = v, punch, duration, vibrato, elasticity, snapping);
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) => Punch(() => t.localEulerAngles, v => t.localEulerAngles = v, punch, duration, vibrato, elasticity);
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) => Punch(() => t.localScale, v => t.localScale = v, punch, duration, vibrato, elasticity);
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) => Shake(() => t.localPosition, v => t.localPosition = v, duration, strength, vibrato, randomness, snapping, fadeOut);
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true) => Shake(() => t.localEulerAngles, v => t.localEulerAngles = v, duration, strength, vibrato, randomness, false, fadeOut);
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true) => Shake(() => t.localScale, v => t.localScale = v, duration, strength, vibrato, randomness, false, fadeOut);
        /// <summary>
        /// gizmoColor is ignored here and in the other path shortcuts. In DOTween it only colours
        /// the path gizmo drawn in the editor.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            PathTween(() => t.position, v => t.position = v, () => t.rotation, v => t.rotation = v, path, duration, pathType, pathMode, resolution);
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            PathTween(() => t.localPosition, v => t.localPosition = v, () => t.localRotation, v => t.localRotation = v, path, duration, pathType, pathMode, resolution);

        // Rigidbody ---------------------------------------------------------------------------
        public static Tweener DOMove(this Rigidbody r, Vector3 endValue, float duration, bool snapping = false) => Vector(() => r.position, r.MovePosition, endValue, duration, snapping);
        public static Tweener DOMoveX(this Rigidbody r, float endValue, float duration, bool snapping = false) => Axis(() => r.position, r.MovePosition, 0, endValue, duration, snapping);
        public static Tweener DOMoveY(this Rigidbody r, float endValue, float duration, bool snapping = false) => Axis(() => r.position, r.MovePosition, 1, endValue, duration, snapping);
        public static Tweener DOMoveZ(this Rigidbody r, float endValue, float duration, bool snapping = false) => Axis(() => r.position, r.MovePosition, 2, endValue, duration, snapping);
        public static Tweener DORotate(this Rigidbody r, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotation(() => r.rotation, r.MoveRotation, endValue, duration, mode);
        public static Tweener DOLookAt(this Rigidbody r, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null) => LookAt(() => r.position, () => r.rotation, r.MoveRotation, towards, duration, axisConstraint, up);
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Rigidbody r, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            PathTween(() => r.position, r.MovePosition, () => r.rotation, r.MoveRotation, path, duration, pathType, pathMode, resolution);
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Rigidbody r, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            PathTween(() => r.transform.localPosition, v => r.transform.localPosition = v, () => r.transform.localRotation, r.MoveRotation, path, duration, pathType, pathMode, resolution);

        // Material, CanvasGroup, Light ----------------------------------------------------------
        public static Tweener DOColor(this Material m, Color endValue, float duration) => m.DOColor(endValue, "_Color", duration);
        public static Tweener DOColor(this Material m, Color endValue, string property, float duration) =>
            new ValueTweener<Color>(() => m.GetColor(property), c => m.SetColor(property, c), endValue, duration, LerpC, (a, b) => a + b);
        public static Tweener DOFade(this Material m, float endValue, float duration) => m.DOFade(endValue, "_Color", duration);
        public static Tweener DOFade(this Material m, float endValue, string property, float duration) =>
            Float(() => m.GetColor(property).a, a => { var c = m.GetColor(property); c.a = a; m.SetColor(property, c); }, endValue, duration);
        public static Tweener DOFloat(this Material m, float endValue, string property, float duration) => Float(() => m.GetFloat(property), f => m.SetFloat(property, f), endValue, duration);
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) => Float(() => g.alpha, a => g.alpha = a, endValue, duration);
        public static Tweener DOColor(this Light l, Color endValue, float duration) =>
            new ValueTweener<Color>(() => l.color, c => l.color = c, endValue, duration, LerpC, (a, b) => a + b);
        public static Tweener DOIntensity(this Light l, float endValue, float duration) => Float(() => l.intensity, f => l.intensity = f, endValue, duration);
        public static Tweener DOShadowStrength(this Light l, float endValue, float duration) => Float(() => l.shadowStrength, f => l.shadowStrength = f, endValue, duration);
    }
}
