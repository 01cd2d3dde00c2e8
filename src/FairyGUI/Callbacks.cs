/*
 * Declares FairyGUI event callbacks with and without an EventContext, and the tween callback.
 */
namespace FairyGUI
{
    public delegate void EventCallback0();

    public delegate void EventCallback1(EventContext context);

    public delegate void GTweenCallback();
}
