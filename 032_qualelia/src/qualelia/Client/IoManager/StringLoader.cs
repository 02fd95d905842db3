namespace qualelia.Client.IoManager
{
    /// <summary>The I/O manager's text lookup (ResourceHelper) under the name the PADU-SIT pages call it by.</summary>
    internal sealed class StringLoader : ResourceHelper
    {
    }
}
