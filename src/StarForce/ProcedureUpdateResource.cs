/*
 * Runs the resource-update step of the startup state machine. On entry it either initialises
 * packaged resources directly, or fetches a version manifest and decides on a forced app update,
 * an optional one, or none. After that it checks and downloads changed resource files. Download
 * events from the resource manager feed a per-file byte list that drives the slider, the label and
 * the loading bar. Failed manifest requests retry on a timer, and the fifth and tenth attempts
 * show a restart dialog. Every success path ends in ProcessUpdateAllComplete, whose static flag
 * OnUpdate polls to move on to ProcedurePreload.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine.Networking;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using GameFramework;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Resource;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;
using LitJson;

namespace StarForce
{
    /// <summary>
    /// The procedure manager calls OnEnter, then OnUpdate every frame, and OnLeave when ChangeState
    /// moves on to another procedure.
    /// </summary>
    public class ProcedureUpdateResource : ProcedureBase
    {
        /// <summary>
        /// The statics are reset in OnEnter. m_UpdateAllComplete is the only condition OnUpdate
        /// checks before leaving this procedure.
        /// </summary>
        public static bool m_UpdateAllComplete = false;
        public static int m_UpdateCount = 0;
        /// <summary>
        /// Total compressed bytes to download, taken from the resource check; it is the divisor for
        /// every progress ratio in RefreshProgress.
        /// </summary>
        private long m_UpdateTotalZipLength = 0;
        public static int m_UpdateSuccessCount = 0;
        /// <summary>
        /// The update screen instance, its slider and its label are set only when an app update is
        /// offered, so RefreshProgress tests them before use.
        /// </summary>
        private GameObject updateGo;
        private Text lblProgress;
        private Slider vSlider;

        private float maxResVersion;
        /// <summary>
        /// The restart dialog is taken from ResLoading once and reused; its buttons are looked up
        /// again and rewired on every RestartLoad call.
        /// </summary>
        private GameObject restartGo;
        private   Transform restartTran;
        private Transform btnRestartTran;
        private Transform btnCancelTran;

        public override bool UseNativeDialog
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Counters are cleared on every entry because the static ones keep their values from any
        /// earlier run. Each event subscribed here is unsubscribed in OnLeave, so adding an event
        /// means changing both places.
        /// </summary>
        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            GameUtility.HideSplash();
            m_UpdateAllComplete = false;
            m_UpdateCount = 0;
            m_UpdateTotalZipLength = 0;
            m_UpdateSuccessCount = 0;
            m_UpdateLengthData.Clear();

            Debug.Log("-----------UpdateResource------------------onEnter--------");
            GameEntry.Event.Subscribe(ResourceUpdateStartEventArgs.EventId, OnResourceUpdateStart);
            GameEntry.Event.Subscribe(ResourceUpdateChangedEventArgs.EventId, OnResourceUpdateChanged);
            GameEntry.Event.Subscribe(ResourceUpdateSuccessEventArgs.EventId, OnResourceUpdateSuccess);
            GameEntry.Event.Subscribe(ResourceUpdateFailureEventArgs.EventId, OnResourceUpdateFailure);
            PlayerPrefs.GetInt("Downloaded", 1);

            // Outside the editor and in Package mode, bundled resources are only initialised and
            // the procedure finishes; every other mode goes through the manifest check and
            // download.
            if (!GameEntry.Base.EditorResourceMode && GameEntry.Resource.ResourceMode == GameFramework.Resource.ResourceMode.Package)
            {
                // 初始化资源
                GameEntry.Resource.InitResources(OnResourceInitComplete);
            }
            else
            {
                SendUrlStartCoroutine();
            }

        }
        private string path = "https://cdn.gamehost.example/apk/townFarm/Android/version.txt";
        /// <summary>
        /// Manifest fetched by SendUrlStartCoroutine. Its JSON maps onto VersionInfoSelf, of which
        /// serVersion, minAppVersion, maxAppVersion, des and downloadUrl are read.
        /// </summary>
        private string path_self = "https://cdn.gamehost.example/apk/townFarm/version.txt";
        /// <summary>
        /// Counts manifest requests across retries and decides when RestartLoad shows its dialog
        /// instead of another timed retry.
        /// </summary>
        int SendUrlStartCoroutineNum;
        void SendUrlStartCoroutine()
        {
            // The count rises before the request is sent, so the error callback of the fifth
            // request sees 5.
            SendUrlStartCoroutineNum++;
            Debug.Log("重新拉取次数: ---------------------------------- "+ SendUrlStartCoroutineNum.ToString());
            GameEntry.Instance.StartCoroutine(SendUrl(path_self, (string data) =>
            {
                Debug.Log(data);
                var updateJson = JsonMapper.ToObject<VersionInfoSelf>(data);
                string serVersion = updateJson.serVersion;
                string minAppVersion = updateJson.minAppVersion;//强更版本号
                string maxAppVersion = updateJson.maxAppVersion;//非强更版本号
                string des = updateJson.des;
                string downloadUrl = updateJson.downloadUrl;

                Debug.LogWarning("服务器最新版本号:" + serVersion);
                Debug.LogWarning("服务器强更版本号:" + minAppVersion);
                Debug.LogWarning("服务器非更新版本号:" + maxAppVersion);
                Debug.LogWarning("当前游戏版本号:" + Application.version);

                int updateTypeConfiguration = 0;
                // A minimum version at or above the running one forces an update (2); otherwise a
                // maximum at or above it offers an optional one (1). Example: running 1.2.0 with
                // minAppVersion 1.1.0 and maxAppVersion 1.3 gives 1, because 1.1 is lower while
                // 1.3 beats 1.2 at the second part.
                if (CompareVersion(minAppVersion, Application.version) || String.Compare(minAppVersion, Application.version) == 0)
                {
                    updateTypeConfiguration = 2;
                }
                else if (CompareVersion(maxAppVersion, Application.version) || String.Compare(maxAppVersion, Application.version) == 0)
                {
                    updateTypeConfiguration = 1;
                }
                if (updateTypeConfiguration > 0)
                {
                    PlayerPrefs.SetFloat("curResVersion", 1);
                    // Builds the update screen asynchronously; everything below runs in the load
                    // callback, so the fields it sets stay null until then.
                    ResourceManager.Load("Assets/Resources/Update.prefab", typeof(GameObject), obj =>
                    {
                        // Falls back to the copy under Resources when the ResourceManager load
                        // yields null.
                        if (obj == null)
                        {
                            obj = Resources.Load("Update") as GameObject;
                        }

                        updateGo = UnityEngine.Object.Instantiate(obj as GameObject);
                        updateGo.transform.SetParent(ResLoading.instance.transform);
                        // Zero offsets stretch the screen to fill its ResLoading parent.
                        updateGo.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                        updateGo.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                        updateGo.transform.localPosition = Vector3.zero;
                        updateGo.transform.localScale = Vector3.one;
                        var versionGo = updateGo.transform.Find("versionUpdate");
                        versionGo.gameObject.SetActive(false);
                        updateGo.transform.Find("restartUpdate").gameObject.SetActive(false);

                        var btn_versionUpdate = versionGo.Find("btnUpdate").GetComponent<Button>();

                        var resTran = updateGo.transform.Find("resUpdate");
                        resTran.gameObject.SetActive(true);
                        resTran.Find("bottomBg/lblPrompt/lbl").GetComponent<Text>().text = des;
                        vSlider = resTran.Find("bottomBg/btn/Slider").GetComponent<Slider>();
                        Button btn_update = resTran.Find("bottomBg/btn/btn_update").GetComponent<Button>();
                        btnCancelTran = resTran.Find("bottomBg/btn/btn_cancel");
                        Button btn_cancel = btnCancelTran.GetComponent<Button>();
                        lblProgress = vSlider.transform.Find("lbl_progress").GetComponent<Text>();
                        // The slider stays hidden until an Android download starts.
                        vSlider.gameObject.SetActive(false);

                        // An optional update can be skipped straight into the resource check. A
                        // forced one only swaps to the versionUpdate panel, whose button swaps
                        // back, so the player cannot get past it.
                        btn_cancel.onClick.AddListener(() =>
                        {
                            if (updateTypeConfiguration == 1)
                            {
                                updateGo.SetActive(false);
                                GameEntry.Resource.CheckResources(OnResourceCheckComplete);
                            }
                            else
                            {
                                resTran.gameObject.SetActive(false);
                                versionGo.gameObject.SetActive(true);

                            }
                        });

                        btn_versionUpdate.onClick.AddListener(() =>
                        {
                            resTran.gameObject.SetActive(true);
                            versionGo.gameObject.SetActive(false);
                        });

                        btn_update.onClick.AddListener(() =>
                        {
                            // Recursively removes everything under the persistent data path, on
                            // every platform, before the new build is fetched.
                            Directory.Delete(Application.persistentDataPath, true);
                            if (Application.platform == RuntimePlatform.Android)
                            {
                                btn_update.gameObject.SetActive(false);
                                btn_cancel.gameObject.SetActive(false);
                                // Joins the version parts into one integer for the APK download,
                                // so 1.3.5 becomes 135; a non-numeric part makes int.Parse throw.
                                string[] verSubAndroid = serVersion.Split('.');
                                string serverMaAndroid = "";
                                for (int i = 0; i < verSubAndroid.Length; i++)
                                {
                                    serverMaAndroid += verSubAndroid[i];
                                }
                                vSlider.gameObject.SetActive(true);
                                vSlider.value = 0;
                                SDKManager.instance.UpdateDownApk(downloadUrl, vSlider, lblProgress, int.Parse(serverMaAndroid));
                            }
                            else
                            {
                                Application.OpenURL(downloadUrl);
                            }
                        });

                    });
                }
                else
                {
                    // No app update applies, so the code goes straight to the resource check.
                    GameEntry.Resource.CheckResources(OnResourceCheckComplete);
                }
            }, (string data) => 
            {
              
                // Failures 5 and 10 open the restart dialog; every other failure schedules another
                // request through the timer.
                if (SendUrlStartCoroutineNum == 5 || SendUrlStartCoroutineNum == 10)
                {
                    RestartLoad();
                }
                else
                {
                    LateSendUrlStartCoroutine();
                }
            }));
        }

        /// <summary>
        /// Stops any pending retry before starting a new one, so at most one delayed
        /// SendUrlStartCoroutine call is pending at a time.
        /// </summary>
        void LateSendUrlStartCoroutine()
        {
            TimerManager.StopTimer(SendUrlStartCoroutine);
            TimerManager.StartTimer(SendUrlStartCoroutine, 2, false);
        }

        /// <summary>
        /// Hides the cancel button and centres the restart button; it does nothing before
        /// btnCancelTran has been found.
        /// </summary>
        void RestartHideCancel()
        {
            if (btnCancelTran)
            {
                btnCancelTran.gameObject.SetActive(false);
                btnRestartTran.localPosition = new Vector3(0, -95, 0);
            }
        }
        /// <summary>
        /// Shows the restart dialog, used after repeated manifest failures and after a failed
        /// resource update. Restart calls SDKManager.RestartGame(1); cancel hides the dialog and
        /// schedules another manifest request.
        /// </summary>
        void RestartLoad()
        {
            if (restartGo == null)
            {
                restartGo = ResLoading.instance.GetRestartGO();
           
            }
            restartGo.SetActive(true);
            restartTran = restartGo.transform.Find("restartUpdate");
            btnRestartTran = restartTran.Find("btnRestart");
            Button btnRestart = btnRestartTran.GetComponent<Button>();
            btnCancelTran = restartTran.Find("btnCancel");
            Button btnCancel = btnCancelTran.GetComponent<Button>();
            // At 10 only a centred restart button remains, and at 5 cancel is offered beside it.
            // Other counts, as after a failed resource update, keep the previous layout.
            if (SendUrlStartCoroutineNum == 10)
            {
                btnCancelTran.gameObject.SetActive(false);
                btnRestartTran.localPosition = new Vector3(0, -95, 0);
            }
            else if (SendUrlStartCoroutineNum == 5)
            {
                btnCancelTran.gameObject.SetActive(true);
                btnRestartTran.localPosition = new Vector3(210, -95, 0);
            }
                // Listeners are cleared before adding because the dialog object is reused; without
                // this, each call would stack another handler.
                btnCancel.onClick.RemoveAllListeners();
                btnCancel.onClick.AddListener(() =>
                {
                    restartGo.SetActive(false);
                    LateSendUrlStartCoroutine();
                });
              
       

            btnRestart.onClick.RemoveAllListeners();
            btnRestart.onClick.AddListener(() =>
            {
                Debug.Log("重启游戏");
                SDKManager.instance.RestartGame(1);
            });

          
        }
        /// <summary>
        /// Returns true only when serVersion is strictly newer, comparing dot-separated parts as
        /// numbers from the left. Missing or non-numeric parts of currVersion count as 0, and extra
        /// parts of currVersion are ignored. Examples: 1.10 against 1.9 is true, unlike a string
        /// comparison, and 1.2 against 1.2.5 is false. A non-numeric serVersion part throws
        /// FormatException.
        /// </summary>
        private bool CompareVersion(string serVersion, string currVersion)
        {
            string[] verSub = serVersion.Split('.');
            string[] versionCode = currVersion.Split('.');
            for (int i = 0; i < verSub.Length; i++)
            {
                string verCode = verSub[i];
                int serverMa = 0;
                int tm;
                if ((i < versionCode.Length) && (!string.IsNullOrEmpty(versionCode[i])) && (int.TryParse(versionCode[i], out tm)))
                {
                    serverMa = tm;
                }
                if (int.Parse(verCode) > serverMa)
                {
                    return true;
                }

                if (int.Parse(verCode) < serverMa)
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Coroutine wrapper around a GET request with a 30-second timeout. Any request error goes
        /// to callbackerror, and the body is decoded as UTF-8 and passed to callback only on HTTP
        /// 200. The using block disposes the request even on the yield break path.
        /// </summary>
        IEnumerator SendUrl(string url, Action<string> callback, Action<string> callbackerror)
        {
            using (UnityWebRequest www = UnityWebRequest.Get(url))
            {
                www.timeout = 30;
                yield return www.SendWebRequest();
                if (www.error != null)
                {
                    callbackerror(www.error);
                    Debug.Log(www.error);
                    yield break;
                }

                // url不存在直接返回
                if (www.responseCode == 200)
                {
                    byte[] results = www.downloadHandler.data;
                    callback(Encoding.UTF8.GetString(results, 0, results.Length));

                }
            }
        }

        /// <summary>
        /// Unsubscribes the four handlers added in OnEnter, so events from a later update cannot
        /// reach this procedure after it has left.
        /// </summary>
        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            GameEntry.Event.Unsubscribe(ResourceUpdateStartEventArgs.EventId, OnResourceUpdateStart);
            GameEntry.Event.Unsubscribe(ResourceUpdateChangedEventArgs.EventId, OnResourceUpdateChanged);
            GameEntry.Event.Unsubscribe(ResourceUpdateSuccessEventArgs.EventId, OnResourceUpdateSuccess);
            GameEntry.Event.Unsubscribe(ResourceUpdateFailureEventArgs.EventId, OnResourceUpdateFailure);

            base.OnLeave(procedureOwner, isShutdown);
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            // Completion is set from asynchronous callbacks; this poll moves the state machine to
            // ProcedurePreload on the first frame after the flag is set.
            if (!m_UpdateAllComplete)
            {
                return;
            }
            Debug.Log("m_UpdateAllComplete = "+ m_UpdateAllComplete);
            ChangeState<ProcedurePreload>(procedureOwner);
        }

        /// <summary>
        /// Downloads the files found by the resource check. On success the resource version and the
        /// Downloaded flag are written before completion, so they are saved only once every file
        /// has arrived.
        /// </summary>
        private void StartUpdateResources(object userData)
        {
            GameEntry.Resource.UpdateResources((result) => 
            {
                // A file still failed after its retries: keep the old version and offer retry or restart.
                if (!result)
                {
                    // Clearing the per-file list makes progress start from zero if the update runs
                    // again.
                    m_UpdateLengthData.Clear();
                    RestartLoad();
                    return;
                }
                //更新完成将最新的版本号存入
                PlayerPrefs.SetFloat("curResVersion", maxResVersion);
                if (updateGo)
                {
                    updateGo.SetActive(false);
                }
                PlayerPrefs.SetInt("Downloaded", 1);
                ProcessUpdateAllComplete();
            });
        }


        /// <summary>
        /// Stores the counts from the resource check. With nothing to download, it hides the update
        /// screen and does the same version and Downloaded writes as after a full download, all at
        /// once.
        /// </summary>
        private void OnResourceCheckComplete(bool needUpdateResources, int removedCount, int updateCount, long updateTotalLength, long updateTotalZipLength)
        {
            Debug.Log("updateCount:" + updateCount);
            m_UpdateCount = updateCount;
            m_UpdateTotalZipLength = updateTotalZipLength;

            if (m_UpdateCount <= 0)
            {
                //更新完成将最新的版本号存入
                PlayerPrefs.SetFloat("curResVersion", maxResVersion);
                if (updateGo)
                {
                    updateGo.SetActive(false);
                }
                PlayerPrefs.SetInt("Downloaded", 1);
                ProcessUpdateAllComplete();
                return;
            }

            StartUpdateResources(null);
        }
        /// <summary>
        /// One entry per file being downloaded, holding its bytes so far; RefreshProgress sums the
        /// lengths for overall progress.
        /// </summary>
        private List<UpdateLengthData> m_UpdateLengthData = new List<UpdateLengthData>();

        /// <summary>
        /// Always completes without downloading, because the count is forced to 0 before the test.
        /// </summary>
        private void OnResourceNoCheckComplete(bool needUpdateResources, int removedCount, int updateCount, long updateTotalLength, long updateTotalZipLength)
        {
            m_UpdateCount = 0;
            m_UpdateTotalZipLength = 0;
            if (m_UpdateCount <= 0)
            {
                ProcessUpdateAllComplete();
                return;
            }
            StartUpdateResources(null);
        }

        /// <summary>
        /// Adds an entry at length 0 for a new file. A file already in the list has its length
        /// reset to 0, so its earlier bytes are not counted twice.
        /// </summary>
        private void OnResourceUpdateStart(object sender, GameEventArgs e)
        {
            Debug.Log("OnResourceUpdateStart");
            ResourceUpdateStartEventArgs ne = (ResourceUpdateStartEventArgs)e;

            for (int i = 0; i < m_UpdateLengthData.Count; i++)
            {
                if (m_UpdateLengthData[i].Name == ne.Name)
                {
                    Debug.Log("Update resource " + ne.Name + " is invalid.");
                    m_UpdateLengthData[i].Length = 0;
                    RefreshProgress();

                    return;
                }
            }

            m_UpdateLengthData.Add(new UpdateLengthData(ne.Name));
        }

        /// <summary>
        /// Sets the file's byte count as data arrives; names not in the list are only logged.
        /// </summary>
        private void OnResourceUpdateChanged(object sender, GameEventArgs e)
        {
            Debug.Log("OnResourceUpdateChanged");
            ResourceUpdateChangedEventArgs ne = (ResourceUpdateChangedEventArgs)e;
            for (int i = 0; i < m_UpdateLengthData.Count; i++)
            {
                if (m_UpdateLengthData[i].Name == ne.Name)
                {
                    m_UpdateLengthData[i].Length = ne.CurrentLength;
                    RefreshProgress();
                    return;
                }
            }
            Debug.Log("Update resource " + ne.Name + " is invalid.");
        }

        /// <summary>
        /// Replaces the running count with the file's compressed size, which matches the divisor in
        /// RefreshProgress, and counts the success.
        /// </summary>
        private void OnResourceUpdateSuccess(object sender, GameEventArgs e)
        {
            Debug.Log("OnResourceUpdateSuccess");
            ResourceUpdateSuccessEventArgs ne = (ResourceUpdateSuccessEventArgs)e;

            Debug.Log("Update resource " + ne.Name + " success.");


            for (int i = 0; i < m_UpdateLengthData.Count; i++)
            {
                if (m_UpdateLengthData[i].Name == ne.Name)
                {
                    m_UpdateLengthData[i].Length = ne.ZipLength;
                    m_UpdateSuccessCount++;
                    RefreshProgress();
                    return;
                }
            }
            Debug.Log("Update resource " + ne.Name + " is invalid.");
        }

        private void OnResourceUpdateFailure(object sender, GameEventArgs e)
        {
            Debug.Log("OnResourceUpdateFailure");
            ResourceUpdateFailureEventArgs ne = (ResourceUpdateFailureEventArgs)e;
            // Once retries are used up, the failure is only logged and the entry keeps its partial
            // length.
            if (ne.RetryCount >= ne.TotalRetryCount)
            {
                Debug.LogError("Update resource " + ne.Name + " failure from " + ne.DownloadUri + " with error message " + ne.ErrorMessage + ", retry count " + ne.RetryCount.ToString() + ".");
                return;
            }

            Debug.LogError("Update resource " + ne.Name + " failure from " + ne.DownloadUri + " with error message " + ne.ErrorMessage + ", retry count " + ne.RetryCount.ToString() + ".");


            // While retries remain, the entry is removed, so its partial bytes drop out of the
            // progress until a new start event for that file adds it again.
            for (int i = 0; i < m_UpdateLengthData.Count; i++)
            {
                if (m_UpdateLengthData[i].Name == ne.Name)
                {
                    m_UpdateLengthData.Remove(m_UpdateLengthData[i]);
                    RefreshProgress();
                    return;
                }
            }
            Debug.Log("Update resource " + ne.Name + " is invalid.");
        }


        /// <summary>
        /// Package mode needs no download, so initialisation alone completes the procedure.
        /// </summary>
        private void OnResourceInitComplete()
        {
            ProcessUpdateAllComplete();
        }

        private void ProcessUpdateAllComplete()
        {
            m_UpdateAllComplete = true;
        }

       /// <summary>
       /// Sums the per-file bytes and divides by the total compressed size. Example: 3 MB
       /// downloaded out of 12 MB gives 0.25, a label of 25%, and a loading-bar caption ending in
       /// (3.00 MB/12.00 MB). The slider and label are null unless the update screen was built, and
       /// then only ResLoading shows progress.
       /// </summary>
       private void RefreshProgress()
        {
            int tempLength = 0;
            for (int i = 0; i < m_UpdateLengthData.Count; i++)
            {
                tempLength += m_UpdateLengthData[i].Length;
            }
            if (vSlider)
            {
                vSlider.value = (tempLength * 1f) / m_UpdateTotalZipLength;
            } 


            if (lblProgress)
            {
                // Rounds up, so 0.241 shows as 25%.
                lblProgress.text = Mathf.Ceil(vSlider.value * 100).ToString() + "%";
            }

            ResLoading.instance.fSetLoadPro(tempLength * 1f / m_UpdateTotalZipLength, "正在更新资源…(" + GetLengthString(tempLength) + "/" + GetLengthString((int)m_UpdateTotalZipLength) + ")");
        }

     /// <summary>
     /// Formats a byte count in 1024-based units with two decimals: 512 gives 512 Bytes, 1536 gives
     /// 1.50 KB and 5242880 gives 5.00 MB.
     /// </summary>
     private string GetLengthString(int length)
        {
            if (length < 1024)
            {
                return string.Format("{0} Bytes", length.ToString());
            }

            if (length < 1024 * 1024)
            {
                return string.Format("{0} KB", (length / 1024f).ToString("F2"));
            }

            if (length < 1024 * 1024 * 1024)
            {
                return string.Format("{0} MB", (length / 1024f / 1024f).ToString("F2"));
            }

            return string.Format("{0} GB", (length / 1024f / 1024f / 1024f).ToString("F2"));
        }

        /// <summary>
        /// Per-file progress record: the name is fixed at construction, and Length holds the bytes
        /// counted so far, starting at 0.
        /// </summary>
        private class UpdateLengthData
        {
            private readonly string m_Name;

            public UpdateLengthData(string name)
            {
                m_Name = name;
            }

            public string Name
            {
                get
                {
                    return m_Name;
                }
            }

            public int Length
            {
                get;
                set;
            }
        }
    }
}
