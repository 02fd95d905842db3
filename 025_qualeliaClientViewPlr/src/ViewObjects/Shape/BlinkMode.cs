/*
 * Chooses whether blinking alternates a color or switches to transparent.
 */
namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
    public enum BlinkMode
    {
        BlinkColor,
        BlinkTransparent
    }
}
