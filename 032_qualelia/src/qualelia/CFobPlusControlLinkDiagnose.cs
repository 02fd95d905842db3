using System;

namespace qualelia
{
    /// <summary>
    /// Diagnose data of a FOB PlusControl link (DiagnoseRequestType.PlusControlStatus) as the driver reports it: the
    /// link status register (bits 5-7 link, work data, DMA; upper 16 bits the telegram time), the message counters and
    /// telegram ids, and the DMA and image generator statistics (arrays: actual, minimum, maximum).
    /// </summary>
    [Serializable]
    public class CFobPlusControlLinkDiagnose
    {
        public uint linkStatusRegister;
        public uint goodMsg;
        public uint badMsg;
        public uint droppedMsg;
        public uint expectedId;
        public uint receivedId;
        public uint timeout;
        public bool imageGenRunning;
        public uint[] blocksProcessedFromLink = new uint[3];
        public uint blocksInDMABuffer;
        public uint counterCopy;
        public uint counterZeroNoDataInDMABuffer;
        public uint[] messageTime = new uint[3];
        public uint imageSampleRate;
        public uint imageSize;
        public uint droppedImages;
        public uint dmaRxBufferSize;
    }
}
