namespace qualelia.ServerConfig
{
    /// <summary>The configuration of a DPM-S device: a DPMS device that also keeps an event log (its page shows the event log tab).</summary>
    internal class DpmsSDeviceConfig : DpmsDeviceConfig
    {
        public override int DeviceType => 1;
    }
}
