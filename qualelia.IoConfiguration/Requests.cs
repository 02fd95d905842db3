using System;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>Settings of the HPCi request the server applies together with the TOC settings.</summary>
    [Serializable]
    public class CHPCiRequestSettings
    {
        public bool Enable { get; set; }
        /// <summary>Request timeout (at least 1).</summary>
        public int HPCiTimeout { get; set; } = 1;
        public bool IgnoreSignalsOnDeadCpus { get; set; }
        public bool EnableCpuReconnectDetection { get; set; }
        public bool ConnectWithoutMulticast { get; set; }
        /// <summary>Asynchronous mode of each of the four request channels.</summary>
        public bool[] UseAsyncMode { get; set; } = new bool[4];
    }

    /// <summary>Data recording method of an X-Pact advanced (PCA) request, applied by the server.</summary>
    [Serializable]
    public class CXPAdvRequestSettings
    {
        public bool Enable { get; set; }
        /// <summary>Request timeout, 1..200.</summary>
        public int Timeout { get; set; } = 1;
        public bool IgnoreSignalsOnDeadCpus { get; set; }
        public bool EnableCpuReconnectDetection { get; set; }
        public bool AsyncMode { get; set; }
        public System.Net.IPAddress MulticastAddress { get; set; } = System.Net.IPAddress.Any;
        /// <summary>Multicast port, 1..65535.</summary>
        public int MulticastPortNr { get; set; } = 1;
    }

    /// <summary>A Simadyn request interface (the configuration item found by its interface type).</summary>
    [Serializable]
    public class CSDRequest { }

    /// <summary>A Simadyn request module (ModuleType.SDRequest): its signals (CSDReqSignal) request symbols; its channels, found by their two letter short name.</summary>
    [Serializable]
    public class CSDRequestModule : iocalv
    {
        public List<CSDChannel> Channels { get; set; } = new List<CSDChannel>();

        public CSDChannel GetReqChannel(string shortName)
        {
            return Channels.Find(c => string.Equals(c.ShortName, shortName, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>The X-Pact project of a database interface: the configurations read from it, and where and how it is read (its hardware and project databases, the logon, whether disconnected boards are ignored, the extra language).</summary>
    [Serializable]
    public class CXPactProject
    {
        public string HardwareDb { get; set; } = "";
        public string ProjectDb { get; set; } = "";
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
        public bool IgnoreDisconnected { get; set; }
        public string ExtraLanguage { get; set; } = "";
        public List<CXPactConfiguration> Configurations { get; set; } = new List<CXPactConfiguration>();
    }

    /// <summary>An X-Pact configuration (a project) and its boards.</summary>
    [Serializable]
    public class CXPactConfiguration
    {
        public string Name { get; set; }
        public CXPactDaqServerSettings DaqServer { get; set; } = new CXPactDaqServerSettings();
        /// <summary>Network addresses of the acquisition computer, offered for the DAQ server and FTP.</summary>
        public List<string> NetworkAddresses { get; set; } = new List<string>();
        public List<CXPactBoard> Boards { get; set; } = new List<CXPactBoard>();
    }

    /// <summary>Settings of an X-Pact DAQ server (its ini file): priorities, debug output, data and FTP connection.</summary>
    [Serializable]
    public class CXPactDaqServerSettings
    {
        /// <summary>Driver priority class, 1..16.</summary>
        public int PriorClass { get; set; } = 1;
        /// <summary>Trace priority, 0..5.</summary>
        public int TracePrior { get; set; }
        /// <summary>Monitor priority, 1..5.</summary>
        public int MonPrior { get; set; } = 1;
        public bool Debug { get; set; }
        public string DaqIpAddr { get; set; } = "";
        public int DaqPortNr { get; set; }
        public string FtpIpAddr { get; set; } = "";
        public string FtpUser { get; set; } = "";
        public string FtpPass { get; set; } = "";
        public string FtpRemote { get; set; } = "";
    }

    /// <summary>What loading a backup ini file into an X-Pact DAQ server needs: the server's settings and the file (a server-side path).</summary>
    [Serializable]
    public class CXPactIniLoadSettings
    {
        public CXPactIniLoadSettings(CXPactDaqServerSettings daqServer, string fileName)
        {
            DaqServer = daqServer;
            FileName = fileName;
        }

        public CXPactDaqServerSettings DaqServer { get; }
        public string FileName { get; }
    }

    /// <summary>A board of an X-Pact configuration in a slot; a reflective memory (RFM) board has numbered links only.</summary>
    [Serializable]
    public class CXPactBoard
    {
        public string Name { get; set; }
        public int SlotNr { get; set; }
        public bool IsRfm { get; set; }
        public CXPactConfiguration Configuration { get; set; }
        public List<CXPactLink> Links { get; set; } = new List<CXPactLink>();
    }

    /// <summary>A link of an X-Pact board and the interface position (module number) it feeds.</summary>
    [Serializable]
    public class CXPactLink
    {
        public int LinkNr { get; set; }
        public int InterfacePos { get; set; }
        public CXPactBoard Board { get; set; }
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>A GCOM link of the I/O tree: its card (the id its memory is read with, its link number) and its index among the GCOM interface's link settings (Device).</summary>
    [Serializable]
    public class CGcomLink
    {
        public Doc.CHardwareGcom Hardware { get; set; } = new Doc.CHardwareGcom();
        public int Device { get; set; }
    }
}
