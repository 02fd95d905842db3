/*
 * Fill choice between a single solid color and a gradient.
 */
namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
    public enum FillColorType
    {
        Solid,
        Gradient
    }
}
