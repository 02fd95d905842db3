using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace qualelia.View.Utility
{
    /// <summary>Helpers for printing views: colours that stay visible on paper and scaled text.</summary>
    public static class PrintHelper
    {
        /// <summary>Returns color, or black/white when it would hardly be visible on the background.</summary>
        public static Color EnsureVisibility(Color color, Color background)
        {
            int diff = Math.Abs(color.R - background.R) + Math.Abs(color.G - background.G) + Math.Abs(color.B - background.B);
            if (diff >= 96)
                return color;
            return Brightness(background) > 128 ? Color.Black : Color.White;
        }

        static double Brightness(Color c) => 0.299 * c.R + 0.587 * c.G + 0.114 * c.B;

        /// <summary>Halfway between the colour and white.</summary>
        public static Color Lighten(Color color)
            => Color.FromArgb(color.A, (color.R + 255) / 2, (color.G + 255) / 2, (color.B + 255) / 2);

        public static StringFormat ContentAlignToStringFormat(ContentAlignment align)
        {
            var sf = new StringFormat();
            int a = (int)align;
            sf.Alignment = (a & 0x111) != 0 ? StringAlignment.Near : (a & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far;
            sf.LineAlignment = a <= 0x4 ? StringAlignment.Near : a <= 0x40 ? StringAlignment.Center : StringAlignment.Far;
            return sf;
        }

        /// <summary>
        /// Draws text into printRect with the font scaled by the ratio between printRect and the
        /// control's client rectangle, so it keeps its size relative to the printed control.
        /// </summary>
        public static void PrintText(Graphics g, string text, Font font, Brush brush, ContentAlignment align, RectangleF printRect, Rectangle clientRect)
        {
            float scale = clientRect.Height > 0 ? printRect.Height / clientRect.Height : 1f;
            if (clientRect.Width > 0)
                scale = Math.Min(scale, printRect.Width / clientRect.Width);
            if (scale <= 0) scale = 1f;
            using (var f = new Font(font.FontFamily, font.SizeInPoints * scale, font.Style, GraphicsUnit.Point))
            using (StringFormat sf = ContentAlignToStringFormat(align))
                g.DrawString(text, f, brush, printRect, sf);
        }

        public static void PrintText(Graphics g, string text, Font font, Color color, ContentAlignment align, RectangleF printRect, Rectangle clientRect)
        {
            using (var b = new SolidBrush(color))
                PrintText(g, text, font, b, align, printRect, clientRect);
        }

        /// <summary>Prints the control as it looks on screen, fitted to one page, with the title as document name.</summary>
        public static void Print(IWin32Window owner, Control control, string title, bool showDialog)
        {
            using (var doc = new PrintDocument { DocumentName = title })
            using (var bmp = new Bitmap(Math.Max(1, control.Width), Math.Max(1, control.Height)))
            {
                control.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                doc.PrintPage += (s, e) =>
                {
                    Rectangle r = e.MarginBounds;
                    float scale = Math.Min((float)r.Width / bmp.Width, (float)r.Height / bmp.Height);
                    e.Graphics.DrawImage(bmp, r.X, r.Y, bmp.Width * scale, bmp.Height * scale);
                };
                if (showDialog)
                {
                    using (var dlg = new PrintDialog { Document = doc, UseEXDialog = true })
                        if (dlg.ShowDialog(owner) != DialogResult.OK)
                            return;
                }
                doc.Print();
            }
        }
    }

    /// <summary>Maps coordinates of a control's rectangle proportionally onto a print rectangle.</summary>
    public class ProportionalPrintLayout
    {
        readonly Rectangle source;
        readonly Rectangle target;
        readonly double sx, sy;

        public ProportionalPrintLayout(Rectangle source, Rectangle target)
        {
            this.source = source;
            this.target = target;
            sx = source.Width > 0 ? (double)target.Width / source.Width : 1.0;
            sy = source.Height > 0 ? (double)target.Height / source.Height : 1.0;
        }

        /// <summary>A horizontal distance in print units; round rounds to the nearest unit, else truncates.</summary>
        public int GetWidth(int width, bool round) => round ? (int)Math.Round(width * sx) : (int)(width * sx);
        public int GetHeight(int height, bool round) => round ? (int)Math.Round(height * sy) : (int)(height * sy);

        /// <summary>A rectangle of the source control in print coordinates.</summary>
        public Rectangle GetRectangle(Rectangle r)
        {
            return new Rectangle(
                target.X + (int)Math.Round((r.X - source.X) * sx),
                target.Y + (int)Math.Round((r.Y - source.Y) * sy),
                (int)Math.Round(r.Width * sx),
                (int)Math.Round(r.Height * sy));
        }
    }
}
