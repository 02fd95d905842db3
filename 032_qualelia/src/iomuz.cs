/*
 * Hosts one iomvb tab per link, four in all, over a shared iocaxq configuration and adapter list.
 * iomax stores the configuration, fetches the adapter list on its first call and has each tab load
 * its fields. iomay has each tab write its fields back into that same configuration.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;

public class iomuz : UserControl, iomid
{
	private const int N_REI_LINKS = 4;

	private Crownwood.DotNetMagic.Controls.TabControl tc;
	private System.ComponentModel.Container components;
	private iomvb[] linkTabs;
	private iocaxq configuration;
	private qualelia.IoConfiguration.NdisAdaptersList adapters;

	public iomuz()
	{
		InitializeComponent();
		// AddStrip cuts the bitmap into 17-pixel-wide images; iomvb switches a tab between index 0
		// and 1 as its active box changes.
		Image images = iomf.dye("oknok.bmp");
		ImageList il = new ImageList();
		il.ColorDepth = ColorDepth.Depth8Bit;
		il.TransparentColor = Color.Magenta;
		il.ImageSize = new Size(17, 17);
		il.Images.AddStrip(images);

		cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tc);

		tc.ImageList = il;

		tc.SuspendLayout();

		// create one tab page for each link
		linkTabs = new iomvb[N_REI_LINKS];
		for (int i = 0; i < N_REI_LINKS; i++)
		{
			Crownwood.DotNetMagic.Controls.TabPage tp = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Link") + " " + (i + 1).ToString());
			linkTabs[i] = new iomvb(tp);
			tp.Control = linkTabs[i];
			// Index 1 is the image iomvb uses for an unchecked box, which matches a fresh tab.
			tp.ImageIndex = 1;
			tc.TabPages.Add(tp);


		}

		tc.ResumeLayout();
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.tc = new Crownwood.DotNetMagic.Controls.TabControl();
		this.SuspendLayout();
		// 
		// tc
		// 
		this.tc.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
		this.tc.Dock = System.Windows.Forms.DockStyle.Fill;
		this.tc.Location = new System.Drawing.Point(0, 0);
		this.tc.MediaPlayerDockSides = false;
		this.tc.Name = "tc";
		this.tc.OfficeDockSides = false;
		this.tc.ShowArrows = false;
		this.tc.ShowClose = false;
		this.tc.ShowDropSelect = false;
		this.tc.Size = new System.Drawing.Size(706, 540);
		this.tc.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
		this.tc.TabIndex = 0;
		this.tc.TextInactiveColor = System.Drawing.SystemColors.ControlText;
		this.tc.TextTips = true;
		// 
		// REInterfaceControl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.tc);
		this.Name = "REInterfaceControl";
		this.Size = new System.Drawing.Size(706, 540);
		this.ResumeLayout(false);

	}

	#region iomid Members

	public void iomay()
	{
		for (int i = 0; i < linkTabs.Length; i++)
		{
			linkTabs[i].iomb(i, configuration, adapters);
		}
	}

	public void iomax(object data, object context)
	{
		configuration = data as iocaxq;

		if (adapters == null) // get adapters only once because driver might only respond once to this
			LoadAdapters();

		// The tab index is also the link index passed to the configuration.
		for (int i = 0; i < linkTabs.Length; i++)
		{
			linkTabs[i].ioma(i, configuration, adapters);
		}
	}

	/// <summary>
	/// A missing provider, or a result that is not an adapter list, leaves an empty list; that list
	/// is non-null, so it is not fetched again.
	/// </summary>
	private void LoadAdapters()
	{
		qualelia.IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
		if (provider == null)
		{
			adapters = new qualelia.IoConfiguration.NdisAdaptersList();
			return;
		}
		adapters = provider.DoCommandEx(qualelia.DiagCommandType.GetNdisInfo, null) as qualelia.IoConfiguration.NdisAdaptersList;
		if (adapters == null)
			adapters = new qualelia.IoConfiguration.NdisAdaptersList();
	}
	#endregion
}
