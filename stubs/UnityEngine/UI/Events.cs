// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent): Unity is served by no registry.
// Listeners run in the order they were added; Invoke runs on a copy, so a listener may add others.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void RemoveAllListeners() { m_Calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }
}
