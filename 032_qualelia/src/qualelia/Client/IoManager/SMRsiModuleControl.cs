/*
 * Edits a TCP/IP module whose digital tab uses a Dig512SignalGrid in place of the base class's
 * digital grid.
 */
using System.ComponentModel;
using System.Windows.Forms;

using qualelia.Processing;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Data;
using qualelia.Plugins;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.Utility.Controls.Grid;
using qualelia.Utility.Controls;

namespace qualelia.Client.IoManager
{
	internal class SMRsiModuleControl : TcpIpModuleControl
	{
		private IContainer components;

		public SMRsiModuleControl() : base(false)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support
			//
			InitializeComponent();

            //replace digital grid control
            digitalTab.Controls.Remove(digitalGrid);
            // The handler is detached before the old grid is disposed. The same handler is then
            // attached to the new grid, so digital edits are still handled.
            digitalGrid.CellsValueChanged -= digitalGrid_CellValueChanged;
            digitalGrid.Dispose();
            digitalGrid = new Dig512SignalGrid();

            digitalGrid.Dock = DockStyle.Fill;
            digitalTab.Controls.Add(digitalGrid);
            digitalGrid.CellsValueChanged += digitalGrid_CellValueChanged;
    	}

		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the container that Dispose releases.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
