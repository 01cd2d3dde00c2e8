// Not Unity API: the host hook of the engine stand-in. It holds the one global scene, steps frames in Unity's
// order (Start, Update, coroutines, tweens, LateUpdate, OnGUI, end-of-frame coroutines, due destroys), clears
// the scene, and carries the settings that a device or the build would give (version, paths, platform, model,
// URL redirects).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();

        public static string AppVersion = "1.0.0";
        public static string DataPath = Path.GetFullPath("Assets");
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "GamePersistentData");
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static string DeviceModel = "Linux PC";

        // URL prefix -> replacement, so a run points the code's fixed addresses at this machine.
        public static readonly Dictionary<string, string> UrlRedirects = new Dictionary<string, string>();

        // Runs once a frame after Update and the coroutines, before LateUpdate (tweens advance here).
        public static event Action<float> FrameUpdated;
        public static event Action SceneCleared;

        public static string MapUrl(string url)
        {
            foreach (KeyValuePair<string, string> pair in UrlRedirects)
            {
                if (url.StartsWith(pair.Key)) return pair.Value + url.Substring(pair.Key.Length);
            }
            return url;
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.realtimeSinceStartup += deltaTime;

            MonoBehaviour[] behaviours = s_Behaviours.ToArray();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.isActiveAndEnabled && !b.m_Started)
                {
                    b.m_Started = true;
                    b.SendMessage("Start");
                }
            }
            ForActive(behaviours, b => b.SendMessage("Update"));
            ForActive(behaviours, b => TickCoroutines(b, false));
            if (FrameUpdated != null)
            {
                try
                {
                    FrameUpdated(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            ForActive(behaviours, b => b.SendMessage("LateUpdate"));
            ForActive(behaviours, b => b.SendMessage("OnGUI"));
            ForActive(behaviours, b => TickCoroutines(b, true));

            foreach (KeyValuePair<Object, float> pair in s_Destroys.ToArray())
            {
                if (pair.Value > Time.time) continue;
                s_Destroys.Remove(pair);
                if (pair.Key) pair.Key.DestroyNow();
            }
        }

        // Steps frames until done() holds or the wall-clock limit passes (downloads run on other threads).
        public static bool StepUntil(Func<bool> done, float timeoutSeconds = 10f, float deltaTime = 1f / 60f)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > timeoutSeconds) return false;
                Step(deltaTime);
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go && go.transform.parent == null) go.DestroyNow();
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Destroys.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            PlayerPrefs.DeleteAll();
            if (SceneCleared != null) SceneCleared();
        }

        internal static void ScheduleDestroy(Object obj, float due)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, due));
        }

        private static void ForActive(MonoBehaviour[] behaviours, Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.isActiveAndEnabled && b.m_Started) action(b);
            }
        }

        private static void TickCoroutines(MonoBehaviour b, bool endOfFrame)
        {
            foreach (Coroutine c in b.m_Coroutines.ToArray())
            {
                c.Tick(endOfFrame);
            }
        }
    }
}
