using System.Runtime.InteropServices;
using qualelia.Utility;

namespace cfgL2B
{
    // The slave's own details: the status block (SStatusInfo) at the start of its control data.
    public partial class L2BSlaveStatusControl
    {
        /// <summary>
        /// Fills the detail boxes from the status block; without data, or when the block is not the
        /// slave's own (ownInfo false), every box shows "??".
        /// </summary>
        private void UpdateInfo(byte[] controlData, bool ownInfo)
        {
            System.Windows.Forms.TextBox[] boxes = { tbSlaveNr, tbMasterNr, tbSlaveMode, tbSlaveStep, tbBaudrate, tbChanStatus,
                tbComCounter, tbMsgCounter, tbInfoOut, tbInfoIn, tbID, tbChanMask, tbInputL, tbOutputL, tbParL, tbConfigL,
                tbS7Mode, tbRespTime, tbRefresh, tbS7CommErr, tbColl };
            int size = Marshal.SizeOf(typeof(SStatusInfo));
            if (controlData == null || !ownInfo || controlData.Length < size)
            {
                foreach (var box in boxes)
                    TBHelper.Update(box, "??");
                return;
            }
            GCHandle handle = GCHandle.Alloc(controlData, GCHandleType.Pinned);
            SStatusInfo info;
            try
            {
                info = (SStatusInfo)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(SStatusInfo));
            }
            finally
            {
                handle.Free();
            }
            TBHelper.Update(tbSlaveNr, info.bySlaveNr.ToString());
            TBHelper.Update(tbMasterNr, info.byMasterNr.ToString());
            TBHelper.UpdateHex(tbSlaveMode, info.bySlaveMode);
            TBHelper.Update(tbSlaveStep, info.bySlaveStep.ToString());
            TBHelper.Update(tbBaudrate, strComDataRates[info.byComDataRate & 0x0F]);
            TBHelper.UpdateHex(tbChanStatus, info.byChanStatus);
            TBHelper.Update(tbComCounter, info.wComCounter.ToString());
            TBHelper.Update(tbMsgCounter, info.wMsgCounter.ToString());
            TBHelper.Update(tbInfoOut, info.wInfoCounterOut.ToString());
            TBHelper.Update(tbInfoIn, info.wInfoCounterIn.ToString());
            TBHelper.UpdateHex(tbID, info.byModuleID);
            // No field of the status block is named for the channel mask and the configuration length.
            TBHelper.Update(tbChanMask, "??");
            TBHelper.Update(tbInputL, info.byNrOfProcDataIn.ToString());
            TBHelper.Update(tbOutputL, info.byNrOfProcDataOut.ToString());
            TBHelper.Update(tbParL, info.byNrOfProcParX.ToString());
            TBHelper.Update(tbConfigL, "??");
            TBHelper.UpdateHex(tbS7Mode, info.byS7Slave);
            TBHelper.Update(tbRespTime, info.wResponseTimeMax.ToString());
            TBHelper.Update(tbRefresh, info.wS7RefreshTime.ToString());
            TBHelper.Update(tbS7CommErr, info.wS7CommErr.ToString());
            TBHelper.Update(tbColl, info.byCollisions.ToString());
        }
    }
}
