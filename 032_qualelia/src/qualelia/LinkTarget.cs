namespace qualelia
{
    /// <summary>The place a module link points to (ModuleLink.Target): Owner, the node (e.g. the device) holding it.</summary>
    public class LinkTarget
    {
        public object Owner { get; set; }
    }
}
