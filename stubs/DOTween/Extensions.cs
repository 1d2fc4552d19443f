// Replacement of the DOTween plug-in for this build: the DO* shortcuts and the chained settings the scripts call.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(t, duration, () =>
            {
                Vector3 from = t.localScale;
                return k => t.localScale = Vector3.Lerp(from, endValue, k);
            }));
        }

        // snapping (rounding to whole units) is always false in the scripts and is not done.
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Play(new Tweener(t, duration, () =>
            {
                Vector3 from = t.localPosition;
                return k => t.localPosition = Vector3.Lerp(from, endValue, k);
            }));
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Play(new Tweener(t, duration, () =>
            {
                Vector3 from = t.position;
                return k => t.position = Vector3.Lerp(from, endValue, k);
            }));
        }

        public static PathTweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return DOTween.Play(new PathTweener(t, path, duration, pathType, resolution));
        }

        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            return DOTween.Play(new Tweener(image, duration, () =>
            {
                Color a = image.color;
                return k => image.color = new Color(a.r + (endValue.r - a.r) * k, a.g + (endValue.g - a.g) * k,
                                                    a.b + (endValue.b - a.b) * k, a.a + (endValue.a - a.a) * k);
            }));
        }

        /// <summary>
        /// This stub passes endValue on unclamped; DOTween clamps it to 0..1 first.
        /// </summary>
        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            return DOTween.Play(new Tweener(image, duration, () =>
            {
                float from = image.fillAmount;
                return k => image.fillAmount = from + (endValue - from) * k;
            }));
        }
    }

    public static class TweenSettingsExtensions
    {
        // -1 loops forever; 0 plays once, like 1.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // The start value is read when the delay is over.
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // After the last loop.
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // After every loop leg, the last one too.
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }
    }
}
