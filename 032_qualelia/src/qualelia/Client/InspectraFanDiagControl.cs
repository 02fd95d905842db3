/*
 * Provides a minimal property-grid panel for fan diagnosis profiles on top of QuantisLogControl.
 * The constructor sets the base flag iomjf and hides the splitter iomja. The iouc link handler
 * passes the profile's ioca to ioma with the iomd selector.
 */
using qualeliaShared;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using CollapsibleSplitter = Crownwood.DotNetMagic.Controls.CollapsibleSplitter;
using GroupBox = System.Windows.Forms.GroupBox;
using PropertyGrid = System.Windows.Forms.PropertyGrid;
using Splitter = System.Windows.Forms.Splitter;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client
{
	internal class InspectraFanDiagControl : QuantisLogControl
	{
		public InspectraFanDiagControl()
		{
			this.InitializeComponent();
			// Set after InitializeComponent so the base controls already exist when iomja is
			// hidden.
			base.iomjf = true;
			this.iomja.Visible = false;
		}

		private void InitializeComponent()
		{
			this.iomcv.SuspendLayout();
			SuspendLayout();
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.iomcv.ResumeLayout(false);
			ResumeLayout(false);
		}


		protected override void iouc(object sender, LinkLabelLinkClickedEventArgs e)
		{
			base.iouc(sender, e);
			Inspectra.InspectraFanDiagProfile profile = this.iomcz as Inspectra.InspectraFanDiagProfile;
			this.ioma(iomaqh.iomd, profile.ioca);
			
		}

		protected override void iomae(object sender, PropertyValueChangedEventArgs e)
		{
			base.iomae(sender, e);
		}

		protected override void ioud(object sender, InspectraProfileBase oldProfile, InspectraProfileBase newProfile, int index)
		{
			base.ioud(sender, oldProfile, newProfile, index);
		}

		
	}
}
