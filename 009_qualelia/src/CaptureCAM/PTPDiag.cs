/*
 * Plain serializable holder for one PTP diagnostic snapshot. It holds a status text, the offset
 * from master both raw and filtered, foreign master data and a counter for each PTP message type,
 * and it carries no logic.
 */
using System;

namespace qualelia.CaptureCAM
{
    [Serializable()]
    [System.Reflection.Obfuscation]
    public class PTPDiag
    {
        public string Status;
        public float OffsetFromMaster;
        public float OffsetFromMasterFiltered;
        public byte[][] ForeignMasterAddress;
        public int PortState;
        public int NumberForeignRecords;
        public int BestForeignMasterIndex;
        public int SyncMsgCounter;
        public int FollowupMsgCounter;
        public int DelayReqMsgCounter;
        public int DelayRespMsgCounter;
        public int ManagementMsgCounter;
        public int AnnounceMsgCounter;
        public int PeerDelayReqMsgCounter;
        public int PeerDelayRespMsgCounter;
        public int PeerDelayRespFollowupMsgCounter;
    }
}
