// Stand-in for Game Framework's core types (exception, event args base, FSM, procedure base, resource
// callbacks and enums): Game Framework is served by no registry.
using System;
using System.Collections.Generic;

namespace GameFramework
{
    public class GameFrameworkException : Exception
    {
        public GameFrameworkException(string message) : base(message)
        {
        }
    }
}

namespace GameFramework.Event
{
    public abstract class GameEventArgs : EventArgs
    {
        public abstract int Id { get; }
    }
}

namespace GameFramework.Fsm
{
    public interface IFsm<T> where T : class
    {
        T Owner { get; }
        FsmState<T> CurrentState { get; }
        void ChangeState<TState>() where TState : FsmState<T>;
    }

    public abstract class FsmState<T> where T : class
    {
        protected internal virtual void OnInit(IFsm<T> fsm)
        {
        }

        protected internal virtual void OnEnter(IFsm<T> fsm)
        {
        }

        protected internal virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds)
        {
        }

        protected internal virtual void OnLeave(IFsm<T> fsm, bool isShutdown)
        {
        }

        protected internal virtual void OnDestroy(IFsm<T> fsm)
        {
        }

        protected void ChangeState<TState>(IFsm<T> fsm) where TState : FsmState<T>
        {
            fsm.ChangeState<TState>();
        }
    }

    // One instance per state type; changing state leaves the current one and enters the next at once.
    internal sealed class Fsm<T> : IFsm<T> where T : class
    {
        private readonly Dictionary<Type, FsmState<T>> m_States = new Dictionary<Type, FsmState<T>>();

        public Fsm(T owner, FsmState<T>[] states)
        {
            Owner = owner;
            foreach (FsmState<T> state in states)
            {
                m_States[state.GetType()] = state;
                state.OnInit(this);
            }
        }

        public T Owner { get; private set; }
        public FsmState<T> CurrentState { get; private set; }

        public void Start(Type stateType)
        {
            CurrentState = Find(stateType);
            CurrentState.OnEnter(this);
        }

        public void ChangeState<TState>() where TState : FsmState<T>
        {
            FsmState<T> next = Find(typeof(TState));
            CurrentState.OnLeave(this, false);
            CurrentState = next;
            next.OnEnter(this);
        }

        private FsmState<T> Find(Type stateType)
        {
            FsmState<T> state;
            if (!m_States.TryGetValue(stateType, out state)) throw new GameFrameworkException("FSM has no state " + stateType.FullName);
            return state;
        }
    }
}

namespace GameFramework.Procedure
{
    public interface IProcedureManager
    {
    }

    public abstract class ProcedureBase : GameFramework.Fsm.FsmState<IProcedureManager>
    {
    }
}

namespace GameFramework.Resource
{
    public enum ResourceMode
    {
        Unspecified = 0,
        Package,
        Updatable,
        UpdatableWhilePlaying
    }

    public enum LoadResourceStatus
    {
        Success = 0,
        NotExist,
        NotReady,
        DependencyError,
        TypeError,
        AssetError
    }

    public delegate void LoadAssetSuccessCallback(string assetName, object asset, float duration, object userData);

    public delegate void LoadAssetFailureCallback(string assetName, LoadResourceStatus status, string errorMessage, object userData);

    public delegate void InitResourcesCompleteCallback();

    public delegate void CheckResourcesCompleteCallback(bool needUpdateResources, int removedCount, int updateCount, long updateTotalLength, long updateTotalZipLength);

    public delegate void UpdateResourcesCompleteCallback(bool result);

    public sealed class LoadAssetCallbacks
    {
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback)
        {
            LoadAssetSuccessCallback = loadAssetSuccessCallback;
            LoadAssetFailureCallback = loadAssetFailureCallback;
        }

        public LoadAssetSuccessCallback LoadAssetSuccessCallback { get; private set; }
        public LoadAssetFailureCallback LoadAssetFailureCallback { get; private set; }
    }
}
