namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The ScanControl interface (PcInterfaceType.ScanControl): its page edits the same two settings as the Raytek
    /// interface's (allowing inaccessible devices, clearing the connections' counters), kept as the Raytek interface keeps them.
    /// </summary>
    public class ScanControlInterfaceData : qualelia.Client.IoManager.Raytek.RaytekInterface
    {
        public ScanControlInterfaceData(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }
    }
}
