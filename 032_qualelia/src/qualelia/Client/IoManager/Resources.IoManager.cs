namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The texts the pages of qualelia.Client.IoManager read as Resources.X (their files import
    /// qualelia.Properties or qualelia.Client.IoManager.Properties). Inside this namespace the name
    /// Resources would otherwise find the namespace qualelia.Client.Resources first; the texts of
    /// qualelia.Properties.Resources are reached through this class too.
    /// </summary>
    internal class Resources : qualelia.Properties.Resources
    {
        internal static string strStatus => IOManagerResources.GetString("strStatus");
        internal static string error => IOManagerResources.GetString("error");
        // the generic UDP page's connection modes
        internal static string Active => IOManagerResources.GetString("Active");
        internal static string Passive => IOManagerResources.GetString("Passive");
    }
}
