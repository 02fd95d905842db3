/*
 * Provides a hidden native window with a caption, through which the tray application receives two
 * custom messages: one shows the status form, the other exits. While the handle exists, it also
 * watches a machine-wide uninstall key. When that key's isBusy value becomes 1, the window finds
 * itself by caption and posts the exit message. The monitor starts before the handle is created
 * and is closed before the handle is destroyed.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using qualelia.Logging;
using qualelia.Utility;
using Microsoft.Win32;
using System.IO;

namespace qualelia.S7AnaProxy
{
    class StatusMessageWindow : NativeWindow
    {
        public const int WM_EXIT = 0x8080;
        public const int WM_SHOW = 0x8081;

        public const string WindowName = "S7AProxyStatusMessageWindow";

        enum ChangeWindowMessageFilterExAction:uint
        {
            Reset = 0,
            Allow = 1,
            DisAllow = 2,
        }

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool ChangeWindowMessageFilterEx(
            IntPtr hWnd,
            uint msg,
            ChangeWindowMessageFilterExAction action,
            IntPtr changeInfo);


        private StatusContext statusContext;
        private RegistryMonitor regMon;
        
        public StatusMessageWindow(StatusContext context)
        {
            statusContext = context;
        }

        /// <summary>
        /// The caption makes the window findable through FindWindow, and style 0 leaves it
        /// invisible. Only WM_SHOW is added to the message filter, so it can pass User Interface
        /// Privilege Isolation from lower-integrity processes; WM_EXIT is not exempted.
        /// </summary>
        public override void CreateHandle(CreateParams cp)
        {
            cp.Caption = WindowName;
            cp.Style = 0;

            InitializeRegMon();

            base.CreateHandle(cp);

            try
            {
                ChangeWindowMessageFilterEx(this.Handle, WM_SHOW,
                    ChangeWindowMessageFilterExAction.Allow, new IntPtr());
            }
            catch (EntryPointNotFoundException) { } // no UIPI outside Windows (Mono)
        }

        public override void DestroyHandle()
        {
            CloseRegMon();
            
            try
            {
                base.DestroyHandle();
            }
            catch (InvalidCastException) { } // Mono's X11 backend takes every window for a control's
        }

        /// <summary>
        /// Only the two custom messages are handled here; all other messages go to the default
        /// handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_EXIT:
                    statusContext.ExitApplication();
                    break;
                case WM_SHOW:
                    statusContext.ShowForm();
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Watches value changes under the cytaRio uninstall key; on failure it logs and tears down,
        /// so the app runs without the uninstall watch.
        /// </summary>
        private void InitializeRegMon()
        {
            try
            {
                regMon = new RegistryMonitor(RegistryHive.LocalMachine, PDAUninstallKey);
                regMon.Error += new ErrorEventHandler(regMon_Error);
                regMon.RegChanged += new EventHandler(regMon_RegChanged);
                regMon.RegChangeNotifyFilter = RegChangeNotifyFilter.Value;
                regMon.Start();
            }
            catch (Exception ex)
            {
                qualeliaLogger.LogFormat(Level.Exception,
                    "Error starting uninstall registry monitor: {0}", ex);
                CloseRegMon();
            }
        }

        /// <summary>
        /// Tolerates a null or partly started monitor and swallows any teardown error. It always
        /// clears the field, so a second call does nothing.
        /// </summary>
        private void CloseRegMon()
        {
            try
            {
                if (regMon == null)
                    return;

                if (regMon.IsMonitoring)
                    regMon.Stop();

                regMon.Error -= new ErrorEventHandler(regMon_Error);
                regMon.RegChanged -= new EventHandler(regMon_RegChanged);

                regMon.Dispose();
            }
            catch (Exception) { }
            regMon = null;
        }

        /// <summary>
        /// The key is reopened on every change because the monitor only signals that something
        /// changed. A missing key is ignored, and an isBusy value that is not an int makes the cast
        /// throw, which is logged. Posting WM_EXIT instead of calling ExitApplication directly runs
        /// the exit through the window's own message loop.
        /// </summary>
        void regMon_RegChanged(object sender, EventArgs e)
        {
            try
            {
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(PDAUninstallKey);

                if (regKey == null)
                    return;

                if ((int)regKey.GetValue("isBusy", 0) == 1)
                {
                    qualeliaLogger.Log(Level.Info,
                        "Uninstall isBusy is set to 1 -> closing cytaRio-S7-Xplorer Proxy");

                    IntPtr hwnd = User32.FindWindow(null, WindowName);
                    if (hwnd.ToInt32() != 0)
                    {
                        User32.PostMessage(hwnd, WM_EXIT, 0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.LogFormat(Level.Exception,
                    "Error trying to close cytaRio-S7-Xplorer Proxy: {0}", ex);
            }
        }

        /// <summary>
        /// Monitor errors are only logged here; nothing restarts the monitor.
        /// </summary>
        void regMon_Error(object sender, ErrorEventArgs e)
        {
            qualeliaLogger.LogFormat(Level.Exception,
                    "Received error from uninstall registry monitor: {0}",
                    e.GetException().Message);
        }

        static string PDAUninstallKey = "SOFTWARE\\qualelia\\cytaRio\\Uninstall";
    }
}
