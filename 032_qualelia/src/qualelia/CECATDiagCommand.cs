using System;

namespace qualelia
{
    /// <summary>Commands to an EtherCAT device of the server (DiagCommandType.EthercatCommand).</summary>
    public enum ECATDiagCommandType
    {
        RecreateTelegram,
    }

    /// <summary>A command to the EtherCAT device with the given diagnose index; Argument: e.g. the telegram to build again.</summary>
    [Serializable]
    public class CECATDiagCommand
    {
        public CECATDiagCommand(int deviceDiagIndex, ECATDiagCommandType command)
        {
            DeviceDiagIndex = deviceDiagIndex;
            Command = command;
        }

        public int DeviceDiagIndex { get; private set; }
        public ECATDiagCommandType Command { get; private set; }
        public int Argument { get; set; }
    }

    /// <summary>The device's answer to a CECATDiagCommand: 0 or its error code.</summary>
    [Serializable]
    public class CECATDiagCommandReply
    {
        public int ErrorCode { get; set; }
    }
}
