// Stand-in for Unity Game Framework's runtime components (base, event, procedure, web request): Game
// Framework is served by no registry. Work done on other threads comes back to the main thread through
// Post and runs in the component's Update on a later frame.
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

        // Runs the action in this component's Update on a frame after the current one; any thread may post.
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

        // Hands an event from a worker's result to the handlers at once (called from a posted action).
        protected void Raise(GameEventArgs e)
        {
            GetComponent<EventComponent>().FireNow(this, e);
        }
    }

    public sealed class BaseComponent : GameFrameworkComponent
    {
        // The stand-in never runs inside the editor.
        public bool EditorResourceMode
        {
            get { return false; }
        }
    }

    public sealed class EventComponent : GameFrameworkComponent
    {
        private readonly Dictionary<int, EventHandler<GameEventArgs>> m_Handlers = new Dictionary<int, EventHandler<GameEventArgs>>();

        public void Subscribe(int id, EventHandler<GameEventArgs> handler)
        {
            EventHandler<GameEventArgs> handlers;
            m_Handlers.TryGetValue(id, out handlers);
            m_Handlers[id] = handlers + handler;
        }

        public void Unsubscribe(int id, EventHandler<GameEventArgs> handler)
        {
            EventHandler<GameEventArgs> handlers;
            if (m_Handlers.TryGetValue(id, out handlers)) m_Handlers[id] = handlers - handler;
        }

        // Queued: the handlers run in this component's Update on the next frame.
        public void Fire(object sender, GameEventArgs e)
        {
            Post(() => FireNow(sender, e));
        }

        public void FireNow(object sender, GameEventArgs e)
        {
            EventHandler<GameEventArgs> handlers;
            if (!m_Handlers.TryGetValue(e.Id, out handlers) || handlers == null) return;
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

        public ProcedureBase CurrentProcedure
        {
            get { return m_Fsm == null ? null : (ProcedureBase)m_Fsm.CurrentState; }
        }

        public void Initialize(params ProcedureBase[] procedures)
        {
            m_Fsm = new Fsm<IProcedureManager>(this, procedures);
        }

        public void StartProcedure<T>() where T : ProcedureBase
        {
            m_Fsm.Start(typeof(T));
        }

        protected override void Update()
        {
            if (CurrentProcedure != null) CurrentProcedure.OnUpdate(m_Fsm, Time.deltaTime, Time.deltaTime);
        }
    }

    public sealed class WebRequestComponent : GameFrameworkComponent
    {
        private int m_SerialId;

        // Posts the form on a worker; WebRequestSuccess (2xx, with the reply bytes) or WebRequestFailure follows
        // on a later frame.
        public int AddWebRequest(string webRequestUri, WWWForm wwwForm, object userData)
        {
            int serialId = ++m_SerialId;
            ByteArrayContent content = new ByteArrayContent(wwwForm.data);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(wwwForm.headers["Content-Type"]);
            Task.Run(async () =>
            {
                GameEventArgs e;
                try
                {
                    using (HttpResponseMessage response = await s_Http.PostAsync(EngineHost.MapUrl(webRequestUri), content))
                    {
                        response.EnsureSuccessStatusCode();
                        byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                        e = new WebRequestSuccessEventArgs(bytes) { SerialId = serialId, WebRequestUri = webRequestUri, UserData = userData };
                    }
                }
                catch (Exception ex)
                {
                    e = new WebRequestFailureEventArgs { SerialId = serialId, WebRequestUri = webRequestUri, ErrorMessage = ex.Message, UserData = userData };
                }
                Post(() => Raise(e));
            });
            return serialId;
        }
    }
}
