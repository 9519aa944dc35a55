// Stand-in for DOTween (DG.Tweening): the DO* shortcuts the scripts call; each starts from its target's value.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return Tween.Run(target, duration, () => from = target.localScale,
                t => target.localScale = Vector3.LerpUnclamped(from, endValue, t));
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOScaleY(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return Tween.Run(target, duration, () => from = target.localScale.y, t =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(s.x, Mathf.LerpUnclamped(from, endValue, t), s.z);
            });
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = default, to = Quaternion.Euler(endValue);
            return Tween.Run(target, duration, () => from = target.rotation,
                t => target.rotation = Quaternion.SlerpUnclamped(from, to, t));
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return Tween.Run(target, duration, () => from = target.position,
                t => target.position = Vector3.LerpUnclamped(from, endValue, t));
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return Tween.Run(target, duration, () => from = target.localPosition.x, t =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(Mathf.LerpUnclamped(from, endValue, t), p.y, p.z);
            });
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default;
            return Tween.Run(target, duration, () => from = target.anchoredPosition, t =>
            {
                Vector2 p = from + (endValue - from) * t;
                target.anchoredPosition = snapping ? new Vector2(Mathf.Round(p.x), Mathf.Round(p.y)) : p;
            });
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0;
            return Tween.Run(target, duration, () => from = target.color.a, t =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, Mathf.LerpUnclamped(from, endValue, t));
            });
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default;
            return Tween.Run(target, duration, () => from = target.color,
                t => target.color = Color.Lerp(from, endValue, t));
        }

        // vibrato random turns a second about the camera's own axes, weaker each time, then back to
        // the start rotation. randomness is taken for the callers: every direction is random anyway.
        public static Tween DOShakeRotation(this Camera target, float duration, float strength = 90, int vibrato = 10, float randomness = 90)
        {
            int n = System.Math.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[n + 1];
            Quaternion from = default;
            return Tween.Run(target, duration, () =>
            {
                from = target.transform.rotation;
                for (int i = 1; i < n; i++)
                {
                    Vector3 d = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                    points[i] = d * (strength * (n - i) / n);
                }
            }, t =>
            {
                float f = Mathf.Clamp01(t) * n;
                int i = System.Math.Min((int)f, n - 1);
                target.transform.rotation = f >= n ? from : from * Quaternion.Euler(Vector3.Lerp(points[i], points[i + 1], f - i));
            });
        }
    }
}
