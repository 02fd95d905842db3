namespace qualelia.IoConfiguration
{
    /// <summary>A Windows PC I/O system interface group and the fieldbus driver it runs on (DriverType).</summary>
    public class IocWinPcIoSystem : iocarg
    {
        /// <summary>The fieldbus driver of the I/O system.</summary>
        public enum IoSystemType
        {
            PROFIBUS,
        }

        public IocWinPcIoSystem(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

        public IoSystemType DriverType { get; set; }
    }
}
