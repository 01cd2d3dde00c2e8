/*
 * Maps each WindowID to the window's name string, filled once by the static constructor. GetUIPath
 * returns that name, or logs an error and returns null for an unmapped ID.
 */
using System.Collections.Generic;
using UnityEngine;
public class WindowPath
{
    private static Dictionary<WindowID, string> path;

    public static string GetUIPath(WindowID id)
    {
        if (!path.ContainsKey(id))
        {
            Debug.LogError("没有找到窗口路径 " + id.ToString());
            return null;
        }
        return path[id];
    }
    /// <summary>
    /// Runs before the first GetUIPath, so path is never null there. Adding a WindowID also needs
    /// an entry here; for example, WindowID.ChartsWindow maps to "ChartsWindow".
    /// </summary>
    static WindowPath()
    {
        path = new Dictionary<WindowID, string>()
        {
 	 {WindowID.NotifyWindow  , "NotifyWindow"},
 	 {WindowID.FightMainWindow, "FightMainWindow"},
     {WindowID.BagSystemWindow, "BagSystemWindow"},
     {WindowID.ActorInterfaceWindow, "ActorInterfaceWindow"},
     {WindowID.MallInterfaceWindow, "MallInterfaceWindow"},
     {WindowID.CheckPointRewardWindow, "CheckPointRewardWindow"},
     {WindowID.CheckPointFinishWindow,"CheckPointFinishWindow"},
     {WindowID.CheckPointStartWindow,"CheckPointStartWindow"},
     {WindowID.CheckPointStopWindow,"CheckPointStopWindow"},
     {WindowID.RestartWindow,"RestartWindow"},
     {WindowID.GameMainWindow,"GameMainWindow"},
     {WindowID.CheckPointWindow,"CheckPointWindow"},
     {WindowID.PropTipsWindow,"PropTipsWindow"},
     {WindowID.AdvanceWindow,"AdvanceWindow"},
     {WindowID.ChartsWindow,"ChartsWindow"}
 };

    }
}
