namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The I/O manager's text lookup (ResourceHelper) under the name the pages of this namespace call
    /// it by: inside qualelia.* the namespace qualelia.LocalizedStrings (which other files import)
    /// would hide the global alias of that name, so the pages find this class first.
    /// </summary>
    internal sealed class LocalizedStrings : ResourceHelper
    {
    }
}
