/*
 * Logs a message through Debug.Log, wrapped in Unity rich-text color tags for yellow or blue.
 */
using UnityEngine;

/// <summary>
/// 彩色日志
/// </summary>
public static class Printer
{
    public static void PrintYellow(string message)
    {
        Debug.Log("<color=yellow>" + message + "</color>");
    }

    public static void PrintBlue(string message)
    {
        Debug.Log("<color=blue>" + message + "</color>");
    }
}
