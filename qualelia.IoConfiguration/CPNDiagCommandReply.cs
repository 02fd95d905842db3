using System;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The server's answer to a CPNDiagCommand: ErrorCode 0 done, -2 not supported by the device, -1000 the device did
    /// not answer in time, -1001 no connection to the device, any other value the device's own error; Result: what was
    /// read (the firmware version text "vMM.mm.bbb" for GetVersion).
    /// </summary>
    [Serializable]
    public class CPNDiagCommandReply
    {
        public int ErrorCode { get; set; }
        public object Result { get; set; }
    }
}
