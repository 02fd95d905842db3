/*
 * Board-specific configurator form that supplies its LED layout, board picture and the subset of
 * interrupt modes it offers to the base form through overrides.
 */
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

	protected override Image GetBoardImage()
	{
		// Layout is one LED row and three columns 11 pixels apart, so three LEDs sit side by side.
		this.ledRows = new int[]{65};
		this.ledColumns = new int[]{1, 12, 23};
		this.segmentTop = 34;
		this.segmentLeft = 12;
		Image leds = global::iomf.dye("leds.bmp");
		this.ledImages = new ImageList();
		this.ledImages.ColorDepth = ColorDepth.Depth8Bit;
		this.ledImages.ImageSize = new Size(10, 10);
		// The strip is cut into consecutive 10x10 cells, one image per LED state.
		this.ledImages.Images.AddStrip(leds);
		return global::iomf.iomb("FOBSD-PCI.png");
	}

	protected override void InitInterruptModes()
	{
		string modes = global::iomf.ioma("InterruptModes");
		this.interruptModeNames = modes.Split(new char[]
		{
			'\\'
		});
		// Only entries 0 and 2 of the split resource are kept, so the resource must hold at least
		// three backslash-separated names.
		this.interruptModeNames = new string[]
		{
			this.interruptModeNames[0],
			this.interruptModeNames[2]
		};
		this.cbIntMode.Items.AddRange(this.interruptModeNames);
		// Parallel to the names above: the entry at position 0 maps to mode 1 and the entry at
		// position 1 maps to mode 3.
		this.interruptModes = new iocaha[]
		{
			(iocaha) 1,
			(iocaha) 3
		};
	}
}
