using System;
using System.Collections.Generic;

namespace qualelia.Driver
{
    /// <summary>The application a camera recorder connection belongs to (CAPP_NONE: the connection is not in use).</summary>
    public enum CaptureAppType
    {
        CAPP_NONE
    }

    /// <summary>
    /// Diagnostics of the server's camera recorder interface (DiagnoseRequestType.qualelia_qualeliaCaptureCAM_Diag): whether
    /// its TCP and UDP sockets opened, the messages dropped for a wrong length or tracker id, and one entry per connection.
    /// </summary>
    [Serializable]
    public class CCaptureCAMDiag
    {
        public bool TCPOpenSucceeded { get; set; }
        public bool UDPOpenSucceeded { get; set; }
        public uint InvalidLengthCounter { get; set; }
        public uint InvalidTrackerIdCounter { get; set; }
        public List<CCaptureCAMConnection> Connections { get; set; } = new List<CCaptureCAMConnection>();

        /// <summary>
        /// One connection: the module it feeds (-1: none), its application, TCP or UDP, input or output, whether it is
        /// connected (not 0), the sender's address (IPv4, lowest byte first) and its receive counters and last length in bytes.
        /// </summary>
        [Serializable]
        public class CCaptureCAMConnection
        {
            public int ModuleNr { get; set; } = -1;
            public CaptureAppType AppType { get; set; }
            public bool IsTcp { get; set; }
            public bool IsInput { get; set; }
            public uint Connected { get; set; }
            public uint RecSourceAddr { get; set; }
            public uint RecMessageCounter { get; set; }
            public uint RecLenErrorCounter { get; set; }
            public uint RecSeqErrorCounter { get; set; }
            public uint RecLen { get; set; }
        }
    }
}
