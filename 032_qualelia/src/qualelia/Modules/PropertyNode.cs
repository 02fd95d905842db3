namespace qualelia.Modules
{
    /// <summary>A property of a device page's property list: the key of the label it is shown under.</summary>
    public class PropertyNode
    {
        public string PropertyLabel { get; set; } = "";
    }
}
