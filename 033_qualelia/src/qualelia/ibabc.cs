/*
 * Main window that hosts a ClientInstanceControl filling its client area and filters window
 * messages on its behalf. While the client reports it is not movable, moving by caption drag or by
 * keyboard is blocked; while closing is disabled and the client is not closed, maximize, minimize,
 * size and restore from maximized are refused, and WM_WINDOWPOSCHANGING is made to keep position
 * and size. A click that activates the window is remembered so OnActivated can pass it on to the
 * tool strip item under the cursor. A hidden FormClosingListener window closes the form when it
 * receives its own message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Utility;
using qualelia.Utility.Win32;
using qualelia.Logging;
using qualelia.Client.View;

namespace qualelia
{
	/// <summary>
    /// The main window of the application
	/// </summary>
	public class ClientForm : System.Windows.Forms.Form
    {
        #region const

        /// <summary>
        /// Win32 message and command values; WM_NCLBUTTONDOWN (0xA1) and WM_SYSCOMMAND (0x112) are
        /// written in decimal.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 161;
        private const int WM_SYSCOMMAND = 274;
        private const int WM_WINDOWPOSCHANGING = 0x46;
        private const int WM_ACTIVATE = 0x6;
        private const int HTCAPTION = 2;
        private const int WA_CLICKACTIVE = 2;
        private const int SC_SIZE = 0xF000;
        private const int SC_MOVE = 0xF010;
        private const int SC_MINIMIZE = 0xF020;
        private const int SC_MAXIMIZE = 0xF030;
        private const int SC_RESTORE = 0xF120;
        private const int SWP_NOSIZE = 1;
        private const int SWP_NOMOVE = 2;
        #endregion

        private ClientHost clientHost;
        private FormClosingListener closingListener;
        private qualelia.Client.ClientInstanceControl cytaRioClient;
        /// <summary>
        /// Set when WM_ACTIVATE reports WA_CLICKACTIVE and cleared by OnActivated.
        /// </summary>
        private bool minimizedWithMouse;

        /// <summary>
        /// Attaches the host to this form and hands it to the client control; the constructor runs
        /// before this setter, so the client receives its host here.
        /// </summary>
        internal ClientHost Host
        {
            set
            {
                clientHost = value;
                clientHost.Attach(this);
                cytaRioClient.Host = clientHost;
            }
        }

        public qualelia.Client.ClientInstanceControl ClientInstance
        {
            get { return cytaRioClient; }
        }

		public ClientForm()
        {
            closingListener = new FormClosingListener(this);
            closingListener.CreateHandle(new CreateParams());

            InitializeComponent();
            LanguageSupport.Initialize();
            Icon = StringManager.LoadIcon("pda.ico"); //icon in taskbar
            //create client control
            var cfg = ClientConfiguration.ReadCfg();

            // The configuration from ClientConfiguration.ReadCfg goes to the client control, which
            // is docked to fill the form.
            cytaRioClient = new ClientInstanceControl(this, cfg, false, null);
            cytaRioClient.Host = clientHost;
            cytaRioClient.Dock = DockStyle.Fill;
            this.Controls.Add(cytaRioClient);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(886, 522);
            this.Name = "Mainfrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "cytaRio";
            this.ResumeLayout(false);

        }
        #endregion
        // hooking into wndproc to restrict moving and resizing of the form
        protected override void WndProc(ref Message m)
        {
            // WmWindowPosChanging gets this copy, but LParam is a pointer, so the WINDOWPOS it
            // edits is the one the system reads.
            System.Windows.Forms.Message newMsg = m; //copy of message so we can quit if it was handeled!
            if (this.cytaRioClient != null)
            {
                if (!this.cytaRioClient.IsMovable)
                {
                    if (newMsg.Msg == WM_SYSCOMMAND)
                    {
                        if (newMsg.WParam.ToInt32() == SC_MOVE)
                            return; //to prevent moving form by keyboard 
                    }

                    if (newMsg.Msg == WM_NCLBUTTONDOWN)
                    {
                        if (newMsg.WParam.ToInt32() == HTCAPTION) //prevent dragging the caption
                            return;
                    }
                }

                // Returning before base.WndProc drops the message.
                if (cytaRioClient.ClosingDisabled && !cytaRioClient.IsClosed)
                {
                    if (newMsg.Msg == WM_SYSCOMMAND)
                    {
                        int param = newMsg.WParam.ToInt32();
                        // && binds tighter than ||, so SC_RESTORE is blocked only while maximized
                        // and SC_SIZE is always blocked here.
                        if (param == SC_MAXIMIZE || param == SC_MINIMIZE || (WindowState == FormWindowState.Maximized && param == SC_RESTORE || param == SC_SIZE))
                            return; //prevent changing the window state
                    }

                    if (newMsg.Msg == WM_WINDOWPOSCHANGING)
                    {
                        WmWindowPosChanging(ref newMsg);
                        return; //keep position and size
                    }
                }
            }

            if (m.Msg == WM_ACTIVATE)
            {
                // The low word of wParam holds the activation state.
                if ((m.WParam.ToInt32() & 0xFFFF) == WA_CLICKACTIVE) //activated by a mouse click
                    minimizedWithMouse = true;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Walks down the nested controls under the cursor until it finds a ToolStrip, then,
        /// through BeginInvoke once activation is done, opens the dropdown of the menu item under
        /// the cursor or clicks a plain item. The flag is cleared on every path, so only the
        /// activating click is replayed.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            if (!minimizedWithMouse)
                return;

            Point p = Cursor.Position;
            Point pClient = this.PointToClient(p);
            Point point = pClient;
            Control c = this.GetChildAtPoint(point, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
            while (minimizedWithMouse && c != null)
            {
                ToolStrip strip = c as ToolStrip;
                if (strip != null)
                {
                    minimizedWithMouse = false;
                    var localP = strip.PointToClient(p);
                    BeginInvoke(new MethodInvoker(delegate() {
                            foreach (var item in strip.Items)
                            {
                                ToolStripItem toolItem = item as ToolStripItem;
                                if (toolItem != null)
                                {
                                    if (toolItem.Bounds.Contains(localP))
                                    {
                                        ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                                        if (menuItem != null)
                                        {
                                            menuItem.ShowDropDown();
                                        }
                                        else
                                        {
                                            toolItem.PerformClick();
                                        }
                                        break;
                                    }
                                }
                            }
                        }));
                    break;
                }
                point = c.PointToClient(p);
                c = c.GetChildAtPoint(point, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
            }
            minimizedWithMouse = false;
        }

        private unsafe void WmWindowPosChanging(ref Message m)
        {
            // LParam points to the WINDOWPOS the system will apply; setting both flags makes it
            // ignore the new position and size.
            WINDOWPOS* pos = (WINDOWPOS*)m.LParam.ToPointer();

            pos->flags |= SWP_NOSIZE | SWP_NOMOVE; //keep the current position and size
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            qualeliaLogger.Log(Level.Debug, "Closing client");

            // Client_Closing receives the same CancelEventArgs after the base handlers have run.
            if (cytaRioClient != null)
                cytaRioClient.Client_Closing(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        // Struct needed for WM_WINDOWPOSCHANGING
        public struct WINDOWPOS
        {
            /// <summary>
            /// Field order follows the Win32 WINDOWPOS layout so the pointer cast reads it
            /// correctly.
            /// </summary>
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public int x;
            public int y;
            public int cx;
            public int cy;
            public int flags;
        }

        /// <summary>
        /// A minimized window is restored with SC_RESTORE before Activate; this method hides
        /// Control.BringToFront for callers that use ClientForm.
        /// </summary>
        internal void BringToFront()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowsAPI.SendMessage(Handle, WM_SYSCOMMAND, SC_RESTORE, 0);
            }
            Activate();
        }
    }

    /// <summary>
    /// A hidden native window with a fixed caption and no style; WM_FORMCLOSING, a value in the
    /// application message range starting at 0x8000, makes it close the form, and the message still
    /// reaches base.WndProc.
    /// </summary>
    class FormClosingListener : System.Windows.Forms.NativeWindow
    {
        private const int WM_FORMCLOSING = 0x8140; 
        ClientForm clientForm;

        public FormClosingListener(ClientForm clientForm)
        {
            this.clientForm = clientForm;
        }

        public override void CreateHandle(CreateParams cp)
        {
            cp.Caption = "cytaRioClientCloseForm";
            cp.Style = 0;
            base.CreateHandle(cp);
        }
         
        protected override void WndProc(ref Message m)
        {            
            if (m.Msg == WM_FORMCLOSING && clientForm != null)
            {
                clientForm.Close();                
            }

            base.WndProc(ref m);
        }       
    }
}
