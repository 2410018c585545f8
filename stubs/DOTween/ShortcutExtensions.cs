// Stand-in for the DOTween library (not available here), written from the game's calls: the DO shortcuts on
// transforms, UI, renderers, materials and audio, and DOKill/DOComplete by target. Single-axis shortcuts only
// write their own axis, so tweens on other axes of the same value combine.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Every shortcut is built by On, which wraps a getter and setter on one property of the target
    /// in a TweenerCore. It pairs them with that value type's end, interpolation and distance rules
    /// and records the target, so DOKill and DOComplete can find the tween by that object. The fade
    /// and single-axis shortcuts read one component and rebuild the whole color or vector around
    /// the new value. DOShakePosition passes a zero end and supplies its own interpolation over
    /// offsets drawn in advance.
    /// </summary>
    public static class ShortcutExtensions
    {
        // Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return On(target, () => target.position, v => target.position = snapping ? Snap(v) : v, endValue, duration, Values.Vector3s);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return On(target, () => target.position.x, v => target.position = new Vector3(v, target.position.y, target.position.z), endValue, duration, Values.Floats);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return On(target, () => target.position.y, v => target.position = new Vector3(target.position.x, v, target.position.z), endValue, duration, Values.Floats);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Values.Vector3s);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return On(target, () => target.localPosition.y, v => target.localPosition = new Vector3(target.localPosition.x, v, target.localPosition.z), endValue, duration, Values.Floats);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return On(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, Euler(mode));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return On(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration, Euler(mode));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, () => target.localScale, v => target.localScale = v, endValue, duration, Values.Vector3s);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return On(target, () => target.localScale.x, v => target.localScale = new Vector3(v, target.localScale.y, target.localScale.z), endValue, duration, Values.Floats);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return On(target, () => target.localScale.y, v => target.localScale = new Vector3(target.localScale.x, v, target.localScale.z), endValue, duration, Values.Floats);
        }

        // Shakes the local position in the XY plane through vibrato points a second, each at about the opposite
        // side of the last (give or take randomness degrees), shrinking to nothing if fadeOut; it ends where it
        // started. The points are drawn when the shake is made; the ease is Linear unless set.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int count = Mathf.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[count + 1];
            float angle = Random.Range(0f, 360f);
            for (int i = 1; i < count; i++)
            {
                float length = fadeOut ? strength * (count - i) / count : strength;
                points[i] = Quaternion.Euler(0f, 0f, angle) * new Vector3(length, 0f, 0f);
                angle += 180f + Random.Range(-randomness, randomness);
            }
            Values.Ops<Vector3> shake = new Values.Ops<Vector3>((s, e, relative) => s, (s, e, p) =>
            {
                float at = Mathf.Clamp(p - Mathf.FloorToInt(p), 0f, 1f) * count;
                int i = Mathf.Min(Mathf.FloorToInt(at), count - 1);
                return s + points[i] + (points[i + 1] - points[i]) * (at - i);
            }, (s, e) => 0f);
            return On(target, () => target.localPosition, v => target.localPosition = snapping ? Snap(v) : v, Vector3.zero, duration, shake).SetEase(Ease.Linear);
        }

        // RectTransform

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return On(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Values.Vector2s);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return On(target, () => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration, Values.Floats);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return On(target, () => target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration, Values.Floats);
        }

        // Colors and fades (a fade tweens the alpha alone)

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return On(target, () => target.color, v => target.color = v, endValue, duration, Values.Colors);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return On(target, () => target.color.a, v => target.color = Alpha(target.color, v), endValue, duration, Values.Floats);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return On(target, () => target.color.a, v => target.color = Alpha(target.color, v), endValue, duration, Values.Floats);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return On(target, () => target.color.a, v => target.color = Alpha(target.color, v), endValue, duration, Values.Floats);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return On(target, () => target.alpha, v => target.alpha = v, endValue, duration, Values.Floats);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return On(target, () => target.volume, v => target.volume = v, endValue, duration, Values.Floats);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return On(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration, Values.Floats);
        }

        public static Tweener DOTime(this TrailRenderer target, float endValue, float duration)
        {
            return On(target, () => target.time, v => target.time = v, endValue, duration, Values.Floats);
        }

        // By target

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.Kill(target, complete);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return TweenRunner.Kill(target, complete);
        }

        // Ends the target's tweens (firing OnComplete); tweens that loop forever are left running.
        public static int DOComplete(this Component target)
        {
            return TweenRunner.Complete(target);
        }

        private static Tweener On<T>(Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Values.Ops<T> ops)
        {
            TweenerCore<T, T, NoOptions> t = new TweenerCore<T, T, NoOptions>(getter, setter, endValue, duration, ops);
            t.target = target;
            t.targeted = true;
            return t;
        }

        private static Values.Ops<Vector3> Euler(RotateMode mode)
        {
            return mode == RotateMode.FastBeyond360 ? Values.EulerBeyond360 : Values.EulerFast;
        }

        private static Color Alpha(Color c, float a)
        {
            return new Color(c.r, c.g, c.b, a);
        }

        private static Vector3 Snap(Vector3 v)
        {
            return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
        }
    }
}
