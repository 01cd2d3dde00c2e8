/*
 * Fills a cache of Lua script bytes keyed by module name and serves it to an xLua LuaEnv through
 * CustomLoaderMethod. In editor resource mode, StartLoad initializes at once. Otherwise it loads a
 * path list, requests each script asset and counts LoadCount down on success or failure. When the
 * count reaches zero, Init builds a new LuaEnv, runs Common/entry and keeps
 * MessageManager.FireMessage for FirLuaMsg.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
public class XLuaMgr : SingletonCS<XLuaMgr>, PreloadInterFace
{

    #region Fileld

    private Dictionary<string, byte[]> m_CachedLuaScripts = new Dictionary<string, byte[]>();
    private LuaEnv mluaEnv;
    private LuaTable msgluaTable;
    private LuaFunction mFireMsgFunc;

    private static bool isStart;
    #endregion

    #region Property
    public LuaEnv LuaEnv
    {
        get
        {
            return mluaEnv;
        }
    }
    public static bool IsStart
    {
        get
        {
            return isStart;
        }
        set
        {
            isStart = value;
        }
    }
    #endregion

    #region Public Method

    public void Init()
    {
        CreateLuaEnv();
        IsStart = false;
        mluaEnv.AddBuildin("rapidjson", XLua.LuaDLL.Lua.LoadRapidJson);

        // The require goes through CustomLoaderMethod with the name Common/entry, which must be a
        // cache key.
        mluaEnv.DoString("require \"Common/entry\"", "chunk");
        // The entry script must define a global MessageManager table, or the next line has no
        // table to read from.
        msgluaTable = SingletonCS<XLuaMgr>.Instance.LuaEnv.Global.Get<LuaTable>("MessageManager");
        mFireMsgFunc = msgluaTable.Get<LuaFunction>("FireMessage");
        SingletonCS<LuaWebMgr>.Instance.Init();

    }

    /// <summary>
    /// 创建LuaEnv
    /// </summary>
    private void CreateLuaEnv()
    {
        if (mluaEnv != null)
        {
            // A repeated Init disposes the old environment; the table and function below are then
            // taken from the new one.
            mluaEnv.Dispose();
        }
        mluaEnv = new LuaEnv();
        mluaEnv.AddLoader(CustomLoaderMethod);
    }

    public void LoadString(string str)
    {
        mluaEnv.DoString(str, "chunk");
    }

    public byte[] CustomLoaderMethod(ref string fileName)
    {
        byte[] ret;
        // For a missing name, ret stays null; the name is logged and null is returned to xLua.
        m_CachedLuaScripts.TryGetValue(fileName, out ret);
        if (ret == null)
        {
            Debug.LogError("没有找到lua文件：" + fileName);
        }
        return ret;
    }

    public void FirLuaMsg(string id, params object[] args)
    {
        if (mFireMsgFunc != null)
        {
            // Lua receives two values: id, and the args array as a single argument.
            mFireMsgFunc.Call(id, args);
        }
    }
    #endregion

    #region PreloadInterface
    public bool IsReady { get; private set; }

    public void StartLoad()
    {
        LoadLua();
    }

    private void LoadLua()
    {
        //编辑器资源模式下不加载AB
        if (GameEntry.Base.EditorResourceMode)
        {
            IsReady = true;
            Init();
        }
        else
            ResourceManager.Load(AssetUtility.GetConfig("LuaPath"), LoadLuaPathListComplete);
    }
    int LoadCount;
    private void CheckLoadOk()
    {
        if (LoadCount <= 0)
        {
            Debug.Log("加载成功");
            IsReady = true;
            Init();
        }
    }
    #endregion

    private void LoadLuaPathListComplete(object obj)
    {
        var allText = obj as TextAsset;
        string[] path = allText.text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        Debug.Log("-----------luaPaht:" + allText.text);
        // Lines are split on CRLF only. Blank ones, such as the one after a trailing CRLF, are
        // subtracted here so they are never waited for. For example, "a\r\nb\r\n" gives 3 entries
        // and a count of 2.
        LoadCount = path.Length;
        string pathTmp = "";
        for (int i = 0; i < path.Length; i++)
        {
            if (string.IsNullOrEmpty(path[i]))
            {
                LoadCount--;
                continue;
            }
            Debug.Log("--------path:" + path[i]);
            pathTmp = path[i].Replace("\\", "/");
            GameEntry.Resource.LoadAsset(pathTmp, new GameFramework.Resource.LoadAssetCallbacks(LoadLuaTextAssetSuccess, LoadLuaTextAssetFailure));

        }
    }

    private void LoadLuaTextAssetSuccess(string assetName, object asset, float duration, object userData)
    {
        TextAsset textAsset = asset as TextAsset;
        if (textAsset == null)
        {
            throw new GameFramework.GameFrameworkException("The loaded asset should be a text asset.");
        }
        // Example: Assets/Art/Lua/Common/entry.lua.txt becomes the key Common/entry, the name that
        // require uses.
        string key = assetName.Replace("Assets/Art/Lua/", "").Replace(".lua.txt", "");
        // When two assets give the same key, the first one is kept.
        if (!m_CachedLuaScripts.ContainsKey(key))
        {
            m_CachedLuaScripts.Add(key, textAsset.bytes);
        }
        LoadCount--;
        CheckLoadOk();
        ResourceManager.UnLoadAsset(asset);
    }
    private void LoadLuaTextAssetFailure(string assetName, GameFramework.Resource.LoadResourceStatus status, string errorMessage, object userData)
    {
        Debug.LogError("资源加载失败  status ：" + status + "   errorMessage : " + errorMessage + "   assetName:" + assetName);
        // A failed script still counts down, so the rest can finish loading; requiring it later
        // logs it as not found.
        LoadCount--;
        CheckLoadOk();
    }
}
