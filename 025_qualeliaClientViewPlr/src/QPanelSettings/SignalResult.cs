/*
 * Three-state signal outcome; Unknown comes first and is the default value.
 */
namespace qualelia.Client.View.Plr.QPanelSettings
{
    internal enum SignalResult
    {
        Unknown,
        False,
        True
    }
}
