namespace qualelia.Client.IoManager
{
    /// <summary>The place of a device link on its device: Position is the slot it sits in.</summary>
    public class CfgHardwareLink
    {
        public int Position { get; set; }
    }
}
