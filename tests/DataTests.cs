/*
 * Builds and runs the loading scene to completion, then checks what the managers it sets up do:
 * windows open, stack, hide and close; data tables fill and player data saves, reloads, fails on a
 * corrupt file or starts fresh; and resources load from the data folder or come back as null. The
 * checks use the log lines and persistent folder that GameTest provides.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    /// <summary>
    /// Steps the engine until the scene reports done, within Run's default ten seconds, and fails
    /// the test otherwise; each test here begins with it.
    /// </summary>
    private LoadingScene Start()
    {
        LoadingScene scene = LoadingScene.Build(false);
        Assert.True(Run(() => scene.Done));
        return scene;
    }

    [Fact]
    public void WindowsLoadThenOpenReuseFindHideAndClose()
    {
        // A window list with line ends and a blank line at its end.
        File.AppendAllText(Path.Combine(CopyAssets(), "Configs", "UIPath.txt"), "\r\n\r\n");
        LoadingScene scene = Start();
        Assert.Equal("100%", scene.Describe());
        WindowBase main = WindowManager.GetWindow("GameMainWindow");
        WindowBase got = null;

        // The callback receives the same instance the call returns, the window sits two levels
        // under the scene's window root, the main window is hidden and the new window gets a
        // higher sorting order.
        WindowBase notify = WindowManager.OpenWindow("NotifyWindow", true, w => got = w, 7, "x");

        Assert.Same(notify, got);
        Assert.Same(scene.Windows.transform, notify.transform.parent.parent);
        Assert.False(main.gameObject.activeSelf);
        Assert.True(notify.UiPanelScript.sortingOrder > main.UiPanelScript.sortingOrder);
        // Reopening the main window with false returns the existing instance, not a new one, and
        // leaves the notify window active; the main window then counts as the current one.
        Assert.Same(main, WindowManager.OpenWindow("GameMainWindow", false, null));
        Assert.True(main.gameObject.activeSelf && notify.gameObject.activeSelf);
        Assert.Same(main, WindowManager.GetCurrentWindow());
        // A grandchild of the notify window, reached through an extra "mid" object, still resolves
        // to notify, so GetWindow looks above the immediate parent.
        GameObject deep = new GameObject("deep");
        deep.transform.SetParent(new GameObject("mid").transform);
        deep.transform.parent.SetParent(notify.transform);
        Assert.Same(notify, WindowManager.GetWindow(deep));

        WindowManager.CloseWindow(notify);
        GameObject ui = scene.Windows.gameObject;
        // HideUI and ShowUI toggle the scene's window root, while the window closed before them
        // stays inactive and marked Closed.
        WindowManager.HideUI();
        Assert.False(ui.activeSelf);
        WindowManager.ShowUI();
        Assert.True(ui.activeSelf && notify.Closed && !notify.gameObject.activeSelf);
        // An unknown name yields null and logs a "No such type window" error; an ID with no path,
        // such as 99, yields null and logs its own error.
        Assert.Null(WindowManager.OpenWindow("Nope", false, null));
        Assert.Equal("GameMainWindow", WindowPath.GetUIPath(WindowID.GameMainWindow));
        Assert.Null(WindowPath.GetUIPath((WindowID)99));
        Assert.Contains("Error: No such type window. TypeID = Nope", Logs);
        Assert.Contains("Error: 没有找到窗口路径 99", Logs);
    }

    [Fact]
    public void TablesFillAndPlayerDataRoundTripsOrStartsAfresh()
    {
        Start();
        DataManager data = DataManager.Instance;
        Assert.All(new ICollection[] { data.cashConfigData, data.farmFeedeedTableData, data.farmTableData, data.levelTableData, data.luckyDrawTableData, data.plotTableData, data.taskActiveRewardTableData, data.taskTableData }, Assert.NotEmpty);
        // The round trip reads back 6 from the 5 set here, so saving or loading adds one to the
        // version.
        Player.data.version = 5;

        data.SavePlayerData();
        Player.data = null;
        data.LoadPlayerData();

        Assert.Equal(6, Player.data.version);
        // The save file is the encrypted name of "PlayerData" plus ".bin". A corrupt file makes
        // loading throw and is left unchanged, and once it is deleted, loading starts fresh data
        // at version 0.
        string save = Path.Combine(Persistent, GameUtility.Encrypt("PlayerData") + ".bin");
        File.WriteAllText(save, "bad");
        Assert.ThrowsAny<System.Exception>(() => data.LoadPlayerData());
        Assert.Equal("bad", File.ReadAllText(save));
        File.Delete(save);
        data.LoadPlayerData();
        Assert.Equal(0, Player.data.version);
    }

    [Fact]
    public void ResourcesLoadAsSpritesAudioOrNull()
    {
        Start();
        string music = Directory.CreateDirectory(Path.Combine(Persistent, "p", "Assets", "Music")).FullName;
        // 20 silent MPEG-1 Layer III frames (128 kbit/s, 44100 Hz, mono: 417 bytes, 1152 samples each).
        byte[] mp3 = new byte[20 * 417];
        // Only the 4-byte frame header is written at each 417-byte step; the rest of each frame
        // stays zero.
        for (int i = 0; i < mp3.Length; i += 417) new byte[] { 0xFF, 0xFB, 0x90, 0xC0 }.CopyTo(mp3, i);
        File.WriteAllBytes(Path.Combine(music, "bgm.mp3"), mp3);
        File.WriteAllBytes(Path.Combine(music, "pic.png"), new Texture2D(3, 2).EncodeToPNG());
        // DataPath becomes the new Assets folder under the persistent folder, in place of the
        // repository's.
        EngineHost.DataPath = Path.GetDirectoryName(music);
        // The missing results start as 1, so asserting null afterwards proves their callbacks ran
        // with null rather than never ran.
        object sprite = null, missing = 1, missing2 = 1;
        AudioClip clip = null;

        ResourceManager.Load("Assets/Music/pic.png", typeof(Sprite), o => sprite = o);
        ResourceManager.Load("no.txt", o => missing = o);
        ResourceManager.Load("no.png", typeof(Sprite), o => missing2 = o);
        GameUtility.LoadAnysAudioClip("bgm", c => clip = c);
        ResourceManager.UnLoadAsset(null);
        Frames(2);

        Assert.Equal(new Rect(0, 0, 3, 2), ((Sprite)sprite).rect);
        Assert.Equal("bgm", clip.name);
        // 20 frames × 1152 samples = 23040 samples, and 23040 / 44100 Hz ≈ 0.5224 s, compared to 4
        // decimals.
        Assert.Equal(20 * 1152 / 44100f, clip.length, 4);
        Assert.True(missing == null && missing2 == null);
        // The two failed loads together log exactly one load-failure error.
        Assert.Single(Logs, l => l.StartsWith("Error: 资源加载失败"));
    }
}
