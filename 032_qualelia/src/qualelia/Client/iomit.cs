/*
 * Reuses the iomjl layout but replaces its signal grid with a Dig512SignalGrid, placed in the same
 * container.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.Data;
using qualelia.Data.Dgm512;
using qualelia.Utility;
using qualelia.Driver;
using qualelia.Utility.Controls.Grid;

namespace qualelia.Client
{
    internal class iomit : iomjl
	{
		private System.ComponentModel.IContainer components = null;
		public iomit()
		{
			this.InitializeComponent();
			// The handler is detached before the old grid is disposed and attached to the new grid
			// after it is added, so iombh stays subscribed only to the live grid.
			base.iomde.iomf -= new EventHandler<iomcl>(this.iombh);
			this.iomdc.Controls.Remove(base.iomde);
			base.iomde.Dispose();
			base.iomde = new Dig512SignalGrid();
			base.iomde.Dock = DockStyle.Fill;
			this.iomdc.Controls.Add(base.iomde);
			base.iomde.iomf += new EventHandler<iomcl>(this.iombh);
		}

		// Overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        #region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
    }
}
