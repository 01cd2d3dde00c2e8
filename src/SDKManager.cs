/*
 * Bridges the game to Android, with the component registering itself as instance in Awake.
 * UpdateDownApk downloads an APK in a coroutine, shows progress on the given Slider and Text,
 * writes the file to persistent storage and passes its path to a Java installer. RestartGame asks
 * the same Java class to restart the game. The coroutine ends if this object is destroyed or
 * deactivated.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 安卓 SDK 接口：刘海屏、下载安装新版 apk、重启游戏。
/// </summary>
public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Set by the latest Awake; null before any SDKManager has woken.
    /// </summary>
    public static SDKManager instance;

    /// <summary>
    /// 是否刘海屏
    /// </summary>
    public bool hasNotch;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 下载新版 apk，进度显示在滑动条和文字上，下载完成后交给安卓安装
    /// </summary>
    public void UpdateDownApk(string url, Slider slider, Text label, int version)
    {
        StartCoroutine(DownApk(url, slider, label, version));
    }

    private IEnumerator DownApk(string url, Slider slider, Text label, int version)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            AsyncOperation operation = www.SendWebRequest();
            while (!operation.isDone)
            {
                slider.value = www.downloadProgress;
                // downloadProgress runs from 0 to 1; 0.456 shows 45%.
                label.text = Mathf.Floor(www.downloadProgress * 100) + "%";
                yield return null;
            }
            // On failure it logs and stops: nothing is written and the slider keeps its last
            // value.
            if (www.error != null)
            {
                Debug.LogError("下载apk失败：" + www.error);
                yield break;
            }
            slider.value = 1;
            label.text = "100%";
            // Version 12 gives game_12.apk; File.WriteAllBytes overwrites an existing file of that
            // name.
            string apkPath = Application.persistentDataPath + "/game_" + version + ".apk";
            File.WriteAllBytes(apkPath, www.downloadHandler.data);
            AndroidJavaClass unionAndroid = new AndroidJavaClass("com.bytedance.android.UnionApplication");
            unionAndroid.CallStatic("installApk", apkPath, GameUtility.GetActivity());
        }
    }

    public void RestartGame(int type)
    {
        AndroidJavaClass unionAndroid = new AndroidJavaClass("com.bytedance.android.UnionApplication");
        unionAndroid.CallStatic("restartGame", type, GameUtility.GetActivity());
    }
}
