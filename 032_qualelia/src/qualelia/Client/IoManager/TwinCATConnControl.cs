/*
 * A user control edits the ADS settings of a TwinCAT connection (address, port, connect timeout,
 * and an optional symbol file with user name and password) and runs diagnostic commands against
 * it. SetData copies the passed connection's config into the controls and refreshes the route
 * list, and GetData writes the controls back unless there is no connection or it is read-only.
 * DoAction hands a command, the config and a CallBack to the server's diagnose provider. Messages
 * sent through that callback land in the LogView that replaces the designer's status panel, and
 * Finished restores the cursors. Report and OnCommandComplete re-invoke themselves on the UI
 * thread when called from another thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using qualelia.Diagnostics;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.Client.IoManager
{
    public partial class TwinCATConnControl : UserControl, IIOControlBase
    {
        private PasswordEdit m_password;
        private LogView m_logView;
        CTwinCATConnection m_conn;
        /// <summary>
        /// Only read here: when it is set, the next Report call clears it and throws, so the code
        /// doing the reporting gets an exception instead of a log line.
        /// </summary>
        bool m_aborted;

        public TwinCATConnControl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the placeholder password box it takes
            // over only exists once the designer code has created it.
            m_password = PasswordEdit.ReplaceControl(m_dummyPassword);

            Dock = DockStyle.Fill;

            // create and position LogView
            m_logView = new LogView();
            m_logView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // The log view copies the status panel's dock, location and size so that it fills
            // exactly the area the panel held.
            m_logView.Dock = m_pnlStatus.Dock;
            m_logView.ReadOnly = true;
            m_logView.BackColor = System.Drawing.Color.White;
            m_logView.Location = m_pnlStatus.Location;
            m_logView.Size = m_pnlStatus.Size;

            m_logView.LinkClicked += new LinkClickedEventHandler(OnLinkClicked);

            // replace the status panel by the log view
            Controls.Remove(m_pnlStatus);
            Controls.Add(m_logView);
            m_logView.BringToFront();
            // Once removed from Controls, the panel would no longer be disposed together with this
            // control, so it is disposed here.
            m_pnlStatus.Dispose();

            // Unchecking the symbol file box disables the whole file panel: path, browse button,
            // user name and password.
            m_pnlFile.DataBindings.Add("Enabled", m_ckUseSymbolFile, "Checked");
        }

        #region IIOControlBase Members

        public Control Control
        {
            get { return this; }
        }

        public void SetData(IIOConfigInstance obj)
        {
            // The log is cleared only when a different connection object is shown, so showing the
            // same one again keeps its messages.
            if (!ReferenceEquals(m_conn, obj))
                m_logView.Clear();

            // obj must be a CTwinCATConnection; any other type leaves m_conn null, and reading
            // Config on the next line then throws.
            m_conn = obj as CTwinCATConnection;
            var config = m_conn.Config;
            m_cbAddress.Text = config.AdsAddress;
            // Runs after the address text is set, because the route fetch reads that text to pick
            // the matching route.
            TryFetchTwinCATRoutes();
            SelectPort(config.AdsPort);
            NumericUpDownHelper.SetIntValue(m_spTimeout, config.ConnectTimeout);
            m_ckUseSymbolFile.Checked = config.UseSymbolFile;
            // symbol file only for beckhoff PLC
            m_ckUseSymbolFile.Enabled = config.PlcType != PlcType.QualeliaMoxa;
            m_tbSymbolFile.Text = config.SymbolFilePath;
            m_tbUserName.Text = config.SymbolUserName;
            m_password.Password = config.SymbolPassword;
            // SetReadOnly also sets this button, so whichever of the two calls runs last decides
            // whether it is enabled.
            m_btRoutes.Enabled = PortCommunication.PEServer.NotConnectedToPeRemote();
        }

        public void GetData()
        {
            if (m_conn == null || ((IIOConfigInstance)m_conn).IsReadOnly)
                return;
            var config = m_conn.Config;
            config.AdsAddress = m_cbAddress.Text;
            // Text that does not start with a number is stored as port -1.
            config.AdsPort = ExtractAdsPort(m_cbPort.Text);
            config.ConnectTimeout = NumericUpDownHelper.GetIntValue(m_spTimeout);
            // An empty path unchecks the box before it is saved; a disabled box keeps its state.
            if (m_tbSymbolFile.Text.Length == 0 && m_ckUseSymbolFile.Enabled)
                m_ckUseSymbolFile.Checked = false;
            config.UseSymbolFile = m_ckUseSymbolFile.Checked;
            config.SymbolFilePath = m_tbSymbolFile.Text.Trim();
            config.SymbolUserName = m_tbUserName.Text.Trim();
            config.SymbolPassword = m_password.Password;
        }

        public void SetReadOnly(bool readOnly)
        {
            m_cbAddress.Enabled = !readOnly;
            m_cbPort.Enabled = !readOnly;
            ReadOnlyHelper.SetReadOnly(m_spTimeout, readOnly, 1);
            m_ckUseSymbolFile.Enabled = !readOnly;
            m_tbSymbolFile.ReadOnly = readOnly;
            m_tbUserName.ReadOnly = readOnly;
            m_password.ReadOnly = readOnly;
            m_btRoutes.Enabled = !readOnly;
            m_btBrowse.Enabled = !readOnly;
            m_btTest.Enabled = !readOnly;
        }

        #endregion

        /// <summary>
        /// Picks the first list item whose text starts with the port digits, for example 851
        /// matches an item such as "851 ...". If no item matches, the bare number is shown as free
        /// text.
        /// </summary>
        private void SelectPort(int port)
        {
            string sport = port.ToString();
            foreach (string item in m_cbPort.Items)
            {
                if (item.StartsWith(sport))
                {
                    m_cbPort.SelectedItem = item;
                    m_cbPort.Text = item;
                    return;
                }
            }
            m_cbPort.Text = sport;
        }

        /// <summary>
        /// Keeps the text before the first space and parses it: " 851 (PLC) " is trimmed to "851
        /// (PLC)", the space is at index 3, and "851" gives 851. Empty or non-numeric text gives
        /// -1.
        /// </summary>
        private int ExtractAdsPort(string txt)
        {
            txt = txt.Trim();
            int space = txt.IndexOf(' ');
            if (space > 0)
                txt = txt.Substring(0, space);

            int ret;
            if (int.TryParse(txt, out ret))
                return ret;
            else
                return -1;
        }

        /// <summary>
        /// Restores the cursors that an interactive DoAction set. After the address book or
        /// connection test commands, it forces a new symbol file download. Any exception is
        /// swallowed.
        /// </summary>
        public void OnCommandComplete(DiagCommandType reasonFinish)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new Action<DiagCommandType>(OnCommandComplete), reasonFinish);
                    return;
                }

                PortCommunication.PEServer.Cursor = Cursors.Default;
                m_logView.Cursor = Cursors.Default;
                if (reasonFinish == DiagCommandType.TwinCATCreateAddressbook || reasonFinish == DiagCommandType.TwinCATTestConnection)
                    TwinCATSymbolFileManager.Instance.DownloadFiles(true);
            }
            catch (Exception) { }
        }

        private delegate void ReportDelegate(qualeliaMessageType type, string text, bool resolveLinks);

        public void Report(qualeliaMessageType type, string text, bool resolveLinks)
        {
            if (m_aborted)
            {
                m_aborted = false;
                throw new Exception("Aborted by user");
            }
            else if (InvokeRequired)
            {
                Invoke(new ReportDelegate(Report), type, text, resolveLinks);
            }
            else
            {
                m_logView.Report(type, text, resolveLinks);
            }
        }

        /// <summary>
        /// A call without a callback counts as interactive: it builds a CallBack bound to this
        /// control, shows wait cursors and clears the log. A caller-supplied callback leaves the UI
        /// alone.
        /// </summary>
        public void DoAction(DiagCommandType t, IQualeliaCallback callback = null)
        {
            bool doParentControls = callback == null;

            if (callback == null)
                callback = new CallBack(this, t);

            IDiagnoseProvider2 diag = PortCommunication.PEServer.GetDiagnoseProvider(true) as IDiagnoseProvider2;
            // If there is no diagnose provider, the command finishes at once, so the cursors are
            // never left waiting.
            if (diag == null)
            {
                callback.Finished();
                return;
            }

            if (doParentControls)
            {
                PortCommunication.PEServer.Cursor = Cursors.WaitCursor;
                m_logView.Cursor = Cursors.WaitCursor;
                m_logView.Clear();
            }
            try
            {
                // Sends the stored config, not the controls, so GetData must run first for edits
                // to count (OnTest does this). m_conn must already be set by SetData.
                CTwinCATConnectionArgs args = new CTwinCATConnectionArgs(m_conn.Config, m_conn.IconSize, callback);
                bool success = diag.DoCommand(t, args);
                // When DoCommand succeeds, calling Finished is left to whoever holds the callback
                // from args.
                if (!success)
                    callback.Finished();
            }
            catch (Exception exp)
            {
                callback.Report(qualeliaMessageType.Error, exp.Message, false);
                callback.Finished();
            }
        }

        private void OnBrowse(object sender, System.EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.CheckFileExists = true;
                if (!string.IsNullOrEmpty(m_tbSymbolFile.Text))
                    dlg.FileName = m_tbSymbolFile.Text;
                dlg.Filter = TranslationManager.GetTranslation(@"TwinCATProjectFileFilter");

                // The chosen path goes through Shares.PathToUnc, with the second argument true
                // when the client is connected to a remote server.
                if (dlg.ShowDialog(PortCommunication.PEServer) == DialogResult.OK)
                    m_tbSymbolFile.Text = Shares.PathToUnc(dlg.FileName, !PortCommunication.PEServer.NotConnectedToPeRemote());
            }
        }

        private void OnTest(object sender, System.EventArgs e)
        {
            GetData();
            DoAction(DiagCommandType.TwinCATTestConnection);
        }

        /// <summary>
        /// Fills the address list from the GetAllRoutes command. When there are no routes, a single
        /// translated placeholder item is shown instead. Errors are only written to the debug log.
        /// </summary>
        private void TryFetchTwinCATRoutes()
        {
            try
            {
                var diag = PortCommunication.PEServer.GetDiagnoseProvider(false) as IDiagnoseProvider3;
                if (diag == null)
                    return;

                List<string> routes = diag.DoCommandEx(DiagCommandType.GetAllRoutes, null) as List<string>;
                if (routes == null || routes.Count == 0)
                {
                    m_cbAddress.BeginUpdate();
                    m_cbAddress.Items.Clear();
                    m_cbAddress.Items.Add(TranslationManager.GetTranslation(@"TwinCATNoRoutes"));
                    m_cbAddress.EndUpdate();
                    return;
                }

                string oldtext = m_cbAddress.Text;
                m_cbAddress.BeginUpdate();
                m_cbAddress.Items.Clear();
                foreach (string route in routes)
                {
                    m_cbAddress.Items.Add(route);
                    // A route is selected if it equals the old text ignoring case, or starts with
                    // it (case-sensitive). The loop keeps going, so the last matching route wins.
                    if (
                        !string.IsNullOrEmpty(oldtext) &&
                        (string.Compare(route, oldtext, true) == 0 || route.StartsWith(oldtext))
                        )
                        m_cbAddress.SelectedItem = route;
                }
                m_cbAddress.EndUpdate();
            }
            catch (Exception exp)
            {
                qualeliaLogger.DebugFormat("Failed to retrieve TwinCAT routes: {0}", exp);
            }
        }

        /// <summary>
        /// Routes are fetched again each time the list drops down, so new routes appear without
        /// reloading the control.
        /// </summary>
        private void OnDropDownCB(object sender, EventArgs e)
        {
            TryFetchTwinCATRoutes();
        }

        private void OnBrowseRoutes(object sender, EventArgs e)
        {
            try
            {
                CTwinCATRouteDialog.ShowRouteDialog();
            }
            catch (Exception exp)
            {
                MessageBox.Show(PortCommunication.PEServer, exp.Message, m_btRoutes.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void m_cbAddress_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking the no-routes placeholder clears the text, so the placeholder is never saved
            // as an address.
            if (m_cbAddress.Text == TranslationManager.GetTranslation(@"TwinCATNoRoutes"))
                m_cbAddress.Text = "";
        }

        private void OnLinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                // Only the part after the first '#' is run: for "Details#C:\log.txt", "C:\log.txt"
                // is started. Links without '#' do nothing, and failures are ignored.
                string[] splits = e.LinkText.Split(new char[] { '#' });
                if (splits.Length > 1)
                    Process.Start(splits[1]);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Derives from MarshalByRefObject, so the diagnose provider gets a reference to it rather
        /// than a copy, and its calls come back to this control.
        /// </summary>
        private class CallBack : MarshalByRefObject, IQualeliaCallback
        {
            TwinCATConnControl m_control;
            DiagCommandType m_reason;

            public CallBack(TwinCATConnControl parent, DiagCommandType reason)
            {
                m_control = parent;
                m_reason = reason;
            }

            public void Finished()
            {
                if (m_control != null)
                    m_control.OnCommandComplete(m_reason);
                // Detaching after the first call means later Finished calls do nothing and later
                // Report calls are dropped.
                m_control = null;
            }

            public void Report(qualeliaMessageType type, string text, bool resolveLinks)
            {
                if (m_control != null)
                    m_control.Report(type, text, resolveLinks);
            }
        }
    }
}
