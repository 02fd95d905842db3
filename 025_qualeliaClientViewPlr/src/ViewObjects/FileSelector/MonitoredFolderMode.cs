/*
 * Static or dynamic choice for how the monitored folder is set.
 */
namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    public enum MonitoredFolderMode
    {
        Static,
        Dynamic
    }
}
