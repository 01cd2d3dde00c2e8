/*
 * Sends web requests from Lua one at a time and hands each reply to the Lua function Receive of
 * the global table named by LuaName. AddWebMsg posts a form at once when nothing is in flight and
 * queues it otherwise, with isReq marking the request in flight. Replies and failures come back as
 * framework events carrying the request id as user data, and each one clears isReq and sends the
 * next queued request. Init must run before AddWebMsg, since it creates the queue, subscribes the
 * handlers and looks up the Lua function.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using LitJson;
using UnityEngine;
using XLua;
using UnityGameFramework.Runtime;
using System.Text;
using Debug = UnityEngine.Debug;
using GameFramework.Event;

public class WebReqData
{
	public string id;
	public string data;
	public string token;
}

/// <summary>
/// Shape of a reply body as read by JsonUtility; data holds ciphered text until OnWebRequestSuccess
/// deciphers it.
/// </summary>
public class LuaReqData
{
	public int ret;
	public string data;
	public string msg;
}

/// <summary>
/// A request waiting in the queue; an empty id is only logged, and the request is still kept.
/// </summary>
public class LuaWebRequest {
    public string m_id;
    public string m_url;
    public Dictionary<string, string> m_request;
    public Action<string> m_callback;
    public LuaWebRequest(string id, string url, Dictionary<string, string> request, Action<string> callback = null) {
        if (string.IsNullOrEmpty(id)) {
            Printer.PrintYellow("发送协议号为空");
        }
        m_id = id;
        m_url = url;
        m_request = request;
        m_callback = callback;
    }
}

public class LuaWebMgr : SingletonCS<LuaWebMgr>
{
    private string LuaName = "Network";

    private int NetLose = 14;

    private string port = "8080";
    private string ip = "http://192.168.1.164";
    private string m_webUrl = "https://game.example/service/";

    private Action<string> mCallBack;
    /// <summary>
    /// True from the moment AddWebMsg sends until a success or failure event with a string id
    /// arrives, or until Clear.
    /// </summary>
    private bool isReq;
    public WebReqData CurReqData;
    private LuaTable m_scriptEnv;
    private LuaFunction FireMessage;
    private LuaFunction ReceiveNetMsg;
    private string m_socketUrl;
    private Queue<LuaWebRequest> m_queue;

	#region
	public class WebData
	{
		public ReqData data;
	}

	public class ReqData
	{
		public int code;
        public int data_version;
		public string token;
		public int userId;
	}
	#endregion

	public string SocketURL {
        get { return m_socketUrl; }
    }

    public string WebURL {
        get { return m_webUrl; }
    }

    public void SetWebUrl(string url) {
        m_webUrl = url;
    }

    public void SetSocketUrl(string url) {
        m_socketUrl = url;
    }

    public void SetIp(string ip) {
        this.ip = ip;
    }

    public void SetPort(string port) {
        this.port = port;
    }

    public override void Init()
    {
        CurReqData = null;
        isReq = false;
        m_queue = new Queue<LuaWebRequest>();
        GameEntry.Event.Subscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
        GameEntry.Event.Subscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
        InitLuaMsg();
    }

    public void SendDeviceinfo()
    {
        Debug.Log("------------SendDeviceinfo------------");
        JsonData jsonData = new JsonData();
        jsonData["imei"] = SystemInfo.deviceUniqueIdentifier;
    }

    public void InitLuaMsg()
    {
        m_scriptEnv = SingletonCS<XLuaMgr>.Instance.LuaEnv.Global.Get<LuaTable>(LuaName);
        //预先生成lua中解析数据方法
        FireMessage = m_scriptEnv.Get<LuaFunction>("Receive");
    }

    /// <summary>
    /// The dictionary entries become form fields, and the id travels as the request's user data so
    /// the handlers can pass it to the decipher step and to Lua.
    /// </summary>
    public void AddWebMsg(string id, string url, Dictionary<string, string> data) {
        Debug.Log(">>>>>>>>>>>id:"+ id + "   url:"+ url + "   data:"+ data);

        if (isReq == false) {
            isReq = true;
            WWWForm form = new WWWForm();
            foreach (var item in data) {
                form.AddField(item.Key,item.Value);
            }
            GameEntry.WebRequest.AddWebRequest(url, form, id);

        }
        else {
            LuaWebRequest web = new LuaWebRequest(id,url,data);
            m_queue.Enqueue(web);
        }
    }

    private bool CheckReq() {
        if (isReq == false)
            return true;
        return false;
    }

    /// <summary>
    /// Leaves the queue as it is; because isReq becomes false, the next AddWebMsg sends at once
    /// even if an earlier request is still unanswered.
    /// </summary>
    public void Clear() {
        CurReqData = null;
        mCallBack = null;
        isReq = false;
    }

    private void OnWebRequestSuccess(object sender, GameEventArgs e)
    {
		WebRequestSuccessEventArgs ne = (WebRequestSuccessEventArgs)e;
        // Any string user data is taken as a request of this manager, so isReq is cleared only for
        // those events.
        if (!(ne.UserData is string)) {
            return;
        }
        string id = (string)ne.UserData;
        isReq = false;
        byte[] result = ne.GetWebResponseBytes();
        string json = Encoding.UTF8.GetString(result);
        // An empty reply reaches no Lua handler, but the queue still moves on.
        if (string.IsNullOrEmpty(json) || json == "null")
        {
            Debug.LogError("web返回为空：" + id);
            if (m_queue.Count > 0) {
                LuaWebRequest web = m_queue.Dequeue();
                AddWebMsg(web.m_id, web.m_url, web.m_request);
            }
            return;
        }
        Debug.Log(" data " + json);
        LuaReqData info = JsonUtility.FromJson<LuaReqData>(json);
        // The request id is passed to the decipher step along with the text; an empty data field
        // is left as it is, so such a reply reaches Lua with data still empty.
        if (!string.IsNullOrEmpty(info.data)) {
            info.data = EncryptDecipherTool.Decipher(id, info.data);
        }
        Debug.Log(" info " + info.data);

        FireMessage.Call(id, info);

        // Queued requests are sent one per reply or failure, in first-in, first-out order.
        if (m_queue.Count > 0) {
            LuaWebRequest web = m_queue.Dequeue();
            AddWebMsg(web.m_id, web.m_url, web.m_request);
        }
    }

	private void OnWebRequestFailure(object sender, GameEventArgs e)
	{
		WebRequestFailureEventArgs ne = (WebRequestFailureEventArgs)e;
        // Failures of other senders (no string id) leave the request in flight alone.
        if (!(ne.UserData is string))
            return;
        // A failure of this manager's request clears the in-flight flag and sends the next queued one.
        isReq = false;
        if (m_queue.Count > 0) {
            LuaWebRequest web = m_queue.Dequeue();
            AddWebMsg(web.m_id, web.m_url, web.m_request);
        }
        if (ne.UserData != this)
            return;

        if (CurReqData == null)
            return;

        CurReqData = null;
	}

    /// <summary>
    /// Calls the stored callback at most once, clearing it after the call.
    /// </summary>
    void OnWebRequestCallBack(string json) {
        if (mCallBack != null) {
            mCallBack(json);
            mCallBack = null;
        }
    }

    /// <summary>
    /// Uses the same Lua Receive function as web replies, but with a numeric command and the text
    /// as given, with no deciphering.
    /// </summary>
    public void FireLuaMessage(int cmd, string json) {
        FireMessage.Call(cmd, json);
    }
}
