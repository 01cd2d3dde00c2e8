/*
 * Loads the window prefabs named in a config list, then opens, reuses and hides window instances
 * under a child whose name starts with UIRoot. StartLoad runs a coroutine that loads each listed
 * prefab into the static WindowPrefabsInfo and shows progress until IsReady is set. OpenWindow
 * reuses a tracked instance with the same ID or instantiates the prefab, raises its sorting order,
 * parents it under uiRoot, calls Init and makes it current. The static methods all go through the
 * m_self set in Awake.
 */
using JetBrains.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 窗口管理器
/// </summary>
public class WindowManager : MonoBehaviour, PreloadInterFace
{
    private static Transform uiRoot;
    //当前窗口
    private WindowBase m_currentWindow;

    //是否在切换场景的时候保留
    public bool IsRetain;

    public AudioSource audioSource;
    /// <summary>
    /// 自定义光标的物体
    /// </summary>
    private GameObject m_cursorPanel;

    /// <summary>
    /// 第一个窗口
    /// </summary>
    public string FirstWindow;

    #region static fild
    //UI管理器单例
    private static WindowManager m_self = null;

    //窗口预制件信息
    private static Dictionary<string, object> WindowPrefabsInfo = new Dictionary<string, object>();

    //窗口Z值记录
    private static int zOrderRecord = 0;
    #endregion

    #region static prop
    //返回单例
    public static WindowManager Instance
    {
        get
        {
            return m_self;
        }
    }
    //当前窗口
    public WindowBase CurrentWindow
    {
        get
        {
            return m_currentWindow;
        }
    }
    public string CurrentWindowName
    {
        get
        {
            // Throws if no window has been opened yet, since m_currentWindow starts null.
            return m_currentWindow.WindowID;
        }
    }
    #endregion

