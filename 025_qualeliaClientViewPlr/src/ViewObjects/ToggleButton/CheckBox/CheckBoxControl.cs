/*
 * A WinForms check box whose caption stays fixed to SavedText, which paints its own caption when
 * disabled and which can print itself. Every change to Text is undone unless IgnoreTextChange is
 * set, so owners must set SavedText first and then Text. When the box is disabled, OnPaint covers
 * the area beside the glyph with BackColor and draws SavedText in ForeColor. Print scales the
 * client layout into the given rectangle through ProportionalPrintLayout and draws black on white:
 * the caption, a square box and a tick if the box is checked.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton.CheckBox
{
    internal class CheckBoxControl : System.Windows.Forms.CheckBox, IPrintable
    {
        public Size PixelSize
        {
            get { return ClientSize; }
        }

        /// <summary>
        /// While true, the TextChanged handler leaves Text alone instead of putting SavedText back.
        /// </summary>
        public bool IgnoreTextChange { get; set; }

        /// <summary>
        /// The caption the control keeps showing; TextChanged restores it and the disabled paint
        /// path draws it.
        /// </summary>
        public string SavedText = string.Empty;

        public CheckBoxControl()
        {
            TextChanged += delegate (Object o, EventArgs e)
            {
                // The flag is also set inside the handler itself, so its own reset of Text does
                // not start the handler again.
                if (IgnoreTextChange) return;

                IgnoreTextChange = true;
                Text = SavedText;
                IgnoreTextChange = false;
            };

            AutoSize = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Only the disabled state is painted over; an enabled box keeps the base rendering.
            if (!Enabled)
            {                
                var backgroundRect = CalculateBackgroundRectangle(e.Graphics);                
                using (var backColorBrush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(backColorBrush, backgroundRect);
                }
                
                var textRect = CalculateTextRectangle();
                TextRenderer.DrawText(e.Graphics, SavedText, Font, textRect, ForeColor);            
            }            
        }        

        /// <summary>
        /// Starts just right of the check glyph. For example, a 13 px glyph in a 100 px wide client
        /// gives X 15 and Width 89.
        /// </summary>
        private Rectangle CalculateBackgroundRectangle(Graphics graphics)
        {
            var size = CheckBoxRenderer.GetGlyphSize(graphics, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            return new Rectangle
            {
                Y = ClientRectangle.Y,
                X = size.Width + 2,
                Height = ClientRectangle.Height,
                Width = ClientRectangle.Width - size.Width + 2
            };
        }

        /// <summary>
        /// Places the measured caption against the right edge, centred vertically. For example, a
        /// 100x20 client and a 60x14 caption give X 40 and Y 3.
        /// </summary>
        private Rectangle CalculateTextRectangle()
        {
            var rect = new Rectangle();
           
            Size size = TextRenderer.MeasureText(Text, Font);

            rect.Y = ClientRectangle.Height / 2 - size.Height / 2;
            rect.X = ClientRectangle.Width - size.Width;
            rect.Height = size.Height;
            rect.Width = size.Width;

            return rect;
        }

        public void Print(Graphics graphics, Rectangle printRectangle)
        {
            ProportionalPrintLayout layout = new ProportionalPrintLayout(ClientRectangle, printRectangle);

            using (SolidBrush backBrush = new SolidBrush(Color.White))
            using(SolidBrush textBrush = new SolidBrush(Color.Black))
            using (Pen pen = new Pen(Color.Black))
            {

                graphics.FillRectangle(backBrush, printRectangle);

                // Leaves the first 20 client pixels for the box, and the layout maps the caption's
                // area to print coordinates.
                Rectangle textRect = new Rectangle(20, 0, Width - 20, Height);
                PrintHelper.PrintText(graphics, Text, Font, textBrush, TextAlign, layout.GetRectangle(textRect), textRect);

                // A square box Height-4 wide, inset 2 px from the top left corner.
                Rectangle checkRectangle = new Rectangle(2, 2, Height - 4, Height - 4);
                Rectangle printedArea = layout.GetRectangle(checkRectangle);
                graphics.DrawRectangle(pen, printedArea);

                if (Checked)
                {
                    using (GraphicsPath lightPath = new GraphicsPath())
                    using (Pen lightPen = new Pen(Color.Black, 2))
                    {
                        // Shrinks the box by 4 px on each side, then draws a tick through the
                        // middle left, the bottom centre and the top right. For example, a printed
                        // box of (0,0,20,20) becomes (4,4,12,12); step is 6 and the points are
                        // (4,10), (10,16) and (16,4).
                        printedArea.Inflate(-4, -4);
                        int step = printedArea.Width / 2;
                        Point[] lightPoints = new Point[]  {
                                new Point(printedArea.X, printedArea.Y + step),
                                new Point(printedArea.X + step, printedArea.Y + 2*step),
                                new Point(printedArea.X + 2*step, printedArea.Y)
                        };

                        lightPath.AddLines(lightPoints);
                        graphics.DrawPath(lightPen, lightPath);
                    }
                }
            }
        }      
    }
}
