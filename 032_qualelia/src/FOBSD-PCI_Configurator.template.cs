using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

public class iomjf : iomiy
{
	private System.ComponentModel.IContainer components;

	public iomjf()
	{
		this.InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
	}

	protected override Image ioot()
	{
		ams = new int[]{65};
		this.iomas = new int[]{1, 12, 23};
		this.iomat = 34;
		this.iomau = 12;
		Image leds = global::iomf.dye("leds.bmp");
		this.iomaq = new ImageList();
		this.iomaq.ColorDepth = ColorDepth.Depth8Bit;
		this.iomaq.ImageSize = new Size(10, 10);
		this.iomaq.Images.AddStrip(leds);
		return global::iomf.iomb("FOBSD-PCI.png");
	}

	protected override void ioos()
	{
		string modes = global::iomf.ioma("InterruptModes");
		// The resource holds backslash-separated mode names; only the first and third are offered.
		this.iomaj = modes.Split(new char[]
		{
			'\\'
		});
		this.iomaj = new string[]
		{
			this.iomaj[0],
			this.iomaj[2]
		};
		amo.Items.AddRange(this.iomaj);
		// Interrupt mode values line up by position with the names kept above, so both arrays must
		// stay the same length and order.
		this.iomak = new iocaha[]
		{
			(iocaha) 1,
			(iocaha) 3
		};
	}
}
