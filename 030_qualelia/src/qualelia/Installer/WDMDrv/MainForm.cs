/*
 * Shows the driver installer's window. The constructor fills the OS, driver and option fields from
 * an Installer it registers with, and the Install button copies the user's choices back into that
 * Installer and starts it. While the Installer runs, it reports through Log, Progress and
 * Finished; each of these re-invokes itself on the UI thread when called from another thread.
 * Finished unlocks the controls that btnInstall_Click locked, and in autorun mode it closes the
 * window after a successful run. The Abort button aborts a running install and otherwise quits the
 * application.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Installer.WDMDrv.Properties;

namespace qualelia.Installer.WDMDrv
{
	internal partial class MainForm : Form
	{
		#region private

		private Installer installer;
		private bool bAutorun;
		#endregion

		#region Ctor / Init
		/// <summary>
		/// Order matters here. The designer controls must exist before any of them is set, and the
		/// form is registered with the installer before any field is read from it. If the OS is not
		/// valid, the method stops early, leaving Install disabled and the driver fields as the
		/// designer made them.
		/// </summary>
		public MainForm(Installer installer, bool bAutorun, bool bUninstallOnly)
		{
			
			InitializeComponent();
			this.installer = installer;
			this.bAutorun = bAutorun;
			installer.RegisterForm(this);
			this.btnAbort.Text = Resources.Quit;
			this.ckUninstallMode.Checked = bUninstallOnly;
			// Called directly because setting Checked to false when it is already false raises no
			// CheckedChanged event, and the button text would then keep its designer placeholder.
			OnUninstallCheckChanged(null, EventArgs.Empty);

			//Display		
			rtbStatus.Text = Resources.StartupInfo;
			var msg = installer.LastMessage;
			// Only a non-Info message with text is shown, on its own line after the startup text.
			if (msg.Level != ReportLevel.Info && !string.IsNullOrEmpty(msg.Message))
			{
				rtbStatus.AppendText(Environment.NewLine);
				Log(msg, false);
			}

			tbDetOS.Text = installer.OSVersionString;
			if (!installer.OSIsValid)
			{
				picOSok.Image = Resources.error;
				btnInstall.Enabled = false;
				return;
			}
			picOSok.Image = Resources.ok;
			btnInstall.Enabled = true;

			string oldDriverName;
			string newDriverName;
			// Index 0 is treated as the PCI driver and index 1 as the USB driver. A null entry is
			// handled the same way as empty driver names.
			var driverPCI = installer.Drivers[0];
			if (driverPCI != null)
			{
				oldDriverName = driverPCI.OldSysString;
				newDriverName = driverPCI.NewDriverString;
			}
			else
			{
				oldDriverName = null;
				newDriverName = null;
			}

			if (string.IsNullOrEmpty(oldDriverName))
				tbCurrentDriver.Visible = lbCurrentDriver.Visible = false;
			else  
				tbCurrentDriver.Text = oldDriverName;
			// Without a new driver string that driver can't be chosen: its version box is hidden
			// and its check box is disabled.
			if (string.IsNullOrEmpty(newDriverName))
			{
				tbDriverVersion.Visible = false;
				ckPciDriver.Enabled = false;
			}
			else 
				tbDriverVersion.Text = newDriverName;

			var driverUSB = installer.Drivers[1];
			if (driverUSB != null)
			{
				oldDriverName = driverUSB.OldSysString;
				newDriverName = driverUSB.NewDriverString;
			}
			else
			{
				oldDriverName = null;
				newDriverName = null;
			}

			if (string.IsNullOrEmpty(oldDriverName))
				tbCurrentUsbDriver.Visible = lbCurrentUsbDriver.Visible = false;
			else
				tbCurrentUsbDriver.Text = oldDriverName;
			if (string.IsNullOrEmpty(newDriverName))
			{
				tbUsbDriverVersion.Visible = false;
				ckUsbDriver.Enabled = false;
			}
			else
				tbUsbDriverVersion.Text = newDriverName;

			ckExclNonibaHW.Checked = installer.ExclNonQualeliaHW_Current;
			ckPciDriver.Checked = driverPCI != null && driverPCI.Requested;
			ckUsbDriver.Checked = driverUSB != null && driverUSB.Requested;

			// Any state other than Initialized keeps Install disabled, even on a valid OS.
			if (installer.State != Installer.InstallerState.Initialized)
				btnInstall.Enabled = false;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Autorun only starts the install when the constructor left the button enabled, that
			// is, when the OS is valid and the installer is Initialized.
			if(bAutorun && btnInstall.Enabled)
				btnInstall_Click(this, EventArgs.Empty);
		}
		#endregion

		private void btnInstall_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			btnAbort.Cursor = Cursors.Default;
			rtbStatus.Clear();
			progBar.Value = 0;
			btnInstall.Enabled = false;
			ckExclNonibaHW.Enabled = false;
			ckUninstallMode.Enabled = false;
			ckPciDriver.Enabled = false;
			ckUsbDriver.Enabled = false;
			//prevent closing of form while installer is running
			btnAbort.Text = Resources.Abort;

			// The choices are copied into the installer right before Run, so the check box states
			// at the moment of this click are the ones used.
			installer.ExclNonQualeliaHW_Current = ckExclNonibaHW.Checked;
			installer.bUninstall = ckUninstallMode.Checked;
			if (installer.Drivers[0] != null)
				installer.Drivers[0].Requested = ckPciDriver.Checked;
			if (installer.Drivers[1] != null)
				installer.Drivers[1].Requested = ckUsbDriver.Checked;

			installer.Run();
		}

		private void OnUninstallCheckChanged(object sender, EventArgs e)
		{
			btnInstall.Text = ckUninstallMode.Checked ? Resources.Uninstall : Resources.Install;
		}

		private void btnAbort_Click(object sender, EventArgs e)
		{
			// While running, the button is disabled after one click, so the abort request is sent
			// only once; otherwise it acts as Quit.
			if (installer.State == Installer.InstallerState.Running)
			{
				btnAbort.Enabled = false;
				installer.Abort();
			}	
			else Application.Exit();
		}

		#region Event Handling
		public void Log(LogMessage logMsg, bool bClear)
		{
			Log(logMsg.Level, logMsg.Message, bClear);
		}

		public void Log(ReportLevel lvl, string msg, bool bClear)
		{
			// A call from another thread is sent synchronously to the UI thread through Invoke.
			// The method then returns, so the body below only runs on the UI thread.
			if (rtbStatus.InvokeRequired)
			{
				rtbStatus.Invoke(new Action<ReportLevel, string, bool>(Log), lvl, msg, bClear);
				return;
			}
			if (bClear) rtbStatus.Clear();
			// A message that is exactly a newline is appended as is; anything else gets one
			// newline added. Levels without a case below append nothing, and Debug text keeps the
			// default color.
			if (msg != Environment.NewLine)
				msg += Environment.NewLine;

			switch (lvl)
			{
				case ReportLevel.Info:
					rtbStatus.AppendText(msg);
					break;
				case ReportLevel.Warning:
					rtbStatus.AppendText(string.Format(Resources.WarningFormat, msg), Color.Orange);
					break;
				case ReportLevel.Error:
					rtbStatus.AppendText(string.Format(Resources.ErrorFormat, msg), Color.Red);
					break;
				case ReportLevel.Debug:
					rtbStatus.AppendText(string.Format(Resources.DebugFormat, msg));
					break;
				case ReportLevel.InfoTitle:
					rtbStatus.AppendText(msg, Color.DarkGreen);
					break;
			}

			// Moving the caret to the end and scrolling to it keeps the latest line visible.
			rtbStatus.SelectionStart = rtbStatus.Text.Length;
			rtbStatus.ScrollToCaret();
		}

		public void Progress(double pct)
		{
			if (progBar.InvokeRequired)
			{
				progBar.Invoke(new Action<double>(Progress), pct);
			}
			else
			{
				// The value is clamped to 0..100 and then truncated: 42.9 gives 42, 123.7 gives
				// 100 and -5 gives 0.
				progBar.Value = (int)Math.Min(100, Math.Max(pct, 0));
			}
		}

		public void Finished(InstallResult res)
		{
			if (this.InvokeRequired)
				this.Invoke(new Action<InstallResult>(Finished), res);
			else
			{
				Cursor = Cursors.Default;
				btnInstall.Enabled = true;
				ckExclNonibaHW.Enabled = true;
				ckUninstallMode.Enabled = true;
				// Each driver check box is re-enabled whenever its driver entry is non-null.
				ckPciDriver.Enabled = installer.Drivers[0] != null;
				ckUsbDriver.Enabled = installer.Drivers[1] != null;
				btnAbort.Enabled = true;
				//no longer prevent closing of form
				btnAbort.Text = Resources.Quit;
				// Closing the form ends Application.Run in Main, so a successful autorun exits
				// without user input.
				if (bAutorun && res == InstallResult.Success)
					Close();
			}
		}
		#endregion
	}
}
