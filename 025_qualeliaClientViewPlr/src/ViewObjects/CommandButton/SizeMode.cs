/*
 * Sizing choices for command buttons: fit, stretch, tile, or none.
 */
namespace qualelia.Client.View.Plr.ViewObjects.CommandButton
{
    public enum SizeMode
    {
        Fit,
        Stretch,
        Tile,
        None
    }
}
