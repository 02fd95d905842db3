/*
 * Provides a property-grid panel for order transformation profiles on top of QuantisLogControl.
 * The constructor sets iomjf and hides the splitter iomja. iouc passes the profile's ioca to ioma
 * with the iomd selector. Grid edits to SpeedSignal, Name or EnableRescaledInputSignals rerun the
 * profile's iofp and then iome.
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
	internal class OrderTransformationControl : QuantisLogControl
	{
		public OrderTransformationControl()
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
			Inspectra.COrderTransformationProfile profile = this.iomcz as Inspectra.COrderTransformationProfile;
			this.ioma(iomaqh.iomd, profile.ioca);
		}

		protected override void iomae(object sender, PropertyValueChangedEventArgs e)
		{
			base.iomae(sender, e);
			Inspectra.COrderTransformationProfile profile = this.iomcx.SelectedObject as Inspectra.COrderTransformationProfile;
			string propertyName = e.ChangedItem.PropertyDescriptor.Name;
			// Both branches run iofp then iome only when the grid holds an order transformation
			// profile. Other property names get only the base handling.
			if (propertyName == "SpeedSignal" || propertyName == "Name")
			{
				if (profile != null)
				{
					((Inspectra.CInspectraBase)profile).iofp();
					this.iome();
				}
			}
			else if (propertyName == "EnableRescaledInputSignals")
			{
				if (profile != null)
				{
					((Inspectra.CInspectraBase)profile).iofp();
					this.iome();
					// Only the EnableRescaledInputSignals branch refreshes iomcx afterwards, so
					// the grid repaints its values after that flag changes.
					this.iomcx.Refresh();
				}
				
			}
		}

		protected override void ioud(object sender, InspectraProfileBase oldProfile, InspectraProfileBase newProfile, int index)
		{
			base.ioud(sender, oldProfile, newProfile, index);
		}

		
	}
}
