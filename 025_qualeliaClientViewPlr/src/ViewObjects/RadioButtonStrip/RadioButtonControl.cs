/*
 * A radio button that repaints itself only when disabled. The area right of the glyph is filled
 * with its BackColor, and its text is drawn again in its ForeColor, so a disabled option keeps its
 * configured colours. It reports its client size as its pixel size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip
{
    public class RadioButtonControl : RadioButton, IPrintable
    {
        public Size PixelSize => ClientSize;

        public RadioButtonControl()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Enabled buttons keep the base rendering unchanged.
            if (Enabled) return;

            // The fill starts two pixels right of the unchecked glyph's width, so the glyph drawn
            // by the base class stays visible.
            var graphicsRectangle = CalculateBackgroundRectangle(e.Graphics);

            using (var brush = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(brush, graphicsRectangle);

            var textRectangle = CalculateTextRectangle();
            TextRenderer.DrawText(e.Graphics, Text, Font, textRectangle, ForeColor);
        }

        private Rectangle CalculateBackgroundRectangle(Graphics graphics)
        {
            var glyphSize = RadioButtonRenderer
                .GetGlyphSize(graphics, System.Windows.Forms.VisualStyles.RadioButtonState.UncheckedNormal);

            return new Rectangle
            {
                Y = ClientRectangle.Y,
                X = glyphSize.Width + 2,
                Height = ClientRectangle.Height,
                Width = ClientRectangle.Width - glyphSize.Width + 2,
            };
        }

        private Rectangle CalculateTextRectangle()
        {
            Rectangle textRectangle = new Rectangle();
            var textSize = TextRenderer.MeasureText(Text, Font);
            textRectangle.Y = ClientRectangle.Height / 2 - textSize.Height / 2;
            // The text is placed against the right edge with a 2 pixel margin and centred
            // vertically. For a 100x20 client area and 40x14 text, it goes at X=58, Y=3.
            textRectangle.X = ClientRectangle.Width - textSize.Width - 2;
            textRectangle.Height = textSize.Height;
            textRectangle.Width = textSize.Width;

            return textRectangle;
        }

        public void Print(Graphics printGfx, Rectangle printRect)
        {
            throw new NotSupportedException();
        }
    }
}
