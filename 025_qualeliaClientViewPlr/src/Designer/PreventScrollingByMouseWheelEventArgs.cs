/*
 * Delegate type for handlers that take a prevent-scrolling-by-mouse-wheel arguments object.
 */
namespace qualelia.Client.View.Plr.Designer
{
    public delegate void PreventScrollingByMouseWheelHandler(PreventScrollingByMouseWheelEventArgs preventScrollingByMouseWheelEventArgs);
}
