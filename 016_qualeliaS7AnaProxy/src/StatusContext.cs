/*
 * Runs the proxy as a tray application: it sets up logging, a hidden message window, a tray icon
 * with a context menu and an optional status form, and drives the shared status manager. Status
 * changes arrive through NotifyChange and are pushed into the menu, the icon and the form.
 * Stopping runs Deinitialize on a pool thread. Exit sets bExitAfterUnload first, and ExitThread
 * runs only when the manager later reports Inactive. ExitThreadCore then unhooks events, closes
 * the form and the message window, hides the icon and closes logging last.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Security.Principal;
using Microsoft.Win32;
using System.Diagnostics;
using qualelia.Logging;
using qualelia.Logging.EventFormatters;
using qualelia.Logging.Loggers;
using qualelia.Utility;
using System.Threading;
using qualelia.S7AnaProxy.Properties;

namespace qualelia.S7AnaProxy
{
    class StatusContext : ApplicationContext
    {
        private System.ComponentModel.Container components;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuStart;
        private ToolStripMenuItem menuStop;
        private StatusForm statusForm;
        /// <summary>
        /// Same list object as the grid logger's Entries, so the status form sees entries as they
        /// are added and trimmed.
        /// </summary>
        private List<LogEntry> logEntries;

        /// <summary>
        /// Latest diagnose info from the manager, refreshed on each status change and handed to the
        /// form when it is created or updated.
        /// </summary>
        List<CDiagnoseInfo> currentRequest;
        CStatusManager manager;
        StatusMessageWindow statusMsgWnd;
        /// <summary>
        /// Set by ExitApplication; once it is set, the next Inactive status ends the application
        /// thread.
        /// </summary>
        bool bExitAfterUnload;

        public StatusContext(bool bShowForm, bool bToggleAutoStart)
        {
            // Logging starts first so that the version line and a failed manager start are
            // recorded.
            StartLogging();
            qualeliaLogger.Log("cytaRio-S7-Xplorer Proxy v" + ProxyVersion.GetVersion());

            // The message window must exist before ToggleAutoStart, which uses it as the owner of
            // its message boxes; it also receives the show and exit messages posted to its
            // caption.
            statusMsgWnd = new StatusMessageWindow(this);
            statusMsgWnd.CreateHandle(new CreateParams());
            statusForm = null;

            components = new System.ComponentModel.Container();
            notifyIcon = new NotifyIcon(components);
            notifyIcon.Text = Resources.Stopped;
            notifyIcon.Icon = new System.Drawing.Icon(Resources.s7a_red, new System.Drawing.Size(16, 16));

            contextMenu = new ContextMenuStrip();
            menuStart = new ToolStripMenuItem(Resources.Start, null, new EventHandler(OnContextStartClick));
            menuStop = new ToolStripMenuItem(Resources.Stop, null, new EventHandler(OnContextStopClick));
            contextMenu.Items.Add(new ToolStripMenuItem(Resources.Status, null, new EventHandler(OnContextStatusClick)));
            contextMenu.Items.Add(new ToolStripSeparator());
            contextMenu.Items.Add(menuStart);
            contextMenu.Items.Add(menuStop);
            contextMenu.Items.Add(new ToolStripSeparator());
            contextMenu.Items.Add(new ToolStripMenuItem(Resources.Exit, null, new EventHandler(OnContextExitClick)));

            notifyIcon.ContextMenuStrip = contextMenu;
            notifyIcon.DoubleClick+=new System.EventHandler(OnIconDoubleClick);
            notifyIcon.Visible = true;

            // Subscribing before StartManager lets any status change raised while starting already
            // update the icon and menu.
            manager = CStatusManager.Instance;
            manager.NotifyChange += new EventHandler(OnStatusChanged);

            StartManager();

            // Toggling may relaunch the program elevated and ask this instance to exit, so it runs
            // only after the manager has been started and can be stopped.
            if (bToggleAutoStart)
                ToggleAutoStart();

            if (bShowForm)
                ShowForm();
        }

        /// <summary>
        /// The InvokeRequired check covers calls that arrive off the menu's thread; BeginInvoke
        /// queues ExitThread there without blocking the caller.
        /// </summary>
        void OnStatusChanged(object sender, EventArgs e)
        {
            currentRequest = manager.GetDiagInfo();
            ManagerStatus status = manager.Status;
            UpdateStatus(status);
            if (status == ManagerStatus.Inactive && bExitAfterUnload)
            {
                if (contextMenu.InvokeRequired)
                    contextMenu.BeginInvoke(new MethodInvoker(ExitThread));
                else
                    ExitThread();
            }
        }

        /// <summary>
        /// Only the component container is disposed here, and with it the tray icon that was
        /// created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                components = null;
            }
        }

        /// <summary>
        /// Handlers are removed before teardown so that a late status change or form event cannot
        /// reach the objects being torn down; logging closes last so the earlier steps can still
        /// log.
        /// </summary>
        protected override void ExitThreadCore()
        {
            manager.NotifyChange -= new EventHandler(OnStatusChanged);

            if (statusForm != null)
            {
                statusForm.FormClosing -= new FormClosingEventHandler(OnStatusFormClosing);
                statusForm.Resize -= new EventHandler(OnStatusFormResize);
                statusForm.SafeClose();
                statusForm = null;
            }

            if (statusMsgWnd != null)
            {
                statusMsgWnd.DestroyHandle();
                statusMsgWnd = null;
            }
            notifyIcon.Visible = false;
            
            StopLogging();

            base.ExitThreadCore();
        }

        /// <summary>
        /// Systems before major version 6 count as administrator because they have no elevation
        /// prompt; otherwise membership of the current identity in the Administrators role decides.
        /// </summary>
        public static bool IsRunAsAdmin
        {
            get
            {
                if (Environment.OSVersion.Version.Major < 6) // pre vista
                    return true;
                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                WindowsPrincipal wp = new WindowsPrincipal(wi);
                return wp.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// As administrator, the Run value is flipped directly. Otherwise the executable is started
        /// again with the runas verb, /show, /toggle_auto and the current language, and this
        /// instance asks to exit. Declining the elevation prompt makes Process.Start throw, which
        /// shows the UAC message and returns false.
        /// </summary>
        public bool ToggleAutoStart()
        {
            bool bAutoStart = RegistryHelper.GetAutoStart();
            if (IsRunAsAdmin)
            {
                if (RegistryHelper.SetAutoStart(!bAutoStart) == false)
                {
                    MessageBox.Show(statusMsgWnd, Properties.Resources.ErrorRegAccess,
                        Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.UseShellExecute = true;
                processStartInfo.ErrorDialog = true;
                processStartInfo.WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                processStartInfo.FileName = Application.ExecutablePath;
                processStartInfo.Arguments = " /show /toggle_auto";
                if (Program.SelectedLanguage != "")
                    processStartInfo.Arguments += " /lang:" + Program.SelectedLanguage;
                // set admin flag
                processStartInfo.Verb = "runas";

                try
                {
                    Process.Start(processStartInfo);
                    ExitApplication();
                }
                catch
                {
                    MessageBox.Show(statusMsgWnd, Properties.Resources.UACText,
                        Properties.Resources.UACCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        public List<LogEntry> LogData
        {
            get { return logEntries; }
        }

        /// <summary>
        /// Builds the logger chain: a grid logger capped at 50 entries, plus a buffered file logger
        /// when its file can be created. If opening the combined logger throws, logging is turned
        /// off by clearing the global logger, but the grid list is still wired up for the form.
        /// </summary>
        private void StartLogging()
        {
            string basePath = Path.Combine(ProxyInfo.GetDirectory(), "Log");
            string logPath = Path.Combine(basePath, "S7XplrProxy.txt");
            try
            {
                // Old log files are rotated before the new file is opened; any failure here is
                // ignored so that a backup problem does not stop startup.
                FileBackup.Backup(logPath, basePath, "S7XplrProxy", 10, 20);
            }
            catch { }


            GridLogger gridLogger = new GridLogger(50);
            gridLogger.EventFormatter = new PatternEventFormatter("{ts} [{ln}][{ti}:{tn}] {msg}");
            gridLogger.IsBufferingEnabled = false;
            gridLogger.IsContextEnabled = true;
            gridLogger.Level = Level.All;

            FileLogger fl = null;
            try
            {
                fl = Logger.CreateFileLogger(logPath, "{ts} [{ln}][{ti}:{tn}] {msg}");
                fl.DailyString = "cytaRio-S7-Xplorer Proxy v" + ProxyVersion.GetVersion() + "\r\n";
                fl.IsBufferingEnabled = true;
                fl.AutoFlushInterval = 1000;
                fl.IsContextEnabled = true;
                // The grid logger drops Debug events in its Write regardless of its All level, so
                // the file logger is the only one here that can keep them.
                fl.Level = Level.Debug;
            }
            catch
            {
                fl = null;
            }

            // Without a file logger, the grid logger is used alone rather than inside a composite.
            Logger logger = fl != null ? Logger.CreateCompositeLogger(gridLogger, fl) : gridLogger;
            logger.IsBufferingEnabled = false;
            logger.BufferSize = 1000;
            logger.Level = Level.All;

            qualeliaLogger.Logger = logger;
            try
            {
                if (qualeliaLogger.Logger != null) qualeliaLogger.Logger.Open();
            }
            catch (Exception)
            {
                // do not log, cause something is wrong with logging :-)
                qualeliaLogger.Logger = null; // logging disabled
            }

            logEntries = gridLogger.Entries;
            gridLogger.ItemAdded += new EventHandler(OnLogEntryAdded);
        }

        /// <summary>
        /// Raised by the grid logger after each non-debug entry; with no form open, the entry just
        /// stays in the shared list.
        /// </summary>
        void OnLogEntryAdded(object sender, EventArgs e)
        {
            if (statusForm != null)
                statusForm.RefreshGridData();
        }

        private void StopLogging()
        {
            if (qualeliaLogger.Logger != null)
            {
                qualeliaLogger.Logger.Close();
                qualeliaLogger.Logger = null;
            }
        }

        /// <summary>
        /// A form is created only when none exists. It is seeded with the current status, diagnose
        /// info and host, because it missed earlier change notifications. Each call then restores,
        /// shows and activates it.
        /// </summary>
        public void ShowForm()
        {
            if (statusForm == null)
            {
                statusForm = new StatusForm(this);
                statusForm.UpdateStatus(manager.Status);
                statusForm.UpdateDiagInfo(currentRequest);
                statusForm.UpdateConnectedHost(manager.ConnectedHost);
                statusForm.Resize += new EventHandler(OnStatusFormResize);
                statusForm.FormClosing += new FormClosingEventHandler(OnStatusFormClosing);
            }

            statusForm.WindowState = FormWindowState.Normal;
            statusForm.ShowInTaskbar = true;
            statusForm.Visible = true;
            statusForm.Activate();
        }

        /// <summary>
        /// Closing the form in Normal state is turned into minimizing, which the resize handler
        /// turns into hiding, so the close button sends the form to the tray. In any other state
        /// the close goes through and the handlers and the reference are dropped, so the next
        /// ShowForm builds a fresh form.
        /// </summary>
        void OnStatusFormClosing(object sender, FormClosingEventArgs e)
        {
            if (statusForm.WindowState == FormWindowState.Normal)
            {
                statusForm.WindowState = FormWindowState.Minimized;
                e.Cancel = true;
            }
            else
            {
                statusForm.Resize -= new EventHandler(OnStatusFormResize);
                statusForm.FormClosing -= new FormClosingEventHandler(OnStatusFormClosing);
                statusForm = null;
            }
        }

        /// <summary>
        /// Hiding on minimize also removes the taskbar button; ShowForm reverses both.
        /// </summary>
        void OnStatusFormResize(object sender, EventArgs e)
        {
            if (statusForm.WindowState == FormWindowState.Minimized)
            {
                statusForm.ShowInTaskbar = false;
                statusForm.Visible = false;
            }
        }

        void OnContextStatusClick(object sender, EventArgs e)
        {
            ShowForm();
        }

        void OnContextStartClick(object sender, EventArgs e)
        {
            StartManager();
        }

        void OnContextStopClick(object sender, EventArgs e)
        {
            StopProxy();
        }
        
        void OnContextExitClick(object sender, EventArgs e)
        {
            ExitApplication();
        }

        void OnIconDoubleClick(object sender, EventArgs e)
        {
            ShowForm();
        }

        /// <summary>
        /// The port is read from the registry on each start, so a changed PortNr takes effect at
        /// the next start; success or failure is logged either way.
        /// </summary>
        public bool StartManager()
        {
            int portNr = RegistryHelper.GetPortNr();
            bool ret = manager.Initialize(portNr);

            if (ret)
                qualeliaLogger.Log(Resources.LogStarted);
            else
                qualeliaLogger.Log(Level.Exception, Resources.ErrorWCFStartFailed);

            return ret;
        }

        /// <summary>
        /// Deinitialize runs on a pool thread so the UI thread stays free; the caller is not told
        /// when it finishes.
        /// </summary>
        public void StopProxy()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerStopProxy)); 
        }

        void WorkerStopProxy(object state)
        {
            manager.Deinitialize();
            qualeliaLogger.Log(Resources.LogStopped);
        }

        /// <summary>
        /// The flag is set before stopping so that the Inactive status reported after the stop
        /// triggers ExitThread in OnStatusChanged.
        /// </summary>
        public void ExitApplication()
        {
            bExitAfterUnload = true;
            StopProxy();
        }

        private void UpdateStatus(ManagerStatus status)
        {
            UpdateContextMenu(status);
            UpdateIcon(status);

            if (statusForm != null)
            {
                statusForm.UpdateStatus(status);
                statusForm.UpdateConnectedHost(manager.ConnectedHost);
                statusForm.UpdateDiagInfo(currentRequest);
            }
        }

        /// <summary>
        /// Invoke blocks the calling thread until the menu is updated on its own thread. Start is
        /// enabled only when Inactive, and Stop for Error, Starting and Running; during Stopping
        /// both are disabled.
        /// </summary>
        private void UpdateContextMenu(ManagerStatus status)
        {
            if (contextMenu.InvokeRequired)
            {
                // marshal method to the main thread
                contextMenu.Invoke(new Action<ManagerStatus>(UpdateContextMenu), new object[] { status });
                return;
            }

            menuStart.Enabled = status == ManagerStatus.Inactive;
            menuStop.Enabled = (status == ManagerStatus.Error || status == ManagerStatus.Starting || status == ManagerStatus.Running);
        }

        /// <summary>
        /// The previous icon is disposed only after the new one is assigned, so the tray is never
        /// left holding a disposed icon. Stopping and Error share the red icon with Inactive but
        /// differ in tooltip text.
        /// </summary>
        private void UpdateIcon(ManagerStatus status)
        {
            System.Drawing.Icon cur = notifyIcon.Icon;

            switch (status)
            {
                case (ManagerStatus.Inactive):
                    notifyIcon.Text = Resources.Stopped;
                    notifyIcon.Icon = new System.Drawing.Icon(Resources.s7a_red, new System.Drawing.Size(16, 16));
                    break;
                case (ManagerStatus.Starting):
                    notifyIcon.Text = Resources.Listening;
                    notifyIcon.Icon = new System.Drawing.Icon(Resources.s7a_orange, new System.Drawing.Size(16, 16));
                    break;
                case (ManagerStatus.Running):
                    notifyIcon.Text = Resources.Running;
                    notifyIcon.Icon = new System.Drawing.Icon(Resources.s7a_green, new System.Drawing.Size(16, 16));
                    break;
                case (ManagerStatus.Stopping):
                    notifyIcon.Text = Resources.Stopping;
                    notifyIcon.Icon = new System.Drawing.Icon(Resources.s7a_red, new System.Drawing.Size(16, 16));
                    break;
                case (ManagerStatus.Error):
                    notifyIcon.Text = Resources.Error;
                    notifyIcon.Icon = new System.Drawing.Icon(Resources.s7a_red, new System.Drawing.Size(16, 16));
                    break;
            }

            if (cur != null)
                cur.Dispose();
        }
    }
}
