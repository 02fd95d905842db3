// The FOB fast link info viewer (FobFastLinkInfoControl) calls the main window by its driver GUI name.
global using DriverForm = iomjp;
using System;
using System.Collections;

/// <summary>A panel of the driver GUI that shows a station's diagnostics: it adds its requests to the list and gets their answers in that order.</summary>
public interface IDriverInfoViewer
{
    /// <summary>Where the station's user layer begins in its memory.</summary>
    int UserlayerOffset { get; set; }

    void RegisterDiagnoseRequests(DriverGUI drv, ArrayList requests);

    void UpdateInfo(object[] obj);
}

/// <summary>The station a driver info viewer shows (its requests and commands go to this station number).</summary>
public class DriverGUI
{
    public uint stationNr;
}

public partial class iomjp
{
    /// <summary>The diagnose manager of the connected server (null when there is none); with stopIfRunning the acquisition is stopped first (after the user agrees).</summary>
    public qualelia.IDiagnoseProvider GetActiveManager(bool stopIfRunning)
    {
        return iomhb(stopIfRunning);
    }
}

namespace qualelia.Driver
{
    /// <summary>
    /// The FOB fast link's diagnostics as the driver answers DiagnoseRequestType.RequestUpdate: the blocks processed from
    /// the link (actual, minimum, maximum), the link buffer (blocks in it, deleted, how often it held no data or a
    /// duplicate), the message times (actual, minimum, maximum, in ns), the resampling counters (copied, duplicated,
    /// deleted samples) and the sampling time (ns).
    /// </summary>
    [Serializable]
    public class FobFastLinkDiag
    {
        public uint blocksProcessedFromLink0;
        public uint blocksProcessedFromLink1;
        public uint blocksProcessedFromLink2;
        public uint blocksInLinkBuffer;
        public uint blocksDeletedFormLinkBuffer;
        public uint counterZeroNoDataInLinkBuffer;
        public uint counterDupNoDataInLinkBuffer;
        public uint messageTime0;
        public uint messageTime1;
        public uint messageTime2;
        public uint counterCopy;
        public uint counterDup;
        public uint counterDel;
        public uint samplingTime;
    }
}
