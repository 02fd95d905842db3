/*
 * A combo box that can be printed. Text returns an empty string instead of throwing when the base
 * getter fails. Print scales a screen capture of the control into the print rectangle and then
 * prints the text on top, so the output stays sharp.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    internal class PrintableFileSelector : ComboBox, IPrintable
    {
        [Browsable(false)]
        public override string Text
        {
            get
            {
                // Any exception from the base getter is swallowed and an empty string is returned,
                // so Print and other callers can read Text safely during any control state.
                try
                {
                    return base.Text;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            set => base.Text = value;
        }

        public Size PixelSize => this.ClientSize;

        public void Print(Graphics printGfx, Rectangle printRect)
        {
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            // The capture is scaled into printRect, which may differ in size from the control.
            this.DrawToBitmap(bitmap, this.ClientRectangle);
            printGfx.DrawImage((Image) bitmap, printRect);
            using (Brush foreBrush = (Brush) new SolidBrush(this.ForeColor))
            {
                ProportionalPrintLayout printLayout = new ProportionalPrintLayout(this.ClientRectangle, printRect);
                // Insets the text area by 3 pixels on each side; a 100×24 control gives
                // (3,3,94,18), which the layout maps proportionally into printRect.
                Rectangle outerRect = new Rectangle(3, 3, this.Width - 6, this.Height - 6);
                PrintHelper.PrintText(printGfx, this.Text, this.Font, foreBrush, ContentAlignment.MiddleLeft, (RectangleF) printLayout.GetRectangle(outerRect), outerRect);
            }
        }
    }
}
