using System;

namespace qualelia.Driver
{
    /// <summary>
    /// Answer to the reflective memory diagnose request (DiagnoseRequestType.RfmDiag) of a reflective memory
    /// board: the board's counters of own, foreign and bad data, lost syncs, transmit and receive FIFO states
    /// and lost receive signal; its status word (bit 0: receive signal detected, bit 1: transmit FIFO empty),
    /// whether the status LED is toggled and whether a write into the memory is active.
    /// </summary>
    [Serializable]
    public class RfmDiag
    {
        public uint RfmOwnDataCnt;
        public uint RfmOwnDataNotCnt;
        public uint RfmBadDataCnt;
        public uint RfmSyncLossCnt;
        public uint RfmStatusWord;
        public uint RfmTxFifoEmptyNotCnt;
        public uint RfmTxFifoAlmostFullCnt;
        public uint RfmStatusToggle;
        public uint RfmRxSigLossCnt;
        public uint RfmRxFifoAlmostFullCnt;
        public uint RfmRxFifoFullCnt;
        public uint WriteInRFMActive;
    }
}
