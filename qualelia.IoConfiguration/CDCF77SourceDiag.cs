using System;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The DCF77 source's part of the server's time sync report (CTimeSyncInfo.SourceDiag), one entry
    /// per DCF77 input (two): its status (last decimal digit: 4 = time decoded, above 4 no data),
    /// the bit received last and its value, the decoded time, and which input was used last.
    /// </summary>
    [Serializable]
    public class CDCF77SourceDiag
    {
        public int[] Status = new int[2];
        public int[] DCF77BitNr = new int[2];
        public int[] DCF77BitValue = new int[2];
        public string[] DCF77Time = { "", "" };
        public int LastUsedIndex = -1;
    }
}
