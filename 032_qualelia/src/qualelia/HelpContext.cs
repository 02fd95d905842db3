namespace qualelia
{
    /// <summary>The help a page offers for the item it shows: the topic, which derived pages refine.</summary>
    public class HelpContext
    {
        public string Topic { get; set; } = "";
    }
}
