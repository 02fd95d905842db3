/*
 * Hosts a slider on screen and in print. It paints the two axes around a child
 * SliderMiddleControl, recomputes the owning SliderView's layout on resize, and turns arrow keys
 * into small value steps. For printing, it temporarily puts a layout sized to the print rectangle
 * into the view. It paints the background, the middle control and the axes into the given
 * Graphics, then restores the screen layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.Slider
{
    public class SliderControl : System.Windows.Forms.Control, IPrintable
    {
        private SliderView slider;
        private SliderMiddleControl middleControl;
        private IContainer components;

        public SliderControl(SliderView slider)
        {
            this.InitializeComponent();
            this.slider = slider;

            // SliderView positions and sizes this child from the layout's middle rectangle.
            middleControl = new SliderMiddleControl(slider);
            Controls.Add(middleControl);
        }

        public SliderMiddleControl MiddleControl
        {
            get
            {
                return this.middleControl;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Recomputes the layout, the middle control's bounds and the axis ticks for the new
            // client size.
            this.slider.RefreshSliderView();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.PaintAxes(e.Graphics);
        }

        protected void PaintAxes(Graphics g)
        {
            if (this.slider.TopLeftAxis.Visible)
                this.slider.TopLeftAxis.PaintAxis(slider.Layout, g);

            if (this.slider.BottomRightAxis.Visible)
                this.slider.BottomRightAxis.PaintAxis(slider.Layout, g);

        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            bool result = base.ProcessCmdKey(ref msg, keyData);

            // Only messages with code 0x100 are handled. Left and Right act on horizontal sliders,
            // Down and Up on vertical ones, each moving the value by SmallChange. Returning true
            // marks the key as consumed.
            if (msg.Msg == 0x100)
            {
                if (((keyData == Keys.Left) && (this.slider.Orientation == Orientation.Horizontal)) || ((keyData == Keys.Down) && (this.slider.Orientation == Orientation.Vertical)))
                {
                    this.slider.MoveLower(false);
                    return true;
                }
                else if (((keyData == Keys.Right) && (this.slider.Orientation == Orientation.Horizontal)) || ((keyData == Keys.Up) && (this.slider.Orientation == Orientation.Vertical)))
                {
                    this.slider.MoveHigher(false);
                    return true;
                }
            }
            return result;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Taking focus on a click lets later arrow keys reach this control's key handling.
            if (!this.Focused)
                this.Focus();
        }

        #region Print
        public Size PixelSize
        {
            get { return ClientSize; }
        }

        public void Print(Graphics printGraphics, Rectangle rectangle)
        {
            GraphicsState backup = printGraphics.Save();
            printGraphics.TranslateTransform(rectangle.X, rectangle.Y);
            Rectangle bounds = new Rectangle(0, 0, rectangle.Width, rectangle.Height);

            //draw background
            using (SolidBrush redBrush = new SolidBrush(slider.Settings.BackColor))
                printGraphics.FillRectangle(redBrush, bounds);
              
            //create slider layout and axes
            SliderLayout sliderLayout = new SliderLayout(this.slider);
            // A fresh layout sized to the print rectangle leaves the screen layout untouched until
            // StartPrinting swaps it in.
            SliderView.CalculateSliderLayout(slider, sliderLayout, bounds);

            // From here until EndPrinting, slider.Layout returns the print layout, which both the
            // gripper offset and PaintAxes read.
            slider.StartPrinting(sliderLayout);

            GraphicsState gripperState = printGraphics.Save(); 

            //paint gripper
            printGraphics.TranslateTransform(slider.Layout.MiddleRectangle.X, slider.Layout.MiddleRectangle.Y); 
            // The middle control paints with its origin at the middle rectangle's corner. The
            // translation is therefore undone before the axes are drawn.
            middleControl.PaintAll(printGraphics);

            printGraphics.Restore(gripperState);

            //paint axes
            PaintAxes(printGraphics);

            // Restores and recomputes the screen layout, so printing leaves the on-screen control
            // as it was.
            slider.EndPrinting();

            //restore state
            printGraphics.Restore(backup);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
