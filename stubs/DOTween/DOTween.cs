// Stand-in for DOTween's core (tweens, sequences, settings): served by no registry.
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

    // Tweens advance on EngineHost's frames from the frame after the one they were made in.
    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.FrameUpdated += Update;
            EngineHost.SceneCleared += s_Tweens.Clear;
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

        internal static void Fire(TweenCallback callback)
        {
            try
            {
                if (callback != null) callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Update(float dt)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                // Skips the tweens killed meanwhile and those made this frame.
                if (!s_Tweens.Contains(t) || t.m_CreatedFrame == Time.frameCount) continue;
                try
                {
                    if (t.TargetDestroyed()) s_Tweens.Remove(t);
                    else if (t.Advance(dt) >= 0 && s_Tweens.Remove(t)) Fire(t.m_OnComplete);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    s_Tweens.Remove(t);
                }
            }
        }
    }

    public abstract class Tween
    {
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease;
        internal TweenCallback m_OnComplete;
        internal readonly int m_CreatedFrame = Time.frameCount;

        internal Tween()
        {
            DOTween.s_Tweens.Add(this);
        }

        // Advances by dt; returns the time left over once it has ended, or -1 while it runs.
        internal abstract float Advance(float dt);

        // Jumps to the end values (inner tweens call their OnComplete).
        internal abstract void Complete();

        internal abstract bool HasTarget(object target);

        internal abstract bool TargetDestroyed();

        // Completes the tween and, unless it loops forever, calls its OnComplete.
        internal void Finish()
        {
            Complete();
            if (m_Loops >= 0) DOTween.Fire(m_OnComplete);
        }
    }

    public class Tweener : Tween
    {
        private const double Epsilon = 1e-5;
        private readonly object m_Target;
        private readonly float m_Duration;
        // Reads the start value and returns the setter of a progress p (k + p in loop k if Incremental).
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
            return m_Target is UnityEngine.Object o && o == null;
        }

        private void Render()
        {
            if (m_Apply == null) m_Apply = m_Setup();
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

        public Sequence Append(Tween t)
        {
            DOTween.s_Tweens.Remove(t);
            m_Tweens.Add(t);
            return this;
        }

        /// <summary>
        /// The sequence's own ease and loops are never read here, unlike in DOTween, where SetEase
        /// and SetLoops apply to a whole Sequence.
        /// </summary>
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
            while (m_Index < m_Tweens.Count) m_Tweens[m_Index++].Finish();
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
