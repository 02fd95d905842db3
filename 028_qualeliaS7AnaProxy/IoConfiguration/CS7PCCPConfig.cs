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
        others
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
