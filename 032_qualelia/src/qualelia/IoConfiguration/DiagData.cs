using System;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An audio input of the server's machine (answer of the audio device query). IsDummy marks an
    /// entry made from the configuration for a device the server did not report.
    /// </summary>
    [Serializable]
    public class AudioRecordingDevice
    {
        public string DeviceName { get; set; } = "";
        public int NumberOfChannels { get; set; }
        public int Frequency { get; set; }
        public bool IsDummy { get; set; }

        public override string ToString()
        {
            return DeviceName ?? "";
        }
    }

    /// <summary>
    /// A machine vision server (answer of MVGetServers / MVGetServerInfo): name, address, version,
    /// state and the programs it runs.
    /// </summary>
    [Serializable]
    public class CMVServerInfo
    {
        public string Name { get; set; } = "";
        public string IpAddress { get; set; } = "";
        public int PortNr { get; set; }
        public string Version { get; set; } = "";
        public string Status { get; set; } = "";
        public List<CPdaMVProgramInfo> Programs { get; set; } = new List<CPdaMVProgramInfo>();

        /// <summary>Address of the server's service, made from address and port.</summary>
        public string Url
        {
            get { return "http://" + (string.IsNullOrEmpty(IpAddress) ? Name : IpAddress) + ":" + PortNr + "/"; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
