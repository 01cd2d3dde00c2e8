// Stand-in for DOTween's shortcut extensions (Transform, RectTransform, Graphic, DOKill): served by no registry.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum PathType
    {
        CatmullRom = 1
    }

    // The path never turns the target.
    public enum PathMode
    {
        Ignore
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        // Tweens the local Euler angles toward endEulers the shortest way: each angle turns at most half a circle.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endEulers, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localEulerAngles;
                Vector3 change = new Vector3(Mathf.Repeat(endEulers.x - start.x + 180f, 360f) - 180f,
                    Mathf.Repeat(endEulers.y - start.y + 180f, 360f) - 180f, Mathf.Repeat(endEulers.z - start.z + 180f, 360f) - 180f);
                return p => target.localEulerAngles = start + change * p;
            });
        }

        // A Catmull-Rom curve from the local position through the points, evenly paced along the chords.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            // pathType and pathMode are ignored and the path is always Catmull-Rom, unlike in
            // DOTween, which honours both arguments.
            return new Tweener(target, duration, () =>
            {
                List<Vector3> points = new List<Vector3>(path);
                points.Insert(0, target.localPosition);
                float[] ends = new float[points.Count];
                for (int i = 1; i < points.Count; i++) ends[i] = ends[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                int last = points.Count - 1;
                return p =>
                {
                    if (last == 0) return;
                    float distance = Mathf.Clamp01(p) * ends[last];
                    int i = 0;
                    while (i < last - 1 && ends[i + 1] < distance) i++;
                    float length = ends[i + 1] - ends[i];
                    float u = length > 0 ? Mathf.Clamp01((distance - ends[i]) / length) : 1f;
                    Vector3 p0 = points[Math.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[Math.Min(i + 2, last)];
                    target.localPosition = 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
                        + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
                };
            });
        }

        // x and z go straight to the end; y too, plus numJumps arcs of height jumpPower.
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // Returns a single Tweener here, while DOTween's DOLocalJump returns a Sequence.
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p =>
                {
                    float f = p * numJumps - Mathf.Floor(p * numJumps);
                    target.localPosition = Vector3.LerpUnclamped(start, endValue, p) + Vector3.up * (4f * jumpPower * f * (1f - f));
                };
            });
        }

        // Ten random offsets a second within strength, fading out, back to the start at the end.
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion start = target.localRotation;
                int count = Math.Max(2, Mathf.RoundToInt(duration * 10));
                Vector3[] offsets = new Vector3[count + 1];
                for (int i = 1; i < count; i++)
                {
                    offsets[i] = new Vector3(UnityEngine.Random.Range(-strength.x, strength.x), UnityEngine.Random.Range(-strength.y, strength.y),
                        UnityEngine.Random.Range(-strength.z, strength.z)) * (1f - (float)i / count);
                }
                return p =>
                {
                    float x = Mathf.Clamp01(p) * count;
                    int i = Math.Min((int)x, count - 1);
                    target.localRotation = start * Quaternion.Euler(Vector3.LerpUnclamped(offsets[i], offsets[i + 1], x - i));
                };
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color s = target.color;
                return p => target.color = new Color(s.r + (endValue.r - s.r) * p, s.g + (endValue.g - s.g) * p,
                    s.b + (endValue.b - s.b) * p, s.a + (endValue.a - s.a) * p);
            });
        }

        // Kills the tweens of this object and the sequences holding one; complete ends them first.
        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tween> found = DOTween.s_Tweens.FindAll(t => t.HasTarget(target));
            DOTween.s_Tweens.RemoveAll(found.Contains);
            foreach (Tween t in found)
            {
                if (complete && t.m_Loops >= 0 && !t.TargetDestroyed()) t.Finish();
            }
            return found.Count;
        }

        private static Tweener To(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = getter();
                return p => setter(Vector3.LerpUnclamped(start, endValue, p));
            });
        }
    }
}
