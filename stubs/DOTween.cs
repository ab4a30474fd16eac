// Stand-in for the DOTween tweening library (DG.Tweening): the tweens and DOTweenAnimation members
// the game calls. Tweens run for real over game time, driven by a hidden GameObject's Update.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum LoopType { Restart, Yoyo, Incremental }
    public delegate void TweenCallback();

    public class Tween
    {
        internal float mDuration, mElapsed;
        internal Action<float> mApply;
        internal TweenCallback mOnComplete;
        internal object mTarget;
        internal Ease mEase = Ease.OutQuad;
        internal int mLoops = 1, mLoopsDone;
        public bool active { get; internal set; }

        // Moves the tween forward by dt; applies the eased fraction and completes at the end.
        internal void Step(float dt)
        {
            mElapsed += dt;
            float t = mDuration <= 0 ? 1f : Mathf.Clamp01(mElapsed / mDuration);
            mApply(Eval(t));
            if (t < 1f) return;
            if (mLoops < 0 || ++mLoopsDone < mLoops) { mElapsed = 0; return; }
            active = false;
            mOnComplete?.Invoke();
        }

        float Eval(float t)
        {
            switch (mEase)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

    }

    /// <summary>As in the library, these are extensions: on a null tween they do nothing.</summary>
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            t.active = false;
            if (complete) { t.mApply(1f); t.mOnComplete?.Invoke(); }
        }

        public static void Complete(this Tween t) => t.Kill(true);
    }

    public class Tweener : Tween { }

    public class DOTweenDriver : MonoBehaviour
    {
        static DOTweenDriver sDriver;
        static readonly List<Tween> sTweens = new List<Tween>();

        internal static Tweener Start(float duration, Action<float> apply, object target = null)
        {
            if (sDriver == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sDriver = go.AddComponent<DOTweenDriver>();
                sTweens.Clear();
            }
            var tw = new Tweener { mDuration = duration, mApply = apply, mTarget = target, active = true };
            sTweens.Add(tw);
            return tw;
        }

        void Update()
        {
            foreach (Tween tw in sTweens.ToArray()) if (tw.active) tw.Step(Time.deltaTime);
            sTweens.RemoveAll(tw => !tw.active);
        }

        internal static int Kill(object target, bool complete)
        {
            List<Tween> found = sTweens.FindAll(tw => tw.active && tw.mTarget == target);
            foreach (Tween tw in found) tw.Kill(complete);
            return found.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.mOnComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.mEase = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.mLoops = loops; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Kills the running tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTweenDriver.Kill(target, complete);

        static Tweener To(object target, float d, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 from = get();
            return DOTweenDriver.Start(d, f => set(Vector3.Lerp(from, end, f)), target);
        }
        static Tweener To(object target, float d, Func<Color> get, Action<Color> set, Color end)
        {
            Color from = get();
            return DOTweenDriver.Start(d, f => set(Color.Lerp(from, end, f)), target);
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float d) => To(t, d, () => t.localScale, v => t.localScale = v, end);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);
        /// <summary>
        /// Both axis-scale tweens and DOLocalMoveX tween all three components toward values read at
        /// the call, so changes to the other axes during the tween are overwritten. The library
        /// tweens only the named axis.
        /// </summary>
        public static Tweener DOScaleX(this Transform t, float end, float d) => t.DOScale(new Vector3(end, t.localScale.y, t.localScale.z), d);
        public static Tweener DOScaleY(this Transform t, float end, float d) => t.DOScale(new Vector3(t.localScale.x, end, t.localScale.z), d);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d) => To(t, d, () => t.localPosition, v => t.localPosition = v, new Vector3(end, t.localPosition.y, t.localPosition.z));
        /// <summary>
        /// Euler angles are lerped per component, so going from 350 to 10 degrees sweeps back
        /// through 340 degrees. The library's Fast mode takes the shortest route. Only LocalAxisAdd
        /// is treated apart.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = t.localEulerAngles;
            Vector3 to = mode == RotateMode.LocalAxisAdd ? from + end : end;
            return To(t, d, () => from, v => t.localEulerAngles = v, to);
        }
        /// <summary>
        /// Tweens local rotation here; the library's DORotate sets world rotation.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) => t.DOLocalRotate(end, d, mode);
        /// <summary>
        /// snapping is ignored; the library rounds to whole numbers when it is set.
        /// </summary>
        public static Tweener DOAnchorPos3D(this RectTransform t, Vector3 end, float d, bool snapping = false) => To(t, d, () => t.anchoredPosition3D, v => t.anchoredPosition3D = v, end);
        /// <summary>
        /// Moves in local space along straight segments, giving each waypoint an equal share of
        /// time. The library's DOPath uses world positions, honours CatmullRom and keeps constant
        /// speed. With two waypoints, f = 0.25 gives x = 0.5, halfway from the start to the first
        /// point.
        /// </summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float d, PathType type = PathType.Linear, PathMode mode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3 start = t.localPosition;
            return DOTweenDriver.Start(d, f =>
            {
                if (path.Length == 0) return;
                float x = f * path.Length;
                int i = Mathf.Min((int)x, path.Length - 1);
                Vector3 a = i == 0 ? start : path[i - 1];
                t.localPosition = Vector3.Lerp(a, path[i], x - i);
            }, t);
        }
        // Shakes around the start point and returns to it when done.
        public static Tweener DOShakeAnchorPos(this RectTransform t, float d, float strength = 100, int vibrato = 10)
        {
            Vector3 start = t.anchoredPosition3D;
            return DOTweenDriver.Start(d, f => t.anchoredPosition3D = f >= 1 ? start : start + (Vector3)(UnityEngine.Random.insideUnitCircle * strength * (1 - f)), t);
        }
        public static Tweener DOShakePosition(this Camera c, float d, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            Transform t = c.transform;
            Vector3 start = t.localPosition;
            return DOTweenDriver.Start(d, f => t.localPosition = f >= 1 ? start : start + Vector3.Scale(strength, (Vector3)UnityEngine.Random.insideUnitCircle) * (1 - f), c);
        }
        public static Tweener DOColor(this SpriteRenderer r, Color end, float d) => To(r, d, () => r.color, c => r.color = c, end);
        public static Tweener DOColor(this Graphic g, Color end, float d) => To(g, d, () => g.color, c => g.color = c, end);
        public static Tweener DOFade(this Graphic g, float end, float d) => To(g, d, () => g.color, c => g.color = c, new Color(g.color.r, g.color.g, g.color.b, end));
        public static Tweener DOFade(this SpriteRenderer r, float end, float d) => To(r, d, () => r.color, c => r.color = c, new Color(r.color.r, r.color.g, r.color.b, end));
        public static Tweener DOFade(this CanvasGroup g, float end, float d)
        {
            float from = g.alpha;
            return DOTweenDriver.Start(d, f => g.alpha = Mathf.Lerp(from, end, f), g);
        }
    }

    // Scene-set tween component; the scene's settings are not shipped, so it tweens nothing and
    // only records which way it last played.
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isForward { get; private set; }
        public void DOPlayForward() => isForward = true;
        public void DOPlayBackwards() => isForward = false;
        public void DORestart(bool fromHere = false) => isForward = true;
    }
}
