namespace qualelia.IoConfiguration
{
    /// <summary>An item of a module's link as the PADU pages list it (an element, a channel, a counter).</summary>
    public class TreeListBase
    {
    }
}
