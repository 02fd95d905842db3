/*
 * Draws a horizontal bar of equal blocks separated by gaps, with blocks lit up to a fraction of
 * the width and the rest darkened. Setting Block, Space, Margin or Value rebuilds two regions in
 * Calc: every block goes into regFore, and only unlit blocks go into regDim. Resizing and printing
 * rebuild the regions and rescale the gradient brushes to the current size. Painting then fills
 * the regions with those brushes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.View.Standard.DigiMeter
{
	internal class DigiMeterProgress : Utility.CustomPrintControl, Client.View.IPrintable
	{
		public DigiMeterProgress()
		{
			this.SetStyle(
				ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer
			, true);
			this.SetStyle(
				ControlStyles.ContainerControl |
				ControlStyles.Opaque |
				ControlStyles.Selectable |
				ControlStyles.CacheText
			, false);

			block = 2;
			space = 1;
			regDim = new Region();
			regFore = new Region();
			// NegativeInfinity marks that no value is set; Calc then leaves every block dim.
			value = float.NegativeInfinity;

			bDim = new SolidBrush(Color.FromArgb(100, Color.Black));
			bFore = new LinearGradientBrush(new Rectangle(0, 0, 1, 1), Color.DodgerBlue, Color.DeepSkyBlue, 0.0f);
			bOverlay = new LinearGradientBrush(new Rectangle(0, 0, 1, 1), Color.Transparent, Color.FromArgb(165, Color.White), 0.0f);
			bOverlay.WrapMode = WrapMode.TileFlipX;
		}

		public int Block
		{
			set { block = value; Calc(true); }
		}
		public int Space
		{
			set { space = value; Calc(true); }
		}
		public Padding Margin
		{
			set { margin = value; Calc(true); }
		}
		public float Value
		{
			set
			{
				float valOld = this.value;
				// NaN or infinite input becomes the NegativeInfinity marker, and other input is
				// clamped to 0..1; the regions are rebuilt only if the stored value actually
				// changed.
				if (Utility.SingleEx.IsNaNOrInfinity(value)) this.value = float.NegativeInfinity;
				else if (value < 0.0f) this.value = 0.0f;
				else if (value > 1.0f) this.value = 1.0f;
				else this.value = value;

				if (this.value != valOld) Calc(true);
			}
		}
		public void SetForeground(Color cStart, Color cStop)
		{
			bFore.LinearColors = new Color[] { cStart, cStop };
			this.Invalidate();
		}

		void Calc(bool invalidate)
		{
			regFore.MakeEmpty();
			regDim.MakeEmpty();
			int x = this.ClientRectangle.Left;
			int y = this.ClientRectangle.Top;
			int pr = this.ClientRectangle.Right;
			int h = this.ClientRectangle.Height;
			float blockHalf = (float)block / 2;
			float drawPos = value * this.Width;
			Rectangle rect = new Rectangle(x + margin.Left, y + margin.Top, block, h - margin.Vertical);
			// A block is lit when its centre lies at or left of value * Width. Example: block 2,
			// space 1, no margin and width 30 give blocks at 0, 3, ..., 27. Value 0.5 puts drawPos
			// at 15, so blocks 0 to 12 (centres up to 13) are lit and block 15 onward (centre 16)
			// is dim.
			for (int i = x + margin.Left, e = pr - margin.Right - space; i < e; i += block + space)
			{
				rect.X = i;
				regFore.Union(rect);
				if ((float)i + blockHalf > (float)x + drawPos) regDim.Union(rect);
			}
			const float nan = float.NegativeInfinity;
			// With a valid value the first block is taken out of the dim region, so even a value
			// of 0 shows one lit block.
			if (value != nan)
				regDim.Exclude(new Rectangle(x + margin.Left, y + margin.Top, block, h - margin.Vertical));
			if (invalidate) this.Invalidate();
		}
		void DoResize()
		{
			// No invalidate here, because ResizeRedraw already repaints after a resize.
			Calc(false);
			bFore.ResetTransform();
			bFore.TranslateTransform((float)this.ClientRectangle.X, (float)this.ClientRectangle.Y);
			bFore.ScaleTransform((float)this.Width, (float)this.Height);
			bOverlay.ResetTransform();
			// Because of the rotation, the unit gradient runs vertically over three fifths of the
			// height, and TileFlipX mirrors it beyond that.
			bOverlay.ScaleTransform((float)this.Width, (float)(this.Height * 3 / 5));
			bOverlay.RotateTransform(90.0f);
		}

		protected override void OnResize(EventArgs e)
		{
			DoResize();
			base.OnResize(e);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.FillRegion(bFore, regFore);
			e.Graphics.FillRegion(bOverlay, regFore);
			// The dim brush is translucent black, so filling it last darkens the unlit blocks that
			// were already drawn.
			e.Graphics.FillRegion(bDim, regDim);
			base.OnPaint(e);
		}
		protected override void PrintTo(Graphics printGfx, Rectangle printRect)
		{
			base.PrintTo(printGfx, printRect);
			using (Brush b = new SolidBrush(this.BackColor))
				printGfx.FillRectangle(b, printRect);
			DoResize();
			printGfx.FillRegion(bFore, regFore);
			printGfx.FillRegion(bDim, regDim);
		}
		protected override void PostPrint()
		{
			// Rebuilds the regions and brush transforms from the control's current size once
			// printing ends.
			DoResize();
		}

		private SolidBrush bDim;
		private Region regFore;
		private Region regDim;
		private LinearGradientBrush bOverlay;
		private int block;
		private int space;
		private Padding margin;
		private float value;
		private LinearGradientBrush bFore;

		public new Size PixelSize { get { return base.Size; } }
		void Client.View.IPrintable.Print(Graphics printGfx, Rectangle printRect)
		{
			base.Print(printGfx, printRect);
		}
	}
}
