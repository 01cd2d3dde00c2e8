// Stand-in for Unity's MonoBehaviour, its messages and coroutines: Unity is served by no registry.
// Messages are found by name (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy); an
// exception thrown by one is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo> s_Messages = new Dictionary<string, MethodInfo>();
        internal bool m_Awoken;
        internal bool m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        internal void SendMessage(string message)
        {
            string key = GetType().FullName + "." + message;
            MethodInfo method;
            if (!s_Messages.TryGetValue(key, out method))
            {
                for (Type t = GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Messages[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal void ActiveChanged(bool wasActive)
        {
            if (m_Destroyed || !gameObject.InScene) return;
            if (!m_Awoken && gameObject.activeInHierarchy)
            {
                m_Awoken = true;
                EngineHost.s_Behaviours.Add(this);
                SendMessage("Awake");
            }
            bool now = isActiveAndEnabled;
            if (now && !wasActive)
            {
                SendMessage("OnEnable");
            }
            else if (!now && wasActive)
            {
                SendMessage("OnDisable");
                // Coroutines stop here even when only enabled is turned off, while Unity keeps
                // them running then and stops them only when the GameObject is deactivated or
                // destroyed.
                StopAllCoroutines();
            }
        }

        internal void Teardown()
        {
            if (m_Destroyed) return;
            if (isActiveAndEnabled && m_Awoken)
            {
                SendMessage("OnDisable");
            }
            StopAllCoroutines();
            if (m_Awoken) SendMessage("OnDestroy");
            EngineHost.s_Behaviours.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The stub does not check whether the object is active, so it runs the routine to its
            // first yield, while Unity logs an error and starts nothing for a coroutine on an
            // inactive GameObject.
            Coroutine coroutine = new Coroutine(this, routine);
            m_Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines) c.m_Finished = true;
            m_Coroutines.Clear();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_IsDone;

        public bool isDone { get { return m_IsDone == null || m_IsDone(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private Func<bool> m_Wait;
        private bool m_WaitEndOfFrame;
        internal bool m_Finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        // Called each frame after Update (endOfFrame false) and at the frame's end (true).
        internal void Tick(bool endOfFrame)
        {
            if (m_Finished) return;
            if (m_WaitEndOfFrame != endOfFrame) return;
            if (m_Wait != null && !m_Wait()) return;
            Advance();
        }

        internal void Advance()
        {
            m_Wait = null;
            m_WaitEndOfFrame = false;
            while (!m_Finished && m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (!more)
                {
                    m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds)
                {
                    float until = Time.time + ((WaitForSeconds)current).m_Seconds;
                    m_Wait = () => Time.time >= until;
                }
                else if (current is WaitForEndOfFrame)
                {
                    m_WaitEndOfFrame = true;
                }
                else if (current is AsyncOperation)
                {
                    AsyncOperation op = (AsyncOperation)current;
                    m_Wait = () => op.isDone;
                }
                else if (current is Coroutine)
                {
                    Coroutine other = (Coroutine)current;
                    m_Wait = () => other.m_Finished;
                }
                else if (current is IEnumerator)
                {
                    m_Stack.Push((IEnumerator)current);
                    continue;
                }
                return;
            }
            Finish();
        }

        private void Finish()
        {
            m_Finished = true;
            m_Owner.m_Coroutines.Remove(this);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
