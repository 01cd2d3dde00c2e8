/*
 * Base component for windows managed by WindowManager. Init clears Closed and OnClose sets it, so
 * overrides must call the base to keep the flag right. The transform and the UIPanel are looked up
 * on first use and cached.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 窗口基类：WindowManager 打开、关闭和查找的窗口组件。
/// </summary>
public class WindowBase : MonoBehaviour
{
    private Transform m_CatchedTransform;
    private UIPanel m_UiPanel;

    public string WindowID { get; set; }

    public bool Closed { get; private set; }

    public GameObject MainObject
    {
        get
        {
            return gameObject;
        }
    }

    public Transform CatchedTransform
    {
        get
        {
            if (m_CatchedTransform == null)
            {
                m_CatchedTransform = transform;
            }
            return m_CatchedTransform;
        }
    }

    public UIPanel UiPanelScript
    {
        get
        {
            // A panel that is missing or destroyed compares equal to null, so the lookup repeats
            // on each access until one is found.
            if (m_UiPanel == null)
            {
                m_UiPanel = GetComponent<UIPanel>();
            }
            return m_UiPanel;
        }
    }

    public virtual void Init(params object[] args)
    {
        Closed = false;
    }

    public virtual void OnClose()
    {
        Closed = true;
    }
}
