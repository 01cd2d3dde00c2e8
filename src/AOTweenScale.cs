/*
 * Scales this object's transform with DOTween between Form and To, in the style set on the base
 * class. PlayForward runs Form to To, and PlayReverse runs To to Form. Each style chains its next
 * tween from the previous tween's OnComplete. Stop only sets IsStop, so the running tween finishes
 * and no further tween is chained. StartValue and EndValue store the current localScale as Form or
 * To.
 */
using DG.Tweening;
using UnityEngine;

public class AOTweenScale : DoTweener
{
    public float Time = 1.0f;

    public Vector3 Form;
    public Vector3 To;

    private Transform tr;
    public bool IsStop = false;

    private Transform myTransform
    {
        get
        {
            if (tr == null) tr = transform;
            return tr;
        }
        set { tr = value; }
    }

    private Vector3 Scale { get { return myTransform.localScale; } }

    public override void PlayForward()
    {
        StyleFunction(Form, To);
    }
    public override void PlayReverse()
    {
        StyleFunction(To, Form);
    }

    private void StyleFunction(Vector3 from, Vector3 to)
    {
        // Cleared so that a chain halted by Stop can be played again.
        IsStop = false;
        switch (style)
        {
            case Style.Once: Once(from, to); break;
            case Style.Loop: Loop(from, to); break;
            case Style.Repeatedly: Repeatedly(from, to); break;
            case Style.PingPong: PingPong(from, to); break;
        }
    }

    private void Once(Vector3 from, Vector3 to)
    {
        myTransform.localScale = from;
        myTransform.DOScale(to, Time).OnComplete(() =>
        {
            // Only Once raises OnComplete; the other styles never invoke it.
            OnComplete.Invoke();
        });
    }

    private void Repeatedly(Vector3 from, Vector3 to)
    {
        myTransform.localScale = from;
        myTransform.DOScale(to, Time).OnComplete(() =>
        {
            if (!IsStop)
                myTransform.DOScale(from, Time);
        });
    }

    private void Loop(Vector3 from, Vector3 to)
    {
        // Snaps back to from at the start of every cycle, so each loop jumps back instead of
        // easing back.
        myTransform.localScale = from;
        myTransform.DOScale(to, Time).OnComplete(() =>
        {
            if (!IsStop)
                Loop(from, to);
        });
    }

    private void PingPong(Vector3 from, Vector3 to)
    {
        // Starts from the current scale without snapping, then swaps the two ends on each leg.
        myTransform.DOScale(to, Time).OnComplete(() =>
        {
            if (!IsStop)
                PingPong(to, from);
        });
    }

    public void Stop()
    {
        IsStop = true;
    }

    protected override void StartValue()
    {
        Form = Scale;
    }
    protected override void EndValue()
    {
        To = Scale;
    }
}
