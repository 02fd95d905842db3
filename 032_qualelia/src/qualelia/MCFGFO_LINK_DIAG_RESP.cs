using System;

namespace qualelia
{
    /// <summary>
    /// The driver's answer to the link diagnose of a FobD link (DiagnoseRequestType.FobDLinkDiag): the link control
    /// registers and, for a 32 Mbit flex link, the flex master registers.
    /// </summary>
    [Serializable]
    public class MCFGFO_LINK_DIAG_RESP
    {
        public LINK_CTRL LinkCtrl = new LINK_CTRL();

        /// <summary>The link control registers.</summary>
        [Serializable]
        public class LINK_CTRL
        {
            /// <summary>Bit 7: link ok; bits 8-11 the selected, 12-15 the detected rate; bit 6 (flex): open chain; upper 16 bits the telegram time.</summary>
            public REG LinkRate;
            /// <summary>Low 16 bits the erroneous, high 16 bits the good messages.</summary>
            public MSG_COUNT MsgCount;
            /// <summary>Bit 15: the image generator runs; bits 16-19 the dropped images.</summary>
            public IMAGE_GEN ImageGen;
            /// <summary>The board's clock period (0.1 µs units).</summary>
            public uint BoardClockPeriod;
            /// <summary>Flex: bits 16-31 the devices whose frames are strictly checked.</summary>
            public uint StrictCheck;
            /// <summary>Flex: low 10 bits the frame time in clock periods minus one, upper 16 bits the receive time.</summary>
            public uint FlexMasterTxSettings;
            /// <summary>Flex, per device: bit 31 valid, low 12 bits the receiver setting.</summary>
            public uint[] FlexReceiverSettings = new uint[16];
            /// <summary>Flex, per time class: low 12 bits the frames per class clock minus one.</summary>
            public uint[] FlexClassClocks = new uint[4];
            /// <summary>Flex, per device: bit 31 active, bits 16-17 its class clock, low 12 bits its frame size minus one.</summary>
            public uint[] FlexMasterFrameSettings = new uint[16];
        }

        [Serializable]
        public struct REG
        {
            public uint DWord;
        }

        [Serializable]
        public struct MSG_COUNT
        {
            public uint DWord;
            public uint Errors { get { return DWord & 0xFFFF; } }
            public uint Ok { get { return DWord >> 16; } }
        }

        [Serializable]
        public struct IMAGE_GEN
        {
            public uint DWord;
            public bool Enable { get { return (DWord & 0x8000) != 0; } }
            public uint DroppedImg { get { return (DWord & 0xF0000) >> 16; } }
        }
    }
}
