/*
 * Provides a property-grid panel for any licensed profile on top of QuantisLogControl. The
 * constructor sets iomjf and hides the splitter iomja. iouc passes the profile's iocb to ioma with
 * the iomd selector. iomax records the Shift key state on licensed profiles before the base
 * handles the call.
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
	internal class InspectraLicensedProfileControl : QuantisLogControl
	{
		public InspectraLicensedProfileControl()
		{
			this.InitializeComponent();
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
			// The profile is read through the licensed base type, and iocb is passed where the fan
			// and cycle controls pass ioca.
			Inspectra.InspectraProfileBaseLicensed profile = this.iomcz as Inspectra.InspectraProfileBaseLicensed;
			this.ioma(iomaqh.iomd, profile.iocb);
		}

		protected override void iomae(object sender, PropertyValueChangedEventArgs e)
		{
			base.iomae(sender, e);
		}
		

		protected override void ioud(object sender, InspectraProfileBase oldProfile, InspectraProfileBase newProfile, int index)
		{
			base.ioud(sender, oldProfile, newProfile, index);
		}

		public override void iomax(object sender, object e)
		{
			if (e is Inspectra.InspectraProfileBaseLicensed inspectraProfileBaseLicensed)
			{
				// Whether Shift is held is stored in iocdh before the base method runs. Any other
				// argument passes straight through.
				inspectraProfileBaseLicensed.iocdh = ModifierKeys.HasFlag(Keys.Shift);
			}
			base.iomax(sender, e);
		}
	}
}
