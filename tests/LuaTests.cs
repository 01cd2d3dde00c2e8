/*
 * Drives the loading scene and the Lua runtime end to end. Boot builds the scene with Build(false)
 * and asserts that Run sees it reach Done. Later steps reach Lua globals through G and the XLuaMgr
 * singleton. Seed and P plant files under the persistent folder before a build, so cache and
 * version handling can be checked on disk. The web tests start their own HTTP server before
 * booting. Outcomes are read back from UI children, Lua tables and the shared Logs list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using FairyGUI;
using UnityEngine;
using UnityGameFramework.Runtime;
using XLua;
using Xunit;

public class LuaTests : GameTest
{
    private LoadingScene scene;

    private XLuaMgr lua => SingletonCS<XLuaMgr>.Instance;

    private T G<T>(string name) => lua.LuaEnv.Global.Get<T>(name);

    private void Boot()
    {
        scene = LoadingScene.Build(false);
        Assert.True(Run(() => scene.Done));
    }

    private string P(string file) => Path.Combine(Persistent, file);

    /// <summary>
    /// Writes the cache version marker and one cached file. The directory is created first so the
    /// writes cannot fail on a missing folder, and abVersion.txt is overwritten on every call.
    /// </summary>
    private void Seed(string version, string file, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(P(file)));
        File.WriteAllText(P("abVersion.txt"), version);
        File.WriteAllText(P(file), text);
    }

    [Fact]
    public void LoadingScreenWipesAStaleCacheAndHandsItsViewToLua()
    {
        // Version 0.9 differs from the 1.0.0 the build writes, so old.dat must be deleted and the
        // marker rewritten; the volumes are stored before Boot reads them.
        Seed("0.9", "old.dat", "x");
        PlayerPrefs.SetFloat("musicVolume", 0.25f);
        PlayerPrefs.SetFloat("soundVolume", 0.4f);
        Boot();
        GComponent ui = scene.Panel.ui;

        Assert.False(File.Exists(P("old.dat")));
        Assert.Equal("1.0.0", File.ReadAllText(P("abVersion.txt")));
        Assert.Equal(0.25f, scene.Windows.audioSource.volume);
        Assert.False(GRoot.inst.soundEnabled);
        // Lua's LoadingPage table must hold the very panel component the C# scene built.
        Assert.Same(ui, G<LuaTable>("LoadingPage").Get<GComponent>("view"));
        ResLoading.instance.fSetLoadPro(0.5f, "tip");
        Assert.Equal("50%", ui.GetChild("progressbarNum").asTextField.text);
        Assert.False(ui.GetChild("text").visible);
    }

    [Fact]
    public void MatchingVersionKeepsTheCacheWhoseLoadingPackageComesFirst()
    {
        // The packaged loading package is cached with its "text" entry renamed to "mark", so a
        // child named mark can only come from the cached copy.
        string pkg = File.ReadAllText(Path.Combine(EngineHost.DataPath, "StreamingAssets", "fgui_loading.dat"));
        Seed("1.0.0", "fgui_loading.dat", pkg.Replace("\"text\",", "\"mark\","));
        // The marker matches 1.0.0, so the cache must survive; one frame is enough for the panel
        // to exist, without waiting for Done.
        LoadingScene.Build(false);
        Frames(1);
        Assert.NotNull(ResLoading.instance.GetComponent<UIPanel>().ui.GetChild("mark"));
    }

    [Fact]
    public void WithoutLuaTipsShowAsPercentOrTextAndTexturesDownloadOnce()
    {
        scene = LoadingScene.Build(false);
        Frames(1);
        GComponent ui = scene.Panel.ui;
        ResLoading loading = ResLoading.instance;
        // A load-progress tip at 0.42 shows as a percentage containing 42 and hides the text
        // child, while the version-check tip is shown as text.
        loading.fSetLoadPro(0.42f, "正在加载资源 1/3");
        Assert.Contains("42", ui.GetChild("progressbarNum").asTextField.text);
        Assert.False(ui.GetChild("text").visible);
        loading.fSetLoadPro(0.5f, "检查版本");
        Assert.Equal("检查版本", ui.GetChild("text").asTextField.text);

        string png = P("a.png"), url = "file://" + png;
        File.WriteAllBytes(png, new Texture2D(4, 4).EncodeToPNG());
        GLoader a = new(), b = new(), c = new(), d = new();
        // a and b ask for one URL and must share one texture; c's URL has no file, so it gets
        // NTexture.Empty and a log line, not an exception.
        loading.SetGLoaderTexture(a, url);
        loading.SetGLoaderTexture(b, url);
        loading.SetGLoaderTexture(c, url + "x");
        Assert.True(Run(() => a.texture != null && b.texture != null && c.texture != null));
        // With the PNG deleted and no wait before the asserts, d's texture can only be the one
        // already held in memory for that URL.
        File.Delete(png);
        loading.SetGLoaderTexture(d, url);
        Assert.Equal(4, a.texture.width);
        Assert.Same(a.texture, b.texture);
        Assert.Same(a.texture, d.texture);
        Assert.Same(NTexture.Empty, c.texture);
        Assert.Contains("Log: 加载网络图片失败：" + url + "x", Logs);
        Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void LuaRuntimeRunsTheListedEntryAndTakesMessagesAndCode()
    {
        Boot();
        // FirLuaMsg reaches the Lua listener synchronously, since got is read with no frame in
        // between.
        lua.LoadString("MessageManager.AddListener('7', function(a) got = a end) json = require('rapidjson').encode({x = 1})");
        lua.FirLuaMsg("7", "hi");
        Assert.Equal("hi", G<object[]>("got")[0]);
        Assert.Equal("{\"x\":1}", G<string>("json"));
    }

    [Fact]
    public void AMissingScriptIsLoggedAndTheRestStillLoads()
    {
        // Package mode reads the packaged assets only: a copy of them whose list names a missing script.
        string list = Path.Combine(CopyAssets(), "Configs", "LuaPath.txt");
        // Prepending puts the missing script first; Boot still reaching Done shows the remaining
        // entries load after the failure.
        File.WriteAllText(list, "Assets/Art/Lua/Gone.lua.txt\r\n" + File.ReadAllText(list));
        Boot();
        Assert.Contains(Logs, l => l.StartsWith("Error: 资源加载失败") && l.EndsWith("Gone.lua.txt"));
        Assert.ThrowsAny<Exception>(() => lua.LoadString("require 'Gone'"));
        Assert.Contains("Error: 没有找到lua文件：Gone", Logs);
    }

    [Fact]
    public void WebMessagesGoOneAtATimeToTheServerAndReachLuaDeciphered()
    {
        string url = Url();
        // Reading the first output line blocks until the server reports listening, so Boot never
        // sends to a closed port.
        Process server = Process.Start(new ProcessStartInfo("dotnet", AppContext.BaseDirectory + "GameServer.dll " + new Uri(url).Port) { RedirectStandardOutput = true });
        try
        {
            Assert.Contains("listening", server.StandardOutput.ReadLine());
            Boot();
            lua.LoadString("for id = 1, 3 do MessageManager.AddListener(id, function(info) got = (got or '') .. id .. (info.data or info) .. ';' end) end");
            LuaWebMgr web = SingletonCS<LuaWebMgr>.Instance;
            web.AddWebMsg("1", url, new() { { "k", "a" } });
            web.AddWebMsg("2", url, new() { { "k", "b" } });
            // The direct message lands before any web reply, so the result starts with 3x; the
            // replies follow in queue order, each echoing its form as JSON in data.
            web.FireLuaMessage(3, "x");
            Assert.True(Run(() => G<string>("got").Contains("2")));
            Assert.Equal("3x;1{\"k\":\"a\"};2{\"k\":\"b\"};", G<string>("got"));
        }
        finally
        {
            server.Kill();
        }
    }

    [Fact]
    public void FailuresAndEmptyRepliesSendTheNextQueuedRequestAndOtherRepliesAreIgnored()
    {
        string url = Url();
        HttpListener http = new HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        // Every request is answered with its URL path minus slashes: the root gives an empty body,
        // url + "null" gives the text null.
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext c = http.GetContext();
                c.Response.Close(Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath.Trim('/')), false);
            }
        });
        try
        {
            Boot();
            int events = 0;
            GameEntry.Event.Subscribe(WebRequestSuccessEventArgs.EventId, (s, e) => events++);
            GameEntry.Event.Subscribe(WebRequestFailureEventArgs.EventId, (s, e) => events++);
            LuaWebMgr web = SingletonCS<LuaWebMgr>.Instance;
            Dictionary<string, string> none = new();
            // Port 9 refuses the connection, so f fails; events reaching 2 shows the failure still
            // let q go out.
            web.AddWebMsg("f", "http://127.0.0.1:9/", none);
            web.AddWebMsg("q", url + "null", none);
            Assert.True(Run(() => events == 2));
            web.AddWebMsg("e", url, none);
            web.AddWebMsg("n", url + "null", none);
            // A request made directly through GameEntry.WebRequest raises the fifth event, but
            // LuaWebMgr must not log its reply.
            GameEntry.WebRequest.AddWebRequest(url + "null", new WWWForm(), 5);
            Assert.True(Run(() => events == 5));
            // Empty bodies and the text null both log as empty replies, and the refused request
            // logs no Error.
            Assert.Equal(new[] { "Error: web返回为空：q", "Error: web返回为空：e", "Error: web返回为空：n" }, Logs.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception")));
        }
        finally
        {
            http.Stop();
        }
    }

    [Fact]
    public void LuaTimerReachesLuaEachFrameAfterInitAndLogsAMissingTable()
    {
        Boot();
        LuaTable timer = G<LuaTable>("LuaTimerManager");
        // Three frames of 0.5 s: updates count them, time adds to 3 × 0.5 = 1.5, start runs once,
        // and lateUpdates is one ahead.
        Frames(3, 0.5f);
        Assert.Equal(1L, timer.Get<long>("starts"));
        Assert.Equal(3L, timer.Get<long>("updates"));
        Assert.Equal(4L, timer.Get<long>("lateUpdates"));
        Assert.Equal(1.5, timer.Get<double>("time"), 3);

        // With the Lua table cleared, the new component's lookup fails and logs the missing-script
        // error.
        lua.LoadString("LuaTimerManager = nil");
        new GameObject("Timer").AddComponent<LuaTimerManager>();
        Frames(1);
        Assert.Contains("Error: 没有找到Lua UI脚本！LuaTimerManager", Logs);
    }
}
