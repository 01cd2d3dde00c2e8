/*
 * Static helpers shared across the game. They cover deep-cloning objects, searching transform
 * hierarchies, AES, MD5 and RSA string encoding, and DOTween wrappers that move, scale, rotate or
 * recolor a transform and forward an optional completion callback. They also cover sound and music
 * playback, random picks, Android bridge calls made through AndroidJavaClass, and QR textures for
 * FairyGUI. Most methods stand alone; the shared state is the music AudioSource that PlayMusic
 * creates and SetMusicMute reads, and the activity that GetActivity caches on first use. Helpers
 * given a loop count of -1 loop forever, so their callbacks never run.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using DG.Tweening;
using FairyGUI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;
using Action = System.Action;
using Random = UnityEngine.Random;

public static class GameUtility
{
    public static bool isCanCloseUI;

    /// <summary>
    /// Deep copy by a round trip through DataContractSerializer built for the runtime type, so obj
    /// must not be null and its type must be serializable by data contracts; the stream is rewound
    /// to position 0 before reading, otherwise ReadObject would start at the end and find nothing.
    /// </summary>
    public static T SerializerClone<T>(T obj)
    {
        using (var ms = new MemoryStream())
        {
            var serializer = new DataContractSerializer(obj.GetType());
            serializer.WriteObject(ms, obj);
            ms.Seek(0, SeekOrigin.Begin);
            return (T) serializer.ReadObject(ms);
        }
    }

    /// <summary>
    /// Depth-first search by name. Transform.Find checks the direct children first; only when that
    /// fails does it recurse into each child in index order, returning the first match at any
    /// depth, or null when nothing matches.
    /// </summary>
    public static Transform FindChild(Transform parent, string childName)
    {
        var child = parent.Find(childName);
        if (!child)
            for (var i = 0; i < parent.childCount; i++)
            {
                child = FindChild(parent.GetChild(i), childName);
                if (child != null) return child;
            }
        else
            return child;

        return null;
    }

    /// <summary>
    /// Returns null both when no child has that name and when the found child lacks a component of
    /// type T.
    /// </summary>
    public static T FindChild<T>(Transform parent, string childName) where T : class
    {
        var child = FindChild(parent, childName);
        if (child == null) return null;

        return child.GetComponent<T>();
    }

    /// <summary>
    ///     加密
    /// </summary>
    /// <param name="toE"></param>
    /// <returns></returns>
    public static string Encrypt(string toE)
    {
        // The key is the UTF-8 bytes of a fixed literal, and Decrypt must use the same literal;
        // Rijndael accepts only 16, 24 or 32 key bytes, so the length of that string decides the
        // key size.
        var keys = Encoding.UTF8.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER");

        var rm = new System.Security.Cryptography.RijndaelManaged();
        rm.Key = keys;
        rm.Mode = System.Security.Cryptography.CipherMode.ECB;
        rm.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

        var ct = rm.CreateEncryptor();
        var byt = Encoding.UTF8.GetBytes(toE);
        // TransformFinalBlock pads with PKCS7, so the cipher text is always a whole number of
        // 16-byte blocks: a 5-byte input becomes 16 bytes, and a 16-byte input becomes 32.
        var resultArray = ct.TransformFinalBlock(byt, 0, byt.Length);

        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>
    ///     解密
    /// </summary>
    /// <param name="toD"></param>
    /// <returns></returns>
    public static string Decrypt(string toD)
    {
        var keys = Encoding.UTF8.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER");

        var rm = new System.Security.Cryptography.RijndaelManaged();
        rm.Key = keys;
        rm.Mode = System.Security.Cryptography.CipherMode.ECB;
        rm.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

        var cd = rm.CreateDecryptor();
        // Input must be Base64 text produced by Encrypt with the same key and mode; other input
        // throws from Base64 decoding or from PKCS7 unpadding.
        var byt = Convert.FromBase64String(toD);
        var resultArray = cd.TransformFinalBlock(byt, 0, byt.Length);

        return Encoding.UTF8.GetString(resultArray);
    }


    /// <summary>
    /// Returns the 16-byte MD5 hash of the UTF-8 bytes as 32 lowercase hex characters; MD5Sign
    /// gives the same digest in uppercase.
    /// </summary>
    public static string MD5Encrypt(string password)
    {
        var buffer = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(
            Encoding.GetEncoding("utf-8").GetBytes(password));

        var sb = new StringBuilder();

        foreach (var b in buffer)
        {
            sb.Append(b.ToString("x2"));
        }

        return sb.ToString();
    }

    public static string MD5Sign(string sign)
    {
        return MD5Encrypt(sign).ToUpper();
    }

    public static void DOLocalRotate(Transform tran, Vector3 rotation, float duration, Action callback)
    {
        tran.DOLocalRotate(rotation, duration).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public static void DOLocalRotate(Transform tran, Vector3 rotation, float duration, bool isLoop, Action callback)
    {
        // A loop count of -1 repeats forever, and Incremental adds the rotation again on each
        // cycle, so a looping spin keeps turning and OnComplete never fires; with isLoop false it
        // plays once and then calls back.
        tran.DOLocalRotate(rotation, duration).SetLoops(isLoop ? -1 : 1, LoopType.Incremental).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public static void DoLocalPath(Transform tran, Vector3[] path, float duration, Action callback)
    {
        // CatmullRom makes a smooth curve through the given points, and PathMode.Ignore leaves the
        // rotation unchanged while moving.
        tran.DOLocalPath(path, duration, PathType.CatmullRom, PathMode.Ignore).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    /// <summary>
    /// Both platform checks return constants instead of querying the runtime platform.
    /// </summary>
    public static bool IsAndroid()
    {
        return true;
    }

    public static bool IsIOS()
    {
        return false;
    }

    public static void DoLocalScale(Transform tran, Vector3 scale, float duration, int easeType = (int) Ease.Unset, int count = -1,
        Action callback = null)
    {
        // With the default count of -1 the Yoyo scale repeats forever and the callback never runs;
        // the ease arrives as an int and is cast back to the DOTween Ease enum.
        tran.DOScale(scale, duration).SetLoops(count, LoopType.Yoyo).SetEase((Ease) easeType).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public static void ClearTween(Transform tran)
    {
        // Kills every tween whose target is this transform.
        tran.DOKill();
    }

    public static void DoAlpha(Transform tran, Color toColor, float duration, Action callback = null)
    {
        // The transform must carry a MaskableGraphic such as an Image or Text, because the color
        // tween runs on that component.
        tran.GetComponent<MaskableGraphic>().DOColor(toColor, duration).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public static void DoJump(Transform tran, Vector3 endValue, float jumpPower, int numJump, float duration,
        Action callback = null)
    {
        tran.DOLocalJump(endValue, jumpPower, numJump, duration).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public static void DoMove(Transform tran, Vector3 endValue, float duration, bool isLocal, Action callback = null)
    {
        if (isLocal)
            tran.DOLocalMove(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (callback != null) callback();
            });
        else
            tran.DOMove(endValue, duration).OnComplete(() =>
            {
                if (callback != null) callback();
            });
    }

    public static void DoLocalScale(Transform tran, Vector3 endValue, float duration, Action callback = null)
    {
        tran.DOScale(endValue, duration).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public static void ValueTo(Image img, float duration)
    {
        // Tweens fillAmount from its current value to 1 through getter and setter lambdas; no
        // callback is attached and the tween cannot be chained.
        DOTween.To(() => img.fillAmount, (x) => img.fillAmount = x, 1f, duration).SetEase(Ease.Linear);
    }

    public static int RandomInt(int min, int max)
    {
        // Unity's integer Random.Range excludes max, so adding 1 makes both ends inclusive:
        // RandomInt(1, 6) returns 1 to 6.
        return Random.Range(min, max + 1);
    }

    public static float RandomFloat(float min, float max)
    {
        // The float overload of Random.Range includes both min and max.
        return Random.Range(min, max);
    }


    public static void PlaySound(AudioClip clip, float volume)
    {
        if (clip == null) return;
        // Each sound gets its own GameObject, destroyed after clip.length seconds so it lives just
        // long enough to finish; a spatialBlend of 0 plays it as 2D, whatever its position.
        var go = new GameObject();
        go.name = clip.name + "_sound";
        var audio = go.AddComponent<AudioSource>();
        audio.spatialBlend = 0.0f;
        audio.clip = clip;
        audio.volume = volume;
        audio.Play();
        GameObject.Destroy(go, clip.length);
    }

    public static AudioSource musiceAudio = null;

    public static void PlayMusic(AudioClip clip, float volume)
    {
        // One shared AudioSource is created on first use and reused afterwards, so starting new
        // music replaces the current clip; clip must not be null because its name is read at once.
        if (musiceAudio == null) musiceAudio = new GameObject().AddComponent<AudioSource>();

        musiceAudio.name = clip.name + "_music";
        musiceAudio.spatialBlend = 0.0f;
        musiceAudio.clip = clip;
        musiceAudio.volume = volume;
        musiceAudio.Play();
        musiceAudio.loop = true;
    }

    public static void SetMusicMute(bool isMute)
    {
        if (musiceAudio != null)
            musiceAudio.mute = isMute;
    }

    public static void LoadAnysAudioClip(string path, Action<AudioClip> callback)
    {
        var assetName = AssetUtility.GetMusicAsset(path);
        // Loading finishes through the callback rather than on return; callback must not be null,
        // and it receives null when the loaded object is not an AudioClip.
        ResourceManager.Load(assetName, typeof(AudioClip), obj =>
        {
            callback(obj as AudioClip);
        });
    }

    public static bool IsIphoneXOrMore()
    {
        var str = SystemInfo.deviceModel;
        // True when the device model matches one of these fixed identifiers, or when the SDK
        // manager reports a notch.
        return str.Equals("iPhone10,3") || str.Equals("iPhone10,6") || str.Equals("iPhone11,8") || str.Equals("iPhone11,2") ||
               str.Equals("iPhone11,6") || str.Equals("iPhone11,4") || str.Equals("iPhone12,1") || str.Equals("iPhone12,3") ||
               str.Equals("iPhone12,5") ||  SDKManager.instance.hasNotch;
    }

    #region plus

    public static bool IsPlus()
    {
        var str = SystemInfo.deviceModel;
        return str.Equals("iPhone7,1") || str.Equals("iPhone8,2") || str.Equals("iPhone9,4") || str.Equals("iPhone9,2") ||
               str.Equals("iPhone10,2") || str.Equals("iPhone10,5");
    }

    /// <summary>
    ///     回收垃圾
    /// </summary>
    public static void GC()
    {
        // Unloads unused Unity assets first, then forces a managed collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Weighted pick: range falls in 1..total and the weights are added up in order until the
    /// running sum reaches it. With rate {20, 30, 50} and total 100, a roll of 1–20 gives 0, 21–50
    /// gives 1 and 51–100 gives 2; a roll above the summed weights also gives 0.
    /// </summary>
    public static int Rand(int[] rate, int total)
    {
        var range = UnityEngine.Random.Range(1, total + 1);
        var cur_range = 0;
        for (var i = 0; i < rate.Length; i++)
        {
            cur_range += rate[i];
            if (range <= cur_range) return i;
        }

        return 0;
    }

    #endregion

    public static void DoEaseMove(Transform tran, Vector3 endValue, float duration, bool isLocal, int easeType = (int) Ease.Linear,
        Action callback = null, bool isLoop = false)
    {
        if (isLocal)
        {
            if (isLoop)
            {
                // Looping variants restart from the start position each cycle and run forever, so
                // their OnComplete callbacks never fire; the non-looping variants call back once.
                tran.DOLocalMove(endValue, duration).SetEase((Ease) easeType).OnComplete(() =>
                {
                    if (callback != null) callback();
                }).SetLoops(-1, LoopType.Restart);
            }
            else
            {
                tran.DOLocalMove(endValue, duration).SetEase((Ease) easeType).OnComplete(() =>
                {
                    if (callback != null) callback();
                });
            }
        }
        else
        {
            if (isLoop)
            {
                tran.DOMove(endValue, duration).SetEase((Ease) easeType).OnComplete(() =>
                {
                    if (callback != null) callback();
                }).SetLoops(-1, LoopType.Restart);
            }
            else
            {
                tran.DOMove(endValue, duration).SetEase((Ease) easeType).OnComplete(() =>
                {
                    if (callback != null) callback();
                });
            }
        }
    }


    public static void DoShake(Transform tran, Vector3 rotation, Action callback = null)
    {
        // The shake always lasts 2 seconds; the rotation vector sets the shake strength on each
        // axis.
        tran.DOShakeRotation(2f, rotation).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public static void AllRotate(Transform tran, Vector3 v3, float duration)
    {
        // Transform.Rotate applies at once, with no tween, so ClearTween has nothing to stop here.
        tran.Rotate(v3, duration);
    }


    #region 安卓代码

    private static AndroidJavaObject activity = null;

    /// <summary>
    /// The current activity is looked up through UnityPlayer only on first call and kept in the
    /// static field for every later bridge call.
    /// </summary>
    public static AndroidJavaObject GetActivity()
    {
        if (activity == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        return activity;
    }

    public static void SetVibrate(int type)
    {
        AndroidJavaClass unionAndroid = new AndroidJavaClass("com.bytedance.android.UnionApplication");
        unionAndroid.CallStatic("setVibrate");
    }

    public static void AddLocalPushTitle(string nid, string title, string subTitle, string body, int seconed)
    {
        AndroidJavaClass unionAndroid = new AndroidJavaClass("com.bytedance.android.UnionApplication");
        unionAndroid.CallStatic("showNotifictionIcon", GetActivity());
    }

    public static void RemoveAllNotification()
    {
    }

    public static void UpdateVersion()
    {
    }


    public static void UpdateVersion(string url)
    {
        AndroidJavaClass unionAndroid = new AndroidJavaClass("com.bytedance.android.UnionApplication");
        unionAndroid.CallStatic("showUpdateDialog", url, GetActivity());
    }

    public static void HideSplash()
    {
        Debug.Log("HideSplash~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // 引用unity库里的jar
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("HideSplash");
    }

    public static bool JoinQQGroup(string groidId, string androidKey, string iosKey)
    {
        Debug.Log("android 呼起 qq 成功~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // 引用unity库里的jar
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Returns the boolean that the activity's Java method reports.
        return jo.Call<bool>("joinQQGroup", androidKey);
    }

    public static string getUpid()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.bytedance.android.UnionApplication");
        return jc.CallStatic<string>("getUpid", GetActivity());
    }

    public static string getPhoneOAID()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.galletor.hlnc.idUtils.DevicesUtil");
        return jc.CallStatic<string>("GetOAID", GetActivity());
    }

    public static string getPhoneIMEI()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.galletor.hlnc.idUtils.DevicesUtil");
        return jc.CallStatic<string>("GetIMEI", GetActivity());
    }

    public static string getANDROID_ID()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.galletor.hlnc.idUtils.DevicesUtil");
        return jc.CallStatic<string>("getAndroidId", GetActivity());
    }

    #endregion

    public static float GetScale()
    {
        return 0.1f;
    }

    public static string getShortName(string name, string delete)
    {
        return name.Replace(delete, "");
    }

    /// <summary>
    ///     获取组件期望的宽高
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Vector2 GetPreferredSize(GameObject obj)
    {
        // Forces an immediate layout rebuild so the preferred sizes read next reflect the current
        // content rather than the previous frame; axis 0 is width and 1 is height.
        LayoutRebuilder.ForceRebuildLayoutImmediate(obj.GetComponent<RectTransform>());
        return new Vector2(LayoutUtility.GetPreferredSize(obj.GetComponent<RectTransform>(), 0),
            LayoutUtility.GetPreferredSize(obj.GetComponent<RectTransform>(), 1));
    }

    public static void DoRoundMove(Transform tran, Vector3 endValue, float duration, bool islocal, int count = -1,
        int easeType = (int) Ease.Linear, Action callback = null)
    {
        if (islocal)
        {
            // Yoyo makes each loop go to endValue and back; count -1 repeats forever and never
            // calls back, and a finite count calls back after the last loop.
            tran.DOLocalMove(endValue, duration)
                .SetEase((Ease) easeType)
                .SetLoops(count, LoopType.Yoyo)
                .OnComplete(() =>
                {
                    if (callback != null) callback();
                });
        }
        else
        {
            tran.DOMove(endValue, duration)
                .SetEase((Ease) easeType)
                .SetLoops(count, LoopType.Yoyo)
                .OnComplete(() =>
                {
                    if (callback != null) callback();
                });
        }
    }

    public static void AnchorePosTo(RectTransform tran, float toY, float duration)
    {
        // The target is an offset from the anchored position at call time, so two calls in a row
        // stack their distances.
        var endValue = tran.anchoredPosition + new Vector2(0, toY);
        tran.DOAnchorPos(endValue, duration).SetEase(Ease.Linear);
    }

    public static void AnchorePosToWithCB(RectTransform tran, float toY, float duration, Action cb = null)
    {
        var endValue = tran.anchoredPosition + new Vector2(0, toY);
        tran.DOAnchorPos(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (cb != null)
            {
                cb();
            }
        });
    }

    //根据字符串生成二维码图片
    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        // ZXing renders the text as a QR code and returns one Color32 per pixel, width times
        // height in all.
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }

    /// <summary>
    /// An empty url yields an untouched new Texture2D wrapped in an NTexture; a null url throws at
    /// the length check. The pixel array matches the texture because the size is read back from
    /// encoded.
    /// </summary>
    public static NTexture CreatQr(string url, int width, int height)
    {
        var encoded = new Texture2D(width, height);
        if (url.Length > 0)
        {
            var color32 = Encode(url, encoded.width, encoded.height);
            encoded.SetPixels32(color32);
            encoded.Apply();
            Debug.Log("二维码生成");
        }
        else
        {
            Debug.Log("二维码生成信息为空");
        }

        return new NTexture(encoded);
    }

    /// <summary> /// RSA加密 /// </summary> /// <param name="publickey">json</param> /// <param name="content">内容</param> /// <returns>base64字符串</returns>
    public static string RSAEncrypt(string publickey, string content)
    {
        // Returns an empty string instead of throwing when either argument is null or empty.
        if (string.IsNullOrEmpty(publickey) || string.IsNullOrEmpty(content)) return "";
        var xmlKey = RSAPublicKeyJava2DotNet(publickey);
        var rsaProvider =
            new System.Security.Cryptography.RSACryptoServiceProvider();
        rsaProvider.FromXmlString(xmlKey);
        var bb = Encoding.UTF8.GetBytes(content);
        // Passing false selects PKCS#1 v1.5 padding, which caps the plaintext at the key size in
        // bytes minus 11; each call yields a different cipher text because the padding is random.
        return Convert.ToBase64String(rsaProvider.Encrypt(bb, false)); //对明文进行加密
      
    }

    /// <summary> /// RSA公钥格式转换，java->.net /// </summary> /// <param name="publicKey">java生成的公钥</param> /// <returns></returns>
    public static string RSAPublicKeyJava2DotNet(string publicKey)
    {
        // publicKey must be Base64 of a DER-encoded public key structure, which BouncyCastle
        // parses into modulus and exponent; both are written as unsigned big-endian Base64 in the
        // XML form that RSACryptoServiceProvider.FromXmlString reads.
        var publicKeyParam =
            (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)Org.BouncyCastle.Security.PublicKeyFactory.CreateKey(
                System.Convert.FromBase64String(publicKey));
        return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>",
            Convert.ToBase64String(publicKeyParam.Modulus.ToByteArrayUnsigned()),
            Convert.ToBase64String(publicKeyParam.Exponent.ToByteArrayUnsigned()));
    }
}
