/*
 * Declares enumerations the event table shares for play mode, host kind and rule fields.
 */
namespace qualelia.View.EventTable
{
    internal enum PlayMode
    {
        Live,
        Pause,
        Query,
    }

    /// <summary>
    /// Qpanel is chosen only when the plugin is given the host name "PLR".
    /// </summary>
    internal enum HostType
    {
        Pda,
        Qpanel,
    }

    internal enum RuleField
    {
        Event,
        Store,
        Comment1,
        Comment2,
        Priority,
        Trigger,
        Ack,
        Custom,
        Folder,
    }
}
