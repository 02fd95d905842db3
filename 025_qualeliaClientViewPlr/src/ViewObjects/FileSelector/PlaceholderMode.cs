/*
 * Static or dynamic placeholder choice for file selectors.
 */
namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    public enum PlaceholderMode
    {
        Static,
        Dynamic,
    }
}
