namespace qualelia.ServerConfig
{
    /// <summary>
    /// The configuration of a FLEX unit working as a DPMS device: its configuration is read from the unit only while it
    /// is in FLEX mode (FlexConfigReader); a change of the mode is shown on its link.
    /// </summary>
    internal class DpmsFlexDeviceConfig : DpmsDeviceConfig
    {
        public bool FlexMode { get; set; }

        public bool IsFlexMode => FlexMode;

        public override int DeviceType => 2;
    }
}
