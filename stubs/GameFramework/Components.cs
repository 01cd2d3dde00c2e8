// Stand-in for Unity Game Framework's base, event, procedure and web-request components: served by no registry.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public abstract class GameFrameworkComponent : MonoBehaviour
    {
        protected static readonly HttpClient s_Http = new HttpClient();
        private readonly List<KeyValuePair<int, Action>> m_Posted = new List<KeyValuePair<int, Action>>();

        // Runs the action in this component's Update on a later frame; any thread may post.
        protected void Post(Action action)
        {
            lock (m_Posted)
            {
                m_Posted.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
            }
        }

        protected virtual void Update()
        {
            List<KeyValuePair<int, Action>> due;
            lock (m_Posted)
            {
                int frame = Time.frameCount;
                due = m_Posted.FindAll(p => p.Key < frame);
                m_Posted.RemoveAll(p => p.Key < frame);
            }
            foreach (KeyValuePair<int, Action> p in due)
            {
                try
                {
                    p.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // Hands the event to the EventComponent's handlers on a later frame.
        protected void Raise(GameEventArgs e)
        {
            Post(() => GetComponent<EventComponent>().FireNow(this, e));
        }
    }

    public sealed class BaseComponent : GameFrameworkComponent
    {
        public bool EditorResourceMode
        {
            // Always false here, with no setter; in Game Framework this is a setting of the base
            // component.
            get { return false; }
        }
    }

    public sealed class EventComponent : GameFrameworkComponent
    {
        private readonly Dictionary<int, EventHandler<GameEventArgs>> m_Handlers = new Dictionary<int, EventHandler<GameEventArgs>>();

        public void Subscribe(int id, EventHandler<GameEventArgs> handler)
        {
            // Adding the same handler twice makes it run twice here; Game Framework's event pool
            // throws on a duplicate handler.
            m_Handlers[id] = m_Handlers.GetValueOrDefault(id) + handler;
        }

        public void Unsubscribe(int id, EventHandler<GameEventArgs> handler)
        {
            // Removing a handler that was never added does nothing here; Game Framework throws.
            m_Handlers[id] = m_Handlers.GetValueOrDefault(id) - handler;
        }

        public void FireNow(object sender, GameEventArgs e)
        {
            EventHandler<GameEventArgs> handlers = m_Handlers.GetValueOrDefault(e.Id);
            if (handlers == null) return;
            foreach (EventHandler<GameEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }

    public sealed class ProcedureComponent : GameFrameworkComponent, IProcedureManager
    {
        private Fsm<IProcedureManager> m_Fsm;

        public void Initialize(params ProcedureBase[] procedures)
        {
            m_Fsm = new Fsm<IProcedureManager>(procedures);
        }

        public void StartProcedure<T>() where T : ProcedureBase
        {
            m_Fsm.Start(typeof(T));
        }

        protected override void Update()
        {
            // Both time arguments get Time.deltaTime here; Game Framework passes the unscaled
            // frame time as the second.
            if (m_Fsm != null && m_Fsm.CurrentState != null) m_Fsm.CurrentState.OnUpdate(m_Fsm, Time.deltaTime, Time.deltaTime);
        }
    }

    public sealed class WebRequestComponent : GameFrameworkComponent
    {
        // WebRequestSuccess (2xx, with the reply) or WebRequestFailure follows on a later frame.
        public void AddWebRequest(string webRequestUri, WWWForm wwwForm, object userData)
        {
            ByteArrayContent content = new ByteArrayContent(wwwForm.data);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(wwwForm.headers["Content-Type"]);
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await s_Http.PostAsync(EngineHost.MapUrl(webRequestUri), content))
                    {
                        response.EnsureSuccessStatusCode();
                        byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                        Raise(new WebRequestSuccessEventArgs { UserData = userData, m_WebResponseBytes = bytes });
                    }
                }
                catch
                {
                    Raise(new WebRequestFailureEventArgs { UserData = userData });
                }
            });
        }
    }
}
