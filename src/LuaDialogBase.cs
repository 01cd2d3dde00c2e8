/// <summary>
/// 由 Lua 驱动的对话框窗口。
/// </summary>
public class LuaDialogBase : WindowBase
{
}
