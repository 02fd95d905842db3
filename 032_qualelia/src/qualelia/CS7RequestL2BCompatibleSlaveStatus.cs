using System;

namespace qualelia
{
    /// <summary>
    /// The server's answer to DiagnoseRequestType.DpmsUpnpL2BReqSlave (Offset: bus, Size: slave): the state of the S7 requests made through a
    /// DP/L2B compatible slave (s7ReqState, the message counter, refresh and start-up times), the S7 slave's state
    /// and, when sysInfoValid is not 0, the S7 CPU's system data (function block versions as characters, ids,
    /// memory sizes, operand counts).
    /// </summary>
    [Serializable]
    public class CS7RequestL2BCompatibleSlaveStatus
    {
        public int s7ReqState;
        public int slaveState;
        public int s7ReqMsgCounter;
        public int s7ReqRefreshTime;
        public int s7ReqStartPhaseTime;
        public int sysInfoValid;
        public byte versionCycFC0;
        public byte versionCycFC1;
        public byte versionStartupFC0;
        public byte versionStartupFC1;
        public int idNumber;
        public int boardId;
        public int osVersionNumber;
        public int pgVersionNumber;
        public int totalMemSize;
        public int dbTotalMemSize;
        public int dbUsedMemSize;
        public int codeTotalMemSize;
        public int codeUsedMemSize;
        public string orderNumber = "";
        public int nInputs;
        public int nOutputs;
        public int nMerker;
        public int nTimer;
        public int nCounter;
        public int ioSpace;
        public int nLocalData;
    }
}
