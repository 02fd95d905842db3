// viapptool's Translations is the client's Localizer under another name (GetText by resource key).
global using Translations = qualelia.Localizer;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

/// <summary>Unit of the page margins in the print dialogs; the unit combo box lists them in this order.</summary>
public enum PrintUnit
{
	Inch = 0,
	Cm = 1
}

namespace qualelia
{
	/// <summary>How the view fills the printable area: fitted keeping its proportions, stretched over it, or at full width and cut.</summary>
	internal enum PrintScaleMode { Fit = 0, Stretch = 1, Crop = 2 }

	/// <summary>Print options chosen in the print dialog (PrintForm); margins in hundredths of an inch.</summary>
	internal class PrintSettings
	{
		public string PrinterName = "";
		public bool Landscape;
		public PrintScaleMode ScaleMode = PrintScaleMode.Fit;
		public short Copies = 1;
		public bool PrintBorder = true;
		public bool PrintHeader = true;
		public PrintUnit Unit = PrintUnit.Cm;
		public Margins Margins = new Margins(100, 100, 100, 100);
		public int PaperSizeRawKind = (int)PaperKind.A4;
		public int PaperSourceRawKind = (int)PaperSourceKind.AutomaticFeed;
	}

	/// <summary>
	/// Small page picture of the print dialog: the paper in its orientation, the margins, a header
	/// strip when enabled and the view area as the scale mode places it.
	/// </summary>
	internal class PrintPreviewPanel : Panel
	{
		public Margins Margins = new Margins(100, 100, 100, 100);
		public PaperSize PaperSize;
		public bool Landscape;
		public bool ShowHeader;
		public PrintScaleMode ScaleMode = PrintScaleMode.Fit;

		public PrintPreviewPanel()
		{
			DoubleBuffered = true;
			ResizeRedraw = true;
			BackColor = SystemColors.AppWorkspace;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Paper size in hundredths of an inch; A4 when no paper has been chosen yet.
			float w = PaperSize != null ? PaperSize.Width : 827;
			float h = PaperSize != null ? PaperSize.Height : 1169;
			if (Landscape)
			{
				float t = w; w = h; h = t;
			}
			if (w <= 0 || h <= 0)
				return;
			float scale = Math.Min((ClientSize.Width - 10) / w, (ClientSize.Height - 10) / h);
			if (scale <= 0)
				return;
			RectangleF page = new RectangleF((ClientSize.Width - w * scale) / 2, (ClientSize.Height - h * scale) / 2, w * scale, h * scale);
			Graphics g = e.Graphics;
			g.FillRectangle(Brushes.White, page);
			g.DrawRectangle(Pens.Black, page.X, page.Y, page.Width, page.Height);

			RectangleF area = RectangleF.FromLTRB(page.Left + Margins.Left * scale, page.Top + Margins.Top * scale,
				page.Right - Margins.Right * scale, page.Bottom - Margins.Bottom * scale);
			if (area.Width <= 0 || area.Height <= 0)
				return;
			using (Pen dash = new Pen(Color.Gray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
				g.DrawRectangle(dash, area.X, area.Y, area.Width, area.Height);
			if (ShowHeader)
			{
				float header = Math.Min(area.Height / 5, 8);
				g.FillRectangle(Brushes.LightGray, area.X, area.Y, area.Width, header);
				area = RectangleF.FromLTRB(area.Left, area.Top + header + 2, area.Right, area.Bottom);
			}
			// The view has the proportions of the screen: fitted keeps them, stretched fills the
			// area, cropped shows it at full width and cuts what does not fit.
			Rectangle screen = Screen.PrimaryScreen != null ? Screen.PrimaryScreen.Bounds : new Rectangle(0, 0, 4, 3);
			float aspect = screen.Height > 0 ? (float)screen.Width / screen.Height : 4f / 3f;
			RectangleF view = area;
			if (ScaleMode == PrintScaleMode.Fit)
			{
				if (area.Width / area.Height > aspect)
					view.Width = area.Height * aspect;
				else
					view.Height = area.Width / aspect;
			}
			else if (ScaleMode == PrintScaleMode.Crop)
				view.Height = Math.Min(area.Height, area.Width / aspect);
			g.FillRectangle(Brushes.LightSteelBlue, view);
		}
	}
}

// Namespace Printing.cs imports (using qualelia.View.Fileformats;) that holds no type the tree declares.
namespace qualelia.View.Fileformats { internal static class NamespaceMarker { } }
