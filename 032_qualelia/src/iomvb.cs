/*
 * Editor for one link's settings (active flag, address and network adapter) inside a tab page.
 * ioma loads them from the configuration by link index and iomb writes them back; the active box
 * swaps the tab image.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;


public class iomvb : UserControl
{
	private System.Windows.Forms.CheckBox ckActive;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.TextBox tbAddress;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.ComboBox cbItf;
	private System.ComponentModel.Container components;
	private Crownwood.DotNetMagic.Controls.TabPage tabPage;

	public iomvb(Crownwood.DotNetMagic.Controls.TabPage page)
	{
		InitializeComponent();
		tabPage = page;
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomvb));
		this.ckActive = new System.Windows.Forms.CheckBox();
		this.label1 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.tbAddress = new System.Windows.Forms.TextBox();
		this.label3 = new System.Windows.Forms.Label();
		this.cbItf = new System.Windows.Forms.ComboBox();
		this.SuspendLayout();
		// 
		// ckActive
		// 
		resources.ApplyResources(this.ckActive, "ckActive");
		this.ckActive.Name = "ckActive";
		this.ckActive.CheckedChanged += new System.EventHandler(this.ckActive_CheckedChanged);
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// tbAddress
		// 
		resources.ApplyResources(this.tbAddress, "tbAddress");
		this.tbAddress.Name = "tbAddress";
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		// 
		// cbItf
		// 
		this.cbItf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		resources.ApplyResources(this.cbItf, "cbItf");
		this.cbItf.Name = "cbItf";
		// 
		// $this
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.cbItf);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.tbAddress);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.ckActive);
		this.Name = "RELinkTab";
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	public void ioma(int index, iocaxq config, qualelia.IoConfiguration.NdisAdaptersList adapters)
	{
		ckActive.Checked = config.ioca(index);
		tbAddress.Text = config.ioca(index);
		string ndisName = config.iocb(index);

		cbItf.Items.Clear();
		if (adapters == null)
			return;

		// Names and NdisNames are used as parallel arrays. If the stored NDIS name is not found,
		// index 0 stays selected: with NDIS names A and B and stored C, the first adapter is
		// shown.
		int selected = 0;
		for (int i = 0; i < adapters.NdisNames.Length; i++)
		{
			if (adapters.NdisNames[i] == ndisName)
			{
				selected = i;
				break;
			}
		}
		cbItf.Items.AddRange(adapters.Names);
		if (selected < adapters.Names.Length)
		{
			cbItf.SelectedIndex = selected;
			cbItf.Text = adapters.Names[selected];
		}
	}


	public void iomb(int index, iocaxq config, qualelia.IoConfiguration.NdisAdaptersList adapters)
	{
		config.ioca(index, ckActive.Checked);
		config.ioca(index, tbAddress.Text);

		if (adapters == null)
			return;

		// No selection, or an index past NdisNames, stores an empty NDIS name; with no adapter
		// list the stored name is left as it was.
		if (cbItf.SelectedIndex < 0 || cbItf.SelectedIndex >= adapters.NdisNames.Length)
			config.iocb(index, "");
		else
			config.iocb(index, adapters.NdisNames[cbItf.SelectedIndex]);
	}

	private void ckActive_CheckedChanged(object sender, EventArgs e)
	{
		tabPage.ImageIndex = ckActive.Checked ? 0 : 1;
	}
}
