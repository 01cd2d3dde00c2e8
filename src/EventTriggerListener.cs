/*
 * Adds code callbacks to a UGUI element on top of EventTrigger. Get attaches the component on
 * demand. Each pointer, select and drag override passes its event on to the matching delegate
 * field when that field is set. A click also plays a short scale bounce on the RectTransform
 * before its callback runs. As an ICanvasRaycastFilter, the component rejects raycasts while
 * clickBreak is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;
/// <summary>
/// 用于监听UGUI控件的若干事件
/// </summary>
public class EventTriggerListener : EventTrigger, ICanvasRaycastFilter
{
    /// <summary>
    /// The argument is the GameObject this listener is attached to.
    /// </summary>
    public delegate void VoidDelegate(GameObject go);

    /// <summary>
    /// 当前控件的RectTransform组件
    /// </summary>
    private RectTransform m_rect;

    /// <summary>
    /// 单击事件委托
    /// </summary>
    public VoidDelegate onClick;

    /// <summary>
    /// 其他控件的点击委托
    /// </summary>
    public VoidDelegate onOtherClick;
    /// <summary>
    /// 按下事件委托
    /// </summary>
    public Action<GameObject, PointerEventData> onDown;

    /// <summary>
    /// 鼠标进入事件委托
    /// </summary>
    public VoidDelegate onEnter;

    /// <summary>
    /// 鼠标移开事件委托
    /// </summary>
    public VoidDelegate onExit;

    // 释放事件委托
    public Action<GameObject, PointerEventData> onUp;

    /// <summary>
    /// 选中事件委托
    /// </summary>
    public VoidDelegate onSelect;

    /// <summary>
    /// 选中状态更新事件委托
    /// </summary>
    public VoidDelegate onUpdateSelect;

    /// <summary>
    /// 拖拽结束事件委托
    /// </summary>
    public VoidDelegate onDragEnd;

    /// <summary>
    /// 拖拽更新事件委托
    /// </summary>
    public Action<GameObject, PointerEventData> onDrag;

    /// <summary>
    /// 获取EventTriggerListener组件对象
    /// </summary>
    /// <param name="go">唯一参数，目标控件</param>
    /// <returns>目标控件上挂载的EventTriggerListener组件</returns>
    public static EventTriggerListener Get(GameObject go)
    {
        // Returns the existing component if there is one, so repeated calls share one listener and
        // its delegate fields.
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    /// <summary>
    /// 鼠标单击方法
    /// </summary>
    /// <param name="eventData">与当前事件相关的数据</param>
    public override void OnPointerClick(PointerEventData eventData)
    {
        // When onOtherClick and onClick are both set, both branches run, onOtherClick first.
        if (onOtherClick != null)
        {
            clickBreak = true;
            // DOKill(true) completes any running tweens on the transform and snaps it to their end
            // scale. Because of this, rapid clicks restart the bounce from scale 1 instead of
            // adding to it.
            GetComponent<RectTransform>().DOKill(true);
            if (m_rect == null) m_rect = GetComponent<RectTransform>();
            Tweener scaleUp = m_rect.DOScale(1.05f, 0.15f);
            Tweener scaleDown = m_rect.DOScale(1f, 0.15f);
            // Appending both tweens plays them one after the other: up to 1.05 in 0.15 s, then
            // back to 1 in 0.15 s, for 0.3 s in total.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(scaleUp);
            sequence.Append(scaleDown);
            // The flag is cleared before the callback runs, so it is only set while the tween is
            // being set up.
            clickBreak = false;
            onOtherClick(gameObject);
        }
        if (onClick != null)
        {
            clickBreak = true;
            GetComponent<RectTransform>().DOKill(true);
            if (m_rect == null) m_rect = GetComponent<RectTransform>();
            // Gives the same bounce as the sequence above, chained with OnComplete instead.
            m_rect.DOScale(1.05f, 0.15f).OnComplete(() =>
            {

                m_rect.DOScale(1f, 0.15f);
            });

            clickBreak = false;
            onClick(gameObject);
        }
    }

    /// <summary>
    /// 鼠标按下方法
    /// </summary>
    /// <param name="eventData">与当前事件相关的数据</param>
    public override void OnPointerDown(PointerEventData eventData)
    {
        // Delegates that are not set are skipped, so unused events do nothing.
        if (onDown != null)
            onDown(gameObject, eventData);
    }

    /// <summary>
    /// 鼠标进入方法
    /// </summary>
    /// <param name="eventData">与当前事件相关的数据</param>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
            onEnter(gameObject);
    }

    /// <summary>
    /// 鼠标离开方法
    /// </summary>
    /// <param name="eventData">与当前事件相关的数据</param>
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
            onExit(gameObject);
    }

    /// <summary>
    /// 鼠标抬起方法
    /// </summary>
    /// <param name="eventData">与当前事件相关的数据</param>
    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
            onUp(gameObject, eventData);
    }

    /// <summary>
    /// 选中方法
    /// </summary>
    /// <param name="eventData">与当前事件相关的数据</param>
    public override void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null)
            onSelect(gameObject);
    }

    /// <summary>
    /// 选中状态下更新方法
    /// </summary>
    /// <param name="eventData">与当前事件相关的数据</param>
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null)
            onUpdateSelect(gameObject);
    }

    /// <summary>
    /// Read by IsRaycastLocationValid and changed only in OnPointerClick.
    /// </summary>
    bool clickBreak;
    /// <summary>
    /// ICanvasRaycastFilter的实现，用于控制目标控件的射线定位
    /// </summary>
    /// <param name="sp">屏幕坐标点</param>
    /// <param name="eventCamera">触发当前射线的摄像机，对于屏幕空间中的Canvas是null，对于另两种模式是UI摄像机</param>
    /// <returns>只要返回了false，当前控件的任何事件都不会被触发，默认返回了true</returns>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Returning false makes the event system ignore this element for the hit.
        if (clickBreak)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 拖拽结束方法
    /// </summary>
    /// <param name="eventData">与当前事件相关的数据</param>
    public override void OnEndDrag(PointerEventData eventData)
    {
        // Unlike the pointer and select overrides, the drag overrides call base, so EventTrigger
        // entries of that type still run before the delegate.
        base.OnEndDrag(eventData);
        if (onDragEnd != null)
            onDragEnd(gameObject);
    }

    /// <summary>
    /// 拖拽方法
    /// </summary>
    /// <param name="eventData">与当前事件相关的数据</param>
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (onDrag != null)
            onDrag(gameObject, eventData);
    }
}
