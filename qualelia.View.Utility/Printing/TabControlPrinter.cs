using System;
using System.Drawing;
using Crownwood.DotNetMagic.Controls;

namespace qualelia.View.Utility
{
    /// <summary>Prints the tab strip of a tab control for layouts and containers.</summary>
    public static class TabControlPrinter
    {
        /// <summary>
        /// Draws the tab headers (the selected one bold on <paramref name="selectedBack"/>, the others
        /// on <paramref name="unselectedBack"/>) at the top or bottom of <paramref name="rect"/>, as the
        /// control places them, and returns the part of <paramref name="rect"/> left for the page.
        /// </summary>
        public static Rectangle PrintHeader(Graphics g, TabControl tabControl, Font font, Font boldFont,
            Color selectedBack, Color unselectedBack, Pen border, Rectangle rect)
        {
            if (tabControl == null || tabControl.TabPages.Count == 0) return rect;
            int h = (int)Math.Ceiling(boldFont.GetHeight(g)) + 6;
            if (h >= rect.Height) return rect;
            bool top = tabControl.PositionTop;
            int y = top ? rect.Top : rect.Bottom - h;
            using (var back = new SolidBrush(unselectedBack))
                g.FillRectangle(back, rect.Left, y, rect.Width, h);
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            {
                float x = rect.Left + 2;
                foreach (TabPage page in tabControl.TabPages)
                {
                    if (x >= rect.Right) break;
                    bool selected = page == tabControl.SelectedTab;
                    Font f = selected ? boldFont : font;
                    string title = page.Title ?? string.Empty;
                    float w = Math.Min(g.MeasureString(title, boldFont).Width + 12, rect.Right - x);
                    var r = new RectangleF(x, y, w, h);
                    if (selected)
                        using (var sel = new SolidBrush(selectedBack))
                            g.FillRectangle(sel, r);
                    g.DrawRectangle(border, r.X, r.Y, r.Width - 1, r.Height - 1);
                    g.DrawString(title, f, Brushes.Black, r, format);
                    x += w;
                }
            }
            // line between the tab strip and the page
            int lineY = top ? y + h - 1 : y;
            g.DrawLine(border, rect.Left, lineY, rect.Right - 1, lineY);
            return new Rectangle(rect.Left, top ? rect.Top + h : rect.Top, rect.Width, rect.Height - h);
        }
    }
}
