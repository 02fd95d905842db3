using System.Runtime.Serialization;

namespace qualelia.IoConfiguration
{
    /// <summary>CPU family of an S7 connection; the proxy tests each family its own way.</summary>
    public enum S7CPUType
    {
        S7_300_400,
        S7_200,
        Logo,
        S7_TIA,
        others,
        /// <summary>The S5-style CPU 5xx family, whose areas (operand types 32 to 37) count from 1 and have no bits.</summary>
        S7_CPU_5xx,
        /// <summary>No CPU family known yet (a page before it has read a module's connection).</summary>
        Undefined
    }

    /// <summary>
    /// How an S7 connection is made. The values follow the connection mode combos' item order
    /// ("TCP/IP", "PC/CP", "TCP/IP S7-1x00"), because their SelectedIndex is cast to and from it.
    /// </summary>
    public enum S7ConnMode
    {
        Direct = 0,
        Ethernet = 1,
        Universal = 2,
        TcpIpS71x00 = Universal,
        ConnectionMode1200_1500 = Universal,
        Mpi = 3,
        SoftNetServer = 4,
        S5 = 5,
    }

    /// <summary>
    /// Connection parameters of an S7 PLC reached over a PC/CP access point, passed to the S7 proxy's services.
    /// ProtType 1 (MPI) and 2 (PROFIBUS) address the PLC by its bus number PLCNr, others (TCP/IP) by Dest.
    /// </summary>
    [DataContract]
    public class CS7PCCPConfig
    {
        [DataMember] bool useProxy;
        [DataMember] S7CPUType cpuType;
        [DataMember] int protType;
        [DataMember] int plcNr;
        [DataMember] string dest = "";
        [DataMember] string accessPoint = "";
        [DataMember] S7ConnMode connMode;
        [DataMember] int rackNr;
        [DataMember] int slotNr;
        [DataMember] short driveNr;
        [DataMember] int timeout;
        [DataMember] int connTyp;
        [DataMember] string gatewayAddress = "";
        [DataMember] string subnetId = "";
        /// <summary>Local and remote TSAP of an S7-1200/1500 connection: resource id in the high byte, rack in the low byte (fields: the pages parse into them).</summary>
        [DataMember] public short LocalRes;
        [DataMember] public short RemoteRes;
        [DataMember] bool useProjected;
        [DataMember] string proxyAddress = "";
        [DataMember] int proxyPort = 9190; // the S7 proxy's own default port (016 RegistryHelper.GetPortNr)
        [DataMember] string password = "";
        [DataMember] ushort maximumPduSize;

        public CS7PCCPConfig(bool useProxy, S7CPUType cpuType)
        {
            this.useProxy = useProxy;
            this.cpuType = cpuType;
        }

        public bool UseProxy { get { return useProxy; } set { useProxy = value; } }
        public S7CPUType CPUType { get { return cpuType; } set { cpuType = value; } }
        public int ProtType { get { return protType; } set { protType = value; } }
        public int PLCNr { get { return plcNr; } set { plcNr = value; } }
        public string Dest { get { return dest; } set { dest = value; } }
        public string AccessPoint { get { return accessPoint; } set { accessPoint = value; } }
        public S7ConnMode ConnMode { get { return connMode; } set { connMode = value; } }
        public int RackNr { get { return rackNr; } set { rackNr = value; } }
        public int SlotNr { get { return slotNr; } set { slotNr = value; } }
        public short DriveNr { get { return driveNr; } set { driveNr = value; } }
        /// <summary>Connection timeout in ms.</summary>
        public int Timeout { get { return timeout; } set { timeout = value; } }
        /// <summary>Connection type in the order of the connection pages' combo: PG, OP, other.</summary>
        public int ConnTyp { get { return connTyp; } set { connTyp = value; } }
        /// <summary>Routing of the connection: the gateway's address and the S7 subnet id (e.g. "0011-0002"), empty without routing.</summary>
        public string GatewayAddress { get { return gatewayAddress; } set { gatewayAddress = value; } }
        public string SubnetIdAsString { get { return subnetId; } set { subnetId = value; } }
        /// <summary>The connection uses the projected TSAPs LocalRes/RemoteRes (else the ones the connection type gives).</summary>
        public bool UseProjected { get { return useProjected; } set { useProjected = value; } }
        /// <summary>The S7 proxy the connection goes through when UseProxy is set: its address and port.</summary>
        public string ProxyAddress { get { return proxyAddress; } set { proxyAddress = value; } }
        public int ProxyPort { get { return proxyPort; } set { proxyPort = value; } }
        /// <summary>The PLC's connection password (SoftNet server connections).</summary>
        public string Password { get { return password; } set { password = value; } }
        /// <summary>The largest PDU (bytes) the connection asks the CPU for; 0 leaves it to the CPU.</summary>
        public ushort MaximumPduSize { get { return maximumPduSize; } set { maximumPduSize = value; } }
        /// <summary>The connection is routed: a gateway is set (the connection panel clears it without routing).</summary>
        public bool UseRouting { get { return !string.IsNullOrEmpty(gatewayAddress); } }
    }

    /// <summary>One access point of the PC's communication processors, as listed for the user to pick.</summary>
    [DataContract]
    public class CS7PCCPAccessPoint
    {
        [DataMember] string name;
        [DataMember] int protType;

        public CS7PCCPAccessPoint(string name, int protType)
        {
            this.name = name;
            this.protType = protType;
        }

        public string Name { get { return name; } }
        public int ProtType { get { return protType; } }
        public string DisplayName { get { return name; } }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
