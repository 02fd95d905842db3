/*
 * Shows the proxy manager's state in a window and lets the user start and stop it, set the port
 * and auto-start option, read log entries, view per-module diagnostic requests and open an
 * external configuration program. The owning StatusContext supplies the log list and the start,
 * stop and auto-start operations, and pushes state back through UpdateStatus, UpdateConnectedHost,
 * UpdateDiagInfo and SafeClose. Those four check InvokeRequired and re-run themselves on the UI
 * thread, so they can be called from other threads. The log grid is bound once to the parent's
 * list and shows new entries only after RefreshGridData.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.LookAndFeel;


namespace qualelia.S7AnaProxy
{
    partial class StatusForm : Form
    {
        public StatusForm(StatusContext context)
        {
            // Set before InitializeComponent wires CheckedChanged, so loading the saved auto-start
            // value does not call parent.ToggleAutoStart; it is cleared at the end of the
            // constructor.
            bIgnoreCheckChanged = true;
            InitializeComponent();

            DefaultLookAndFeel lkFF = new DefaultLookAndFeel();
            lkFF.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            lkFF.LookAndFeel.UseWindowsXPTheme = true;

            tabGeneral.Selected = true;
            // Indexed by LogEntry.Type: types 0 to 3 draw no icon, 4 info, 5 warning, 6 error.
            logLevelImages = new Image[] { null, null, null, null, Properties.Resources.img_info, Properties.Resources.img_warning, Properties.Resources.img_error};
            this.Text = String.Format(qualelia.S7AnaProxy.Properties.Resources.FormTitle, ProxyVersion.GetVersion());
            parent = context;
            // NumericUpDown throws if the stored port is outside its 1 to 65535 range.
            numPortNr.Value = RegistryHelper.GetPortNr();
            ckAutoStart.Checked = RegistryHelper.GetAutoStart();
            // The form starts in the Stopped look until the parent reports another state.
            UpdateStatus(ManagerStatus.Stopped);
            logData = parent.LogData;
            // The grid shares the parent's list instance, not a copy of it.
            gridLog.DataSource = logData;
            if (StatusContext.IsRunAsAdmin)
                ckAutoStart.Image = null;
            bIgnoreCheckChanged = false;
           
        }

        private bool bIgnoreCheckChanged;

        private void OnStartClick(object sender, EventArgs e)
        {
            // The port is written to the registry even when the start then fails.
            RegistryHelper.SetPortNr(decimal.ToInt32(numPortNr.Value));
            if (!parent.StartManager())
                MessageBox.Show(qualelia.S7AnaProxy.Properties.Resources.ErrorWCFStartFailed, qualelia.S7AnaProxy.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void OnStopClick(object sender, EventArgs e)
        {
            parent.StopProxy();
        }

        /// <summary>
        /// Invoke blocks the calling thread until the UI update has run. Button states per status:
        /// Stopped allows Start and configuration; Accepting allows Stop and configuration; Active
        /// allows only Stop; Shutdown disables all three and shows a wait cursor; Error allows Stop
        /// and configuration. Any other value leaves the controls unchanged.
        /// </summary>
        public void UpdateStatus(qualelia.S7AnaProxy.ManagerStatus status)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<qualelia.S7AnaProxy.ManagerStatus>(UpdateStatus), new object[] { status });
                return;
            }

            if (status == qualelia.S7AnaProxy.ManagerStatus.Stopped)
            {
                lbServiceStatus.Text = qualelia.S7AnaProxy.Properties.Resources.Stopped;
                lbServiceStatus.BackColor = Color.Red;
				this.Icon = Properties.Resources.s7a_red; //red
				Cursor = Cursors.Default;
                btnStart.Enabled = true;
                btnStop.Enabled = false;
                btnConfPGPC.Enabled = true;
            }
            else if (status == qualelia.S7AnaProxy.ManagerStatus.Accepting)
            {
                lbServiceStatus.Text = qualelia.S7AnaProxy.Properties.Resources.Listening;
                lbServiceStatus.BackColor = Color.Orange;
				this.Icon = Properties.Resources.s7a_orange; //orange
				Cursor = Cursors.Default;
                btnStop.Enabled = true;
                btnStart.Enabled = false;
                btnConfPGPC.Enabled = true;
            }
            else if (status == qualelia.S7AnaProxy.ManagerStatus.Active)
            {
                lbServiceStatus.Text =  qualelia.S7AnaProxy.Properties.Resources.Running;
                lbServiceStatus.BackColor = Color.LimeGreen;
				this.Icon = Properties.Resources.s7a_green; //green
				Cursor = Cursors.Default;
                btnStop.Enabled = true;
                btnStart.Enabled = false;
                btnConfPGPC.Enabled = false;
            }
            else if (status == qualelia.S7AnaProxy.ManagerStatus.Shutdown)
            {
                lbServiceStatus.Text = qualelia.S7AnaProxy.Properties.Resources.Stopping;
                lbServiceStatus.BackColor = Color.Red;
				this.Icon = Properties.Resources.s7a_red; //red
				Cursor = Cursors.WaitCursor;
                btnStart.Enabled = false;
                btnStop.Enabled = false;
                btnConfPGPC.Enabled = false;
            }
            else if (status == qualelia.S7AnaProxy.ManagerStatus.Error)
            {
                lbServiceStatus.Text = qualelia.S7AnaProxy.Properties.Resources.Error;
                lbServiceStatus.BackColor = Color.Red;
                this.Icon = Properties.Resources.s7a_red; //red
                Cursor = Cursors.Default;
                btnStart.Enabled = false;
                btnStop.Enabled = true;
                btnConfPGPC.Enabled = true;
            }
        }

        public void UpdateConnectedHost(string hostAddress)
        {
            if (tbConnectedHost.InvokeRequired)
            {
                tbConnectedHost.Invoke(new Action<string>(UpdateConnectedHost), new object[] { hostAddress });
                return;
            }
            tbConnectedHost.Text = hostAddress;
        }

        /// <summary>
        /// BeginInvoke queues the close without making the calling thread wait for it.
        /// </summary>
        public void SafeClose()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(SafeClose));
                return;
            }
                        
            Close();
        }

        public void RefreshGridData()
        {            
            // Performs no Invoke check of its own, unlike the other update methods.
            gridLog.RefreshDataSource();   
        }


        List<LogEntry> logData;
        Image[] logLevelImages;
        /// <summary>
        /// Replaces default drawing of the level column with an icon, centred for a 16-pixel width:
        /// for a 40-pixel cell it is drawn 12 pixels in. Negative row handles keep default drawing.
        /// </summary>
        private void gridLogger_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == colLogLevel)
            {
                if (e.RowHandle >= 0 && logData != null)
                {
                    e.Handled = true;
                    // The view sorts by Stamp descending, so the row handle is mapped back to the
                    // list index before reading Type.
                    int index = logData[viewLog.GetDataSourceRowIndex(e.RowHandle)].Type;                                
                    // Types above the table clamp to the last image: Type 9 gives Math.Min(9, 6) =
                    // 6, the error icon.
                    Image image = logLevelImages[Math.Min(index, logLevelImages.Length-1)];
                    if (image != null)
                    {
                        e.Graphics.DrawImageUnscaled(image, new Point(e.Bounds.X + (e.Bounds.Width - 16) / 2, e.Bounds.Y));
                    }
                }
            }
        }

        private void OnAutoStartChanged(object sender, EventArgs e)
        {
            if (!bIgnoreCheckChanged)
            {
                // When the toggle fails, the checkbox is reverted with the guard set, so the
                // revert does not call ToggleAutoStart a second time.
                if (!parent.ToggleAutoStart())
                {
                    bIgnoreCheckChanged = true;
                    ckAutoStart.Checked = !ckAutoStart.Checked;
                    bIgnoreCheckChanged = false;
                }
            }
        }

        public void UpdateDiagInfo(List<CDiagnoseInfo> info)
        {
            if (gridRequests.InvokeRequired)
            {
                gridRequests.Invoke(new Action<List<CDiagnoseInfo>>(UpdateDiagInfo), new object[] { info });
                return;
            }
            // Each call swaps in the new list as the whole data source.
            gridRequests.DataSource = info;
            gridRequests.RefreshDataSource();
        }

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Holds the started configuration program, or null when none is tracked; a second click
        /// brings its window forward instead of starting another.
        /// </summary>
        private System.Diagnostics.Process pgpcProc;

        private void btConfPGPC_Click(object sender, EventArgs e)
        {
            try
            {
                if (pgpcProc != null)
                {
                    SetForegroundWindow(pgpcProc.MainWindowHandle);
                }
                else // no instance
                {
                    // An exception from Process.Start is caught below and shown as a message box.
                    pgpcProc = System.Diagnostics.Process.Start("S7EPATSX.EXE");
                    // Exited is raised only when EnableRaisingEvents is true.
                    pgpcProc.EnableRaisingEvents = true;
                    pgpcProc.Exited += new EventHandler(proc_Exited);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Exited arrives off the UI thread, so the handler re-posts itself and clears pgpcProc on
        /// the thread that reads it in the click handler. Once the form has no handle it returns
        /// early and pgpcProc stays set.
        /// </summary>
        void proc_Exited(object sender, EventArgs e)
        {
            try
            {
                if (!IsHandleCreated)
                    return;

                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler(proc_Exited));
                    return;
                }

                pgpcProc.Exited -= new EventHandler(proc_Exited);
                pgpcProc.Dispose();
                pgpcProc = null;
            }
            catch (Exception)
            {
                //do nothing
            }

        }

        /// <summary>
        /// Owner context that supplies the log list and performs start, stop and auto-start
        /// changes.
        /// </summary>
        private StatusContext parent;
    }
}
