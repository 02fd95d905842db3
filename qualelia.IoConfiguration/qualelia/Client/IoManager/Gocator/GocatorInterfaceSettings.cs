using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Gocator
{
    /// <summary>
    /// The Gocator interface: its page edits the same two settings as the Raytek interface's (clearing at start,
    /// reading inaccessible data), kept as the Raytek interface keeps them.
    /// </summary>
    public class GocatorInterfaceSettings : qualelia.Client.IoManager.Raytek.RaytekInterface
    {
        public GocatorInterfaceSettings(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
    }
}
