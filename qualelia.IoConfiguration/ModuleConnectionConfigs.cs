using System;
using System.IO;
using qualelia;

// Readable types of qualelia.IoConfiguration that the TwinCAT, MMS, Sigmatek, Codesys, S7 request
// and e-mail modules need: their connection settings and the arguments of their diagnose commands.
namespace qualelia.IoConfiguration
{
    /// <summary>How a TwinCAT request module gets its data (0: not set yet).</summary>
    public enum TwinCATRequestDataPath
    {
        NetIds = 1,
        IpAddress = 2,
    }

    /// <summary>The ADS connection of a TwinCAT module; its address book is named after address and port.</summary>
    [Serializable]
    public class CTwinCATConfig
    {
        public string AdsAddress { get; set; } = "";
        public int AdsPort { get; set; }
        public int ConnectTimeout { get; set; }
        /// <summary>The symbols are read from a project file (SymbolFilePath, opened as SymbolUserName) instead of the controller.</summary>
        public bool UseSymbolFile { get; set; }
        public string SymbolFilePath { get; set; } = "";
        public string SymbolUserName { get; set; } = "";
        public string SymbolPassword { get; set; } = "";
        public PlcType PlcType { get; set; }

        public string AddressbookName
        {
            get { return ConnectionNames.FileName(AdsAddress + "_" + AdsPort); }
        }
    }

    /// <summary>The controller a TwinCAT connection reads: a symbol file can only be used with a Beckhoff PLC.</summary>
    public enum PlcType
    {
        Beckhoff = 0,
        QualeliaMoxa = 1,
    }

    /// <summary>The connection of an MMS module; its address book is named after the address.</summary>
    [Serializable]
    public class CAbbMmsConnectionConfig
    {
        public string IpAddress { get; set; } = "";
        public int Timeout { get; set; }
        public int MaxObjectsPerRead { get; set; }

        public string AdbName { get { return ConnectionNames.FileName(IpAddress); } }
    }

    /// <summary>The connection of a Sigmatek module; its address book is named after address and port (ConnectionName).</summary>
    [Serializable]
    public class CSigmatekConnectionConfig
    {
        public string IpAddress { get; set; } = "";
        public int PortNr { get; set; }
        public int Timeout { get; set; }

        public string ConnectionName { get { return ConnectionNames.FileName(IpAddress + "_" + PortNr); } }
    }

    internal static class ConnectionNames
    {
        /// <summary>The text with every character a file name can't hold replaced by '_'.</summary>
        public static string FileName(string text)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                text = text.Replace(c, '_');
            return text;
        }
    }

    /// <summary>Display of an S7 request value.</summary>
    public enum S7DisplayTypeEnum
    {
        dec = 0,
        hex = 1,
        bin = 2,
    }

    /// <summary>Connection security of an e-mail account, in the order the account page offers it.</summary>
    public enum EmailConnSecurity
    {
        None = 0,
        StartTls = 1,
        Tls = 2,
    }

    /// <summary>Authentication of an e-mail account, in the order the account page offers it.</summary>
    public enum EmailAuthMethod
    {
        None = 0,
        Auto = 1,
        Required = 2,
    }

    /// <summary>An e-mail account the e-mail interface sends with; the GUID the messages refer to it by.</summary>
    [Serializable]
    public class CEmailAccountSettings
    {
        public CEmailAccountSettings() { }

        public CEmailAccountSettings(string accountName)
        {
            AccountName = accountName;
        }

        public Guid GUID { get; set; } = Guid.NewGuid();
        public string AccountName { get; set; } = "";
        public string FullName { get; set; } = "";
        public string EmailAddress { get; set; } = "";
        public string Hostname { get; set; } = "";
        /// <summary>A new account starts as the account page's fields do: the plain SMTP port, 10 s.</summary>
        public int Port { get; set; } = 25;
        /// <summary>Time-out in milliseconds.</summary>
        public int TimeOut { get; set; } = 10000;
        public EmailConnSecurity SecurityMode { get; set; }
        public EmailAuthMethod AuthenticationMethod { get; set; }
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
        public bool ProtocolLogging { get; set; }

        public override string ToString() { return AccountName; }

        /// <summary>A copy of the account as a new account (its own GUID).</summary>
        public CEmailAccountSettings Clone()
        {
            CEmailAccountSettings copy = (CEmailAccountSettings)MemberwiseClone();
            copy.GUID = Guid.NewGuid();
            return copy;
        }
    }

    /// <summary>Arguments of a diagnose command on a TwinCAT request module.</summary>
    public class CTwinCATRequestConnectionArgs
    {
        public CTwinCATRequestConnectionArgs(iocbhq device, IQualeliaCallback callback)
        {
            Device = device;
            Callback = callback;
        }

        public iocbhq Device { get; private set; }
        public IQualeliaCallback Callback { get; private set; }
    }

    /// <summary>Arguments of a diagnose command on an MMS connection: its settings and the module's name.</summary>
    [Serializable]
    public class CAbbMmsConnectionArgs
    {
        public CAbbMmsConnectionArgs(CAbbMmsConnectionConfig config, string name, IQualeliaCallback callback)
        {
            Config = config;
            Name = name;
            Callback = callback;
        }

        public CAbbMmsConnectionConfig Config { get; private set; }
        public string Name { get; private set; }
        public IQualeliaCallback Callback { get; private set; }
    }

    /// <summary>Arguments of a diagnose command on a Sigmatek connection: its settings and the module's name.</summary>
    [Serializable]
    public class CSigmatekConnectionArgs
    {
        public CSigmatekConnectionArgs(CSigmatekConnectionConfig config, string name, IQualeliaCallback callback)
        {
            Config = config;
            Name = name;
            Callback = callback;
        }

        public CSigmatekConnectionConfig Config { get; private set; }
        public string Name { get; private set; }
        public IQualeliaCallback Callback { get; private set; }
    }

    /// <summary>Arguments of a diagnose command on an OPC UA client module (test connection, browse, address book).</summary>
    [Serializable]
    public class COpcUAClientConnectionArgs
    {
        public COpcUAClientConnectionArgs(iocanq module, IQualeliaCallback callback)
        {
            Module = module;
            Callback = callback;
        }

        public iocanq Module { get; private set; }
        public IQualeliaCallback Callback { get; private set; }
    }
}
