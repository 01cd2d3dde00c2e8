/// <summary>
/// 对话框管理：FairyGUI 的包加载完成后才能创建对话框。
/// </summary>
public class DialogManager : SingletonCS<DialogManager>
{
    public bool IsFGUIReady { get; private set; }

    /// <summary>
    /// Only sets the flag; nothing here clears it again.
    /// </summary>
    public void FGUI_Ready()
    {
        IsFGUIReady = true;
    }
}
