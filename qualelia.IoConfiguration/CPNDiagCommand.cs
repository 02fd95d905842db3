using System;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A command (CmdType) to device interface Device (0: X40, 1: X41) of the PN master with the server's diagnose id
    /// NetId; Argument: the station name (SetName) or the PNDeviceMode (SetMode). The server answers a CPNDiagCommandReply.
    /// </summary>
    [Serializable]
    public class CPNDiagCommand
    {
        public CPNDiagCommand(int netId, PNDiagCommandType cmdType, int device)
        {
            NetId = netId;
            CmdType = cmdType;
            Device = device;
        }

        public int NetId { get; private set; }
        public PNDiagCommandType CmdType { get; private set; }
        public int Device { get; private set; }
        public object Argument { get; set; }
    }
}
