/*
 * Windows Forms front end for the Installer object. The constructor shows the detected OS and the
 * bundled and installed driver versions, and decides whether the Install button starts enabled.
 * Clicking it copies the uninstall choice and options into the installer and calls Run. The
 * installer reports back through Log, Progress and Finished, which marshal onto the UI thread when
 * called from elsewhere. The Abort button aborts a running job and otherwise exits the
 * application. RichTextBoxExtensions adds the coloured append used for warnings and errors.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Installer.FOBDNetwork
{
    internal partial class MainForm : Form
    {
        private Installer installer;
        /// <summary>
        /// When true, the install starts by itself once the form loads, and the window closes after
        /// a successful run.
        /// </summary>
        private bool bAutorun;

        public MainForm(Installer installer, bool bAutorun, bool bUninstallOnly)
        {
            InitializeComponent();
            this.installer = installer;
            this.bAutorun = bAutorun;
            installer.RegisterForm(this);

            //init the GUI elements
            btnAbort.Text = Properties.Resources.Quit;
            ckUninstallMode.Checked = bUninstallOnly;       
            // Called directly because setting Checked to false, its initial value, raises no
            // CheckedChanged, so the button caption would not be set.
            OnUninstallCheckChanged(null, EventArgs.Empty);
            rtbStatus.Text = Properties.Resources.StartupInfo;
            LogMessage message = installer.LastMessage;
            // Only a non-Info message with text is shown, appended below the startup text.
            if (message.Level != ReportLevel.Info && !String.IsNullOrEmpty(message.Message))
            {
                rtbStatus.AppendText(Environment.NewLine);
                Log(message, false);
            }

            tbDetOS.Text = installer.OSVersionString;
            // An unsupported OS disables Install and returns early, so the driver version fields
            // are left empty.
            if (!installer.OSIsValid)
            {
                picOSok.Image = Properties.Resources.error;
                btnInstall.Enabled = false;
                return;
            }
            picOSok.Image = Properties.Resources.ok;
            btnInstall.Enabled = true; //also if an old driver is there already otherwise user wouldn't be able to uninstall anything
            
            string currentDriver = installer.OldSysString;
            string newDriver = installer.NewDriverString;
            if (String.IsNullOrEmpty(currentDriver))
            {
                //driver version for old installation not found
                tbCurrentDriver.Visible = false;   //hide this item since it doesn't give us much info
                lbCurrentDriver.Visible = false;
            }
            else
                tbCurrentDriver.Text = currentDriver;
            
            //Now check the bundled driver version
            if (String.IsNullOrEmpty(newDriver))
            {
                tbDriverVersion.Text = "???";
                btnInstall.Enabled = false;
            }
            else
            {
                tbDriverVersion.Text = newDriver;

                // Even with a bundled driver, Install stays disabled unless the installer reports
                // Initialized.
                if (installer.State != Installer.InstallerState.Initialized)
                    btnInstall.Enabled = false;
            }           
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Checking Enabled keeps autorun from starting when the constructor disabled the
            // button.
            if (bAutorun && btnInstall.Enabled)
                btnInstall_Click(this, EventArgs.Empty);
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            btnAbort.Cursor = Cursors.Default; //the abort button on the other hand reacts immediately
            rtbStatus.Clear();
            progBar.Value = 0;
            btnInstall.Enabled = false;
            ckUninstallMode.Enabled = false;
            btnAbort.Text = Properties.Resources.Abort;
            // Set before Run so the installer sees the current checkbox state.
            installer.bUninstall = ckUninstallMode.Checked;

            if (installer.bUninstall)
            {
                Installer.UninstallOptions options = Installer.UninstallOptions.None;
                // Only Shift on its own opens the options dialog; Shift plus Ctrl, for example,
                // keeps None.
                if (ModifierKeys == Keys.Shift)
                {
                    using (var form = new UninstOptsForm())
                    {
                        form.Options = options;
                        form.ShowDialog(this);
                        options = form.Options;
                    }
                }

                installer.UninstOptions = options;
            }

            // Install, the checkbox and the Quit caption stay changed until Finished restores
            // them.
            installer.Run();
        }

        private void OnUninstallCheckChanged(object sender, EventArgs e)
        {
            btnInstall.Text = ckUninstallMode.Checked ? Properties.Resources.Uninstall : Properties.Resources.Install;
        }

        private void btnAbort_Click(object sender, EventArgs e)
        {
             if (installer.State == Installer.InstallerState.Running)
             {
                 // Disabled so Abort is not sent twice; Finished enables it again.
                 btnAbort.Enabled = false;
                 installer.Abort();
             }
             else
                 Application.Exit();
        }

        public void Log(LogMessage logMsg, bool bClear)
        {
            Log(logMsg.Level, logMsg.Message, bClear);
        }

        public void Log(ReportLevel lvl, string msg, bool bClear)
        {
            if (rtbStatus.InvokeRequired)
            {
                // Invoke runs this same overload on the UI thread and waits for it to finish.
                rtbStatus.Invoke(new Action<ReportLevel, string, bool>(Log), lvl, msg, bClear);
            }
            else
            {
                if (bClear)
                    rtbStatus.Clear();
                // The newline is added before formatting, so the Warning, Error and Debug format
                // strings wrap it too.
                msg += Environment.NewLine;
                switch (lvl)
                {
                    case ReportLevel.Info:
                        rtbStatus.AppendText(msg);
                        break;
                    case ReportLevel.Warning:
                        rtbStatus.AppendText(String.Format(Properties.Resources.WarningFormat, msg), Color.Orange);
                        break;
                    case ReportLevel.Error:
                        rtbStatus.AppendText(String.Format(Properties.Resources.ErrorFormat, msg), Color.Red);
                        break;
                    case ReportLevel.Debug:
                        rtbStatus.AppendText(String.Format(Properties.Resources.DebugFormat, msg));
                        break;
                }
                // The caret moves to the end so the newest line scrolls into view.
                rtbStatus.SelectionStart = rtbStatus.Text.Length;
                rtbStatus.ScrollToCaret();
          }
        }

        public void Progress(double pct)
        {
            if (progBar.InvokeRequired)
                progBar.Invoke(new Action<double>(Progress), pct);
            else
                progBar.Value = (int)Math.Min(100, Math.Max(pct, 0));
        }

        public void Finished(Installer.InstallResult res)
        {
            if (this.InvokeRequired)
                this.Invoke(new Action<Installer.InstallResult>(Finished), res);
            else
            {
                this.Cursor = Cursors.Default;
                btnInstall.Enabled = true;
                ckUninstallMode.Enabled = true;
                btnAbort.Enabled = true;
                btnAbort.Text = Properties.Resources.Quit;

                // A failed or aborted autorun leaves the window open so the log can be read.
                if (bAutorun && res == Installer.InstallResult.Success)
                    Close();
            }
        }
    }

    public static class RichTextBoxExtensions
    {
        public static void AppendText(this RichTextBox box, string text, Color color)
        {
            // An empty selection at the end makes the colour apply only to the appended text; the
            // colour is then reset so later plain appends use the normal colour.
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;
            box.SelectionColor = color;
            box.AppendText(text);
            box.SelectionColor = box.ForeColor;
        }
    }   
}
