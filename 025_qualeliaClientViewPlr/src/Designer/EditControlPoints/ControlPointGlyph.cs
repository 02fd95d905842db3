/*
 * Designer glyph that draws a small black square with a white outline, centered on a control
 * point's surface location. Hit tests use that same square.
 */
using qualelia.Client.View.Plr.ViewObjects.Shared;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace qualelia.Client.View.Plr.Designer.EditControlPoints
{
    public class ControlPointGlyph : Glyph
    {
        private const int GlyphSize = 6;

        public ControlPointGlyph(IHasControlPoints hasControlPoints) :
            base(null)
        {
            HasControlPoints = hasControlPoints;
        }

        public override Rectangle Bounds
        {
            get
            {
                // Centers the 6-pixel square on Location. Half of 6 is 3, so a location of (50,
                // 40) gives a square from (47, 37) measuring 6 by 6.
                return new Rectangle(Location.X - (int)Math.Round(GlyphSize / 2d),
                    Location.Y - (int)Math.Round(GlyphSize / 2d), GlyphSize, GlyphSize);
            }
        }

        public Point Location { get; set; }
        public IHasControlPoints HasControlPoints { get; private set; }

        public override void Paint(PaintEventArgs pe)
        {
            Brush brush0 = new SolidBrush(Color.Black);
            pe.Graphics.FillRectangle(brush0, Bounds);

            Pen brush = new Pen(Color.White);
            pe.Graphics.DrawRectangle(brush, Bounds);
        }

        /// <summary>
        /// Returning a cursor marks a hit. Returning null tells the behavior service that the point
        /// lies outside this glyph.
        /// </summary>
        public override Cursor GetHitTest(Point p)
        {
            if (Bounds.Contains(p))
            {
                return Cursors.Default;
            }

            return null;
        }
    }
}
