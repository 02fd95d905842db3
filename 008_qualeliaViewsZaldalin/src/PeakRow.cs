/*
 * Lays out and paints one horizontal row of a peak display: a label cell on the left, a value text
 * cell on the right and a bar cell between them. Setting Bounds splits the row using widths and
 * spacing read from the owning PeakView, and Paint then draws all three cells with that view's
 * font, pens and brushes. Clear, SetBar and the two text properties only change what the next
 * Paint shows.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace qualelia.Views.Zaldalin
{
    class PeakRow
    {
        PeakView view;

        Color color;
        double normValue;
        string sLabel;
        string sValue;

        Rectangle rBounds;
        Rectangle rLabel;
        Rectangle rBar;
        Rectangle rDiameter;

        public PeakRow(PeakView view)
        {
            this.view = view;
            this.Clear();
            // rBounds starts as the default empty rectangle as well, so until Bounds is assigned
            // every cell is empty.
            rBar = rLabel = rDiameter = Rectangle.Empty;
        }

        public Rectangle Bounds
        {
            get { return rBounds; }
            set
            {
                // Column widths are read from the view only here, so Bounds must be assigned again
                // after they change. Example: X=0, width 300, label 80, value 60 and space 4 give
                // a label cell 0–80, a value cell 240–300 and a bar at 84 with width
                // 300-60-80-8=152. Nothing clamps the bar width, so it comes out zero or negative
                // when label, value and both gaps exceed the row width.
                int labelWidth = view.MaxLabelWidth;
                int diameterWidth = view.MaxValueWidth;
                rBounds = value;
                rLabel = new Rectangle(value.X, value.Y, labelWidth, value.Height);
                rDiameter = new Rectangle(value.Right - diameterWidth, value.Y, diameterWidth, value.Height);
                rBar = new Rectangle(rLabel.Right + PeakView.space, value.Y
                    , rDiameter.Left - rLabel.Right - 2 * PeakView.space, value.Height);
            }
        }

        public void Clear()
        {
            sLabel = sValue = "";
            // NaN stands for no bar; PaintValue skips the fill when it sees it.
            normValue = double.NaN;
            color = Color.Transparent;
        }

        public void SetBar(double normValue, Color color)
        {
            this.color = color;
            this.normValue = normValue;
            
        }

        public string LabelText
        {
            get { return sLabel; }
            set { sLabel = value; }
        }

        public string ValueText
        {
            get { return sValue; }
            set { sValue = value; }
        }
        
        void PaintBorder(Graphics gfx, Rectangle r)
        {
            gfx.DrawLine(view.pDark, r.X + 1, r.Y + 1, r.Right - 1, r.Y + 1);
            gfx.DrawLine(view.pDark, r.X + 1, r.Y + 1, r.X + 1, r.Bottom - 1);

            gfx.DrawLine(view.pLight, r.X + 1, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            gfx.DrawLine(view.pLight, r.Right - 1, r.Y + 1, r.Right - 1, r.Bottom - 1);
        }

        void PaintValue(Graphics gfx)
        {
            if (!double.IsNaN(normValue))
            {
                using (Brush brush = new SolidBrush(color))
                {
                    // normValue is taken as a fraction of the bar width, e.g. 0.5 on a 152-pixel
                    // bar gives a fill width of 76-1=75 starting one pixel in.
                    gfx.FillRectangle(brush, new Rectangle(rBar.X+1, rBar.Y+1, (int)(normValue*rBar.Width)-1, rBar.Height-1));
                }
            }
        }

        public void Paint(Graphics gfx)
        {
            gfx.DrawString(sLabel, view.Font, view.bText, rLabel, PeakView.textFormat);
            gfx.DrawRectangle(view.pFore, rLabel);
            PaintBorder(gfx, rLabel);

            gfx.FillRectangle(view.BarBrush, rBar);
            gfx.DrawRectangle(view.pFore, rBar);
            PaintValue(gfx);
            // The bevel is drawn after the fill, which starts one pixel inside, so the fill cannot
            // cover the bevel lines.
            PaintBorder(gfx, rBar);
            
            gfx.DrawString(sValue, view.Font, view.bText, rDiameter, PeakView.textFormat);
            gfx.DrawRectangle(view.pFore, rDiameter);
            PaintBorder(gfx, rDiameter);
        }
    }
}
