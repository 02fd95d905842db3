/*
 * The panel that holds the strip's radio buttons and prints them. It fills the print area white
 * and draws each child as a black circle, with a filled dot when checked, plus its text.
 * ProportionalPrintLayout maps each rectangle from panel coordinates into the print rectangle.
 */
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip
{
    [Docking(DockingBehavior.Never)]
    internal class RadioButtonStripControl : FlowLayoutPanel, IPrintable
    {
        public Size PixelSize => ClientSize;

        public void Print(System.Drawing.Graphics graphics, Rectangle printRectangle)
        {
            using (var backgroundBrush = new SolidBrush(Color.White))
            {
                graphics.FillRectangle(backgroundBrush, printRectangle);
                var scaling = new ProportionalPrintLayout(ClientRectangle, printRectangle);
                foreach (var control in Controls)
                {
                    // Each child is cast to RadioButton; RadioButtonStrip adds only
                    // RadioButtonControl instances.
                    PrintRadioButton(graphics, (RadioButton)control, scaling);
                }
            }
        }

        private void PrintRadioButton(System.Drawing.Graphics graphics, RadioButton radioButton, ProportionalPrintLayout printLayout)
        {
            using (var pen = new Pen(Color.Black))
            using (var brush = new SolidBrush(Color.Black))
            {
                Rectangle sourceRectangle = new Rectangle(radioButton.Left, radioButton.Top, radioButton.Width, radioButton.Height);
                // The circle is a square of the button height minus 4, inset by 2 pixels. A button
                // at (10,0) with height 20 gives a circle at (12,2,16,16), and the text starts at
                // X=30.
                Rectangle circleRect = new Rectangle(2 + sourceRectangle.X, 2 + sourceRectangle.Y, sourceRectangle.Height - 4, sourceRectangle.Height - 4);
                Rectangle textRect = new Rectangle(sourceRectangle.X + sourceRectangle.Height, sourceRectangle.Y, sourceRectangle.Width - sourceRectangle.Height, sourceRectangle.Height);

                graphics.DrawEllipse(pen, printLayout.GetRectangle(circleRect));
                if (radioButton.Checked)
                {
                    // Shrinks by 5 pixels on each side in panel coordinates before scaling, so a
                    // 16 pixel circle gets a 6 pixel dot.
                    circleRect.Inflate(-5, -5);
                    graphics.FillEllipse(brush, printLayout.GetRectangle(circleRect));
                }

                // The text uses the panel's Font, not each button's.
                PrintHelper.PrintText(graphics, radioButton.Text, Font, brush, ContentAlignment.MiddleLeft, printLayout.GetRectangle(textRect), textRect);
            }
        }
    }
}
