// Stand-in for DOTween's core (the DOTween class, Tween, Tweener, Sequence and the settings chained on a tween):
// DOTween is served by no registry. Tweens advance on EngineHost's frames; a tween starts on the first frame
// after the one it was made in and reads its start value then.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.FrameUpdated += Update;
            EngineHost.SceneCleared += () =>
            {
                foreach (Tween t in s_Tweens) t.m_Killed = true;
                s_Tweens.Clear();
            };
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float start = getter();
                return p => setter(start + (endValue - start) * p);
            });
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Kills the tweens of a target (and the sequences holding one); completes them first when asked.
        internal static int Kill(object target, bool complete)
        {
            List<Tween> found = s_Tweens.FindAll(t => t.HasTarget(target));
            foreach (Tween t in found) Remove(t);
            if (!complete) return found.Count;
            foreach (Tween t in found)
            {
                if (t.TargetDestroyed()) continue;
                t.Complete();
                if (t.m_Loops >= 0) Fire(t.m_OnComplete);
            }
            return found.Count;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Remove(Tween t)
        {
            s_Tweens.Remove(t);
            t.m_Killed = true;
        }

        private static void Update(float dt)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.m_Killed || t.m_CreatedFrame == Time.frameCount) continue;
                if (t.TargetDestroyed())
                {
                    Remove(t);
                    continue;
                }
                float left;
                try
                {
                    left = t.Advance(dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Remove(t);
                    continue;
                }
                if (left < 0 || t.m_Killed) continue;
                Remove(t);
                Fire(t.m_OnComplete);
            }
        }
    }

    public abstract class Tween
    {
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnComplete;
        internal readonly int m_CreatedFrame = Time.frameCount;
        internal bool m_Killed;

        internal Tween()
        {
            DOTween.s_Tweens.Add(this);
        }

        // Moves the tween on by dt; returns the time left over once it has ended, or -1 while it runs.
        internal abstract float Advance(float dt);

        // Jumps to the end values (the OnComplete of inner tweens fire; the tween's own is the caller's).
        internal abstract void Complete();

        internal abstract bool HasTarget(object target);

        internal abstract bool TargetDestroyed();
    }

    public class Tweener : Tween
    {
        private const double Epsilon = 1e-5;
        private readonly object m_Target;
        private readonly float m_Duration;
        // Reads the start value and returns the setter for a progress p (0 = start, 1 = end, k + p in loop k
        // of an Incremental loop).
        private readonly Func<Action<float>> m_Setup;
        private Action<float> m_Apply;
        private double m_Elapsed;
        private int m_Loop;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            m_Target = target;
            m_Duration = duration;
            m_Setup = setup;
        }

        internal override float Advance(float dt)
        {
            if (m_Apply == null) m_Apply = m_Setup();
            m_Elapsed += dt;
            while (m_Elapsed >= m_Duration - Epsilon)
            {
                if (m_Loops >= 0 && m_Loop >= m_Loops - 1)
                {
                    double left = Math.Max(0, m_Elapsed - m_Duration);
                    m_Elapsed = m_Duration;
                    Render();
                    return (float)left;
                }
                m_Elapsed = Math.Max(0, m_Elapsed - m_Duration);
                m_Loop++;
                if (m_Duration <= Epsilon) break;
            }
            Render();
            return -1;
        }

        // An endless tween ends its current loop.
        internal override void Complete()
        {
            if (m_Apply == null) m_Apply = m_Setup();
            if (m_Loops > 0) m_Loop = m_Loops - 1;
            m_Elapsed = m_Duration;
            Render();
        }

        internal override bool HasTarget(object target)
        {
            return ReferenceEquals(m_Target, target);
        }

        internal override bool TargetDestroyed()
        {
            UnityEngine.Object o = m_Target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        private void Render()
        {
            float f = m_Duration > 0 ? Mathf.Clamp01((float)(m_Elapsed / m_Duration)) : 1f;
            if (m_LoopType == LoopType.Yoyo && m_Loop % 2 == 1) f = 1f - f;
            float p = EaseCurve.Evaluate(m_Ease, f);
            if (m_LoopType == LoopType.Incremental) p += m_Loop;
            m_Apply(p);
        }
    }

    // Plays its tweens one after the other, once.
    public class Sequence : Tween
    {
        private readonly List<Tween> m_Tweens = new List<Tween>();
        private int m_Index;

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            DOTween.s_Tweens.Remove(t);
            m_Tweens.Add(t);
            return this;
        }

        internal override float Advance(float dt)
        {
            while (m_Index < m_Tweens.Count)
            {
                Tween t = m_Tweens[m_Index];
                float left = t.Advance(dt);
                if (left < 0) return -1;
                m_Index++;
                DOTween.Fire(t.m_OnComplete);
                dt = left;
            }
            return dt;
        }

        internal override void Complete()
        {
            while (m_Index < m_Tweens.Count)
            {
                Tween t = m_Tweens[m_Index++];
                t.Complete();
                if (t.m_Loops >= 0) DOTween.Fire(t.m_OnComplete);
            }
        }

        internal override bool HasTarget(object target)
        {
            return m_Tweens.Exists(t => t.HasTarget(target));
        }

        internal override bool TargetDestroyed()
        {
            return m_Tweens.Exists(t => t.TargetDestroyed());
        }
    }

    public static class TweenSettingsExtensions
    {
        // -1 loops forever (OnComplete never fires).
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops;
            t.m_LoopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }
    }
}
