using System;
using System.Net;
using System.Net.NetworkInformation;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A PROFINET device as the server's device table lists it (answer of GetPNDeviceInfo): station
    /// name, address and the PNDeviceFlags bits. The key identifies the device in the table.
    /// </summary>
    [Serializable]
    public class CPNDeviceShortInfo
    {
        public ulong Key { get; set; }
        public string Name { get; set; } = "";
        /// <summary>IPv4 address in host order, so devices sort by address.</summary>
        public uint IpAddress { get; set; }
        public byte[] MacAddress { get; set; } = new byte[6];
        /// <summary>PNDeviceFlags bits (persistency, online controller, error, wrong name).</summary>
        public int Flags { get; set; }

        public string GetMacAddress()
        {
            return MacAddress == null ? "" : BitConverter.ToString(MacAddress);
        }

        public string GetIpAddress()
        {
            return new IPAddress(new[] { (byte)(IpAddress >> 24), (byte)(IpAddress >> 16), (byte)(IpAddress >> 8), (byte)IpAddress }).ToString();
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? GetMacAddress() : Name;
        }
    }

    /// <summary>
    /// A device found on a LAN adapter by the discovery of the network interface devices: identity
    /// (product, order and serial number, MAC) and the network settings that can be edited and sent back.
    /// </summary>
    [Serializable]
    public class qualeliaLAND_DeviceInfo
    {
        public string NdisAdapter { get; set; } = "";
        public byte[] MAC { get; set; } = new byte[6];
        public string NetName { get; set; } = "";
        public string ProductName { get; set; } = "";
        public IPAddress IpAddress { get; set; } = IPAddress.Any;
        public IPAddress Subnet { get; set; } = IPAddress.Any;
        public IPAddress Gateway { get; set; } = IPAddress.Any;
        public bool UseDHCP { get; set; }
        public uint OrderNumber { get; set; }
        public uint SerialNumber { get; set; }
        public bool QualeliaNetESupport { get; set; }

        public qualeliaLAND_DeviceInfo() { }

        /// <summary>Copy, so an edit dialog can change the settings without touching the listed device.</summary>
        public qualeliaLAND_DeviceInfo(qualeliaLAND_DeviceInfo other)
        {
            NdisAdapter = other.NdisAdapter;
            MAC = (byte[])other.MAC?.Clone();
            NetName = other.NetName;
            ProductName = other.ProductName;
            IpAddress = other.IpAddress;
            Subnet = other.Subnet;
            Gateway = other.Gateway;
            UseDHCP = other.UseDHCP;
            OrderNumber = other.OrderNumber;
            SerialNumber = other.SerialNumber;
            QualeliaNetESupport = other.QualeliaNetESupport;
        }

        public override string ToString()
        {
            return NetName + " (" + new PhysicalAddress(MAC ?? new byte[0]) + ")";
        }
    }

    /// <summary>
    /// Owner stamp of a network device: who configured it, whether it is locked, and whether the
    /// stamp is this installation's own. ErrorMsg is set instead when the owner could not be read.
    /// </summary>
    [Serializable]
    public class qualeliaNetE_OwnerStamp
    {
        public string ErrorMsg { get; set; }
        public bool HasOwnerStamp { get; set; }
        public bool Locked { get; set; }
        /// <summary>True when the stamp on the device is the one of this installation.</summary>
        public bool Match { get; set; }
        public string DisplayName { get; set; } = "";
    }
    /// <summary>One signal of an Inspectra module's simple diagnose answer: number, name, unit and value (a boxed double, or null).</summary>
    [Serializable]
    public class SimpleInspectraRequestSignalInfo
    {
        public int Nr { get; set; }
        public string Name { get; set; } = "";
        public string Unit { get; set; } = "";
        public object Value { get; set; }
    }
}
