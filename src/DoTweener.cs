/*
 * Base for tween components. Subclasses implement forward and reverse playback and capture their
 * current values as the start or the end, which the two Inspector context-menu items call. Style
 * and OnComplete hold settings shared by all subclasses.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 补间动画组件基类：样式、完成事件，以及把当前值设为起点或终点的右键菜单。
/// </summary>
public abstract class DoTweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        Repeatedly,
        PingPong
    }

    public Style style = Style.Once;

    public UnityEvent OnComplete = new UnityEvent();

    public abstract void PlayForward();

    public abstract void PlayReverse();

    protected abstract void StartValue();

    protected abstract void EndValue();

    [ContextMenu("Set Start Value")]
    private void SetStartValue()
    {
        StartValue();
    }

    [ContextMenu("Set End Value")]
    private void SetEndValue()
    {
        EndValue();
    }
}
