/*
 * Checks GameUtility against independent references: .NET MD5 and RSA, a ZXing decoder for the QR
 * texture, and the AndroidJava log lines for device calls. Randomness is tested by collecting 300
 * draws into sorted sets. Audio helpers are tested by stepping frames and inspecting the objects
 * they create.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZXing;

public class UtilityTests : GameTest
{
    [Fact]
    public void CiphersHashesAndClonesMatchTheirCounterparts()
    {
        // The Encrypt output for a fixed input is pinned, and Decrypt must restore non-ASCII text.
        Assert.Equal("Hhk4mkHyWiZSeRFXL63Qag==", GameUtility.Encrypt("PlayerData"));
        Assert.Equal("数据", GameUtility.Decrypt(GameUtility.Encrypt("数据")));
        // Both calls give the same digest, MD5Encrypt in lowercase hex and MD5Sign in uppercase.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", GameUtility.MD5Encrypt("abc"));
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", GameUtility.MD5Sign("abc"));
        using (RSA rsa = RSA.Create(1024))
        {
            // The public key goes in as Base64 SubjectPublicKeyInfo; the Base64 result must
            // decrypt under this key with PKCS#1 v1.5 padding.
            string key = Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo());
            byte[] bytes = rsa.Decrypt(Convert.FromBase64String(GameUtility.RSAEncrypt(key, "秘密")), RSAEncryptionPadding.Pkcs1);
            Assert.Equal("秘密", Encoding.UTF8.GetString(bytes));
            // An empty key or empty text yields an empty string.
            Assert.Equal("", GameUtility.RSAEncrypt("", "x") + GameUtility.RSAEncrypt(key, ""));
        }
        string a = RSAAlgorithm.MD5RSAEncrypt("abc");
        // 128 bytes matches a 1024-bit RSA modulus.
        Assert.Equal(128, Convert.FromBase64String(a).Length);
        PlayerData data = new PlayerData { version = 3 }, copy = GameUtility.SerializerClone(data);
        // The clone is a distinct object with the same version.
        Assert.True(copy != data && copy.version == 3);
    }

    [Fact]
    public void QrTextureDecodesToTheUrlAndEmptyUrlIsBlank()
    {
        string url = "https://a.example/q?id=42";
        Color32[] pixels = GameUtility.CreatQr(url, 200, 200).nativeTexture.GetPixels32();
        byte[] gray = new byte[pixels.Length];
        for (int i = 0; i < pixels.Length; i++)
        {
            // Unity texture rows run bottom-up, so row 199 - i / 200 is read to hand the decoder
            // top-down Gray8 rows; i = 0 reads index 39800, the top-left pixel.
            gray[i] = pixels[(199 - i / 200) * 200 + i % 200].r;
        }

        Assert.Equal(url, new BarcodeReaderGeneric().Decode(new RGBLuminanceSource(gray, 200, 200, RGBLuminanceSource.BitmapFormat.Gray8)).Text);
        // An empty URL leaves every pixel white.
        Assert.All(GameUtility.CreatQr("", 50, 40).nativeTexture.GetPixels32(), p => Assert.Equal(255, p.r));
    }

    [Fact]
    public void HelpersFindRandomizePlayAndReachTheDevice()
    {
        Transform root = new GameObject("root").transform;
        GameObject label = new GameObject("label");
        label.transform.SetParent(new GameObject("mid").transform);
        label.transform.parent.SetParent(root);
        Text text = label.AddComponent<Text>();
        // FindChild reaches label through mid, below the direct children, and returns null when no
        // name matches.
        Assert.Same(text, GameUtility.FindChild<Text>(root, "label"));
        Assert.Null(GameUtility.FindChild<Text>(root, "none"));
        SortedSet<int> ints = new SortedSet<int>(), picks = new SortedSet<int>();
        for (int i = 0; i < 300; i++)
        {
            ints.Add(GameUtility.RandomInt(1, 3));
            picks.Add(GameUtility.Rand(new[] { 1, 0, 3 }, 4));
            Assert.InRange(GameUtility.RandomFloat(0.5f, 1f), 0.5f, 1f);
        }
        // Over 300 draws RandomInt(1, 3) yields 1, 2 and 3, so the upper bound is inclusive.
        Assert.Equal(new[] { 1, 2, 3 }, ints);
        // With weights 1, 0, 3 summing to 4, index 1 with weight zero is never returned.
        Assert.Equal(new[] { 0, 2 }, picks);

        // 44100 samples at 44100 Hz make a one-second clip.
        AudioClip clip = AudioClip.Create("beep", 44100, 1, 44100, false);
        GameUtility.PlaySound(clip, 0.5f);
        GameUtility.PlayMusic(clip, 0.3f);
        GameUtility.SetMusicMute(true);
        AudioSource sound = GameObject.Find("beep_sound").GetComponent<AudioSource>();
        Frames(50);
        Assert.True(sound.isPlaying);
        Frames(20);
        // The sound object is destroyed after playing, leaving a Unity-null reference, while the
        // music loops on, muted.
        Assert.True(sound == null);
        AudioSource music = GameUtility.musiceAudio;
        Assert.True(music.isPlaying && music.loop && music.mute && music.name == "beep_music");

        new GameObject("sdk").AddComponent<SDKManager>();
        EngineHost.DeviceModel = "iPhone11,2";
        // The device model string decides both checks, and hasNotch alone makes IsIphoneXOrMore
        // true.
        Assert.True(GameUtility.IsIphoneXOrMore() && !GameUtility.IsPlus());
        EngineHost.DeviceModel = "iPhone9,2";
        Assert.True(!GameUtility.IsIphoneXOrMore() && GameUtility.IsPlus());
        SDKManager.instance.hasNotch = true;
        Assert.True(GameUtility.IsIphoneXOrMore());

        GameUtility.SetVibrate(1);
        GameUtility.AddLocalPushTitle("1", "t", "s", "b", 5);
        GameUtility.UpdateVersion("http://u");
        GameUtility.HideSplash();
        GameUtility.JoinQQGroup("g", "ak", "ik");
        _ = GameUtility.getUpid() + GameUtility.getPhoneOAID() + GameUtility.getPhoneIMEI() + GameUtility.getANDROID_ID();
        string u = "com.bytedance.android.UnionApplication ", d = "com.galletor.hlnc.idUtils.DevicesUtil ", a = " (currentActivity)";
        // Each device call must appear as an AndroidJava log line naming the Java class, method
        // and arguments.
        foreach (string call in new[] { u + "setVibrate ()", u + "showNotifictionIcon" + a, u + "showUpdateDialog (http://u, currentActivity)", "currentActivity HideSplash ()", "currentActivity joinQQGroup (ak)", u + "getUpid" + a, d + "GetOAID" + a, d + "GetIMEI" + a, d + "getAndroidId" + a })
        {
            Assert.Contains("Log: AndroidJava " + call, Logs);
        }
    }
}
