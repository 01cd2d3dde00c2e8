/*
 * Runs timers on Unity frames. StartTimer creates the manager object on first use and adds a
 * timer. Update counts each timer down by deltaTime and fires it at zero or below, reloading loops
 * by one interval and dropping one-shots. StopTimer removes every timer with that callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计时器：按帧计时，到时回调；自己创建一个物体来接收 Update。
/// </summary>
public class TimerManager : MonoBehaviour
{
    private class Timer
    {
        public TimerCallBack callback;
        public float interval;
        public float remain;
        public bool loop;
    }

    private static TimerManager m_Instance;
    private List<Timer> m_Timers = new List<Timer>();

    public static void StartTimer(TimerCallBack callback, float seconds, bool loop)
    {
        if (m_Instance == null)
        {
            m_Instance = new GameObject("TimerManager").AddComponent<TimerManager>();
        }
        // Duplicates are allowed: the same callback added twice fires twice, and StopTimer removes
        // both.
        m_Instance.m_Timers.Add(new Timer { callback = callback, interval = seconds, remain = seconds, loop = loop });
    }

    public static void StopTimer(TimerCallBack callback)
    {
        if (m_Instance != null)
        {
            m_Instance.m_Timers.RemoveAll(t => t.callback == callback);
        }
    }

    private void Update()
    {
        // Iterates over a copy, so callbacks may add or stop timers without breaking the loop. A
        // later timer stopped by an earlier callback still runs this frame.
        foreach (Timer timer in m_Timers.ToArray())
        {
            timer.remain -= Time.deltaTime;
            if (timer.remain > 0)
            {
                continue;
            }
            if (timer.loop)
            {
                // Adds only one interval. With interval 0.1 and a 0.35 s frame, remain ends at
                // -0.15, so the timer fires once now and again next frame.
                timer.remain += timer.interval;
            }
            else
            {
                m_Timers.Remove(timer);
            }
            timer.callback();
        }
    }
}
