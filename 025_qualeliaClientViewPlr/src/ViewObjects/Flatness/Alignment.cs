/*
 * Horizontal or vertical orientation choice, with lower-case member names.
 */
namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    internal enum Alignment
    {
        horizontal,
        vertical
    }
}
