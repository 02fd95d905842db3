using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager.Simadyn;

namespace qualelia.Client.IoManager.Controls
{
    /// <summary>
    /// The Simadyn/TDC request interface page (iomut) under the readable names its TDC variant
    /// (TDCConnectionsControl) uses: the links grid and its view, the settings group with the command buttons
    /// (the request button is "Detect channels", which asks the connected system for its links and channels),
    /// the interface's links, the links' rows, and the hooks that hand the links on (MergeLinks: iopv), fill the
    /// grid (FillGrid: iopw) and open the server log (btLogCommands_Click: iops).
    /// </summary>
    internal class BasicConnectionsControl : iomut
    {
        public BasicConnectionsControl(bool useTdc) : base(useTdc)
        {
            // A page that shrinks the settings group (the TDC page, which has no request button) lets the
            // bottom panel (timeout, options, commands) move up over the address book panel: it stays in
            // front, as the TDC variant uses no address book path, user or password (iomut reads them for
            // Simadyn only).
            pnlBottom.BringToFront();
        }

        protected GridControl gridLinks => grid;
        protected GridView gridViewLinks => mainView;
        protected GroupBox gbCommands => groupProp;
        protected Button btRequest => btAutoDetect;
        protected Button btLogCommands => btLog;

        /// <summary>The interface shown: its settings and its links.</summary>
        protected iocbcj linkConfig => currentConfig;

        /// <summary>The rows of the links grid, one per filled link slot.</summary>
        protected SDLinkVM[] linkViewModels
        {
            get { return linkVMs; }
            set { linkVMs = value; }
        }

        protected sealed override void iopv() => MergeLinks();

        protected sealed override void iopw() => FillGrid();

        protected sealed override void iops(object sender, EventArgs e) => btLogCommands_Click(sender, e);

        /// <summary>Hands the edited links on and refreshes the request module page.</summary>
        protected virtual void MergeLinks() => base.iopv();

        /// <summary>Fills the links grid from the interface's links.</summary>
        protected virtual void FillGrid() => base.iopw();

        /// <summary>Opens the server's log file.</summary>
        protected virtual void btLogCommands_Click(object sender, EventArgs e) => base.iops(sender, e);
    }
}
