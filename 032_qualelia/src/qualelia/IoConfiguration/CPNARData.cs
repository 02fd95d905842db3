using System;

namespace qualelia.IoConfiguration
{
    /// <summary>The process data of a PROFINET AR last seen by the sniffer (answer of GetCPNARData): input and output frames.</summary>
    [Serializable]
    public class CPNARData
    {
        public byte[] InputData { get; set; }
        public byte[] OutputData { get; set; }
    }
}