    #region Public method
    public bool IsReady { get; private set; }
    public void StartLoad()
    {
        GameUtility.HideSplash();
        audioSource.Stop();
        StartCoroutine(LoadWindowAsset(() =>
        {
        }));
    }
    IEnumerator LoadWindowAsset(Action callBack)
    {
        // Placeholder until the list is read, so early progress shows 0 instead of dividing by
        // zero.
        int maxResCount = 999;
        int loadedResCount = 0;
        ResourceManager.Load(AssetUtility.GetConfig("UIPath"), (obj) =>
        {
            // Each non-empty line is key=path; for example "A=ui/a" loads ui/a under the key A. A
            // line without = makes tmp[1] throw.
            string[] str = (obj as TextAsset).text.Split(new string[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            int allCount = str.Length;
            maxResCount = allCount;
            for (int i = 0; i < str.Length; i++)
            {
                str[i] = str[i].Replace("\r", "");
                string[] tmp = str[i].Split(new string[] { "=" }, StringSplitOptions.None);
                Debug.Log("str[1]:" + tmp[1]);
                ResourceManager.Load(tmp[1], (go) =>
                {
                    var tmpGO = go as GameObject;
                    if (tmpGO == null)
                        Printer.PrintBlue("加载窗口失败" + tmp[0]);
                    else
                    {
                        // A key listed twice makes Add throw, because the dictionary is static and
                        // its keys must be unique.
                        WindowPrefabsInfo.Add(tmp[0], tmpGO);
                    }
                    // Counted whether or not the load worked, so a missing prefab is logged
                    // without stalling readiness.
                    loadedResCount++;
                    allCount--;
                    if (allCount <= 0)
                    {
                        m_self.IsReady = true;
                        if (callBack != null)
                        {
                            callBack();
                        }
                        Debug.Log("窗口资源加载完毕！！");
                    }
                });
            }
        });
        while (true)
        {
            // With 4 listed prefabs and 1 loaded, this shows 0.25 as a whole percentage.
            ResLoading.instance.fSetLoadPro((float)loadedResCount / maxResCount, string.Format("正在加载资源...{0:P0}", ((float)loadedResCount / maxResCount)));
            if (m_self.IsReady)
                break;
            yield return null;
        }
    }


    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="type">窗口类型</param>
    /// <param name="args">传给窗口的参数</param>
    /// <param name="closeOther">是否关闭其他窗口</param>
    /// <param name="callback">窗口创建好以后的回调</param>
    /// <returns>创建的窗口组件</returns>
    public static WindowBase OpenWindow(String type, bool closeOther, [CanBeNull] WindowBaseDelegate callback, params object[] args)
    {
        Debug.Log("打开窗口" + type);
        if (!WindowPrefabsInfo.ContainsKey(type) || m_self == null)
        {
            Debug.LogError("No such type window. TypeID = " + type);
            return null;
        }
        GameObject window = null;
        WindowBase win = null;
        int length = 0;
        // A matching instance is reactivated and reused, and length is set to 1. With closeOther,
        // every non-matching tracked window is deactivated.
        for (int i = 0; i < m_self.m_windowGoList.Count; ++i)
        {
            WindowBase w = m_self.m_windowGoList[i];
            if (w.WindowID == type)
            {
                win = w;
                window = win.MainObject;
                length = 1;
                window.SetActive(true);
            }
            else if (closeOther)
            {
                w.gameObject.SetActive(false);
            }
        }
        if (length == 0)
        {
            UnityEngine.Object obj = (UnityEngine.Object)WindowPrefabsInfo[type];
            if (obj != null)
            {
                // 创建一个窗口游戏对象
                window = GameObject.Instantiate(obj) as GameObject;
            }
        }

        if (window == null)
        {
            return null;
        }
        // Only new instances are checked for a WindowBase on their root; one without it is
        // destroyed and never tracked.
        if (length == 0)
        {
            // 将窗口组件找出来
            win = window.GetComponent<WindowBase>();
            if (win != null)
            {
                win.WindowID = type;
            }
            else
            {
                // 没有窗口组件脚本，找不到窗口
                UnityEngine.Object.Destroy(window);
                return null;
            }

            //将新建的加入到list
            m_self.m_windowGoList.Add(win);
        }
        win.gameObject.SetActive(true);
        // zOrderRecord is static and never goes down, so each open, reuse included, sorts above
        // every earlier one: the first gets 0, the next 1.
        win.UiPanelScript.SetSortingOrder(zOrderRecord++, true);
        // 调整窗口父子关系
        SetWindowParent(win);



        //调用窗口的初始化方法
        win.Init(args);
        if (callback != null)
        {
            callback(win);
        }

        // Reset after reparenting so the window sits at the origin of uiRoot.
        window.transform.localPosition = Vector3.zero;
        m_self.m_currentWindow = win;
        return win;
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="Window">要关闭的窗口</param>
    public static void CloseWindow(WindowBase window)
    {
        // Nothing is closed before the first OpenWindow, since m_currentWindow is still null then.
        if (m_self == null || m_self.m_currentWindow == null || window == null)
            return;
        // The window stays tracked, so the next OpenWindow for its ID reactivates it;
        // CurrentWindow is not changed.
        window.MainObject.SetActive(false);
        //如果窗口没有关闭
        if (!window.Closed)
            window.OnClose();
    }
    #endregion

    #region Mono method
    private void Awake()
    {
        // The newest manager wins: an earlier one is destroyed along with its whole GameObject.
        if (m_self != null)
            DestroyImmediate(m_self.gameObject);
        m_self = this;
        if (IsRetain)
            DontDestroyOnLoad(gameObject);
        var count = this.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform child = this.transform.GetChild(i);
            // Every child checked needs a name of at least six characters for Substring(0, 6).
            if (child.name.Substring(0, 6).CompareTo("UIRoot") == 0)
            {
                uiRoot = child;
                break;
            }
        }
    }

    #endregion
    /// <summary>
    /// 从窗口管理中将窗口删除
    /// </summary>
    private void RemoveWindow(WindowBase win)
    {
        // Once a window is removed, OpenWindow for that ID instantiates a fresh copy, since reuse
        // only scans this list.
        if (win != null && m_windowGoList.Contains(win))
        {
            m_windowGoList.Remove(win);
        }
    }
    #region Private method
    private static void SetWindowParent(WindowBase window)
    {
        if (window == null)
        {
            Debug.Log("窗口不存在");
            return;
        }
        // false keeps the window's local position, rotation and scale instead of its world ones.
        window.CatchedTransform.SetParent(uiRoot, false);

       
    }

    //将窗口管理器中的窗口都放在list里面
    private List<WindowBase> m_windowGoList = new List<WindowBase>();

    //得到窗口通过窗口GameObject
    public static WindowBase GetWindow(GameObject go)
    {
        if (go == null)
            return null;
        var window = go.GetComponent<WindowBase>();
        if (window == null)
        {
            Transform parent = go.transform.parent;
            // Walks up to the nearest ancestor with a WindowBase, and returns null if none has
            // one.
            while (parent != null && window == null)
            {
                window = parent.gameObject.GetComponent<WindowBase>();
                parent = parent.parent;
            }
        }
        return window;
    }
    //通过窗口类型，得到窗口组件
    public static WindowBase GetWindow(string winType)
    {
        if (m_self != null)
        {
            for (int i = 0, cnt = m_self.m_windowGoList.Count; i < cnt; i++)
            {
                WindowBase w = m_self.m_windowGoList[i];
                if (w != null && w.WindowID == winType)
                {
                    return w;
                }
            }
        }
        return null;
    }
    public static WindowBase GetCurrentWindow()
    {
        // Unlike the other static methods, this does not check m_self, so it needs a manager
        // instance.
        return m_self.CurrentWindow;
    }

    public static void HideUI()
    {
        if (m_self != null)
        {
            // Hides every window along with it, since uiRoot is a child of this object.
            m_self.gameObject.SetActive(false);
        }
    }
    public static void ShowUI()
    {
        if (m_self != null)
        {
            m_self.gameObject.SetActive(true);
        }
    }
    #endregion
}
