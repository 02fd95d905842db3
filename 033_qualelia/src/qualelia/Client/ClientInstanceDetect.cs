/*
 * Keeps the client to one running instance per session by trying to take a named mutex without
 * waiting. The instance that gets it creates a hidden, captioned native window and frees both the
 * mutex and the window when the application exits. A later instance cannot take the mutex, so it
 * finds that window by caption and sends it a restore message, which makes the first instance call
 * RestoreMainForm.
 */
namespace qualelia.Client
{
    using System;
    using System.Windows.Forms;
    using System.Threading;
    using System.Runtime.InteropServices;

    class ClientInstanceDetect
    {
        private static Mutex cytaRioClientMutex;
        private static MessageReveicer m_reuseFormMsgRcv;

        [DllImport("user32")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// Returns false when this process now owns the mutex and should keep running, and true
        /// when another instance already holds it and has been asked to show itself.
        /// </summary>
        public static bool CheckSingleInstance()
        {
            if (CheckMutex())
            {
                m_reuseFormMsgRcv = new MessageReveicer();
                m_reuseFormMsgRcv.CreateHandle(new CreateParams());
                Application.ApplicationExit += new EventHandler(OnApplicationExit);
                return false;
            }
            else
            {
                // The caption must match the one MessageReveicer.CreateHandle sets, or the running
                // instance is not found.
                IntPtr window = FindWindow(null, "cytaRioClientReuseForm");
                if (window.ToInt32() != 0)
                {
                    // SendMessage is synchronous, so this returns only after the other instance's
                    // WndProc has handled the restore.
                    qualelia.Utility.Win32.WindowsAPI.SendMessage(window, MessageReveicer.WM_RESTORE_CLIENT, 0, 0);
                }
                return true;
            }
        }

        private static bool CheckMutex()
        {
            // The name has no Global prefix, so it lives in the session namespace. The object
            // stays in a static field so that it can be released on exit.
            cytaRioClientMutex = new Mutex(false, "cytaRioClient Mutex");
            bool bCreate = false;
            bCreate = cytaRioClientMutex.WaitOne(TimeSpan.Zero, false);
            return bCreate;
        }

        private static void OnApplicationExit(object sender, EventArgs e)
        {
            try
            {
                // ReleaseMutex throws if the calling thread does not own the mutex. If any of the
                // three calls throws, the remaining ones are skipped and only the message is
                // written to debug output.
                cytaRioClientMutex.ReleaseMutex();
                cytaRioClientMutex.Close();
                m_reuseFormMsgRcv.DestroyHandle();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }
    }

    class MessageReveicer : NativeWindow
    {
        internal const int WM_RESTORE_CLIENT = 0x8141;

        public MessageReveicer()
        {
        }

        public override void CreateHandle(CreateParams cp)
        {
            cp.Caption = "cytaRioClientReuseForm";
            cp.Style = 0;
            base.CreateHandle(cp);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_RESTORE_CLIENT)
            {
                ClientProgram.Instance.RestoreMainForm();
            }
            base.WndProc(ref m);
        }
    }
}
