/*
 * Edits the settings of a MicroSigma UDP interface module: Initialize copies a
 * MicroSigmaUdpConfigurationInfo into the controls, and UpdateConfiguration writes them back,
 * while the address-book and local-IP combo boxes are kept in step with the stored settings. The
 * connection test, the address-book reload and the target IP change run on thread-pool workers,
 * which report through Report and end through Finished, both marshalled onto the UI thread. A
 * second click on the test or reload button sets bAbort, and the next Report or SetConfigValues
 * call turns it into an exception. Per-connection statistics come from a diagnose provider through
 * SetDiagnoseProvider and SetDiagnoseResults, and the grid's custom draw handlers color and format
 * every cell from those rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Drawing;
using System.Threading;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.Hitachi;
using System.Net.NetworkInformation;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Linq;

using Form = System.Windows.Forms.Form;
using UserControl = System.Windows.Forms.UserControl;



namespace qualelia.Client.IoManager.qualeliaManagedMicroSigmaUDP
{
    public partial class MicroSigmaUdpInterfaceControl: UserControl, IModuleEditor, IModuleEditorQualelia2, IQualeliaCallback
    {
        /// <summary>
        /// Set only by Initialize; most handlers read it without a null check, so they assume
        /// Initialize has already run.
        /// </summary>
        MicroSigmaUdpConfigurationInfo con;
        /// <summary>
        /// Rows bound to the diagnostics grid. The array is replaced only when the number of
        /// reported connections changes; otherwise its entries are updated in place.
        /// </summary>
        private MicroSigmaDataConnInfo[] cons;
        private DiagnosticLinkErrorWindow diagWindow;
        private List<string> localIPAdresses;
        /// <summary>
        /// Re-entry guard for cbAddressBook_SelectedIndexChanged, whose reload through Initialize
        /// rebuilds the combo box and raises the event again.
        /// </summary>
        private bool bConfigChanged;
        /// <summary>
        /// Re-entry guard for cbUnSyncedLocalIP_Leave while UpdateLocalIP runs, because that method
        /// can show a message box and change the combo box's items and selection.
        /// </summary>
        private bool bUpdatingLocalIp;

        /// <summary>
        /// Number returned by the provider for the last status request; results carrying any other
        /// number are ignored.
        /// </summary>
        private int iRequestNr = 0;

        /// <summary>
        /// Created on the first row-indicator paint and reused for every later row.
        /// </summary>
        private StringFormat strFmt;

        /// <summary>
        /// True while a connection test runs; the test button then acts as an abort button.
        /// </summary>
        private bool bDidTestConnection;
        /// <summary>
        /// Written by the UI thread and read by the worker path. Report and SetConfigValues reset
        /// it and throw when they find it set.
        /// </summary>
        private bool bAbort;
        private bool bReloadingAdb;
        /// <summary>
        /// Button captions saved before they are switched to the abort text; Finished puts them
        /// back.
        /// </summary>
        private string sOrigTest;
        private string sOrigReload;

        public MicroSigmaUdpInterfaceControl()
        {
            // InitializeComponent must run first, because the setup below reads pnlStatus and the
            // grid columns it creates.
            InitializeComponent();

            // The diagnostic message window fills pnlStatus and receives the messages passed to
            // Report.
            diagWindow = new DiagnosticLinkErrorWindow();
            diagWindow.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
            diagWindow.Dock = DockStyle.Fill;
            diagWindow.ReadOnly = true;
            diagWindow.BackColor = System.Drawing.Color.White;
            diagWindow.Location = pnlStatus.Location;
            diagWindow.Size = pnlStatus.Size;
            diagWindow.LinkClicked += new LinkClickedEventHandler(OnLinkClicked);
            pnlStatus.Controls.Add(diagWindow);
            diagWindow.BringToFront();

            cons = new MicroSigmaDataConnInfo[0];
            gridControl1.DataSource = cons;
            // Captions coming from resources contain the two-character sequences backslash-r and
            // backslash-n; they are replaced with real line breaks so the column headers wrap.
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in bandedGridView1.Columns)
            {
                //DevExpress grid doesn't recognize \r\n in translated strings
                col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
            }
            // OnRowCellDrawn picks the displayed value from these tags. Every grid column needs
            // one, because the handler unboxes Tag without a check.
            colName.Tag = MicroSigmaUdpGridColumnTag.Name;
            colLocalPort.Tag = MicroSigmaUdpGridColumnTag.LocalPort;
            colEndpoint.Tag = MicroSigmaUdpGridColumnTag.Endpoint;
            colRcvOk.Tag = MicroSigmaUdpGridColumnTag.RcvOk;
            colAct.Tag = MicroSigmaUdpGridColumnTag.ActTime;
            colAvg.Tag = MicroSigmaUdpGridColumnTag.AvgTime;
            colMin.Tag = MicroSigmaUdpGridColumnTag.MinTime;
            colMax.Tag = MicroSigmaUdpGridColumnTag.MaxTime;

            localIPAdresses = new List<string>();
            // Runs before Initialize, so con is still null here, and GetLocalIP selects the first
            // local address if there is one.
            GetLocalIP();
        }

        public MicroSigmaUdpConfigurationInfo Configuration
        {
            get
            {
                return con;
            }
        }

        #region IModuleEditor Members
        
        /// <summary>
        /// Does nothing before Initialize has set con. The test, reload and change-IP handlers call
        /// it first, so the workers read the values that are on screen.
        /// </summary>
        public void UpdateConfiguration()
        {
            if (con == null)
                return;

            con.Active = ckActive.Checked;
            con.AllowInaccessibleAgents = ckAllowInaccessibleAgents.Checked;
            // The spinner holds seconds and the setting holds milliseconds: a value of 5 stores
            // 5000.
            con.Settings.Timeout = Convert.ToInt32(spTimeout.Value * 1000);

            IPAddress ipa = IPAddress.Loopback; //init with localhost

            // A parsable address is stored in its normalized text form and written back to the
            // box. Any other text is stored as typed.
            if (IPAddress.TryParse(cbUnSyncedLocalIP.Text, out ipa))
            {
                con.Settings.SyncedLocalIP = ipa.ToString();
                cbUnSyncedLocalIP.Text = con.Settings.SyncedLocalIP;
            }
                
            else
            {
                con.Settings.SyncedLocalIP = cbUnSyncedLocalIP.Text;
            }
            cbUnSyncedLocalIP.SelectedItem = con.Settings.SyncedLocalIP;

            if (IPAddress.TryParse(tbIP.Text, out ipa))
            {
                con.Settings.MicroSigmaControllerIP = ipa.ToString();
                tbIP.Text = con.Settings.MicroSigmaControllerIP;
            }
            else
            {
                con.Settings.MicroSigmaControllerIP = tbIP.Text;
            }
            tbIP.Text = con.Settings.MicroSigmaControllerIP;
            con.Settings.UDPPortList = tbPortList.Text;
            // spMinTime is limited to the range 1 to 1000.
            con.Settings.MinBackoffTimeMs = Convert.ToInt32(spMinTime.Value);
            // Empty or non-numeric text keeps the previously stored port.
            int iPort;
            if (Int32.TryParse(tbConfigPort.Text, out iPort))
                con.Settings.ConfigurationPort = iPort;
            if (Int32.TryParse(tbDiagPort.Text, out iPort))
                con.Settings.DiagnoseUdpPort = iPort;
        }

        /// <summary>
        /// Any object that is not a MicroSigmaUdpConfigurationInfo leaves con null and the controls
        /// unchanged.
        /// </summary>
        public void Initialize(object configuration, object system)
        {
            //fill systemconfiguration
            con = configuration as MicroSigmaUdpConfigurationInfo;
            if (con == null)
                return;

            // Setting Checked to a different value raises ckActive_CheckedChanged, which can
            // update module states or prompt the user.
            ckActive.Checked = con.Active;
            ckAllowInaccessibleAgents.Checked = con.AllowInaccessibleAgents;
            // Integer division: a stored Timeout of 2500 ms shows as 2 and is saved back as 2000
            // by UpdateConfiguration. The result must lie within the spinner's range of 1 to 30,
            // which NumericUpDown enforces.
            spTimeout.Value = con.Settings.Timeout / 1000;
            spMinTime.Value = con.Settings.MinBackoffTimeMs;
            tbIP.Text = con.Settings.MicroSigmaControllerIP;
            tbConfigPort.Text = con.Settings.ConfigurationPort.ToString();
            tbDiagPort.Text = con.Settings.DiagnoseUdpPort.ToString();
            tbPortList.Text = con.Settings.UDPPortList;

            UpdateLocalIP(con.Settings.SyncedLocalIP);
            cbEnabled_CheckChange(ckActive.Checked);
            UpdateAddressBooks();
            // The demo button is always hidden once a configuration is loaded.
            btStartDemo.Visible = false;
        }
        #endregion

        /// <summary>
        /// Rebuilds the address-book list in this order: a "no address book" entry, one entry per
        /// known address book, and a final "create" entry. It selects the book named in
        /// MicroSigmaAB, or the first entry when no book has that name.
        /// </summary>
        private void UpdateAddressBooks()
        {
            cbAddressBooks.Items.Clear();
            // Refreshes the tool's list before it is read, so books created or reloaded elsewhere
            // appear in the list.
            IoConfigurationTool.Instance.RefreshMicroSigmaAddressBooks(true);
            List<SymFiles> symFiles = new List<SymFiles>();
            SymFiles selected = null;
            symFiles.Add(new SymFiles(StringTable.GetString("MicroSigmaNoAddressBook")));
            foreach (MicroSigmaSymbolObject ad in IoConfigurationTool.Instance.MicroSigmaAddressBooks)
            {
                SymFiles sym = new SymFiles(ad);
                symFiles.Add(sym);

                if (ad.Name == con.Settings.MicroSigmaAB)
                    selected = sym;
            }
            symFiles.Add(new SymFiles(StringTable.GetString("MicroSigmaCreateAddressBook")));

            // Setting the selection after AddRange raises SelectedIndexChanged, which for an
            // existing book goes through the reload branch of cbAddressBook_SelectedIndexChanged.
            cbAddressBooks.Items.AddRange(symFiles.ToArray());
            if (selected != null)
            {
                cbAddressBooks.SelectedItem = selected;
            }
            else 
                cbAddressBooks.SelectedIndex = 0;

            cbAddressBooks.DisplayMember = "Name";
        }

        /// <summary>
        /// Entries that hold a book copy its name, folders and structure into the settings and
        /// reload the whole editor. The special entries have a null tag and are told apart by their
        /// display text, so the "no address book" entry changes nothing here.
        /// </summary>
        private void cbAddressBook_SelectedIndexChanged(object sender, EventArgs e)
        {
            SymFiles dx = (SymFiles)cbAddressBooks.SelectedItem;
            if (((SymFiles)cbAddressBooks.SelectedItem).tag != null)
            {
                if (!bConfigChanged)
                {
                    bConfigChanged = true;
                    MicroSigmaSymbolObject ac = ((SymFiles)cbAddressBooks.SelectedItem).tag;
                    con.Settings.MicroSigmaAB = ac.Name;
                    con.Settings.MicroSigmaDir = ac.MicroSigmaDir;
                    con.Settings.DirFileFolder = ac.DirFileFolder;
                    con.Settings.Structure = ac.Structure;
                    // Initialize calls UpdateAddressBooks, which selects an item again and
                    // re-enters this handler; bConfigChanged makes that nested call a no-op.
                    Initialize(con, null);//reload
                    bConfigChanged = false;
                }
            }
            //"New" item
            else if (dx.Name == StringTable.GetString("MicroSigmaCreateAddressBook"))
            {
                // The current settings are passed as the starting point for the new book. An empty
                // result keeps MicroSigmaAB, so the rebuilt list selects the previous book again.
                string newName = IoConfigurationTool.Instance.CreateNewMicroSigmaAddressBook(con.Settings.MicroSigmaAB, 
                    con.Settings.MicroSigmaDir, con.Settings.Structure, con.Settings.DirFileFolder, false, new MicroSigmaCallback(this));
                if (!string.IsNullOrEmpty(newName))
                {
                    con.Settings.MicroSigmaAB = newName; //select new adb
                }
                UpdateAddressBooks();
            }
        }

        /// <summary>
        /// Selects sIp when it is one of this machine's addresses. Otherwise it looks for a local
        /// address that shares the first three dot-separated parts of sIp, falling back to the
        /// first local address.
        /// </summary>
        private void UpdateLocalIP(string sIp)
        {
            if (localIPAdresses.Contains(sIp))
            {
                cbUnSyncedLocalIP.SelectedItem = sIp;
                return;
            }

            // handle special case that the .ad file is unavailable but a con config exists
            if (con != null && localIPAdresses.Count > 0 && con.Settings != null && !string.IsNullOrEmpty(sIp))
            {
                string[] parts = sIp.Split('.');
                string sSearch = localIPAdresses[0];

                if (parts.Length > 2)
                {
                    foreach (string ipa in localIPAdresses)
                    {
                        string[] parts2 = ipa.Split('.');
                        if (parts2.Length > 2 && parts[0] == parts2[0] && parts[1] == parts2[1] && parts[2] == parts2[2])
                        {
                            sSearch = ipa;
                            break;
                        }
                    }      

                }
                
                // Only an active configuration asks the user. An inactive one takes the No path
                // and silently adds the unknown address to the list.
                DialogResult answer = DialogResult.No;
                if (con.Active)
                    answer = MessageBox.Show(MainForm.Instance, StringTable.GetString("MicroSigmaUnknownIp", sIp, sSearch), StringTable.GetString("MicroSigmaUnknownIpCap"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                // No keeps the address as typed by adding it to the known list and the combo box.
                // Yes switches to the suggested local address.
                if (answer == DialogResult.No)
                {
                    localIPAdresses.Add(sIp);
                    cbUnSyncedLocalIP.Items.Add(sIp);
                    sSearch = sIp;
                }
                cbUnSyncedLocalIP.SelectedItem = sSearch;
            }
            else if (cbUnSyncedLocalIP.Items.Count > 0)
                cbUnSyncedLocalIP.SelectedIndex = 0;
        }

        #region GetLocalIP
        /// <summary>
        /// Asks the diagnose provider for this machine's IP addresses and fills the local-IP combo
        /// box with them. It returns early when the client is offline or the provider lacks
        /// IDiagnoseProvider3, leaving the list as it was.
        /// </summary>
        private void GetLocalIP()
        {
            if (MainForm.Instance.IsOffline)
                return;

            IDiagnoseProvider3 da = MainForm.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
            if (da == null)
                return;

            MainForm.Instance.Cursor = Cursors.WaitCursor;
            try
            {
                // DoCommandEx may return something other than a list; localIPAdresses then
                // becomes an empty list.
                localIPAdresses = (da.DoCommandEx(DiagCommandType.MicroSigmaDiag, null) as List<string>) ?? new List<string>();
                cbUnSyncedLocalIP.Items.Clear();
                if (localIPAdresses != null)
                {
                    cbUnSyncedLocalIP.Items.AddRange(localIPAdresses.ToArray());
                }
            }
            catch (Exception) { }

            // Preselects the local address on the same three-part prefix as the controller IP,
            // using the same matching rule as UpdateLocalIP.
            if (con != null && localIPAdresses.Count > 0 && con.Settings != null && !string.IsNullOrEmpty(con.Settings.MicroSigmaControllerIP))
            {
                string[] parts = con.Settings.MicroSigmaControllerIP.Split('.');
                string sSearch = localIPAdresses[0];

                if (parts.Length > 2)
                {
                    foreach (string ipa in localIPAdresses)
                    {
                        string[] parts2 = ipa.Split('.');
                        if (parts2.Length > 2 && parts[0] == parts2[0] && parts[1] == parts2[1] && parts[2] == parts2[2])
                        {
                            sSearch = ipa;
                            break;
                        }
                    }
                }
                cbUnSyncedLocalIP.SelectedItem = sSearch;
            }
            else if (cbUnSyncedLocalIP.Items.Count > 0)
                cbUnSyncedLocalIP.SelectedIndex = 0;

            MainForm.Instance.Cursor = Cursors.Default;
        }
        #endregion


        #region IQualeliaCallback Members

        delegate void CallbackDelegate(qualeliaMessageType type, string p1, bool p2);
        /// <summary>
        /// May be called from any thread. When an abort is pending it clears the flag and throws
        /// into the caller; a worker whose catch block receives it reports the message and calls
        /// Finished.
        /// </summary>
        public void Report(qualeliaMessageType type, string message, bool end)
        {
            if (bAbort)
            {
                bAbort = false;
                throw new Exception("Aborted by user");
            }
            if (this.InvokeRequired)
            {
                // Invoke blocks the calling worker until the message has been added on the UI
                // thread.
                this.Invoke(new CallbackDelegate(Report), new object[] { type, message, end });
            }
            else
            {
                diagWindow.AddMessage(type, message, end);
            }
        }

        /// <summary>
        /// Turns every editing control on or off together. ckActive itself, the demo button and the
        /// diagnostics tab are not affected.
        /// </summary>
        public void cbEnabled_CheckChange(bool Enabled)
        {
            ckAllowInaccessibleAgents.Enabled = Enabled;
            btManageAdbs.Enabled = Enabled;
            btReloadAdb.Enabled = Enabled;
            cbUnSyncedLocalIP.Enabled = Enabled;
            tbConfigPort.Enabled = Enabled;
            tbDiagPort.Enabled = Enabled;
            tbIP.Enabled = Enabled;
            tbPortList.Enabled = Enabled;
            spMinTime.Enabled = Enabled;
            spTimeout.Enabled = Enabled;
            btTest.Enabled = Enabled;
            btChangeTargetIp.Enabled = Enabled;
            btActiveModules.Enabled = Enabled;
            btAddToFirewall.Enabled = Enabled;
            cbAddressBooks.Enabled = Enabled;
        }

        /// <summary>
        /// Ends a test or reload on the UI thread: it clears the running and abort flags,
        /// re-enables both buttons whatever ckActive says, restores their captions and cursors, and
        /// rebuilds the address-book list, which a reload may have changed.
        /// </summary>
        public void Finished()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(Finished));
                }
                else
                {
                    bDidTestConnection = false;
                    bReloadingAdb = false;
                    bAbort = false;
                    btTest.Enabled = true;
                    btReloadAdb.Enabled = true;
                    if (!string.IsNullOrEmpty(sOrigTest))
                        btTest.Text = sOrigTest;
                    if (!string.IsNullOrEmpty(sOrigReload))
                        btReloadAdb.Text = sOrigReload;
                    MainForm.Instance.Cursor = Cursors.Default;
                    diagWindow.Cursor = Cursors.Default;
                    UpdateAddressBooks();
                }
            }
            catch (Exception)
            {
            }
        }        
        
        #endregion

        #region Diagnostic
        /// <summary>
        /// Callback objectthat is set by cytaRio.
        /// </summary>
        public void SetDiagnoseProvider(IDiagnoseProvider iProvider)
        {
            if (con == null || iProvider == null)
                return;

            //Request status
            try
            {
                // Asks only for the MicroSigma UDP connection data; the number returned identifies
                // the answer in SetDiagnoseResults.
                DiagnoseRequest[] diagReqArray = new DiagnoseRequest[1];
                diagReqArray[0] = new DiagnoseRequest();
                diagReqArray[0].RequestType = DiagnoseRequestType.GetMicroSigmaUdpConnectionData;
                iRequestNr = iProvider.SetRequests(diagReqArray, 250);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Callback method to retrieve diagnose data / result of the request
        /// </summary>
        public void SetDiagnoseResults(string sSenderName, int iDiagReqNr, object[] diagResults)
        {
            // The first result is expected to hold a List of MicroSigmaUdpConnDiag; other contents
            // are ignored.
            if (iRequestNr != iDiagReqNr) return;

            List<MicroSigmaUdpConnDiag> mList = diagResults[0] as List<MicroSigmaUdpConnDiag>;
            if (mList == null)
                return;

            // Rebinding is needed only when the row count changes. Otherwise the existing row
            // objects are updated and the grid is just repainted.
            if (mList.Count != cons.Length) //recreate list
            {
                cons = new MicroSigmaDataConnInfo[mList.Count];
                for (int i = 0; i < cons.Length; i++)
                {
                    cons[i] = new MicroSigmaDataConnInfo();
                    cons[i].UpdateInfo(mList[i]);
                }

                gridControl1.DataSource = cons;
            }
            else
            {
                for (int i = 0; i < mList.Count; i++)
                {
                    cons[i].UpdateInfo(mList[i]);
                }
            }
            bandedGridView1.Invalidate();
        }

        /// <summary>
        /// Asks the provider to reset the UDP statistics; the new values show up with the next
        /// diagnostic results. Errors are ignored.
        /// </summary>
        private void btResetCounters_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider3 iProvider = MainForm.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
            if (iProvider == null)
                return;
            try
            {
                iProvider.DoCommandEx(DiagCommandType.ResetMicroSigmaUdpStatistics, false);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Replaces the default row indicator with the row handle, right-aligned with a 4-pixel
        /// margin and shifted down 2 pixels. Negative handles, which are not data rows, keep the
        /// default drawing.
        /// </summary>
        private void OnDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null)
                return;

            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            // Draws the indicator background without text or image before the number is painted on
            // top of it.
            e.Painter.DrawObject(e.Info);

            if (strFmt == null)
            {
                strFmt = new System.Drawing.StringFormat();
                strFmt.Alignment = StringAlignment.Far;
            }
            Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, strFmt);
            e.Handled = true; // do not draw again
        }

        /// <summary>
        /// Colors a row orange when it has no endpoint, pale green when it is configured and gray
        /// otherwise. Unconfigured rows show "?" in every column; configured ones take their text
        /// from the column's tag, with the time columns suffixed " ms".
        /// </summary>
        private void OnRowCellDrawn(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;

            MicroSigmaDataConnInfo cInfo = view.GetRow(e.RowHandle) as MicroSigmaDataConnInfo;
            if (cInfo == null)
                return;

            e.Appearance.BackColor = string.IsNullOrEmpty(cInfo.Endpoint) ? Color.Orange : cInfo.Configured ? Color.PaleGreen : Color.Gainsboro;
            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            if (cInfo.Configured)
            {
                switch ((MicroSigmaUdpGridColumnTag)e.Column.Tag)
                {
                    case MicroSigmaUdpGridColumnTag.Name:
                        // many things are visualized in the background color, we need the textcell aligned left
                        e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        e.DisplayText = cInfo.Name;
                        break;

                    case MicroSigmaUdpGridColumnTag.LocalPort:
                        e.DisplayText = cInfo.LocalPort.ToString();
                        break;

                    case MicroSigmaUdpGridColumnTag.Endpoint:
                        e.DisplayText = cInfo.Endpoint.ToString();
                        break;

                    case MicroSigmaUdpGridColumnTag.RcvOk:
                        e.DisplayText = cInfo.RcvOk.ToString();
                        break;

                    case MicroSigmaUdpGridColumnTag.ActTime:
                        e.DisplayText = cInfo.ActUpdateTime.ToString() + " ms";
                        break;

                    case MicroSigmaUdpGridColumnTag.AvgTime:
                        e.DisplayText = cInfo.AvgUpdateTime.ToString() + " ms";
                        break;

                    case MicroSigmaUdpGridColumnTag.MinTime:
                        e.DisplayText = cInfo.MinUpdateTime.ToString() + " ms";
                        break;

                    case MicroSigmaUdpGridColumnTag.MaxTime:
                        e.DisplayText = cInfo.MaxUpdateTime.ToString() + " ms";
                        break;
                }
            }
            else
            {
                e.DisplayText = "?";
            }
        }

        #endregion

        #region EthernetConfig        

        /// <summary>
        /// Starts a connection test on a pool thread, or, while one runs, only requests an abort.
        /// The test button stays enabled so it can serve as the abort button, and the reload button
        /// is disabled until Finished.
        /// </summary>
        private void OnTest(object sender, EventArgs e)
        {
            if (bDidTestConnection)
            {
                bAbort = true;
                return;
            }

            // Copies the on-screen values into con, because the worker reads them from there.
            UpdateConfiguration();
            IDiagnoseProvider iProvider = MainForm.Instance.GetDiagnoseProvider(false);
            if (iProvider == null)
                return;

            bAbort = false;
            bDidTestConnection = true;
            btReloadAdb.Enabled = false;
            btTest.Enabled = true;
            sOrigTest = btTest.Text;
            btTest.Text = StringTable.GetString("StrAbort");
            diagWindow.Text = "";
            // The provider goes to the worker as its state argument.
            ThreadPool.QueueUserWorkItem(TestConnectionThread, iProvider);
            MainForm.Instance.Cursor = Cursors.WaitCursor;
            diagWindow.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// On error it reports the message and calls Finished. On success it does not call
        /// Finished, so the buttons stay in test mode until something else calls it.
        /// </summary>
        private void TestConnectionThread(object state)
        {
            // A provider that does not implement IDiagnoseProvider3 becomes null here, and the
            // call below then ends in the catch block.
            IDiagnoseProvider3 iProvider = state as IDiagnoseProvider3;
            MicroSigmaCallback callback = new MicroSigmaCallback(this);

            try
            {
                MicroSigmaTestConnectionArgs arg = new MicroSigmaTestConnectionArgs();
                arg.TargetIp = con.Settings.MicroSigmaControllerIP;
                arg.LocalIp = con.Settings.SyncedLocalIP;
                arg.Port = con.Settings.ConfigurationPort;
                arg.Callback = callback;
                iProvider.DoCommandEx(DiagCommandType.MicroSigmaTest, arg);
            }
            catch (Exception ex)
            {
                bAbort = false;
                Report(qualeliaMessageType.Error, ex.Message, false);
                Finished();
            }
        }

        /// <summary>
        /// Accepts only links whose text after the first '#' has exactly two ';'-separated parts;
        /// other links return at once.
        /// </summary>
        private void OnLinkClicked(object sender, LinkClickedEventArgs e)
        {
            // check if the link is of our type
            string[] linkText = e.LinkText.Split('#');
            if (linkText.Length < 2)
                return;
            string[] linkTextElements = linkText[1].Split(';');
            if (linkTextElements.Length != 2)
                return;
            int.Parse(linkTextElements[0]);
            int.Parse(linkTextElements[1]);
        }

        /// <summary>
        /// Same toggle pattern as OnTest: the first click starts a reload on a pool thread, and a
        /// click during the reload only sets bAbort. The test button is disabled meanwhile.
        /// </summary>
        private void btReloadAdb_Click(object sender, EventArgs e)
        {
            if (bReloadingAdb)
            {
                bAbort = true;
                return;
            }

            UpdateConfiguration();
            bAbort = false;
            bReloadingAdb = true;
            btTest.Enabled = false;
            btReloadAdb.Enabled = true;
            sOrigReload = btReloadAdb.Text;
            btReloadAdb.Text = StringTable.GetString("StrAbort");
            diagWindow.Text = "";
            ThreadPool.QueueUserWorkItem(ReloadAddressBookThread);
            MainForm.Instance.Cursor = Cursors.WaitCursor;
            diagWindow.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Stores the name returned by the reload as the selected address book; Finished later
        /// rebuilds the list so it shows that book.
        /// </summary>
        private void ReloadAddressBookThread(object state)
        {
            try
            {
                MicroSigmaCallback callback = new MicroSigmaCallback(this);
                con.Settings.MicroSigmaAB = IoConfigurationTool.Instance.ReloadMicroSigmaAddressBook(con.Settings.MicroSigmaAB,
                    con.Settings.MicroSigmaDir, con.Settings.DirFileFolder, con.Settings.Structure, true, callback);
            }
            catch (Exception ex)
            {
                bAbort = false;
                Report(qualeliaMessageType.Error, ex.Message, false);
                Finished();
            }
        }

        /// <summary>
        /// Normalizes the port list through PortListConverter, writes it back to the text box, and
        /// asks the provider to open those ports plus the diagnose port in the firewall. Any
        /// exception is discarded without a message.
        /// </summary>
        private void btAddToFirewall_Click(object sender, EventArgs e)
        {
            try
            {
                string sPorts = tbPortList.Text;
                sPorts = PortListConverter.ToPortListString(PortListConverter.ParsePortList(sPorts, false));
                tbPortList.Text = sPorts;
                IDiagnoseProvider2 iProvider = MainForm.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider2;
                if (iProvider == null)
                    return;

                // The diagnose port is appended as typed, not parsed.
                sPorts = sPorts + "," + tbDiagPort.Text;
                using (new qualelia.Utility.WaitCursor())
                {
                    FirewallPortException portException = new FirewallPortException("cytaRio: MicroSigma UDP", sPorts, true);
                    if (iProvider.DoCommand(DiagCommandType.AddFirewallException, portException))
                        MessageBox.Show(MainForm.Instance, StringTable.GetString("AddFirewallExceptionOk"), btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(MainForm.Instance, StringTable.GetString("AddFirewallExceptionFail"), btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the change dialog built from the current settings and local addresses, and on OK
        /// sends the new addresses to the controller on a pool thread.
        /// </summary>
        private void btChangeTargetIp_Click(object sender, EventArgs e)
        {
            UpdateConfiguration();
            ChangeTargetIP diags = new ChangeTargetIP(con.Settings, localIPAdresses);
            if (diags.ShowDialog() == DialogResult.OK)
            {
                if (MainForm.Instance.GetDiagnoseProvider(false) == null)
                    return;

                MicroSigmaCallback callback = new MicroSigmaCallback(this);
                MicroSigmaChangeIpArgs arg = new MicroSigmaChangeIpArgs();
                arg.Callback = callback;

                //these params identify the station with the old ip
                arg.TargetIp = con.Settings.MicroSigmaControllerIP;
                arg.Port = con.Settings.ConfigurationPort;

                arg.NewTargetIp_X1 = diags.NewIP_X1;
                arg.NewNetmask_X1 = diags.NewNetmask_X1;
                arg.NewTargetIp_F1 = diags.NewIP_F1;
                arg.NewNetmask_F1 = diags.NewNetmask_F1;

                arg.NewPort = diags.ConfigPort;
                // F1 addressing is chosen only when the dialog's device type equals "fm1-mac9";
                // any other type uses the X1 values.
                arg.useF1 = diags.DeviceType.CompareTo("fm1-mac9") == 0;
                arg.NewNetworkIp = diags.NetworkIP;

                arg.NewLocalIp = diags.LocalIp;
                diagWindow.Text = "";
                ThreadPool.QueueUserWorkItem(ChangeTargetIPThread, arg);

                MainForm.Instance.Cursor = Cursors.WaitCursor;
                diagWindow.Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Checks typed text when focus leaves the local-IP box, so an unknown address can be
        /// confirmed or replaced.
        /// </summary>
        private void cbUnSyncedLocalIP_Leave(object sender, EventArgs ev)
        {
            if (bUpdatingLocalIp)
                return;

            bUpdatingLocalIp = true;
            UpdateLocalIP(cbUnSyncedLocalIP.Text);
            bUpdatingLocalIp = false;
        }

        private void btManageAdbs_Click(object sender, EventArgs e)
        {
            MainForm.Instance.ManageMicroSigmaAddressBooks(con.ConfigPath);
        }

        /// <summary>
        /// Runs on a pool thread. After the controller accepts the change, it updates the on-screen
        /// values through SetConfigValues and the settings directly.
        /// </summary>
        private void ChangeTargetIPThread(object state)
        {
            try
            {
                IDiagnoseProvider iProvider = MainForm.Instance.GetDiagnoseProvider(false);
                if (iProvider == null)
                    return;

                MicroSigmaChangeIpArgs arg = (MicroSigmaChangeIpArgs)state;
                if ((bool)(iProvider as IDiagnoseProvider3).DoCommandEx(DiagCommandType.MicroSigmaSetNewIp, state))
                {
                    // The new controller IP shown on screen is the F1 or X1 address, matching the
                    // choice made from the device type.
                    SetConfigValues(arg.useF1 ? arg.NewTargetIp_F1 : arg.NewTargetIp_X1, arg.NewPort, arg.NewLocalIp);

                    // Only non-empty or nonzero results overwrite settings. A new port such as 502
                    // is stored here even though SetConfigValues shows only ports above 1024.
                    if (arg.NewPort != 0)
                        con.Settings.ConfigurationPort = arg.NewPort;

                    if (!string.IsNullOrEmpty(arg.NewTargetIp_X1))
                        con.Settings.X1Ip = arg.NewTargetIp_X1;

                    if (!string.IsNullOrEmpty(arg.NewNetmask_X1))
                        con.Settings.X1Netmask = arg.NewNetmask_X1;

                    if (!string.IsNullOrEmpty(arg.NewTargetIp_F1))
                        con.Settings.F1Ip = arg.NewTargetIp_F1;

                    if (!string.IsNullOrEmpty(arg.NewNetmask_F1))
                        con.Settings.F1Netmask = arg.NewNetmask_F1;

                    if (!string.IsNullOrEmpty(arg.NewNetworkIp))
                        con.Settings.IPNetwork = arg.NewNetworkIp;
                }
            }
            catch (Exception ex)
            {
                bAbort = false;
                Report(qualeliaMessageType.Error, ex.Message, false);
                Finished();
            }
        }


        #endregion

        private void btActiveModules_Click(object sender, EventArgs e)
        {
            ShowMicroSigmaTelegram();
        }

        /// <summary>
        /// Shows the single telegram window in automatic data-type mode, creating it when needed.
        /// </summary>
        public void ShowMicroSigmaTelegram()
        {
            MicroSigmaTelegramForm edit = getMicroSigmaTelegram();
            edit.DataTypeMode = DataTypeMode.Auto;
            edit.Show();
            edit.Activate();
        }

        MicroSigmaTelegramForm microSigmaTelegram;

        /// <summary>
        /// Keeps one window per editor. It is created 10 pixels right of and below the parent form
        /// and owned by the main form, and every call points it at the current address book.
        /// </summary>
        internal MicroSigmaTelegramForm getMicroSigmaTelegram()
        {
            if (microSigmaTelegram == null)
            {
                microSigmaTelegram = new MicroSigmaTelegramForm(this);
                Point pLoc = this.ParentForm.Location;
                pLoc.Offset(10, 10);
                microSigmaTelegram.Location = pLoc;
                // The Disposed handler clears the cached reference, so the next call creates a new
                // window.
                microSigmaTelegram.Disposed += new EventHandler(OnTelForm_Disposed);
                MainForm.Instance.AddOwnedForm(microSigmaTelegram);
            }

            microSigmaTelegram.UpdateMicroSigmaAddressBook(con.Settings.MicroSigmaAB);
            return microSigmaTelegram;
        }

        /// <summary>
        /// Runs when the telegram window is disposed: it removes ownership, unsubscribes itself and
        /// clears the cache before reactivating the main form.
        /// </summary>
        void OnTelForm_Disposed(object sender, EventArgs e)
        {
            if (microSigmaTelegram != null)
            {
                MainForm app = MainForm.Instance;
                if (app != null)
                    app.RemoveOwnedForm(microSigmaTelegram);

                microSigmaTelegram.Disposed -= OnTelForm_Disposed;
                microSigmaTelegram = null;
                if (app != null)
                    app.Activate();
            }
        }

        public void CloseTelegramForm()
        {
            if (microSigmaTelegram != null)
            {
                // Dispose raises OnTelForm_Disposed, which already clears the reference; the
                // assignment below repeats that.
                microSigmaTelegram.Dispose();
                microSigmaTelegram = null;
            }
        }

        private void btOpenLogFile_Click(object sender, EventArgs e)
        {
            MainForm.Instance.OpenSpecificServerLogFile("%serverpath%Log", "MicroSigmaLog.txt");
        }

        /// <summary>
        /// Also runs when Initialize changes the checkbox. It enables or disables the editing
        /// controls, stores Active, and applies the state to every EthernetSystem module of the
        /// application configuration.
        /// </summary>
        private void ckActive_CheckedChanged(object sender, EventArgs ev)
        {
            cbEnabled_CheckChange(ckActive.Checked);
            con.Active = ckActive.Checked;

            // channel handling
            List<IOConfigurationData> aaa = new List<IOConfigurationData>();
            foreach (var vaa in con.ApplicationConfig.SystemArray)
            {
                if (vaa is EthernetSystem)
                    aaa.Add(vaa);
            }

            // Deactivating with such modules present asks whether to remove them. Yes removes
            // them; No, or any activation, only sets their Enabled flag to match Active.
            if (!con.Active && aaa.Count > 0 &&
                MessageBox.Show(StringTable.GetString("MicroSigmaRemoveModules"), 
                StringTable.GetString("MicroSigmaRemoveModulesCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes)
            {
                foreach (var vaa in aaa)
                {
                    con.ApplicationConfig.RemoveModule(vaa);
                }
                MainForm.Instance.UpdateModuleTree();
            }
            else
            {
                foreach (var vaa in aaa)
                {
                    vaa.Enabled = con.Active;
                }
                MainForm.Instance.UpdateModuleTree();
            }
        }

        /// <summary>
        /// Runs the same test as TestConnectionThread, but synchronously on the UI thread. On
        /// success it leaves the wait cursors set until Finished runs.
        /// </summary>
        private void btStartDemo_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider idpr = MainForm.Instance.GetDiagnoseProvider(false);
            if (idpr == null)
                return;

            MainForm.Instance.Cursor = Cursors.WaitCursor;
            diagWindow.Cursor = Cursors.WaitCursor;

            IDiagnoseProvider3 diagProvider = idpr as IDiagnoseProvider3;
            MicroSigmaCallback callback = new MicroSigmaCallback(this);
            try
            {
                MicroSigmaTestConnectionArgs arg = new MicroSigmaTestConnectionArgs();
                arg.TargetIp = con.Settings.MicroSigmaControllerIP;
                arg.LocalIp = con.Settings.SyncedLocalIP;
                arg.Port = con.Settings.ConfigurationPort;
                arg.Callback = callback;
                diagProvider.DoCommandEx(DiagCommandType.MicroSigmaTest, arg);
            }
            catch (Exception ex)
            {
                bAbort = false;
                Report(qualeliaMessageType.Error, ex.Message, false);
                Finished();
            }
        }

        delegate void ExStrDelegate(string sIp, int iPort, string sLocalIp);

        /// <summary>
        /// Shows values from a target IP change. It honors a pending abort the same way Report does
        /// and marshals itself onto the UI thread.
        /// </summary>
        public void SetConfigValues(string sIp, int iPort, string sLocalIp2)
        {
            if (bAbort)
            {
                bAbort = false;
                throw new Exception("Aborted by user");
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new ExStrDelegate(SetConfigValues), new object[] { sIp, iPort, sLocalIp2 });
            }
            else
            {
                //Only to update Text for controls on gui
                if (!string.IsNullOrEmpty(sIp))
                    tbIP.Text = sIp;
                // Ports of 1024 or below leave the text box unchanged: 5000 is shown, 502 is not.
                if (iPort > 1024)
                    tbConfigPort.Text = iPort.ToString();
                if (!string.IsNullOrEmpty(sLocalIp2))
                {
                    // Errors from selecting an address are ignored.
                    try
                    {
                        cbUnSyncedLocalIP.SelectedItem = sLocalIp2;
                    }
                    catch (Exception)
                    { }
                }
            }
        }

        /// <summary>
        /// Encapsulates a microsigma AdbFile, that is sorted in an arraylist (display on pull-down)
        /// </summary>
        public class SymFiles
        {
            /// <summary>
            /// Entry for an existing address book; its display name is built from the book's name,
            /// folders and structure.
            /// </summary>
            public SymFiles(MicroSigmaSymbolObject tag)
            {
                this.tag = tag;
                specialName = null;
            }
            /// <summary>
            /// Entry for a special list item. With no book attached, handlers recognize it by this
            /// text, so the special texts must differ from each other.
            /// </summary>
            public SymFiles(string specialName)
            {
                this.tag = null;
                this.specialName = specialName;
            }
            public MicroSigmaSymbolObject tag { get; private set; }

            /// <summary>
            /// Shown in the address-book combo box through DisplayMember.
            /// </summary>
            public string Name 
            {
                get 
                {
                    if (tag != null)
                        return StringTable.GetString("MicroSigmaExistingAddressBook",
                            tag.Name, tag.MicroSigmaDir.Path, tag.DirFileFolder.Path, tag.Structure.HeaderName);
                    else
                        return specialName;
                }
            }

            string specialName;
        }
        
    }
}
