namespace qualelia.Client.IoManager
{
    /// <summary>The I/O manager's text lookup (ResourceHelper) under the name the UCO page calls it by.</summary>
    internal sealed class IoConfigStringLoader : ResourceHelper
    {
    }
}
