/*
 * Runs startup in stages, polled each frame. Entering resets both flags and starts the Lua load.
 * OnUpdate then waits for Lua; on the frame Lua is ready it notifies the loading view and starts
 * the table and window loads, then returns. Once both of those report ready, it initializes data
 * and timers and opens the first window. The flags carry the stage between frames, so each step
 * runs once per entry.
 */
using GameFramework.Fsm;
using GameFramework.Procedure;

namespace StarForce
{
    /// <summary>
    /// 预加载：先加载 Lua，Lua 就绪后加载配置表和窗口，全部就绪后初始化数据并打开第一个窗口。
    /// </summary>
    public class ProcedurePreload : ProcedureBase
    {
        private bool m_LuaReady;
        private bool m_Complete;

        public override bool UseNativeDialog
        {
            get
            {
                return true;
            }
        }

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            m_LuaReady = false;
            m_Complete = false;
            SingletonCS<XLuaMgr>.Instance.StartLoad();
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            if (m_Complete)
            {
                return;
            }

            if (!m_LuaReady)
            {
                if (!SingletonCS<XLuaMgr>.Instance.IsReady)
                {
                    return;
                }
                m_LuaReady = true;
                ResLoading.instance.LuaReady();
                TableMgr.Instance.StartLoad();
                WindowManager.Instance.StartLoad();
                return;
            }

            if (!TableMgr.Instance.IsReady || !WindowManager.Instance.IsReady)
            {
                return;
            }
            // Set before the work, so no later frame repeats it even if a call below throws.
            m_Complete = true;
            DataManager.Instance.InitData();
            DataManager.Instance.LoadPlayerData();
            LuaTimerManager.InitTimerManager();
            WindowManager.OpenWindow(WindowManager.Instance.FirstWindow, true, null);
        }
    }
}
