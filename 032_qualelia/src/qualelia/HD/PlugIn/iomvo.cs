/*
 * Draws a fixed rack of 21 slots side by side from bitmaps, choosing the free, CPU or board image
 * by BoardType. Slot numbers go underneath, and names are written top to bottom from a strip of
 * letter glyphs. ioma replaces the slot array and repaints only when the new data differs. The
 * client size is pinned to 21 slot widths by the slot height plus 30 pixels.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.HD.PlugIn
{
	internal class iomvo : Control
	{
		private static int nameLeft = 5;
		private static int nameTop = 7;
		private static int stateLeft = 5;
		private static int stateTop = 192;

		private Bitmap boardImage;
		private Bitmap cpuImage;
		private Bitmap freeImage;
		private Bitmap lettersImage;
		private int slotWidth;
		private int slotHeight;
		private int letterWidth;
		private int letterHeight;
		private Brush labelBrush;
		private Brush textBrush;
		private StringFormat centerFormat;
		private qualelia.CHPCiSlotInfo[] slots;

		public iomvo()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			slots = CreateEmptySlots();
			boardImage = iomf.dye("HPCiBoard.bmp");
			cpuImage = iomf.dye("HPCiCpu.bmp");
			freeImage = iomf.dye("HPCiFree.bmp");
			lettersImage = iomf.dye("HPCiLetters.bmp");
			lettersImage.MakeTransparent(Color.FromArgb(187, 187, 187));
			slotWidth = boardImage.Width;
			slotHeight = boardImage.Height;
			letterWidth = lettersImage.Width;
			// The letters bitmap stacks 36 glyphs, A to Z and then 0 to 9, so a 360-pixel-high
			// strip gives 10-pixel letters.
			letterHeight = lettersImage.Height / 36;

			// The override ignores these arguments; this call applies the fixed size once the slot
			// size is known.
			SetClientSizeCore(0, 0);

			labelBrush = new SolidBrush(Color.FromArgb(192, 192, 192));
			textBrush = Brushes.Black;
			centerFormat = new StringFormat(StringFormat.GenericDefault);
			centerFormat.Alignment = StringAlignment.Center;

			// Set control font
			//
			Font = new Font("Tahoma", 8, FontStyle.Bold);
		}

		protected override void SetClientSizeCore(int x, int y)
		{
			// Whatever size is requested, a 20 by 200 pixel slot image gives a 420 by 230 client
			// area.
			base.SetClientSizeCore(21*slotWidth, slotHeight + 30);
		}

		private qualelia.CHPCiSlotInfo[] CreateEmptySlots()
		{
			qualelia.CHPCiSlotInfo[] emptySlots = new qualelia.CHPCiSlotInfo[21];
			for (int i = 0; i < emptySlots.Length; i++)
			{
				emptySlots[i] = new qualelia.CHPCiSlotInfo(0, "FREE");
			}

			return emptySlots;
		}

		public void ioma(qualelia.CHPCiSlotInfo[] a)
		{
			// Null becomes 21 free slots. An array of a different length is taken at once;
			// otherwise the first slot whose BoardType or Name differs causes the whole array to
			// be taken. An identical array keeps the old one and does not repaint.
			if (a == null)
			{
				a = CreateEmptySlots();
			}

			if (slots.Length != a.Length)
			{
				slots = a;
				Invalidate();
				return;
			}
			
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i].BoardType != a[i].BoardType ||
					slots[i].Name != a[i].Name)
				{
					slots = a;
					Invalidate();
					return;
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// All 21 positions are painted whatever the array length, and positions past its end
			// are drawn as FREE; only slots meeting the clip rectangle are redrawn.
			for (int i = 0; i < 21; i++)
			{
				RectangleF numberRect = new RectangleF(i*slotWidth, slotHeight + 4, slotWidth, slotHeight);
				e.Graphics.DrawString(i.ToString(), Font, Brushes.Black, numberRect, centerFormat);

				Rectangle slotRect = new Rectangle(i*slotWidth, 0, slotWidth, slotHeight);
				if (e.ClipRectangle.IntersectsWith(slotRect))
				{
					qualelia.CHPCiSlotInfo slot;
					if (i < slots.Length)
					{
						slot = slots[i];
					}
					else
					{
						slot = new qualelia.CHPCiSlotInfo(0, "FREE");
					}

					switch (slot.BoardType)
					{
						case 0:
							e.Graphics.DrawImageUnscaled(freeImage, slotRect);
							break;
						case 1:
							e.Graphics.DrawImageUnscaled(cpuImage, slotRect);
							// A CPU name is split at ';': "CPU1;RUN" writes CPU1 in the top area,
							// which has room for 10 letters, and RUN in the status area at y 192,
							// which has room for 4, on lime. An empty second part is drawn on
							// gray.
							string[] parts = slot.Name.Split(';');
							Rectangle nameRect = new Rectangle(slotRect.X+nameLeft, slotRect.Y+nameTop, letterWidth, letterHeight*10+2);

							ioma(parts[0], e.Graphics, nameRect, labelBrush);
							if (parts.Length > 1)
							{
								nameRect = new Rectangle(slotRect.X+stateLeft, slotRect.Y+stateTop, letterWidth, letterHeight*4+2);
								ioma(parts[1], e.Graphics, nameRect, (parts[1].Length > 0) ? Brushes.Lime : labelBrush);
							}
							break;
						default:
							Rectangle labelRect = new Rectangle(slotRect.X+nameLeft, slotRect.Y+nameTop, letterWidth, letterHeight*10+2);
							e.Graphics.DrawImageUnscaled(boardImage, slotRect);
							ioma(slot.Name, e.Graphics, labelRect, labelBrush);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Draws the text vertically with the letter bitmaps on a filled background.
		/// </summary>
		/// <param name="text">The text to draw; only A-Z and 0-9 are drawn.</param>
		/// <param name="graphics">The target graphics.</param>
		/// <param name="bounds">The area to fill and draw into.</param>
		/// <param name="background">The background brush.</param>
		protected void ioma(string text, Graphics graphics, Rectangle bounds, Brush background)
		{
			int max = Math.Min(text.Length, bounds.Height / letterHeight);
			
			graphics.FillRectangle(background, bounds);

			for (int i = 0; i < max; i++)
			{
				// Glyph row index: 'C' (67) maps to 2 and '7' (55) to 26 + 7 = 33; any other
				// character is skipped but keeps its place, leaving a gap.
				int glyph = (int)text[i];
				if ((glyph >= 65) && (glyph <= 90))
				{
					glyph -= 65;
				}
				else if ((glyph >= 48) && (glyph <= 57))
				{
					glyph = 26 + (glyph - 48);
				}
				else
				{
					continue;
				}

				graphics.DrawImage(
					lettersImage, bounds.X, bounds.Y + i*letterHeight,
					new Rectangle(0, glyph*letterHeight, letterWidth, letterHeight),
					GraphicsUnit.Pixel);
			}
		}
	}
}
