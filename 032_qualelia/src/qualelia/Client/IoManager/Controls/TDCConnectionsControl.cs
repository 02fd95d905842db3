/*
 * Connections grid for TDC links, built on BasicConnectionsControl. It hides the request button,
 * moves the log button into its place and lets the grid take the freed height. FillGrid wraps
 * links 0 to 7 of linkConfig in SDLinkVM rows, skipping empty slots, and expands every row.
 * MergeLinks hands the edited config to SDLinkManager, marks the TDC module state modified,
 * refreshes the TDC request control if one is registered, and repaints the grid.
 */
using System;
using System.Collections.Generic;
using qualelia.Client.IoManager.Simadyn;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Controls
{
    internal class TDCConnectionsControl : BasicConnectionsControl
    {
        private System.ComponentModel.IContainer components = null;

        public TDCConnectionsControl() : base(true)
        {
            InitializeComponent();

            btRequest.Visible = false;
            btLogCommands.Location = btRequest.Location;
            gbCommands.Height -= btRequest.Height;
            // The grid moves up by the button height and grows by the same amount, so its bottom
            // edge stays where it was.
            gridLinks.Top -= btRequest.Height;
            gridLinks.Height += btRequest.Height;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }

        protected override void MergeLinks()
        {
            SDLinkManager.Instance.Merge(linkConfig);
            TDCModuleState.Modified = true;

            // The as-cast yields null when the entry is not a TDCRequestModuleControl, and then no
            // refresh happens.
            TDCRequestModuleControl requestControl = CSetupApp._Instance.ModuleControls["TDCRequestModuleControl"] as TDCRequestModuleControl;
            if (requestControl != null)
                requestControl.RefreshLinks();

            gridLinks.Invalidate();
        }

        protected override void FillGrid()
        {
            List<SDLinkVM> linkList = new List<SDLinkVM>();
            for (int k = 0; k < 8; k++)
            {
                CSDLink linktmp = linkConfig.GetLink(k);
                if (linktmp != null)
                    linkList.Add(new SDLinkVM(linktmp));
            }

            linkViewModels = linkList.ToArray();
            gridLinks.DataSource = linkViewModels;

            // Rows are expanded only after the data source is set, because expansion addresses
            // rows by their index in the bound array.
            for (int i = 0; i < linkViewModels.Length; i++)
                gridViewLinks.SetMasterRowExpanded(i, true);
        }

        protected override void btLogCommands_Click(object sender, EventArgs e)
        {
            CSetupApp._Instance.OpenServerLog("%serverpath%Log", "tdcLog.txt");
        }
    }
}
