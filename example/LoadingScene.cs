// The loading scene as Unity would load it: a GameEntry object, the loading view with ResLoading and its
// inactive restart dialog, a WindowManager with its music source and UI root, and a LuaTimerManager.
using FairyGUI;
using GameFramework.Resource;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class LoadingScene
{
    // The code's fixed CDN address; a run redirects it with EngineHost.UrlRedirects.
    public const string CdnPrefix = "https://cdn.gamehost.example/";

    public UIPanel Panel;
    public GameObject Loading;
    public WindowManager Windows;

    /// <summary>
    /// Builds the scene in dependency order. AddComponent runs each component's Awake at once, so
    /// GameEntry's Awake has already filled GameEntry.Resource before the next lines set its mode
    /// and update URI. In the same way, WindowManager's Awake has run before audioSource and
    /// FirstWindow are assigned.
    /// </summary>
    public static LoadingScene Build(bool updatable)
    {
        LoadingScene scene = new LoadingScene();
        GameObject entry = new GameObject("GameEntry");
        entry.AddComponent<GameEntry>();
        GameEntry.Resource.ResourceMode = updatable ? ResourceMode.Updatable : ResourceMode.Package;
        GameEntry.Resource.UpdatePrefixUri = CdnPrefix + "apk/townFarm/Android";

        scene.Loading = new GameObject("Loading");
        scene.Panel = scene.Loading.AddComponent<UIPanel>();
        scene.Panel.packageName = "loading";
        scene.Panel.componentName = "Main";
        ResLoading resLoading = scene.Loading.AddComponent<ResLoading>();
        // Cloned from the Resources prefab "Update" and kept inactive. Describe lists its children
        // only while both they and it are active, because GetComponentsInChildren skips inactive
        // objects by default.
        GameObject restart = Object.Instantiate((GameObject)Resources.Load("Update"));
        restart.SetActive(false);
        restart.transform.SetParent(scene.Loading.transform, false);
        resLoading.RestartGO = restart;

        GameObject windows = new GameObject("WindowManager");
        // Created before the WindowManager component is added, so it already exists when that
        // component's Awake runs.
        new GameObject("UIRoot").transform.SetParent(windows.transform, false);
        AudioSource music = windows.AddComponent<AudioSource>();
        scene.Windows = windows.AddComponent<WindowManager>();
        scene.Windows.audioSource = music;
        scene.Windows.FirstWindow = "GameMainWindow";

        new GameObject("LuaTimerManager").AddComponent<LuaTimerManager>();
        return scene;
    }

    /// <summary>
    /// True once WindowManager is ready and some window is current, which happens when
    /// ProcedurePreload opens FirstWindow.
    /// </summary>
    public bool Done
    {
        get { return WindowManager.Instance.IsReady && WindowManager.GetCurrentWindow() != null; }
    }

    // The loading view's text or percent, and the update dialog's visible parts.
    public string Describe()
    {
        string view = "";
        // Until GameEntry exists and the first frame has passed, the FairyGUI panel is not read
        // and the view part stays empty.
        if (GameEntry.Instance != null && Time.frameCount > 1)
        {
            GTextField text = Panel.ui.GetChild("text").asTextField;
            GTextField num = Panel.ui.GetChild("progressbarNum").asTextField;
            // The status text wins over the percent; with neither visible, this part is empty.
            view = text.visible ? text.text : num.visible ? num.text : "";
        }
        foreach (Transform dialog in Loading.GetComponentsInChildren<Transform>())
        {
            // Keeps only grandchildren of Loading, that is, the children of the restart object.
            // Loading itself is a root, so the null check skips it.
            if (dialog.parent == null || dialog.parent.parent != Loading.transform) continue;
            view += " | " + dialog.name;
            Text label = dialog.name == "resUpdate" ? dialog.Find("bottomBg/lblPrompt/lbl").GetComponent<Text>() : null;
            if (label != null) view += " \"" + label.text + "\"";
            Transform slider = dialog.Find("bottomBg/btn/Slider");
            // Example: text "Loading" and an active resUpdate with prompt P and a visible slider
            // at 30% give Loading | resUpdate "P" 30%.
            if (slider != null && slider.gameObject.activeInHierarchy) view += " " + slider.Find("lbl_progress").GetComponent<Text>().text;
        }
        return view;
    }
}
