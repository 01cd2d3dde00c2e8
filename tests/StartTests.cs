/*
 * Boots the game once and checks that the first window, Lua, tables, player data and FairyGUI are
 * ready.
 */
using Xunit;

public class StartTests : GameTest
{
    // Package mode, through GameEntry joined as the start joins it.
    [Fact]
    public void PackageModePreloadsEverythingAndOpensTheFirstWindow()
    {
        LoadingScene scene = LoadingScene.Build(false);

        Assert.True(Run(() => scene.Done));

        Assert.Equal("GameMainWindow", WindowManager.GetCurrentWindow().WindowID);
        Assert.NotNull(SingletonCS<XLuaMgr>.Instance.LuaEnv.Global.Get<XLua.LuaTable>("MessageManager"));
        Assert.Equal(3, DataManager.Instance.levelTableData.Count);
        Assert.NotNull(Player.data);
        Assert.True(DialogManager.Instance.IsFGUIReady);
        // Two more frames let the Lua timer advance above zero.
        Frames(2);
        Assert.True(SingletonCS<XLuaMgr>.Instance.LuaEnv.Global.Get<XLua.LuaTable>("LuaTimerManager").Get<double>("time") > 0);
    }
}
