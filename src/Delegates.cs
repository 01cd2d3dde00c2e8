/// <summary>
/// Declares global delegate signatures for per-frame update events, texture load results and
/// errors, timers, restarts, and window or Lua dialog callbacks.
/// </summary>
public delegate void LateUpdateEvent(float deltaTime);

public delegate void LoadCompleteCallback(FairyGUI.NTexture texture);

public delegate void LoadErrorCallback(string error);

public delegate void LuaDialogBaseDelegate(LuaDialogBase dialogBase);

public delegate void RestartCallBack();

public delegate void TimerCallBack();

public delegate void TimerCallBack1(object arg1);

public delegate void UpdateEvent(float deltaTime);

public delegate void VoidDelegate();

public delegate void WindowBaseDelegate(WindowBase windowBase);
