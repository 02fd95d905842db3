/*
 * Shows live EGD diagnostics for one configured client link on two tabs: a connection grid with
 * error counters, and a hex view of exchange memory. Set supplies the configuration object, and
 * RequestData or a tab change then builds one request in requests[0] for whichever tab is selected
 * and submits it. OnDiagDataReady accepts only the reply whose id matches diagResult and routes it
 * to the grid or to the hex control. The grid keeps at least 64 rows and the hex view is sized at
 * 1432 bytes per row. Double-clicking a grid row jumps to that exchange's bytes in the hex view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Utility;
using qualelia.Plugins;
using qualelia.Properties;

using qualelia.Client.IoManager.EGD;

namespace qualelia.Client
{
    /// <summary>
    /// UserControl to view the EGD client interface information.
    /// </summary>
    internal partial class EgdInterfaceControl : UserControl, IDiagPage
    {
        #region Private
        /// <summary>
        /// Null until Set is called; RequestData does nothing while it is null.
        /// </summary>
        protected EGDIMConfig.EGDIMClient configObject;
        /// <summary>
        /// Id returned by the last diag.SetRequests call, or -1 while a new request is being built,
        /// so replies to an earlier request are dropped.
        /// </summary>
        private int diagResult;
        /// <summary>
        /// One slot, rebuilt by SetRequests for the selected tab and reused by the hex
        /// start-address handler.
        /// </summary>
        private DiagnoseRequest[] requests;
        private byte[] hexBuffer;
        /// <summary>
        /// Total hex range in bytes, 1432 per grid row; 64 rows give 91648.
        /// </summary>
        private int hexBufferSize;
        protected HexControl hexControl;
        private EgdExchangeInfo[] exchangeInfos;

        /// <summary>
        /// Leaving the hex tab deactivates the hex control, and every real tab switch submits a
        /// fresh request for the new tab at once rather than waiting for the next RequestData poll.
        /// </summary>
        protected void TabControlSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl control, Crownwood.DotNetMagic.Controls.TabPage previous, Crownwood.DotNetMagic.Controls.TabPage current)
        {
            if (current != tabHex)
            {
                if (hexControl != null)
                    hexControl.OnPanelDeactivate();
            }
            // A null page on either side means there is no real switch, so nothing is requested.
            if (previous == null || current == null)
                return;
            IDiagnoseProvider diag = DiagProvider.Instance.GetDiagnoseObject(false);
            if (diag != null)
            {
                try
                {
                    // Cleared before submitting so that no reply arriving meanwhile matches the
                    // old id.
                    diagResult = -1;
                    FillRequest(diag);
                    SetRequests();
                    diagResult = diag.SetRequests(requests, 250);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Only while the hex tab is selected, reads the current hex window synchronously so the
        /// view fills before the polled reply arrives.
        /// </summary>
        private void FillRequest(IDiagnoseProvider diag)
        {
            if (!tabHex.Selected)
                return;
            hexBuffer = diag.ReadMemory((int)((EGDIMConfig.EGDIMClient)configObject).LinkId, hexControl.StartAddress, hexControl.DataCnt);
            // A null read is still passed on, through the one-argument SetData.
            if (hexBuffer != null)
                hexControl.SetData(hexBuffer, hexControl.StartAddress, hexBufferSize);
            else
                hexControl.SetData(hexBuffer);
        }

        /// <summary>
        /// Overwrites requests[0] for the selected tab; if neither tab is selected, the previous
        /// request is left as it was.
        /// </summary>
        private void SetRequests()
        {
            int linkNr = (int)((EGDIMConfig.EGDIMClient)configObject).LinkId;
            if (tabConn.Selected)
            {
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.DRIVER_EGD_INFO;
                requests[0].Id = linkNr;
            }
            else if (tabHex.Selected)
            {
                // The hex request carries the visible window (start address and byte count), so
                // replies contain only that range.
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.EGD_EXCHANGES;
                requests[0].Id = linkNr;
                requests[0].Offset = hexControl.StartAddress;
                requests[0].Size = hexControl.DataCnt;
            }
        }
        #endregion

        #region IDiagPage Members

        /// <summary>
        /// Polling entry point; like the tab-change path it reads hex memory first and then submits
        /// the request with the same 250 argument.
        /// </summary>
        public void RequestData(IDiagnoseProvider diag)
        {
            if (configObject == null || diag == null)
                return;
            try
            {
                FillRequest(diag);
                SetRequests();
                diagResult = diag.SetRequests(requests, 250);
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Only the reply to the current request is used, and only for the tab that is both
        /// selected and visible.
        /// </summary>
        public void OnDiagDataReady(string name, int requestId, object[] candles)
        {
            if (requestId != diagResult)
                return;
            if (tabConn.Selected && tabConn.Visible)
            {
                qualelia.Driver.CEgdDiag diag = candles[0] as qualelia.Driver.CEgdDiag;
                if (diag == null)
                    return;
                TBHelper.Update(tbInvalidFormat, diag.InvalidMessageCounter);
                TBHelper.Update(tbInvalidLength, diag.InvalidLengthCounter);
                TBHelper.Update(tbNoMoreFree, diag.NoMoreFreeExchangesCounter);

                // For example, 100 exchanges give 100 rows and a 143200-byte hex range, while 10
                // exchanges keep the 64 rows already there.
                int diagExchLength = Math.Max(diag.Exchanges.Length, 64);
                // The row array is replaced only when the row count changes, and the grid is
                // rebound to the new array.
                if (diagExchLength != exchangeInfos.Length) // change number of exchanges?
                {
                    exchangeInfos = new EgdExchangeInfo[diagExchLength];
                    for (int i = 0; i < exchangeInfos.Length; i++)
                    {
                        exchangeInfos[i] = new EgdExchangeInfo();
                    }
                    gridControl.DataSource = exchangeInfos;
                    
                    hexBufferSize = diagExchLength * 1432; // new hexbuffer size, only needed for new values in the hex view
                    hexControl.SetDataSize(hexBufferSize);
                }

                // Only the first diag.Exchanges.Length rows are updated; any extra rows keep their
                // earlier exchange.
                for (int i = 0; i < diag.Exchanges.Length; i++)
                {
                    exchangeInfos[i].UpdateInfo(diag.Exchanges[i]);
                }
                gridView.Invalidate();

            }
            else if (tabHex.Selected && tabHex.Visible)
            {
                byte[] data = candles[0] as byte[];
                if (data == null)
                    return;
                // The hex reply holds only the requested window, so it is written at offset 0 of
                // the received data.
                hexControl.SetData(data, 0, data.Length, 0);
            }
        }
        #endregion

        #region HexDump control
        /// <summary>
        /// When the user types a new start address, reads that window directly, shows it there,
        /// then moves the pending request to the same window and resubmits it. This needs
        /// requests[0], which SetRequests fills.
        /// </summary>
        private void hexControl_StartAddressTextBoxChanged(object sender, EventArgs e)
        {
            IDiagnoseProvider diag = DiagProvider.Instance.GetDiagnoseObject(false);
            if (diag != null && requests != null && requests[0] != null)
            {
                diagResult = -1;
                // Uses the link id already stored in the request instead of reading the
                // configuration again.
                hexBuffer = diag.ReadMemory(requests[0].Id, hexControl.StartAddress, hexControl.DataCnt);
                if (hexBuffer != null)
                {
                    hexControl.SetData(hexBuffer, 0, hexBuffer.Length, 0, hexControl.StartAddress);
                }

                requests[0].Offset = hexControl.StartAddress;
                requests[0].Size = hexControl.DataCnt;
                diagResult = diag.SetRequests(requests, 250);
            }
        }

        private void gridView_DoubleClick(object sender, EventArgs e)
        {
            Point pt = gridControl.PointToClient(Control.MousePosition);
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = gridView.CalcHitInfo(pt);
            if (hi.IsValid && hi.InRow)
            {
                EgdExchangeInfo row = gridView.GetRow(hi.RowHandle) as EgdExchangeInfo;
                if (row == null)
                    return;
                // Each exchange occupies 1432 bytes in the hex range, so ConnectionIndex 3 scrolls
                // to 4296. A row without an exchange has index -1, which gives a negative start
                // and stops here.
                int startPos = row.ConnectionIndex * 1432;
                if (startPos < 0)
                    return;
                // Selecting the tab fires TabControlSelectionChanged before the scroll happens.
                tabControl.SelectedTab = tabHex;
                hexControl.ScrollTo(startPos);
            }
        }
        #endregion

        #region Event handlers

        private void btnReset_Click(object sender, EventArgs e)
        {
            // Only changes the spinner; the port is stored when Save runs.
            spPortNumber.Value = 18246;
        }

        void tabControl_PageGotFocus(object sender, EventArgs e)
        {
            if (tabHex.Selected && hexControl != null)
                hexControl.Focus();
        }

        #endregion

        #region Pagecontrol methods
        public virtual void Save()
        {
            configObject.DiagnosePort = System.Convert.ToInt32(spPortNumber.Value);
        }

        public virtual void Set(object docPlugin, object conf)
        {
            configObject = conf as EGDIMConfig.EGDIMClient;
            spPortNumber.Value = configObject.DiagnosePort;
        }

        #endregion

        /// <summary>
        /// Replaces the default indicator with the zero-based row handle, right-aligned; the
        /// StringFormat is created once and reused.
        /// </summary>
        private void gridView_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (e.RowHandle < 0 || view == null)
                return;
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            if (stringFormat == null)
            {
                stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Far;
            }
            Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, stringFormat);
            e.Handled = true;
        }

        private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
                return;
            EgdExchangeInfo info = view.GetRow(e.RowHandle) as EgdExchangeInfo;
            if (info == null)
                return;
            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            // A row whose exchange is neither connected nor locked shows "?" in every column on
            // gray.
            if (info.Connected == false && info.Locked == false)
            {
                // gray
                e.Appearance.BackColor = Color.Gainsboro;
                e.Appearance.Font = fontDefault;
                e.DisplayText = "?";
                return;
            }

            // green / gray
            e.Appearance.BackColor = info.Connected ? Color.PaleGreen : Color.Gainsboro;
            e.Appearance.Font = info.Locked ? fontBold : fontDefault;

            // Text is picked by visible column position, which follows the order the columns are
            // added in InitializeComponent; reordering or hiding columns shifts this mapping.
            switch (e.Column.VisibleIndex)
            {
                case 0: e.DisplayText = info.SourceIPAddress; break;
                case 1: e.DisplayText = info.ProducerID.ToString(); break;
                case 2: e.DisplayText = info.ExchangeID.ToString(); break;
                case 3: e.DisplayText = info.ReceiveMessageCounter.ToString(); break;
                case 4: e.DisplayText = info.SeqErrorCount.ToString(); break;
                case 5: e.DisplayText = info.LenReceived.ToString(); break;
                case 6: e.DisplayText = info.UniMulticastError.ToString(); break;
                case 7: e.DisplayText = info.JoinErrors.ToString(); break;
            }
        }

        /// <summary>
        /// Asks the diagnose provider to add a firewall exception for the spinner's port and
        /// reports the result in a message box. Providers that do not implement IDiagnoseProvider2
        /// are skipped, and exceptions are swallowed.
        /// </summary>
        private void btnFirewall_Click(object sender, EventArgs e)
        {
            try
            {
                IDiagnoseProvider2 diag = DiagProvider.Instance.GetDiagnoseObject(false) as IDiagnoseProvider2;
                if (diag == null)
                    return;

                using (new WaitCursor())
                {
                    string portstr = NumericUpDownHelper.GetIntValue(spPortNumber).ToString();
                    FirewallPortException port = new FirewallPortException(@"cytaRio: Ethernet Global Data (EGD)", portstr, true);
                    if (diag.DoCommand(DiagCommandType.EGD_ADD_FIREWALL_PORTEXCEPTION, port) == true)
                        MessageBox.Show(DiagProvider.Instance, Resources.AddFirewallExceptionOk, btnFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(DiagProvider.Instance, Resources.AddFirewallExceptionFail, btnFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception) { }
       }
    }
}
