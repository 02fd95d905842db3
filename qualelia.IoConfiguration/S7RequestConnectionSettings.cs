namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The request settings of one of the (up to two, redundant) modules of an S7 request connection (iocazf.iohd):
    /// the S7 device it reaches (DeviceNr), the data block its requests read (DBNr; SymbolicDB: the block is given
    /// symbolically, by the address book's root operand) and its PC/CP connection parameters (GetPCCPParams).
    /// </summary>
    public class S7RequestConnectionSettings
    {
        private readonly CS7PCCPConfig pccp = new CS7PCCPConfig(false, S7CPUType.S7_300_400) { Timeout = 5000 };

        public int DeviceNr { get; set; }
        public int DBNr { get; set; } = 10;
        public bool SymbolicDB { get; set; }

        /// <summary>The connection parameters; the connection page edits them in place.</summary>
        public CS7PCCPConfig GetPCCPParams()
        {
            return pccp;
        }
    }
}
