// The start: plays Unity's part for the game's loading scene (what the scene file and the engine would do):
// builds the scene's objects, sets the resource mode, steps frames until the first window is open, and
// prints the loading view's text or percent and what was loaded. The buttons named with --press are clicked
// in the order given, each once when it shows, as a player would.
// Usage: dotnet run --project example -- [package|updatable] [cdn folder or URL] [app version] [--press name]...
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        List<string> positional = new List<string>();
        List<string> presses = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--press" && i + 1 < args.Length) presses.Add(args[++i]);
            else positional.Add(args[i]);
        }
        bool updatable = positional.Count > 0 && positional[0] == "updatable";
        if (positional.Count > 1)
        {
            string cdn = positional[1].Contains("://") ? positional[1] : Path.GetFullPath(positional[1]);
            EngineHost.UrlRedirects[LoadingScene.CdnPrefix] = cdn.TrimEnd('/') + "/";
        }
        if (positional.Count > 2) EngineHost.AppVersion = positional[2];

        LoadingScene scene = LoadingScene.Build(updatable);

        // At most a minute of game time, stepped at 60 frames a second.
        string shown = "";
        for (int frame = 0; frame < 3600 && !scene.Done; frame++)
        {
            EngineHost.Step();
            Thread.Sleep(1);
            string now = scene.Describe();
            if (now != shown) Console.WriteLine(">> " + (shown = now));
            Button button = presses.Count == 0 ? null : Array.Find(scene.Loading.GetComponentsInChildren<Button>(), b => b.name == presses[0]);
            if (button != null)
            {
                presses.RemoveAt(0);
                Console.WriteLine(">> press " + button.name);
                button.onClick.Invoke();
            }
        }

        if (!scene.Done)
        {
            Console.WriteLine(">> stopped at: " + shown);
            return updatable ? 0 : 1;
        }
        EngineHost.Step();
        DataManager data = DataManager.Instance;
        Console.WriteLine(">> Lua: LuaTimerManager.time = " + SingletonCS<XLuaMgr>.Instance.LuaEnv.Global.Get<XLua.LuaTable>("LuaTimerManager").Get<double>("time"));
        Console.WriteLine(string.Format(">> tables: cash_config {0}, farm_feed_table {1}, farm_table {2}, level_table {3}, luckyDraw_table {4}, plot_table {5}, task_active_reward_table {6}, task_table {7}",
            data.cashConfigData.Count, data.farmFeedeedTableData.Count, data.farmTableData.Count, data.levelTableData.Count,
            data.luckyDrawTableData.Count, data.plotTableData.Count, data.taskActiveRewardTableData.Count, data.taskTableData.Count));
        Console.WriteLine(">> player data version " + Player.data.version);
        Console.WriteLine(">> window open: " + WindowManager.GetCurrentWindow().WindowID);
        return 0;
    }
}
