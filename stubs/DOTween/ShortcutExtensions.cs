// Stand-in for DOTween's shortcut extensions (Transform, RectTransform and UI Graphic tweens, DOKill): DOTween
// is served by no registry. Each reads its start value when the tween first runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum PathType
    {
        Linear,
        CatmullRom
    }

    // Only Ignore (position only) is used: the path never turns the target.
    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }

    public static class ShortcutExtensions
    {
        private const float ShakesPerSecond = 10f;

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = Vector3.LerpUnclamped(start, endValue, p);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                return p => target.position = Vector3.LerpUnclamped(start, endValue, p);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p => target.localPosition = Vector3.LerpUnclamped(start, endValue, p);
            });
        }

        // Tweens the local Euler angles from the current ones toward endEulers (-360 turns a whole circle).
        public static Tweener DOLocalRotate(this Transform target, Vector3 endEulers, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localEulerAngles;
                return p => target.localEulerAngles = Vector3.LerpUnclamped(start, endEulers, p);
            });
        }

        // From the current local position through the points, at an even pace along the chords.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration,
            PathType pathType, PathMode pathMode)
        {
            return new Tweener(target, duration, () =>
            {
                List<Vector3> points = new List<Vector3>(path);
                points.Insert(0, target.localPosition);
                float[] ends = new float[points.Count];
                for (int i = 1; i < points.Count; i++) ends[i] = ends[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                return p => target.localPosition = PathPoint(points, ends, pathType, Mathf.Clamp01(p));
            });
        }

        // x and z go straight to the end; y too, plus numJumps arcs of height jumpPower.
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p =>
                {
                    Vector3 v = Vector3.LerpUnclamped(start, endValue, p);
                    float f = p * numJumps;
                    f -= Mathf.Floor(f);
                    v.y += 4f * jumpPower * f * (1f - f);
                    target.localPosition = v;
                };
            });
        }

        // Random local rotation offsets within strength, fading out, back to the starting rotation at the end.
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion start = target.localRotation;
                int count = Math.Max(2, Mathf.RoundToInt(duration * ShakesPerSecond));
                Vector3[] offsets = new Vector3[count + 1];
                for (int i = 1; i < count; i++)
                {
                    float fade = 1f - (float)i / count;
                    offsets[i] = new Vector3(UnityEngine.Random.Range(-strength.x, strength.x), UnityEngine.Random.Range(-strength.y, strength.y),
                        UnityEngine.Random.Range(-strength.z, strength.z)) * fade;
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
            return new Tweener(target, duration, () =>
            {
                Vector2 start = target.anchoredPosition;
                return p => target.anchoredPosition = start + (endValue - start) * p;
            });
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

        // Kills the tweens of this object (and the sequences holding one); with complete they first jump to
        // their end values and call OnComplete.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        private static Vector3 PathPoint(List<Vector3> points, float[] ends, PathType pathType, float p)
        {
            int last = points.Count - 1;
            float distance = p * ends[last];
            int i = 0;
            while (i < last - 1 && ends[i + 1] < distance) i++;
            if (last == 0) return points[0];
            float length = ends[i + 1] - ends[i];
            float u = length > 0 ? Mathf.Clamp01((distance - ends[i]) / length) : 1f;
            if (pathType == PathType.Linear) return Vector3.LerpUnclamped(points[i], points[i + 1], u);
            Vector3 p0 = points[Math.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[Math.Min(i + 2, last)];
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
                + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
        }
    }
}
