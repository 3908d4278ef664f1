// Stand-in for the DOTween plug-in (DG.Tweening), which no package registry serves: only the shortcuts src calls.
// A tween moves its value to the end over its duration on the player loop, then calls OnComplete.
using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Action start;
        internal TweenCallback onComplete;
        internal bool started;
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>Advances the tweens each frame, as DOTween's own hidden object does.</summary>
    public class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tween> Active = new List<Tween>();
        static TweenRunner runner;

        internal static Tweener Add(Object target, float duration, Action start, Action<float> apply)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            var t = new Tweener { target = target, duration = duration, start = start, apply = apply };
            Active.Add(t);
            return t;
        }

        void Update()
        {
            foreach (Tween t in Active.ToArray())
            {
                if (t.target == null) { Active.Remove(t); continue; }
                if (!t.started) { t.started = true; if (t.start != null) t.start(); }
                t.elapsed += Time.deltaTime;
                if (t.elapsed >= t.duration)
                {
                    Active.Remove(t);
                    t.apply(1f);
                    if (t.onComplete != null) t.onComplete();
                }
                else t.apply(t.elapsed / t.duration);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snapping)
        {
            Vector3 from = Vector3.zero;
            return TweenRunner.Add(target, duration, () => from = get(), k =>
            {
                // Progress is applied linearly here, whereas DOTween eases tweens with
                // Ease.OutQuad by default, so the in-between positions differ even though the end
                // value is the same.
                Vector3 v = Vector3.LerpUnclamped(from, end, k);
                set(snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v);
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, snapping);
        }
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => new Vector3(target.anchoredPosition.x, 0), v => target.anchoredPosition = new Vector2(v.x, target.anchoredPosition.y), new Vector3(endValue, 0), snapping);
        }
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => new Vector3(0, target.anchoredPosition.y), v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v.y), new Vector3(0, endValue), snapping);
        }
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, endValue, snapping);
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => new Vector3(target.localPosition.x, 0), v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0), snapping);
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => new Vector3(0, target.localPosition.y), v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), new Vector3(0, endValue), snapping);
        }
    }
}
