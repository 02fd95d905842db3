namespace qualelia.IoConfiguration
{
    /// <summary>A module of the I/O configuration: its number, type and the device it sits on.</summary>
    public abstract class IoModule : IocBase
    {
        public int ModuleNr { get; set; }

        /// <summary>Number of the device (interface) the module belongs to.</summary>
        public int DeviceNr { get; set; }

        public abstract ModuleType Type { get; }

        public ModuleType ModuleKind { get { return Type; } }

        public bool IsReadOnly { get; set; }
    }
}
