/*
 * Lets code outside this class drive the status form through three custom window messages, and
 * closes the form when an uninstall registry flag turns busy. The constructor starts a registry
 * monitor on a machine-wide uninstall key before any handle exists. CreateHandle then builds a
 * hidden window and relaxes its message filter, and WndProc maps each message id to Quit, Status
 * or StartStop on the shared form. DestroyHandle stops the monitor. The message path and the
 * registry path both end in the same form's Quit.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using qualelia.Logging;
using qualelia.Utility;
using Microsoft.Win32;

namespace qualelia.Client
{
    class StatusCloseWindow : NativeWindow
    {
        /// <summary>
        /// Called only for the WmStatusCommand id, to add it to the window's message filter so it
        /// passes User Interface Privilege Isolation even from a sender at a lower integrity level.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, uint message, MessageFilterAction action, IntPtr changeFilterStruct);

        private enum MessageFilterAction : uint
        {
            Reset = 0,
            Allow = 1,
            Disallow = 2
        }

        /// <summary>
        /// WndProc matches these three ids; any other message reaches only the base handler.
        /// </summary>
        private const int WmStatusClose = 0x8140;
        private const int WmStatusCommand = 0x8141;
        private const int WmStatusCommand2 = 0x8142;

        private staat statusForm;
        private RegistryMonitor uninstallMonitor;

        private string uninstallKeyPath;

        public StatusCloseWindow(staat statusForm)
        {
            this.statusForm = statusForm;
            StartUninstallMonitor();
        }

        public override void CreateHandle(CreateParams cp)
        {
            cp.Caption = "renleNixCloseForm";
            // Without WS_VISIBLE the window stays hidden; it exists only to own a handle that
            // receives messages.
            cp.Style = 0;
            base.CreateHandle(cp);
            try
            {
                // Only WmStatusCommand is added to the allow list; the close and StartStop ids
                // keep the default filter. The return value is ignored, so a failed call leaves
                // the filter unchanged without notice.
                ChangeWindowMessageFilterEx(Handle, WmStatusCommand, MessageFilterAction.Allow, IntPtr.Zero);
            }
            catch (EntryPointNotFoundException)
            {
                // no user32 UIPI filter here (Mono): every message already gets through
            }
            catch (DllNotFoundException)
            {
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WmStatusClose)
            {
                statusForm.Quit();
            }
            else if (m.Msg == WmStatusCommand)
            {
                statusForm.Status();
            }
            else if (m.Msg == WmStatusCommand2)
            {
                statusForm.StartStop();
            }

            // Every message, including the three handled ones, is still passed on to the base
            // handler.
            base.WndProc(ref m);
        }

        public override void DestroyHandle()
        {
            // The monitor is stopped first, so registry callbacks end whether or not
            // base.DestroyHandle below throws.
            StopUninstallMonitor();

            try
            {
                base.DestroyHandle();
            }
            catch (InvalidCastException)
            {
                // Mono looks the handle up as a control's window, which this window is not; the window goes with the process
            }
        }

        /// <summary>
        ///     starts the registry monitor to observe if uninstalling a component
        /// </summary>
        private void StartUninstallMonitor()
        {
            try
            {
                // Kept in a field because OnUninstallKeyChanged reopens the same key on every
                // change.
                uninstallKeyPath = @"SOFTWARE\qualelia\cytaRio\Uninstall";

                uninstallMonitor = new RegistryMonitor(RegistryHive.LocalMachine, uninstallKeyPath);
                uninstallMonitor.Error += OnUninstallMonitorError;
                uninstallMonitor.RegChanged += OnUninstallKeyChanged;
                // With the Value filter, only writes to values under the key raise RegChanged, for
                // example isBusy being set.
                uninstallMonitor.RegChangeNotifyFilter = RegChangeNotifyFilter.Value;

                uninstallMonitor.Start();
            }
            catch (Exception e)
            {
                // After a failed start the partly built monitor is disposed and nulled. The window
                // still handles messages, only without uninstall detection.
                qualeliaLogger.LogFormat(Level.Exception, @"Error starting uninstall registry monitor: {0}", e);
                // try to close in sub method
                StopUninstallMonitor();
            }
        }


        /// <summary>
        ///     stops the registry monitor for uninstall
        /// </summary>
        private void StopUninstallMonitor()
        {
            try
            {
                // Null when starting failed or the monitor was already stopped, so repeated calls
                // do nothing.
                if (uninstallMonitor == null)
                {
                    return;
                }

                if (uninstallMonitor.IsMonitoring)
                {
                    uninstallMonitor.Stop();
                }

                uninstallMonitor.Dispose();
            }
            catch (Exception)
            {
            }

            // Cleared even when Stop or Dispose threw, so the next call returns at once.
            uninstallMonitor = null;
        }

        /// <summary>
        ///     evaluates the uninstall key and sets closing conditions for the status form
        /// </summary>
        private void OnUninstallKeyChanged(object sender, EventArgs e)
        {
            try
            {
                // The key is read fresh on each change event; if the key no longer exists the
                // event is ignored.
                var key = Registry.LocalMachine.OpenSubKey(uninstallKeyPath);
                if (key == null)
                {
                    return;
                }

                // A missing isBusy reads as 0. For example, isBusy = 1 quits, while 0 or 2 do
                // nothing. A non-integer value makes the cast throw, and the catch below ignores
                // it.
                if ((int)key.GetValue(@"isBusy", 0) == 1)
                {
                    qualeliaLogger.Log(Level.Info, @"Uninstall isBusy is set to 1 -> closing server status program");
                    statusForm.Quit();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     handles error from inspecting the uninstall key for busy state
        /// </summary>
        private void OnUninstallMonitorError(object sender, System.IO.ErrorEventArgs e)
        {
            // Monitor errors are only logged; nothing here restarts monitoring.
            qualeliaLogger.LogFormat(Level.Exception, @"Received error from uninstall registry monitor: {0}", e.GetException());
        }
    }
}
