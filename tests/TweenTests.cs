/*
 * Runs GameUtility tween helpers, the scale tween component, the Kun animations and the pointer
 * listener on fresh objects. Each case advances frames in fixed steps, then checks positions,
 * scales, callback counts and handler order. Most checks read end states after enough time. The
 * scale and bounce checks sample chosen moments mid-tween.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Xunit.Assert;
using static GameUtility;

public class TweenTests : GameTest
{
    private static readonly Vector3 V = new Vector3(3, 4, 5);

    private static T Add<T>() where T : Component => new GameObject().AddComponent<T>();

    [Fact]
    public void HelpersEndAndCallBackOnce()
    {
        int n = 0;
        Action cb = () => n++;
        // Seventeen transforms, so no two tweens share a target; r[0] also carries the Image that
        // DoAlpha and ValueTo change.
        RectTransform[] r = Enumerable.Range(0, 17).Select(i => Add<Image>().rectTransform).ToArray();
        var img = r[0].GetComponent<Image>();
        DOLocalRotate(r[1], V, 1, cb);
        DoLocalPath(r[2], new[] { Vector3.one, V }, 1, cb);
        DoLocalScale(r[3], V, 1, cb);
        DoLocalScale(r[4], V, 0.5f, 1, 2, cb);
        DoAlpha(r[0], Color.clear, 1, cb);
        ValueTo(img, 1);
        DoJump(r[5], V, 2, 2, 1, cb);
        DoMove(r[6], V, 1, true, cb);
        DoMove(r[7], V, 1, false, cb);
        DoEaseMove(r[8], V, 1, false, 5, cb);
        DoShake(r[9], V * 10, cb);
        DoRoundMove(r[10], V, 0.5f, true, 2, 1, cb);
        AnchorePosTo(r[11], 4, 1);
        AnchorePosToWithCB(r[12], 4, 1, cb);
        DOLocalRotate(r[14], V, 1, true, cb);
        DOLocalRotate(r[16], V, 1, false, cb);
        DoEaseMove(r[15], V, 1, true, 1, cb, true);
        DoMove(r[13], V, 1, true, cb);
        ClearTween(r[13]);
        // 25 frames of 0.1 s give 2.5 s, past the end of the 1 s tweens.
        Frames(25, 0.1f);

        // Sixteen calls pass cb and r[13]'s tween is cleared before any frame; the exact count
        // expected is 13.
        Equal(13, n);
        // Fill ends at 1 and alpha at 0, so the difference is 1.
        Equal(1f, img.fillAmount - img.color.a);
        All(new[] { r[1].localEulerAngles, r[16].localEulerAngles, r[2].position, r[3].localScale, r[5].position, r[6].position,
            r[7].position, r[8].position, r[15].position * 2 }, a => Equal(V, a));
        // Four end states are summed in one check; r[13] adds zero because its tween was cleared
        // before it moved.
        Equal(Vector3.one, r[4].localScale + r[9].localEulerAngles + r[10].position + r[13].position);
        // Both anchor helpers get 4; their anchored positions must sum to (0, 8).
        Equal(new Vector2(0, 8), r[11].anchoredPosition + r[12].anchoredPosition);
    }

    [Fact]
    public void ScaleStylesBigSmallAndKun()
    {
        int n = 0;
        var s = new AOTweenScale[4];
        for (int i = 0; i < 4; i++)
        {
            s[i] = Add<AOTweenScale>();
            s[i].style = (DoTweener.Style)i;
            s[i].To = Vector3.one * 2;
            // SetStartValue is non-public, so reflection calls it to capture the start scale
            // before PlayForward.
            typeof(DoTweener).GetMethod("SetStartValue", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s[i], null);
            s[i].OnComplete.AddListener(() => n++);
            s[i].PlayForward();
        }
        Func<string> x = () => string.Join(" ", s.Select(a => a.transform.localScale.x));
        // At 1.5 s the four styles read 2, 1.75, 1.25, 1.25; after stopping s[1] and 1 s more, 2,
        // 2, 1, 1.75.
        Frames(6, 0.25f);
        Equal("2 1.75 1.25 1.25", x());
        s[1].Stop();
        Frames(4, 0.25f);
        Equal("2 2 1 1.75", x());

        var big = new GameObject();
        big.SetActive(false);
        big.AddComponent<BigSmall>().range = 2;
        big.SetActive(true);
        Frames(5, 0.35f);
        // With range 2, scale is 1.825 after 1.75 s, and deactivation resets it to (1.3, 1.3, 1).
        Equal(1.825f, big.transform.localScale.x, 3);
        big.SetActive(false);
        Equal(new Vector3(1.3f, 1.3f, 1), big.transform.localScale);

        // KunPostion sits at V with one child and HunBaoKunPostion exists before spawning; the
        // spawned k[0] must end at V as KunPostion's first child.
        var pos = new GameObject("KunPostion").transform;
        pos.position = V;
        new GameObject().transform.SetParent(pos);
        new GameObject("HunBaoKunPostion");
        Kun[] k = { Add<Kun>(), Add<Kun>(), Add<Kun>() };
        foreach (Kun a in k) a.gameObject.AddComponent<Renderer>();
        k[0].SpwanAnimation(1, () => n++);
        k[2].transform.position = V;
        k[2].HideAndShowAnimation();
        Frames(11, 0.1f);
        True(n == 2 && k[0].transform.position == V && pos.GetChild(0) == k[0].transform);
        // The hongbao spawn hides k[0] within a frame; 9 s later k[0] is back, k[1] destroyed and
        // k[2] far left, and after another 9 s k[2] is back at V.
        k[1].SpwanAnimationForHongbaoKun(6);
        Frames(1);
        False(k[0].gameObject.activeSelf);
        Frames(90, 0.1f);
        True(k[0].gameObject.activeSelf && !k[1] && k[2].transform.position.x < -900);
        Frames(90, 0.1f);
        Equal(V, k[2].transform.position);
    }

    [Fact]
    public void ListenerBouncesAndForwards()
    {
        var l = EventTriggerListener.Get(new GameObject());
        Same(l, EventTriggerListener.Get(l.gameObject));
        string z = "";
        (l.onOtherClick, l.onClick, l.onEnter, l.onExit, l.onSelect, l.onUpdateSelect, l.onDragEnd, l.onDown, l.onUp, l.onDrag) =
            (g => z += "o", g => z += "c", g => z += "e", g => z += "x", g => z += "s", g => z += "u",
            g => z += "n", (g, e) => z += "D", (g, e) => z += "U", (g, e) => z += "G");
        var ev = new PointerEventData(null);
        // A click fires onOtherClick then onClick and starts a bounce: scale 1.05 at 0.15 s, back
        // to 1 at 0.35 s.
        l.OnPointerClick(ev);
        True(l.IsRaycastLocationValid(Vector2.zero, null));
        Frames(3, 0.05f);
        Equal(1.05f, l.transform.localScale.x, 4);
        Frames(4, 0.05f);
        Equal(1f, l.transform.localScale.x, 4);
        foreach (Action<PointerEventData> h in new Action<PointerEventData>[] { l.OnPointerEnter, l.OnPointerExit, l.OnSelect,
            l.OnUpdateSelected, l.OnEndDrag, l.OnPointerDown, l.OnPointerUp, l.OnDrag }) h(ev);
        // Each other handler forwards once to its delegate, in call order.
        Equal("ocexsunDUG", z);
    }
}
