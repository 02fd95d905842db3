/*
 * Hosts an iomth panel, filling the control, as the content of the only page of a tab control.
 * iomay and iomax pass straight through to that panel. iomax first also sets the tab's image from
 * the iock value when the item is an iocbgp.
 */
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace cytaRio.Client.iomt
{
	public partial class iomti : UserControl,
		iomid
	{
        private readonly iomth ioPanel;
		public iomti()
		{
            // The panel must exist before InitializeTabs runs, because the tab page takes it as
            // its content.
            this.ioPanel = new iomth { Dock = DockStyle.Fill };

			InitializeTabs();
		}

		public void iomay()
		{
			this.ioPanel.iomay();
		}

		public void iomax(object item, object context)
		{
			iocbgp node = item as iocbgp;
			if (node != null)
			{
				this.tabPage.ImageIndex = node.iock;
			}
			this.ioPanel.iomax(item, context);
		}

		#region Private members

		private void InitializeTabs()
		{
			InitializeComponent();

            this.tabPage = new Crownwood.DotNetMagic.Controls.TabPage(qualelia.Client.IOManagerResources.iomuv)
                {
                    ImageIndex = 0,
                    Control = this.ioPanel
                };

			tabControl.TabPages.Add(this.tabPage);

            Controls.Add(this.tabControl);
		}

		#endregion
	}
}
