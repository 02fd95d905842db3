namespace qualelia.IoConfiguration
{
    /// <summary>A channel of a module's description; Hidden: the grids filter it out (e.g. the unused inputs of a sine/cosine encoder).</summary>
    public class ChannelElement : XElement
    {
        public bool Hidden { get; set; }
    }
}
