/*
 * Gradient axis choice: horizontal or vertical.
 */
using qualelia.Client.View.Plr.ViewObjects.Shared;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
    public enum GradientDirection
    {
        Horizontal,
        Vertical
    }
}
