using System;

namespace qualelia.IO
{
    /// <summary>
    /// The argument of a scanCONTROL search or read (DiagCommandType.ScanControlSearchDevices/ScanControlTargetInformation):
    /// the link whose scanner is read (-1: search all), and the callback that gets the reports and the scanners found.
    /// </summary>
    [Serializable]
    public class CScanControlInformationRequestArgs
    {
        public CScanControlInformationRequestArgs(long linkId, IQualeliaCallback2 callback)
        {
            LinkId = linkId;
            Callback = callback;
        }

        public long LinkId { get; }

        public IQualeliaCallback2 Callback { get; }
    }
}
