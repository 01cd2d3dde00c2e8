// Stand-in for Game Framework's core types (exception, events, FSM, procedures, resources): served by no registry.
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
        void ChangeState<TState>() where TState : FsmState<T>;
    }

    public abstract class FsmState<T> where T : class
    {
        protected internal virtual void OnEnter(IFsm<T> fsm)
        {
        }

        protected internal virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds)
        {
        }

        protected internal virtual void OnLeave(IFsm<T> fsm, bool isShutdown)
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

        public Fsm(FsmState<T>[] states)
        {
            // States get no OnInit call here; Game Framework's FSM initializes every state when
            // the FSM is created.
            foreach (FsmState<T> state in states) m_States[state.GetType()] = state;
        }

        public FsmState<T> CurrentState { get; private set; }

        public void Start(Type stateType)
        {
            // An unknown state type throws KeyNotFoundException here, and a second Start just
            // enters again; Game Framework throws GameFrameworkException in both cases.
            CurrentState = m_States[stateType];
            CurrentState.OnEnter(this);
        }

        public void ChangeState<TState>() where TState : FsmState<T>
        {
            CurrentState.OnLeave(this, false);
            Start(typeof(TState));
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
        Package,
        Updatable
    }

    public enum LoadResourceStatus
    {
        NotExist = 1,
        AssetError = 5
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

        public LoadAssetSuccessCallback LoadAssetSuccessCallback { get; }
        public LoadAssetFailureCallback LoadAssetFailureCallback { get; }
    }
}
