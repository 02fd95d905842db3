namespace qualelia.Utility
{
    /// <summary>The I/O manager's text lookup (ResourceHelper) under the name the PADU-SIT reset page calls it by.</summary>
    internal sealed class Translator : ResourceHelper
    {
    }
}
