using System;

namespace qualelia
{
    /// <summary>
    /// The flex master registers of a 32 Mbit flex link (the board diagnose's answer, or taken from the link
    /// diagnose MCFGFO_LINK_DIAG_RESP); their bits as MCFGFO_LINK_DIAG_RESP.LINK_CTRL describes them.
    /// </summary>
    [Serializable]
    public class FlexDiag
    {
        public uint LinkRateReg;
        public uint StrictCheckReg;
        public uint FlexMasterTxSettings;
        public uint[] FlexReceiverSettings = new uint[16];
        public uint[] FlexClassClocks = new uint[4];
        public uint[] FlexMasterFrameSettings = new uint[16];

        public FlexDiag()
        {
        }

        public FlexDiag(MCFGFO_LINK_DIAG_RESP response)
        {
            MCFGFO_LINK_DIAG_RESP.LINK_CTRL c = response.LinkCtrl;
            LinkRateReg = c.LinkRate.DWord;
            StrictCheckReg = c.StrictCheck;
            FlexMasterTxSettings = c.FlexMasterTxSettings;
            FlexReceiverSettings = (uint[])c.FlexReceiverSettings.Clone();
            FlexClassClocks = (uint[])c.FlexClassClocks.Clone();
            FlexMasterFrameSettings = (uint[])c.FlexMasterFrameSettings.Clone();
        }
    }
}
