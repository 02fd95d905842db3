/*
 * Shows diagnostic details for one selected item, chosen by index, in a WinForms control with
 * three group boxes of read-only text boxes, including a two-column table for two data interfaces.
 * Data arrives in one of two ways. UpdateMmcInfo(int, provider) queries the provider directly.
 * Otherwise FillDiagnoseRequests appends one request to a shared batch list, and
 * FillDiagnoseResults later reads the answer at the same position. Both paths pass into the
 * private UpdateMmcInfo(info, strNone), which sets the connection and symbol status boxes and then
 * calls UpdateMmcInfo(info) to fill or blank every detail box. The field m_currentPciVeId holds
 * the selection, and -1 means none.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.IO.Manager;
using System.ComponentModel;
using System.Drawing;

namespace qualelia
{
    partial class MmcVeControl : UserControl, IMmcDiagVeControl
	{
        /// <summary>
        /// Two rows, for data interfaces 0 and 1, each with five boxes in a fixed order: address,
        /// OK state, front, PC link, PC size. UpdateMmcInfo(info) indexes arr[0] to arr[4] by this
        /// order, so reordering the row breaks the display. The field stays null until the
        /// constructor sets it, and the resize handler returns early while it is null.
        /// </summary>
        TextBox[][] m_boardInfoControls;

        IMmcDiagVeContext m_context;
        /// <summary>
        /// -1 means nothing is selected, and in that state FillDiagnoseRequests and
        /// FillDiagnoseResults do nothing. Otherwise it is sent as the Id of every request this
        /// control builds.
        /// </summary>
        protected int m_currentPciVeId = -1;
        /// <summary>
        /// Position of this control's request in the shared request list, recorded in
        /// FillDiagnoseRequests and reused in FillDiagnoseResults, so the results array must keep
        /// the same order as the request list.
        /// </summary>
        int m_reqOffset;
        /// <summary>
        /// Horizontal gap in pixels between the two board columns, used by the groupBox3 resize
        /// handler.
        /// </summary>
        private readonly int m_space_between_columns = 12;
		
		#region Windows Designer

		/// <summary>
		/// InitializeComponent must run first because the board array refers to the text boxes it
		/// creates. The explicit Location values that follow replace whatever the resources placed.
		/// Column 0 sits at x=120 and column 1 at x=329, with rows 23 pixels apart from y=36 to
		/// y=128.
		/// </summary>
		public MmcVeControl(IMmcDiagVeContext context)
        {
            InitializeComponent();
            m_context = context;
            m_boardInfoControls = new TextBox[][] { 
                new TextBox[] { tbMmcAddr0, tbBoardOk0, tbFront0, tbPcLink0, tbPcSize0 }, 
                new TextBox[] { tbMmcAddr1, tbBoardOk1, tbFront1, tbPcLink1, tbPcSize1 } };
            label29.Location = new Point(117, 16);
            label30.Location = new Point(326, 16);
            tbMmcAddr0.Location = new Point(120, 36);
            tbBoardOk0.Location = new Point(120, 59);
            tbFront0.Location = new Point(120, 82);
            tbPcLink0.Location = new Point(120, 105);
            tbPcSize0.Location = new Point(120, 128);
            tbMmcAddr1.Location = new Point(329, 36);
            tbBoardOk1.Location = new Point(329, 59);
            tbFront1.Location = new Point(329, 82);
            tbPcLink1.Location = new Point(329, 105);
            tbPcSize1.Location = new Point(329, 128);
        }
        #endregion
        #region IMmcDiagVeControl Members

        /// <summary>
        /// Returns at once when the index equals the current selection, so repeated calls with the
        /// same index do not query again; UpdateMmcNone resets the selection to -1 so that the next
        /// call always queries. The index is stored before the request is built because
        /// DiagnoseRequestMmcInfo reads it from the field.
        /// </summary>
        public void UpdateMmcInfo(int MmcIdx, IDiagnoseProvider diagProvider)
		{
            if (MmcIdx == m_currentPciVeId)
                return;
            m_currentPciVeId = MmcIdx;
            var diagProvider3 = diagProvider as IDiagnoseProvider3;
            if (diagProvider3 != null)
            {
                // If the provider returns anything that is not a CMmcFullVeInfo, the as-cast
                // yields null and the display is blanked through the null path.
                var info = diagProvider3.DoCommandEx(DiagCommandType.DoDiagnoseRequest, DiagnoseRequestMmcInfo()) as CMmcFullVeInfo;
                UpdateMmcInfo(info, null);
            }
            else
                UpdateMmcInfo(null, null);
		}

        /// <summary>
        /// Clears the selection and shows strNone in the name box, with the status box set to the
        /// localized Inactive text on gray.
        /// </summary>
        public void UpdateMmcNone(string strNone)
        {
            m_currentPciVeId = -1;
            UpdateMmcInfo(null, strNone);
        }

        #endregion
        /// <summary>
        /// Builds the request for the current selection; with no selection the Id is -1.
        /// </summary>
        protected DiagnoseRequest DiagnoseRequestMmcInfo()
        {
            return new DiagnoseRequest() { RequestType = DiagnoseRequestType.MmcVeDiag, Id = m_currentPciVeId };
        }

        #region IDiagnoseRequestProvider Members

        /// <summary>
        /// Adds at most one request. The offset is the list count before the Add, so it is the
        /// index the new entry occupies; for example, a list already holding 3 requests gives
        /// offset 3.
        /// </summary>
        public void FillDiagnoseRequests(List<DiagnoseRequest> aRequests)
        {
            if (m_currentPciVeId < 0)
                return;
            m_reqOffset = aRequests.Count;
            aRequests.Add(DiagnoseRequestMmcInfo());
        }

        /// <summary>
        /// The bounds check skips the update when the results array is shorter than the recorded
        /// offset. A result of another type becomes null and blanks the details.
        /// </summary>
        public void FillDiagnoseResults(object[] aResults)
        {
            if (m_currentPciVeId < 0)
                return;
            if (m_reqOffset < aResults.Length)
            {
                var res = aResults[m_reqOffset];
                UpdateMmcInfo(res as CMmcFullVeInfo, null);
            }
        }

        #endregion

        /// <summary>
        /// With null info, a null strNone leaves the name and status boxes blank on the default
        /// color, while a non-null strNone shows that text plus Inactive on gray. With info
        /// present, the status selects the IP and symbol texts and colors. A status not listed in
        /// the switch leaves those two boxes unchanged and blanks the details.
        /// </summary>
        void UpdateMmcInfo(CMmcFullVeInfo info, string strNone)
        {
            if (info == null)
            {
                TBHelper.Update(tbName, strNone == null ? "" : strNone);
                TBHelper.Update(tbSymbols, "");
                TBHelper.UpdateBackColor(tbSymbols, SystemColors.Control);
                if (strNone == null)
                {
                    TBHelper.Update(tbIPStatus, "");
                    TBHelper.UpdateBackColor(tbIPStatus, SystemColors.Control);
                }
                else
                {
                    TBHelper.Update(tbIPStatus, Loc.LoadString("Inactive"));
                    TBHelper.UpdateBackColor(tbIPStatus, Color.Gray);
                }
                UpdateMmcInfo(null);
            }
            else
            {
                TBHelper.Update(tbName, info.Name);
                // Only the "Up" statuses show the full details. NotLocated and NotLoaded blank
                // them, although NotLocated still reports symbols as loaded.
                bool fUpdate = false;
                switch (info.Status)
                {
                    case HPCiCPUStatusEnum.NotLocated:
                        TBHelper.Update(tbIPStatus, Loc.LoadString("Disconnected"));
                        TBHelper.UpdateBackColor(tbIPStatus, Color.Red);
                        TBHelper.Update(tbSymbols, Loc.LoadString("strLoaded"));
                        TBHelper.UpdateBackColor(tbSymbols, Color.Lime);
                        fUpdate = false;
                        break;
                    case HPCiCPUStatusEnum.NotLoaded:
                        TBHelper.Update(tbIPStatus, Loc.LoadString("Disconnected"));
                        TBHelper.UpdateBackColor(tbIPStatus, Color.Red);
                        TBHelper.Update(tbSymbols, Loc.LoadString("strNotLoaded"));
                        TBHelper.UpdateBackColor(tbSymbols, Color.Red);
                        fUpdate = false;
                        break;
                    case HPCiCPUStatusEnum.UpAndWDOn:
                    case HPCiCPUStatusEnum.UpAndWDOff:
                    case HPCiCPUStatusEnum.UpAndWDOnReady:
                        TBHelper.Update(tbIPStatus, Loc.LoadString("Connected"));
                        TBHelper.UpdateBackColor(tbIPStatus, Color.Lime);
                        TBHelper.Update(tbSymbols, Loc.LoadString("strLoaded"));
                        TBHelper.UpdateBackColor(tbSymbols, Color.Lime);
                        fUpdate = true;
                        break;
                    case HPCiCPUStatusEnum.UpAndWDOnNotReady:
                    case HPCiCPUStatusEnum.UpAndWDOffNotReady:
                    case HPCiCPUStatusEnum.UpAndWDOnReadyNotReady:
                        TBHelper.Update(tbIPStatus, Loc.LoadString("Connected"));
                        TBHelper.UpdateBackColor(tbIPStatus, Color.Lime);
                        TBHelper.Update(tbSymbols, Loc.LoadString("strNotLoaded"));
                        TBHelper.UpdateBackColor(tbSymbols, Color.Red);
                        fUpdate = true;
                        break;
                }
                if (fUpdate)
                    UpdateMmcInfo(info);
                else
                    UpdateMmcInfo(null);
            }
        }

        /// <summary>
        /// A non-null info fills every detail box and the board table. A null info blanks all of
        /// them and resets the colors that the filled path can change.
        /// </summary>
        void UpdateMmcInfo(CMmcFullVeInfo info)
        {
            if (info != null)
            {
                TBHelper.Update(tbMinCycle, info.MinMeasCycle.ToString() + " ms");
                TBHelper.Update(tbMaxSignals, info.MaxNoSignals);
                TBHelper.Update(tbMaxLoad, info.MaxSignalLoad.ToString() + " " + Loc.LoadString("channels") +  " / 10 ms");
                // The format string is a custom DateTime pattern showing 24-hour time without a
                // date.
                TBHelper.Update(tbTime, info.MmcTime.ToString(@"HH:mm:ss"));
                // CNodeNr is shown as uppercase hex with the prefix, for example 26 gives
                // "CNODE1A". This text is later passed on by the mouse-up handler.
                TBHelper.Update(tbCnode, "CNODE" + info.CNodeNr.ToString("X"));
                TBHelper.Update(tbActCycle, info.ActMeasCycle.ToString() + " ms");
                TBHelper.Update(tbBackCycle, info.BackgroundCycleTime.ToString("f3") + " ms");

                // An inactive measurement counts as an error only when signals are defined. For
                // example, MeasActive false with 3 analog and 2 digital signals gives 5, which
                // shows Inactive on red. With 0 signals it shows "0A + 0D" on the default color,
                // and with MeasActive true and 5 signals it shows "3A + 2D" on lime.
                int signals = info.NrAnalogSignals + info.NrDigitalSignals;
                if (info.MeasActive || signals == 0)
                {   // record triggered, signals are defined or no signal defined  ==> OK
                    TBHelper.Update(tbReqSignals, info.NrAnalogSignals.ToString() + "A + " + info.NrDigitalSignals.ToString() + "D");
                    TBHelper.UpdateBackColor(tbReqSignals, (signals > 0) ? Color.Lime : SystemColors.Control);
                }
                else
                {   // record not triggered, signals defined ==> ERROR
                    TBHelper.Update(tbReqSignals, Loc.LoadString("Inactive"));
                    TBHelper.UpdateBackColor(tbReqSignals, Color.Red);
                }

                TBHelper.Update(tbSend, info.MessageDiag.SendCount);
                TBHelper.Update(tbRecv, info.MessageDiag.RecvCount);
                TBHelper.Update(tbSeq, info.MessageDiag.SeqErrors);
                TBHelper.Update(tbWD, info.MessageDiag.WatchdogCount);
                TBHelper.Update(tbWDResp, info.MessageDiag.WatchdogRespCount);
                
                TBHelper.Update(tbDisc, info.MessageDiag.DiscCount);
                TBHelper.Update(tbDiscResp, info.MessageDiag.DiscRespCount);
                TBHelper.Update(tbReq, info.MessageDiag.ReqCount);
                TBHelper.Update(tbReqResp, info.MessageDiag.ReqRespCount);
                TBHelper.Update(tbStop, info.MessageDiag.StopCount);
                TBHelper.Update(tbStopResp, info.MessageDiag.StopRespCount);

                // Row idx shows DataInterfaces[idx]. A row is blanked when the array has fewer
                // entries or when the entry's MmcOffset is 0.
                for (int idx = 0; idx < m_boardInfoControls.Length; ++idx)
                {
                    TextBox[] arr = m_boardInfoControls[idx];
                    if (idx < info.DataInterfaces.Length && info.DataInterfaces[idx].MmcOffset != 0)
                    {   // is or was present
                        CMmcFullVeInfo.CMmcVeDataInterface itf = info.DataInterfaces[idx];
                        // The offset is printed as eight hex digits, for example 0x1A00 gives
                        // "0x00001A00".
                        TBHelper.Update(arr[0], "0x" + itf.MmcOffset.ToString(@"X8"));
                        if (itf.IdOk)
                        {
                            TBHelper.Update(arr[1], "OK");
                            TBHelper.UpdateBackColor(arr[1], Color.Lime);
                            TBHelper.Update(arr[2], itf.MmcFront);
                            // PCItf is decoded by PhysId. For the Fob interface type, the
                            // interface and link numbers are included in the text. PCOffset is
                            // shown one-based, so an offset of 0 displays as 1.
                            var pid = new PhysId((uint)itf.PCItf);
                            if (pid.InterfaceType != PcInterfaceType.None)
                            {
                                if (pid.InterfaceType == PcInterfaceType.Fob)
                                    TBHelper.Update(arr[3], Loc.LoadString(@"MmcFobFound", pid.InterfaceNr, pid.LinkNr, itf.PCOffset + 1));
                                else
                                    TBHelper.Update(arr[3], Loc.LoadString(@"MmcPcmciaFound", itf.PCOffset + 1));
                                TBHelper.UpdateBackColor(arr[3], Color.Lime);
                                TBHelper.Update(arr[4], itf.PCSize.ToString() + " " + Loc.LoadString(@"channels"));
                            }
                            else
                            {
                                TBHelper.Update(arr[3], Loc.LoadString(@"notfound"));
                                TBHelper.UpdateBackColor(arr[3], Color.Red);
                                TBHelper.Update(arr[4], "");
                            }
                        }
                        else
                        {
                            TBHelper.Update(arr[1], Loc.LoadString(@"error"));
                            TBHelper.UpdateBackColor(arr[1], Color.Red);
                            // When the ID check fails, only the OK column keeps content; the
                            // columns from front to size are blanked.
                            for (int idx1 = 2; idx1 < arr.Length; ++idx1)
                                TBHelper.Update(arr[idx1], "");
                            // The link column may still be colored from an earlier update, so its
                            // color is reset here.
                            TBHelper.UpdateBackColor(arr[3], SystemColors.Control);
                        }
                    } 
                    else
                    {   // not present 
                        for (int idx2 = 0; idx2 < arr.Length; ++idx2)
                            TBHelper.Update(arr[idx2], "");
                        TBHelper.UpdateBackColor(arr[1], SystemColors.Control);
                        TBHelper.UpdateBackColor(arr[3], SystemColors.Control);
                    }
                }
            }
            else
            {
                // Each box that the filled path writes is blanked here, so a switch to a
                // non-running status leaves no stale values behind.
                TBHelper.Update(tbMinCycle, "");
                TBHelper.Update(tbMaxSignals, "");
                TBHelper.Update(tbMaxLoad, "");
                TBHelper.Update(tbTime, "");
                TBHelper.Update(tbCnode, "");
                TBHelper.Update(tbActCycle, "");
                TBHelper.Update(tbBackCycle, "");
                TBHelper.Update(tbReqSignals, "");
                TBHelper.UpdateBackColor(tbReqSignals, SystemColors.Control);

                TBHelper.Update(tbSend, "");
                TBHelper.Update(tbRecv, "");
                TBHelper.Update(tbSeq, "");
                TBHelper.Update(tbWD, "");
                TBHelper.Update(tbWDResp, "");

                TBHelper.Update(tbDisc, "");
                TBHelper.Update(tbDiscResp, "");
                TBHelper.Update(tbReq, "");
                TBHelper.Update(tbReqResp, "");
                TBHelper.Update(tbStop, "");
                TBHelper.Update(tbStopResp, "");

                for (int n = 0; n < m_boardInfoControls.Length; ++n)
                {
                    for (int m = 0; m < m_boardInfoControls[n].Length; ++m)
                        TBHelper.Update(m_boardInfoControls[n][m], "");
                }
                // Only the OK and link columns of the board table ever get colored, so only their
                // colors are reset.
                TBHelper.UpdateBackColor(tbBoardOk0, SystemColors.Control);
                TBHelper.UpdateBackColor(tbBoardOk1, SystemColors.Control);
                TBHelper.UpdateBackColor(tbPcLink0, SystemColors.Control);
                TBHelper.UpdateBackColor(tbPcLink1, SystemColors.Control);
            }
        }

        /// <summary>
        /// Shows a hand cursor only while the box has text, marking it as clickable.
        /// </summary>
        private void tbCnode_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (tbCnode.Text.Length > 0)
                tbCnode.Cursor = Cursors.Hand;
            else
                tbCnode.Cursor = Cursors.Default;
        }

        /// <summary>
        /// A left click with text present passes the displayed "CNODE…" string to the context with
        /// the flag true. Other buttons and an empty box are ignored.
        /// </summary>
        private void tbCnode_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            if (tbCnode.Text.Length > 0)
                m_context.UebToEthernet(tbCnode.Text, true);
        }

        /// <summary>
        /// Attached to groupBox3.Resize. It splits the width after label29 into two equal columns.
        /// For example, a width of 440 with label29.Left at 117 gives (440-117-8-12)/2 = 151, so
        /// column 1 starts at 117+151+12 = 280. Both columns become 151 wide, and only column 1 is
        /// moved. Layout is suspended so that the moves are applied together.
        /// </summary>
        private void tbName_Resize(object sender, EventArgs e)
        {
            if (m_boardInfoControls == null)
                return;
            this.SuspendLayout();
            int halfWidth = groupBox3.Width - label29.Left - 8 - m_space_between_columns;
            halfWidth /= 2;
            int left = label29.Left + halfWidth + m_space_between_columns ;
            label30.Left = left;
            for (int n = 0; n < m_boardInfoControls[0].Length; ++n)
            {
                m_boardInfoControls[0][n].Width = halfWidth;
                m_boardInfoControls[1][n].Left = left;
                m_boardInfoControls[1][n].Width = halfWidth;
            }
            this.ResumeLayout(false);
        }
				
        #region Dispose

        /// <summary>
        /// Container for designer components, disposed together with the control when disposing is
        /// true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MmcVeControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbMaxLoad = new System.Windows.Forms.TextBox();
            this.tbBackCycle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbMaxSignals = new System.Windows.Forms.TextBox();
            this.tbReqSignals = new System.Windows.Forms.TextBox();
            this.tbActCycle = new System.Windows.Forms.TextBox();
            this.tbCnode = new System.Windows.Forms.TextBox();
            this.tbTime = new System.Windows.Forms.TextBox();
            this.tbMinCycle = new System.Windows.Forms.TextBox();
            this.tbSymbols = new System.Windows.Forms.TextBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbStopResp = new System.Windows.Forms.TextBox();
            this.tbStop = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.tbWDResp = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbIPStatus = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbReqResp = new System.Windows.Forms.TextBox();
            this.tbReq = new System.Windows.Forms.TextBox();
            this.tbDiscResp = new System.Windows.Forms.TextBox();
            this.tbDisc = new System.Windows.Forms.TextBox();
            this.tbWD = new System.Windows.Forms.TextBox();
            this.tbSeq = new System.Windows.Forms.TextBox();
            this.tbRecv = new System.Windows.Forms.TextBox();
            this.tbSend = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tbFront1 = new System.Windows.Forms.TextBox();
            this.tbFront0 = new System.Windows.Forms.TextBox();
            this.tbPcSize1 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.tbPcLink1 = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.tbMmcAddr1 = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.tbBoardOk1 = new System.Windows.Forms.TextBox();
            this.tbPcSize0 = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.tbMmcAddr0 = new System.Windows.Forms.TextBox();
            this.tbPcLink0 = new System.Windows.Forms.TextBox();
            this.tbBoardOk0 = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.tbMaxLoad);
            this.groupBox1.Controls.Add(this.tbBackCycle);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbMaxSignals);
            this.groupBox1.Controls.Add(this.tbReqSignals);
            this.groupBox1.Controls.Add(this.tbActCycle);
            this.groupBox1.Controls.Add(this.tbCnode);
            this.groupBox1.Controls.Add(this.tbTime);
            this.groupBox1.Controls.Add(this.tbMinCycle);
            this.groupBox1.Controls.Add(this.tbSymbols);
            this.groupBox1.Controls.Add(this.tbName);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbMaxLoad
            // 
            resources.ApplyResources(this.tbMaxLoad, "tbMaxLoad");
            this.tbMaxLoad.Name = "tbMaxLoad";
            this.tbMaxLoad.ReadOnly = true;
            // 
            // tbBackCycle
            // 
            resources.ApplyResources(this.tbBackCycle, "tbBackCycle");
            this.tbBackCycle.Name = "tbBackCycle";
            this.tbBackCycle.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbMaxSignals
            // 
            resources.ApplyResources(this.tbMaxSignals, "tbMaxSignals");
            this.tbMaxSignals.Name = "tbMaxSignals";
            this.tbMaxSignals.ReadOnly = true;
            // 
            // tbReqSignals
            // 
            resources.ApplyResources(this.tbReqSignals, "tbReqSignals");
            this.tbReqSignals.Name = "tbReqSignals";
            this.tbReqSignals.ReadOnly = true;
            // 
            // tbActCycle
            // 
            resources.ApplyResources(this.tbActCycle, "tbActCycle");
            this.tbActCycle.Name = "tbActCycle";
            this.tbActCycle.ReadOnly = true;
            // 
            // tbCnode
            // 
            resources.ApplyResources(this.tbCnode, "tbCnode");
            this.tbCnode.Name = "tbCnode";
            this.tbCnode.ReadOnly = true;
            this.tbCnode.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tbCnode_MouseMove);
            this.tbCnode.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbCnode_MouseUp);
            // 
            // tbTime
            // 
            resources.ApplyResources(this.tbTime, "tbTime");
            this.tbTime.Name = "tbTime";
            this.tbTime.ReadOnly = true;
            // 
            // tbMinCycle
            // 
            resources.ApplyResources(this.tbMinCycle, "tbMinCycle");
            this.tbMinCycle.Name = "tbMinCycle";
            this.tbMinCycle.ReadOnly = true;
            // 
            // tbSymbols
            // 
            resources.ApplyResources(this.tbSymbols, "tbSymbols");
            this.tbSymbols.Name = "tbSymbols";
            this.tbSymbols.ReadOnly = true;
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.tbStopResp);
            this.groupBox2.Controls.Add(this.tbStop);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.tbWDResp);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.tbIPStatus);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.tbReqResp);
            this.groupBox2.Controls.Add(this.tbReq);
            this.groupBox2.Controls.Add(this.tbDiscResp);
            this.groupBox2.Controls.Add(this.tbDisc);
            this.groupBox2.Controls.Add(this.tbWD);
            this.groupBox2.Controls.Add(this.tbSeq);
            this.groupBox2.Controls.Add(this.tbRecv);
            this.groupBox2.Controls.Add(this.tbSend);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this.label23);
            this.groupBox2.Controls.Add(this.label24);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tbStopResp
            // 
            resources.ApplyResources(this.tbStopResp, "tbStopResp");
            this.tbStopResp.Name = "tbStopResp";
            this.tbStopResp.ReadOnly = true;
            // 
            // tbStop
            // 
            resources.ApplyResources(this.tbStop, "tbStop");
            this.tbStop.Name = "tbStop";
            this.tbStop.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbWDResp
            // 
            resources.ApplyResources(this.tbWDResp, "tbWDResp");
            this.tbWDResp.Name = "tbWDResp";
            this.tbWDResp.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbIPStatus
            // 
            resources.ApplyResources(this.tbIPStatus, "tbIPStatus");
            this.tbIPStatus.Name = "tbIPStatus";
            this.tbIPStatus.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbReqResp
            // 
            resources.ApplyResources(this.tbReqResp, "tbReqResp");
            this.tbReqResp.Name = "tbReqResp";
            this.tbReqResp.ReadOnly = true;
            // 
            // tbReq
            // 
            resources.ApplyResources(this.tbReq, "tbReq");
            this.tbReq.Name = "tbReq";
            this.tbReq.ReadOnly = true;
            // 
            // tbDiscResp
            // 
            resources.ApplyResources(this.tbDiscResp, "tbDiscResp");
            this.tbDiscResp.Name = "tbDiscResp";
            this.tbDiscResp.ReadOnly = true;
            // 
            // tbDisc
            // 
            resources.ApplyResources(this.tbDisc, "tbDisc");
            this.tbDisc.Name = "tbDisc";
            this.tbDisc.ReadOnly = true;
            // 
            // tbWD
            // 
            resources.ApplyResources(this.tbWD, "tbWD");
            this.tbWD.Name = "tbWD";
            this.tbWD.ReadOnly = true;
            // 
            // tbSeq
            // 
            resources.ApplyResources(this.tbSeq, "tbSeq");
            this.tbSeq.Name = "tbSeq";
            this.tbSeq.ReadOnly = true;
            // 
            // tbRecv
            // 
            resources.ApplyResources(this.tbRecv, "tbRecv");
            this.tbRecv.Name = "tbRecv";
            this.tbRecv.ReadOnly = true;
            // 
            // tbSend
            // 
            resources.ApplyResources(this.tbSend, "tbSend");
            this.tbSend.Name = "tbSend";
            this.tbSend.ReadOnly = true;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.tbFront1);
            this.groupBox3.Controls.Add(this.tbFront0);
            this.groupBox3.Controls.Add(this.tbPcSize1);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.label25);
            this.groupBox3.Controls.Add(this.tbPcLink1);
            this.groupBox3.Controls.Add(this.label26);
            this.groupBox3.Controls.Add(this.label30);
            this.groupBox3.Controls.Add(this.tbMmcAddr1);
            this.groupBox3.Controls.Add(this.label27);
            this.groupBox3.Controls.Add(this.tbBoardOk1);
            this.groupBox3.Controls.Add(this.tbPcSize0);
            this.groupBox3.Controls.Add(this.label28);
            this.groupBox3.Controls.Add(this.label29);
            this.groupBox3.Controls.Add(this.tbMmcAddr0);
            this.groupBox3.Controls.Add(this.tbPcLink0);
            this.groupBox3.Controls.Add(this.tbBoardOk0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            this.groupBox3.Resize += new System.EventHandler(this.tbName_Resize);
            // 
            // tbFront1
            // 
            resources.ApplyResources(this.tbFront1, "tbFront1");
            this.tbFront1.Name = "tbFront1";
            this.tbFront1.ReadOnly = true;
            // 
            // tbFront0
            // 
            resources.ApplyResources(this.tbFront0, "tbFront0");
            this.tbFront0.Name = "tbFront0";
            this.tbFront0.ReadOnly = true;
            // 
            // tbPcSize1
            // 
            resources.ApplyResources(this.tbPcSize1, "tbPcSize1");
            this.tbPcSize1.Name = "tbPcSize1";
            this.tbPcSize1.ReadOnly = true;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // tbPcLink1
            // 
            resources.ApplyResources(this.tbPcLink1, "tbPcLink1");
            this.tbPcLink1.Name = "tbPcLink1";
            this.tbPcLink1.ReadOnly = true;
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // tbMmcAddr1
            // 
            resources.ApplyResources(this.tbMmcAddr1, "tbMmcAddr1");
            this.tbMmcAddr1.Name = "tbMmcAddr1";
            this.tbMmcAddr1.ReadOnly = true;
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // tbBoardOk1
            // 
            resources.ApplyResources(this.tbBoardOk1, "tbBoardOk1");
            this.tbBoardOk1.Name = "tbBoardOk1";
            this.tbBoardOk1.ReadOnly = true;
            // 
            // tbPcSize0
            // 
            resources.ApplyResources(this.tbPcSize0, "tbPcSize0");
            this.tbPcSize0.Name = "tbPcSize0";
            this.tbPcSize0.ReadOnly = true;
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // tbMmcAddr0
            // 
            resources.ApplyResources(this.tbMmcAddr0, "tbMmcAddr0");
            this.tbMmcAddr0.Name = "tbMmcAddr0";
            this.tbMmcAddr0.ReadOnly = true;
            // 
            // tbPcLink0
            // 
            resources.ApplyResources(this.tbPcLink0, "tbPcLink0");
            this.tbPcLink0.Name = "tbPcLink0";
            this.tbPcLink0.ReadOnly = true;
            // 
            // tbBoardOk0
            // 
            resources.ApplyResources(this.tbBoardOk0, "tbBoardOk0");
            this.tbBoardOk0.Name = "tbBoardOk0";
            this.tbBoardOk0.ReadOnly = true;
            // 
            // MmcVeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Name = "MmcVeControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Controls created and configured in InitializeComponent. The tb fields are the read-only
        /// boxes written through TBHelper, and the labels carry resource text only.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbMaxSignals;
        private System.Windows.Forms.TextBox tbReqSignals;
        private System.Windows.Forms.TextBox tbActCycle;
        private System.Windows.Forms.TextBox tbCnode;
        private System.Windows.Forms.TextBox tbTime;
        private System.Windows.Forms.TextBox tbMinCycle;
        private System.Windows.Forms.TextBox tbSymbols;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbWDResp;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbIPStatus;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbReqResp;
        private System.Windows.Forms.TextBox tbReq;
        private System.Windows.Forms.TextBox tbDiscResp;
        private System.Windows.Forms.TextBox tbDisc;
        private System.Windows.Forms.TextBox tbWD;
        private System.Windows.Forms.TextBox tbSeq;
        private System.Windows.Forms.TextBox tbRecv;
        private System.Windows.Forms.TextBox tbSend;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox tbBackCycle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbMaxLoad;
        private System.Windows.Forms.TextBox tbStopResp;
        private System.Windows.Forms.TextBox tbStop;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox tbFront1;
        private System.Windows.Forms.TextBox tbMmcAddr1;
        private System.Windows.Forms.TextBox tbPcSize1;
        private System.Windows.Forms.TextBox tbPcLink1;
        private System.Windows.Forms.TextBox tbBoardOk1;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox tbFront0;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbMmcAddr0;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox tbPcSize0;
        private System.Windows.Forms.TextBox tbPcLink0;
        private System.Windows.Forms.TextBox tbBoardOk0;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        
    }

}
