/*
 * Lets a transparent control be told to refresh its background.
 */
namespace qualelia.Client.View.Plr.Utilities
{
    internal interface ITransparentControl
    {
        void UpdateBackground();
    }
}
