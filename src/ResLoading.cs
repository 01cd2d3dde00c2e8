/*
 * Drives a FairyGUI loading screen. On wake it clears the persistent data folder when the stored
 * app version differs from the running one, then registers the loading UI package, taking a
 * persistent-data copy over the bundled one. Once Lua calls LuaReady, it loads the main UI bundles
 * the same way, applies saved audio settings and hands the screen to the Lua LoadingPage table.
 * Progress goes to Lua's ChangeProgress when it exists, otherwise straight to the widgets. Remote
 * images for loaders are fetched at most once per URL into a static cache, and waiting loaders
 * poll that cache until their entry appears.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FairyGUI;
using UnityEngine.UI;
using XLua;
using LitJson;

public class ResLoading : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it pointing at the first.
    /// </summary>
    public static ResLoading instance;
    private GComponent mainView;

    private LuaFunction mluaStart;
    private LuaFunction mluaChangeProgress;
    private LuaTable mScriptEnv;
    public GameObject RestartGO;
    private string token;
    private int state;
    /// <summary>
    /// Finished downloads keyed by URL; a failed download stores NTexture.Empty, so any entry means
    /// the download has ended.
    /// </summary>
    public static Dictionary<string, NTexture> nTextureDic = new Dictionary<string, NTexture>();
    /// <summary>
    /// URLs whose download has started, so each URL is requested only once even if many loaders ask
    /// for it.
    /// </summary>
    public static List<string> texture_onLoad = new List<string>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        //在外面存一个版本号，如果版本号过小，说明安装过新包，需要更新本地的AB包
        bool ifClearDir = false;
        //检查本地外部存储路径版本号
        if (File.Exists(Application.persistentDataPath + "/abVersion.txt"))
        {
            string localVersion = File.ReadAllText(Application.persistentDataPath + "/abVersion.txt");
            //如果和appVersion不一致，清空缓存
            if (localVersion != Application.version)
            {
                ifClearDir = true;
            }
        }
        else
        {
            // A missing version file counts as a mismatch, so a first launch also clears the
            // folder.
            ifClearDir = true;
        }
        if (ifClearDir)
        {
            Debug.Log("版本不一致，清空AB包缓存");
            if (Directory.Exists(Application.persistentDataPath))
            {
                // Removes everything under persistent data, including any stored bundles, so the
                // later File.Exists checks fall back to the bundled copies.
                Directory.Delete(Application.persistentDataPath, true);
            }
            // Writing the current version after recreating the folder makes the next launch of the
            // same version skip the clearing.
            Directory.CreateDirectory(Application.persistentDataPath);
            FileStream versionFile = File.Create(Application.persistentDataPath + "/abVersion.txt");
            byte[] appVersionByte = System.Text.Encoding.UTF8.GetBytes(Application.version);
            versionFile.Write(appVersionByte, 0, appVersionByte.Length);
            versionFile.Close();
        }

        string AssetBundleRootPath = Application.dataPath + "/StreamingAssets/";
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the StreamingAssets files sit inside the package and are addressed
            // through this jar:file form.
            AssetBundleRootPath = "jar:file://" + Application.dataPath + "!/assets/";
        }
        AssetBundle loadAB = null;

        if (File.Exists(Application.persistentDataPath + "/fgui_loading.dat"))
        {
            loadAB = AssetBundle.LoadFromFile(Application.persistentDataPath + "/fgui_loading.dat");
        }
        else
        {
            loadAB = AssetBundle.LoadFromFile(AssetBundleRootPath + "fgui_loading.dat");
        }
        UIPackage.AddPackage(loadAB);
    }
    void Start()
    {
        mainView = this.GetComponent<UIPanel>().ui;
        // Design size 1080x1920, scaled so the width matches the screen.
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidth);
        mainView.MakeFullScreen();   //设置画布大小为全屏大小

        // Only musicVolume is checked, but both volumes default to 1 on first run.
        if (!PlayerPrefs.HasKey("musicVolume"))
        {
            PlayerPrefs.SetFloat("musicVolume", 1f);
            PlayerPrefs.SetFloat("soundVolume", 1f);
        }
    }

    public GameObject GetRestartGO()
    {
        return RestartGO;
    }

    public void LuaReady()
    {
        float loadStartTime = Time.time;
        Debug.Log("开始加载FGUI ASSETBUNDLE");
        string AssetBundleRootPath = Application.dataPath + "/StreamingAssets/";
        if (Application.platform == RuntimePlatform.Android)
        {
            AssetBundleRootPath = "jar:file://" + Application.dataPath + "!/assets/";
        }
        AssetBundle fguiAB = null;
        AssetBundle fguiResAB = null;
        AssetBundle fguiAniAB = null;
        if (File.Exists(Application.persistentDataPath + "/fgui_byte.dat"))
        {
            fguiAB = AssetBundle.LoadFromFile(Application.persistentDataPath + "/fgui_byte.dat");
        }
        else
        {
            fguiAB = AssetBundle.LoadFromFile(AssetBundleRootPath + "fgui_byte.dat");
        }
        if (File.Exists(Application.persistentDataPath + "/fgui_res.dat"))
        {
            fguiResAB = AssetBundle.LoadFromFile(Application.persistentDataPath + "/fgui_res.dat");
        }
        else
        {
            fguiResAB = AssetBundle.LoadFromFile(AssetBundleRootPath + "fgui_res.dat");
        }
        if (File.Exists(Application.persistentDataPath + "/fgui_ani.dat"))
        {
            fguiAniAB = AssetBundle.LoadFromFile(Application.persistentDataPath + "/fgui_ani.dat");
        }
        else
        {
            fguiAniAB = AssetBundle.LoadFromFile(AssetBundleRootPath + "fgui_ani.dat");
        }

        // The descriptor bundle and its resource bundle are registered as one package; the
        // animation bundle stands alone.
        UIPackage.AddPackage(fguiAB, fguiResAB);
        UIPackage.AddPackage(fguiAniAB);

        // Runs after the packages are added, since dialogs build from them.
        DialogManager.Instance.FGUI_Ready();
        Debug.Log("加载FGUI ASSETBUNDLE成功，耗时：" + (Time.time - loadStartTime) + "秒");

        WindowManager.Instance.audioSource.volume = PlayerPrefs.GetFloat("musicVolume");
        // Sound effects are only on or off: a saved value of 0.5 or lower disables them.
        if (PlayerPrefs.GetFloat("soundVolume") > 0.5)
        {
            FairyGUI.GRoot.inst.EnableSound();
        }
        else
        {
            FairyGUI.GRoot.inst.DisableSound();
        }

        mScriptEnv = SingletonCS<XLuaMgr>.Instance.LuaEnv.Global.Get<LuaTable>("LoadingPage");
        // Returning here leaves mluaChangeProgress null, so fSetLoadPro falls back to driving the
        // widgets itself.
        if (mScriptEnv == null)
        {
            Debug.LogError("没有找到Lua UI脚本！ResLoading");
            return;
        }
        mluaStart = mScriptEnv.Get<LuaFunction>("Start");
        mluaChangeProgress = mScriptEnv.Get<LuaFunction>("ChangeProgress");
        if (mluaStart != null)
        {
            mluaStart.Call(gameObject, mainView);
        }
    }

    #region UI方法
    /// <summary>
    /// pro is a fraction from 0 to 1.
    /// </summary>
    public void fSetLoadPro(float pro, string tip)
    {
        GProgressBar progressBar = mainView.GetChild("progressbar").asProgress;
        GTextField progressNum = mainView.GetChild("progressbarNum").asTextField;
        GTextField text = mainView.GetChild("text").asTextField;
        GImage progressImage =  progressBar.GetChild("n6").asImage;
        if (mluaChangeProgress != null)
        {
            // With a Lua handler the tip is ignored and Lua draws the progress.
            mluaChangeProgress.Call(pro);
            progressNum.visible = true;
            progressImage.visible = true;
            text.visible = false;
        }
        else
        {
            // For example, a bar max of 100 and pro 0.35 gives a value of 35, and the P0 format
            // shows it as a whole percentage.
            progressBar.value = progressBar.max * pro;
            // A tip containing the loading-resources phrase shows the percentage; any other tip
            // hides the number and bar image and shows the tip text.
            if (tip.IndexOf("正在加载资源") >= 0)
            {
                progressNum.visible = true;
                progressImage.visible = true;
                text.visible = false;
                progressNum.text = string.Format("{0:P0}", pro);
            }
            else
            {
                progressNum.visible = false;
                progressImage.visible = false;
                text.visible = true;
                text.text = tip;
            }
        }

    }

    public void SetGLoaderTexture(GLoader loader, string imgUrl)
    {
        if (nTextureDic.ContainsKey(imgUrl))
        {
            loader.texture = nTextureDic[imgUrl];
        }
        else
        {
            if (!texture_onLoad.Contains(imgUrl))
            {
                texture_onLoad.Add(imgUrl);
                StartCoroutine(DownLoadTexture(imgUrl));
            }
            // Each call starts its own waiter, so several loaders can wait on one download.
            StartCoroutine(WaitToSetTexture(loader, imgUrl));
        }

    }

    IEnumerator DownLoadTexture(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && www.error == null)
        {
            nTextureDic.Add(url, new NTexture(www.texture));
        }
        else
        {
            // Storing an empty texture ends the waiters' polling and keeps the URL from being
            // fetched again.
            nTextureDic.Add(url, NTexture.Empty);//empty防止重复访问接口
            Debug.Log("加载网络图片失败：" + url);
        }
        www.Dispose();
    }

    IEnumerator WaitToSetTexture(GLoader loader, string url)
    {
        do
        {
            // The wait comes before the first check, so even an already cached entry is applied
            // after at least 0.2 seconds.
            yield return new WaitForSeconds(0.2f);
        }
        while (!nTextureDic.ContainsKey(url));
        loader.texture = nTextureDic[url];
    }
    #endregion
}
