/*
 * Builds a diagnose request for one slave and shows the driver's reply in read-only text boxes. A
 * caller first assigns ctb, then calls AddDiagnoseRequest to queue the request, and later passes
 * each reply to OnDriverMessage. The ctb supplies the device IP, bus number and slave number for
 * the request. OnDriverMessage fills two independent groups of boxes, communication status and
 * system info, and clears a group whose data is missing.
 */
using qualelia.Client.IoManager.Dpms;
using qualelia.IoConfiguration;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Controls
{
    public partial class DPL2BS7ReqDiagControl: UserControl
    {
        /// <summary>
        /// Holds the bus and slave this control diagnoses; while null, AddDiagnoseRequest adds
        /// nothing.
        /// </summary>
        DPL2BS7ReqCTB m_ctb;

        public DPL2BS7ReqDiagControl()
        {
            InitializeComponent();
        }

        #region set
        public DPL2BS7ReqCTB ctb
        {
            set { m_ctb = value; }
            get { return m_ctb;}
        }        
        #endregion


        #region get diag data.
        /// <summary>
        /// Appends exactly one request to list, or none if device or ctb is null, in which case
        /// userDataId is also left unchanged.
        /// </summary>
        public void AddDiagnoseRequest(IDiagnoseProvider device, List<DiagnoseRequest> list, ref int userDataId)
        {
            if (device == null || m_ctb == null)
                return;
            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = DiagnoseRequestType.DpmsUpnpL2BReqSlave;
            // The as-cast yields null when device does not implement IDiagnoseProvider3; that null
            // is passed on as it is.
            request.Id = Functions.GetDiagDeviceId(m_ctb.IoEd.IpAddress, DpDiagDeviceType.DP, device as qualelia.IDiagnoseProvider3);
            // Offset and Size carry the bus number and slave number rather than a byte range.
            request.Offset = m_ctb.BusNr;
            request.Size = m_ctb.SlaveNr;

            list.Add(request);
            // Set only after a request has been added.
            userDataId = 500;
        }

        public void OnDriverMessage(string deviceName, int userDataId, object[] obj)
        {
            CS7RequestL2BCompatibleSlaveStatus slaveStatus = null;
            // Only the first element is examined; an empty array, a null array or an object of
            // another type leaves slaveStatus null, which clears both groups.
            if (obj != null && obj.Length>0)
                slaveStatus = obj[0] as CS7RequestL2BCompatibleSlaveStatus;

            if (slaveStatus != null)
            {
                TBHelper.Update(tbS7CommStatus, CS7RequestStateHelper.GetText((uint)slaveStatus.s7ReqState));
                Color col = Color.Red;
                // Request state 146 is shown in lime, states that IsConfInProgress accepts in
                // orange, and every other state in red.
                if (slaveStatus.s7ReqState == 146)
                    col = Color.Lime;
                else if (CS7RequestStateHelper.IsConfInProgress((uint)slaveStatus.s7ReqState))
                    col = Color.Orange;
                TBHelper.UpdateBackColor(tbS7CommStatus, col);

                TBHelper.Update(tbS7SlaveStatus, S7SlaveStateHelper.GS7RedundancyState(slaveStatus.slaveState));
                // Only the low four bits of slaveState pick the colour; for example 0x24 masks to
                // 4 and gives lime, and values without a case give dark grey.
                switch(slaveStatus.slaveState & 0x0F)
                {                   
                    case 1:
                        col = Color.Orange;
                        break;
                    case 2:
                        col = Color.Red;
                        break;
                    case 4:
                        col = Color.Lime;
                        break;
                    case 5:
                        col = Color.Magenta;
                        break;
                    default:
                        col = Color.DarkGray;
                        break;
                }
                TBHelper.UpdateBackColor(tbS7SlaveStatus, col);                   
                TBHelper.Update(tbS7MsgCount, slaveStatus.s7ReqMsgCounter);
                TBHelper.Update(tbS7CycleTime, slaveStatus.s7ReqRefreshTime.ToString() + " ms");
                TBHelper.Update(tbS7ConfigTime, slaveStatus.s7ReqStartPhaseTime.ToString() + " ms");
            }
            else
            {
                // Clearing also resets the back colours to SystemColors.Control, so no colour from
                // an earlier reply is left behind.
                TBHelper.Update(tbS7CommStatus, "");
                TBHelper.UpdateBackColor(tbS7CommStatus, SystemColors.Control);
                TBHelper.Update(tbS7SlaveStatus, "");
                TBHelper.UpdateBackColor(tbS7SlaveStatus, SystemColors.Control);
                TBHelper.Update(tbS7MsgCount, "");
                TBHelper.Update(tbS7CycleTime, "");
                TBHelper.Update(tbS7ConfigTime, "");
            }


            // The system info group is filled only when sysInfoValid is nonzero, so a reply can
            // fill the status group while this group stays empty.
            if (slaveStatus != null && slaveStatus.sysInfoValid!=0)
            {
                // Each version part is turned into the character with that code, so the parts 0x31
                // and 0x32 are shown as "1.2".
                TBHelper.Update(tbVerCyclFC, System.Convert.ToChar(slaveStatus.versionCycFC0) + "."
                                            + System.Convert.ToChar(slaveStatus.versionCycFC1));

                TBHelper.Update(tbVerStartupFC, System.Convert.ToChar(slaveStatus.versionStartupFC0) + "."
                                                + System.Convert.ToChar(slaveStatus.versionStartupFC1));
                TBHelper.Update(tbIDNr, slaveStatus.idNumber);
                TBHelper.Update(tbBoardID, slaveStatus.boardId);
                TBHelper.Update(tbOSVer, slaveStatus.osVersionNumber);
                TBHelper.Update(tbPGVer, slaveStatus.pgVersionNumber);
                TBHelper.Update(tbTotalMem, slaveStatus.totalMemSize);
                TBHelper.Update(tbDBMem, slaveStatus.dbTotalMemSize);
                TBHelper.Update(tbDBUsedMem, slaveStatus.dbUsedMemSize);
                TBHelper.Update(tbCodeMem, slaveStatus.codeTotalMemSize);
                TBHelper.Update(tbCodeUsedMem, slaveStatus.codeUsedMemSize);
                TBHelper.Update(tbOrderNr, slaveStatus.orderNumber);
                TBHelper.Update(tbNrInputs, slaveStatus.nInputs);
                TBHelper.Update(tbNrOutputs, slaveStatus.nOutputs);
                TBHelper.Update(tbNrMarker, slaveStatus.nMerker);
                TBHelper.Update(tbNrTimer, slaveStatus.nTimer);
                TBHelper.Update(tbNrCounter, slaveStatus.nCounter);
                TBHelper.Update(tbIOSpace, slaveStatus.ioSpace);
                TBHelper.Update(tbDatasize, slaveStatus.nLocalData);
            }
            else
            {
                // These boxes are blanked whenever there is no reply or its system info is not
                // valid, so values from an earlier slave state do not linger.
                TBHelper.Update(tbVerCyclFC, "");
                TBHelper.Update(tbVerStartupFC, "");
                TBHelper.Update(tbIDNr, "");
                TBHelper.Update(tbBoardID, "");
                TBHelper.Update(tbOSVer, "");
                TBHelper.Update(tbPGVer, "");
                TBHelper.Update(tbTotalMem, "");
                TBHelper.Update(tbDBMem, "");
                TBHelper.Update(tbDBUsedMem, "");
                TBHelper.Update(tbCodeMem, "");
                TBHelper.Update(tbCodeUsedMem, "");
                TBHelper.Update(tbOrderNr, "");
                TBHelper.Update(tbNrInputs, "");
                TBHelper.Update(tbNrOutputs, "");
                TBHelper.Update(tbNrMarker, "");
                TBHelper.Update(tbNrTimer, "");
                TBHelper.Update(tbNrCounter, "");
                TBHelper.Update(tbIOSpace, "");
                TBHelper.Update(tbDatasize, "");
            }
        }
        #endregion

    }
}
