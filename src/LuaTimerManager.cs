/*
 * Forwards Unity's frame loop to a global Lua table named LuaTimerManager. Nothing happens until
 * InitTimerManager sets the static ready flag. The first Update after that caches the table's
 * Update, Start and LateUpdate functions and calls Start. From the next frame, Lua Update receives
 * Time.deltaTime.
 */
using UnityEngine;
using XLua;

public class LuaTimerManager : MonoBehaviour
{
    LuaFunction mluaUpdate;
    LuaFunction mStart;
    LuaFunction mluaLateUpdate;
    LuaTable mScriptEnv;
    static bool isLuaReady = false;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 初始化所有需要用到的update
    /// </summary>
    public static void InitTimerManager()
    {
        isLuaReady = true;
    }

    private void Update()
    {
        if (mluaUpdate != null)
        {
            mluaUpdate.Call(Time.deltaTime);
        }
        else
        {
            // If the table is missing, mScriptEnv stays null, so the lookup and the error repeat
            // every frame. Once the table is found, the lookup never runs again, even if the table
            // has no Update function.
            if (mScriptEnv == null && isLuaReady)
            {
                mScriptEnv = SingletonCS<XLuaMgr>.Instance.LuaEnv.Global.Get<LuaTable>("LuaTimerManager");
                if (mScriptEnv == null)
                {
                    Debug.LogError("没有找到Lua UI脚本！LuaTimerManager");
                    return;
                }
                mluaUpdate = mScriptEnv.Get<LuaFunction>("Update");
                mStart = mScriptEnv.Get<LuaFunction>("Start");
                mluaLateUpdate = mScriptEnv.Get<LuaFunction>("LateUpdate");

                if (mStart != null)
                {
                    mStart.Call();
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (mluaLateUpdate != null)
        {
            mluaLateUpdate.Call();
        }
    }

}
