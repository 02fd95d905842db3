/*
 * Holds the connection settings for a Logix controller (address, connection mode, slot or
 * connection path, timeout) and runs two diagnostic commands against them. SetParameters copies a
 * CLogixXplorerConnectionControlParameters object into the controls, and GetParameters writes the
 * edits back. Each button calls GetParameters and then RunDiag, which passes the parameters to the
 * selected IDiagnoseProvider3. Progress comes back through a CDiagCallback: its Report calls go to
 * the status view and its Finished call goes to HandleDiagResponse. Both of those switch to the UI
 * thread with Invoke before they touch any control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Plugins
{
    internal partial class LogixXplorerConnControl : UserControl
    {
        /// <summary>
        /// Status output view. It takes the placeholder panel's place in the constructor and
        /// receives all Report text.
        /// </summary>
        LogixXplorerConn _connectionControl;
        /// <summary>
        /// Parameter object from the last SetParameters call. GetParameters writes into it, and
        /// RunDiag hands it to the provider.
        /// </summary>
        CLogixXplorerConnectionControlParameters _parameter;
        bool _stopped = false;

        public LogixXplorerConnControl()
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            // Replaces the designer's pnlStatus with the status view. The view copies the panel's
            // dock, location and size so it lands in the same spot, then the panel is removed and
            // disposed.
            _connectionControl = new LogixXplorerConn();
            _connectionControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _connectionControl.Dock = pnlStatus.Dock;
            _connectionControl.ReadOnly = true;
            _connectionControl.BackColor = Color.White;
            _connectionControl.Location = pnlStatus.Location;
            _connectionControl.Size = pnlStatus.Size;

            _connectionControl.LinkClicked += new LinkClickedEventHandler(This_LinkClicked);

            Controls.Remove(pnlStatus);
            Controls.Add(_connectionControl);
            _connectionControl.BringToFront();

            pnlStatus.Dispose();

            // Slot and path share one position, because cbConnMode_SelectedIndexChanged shows only
            // one of them at a time.
            lbPath.Location = lbSlot.Location;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        public void AddDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index)
        {
        }

        public void SetQualeliaHandle(object[] handle)
        {
        }

        public Control ControlHandle
        {
            get
            {
                return this;
            }
        }

		/// <summary>
		/// Passing a different parameter object clears the status view, so output from the previous
		/// object is not kept. ModuleMode true selects combo index 1 and false selects index 0. A
		/// change of index raises cbConnMode_SelectedIndexChanged, which switches between the slot
		/// and path fields.
		/// </summary>
		public void SetParameters(CControlParameters parameters)
        {
            if (_parameter != parameters)
            {
                _connectionControl.Clear();
            }

            _parameter = parameters as CLogixXplorerConnectionControlParameters;

            tbIPAddress.Text = _parameter.Address;
            cbConnMode.SelectedIndex = _parameter.ModuleMode ? 1 : 0;
            NumericUpDownHelper.SetIntValue(spSlot, _parameter.Slot);
            tbPath.Text = _parameter.ConnectionPath;
            NumericUpDownHelper.SetIntValue(spTimeout, _parameter.Timeout);
        }

        /// <summary>
        /// Returns without writing when no parameters are set or they are read-only; the edits in
        /// the controls are then not stored. Slot and path are both stored, whichever one is
        /// visible.
        /// </summary>
        public void GetParameters()
        {
            if (_parameter == null || _parameter.IsReadOnly)
            {
                return;
            }
            
            _parameter.Address = tbIPAddress.Text;
            _parameter.ModuleMode = (cbConnMode.SelectedIndex == 1);
            _parameter.Slot = NumericUpDownHelper.GetIntValue(spSlot);
            _parameter.ConnectionPath = tbPath.Text;
            _parameter.Timeout = NumericUpDownHelper.GetIntValue(spTimeout);
        }

        /// <summary>
        /// The combo box and both buttons are disabled instead of made read-only. The numeric
        /// fields go through ControlHelper.SetReadOnly.
        /// </summary>
        public void SetReadOnly(bool ro)
		{
			tbIPAddress.ReadOnly = ro;
			cbConnMode.Enabled = !ro;
			ControlHelper.SetReadOnly(spSlot, ro, 1);
			tbPath.ReadOnly = ro;
			ControlHelper.SetReadOnly(spTimeout, ro, 1);

			btCreateAdb.Enabled = !ro;
			btTest.Enabled = !ro;
        }

        /// <summary>
        /// Reached through CDiagCallback.Finished, possibly on another thread. It re-invokes itself
        /// on the UI thread, restores the cursors that RunDiag set and reports completion to
        /// DiagnosticHelper. Any exception, including one from Invoke, is swallowed.
        /// </summary>
        public void HandleDiagResponse(DiagCommandType type)
        {
			try
			{
                //run on main GUI to be able to update all controls
                if (InvokeRequired)
                {
                    Invoke(new Action<DiagCommandType>(HandleDiagResponse), type);
                    return;
                }

                IoConfigMainForm.Instance.Cursor = Cursors.Default;
                _connectionControl.Cursor = Cursors.Default;

				DiagnosticHelper.Instance.ReportCompleted(true);
			}
			catch (Exception)
			{
			}
        }

        /// <summary>
        /// If _stopped is set, it is reset and an exception is thrown back to the caller instead of
        /// showing the message. Invoke blocks until the UI thread has appended the text.
        /// </summary>
        public void Report(qualeliaMessageType msgType, string message, bool newLine)
        {
            if (_stopped)
            {
                _stopped = false;
                throw new Exception("Aborted by user");
            }

            //run on main GUI to be able to update all controls
            if (InvokeRequired)
            {
                Invoke(new RunReportOnMainGUI(Report), msgType, message, newLine);
                return;
            }

            _connectionControl.Report(msgType, message, newLine);
        }

        private delegate void RunReportOnMainGUI(qualeliaMessageType msgType, string msg, bool newline);

        /// <summary>
        /// Only the top call (no callback passed) creates a CDiagCallback, sets wait cursors and
        /// clears the view; a caller that supplies its own callback keeps its own state. For the
        /// connection test, a true result calls nothing here, so finishing is left to the callback
        /// carried in CLogixConnectionArgs. A false result finishes here.
        /// </summary>
        public void RunDiag(DiagCommandType type, IQualeliaCallback qualeliaCallback = null)
        {
            bool isTopCall = (qualeliaCallback == null);

            if (qualeliaCallback == null)
            {
                qualeliaCallback = new CDiagCallback(this, type);
            }

            // With no IDiagnoseProvider3 selected, the command ends at once, and Finished still
            // reports completion.
            IDiagnoseProvider3 provider3 = IoConfigMainForm.Instance.GetSelectedDiagnosticsProvider(true) as IDiagnoseProvider3;
            if (provider3 == null)
            {
                qualeliaCallback.Finished();
                return;
            }

            if (isTopCall)
            {
                IoConfigMainForm.Instance.Cursor = Cursors.WaitCursor;
                _connectionControl.Cursor = Cursors.WaitCursor;

                _connectionControl.Clear();
            }

            try
            {
                Object dp = null;
                bool error = false;
                if (type == DiagCommandType.TestConnectionEthernetIP)
                {
                    dp = new CLogixConnectionArgs(_parameter, qualeliaCallback);

                    error = !(bool)(provider3.DoCommandEx(type, dp));
                }
                else if (type == DiagCommandType.CreateAdbLogixXplorer)
                {
                    CLogixAdbCreateArgs dpArgs = new CLogixAdbCreateArgs(_parameter);
                    dp = dpArgs;

                    // The address and connection path are joined with a comma, e.g. "plc1" and
                    // "1,0" give "plc1,1,0".
                    string paramStr = string.Format("{0},{1}", _parameter.Address, _parameter.ConnectionPath);
                    qualeliaCallback.Report(qualeliaMessageType.Information, IOManagerResources.Format("LogixXplorerCreateAdb", paramStr), true);

                    var res = provider3.DoCommandEx(type, dp) as CLogixAdbCreateArgs;

                    // A result that is not a CLogixAdbCreateArgs counts as an error. A non-empty
                    // ErrorMessage is reported as an error and the command finishes; otherwise
                    // success is reported.
                    if (res == null)
                    {
                        error = true;
                    }                            
                    else if (!string.IsNullOrEmpty(res.ErrorMessage))
                    {
                        qualeliaCallback.Report(qualeliaMessageType.Error, string.Format("@~2{0}@~0", res.ErrorMessage), false);

                        qualeliaCallback.Finished();
                    }
                    else
                    {
                        qualeliaCallback.Report(qualeliaMessageType.Information, IOManagerResources.Format("LogixXplorerCreateAdbSuccess"), false);
                        qualeliaCallback.Finished();
                    }
                }
                else //some other type of command, that is not supported by this plugin
                {
                    // Command types this control does not handle finish immediately, with no
                    // output.
                    qualeliaCallback.Finished();
                    return;
                }
                

                if (error)
                {
                    qualeliaCallback.Finished();
                }
            }
            catch (Exception e)
            {
                qualeliaCallback.Report(qualeliaMessageType.Error, e.Message, false);
                qualeliaCallback.Finished();
            }
        }

        /// <summary>
        /// For link text containing '#', the part between the first '#' and any second '#' is
        /// started as a process. For example, "Help#manual.pdf" starts "manual.pdf". Links without
        /// '#' do nothing, and failures are ignored.
        /// </summary>
        private void This_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                string [] tmpArray = e.LinkText.Split('#');
                if (tmpArray.Length > 1)
                {
                    System.Diagnostics.Process.Start(tmpArray[1]);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Collects the edited values first so that RunDiag uses them, then runs the connection
        /// test.
        /// </summary>
        private void btConfigureAdb_Click(object sender, EventArgs e)
        {
            GetParameters();

            RunDiag(DiagCommandType.TestConnectionEthernetIP);
        }

        private void btIoMap_Click(object sender, EventArgs e)
        {
            GetParameters();

            RunDiag(DiagCommandType.CreateAdbLogixXplorer);
        }
        
        /// <summary>
        /// Forwards provider callbacks to the control. It derives from MarshalByRefObject so it can
        /// be called by reference across an application domain boundary. The first Finished call
        /// drops the control reference, so completion is handled once and later Report or Finished
        /// calls are ignored.
        /// </summary>
        private class CDiagCallback : MarshalByRefObject, IQualeliaCallback
        {
            private LogixXplorerConnControl _control;
            private DiagCommandType _commandType;

            public CDiagCallback(LogixXplorerConnControl control, DiagCommandType type)
            {
                _control = control;
                _commandType = type;
            }

            public void Finished()
            {
                if (_control != null)
                {
                    _control.HandleDiagResponse(_commandType);
                }
                _control = null;
            }

            public void Report(qualeliaMessageType msgType, string message, bool newLine)
            {
                if (_control != null)
                {
                    _control.Report(msgType, message, newLine);
                }
            }
        }

        /// <summary>
        /// Index 1 shows the connection path and hides the slot; any other index does the reverse.
        /// </summary>
        private void cbConnMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool forModule = cbConnMode.SelectedIndex == 1;
            lbSlot.Visible = !forModule;
            spSlot.Visible = !forModule;

            lbPath.Visible = forModule;
            tbPath.Visible = forModule;
        }

        /// <summary>
        /// ToolTip.Show positions relative to tbPath, so the coordinates are shifted to place the
        /// description just right of the timeout field.
        /// </summary>
        private void tbPath_GotFocus(object sender, EventArgs e)
        {
            toolTip.Show(IoConfigResources.GetString("EthernetIPModule.ConnectionPath.Description"), tbPath, spTimeout.Right + 5 - tbPath.Left, spTimeout.Top - 4 - tbPath.Top);
        }

        private void tbPath_LostFocus(object sender, EventArgs e)
        {
            toolTip.Hide(tbPath);
        }
    }
}
