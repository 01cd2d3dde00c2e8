/*
 * Checks self-driven scene components by stepping frames and reading transforms, renderers, files
 * and logs. Add builds each component on a GameObject named n, applying setup before activation.
 * Tests then advance time in fixed steps with Frames. The effects test chains several timers on
 * one clock, the gradient and capture test calls mesh and screenshot code directly, and the loader
 * test follows one image URL through web, disk and memory.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Xunit.Assert;

public class SceneTests : GameTest
{
    // Awake runs on activation, after the fields are set.
    private static T Add<T>(Action<T> set = null) where T : Component
    {
        // The object is named n, which the Animator log line later expects.
        var go = new GameObject("n");
        go.SetActive(false);
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    [Fact]
    public void EffectsFollowTheirTimers()
    {
        int n = 0;
        var up = Add<UpDown>();
        Add<FoodAnim>(f => f.gameObject.AddComponent<Animator>());
        var rain = Add<Canvas>(c => c.sortingOrder = 5).gameObject;
        var root = new GameObject();
        var hb = Add<HongbaoRain>(h => h.parent = rain.transform);
        hb.transform.position = new Vector3(5, 5, 0);
        var ik = Add<InverseKinetic>(i => (i.originalParent, i.targetParent) = (root, hb.transform));
        var on = Add<AudioSource>(a => a.gameObject.AddComponent<RainSound>());
        // Set between the two RainSound objects, so only the second reads the zero and stays
        // disabled.
        PlayerPrefs.SetString("voluem", "0");
        var off = Add<AudioSource>(a => a.gameObject.AddComponent<RainSound>());
        var r = Add<Renderer>(a => a.gameObject.AddComponent<ParticleOrder>().canvas = rain.GetComponent<Canvas>());
        // One second before any rain: the rain canvas is hidden and the first sound still off.
        Frames(10, 0.1f);
        False(on.enabled || rain.activeSelf);
        hb.StartRain(1, 0.5f, () => n++);
        // At 0.3 s the rain shows with no callback yet; 0.8 s later the callback has run exactly
        // once and the unmuted sound is on.
        Frames(3, 0.1f);
        True(n == 0 && rain.activeSelf);
        Frames(8, 0.1f);
        True(n == 1 && on.enabled && !off.enabled);
        // UpDown follows a triangle wave y = -|t mod 2 - 1| × 10, so y is -5 at t = 0.5 and 0 at t
        // = 1.
        Equal(-Mathf.Abs(Time.time % 2 - 1) * 10, up.transform.position.y, 3);
        // The renderer is placed one above the canvas's sortingOrder of 5.
        Equal(6, r.sortingOrder);
        True(Run(() => Logs.Contains("Log: Animator.SetTrigger sp on n")));
        InRange(Time.time, 5f, 10.3f);
        // The rain has ended, the original parent stays at the origin, and the last IK segment's
        // tip has reached (5, 5) with its object on the segment's start.
        True(n == 1 && !rain.activeSelf && root.transform.position == Vector3.zero && (ik.segments[19].b - new Vector2(5, 5)).sqrMagnitude < 0.01f
            && ik.segments[19].obj.transform.position == new Vector3(ik.segments[19].a.x, ik.segments[19].a.y, 0));
    }

    [Fact]
    public void GradientByHeightAndCatTestPngs()
    {
        var g = Add<UICustomTextGradient>(a => (a.center, a.topColor) = (0.25f, new Color32(200, 100, 0, 255)));
        var vh = new VertexHelper();
        foreach (float y in new[] { 30, -10, -5, 15 }) vh.AddVert(new UIVertex { position = new Vector3(0, y, 0) });
        // Heights span -10 to 30, so -5 sits at 0.125 and 15 at 0.625; the expected reds 50 and
        // 150 put 100 at the 0.25 center, halfway between 0 and 200.
        g.ModifyMesh(vh);
        var v = new UIVertex();
        Equal("200 0 50 150", string.Join(" ", Enumerable.Range(0, 4).Select(i => { vh.PopulateUIVertex(ref v, i); return v.color.r; })));

        var cat = Add<CatTest>(c => c.name = "Canvas");
        cat.gameObject.AddComponent<Canvas>();
        cat.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
        var r = (RectTransform)cat.transform;
        r.sizeDelta = new Vector2(200, 100);
        cat.OnShowTexture(r);
        EngineHost.DataPath = Directory.CreateDirectory(Persistent + "/d").FullName;
        // getScreenTexture is private and returns an IEnumerator, so it is fetched by reflection
        // and run as a coroutine.
        cat.StartCoroutine((IEnumerator)typeof(CatTest).GetMethod("getScreenTexture", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cat, new[] { r }));
        Frames(1);
        // The logged rectangle is 200 × 100 scaled by 1.5 and centred: x = -300 / 2, y = -150 / 2.
        Contains("Log: x:-150, y:-75, width:300, height:150", Logs);
        True(File.Exists(Persistent + "/onMobileSavedScreen.png"));
        Single(Directory.GetFiles(Persistent + "/d", "*.png"));
    }

    [Fact]
    public void LoadsFromWebThenDiskThenMemory()
    {
        string src = Persistent + "/s.png", url = "file://" + src;
        Directory.CreateDirectory(Persistent);
        File.WriteAllBytes(src, new Texture2D(4, 2).EncodeToPNG());
        Sprite a = null, b = null, c = null;
        Add<LoadUrlImag>().LoadRes(url, s => a = s);
        // The cache file name is the decimal value of the first eight hex digits of the URL's MD5.
        True(Run(() => a != null) && File.Exists(Persistent + "/" + Convert.ToInt32(GameUtility.MD5Encrypt(url).Substring(0, 8), 16) + ".png"));
        File.Delete(src);
        // With the source deleted, this loader can only get the image from that disk file; its
        // next call returns the same Sprite from memory.
        var l = Add<LoadUrlImag>();
        l.LoadRes(url, s => b = s);
        True(Run(() => b != null) && b.texture.width == 4);
        l.LoadRes(url, s => c = s);
        Same(b, c);
        // A bare path never calls back, so a is still set after 30 frames.
        l.LoadRes(src, s => a = null);
        Frames(30);
        NotNull(a);

        // An HTTP error page, even one holding an image, is neither cached nor handed on.
        string web = Url();
        var http = new HttpListener();
        http.Prefixes.Add(web);
        http.Start();
        bool served = false;
        http.GetContextAsync().ContinueWith(t => { t.Result.Response.StatusCode = 404; t.Result.Response.Close(new Texture2D(4, 2).EncodeToPNG(), false); served = true; });
        l.LoadRes(web, s => a = null);
        True(Run(() => served));
        // Run with a 0.5 s limit must return false: the 404 reply neither runs the callback nor
        // leaves a cache file.
        False(Run(() => a == null || File.Exists(Persistent + "/" + Convert.ToInt32(GameUtility.MD5Encrypt(web).Substring(0, 8), 16) + ".png"), 0.5f));
        http.Stop();
    }
}
