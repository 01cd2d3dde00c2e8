using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Instance is the most recently awakened loader.
/// </summary>
public class LoadUrlImag:MonoBehaviour
{
    public static LoadUrlImag Instance;
    private void Awake() 
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
       
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public class LoadModel
    {
        public int urlHash;
        public Sprite sprite;
        public CallBack mCallBack;
    }

    public Dictionary<int, LoadModel> modelDIc = new Dictionary<int, LoadModel>();

    public delegate void CallBack(Sprite sprite);
    /// <summary>
    /// Key is the url's MD5 as an int, the same in every run, and also names the PNG file, so the
    /// memory cache and the disk cache share one key. On a memory hit the callback runs at once;
    /// otherwise it runs later, and only on success.
    /// </summary>
    public void LoadRes(string url, CallBack callback)
    {
        //url的hashcode,也就是下次加载的模型Key
        var urlHash = System.Convert.ToInt32(GameUtility.MD5Encrypt(url).Substring(0, 8), 16);
        //是否已经加载过
        if (modelDIc.ContainsKey(urlHash))
        {
            Debug.Log("字典里有，从字典取");
            LoadModel model;
            modelDIc.TryGetValue(urlHash, out model);
            callback(model.sprite);
        }
        else
        {
            Debug.Log("字典里无，创建");
            var loadModel = new LoadModel();
            loadModel.urlHash = urlHash;
            loadModel.mCallBack = callback;

            // Example: a hash of -12345 gives persistentDataPath + "/-12345.png".
            string pngName = Application.persistentDataPath + "/" + urlHash + ".png";
            Debug.Log("pngName = " + pngName);
            //去本地取
            if (!File.Exists(pngName))
            {
                Debug.Log("无缓存，取网络");
                StartCoroutine(DownSprite(url, urlHash, loadModel));
            }
            else
            {
                Debug.Log("有缓存，取本地 ");
                StartCoroutine(DownSpriteLocal(pngName, urlHash, loadModel));
            }
        }
    }

    IEnumerator DownSpriteLocal(string path, int pngNameHash, LoadModel model)
    {
        UnityWebRequest wr = new UnityWebRequest("file:///" + path);
        DownloadHandlerTexture textureHandler = new DownloadHandlerTexture(true);
        wr.downloadHandler = textureHandler;
        yield return wr.SendWebRequest();
        if (!wr.isNetworkError)
        {
            Texture2D tex = textureHandler.texture;
            Debug.Log("tex =  " + tex.GetInstanceID());
            var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            model.sprite = sprite;
            // Two loads of one URL started before either finishes both get here, and Add would
            // throw on the second.
            if (!modelDIc.ContainsKey(pngNameHash))
            {
                modelDIc.Add(pngNameHash, model);
            }
            if (model.mCallBack != null)
            {
                model.mCallBack(sprite);
            }

        }
        else
        {
            Debug.Log("wr.isNetworkError =  " + wr.error);
        }
        wr.Dispose();
    }
    /// <summary>
    /// Writes the PNG to disk before the sprite is made, so the next run finds the file. On a network
    /// or HTTP error there is no file and no callback.
    /// </summary>
    IEnumerator DownSprite(string url, int pngNameHash, LoadModel model)
    {
        UnityWebRequest wr = new UnityWebRequest(url);
        DownloadHandlerTexture textureHandler = new DownloadHandlerTexture(true);
        wr.downloadHandler = textureHandler;
        yield return wr.SendWebRequest();
        if (!wr.isNetworkError && !wr.isHttpError)
        {
            Texture2D tex = textureHandler.texture;


            //缓存
            byte[] bytes = tex.EncodeToPNG();
            File.WriteAllBytes(Application.persistentDataPath + "/" + pngNameHash + ".png", bytes);


            var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

            model.sprite = sprite;
            if (!modelDIc.ContainsKey(pngNameHash))
            {
                modelDIc.Add(pngNameHash, model);
            }
            if (model.mCallBack != null)
            {
                model.mCallBack(sprite);
            }
        }
        wr.Dispose();
    }

}
