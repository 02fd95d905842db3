namespace qualelia.Processing
{
    /// <summary>A channel of a module's channel list: its number, its name and its kind.</summary>
    public class ChannelInfo
    {
        public int Channel { get; set; }

        public string Name { get; set; } = "";

        public ModuleChannelDescriptor.ChannelKind Type { get; set; }
    }
}
