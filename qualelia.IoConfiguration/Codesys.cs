using System;
using System.Text;
using qualelia;

// The connection settings of a Codesys module (PLC type, gateway, address, project) and the
// arguments of its diagnose commands.
namespace qualelia.IoConfiguration
{
    /// <summary>The PLC type a Codesys module is set up for; the V2 types talk Codesys V2.</summary>
    public enum CodesysConfigType
    {
        GenericV2 = 0,
        GenericV2NoLogin = 1,
        AbbV2 = 2,
        ElauV2 = 3,
        EsaMax4 = 4,
        Custom = 5,
    }

    /// <summary>The driver of a Codesys V2 connection, in the order the settings page offers it (Elau: by target id).</summary>
    public enum CodesysDriverType
    {
        Elau = 1,
    }

    /// <summary>
    /// The connection of a Codesys module: the PLC type, the gateway (mode 0: a remote gateway at
    /// GatewayAddress:GatewayPort), the PLC's address and port, the project file and, for Custom,
    /// the text of the driver's ini file.
    /// </summary>
    [Serializable]
    public class CCodesysConfig
    {
        public CodesysConfigType ConfigType { get; set; }
        /// <summary>The PLC talks Codesys V2 (false: V3); chooses the types and pages offered.</summary>
        public bool IsV2 { get; set; } = true;
        public bool UseGateway { get; set; }
        public int GatewayMode { get; set; }
        public string GatewayAddress { get; set; } = "";
        public int GatewayPort { get; set; } = 1210;
        string gatewayPassword = "";
        /// <summary>The gateway's password; the mask the V2 pages show in its place ("******") sets nothing, so a page applied untouched keeps it.</summary>
        public string GatewayPassword { get { return gatewayPassword; } set { if (value != "******") gatewayPassword = value; } }
        public CodesysDriverType DriverType { get; set; }
        public bool UseIpAddress { get; set; } = true;
        public string Address { get; set; } = "";
        public string PlcAddress { get; set; } = "";
        public int Port { get; set; } = 1200;
        public int TargetId { get; set; }
        public bool MotorolaByteOrder { get; set; }
        public string ProjectPath { get; set; } = "";
        public string Max4Version { get; set; } = "";
        public int PlcNr { get; set; }
        public string IniFileContent { get; set; } = "";

        /// <summary>The address the PLC is reached at (its IP address or its PLC address).</summary>
        private string Target { get { return UseIpAddress ? Address : PlcAddress; } }

        /// <summary>The address book is named after the PLC's address and port.</summary>
        public string AddressbookName { get { return ConnectionNames.FileName(Target + "_" + Port); } }

        /// <summary>
        /// The driver's ini file for these settings; a Custom configuration is its own ini text.
        /// </summary>
        public string GenerateConfigFileContents()
        {
            if (ConfigType == CodesysConfigType.Custom)
                return IniFileContent;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("[PLC:PLC" + PlcNr + "]");
            sb.AppendLine("Type=" + ConfigType);
            sb.AppendLine("Motorola byteorder=" + (MotorolaByteOrder ? "Yes" : "No"));
            sb.AppendLine("Project=" + ProjectPath);
            sb.AppendLine("Address=" + Target);
            sb.AppendLine("Port=" + Port);
            if (DriverType == CodesysDriverType.Elau)
                sb.AppendLine("TargetId=" + TargetId);
            if (ConfigType == CodesysConfigType.EsaMax4)
                sb.AppendLine("HardwareVersion=" + Max4Version);
            if (UseGateway)
            {
                sb.AppendLine("Gateway=" + (GatewayMode == 0 ? "Tcp" : "Local"));
                if (GatewayMode == 0)
                {
                    sb.AppendLine("GatewayAddress=" + GatewayAddress);
                    sb.AppendLine("GatewayPort=" + GatewayPort);
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>Arguments of a diagnose command on a Codesys connection: its settings and the module's name.</summary>
    [Serializable]
    public class CCodesysConnectionArgs
    {
        public CCodesysConnectionArgs(CCodesysConfig config, string name, IQualeliaCallback callback)
        {
            Config = config;
            Name = name;
            Callback = callback;
        }

        public CCodesysConfig Config { get; private set; }
        public string Name { get; private set; }
        public IQualeliaCallback Callback { get; private set; }
    }
}
