// Stand-in for Unity's Application, Screen, SystemInfo, PlayerPrefs (in memory), Debug (console), Resources,
// JsonUtility, TextAsset, AssetBundle and the script attributes: Unity is served by no registry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string version { get { return EngineHost.AppVersion; } }
        public static string dataPath { get { return EngineHost.DataPath; } }
        // The device always has this folder, so it is made again when missing.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.PersistentDataPath);
                return EngineHost.PersistentDataPath;
            }
        }
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }

        public static void OpenURL(string url)
        {
            // Only logs the address here; Unity opens it in the system's browser or handler.
            Debug.Log("Application.OpenURL " + url);
        }

        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            if (logMessageReceived != null) logMessageReceived(message, stackTrace, type);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return EngineHost.DeviceModel; } }
        /// <summary>
        /// The machine name here; Unity gives an identifier unique to the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static void DeleteAll() { s_Values.Clear(); }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return s_Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            // Listeners always get an empty stack trace here; Unity can pass the stack trace of
            // the call.
            Application.RaiseLog(text, "", type);
        }
    }

    public static class Resources
    {
        // Resources.Load("Update") reads Assets/Resources/Update.prefab.
        public static Object Load(string path)
        {
            return PrefabFile.Load(Path.Combine(Application.dataPath, "Resources", path + ".prefab"));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            // Public fields and properties are filled here, but private [SerializeField] fields
            // are not; Unity's JsonUtility fills public and [SerializeField] fields and skips
            // properties.
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
    }

    // A bundle is the file it was loaded from; the stand-ins that read bundles (FairyGUI) read its bytes.
    public class AssetBundle : Object
    {
        public byte[] bytes { get; private set; }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { bytes = File.ReadAllBytes(path), name = Path.GetFileName(path) };
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
