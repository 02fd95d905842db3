using System.Drawing;

using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using System.Drawing.Drawing2D;
using DevExpress.Utils;

namespace cytaRio.Client.ServerManager
{
    /// <summary>
    /// Hosts one BoundEventLog that fills the tab. Its Server is null whenever the log should show
    /// nothing.
    /// </summary>
    public partial class EventsTab : UserControl, IOnlineTab
    {
        private BoundEventLog evLog;
        private System.ComponentModel.Container components = null;

        public EventsTab()
        {
            InitializeComponent();

            evLog = new BoundEventLog();
            evLog.BackColor = SystemColors.Control;
            evLog.Dock = DockStyle.Fill;
            evLog.DockPadding.All = 0;
            evLog.Location = new Point(0, 0);
            evLog.Name = "evLog";
            // Starts detached. Only BoundTo or Selected(true) attach a server.
            evLog.Server = null;
            evLog.Size = new Size(770, 521);
            evLog.TabIndex = 0;
            Controls.Add(evLog);
        }

        protected override void Dispose(bool disposing)
        {
            // evLog sits in Controls, so base.Dispose disposes it. Only the designer container is
            // released here.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "EventsTab";
            this.Size = new System.Drawing.Size(800, 521);

            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// connect the online tab to a different server.
        /// </summary>
        public void BoundTo()
        {
            Server server = cytaRio.Client.ServerManager.Server.Instance;
            // A server that is not connected is never handed to the log. Null leaves it detached.
            if (server.Connected)
            {
                evLog.Server = server;
            }
            else
            {
                evLog.Server = null;
            }
        }

        public void ServerUnbound()
        {
        }

        //---------------------------------------------------------------------

        public void Selecting(bool pSelected)
        {
            // Clears the server no matter what pSelected is, so the log is detached before any tab
            // change. Selected(true) attaches it again afterwards.
            evLog.Server = null;
        }

        /// <summary>
        /// Event issued when the user has selected a new tab within the server
        /// manager window, or when has shown or hidden the server manager
        /// window, or when the has shown or hidden this panel within the server
        /// manager window.
        /// </summary>
        /// <param name="pSelected">true if the new situation is that this panel
        /// is now visible, false otherwise.</param>
        public void Selected(bool pSelected)
        {
            if (pSelected)
            {
                // Attaches without the Connected check that BoundTo makes, so a hidden-then-shown
                // panel can hold a server that is not connected.
                evLog.Server = Server.Instance;
            }
        }
    }
}
