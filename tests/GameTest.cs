/*
 * Before each test, reflection resets the game's static state: singletons, the window registry and
 * z-order counter, and the Lua-ready flag. EngineHost is then pointed at the repository's Assets
 * folder and a new temporary persistent folder, and Application log lines are collected until the
 * test is disposed. Helpers copy the Assets folder for tests that change it, find a free loopback
 * port, and step the engine until a condition holds or for a set number of frames. Tests run one
 * at a time because this reset state is static and shared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a cleared scene, the game's static state as at a fresh launch, the repository's
/// Assets folder, an empty persistent folder of the test's own, and the log lines it produces.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Logs = new List<string>();
    protected readonly string Persistent;

    protected GameTest()
    {
        // The previous test's Lua environment is disposed before the XLuaMgr singleton is cleared
        // below, since afterwards nothing would reach it.
        if (SingletonCS<XLuaMgr>.Instance.LuaEnv != null) SingletonCS<XLuaMgr>.Instance.LuaEnv.Dispose();
        EngineHost.Reset();
        foreach (Type type in new[] { typeof(XLuaMgr), typeof(LuaWebMgr), typeof(TableMgr), typeof(DataManager), typeof(DialogManager) })
        {
            // Each listed singleton's private static _Instance is set to null, so no instance is
            // left from an earlier test.
            typeof(SingletonCS<>).MakeGenericType(type).GetField("_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        ((IDictionary)Static(typeof(WindowManager), "WindowPrefabsInfo")).Clear();
        typeof(WindowManager).GetField("zOrderRecord", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        typeof(LuaTimerManager).GetField("isLuaReady", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        ResLoading.nTextureDic.Clear();
        ResLoading.texture_onLoad.Clear();
        Player.data = new PlayerData();

        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "Assets", "Configs"))) dir = Path.GetDirectoryName(dir);
        EngineHost.DataPath = Path.Combine(dir, "Assets");
        // The Guid's "N" form is 32 hex digits with no hyphens, so each test gets a folder of its
        // own.
        Persistent = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        EngineHost.PersistentDataPath = Persistent;
        EngineHost.AppVersion = "1.0.0";
        EngineHost.Platform = RuntimePlatform.LinuxPlayer;
        EngineHost.DeviceModel = "Linux PC";
        EngineHost.UrlRedirects.Clear();
        // Dispose unsubscribes, so lines logged by later tests do not reach this list.
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        // LogType prints as its name, so errors read "Error: ..." as the tests match them.
        Logs.Add(type + ": " + condition);
    }

    protected static object Static(Type type, string name)
    {
        return type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
    }

    // A copy of the repository's Assets folder, made the packaged one, for the test to change.
    protected string CopyAssets()
    {
        // The copy goes beside the persistent folder, at "<Persistent>-data/Assets", and DataPath
        // is reassigned so later loads read the copy.
        string data = Persistent + "-data/Assets";
        foreach (string file in Directory.GetFiles(EngineHost.DataPath, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(data, Path.GetRelativePath(EngineHost.DataPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        return EngineHost.DataPath = data;
    }

    // A free loopback address for a test's own HTTP server.
    protected static string Url()
    {
        // Port 0 lets the OS choose a free port; the listener stops at once so the test's own
        // server can bind that port.
        TcpListener t = new TcpListener(IPAddress.Loopback, 0);
        t.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)t.LocalEndpoint).Port + "/";
        t.Stop();
        return url;
    }

    protected static bool Run(Func<bool> done, float seconds = 10f)
    {
        return EngineHost.StepUntil(done, seconds);
    }

    protected static void Frames(int count, float deltaTime = 1f / 60f)
    {
        // Steps a fixed time per frame, 1/60 s unless given.
        for (int i = 0; i < count; i++) EngineHost.Step(deltaTime);
    }
}
