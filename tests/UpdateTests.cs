/*
 * Exercises the update procedure against a CDN folder on disk. The constructor redirects the CDN
 * prefix to that folder, and Launch writes version.txt with chosen bounds, sets the app version
 * and builds the scene with Build(true). Prompt finds the update dialog as the first direct child
 * of the loading object other than the restart dialog, and Click presses buttons by path. Tests
 * follow forced and optional prompts, the Android apk download, resource downloads with retries,
 * and the retry schedule when the CDN is unreachable.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using StarForce;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpdateTests : GameTest
{
    /// <summary>
    /// Folder CDN URLs are redirected to; its trailing slash lets paths be appended directly.
    /// </summary>
    private readonly string cdn;
    private LoadingScene scene;

    public UpdateTests()
    {
        cdn = Persistent + "-cdn/";
        Directory.CreateDirectory(cdn + "apk/townFarm/Android");
        // An empty list means no resource files to fetch unless a test writes its own.
        File.WriteAllText(cdn + "apk/townFarm/Android/resourcelist.json", "[]");
        EngineHost.UrlRedirects[LoadingScene.CdnPrefix] = cdn;
    }

    /// <summary>
    /// serVersion is always 1.2.3; min and max choose the prompt. Returns the prompt, or null when
    /// the update completes without one; Run's result is ignored so each test asserts itself.
    /// </summary>
    private Transform Launch(string app, string min, string max, string url = "https://example.com/game.apk")
    {
        File.WriteAllText(cdn + "apk/townFarm/version.txt", "{\"serVersion\":\"1.2.3\",\"minAppVersion\":\"" + min
            + "\",\"maxAppVersion\":\"" + max + "\",\"des\":\"New!\",\"downloadUrl\":\"" + url + "\"}");
        EngineHost.AppVersion = app;
        scene = LoadingScene.Build(true);
        Frames(1);
        Run(() => Prompt() != null || ProcedureUpdateResource.m_UpdateAllComplete);
        return Prompt();
    }

    private Transform Prompt()
    {
        // The restart dialog is also a direct child of the loading object, so it is excluded;
        // ResLoading.instance is checked because it may not exist yet.
        GameObject restart = ResLoading.instance ? ResLoading.instance.RestartGO : null;
        return scene.Loading.GetComponentsInChildren<Transform>()
            .FirstOrDefault(t => t.parent == scene.Loading.transform && t.gameObject != restart);
    }

    private static void Click(Transform root, string path)
    {
        // Invokes onClick directly, so the button need not be visible or receive input.
        root.Find(path).GetComponent<Button>().onClick.Invoke();
    }

    // Forced prompt; cancel and back; Update opens the download page off Android.
    [Fact]
    public void ForcedPromptCannotBeSkippedAndUpdateOpensTheDownloadUrl()
    {
        Transform update = Launch("1.0.0", "1.0.1", "2.0.0");
        Transform res = update.Find("resUpdate");
        Transform version = update.Find("versionUpdate");
        Assert.Equal("New!", res.Find("bottomBg/lblPrompt/lbl").GetComponent<Text>().text);
        Assert.False(version.gameObject.activeSelf);

        // Cancelling a forced prompt swaps to versionUpdate instead of closing, and its update
        // button brings the prompt back.
        Click(res, "bottomBg/btn/btn_cancel");
        Assert.True(version.gameObject.activeSelf && !res.gameObject.activeSelf);
        Click(version, "btnUpdate");
        Assert.True(res.gameObject.activeSelf && !version.gameObject.activeSelf);
        Click(res, "bottomBg/btn/btn_update");

        // Off Android the update button only opens the download URL.
        Assert.Contains("Log: Application.OpenURL https://example.com/game.apk", Logs);
    }

    // On Android the apk is downloaded with progress, saved and handed to the installer.
    [Fact]
    public void UpdateOnAndroidDownloadsTheApkAndInstallsIt()
    {
        File.WriteAllBytes(cdn + "game.apk", new byte[] { 1, 2, 3 });
        // The URL is under the CDN prefix, so the redirect serves the three-byte file; the
        // platform switches after Launch, so only the click runs as Android.
        Transform res = Launch("1.0.0", "1.0.0", "2.0.0", LoadingScene.CdnPrefix + "game.apk").Find("resUpdate/bottomBg/btn");
        EngineHost.Platform = RuntimePlatform.Android;
        Click(res, "btn_update");
        // The saved name joins the apk name with the digits of serVersion 1.2.3.
        string apk = Persistent + "/game_123.apk";
        Assert.True(Run(() => File.Exists(apk) && Logs.Any(l => l.Contains("installApk"))));

        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(apk));
        Assert.Contains("Log: AndroidJava com.bytedance.android.UnionApplication installApk (" + apk + ", currentActivity)", Logs);
        Assert.Equal(1f, res.Find("Slider").GetComponent<Slider>().value);
        Assert.Equal("100%", res.Find("Slider/lbl_progress").GetComponent<Text>().text);
        Assert.False(res.Find("btn_update").gameObject.activeSelf || res.Find("btn_cancel").gameObject.activeSelf);
    }

    // The version comparison: at or below min is forced, at or below max optional, numeric per part.
    [Theory]
    [InlineData("1.0.0", "1.0.0", "2.0.0", "forced")]
    [InlineData("1.2.0", "1.10.0", "2.0.0", "forced")]
    [InlineData("1.0.5", "1.0.0", "1.1.0", "optional")]
    [InlineData("1.1.0", "1.0.0", "1.1.0", "optional")]
    [InlineData("2.0.0", "1.0.0", "1.5.0", "none")]
    [InlineData("1.10.0", "1.9.0", "1.9.5", "none")]
    public void VersionCheckPicksThePrompt(string app, string min, string max, string expected)
    {
        // 1.2.0 is below 1.10.0 because 2 < 10, so forced; 1.10.0 exceeds 1.9.5 because 10 > 9, so
        // no prompt.
        Transform update = Launch(app, min, max);
        if (expected == "none")
        {
            Assert.Null(update);
            Assert.True(ProcedureUpdateResource.m_UpdateAllComplete);
            return;
        }
        Click(update, "resUpdate/bottomBg/btn/btn_cancel");
        Assert.Equal(expected == "forced", update.gameObject.activeSelf);
        // A forced prompt stays up and never completes, so its check gets only 0.5 s; an optional
        // one goes on to finish the resource check.
        Assert.Equal(expected == "optional", Run(() => ProcedureUpdateResource.m_UpdateAllComplete, expected == "optional" ? 10f : 0.5f));
    }

    // The optional prompt's cancel checks and downloads resources. A file failing all its tries keeps the
    // game on the restart dialog; its retry downloads what is left, then the preload reads the downloaded table.
    [Fact]
    public void ResourceUpdateDownloadsFilesAndPreloadUsesThem()
    {
        string table = "Assets/Tables/level_table.json", android = cdn + "apk/townFarm/Android/";
        string json = "{\"mlevel_tables\":[{\"Id\":7,\"lv_exp\":1.0}]}";
        // Each entry's length is the table JSON's length, so both files have equal sizes.
        Func<string, string, string> entry = (name, hash) => "{\"name\":\"" + name + "\",\"length\":" + json.Length + ",\"hash\":\"" + hash + "\"}";
        // The table entry carries the uppercase hex MD5 of its content, while x.txt gets hash 00
        // and at first no file.
        string md5 = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(json))), good = entry(table, md5);
        File.WriteAllText(android + "resourcelist.json", "[" + good + "," + entry("Assets/x.txt", "00") + "]");
        Directory.CreateDirectory(android + "Assets/Tables");
        File.WriteAllText(android + table, json);
        Transform update = Launch("1.0.5", "1.0.0", "1.1.0");
        Click(update, "resUpdate/bottomBg/btn/btn_cancel");

        GameObject restart = ResLoading.instance.RestartGO;
        // x.txt cannot be fetched, so after three tries, logged ending 1., 2. and 3., the update
        // stalls on the restart dialog.
        Assert.True(Run(() => restart.activeSelf));
        Assert.False(ProcedureUpdateResource.m_UpdateAllComplete);
        // One of two equal files is done: 0.5 on the slider, 50%, and json.Length of 2 ×
        // json.Length bytes in the tip.
        Assert.Equal(0.5f, update.Find("resUpdate/bottomBg/btn/Slider").GetComponent<Slider>().value);
        Assert.Equal("50%", update.Find("resUpdate/bottomBg/btn/Slider/lbl_progress").GetComponent<Text>().text);
        Assert.Equal("正在更新资源…(" + json.Length + " Bytes/" + 2 * json.Length + " Bytes)", scene.Panel.ui.GetChild("text").asTextField.text);
        Assert.Equal(new[] { "1.", "2.", "3." }, Logs.Where(l => l.StartsWith("Error: Update resource Assets/x.txt failure")).Select(l => l.Substring(l.Length - 2)));

        File.WriteAllText(android + "Assets/x.txt", json);
        File.WriteAllText(android + "resourcelist.json", "[" + good + "," + entry("Assets/x.txt", md5) + "]");
        // The dialog's cancel runs the version check again, so the optional prompt returns and
        // must be cancelled once more.
        Click(restart.transform, "restartUpdate/btnCancel");
        Assert.True(Run(() => Prompt() != null));
        Click(Prompt(), "resUpdate/bottomBg/btn/btn_cancel");
        Assert.True(Run(() => ProcedureUpdateResource.m_UpdateAllComplete));
        // Only x.txt is fetched this time, so the total is one file's length.
        Assert.Equal("正在更新资源…(" + json.Length + " Bytes/" + json.Length + " Bytes)", scene.Panel.ui.GetChild("text").asTextField.text);
        Assert.True(Run(() => scene.Done));
        // The preload reads the table from the persistent folder, so level Id 7 comes from the
        // downloaded file.
        Assert.Equal(json, File.ReadAllText(Path.Combine(Persistent, table)));
        Assert.Equal(7, DataManager.Instance.levelTableData.Single().Id);
    }

    // The CDN is down: retries every 2 s; restart dialog at the 5th (with cancel) and 10th failure.
    [Fact]
    public void UnreachableCdnRetriesThenOffersRestart()
    {
        // Port 9 on the local host refuses connections, so every fetch fails.
        EngineHost.UrlRedirects[LoadingScene.CdnPrefix] = "http://127.0.0.1:9/";
        scene = LoadingScene.Build(true);
        GameObject restart = ResLoading.instance.RestartGO;
        Transform dialog = restart.transform.Find("restartUpdate");
        Func<int> attempts = () => Logs.Count(l => l.Contains("重新拉取次数"));
        Assert.True(Run(() => Logs.Contains("Log: Cannot connect to destination host")));
        // 1.9 s after the first failure there is still one retry log and at 2.1 s two, fixing the
        // interval at 2 s.
        Frames(19, 0.1f);
        Assert.Equal(1, attempts());
        Frames(2, 0.1f);
        Assert.Equal(2, attempts());
        Assert.True(Run(() => restart.activeSelf, 20));
        Assert.Equal(5, attempts());
        Assert.True(dialog.Find("btnCancel").gameObject.activeSelf);

        // After cancel the retries resume; the dialog at the 10th failure has no cancel button.
        Click(dialog, "btnCancel");
        Assert.False(restart.activeSelf);
        Assert.True(Run(() => restart.activeSelf, 20));
        Assert.Equal(10, attempts());
        Assert.False(dialog.Find("btnCancel").gameObject.activeSelf);
        Click(dialog, "btnRestart");
        // Restart calls the Android restartGame method with 1.
        Assert.Contains("Log: AndroidJava com.bytedance.android.UnionApplication restartGame (1, currentActivity)", Logs);
    }
}
