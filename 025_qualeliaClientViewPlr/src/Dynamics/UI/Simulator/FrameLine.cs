/*
 * Draws the frames of a Dynamic as marks on a horizontal line, placed linearly between the
 * smallest and largest frame value, with each frame's value, percentage and name printed around
 * its mark. A click picks a progress and raises ValueChanged. Pressing on an inner frame and
 * moving more than four pixels drags that frame's value, clamped between its neighbours. Releasing
 * after a drag raises ValueChanged and then FramesChanged. Painting and the mouse handlers share
 * the range fields, slider and pointer positions and the drag state, and the handlers turn pixels
 * back into values with the range from the last paint or progress assignment.
 */
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.Dynamics.Evaluate;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.Dynamics.UI.Simulator
{
    /// <summary>
    /// Graphical UserControl that displays the dynamic frame line
    /// </summary>
    public partial class FrameLine : UserControl
    {
        /// <summary>
        /// The range is recomputed in OnPaint and in the progress setter; the mouse handlers use the
        /// range from the last paint.
        /// </summary>
        float minimum = float.MaxValue;
        float maximum = float.MinValue;
        DynamicProgress dynamicProgress = new DynamicProgress();

        /// <summary>
        /// Pixel x of the progress slider, set by the DynamicProgress setter and by a mouse press.
        /// </summary>
        int sliderPos;
        /// <summary>
        /// Last pointer x from MouseMove, used for the hover marker and to enlarge the frame mark
        /// under the pointer.
        /// </summary>
        int mousePos;
        bool mouseOver;
        /// <summary>
        /// Moves NotDragging to BeginDrag on a press near an inner frame, to Dragging after more
        /// than four pixels of movement, and back to NotDragging on any mouse up.
        /// </summary>
        DragState dragState;
        int dragStartX;
        /// <summary>
        /// Only ever set to an inner frame index, so MouseMove can read the frames at index - 1 and
        /// index + 1.
        /// </summary>
        int dragFrameIndex;
        Dynamic dynamic = new Dynamic();

        /// <summary>
        /// Raised when the user selects a new progress.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raised when the user has dragged a frame to a new value.
        /// </summary>
        public event EventHandler FramesChanged;

        /// <summary>
        /// Creates a new FrameLine control
        /// </summary>
        public FrameLine()
        {
            InitializeComponent();

            // Ensures Dispose always finds a container to dispose.
            if (components == null)
                components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// The current dynamic.
        /// </summary>
        public Dynamic Dynamic
        {
            get { return dynamic; }
            set
            {
                dynamic = value;
                // Only repaints; sliderPos keeps its old pixel until a progress is assigned or the
                // user clicks.
                Invalidate();
            }
        }

        /// <summary>
        /// The current progress, when this value is changed, the slider will move.
        /// </summary>
        public DynamicProgress DynamicProgress
        {
            get { return dynamicProgress; }
            set
            {
                // With no dynamic the assignment is ignored and the previous progress is kept.
                if (Dynamic == null)
                    return;

                dynamicProgress = value;

                UpdateRange();

                // A negative FrameIndex stores the progress but leaves the slider where it was.
                if (dynamicProgress.FrameIndex >= 0)
                {
                    if (maximum != minimum)
                    {
                        // Example: frames 10..30, value 15, Width 200 gives progress 0.25 and
                        // sliderPos 50.
                        float progress = (float)(Dynamic.GetValueAtProgress(dynamicProgress) - minimum) / (maximum - minimum);
                        sliderPos = (int)(progress * Width);
                    }
                    else
                    {
                        sliderPos = 0;
                    }
                }
                Invalidate();
            }
        }

        /// <summary>The range of the frame values, from the smallest to the largest.</summary>
        private void UpdateRange()
        {
            // With no frames, both fields stay at these starting extremes.
            minimum = float.MaxValue;
            maximum = float.MinValue;
            foreach (Frame frame in Dynamic.Frames)
            {
                minimum = Math.Min(minimum, frame.Value);
                maximum = Math.Max(maximum, frame.Value);
            }
        }

        private void TimeLine_Load(object sender, EventArgs e)
        {
            // Repaints the whole control on resize and paints through a back buffer to avoid
            // flicker.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (dynamic == null)
                return;

            UpdateRange();

            // When all frame values are equal, nothing is drawn: no frames, no slider, no hover
            // marker.
            if (minimum == maximum)
            {
                base.OnPaint(e);
                return;
            }
            // Vertical middle of the control, where the frame line is drawn.
            int y = Height / 2;

            // positions of the frames.
            List<int> positions = Dynamic.Frames.Select(frame => (int)((frame.Value - minimum) / (maximum - minimum) * (Width - 1))).ToList();

            using (Pen blackPen = new Pen(Color.Black))
            using (SolidBrush blackBrush = new SolidBrush(Color.Black))
            {

                // draw line
                e.Graphics.DrawLine(blackPen, 0, y, Width, y);

                // Right edge of the previous frame's name, so the last name is never placed to its
                // left.
                float graphicalMarker = 0f;
                List<TextLayer> textLayers = new List<TextLayer>();
                // Height of one text row, measured from a single character in DefaultFont.
                int textLayerHeight = (int)Math.Ceiling(e.Graphics.MeasureString("[", DefaultFont).Height);
                
                for (int i = 0; i < Dynamic.Frames.Count; i++)
                {  
                    Frame frame = Dynamic.Frames[i];
                    int x = positions[i];

                    // shows a 'V' image under the line
                    int yStart = Height / 16 * 6;
                    int yEnd = y;
                    if (IsNear(x, mousePos))
                        DrawFrameLineLarge(e, blackPen, x, yStart, yEnd);
                    else
                        DrawFrameLine(e, blackPen, x, yStart, yEnd);

                    #region Print values and percentage
                    
                    TextLayer textLayer = null;
                    // First-fit stacking: use the first layer whose text ends left of x, otherwise
                    // open a new layer below. Each layer holds two rows, value then percentage,
                    // hence the offset LayerNumber * 2 * row height.
                    for (int sd = 0; sd < textLayers.Count && textLayer == null; sd++)
                    {
                        if (textLayers[sd].RightPixel < x)
                            textLayer = textLayers[sd];
                    }

                    if (textLayer == null)
                    {
                        textLayer = new TextLayer() { LayerNumber = textLayers.Count };
                        textLayers.Add(textLayer);
                    }
                    
                    int xRight = PrintValue(e.Graphics, frame, x, blackBrush, y + textLayer.LayerNumber*textLayerHeight*2);
                    xRight = Math.Max(xRight, PrintPercentage(e.Graphics, frame, x, blackBrush, y + textLayer.LayerNumber * textLayerHeight * 2 + textLayerHeight*1));
                    // Adds a 3 pixel gap before the next text may share this layer.
                    textLayer.RightPixel = Math.Max(textLayer.RightPixel, xRight + 3);
                    #endregion

                    // A name may span up to the next frame's mark. The last name is right-aligned
                    // to the control's edge but not left of graphicalMarker.
                    int xEnd = (i == Dynamic.Frames.Count-1) ? Width : positions[i + 1];
                    SizeF textSize = e.Graphics.MeasureString(frame.Name, DefaultFont);
                    RectangleF bounds = i < Dynamic.Frames.Count - 1 ? 
                        new RectangleF(x, y - 45, xEnd - x, textSize.Height) :
                        new RectangleF(Math.Max(Width - textSize.Width, graphicalMarker), y - 45, textSize.Width, textSize.Height);
                    graphicalMarker = textSize.Width + x;
                    StringFormat format = new StringFormat { Trimming = StringTrimming.EllipsisCharacter };
                    // Names sit 45 pixels above the line and are cut with an ellipsis when wider
                    // than their bounds.
                    e.Graphics.DrawString(frame.Name, DefaultFont, blackBrush, bounds, format);
                }
            }
            // The hover marker is hidden while a frame is being dragged.
            if(mouseOver && dragState != DragState.Dragging)
            {
                using (Pen yellowPen = new Pen(Color.FromArgb(189, 237, 168)))
                {
                    int diameter = 8;
                    yellowPen.Width = 1f;
                    e.Graphics.DrawEllipse(yellowPen, mousePos - diameter / 2, 3, diameter, diameter);
                    e.Graphics.DrawLine(yellowPen, mousePos, diameter + 3, mousePos, y);
                }
            }
            if (dragState != DragState.Dragging)
            {
                // Slider colour shows whether the progress lies exactly on a frame (FrameProgress
                // 0) or between frames.
                using (Pen bluePen = new Pen(dynamicProgress.FrameProgress == 0 ? Color.FromArgb(28, 179, 224) : Color.FromArgb(88, 224, 28)))
                {
                    int diameter = 12;
                    bluePen.Width = 3f;
                    e.Graphics.DrawEllipse(bluePen, sliderPos - diameter / 2, 3, diameter, diameter);
                    e.Graphics.DrawLine(bluePen, sliderPos, diameter + 3, sliderPos, y);
                }
            }

            base.OnPaint(e);
        }

        private bool IsNear(int x1, int x2)
        {
            // Strict 5 pixel tolerance, shared by hover highlighting and click hit-testing.
            return Math.Abs(x2 - x1) < 5;
        }

        /// <summary>
        /// Draws a small downward triangle with its tip at yStart, then a vertical stroke down to
        /// yEnd.
        /// </summary>
        static void DrawFrameLine(PaintEventArgs e, Pen pen, int x, int yStart, int yEnd)
        {
            var path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddLines(new[]
                          {
                              new Point(x, yStart),
                              new Point(x - 3, yStart - 5),
                              new Point(x + 3, yStart - 5),
                              new Point(x, yStart),
                              new Point(x, yEnd)
                          });
            e.Graphics.DrawPath(pen, path);
        }

        /// <summary>
        /// Same shape raised by 10 pixels, used for the frame under the pointer.
        /// </summary>
        static void DrawFrameLineLarge(PaintEventArgs e, Pen pen, int x, int yStart, int yEnd)
        {
            var path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddLines(new[]
                          {
                              new Point(x, yStart - 10),
                              new Point(x - 3, yStart - 15),
                              new Point(x + 3, yStart - 15),
                              new Point(x, yStart - 10),
                              new Point(x, yEnd)
                          });
            e.Graphics.DrawPath(pen, path);
        }

        /// <summary>
        /// One stacking level of labels; RightPixel is the rightmost pixel used so far plus the
        /// gap.
        /// </summary>
        internal class TextLayer
        {
            public int LayerNumber;
            public int RightPixel;
        }

        /// <summary>
        /// Prints the value with two decimals, shifted left if it would pass the right edge, and
        /// returns the text's right edge.
        /// </summary>
        int PrintValue(Graphics graphics, Frame frame, int textX, Brush brush, int y)
        {
            string valueString = string.Format("{0:0.00}", frame.Value);
            SizeF textSize = graphics.MeasureString(valueString, DefaultFont);

            if (textX + textSize.Width > Width)
                textX = Width - (int)textSize.Width;

            graphics.DrawString(valueString, DefaultFont, brush, textX, y);

            return textX + (int)textSize.Width;
        }

        int PrintPercentage(Graphics graphics, Frame frame, int textX, Brush brush, int y)
        {
            // Position of the frame in the range as a whole percentage; e.g. 15 in 10..30 prints
            // 25%.
            string resultString = maximum != minimum ? string.Format("{0:0}%", (frame.Value - minimum)/(maximum - minimum)*100f) : "0%";
            SizeF textSize = graphics.MeasureString(resultString, DefaultFont);

            if (textX + textSize.Width > Width)
                textX = Width - (int)textSize.Width;

            graphics.DrawString(resultString, DefaultFont, brush, textX, y);

            return textX + (int)textSize.Width;
        }

        private void TimeLine_MouseMove(object sender, MouseEventArgs e)
        {
            if (dynamic == null)
                return;

            if (maximum == minimum)
                return;

            // Places the indicator 30 pixels right of the pointer, pulled back to keep a 30 pixel
            // margin at the control's right edge.
            int x = e.X + 30;
            if (x + lbIndicator.Width + 30 > Width)
                x = Width - lbIndicator.Width - 30;
            // Inverse mapping using Width: x 50 with Width 200 and range 10..30 shows 15.00.
            lbIndicator.Text = String.Format("{0:0.00}", (float)1 * e.X / Width * (maximum - minimum) + minimum);
            lbIndicator.Left = x;
            lbIndicator.Visible = true;
            mousePos = e.X;
            mouseOver = true;

            if (dragState == DragState.BeginDrag)
            {
                // The 4 pixel threshold keeps a plain click on a frame from moving it.
                if (Math.Abs(e.X - dragStartX) > 4)
                    dragState = DragState.Dragging;
            }

            if (dragState == DragState.Dragging)
            {
                float value = (float)1*e.X/Width*(maximum - minimum) + minimum;
                Frame nextFrame = dynamic.Frames[dragFrameIndex + 1];
                Frame previousFrame = dynamic.Frames[dragFrameIndex - 1];
                Frame frame = dynamic.Frames[dragFrameIndex];
                // Clamping to the neighbours keeps the frames in order. The new value is written
                // into the shared Dynamic's frame directly.
                value = Math.Max(previousFrame.Value, Math.Min(nextFrame.Value, value));
                frame.Value = value;

                Cursor.Current = Cursors.SizeWE;
            }
            Invalidate();
        }

        private void TimeLine_MouseDown(object sender, MouseEventArgs e)
        {
            if (dynamic == null)
                return;

            if (maximum == minimum)
                return;
            // The progress comes from the clicked value first. A frame within 5 pixels overrides
            // it with that exact frame, and if several are near, the last one wins.
            sliderPos = e.X;
            float value = (float)1*e.X/Width*(maximum - minimum) + minimum;
            dynamicProgress = Dynamic.GetProgress(value);
            for(int i = 0; i < dynamic.Frames.Count; i++)
            {
                // Uses Width rather than the Width-1 used when painting, so positions can differ
                // by a pixel.
                int classicPos = (int)((dynamic.Frames[i].Value - minimum) / (maximum - minimum) * Width);
                if (IsNear(classicPos, e.X))
                {
                    dynamicProgress = new DynamicProgress {FrameIndex = i};
                    // The first and last frames are never draggable.
                    if (i > 0 && i < dynamic.Frames.Count -1)
                    {
                        dragState = DragState.BeginDrag;
                        dragStartX = e.X;
                        dragFrameIndex = i;
                    }
                }
            }
            Invalidate();

            // Raised on every press, including one that starts a drag.
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        private void TimeLine_MouseUp(object sender, MouseEventArgs e)
        {
            if(dragState == DragState.Dragging)
            {
                // After a drag the progress snaps to the dragged frame.
                dynamicProgress = new DynamicProgress { FrameIndex = dragFrameIndex };
                if (ValueChanged != null)
                    ValueChanged(this, new EventArgs());
                if (FramesChanged != null)
                    FramesChanged(this, new EventArgs());
                Cursor.Current = Cursors.Default;
            }
            dragState = DragState.NotDragging;
            Invalidate();
        }

        private void FrameLine_MouseEnter(object sender, EventArgs e)
        {
            if (dynamic == null)
                return;

            // mouseOver is only set on the first move, so the hover marker waits for movement.
            lbIndicator.Visible = true;
        }

        private void FrameLine_MouseLeave(object sender, EventArgs e)
        {
            if (dynamic == null)
                return;

            lbIndicator.Visible = false;
            // Hides the indicator and clears the hover marker on the next paint.
            mouseOver = false;
            Invalidate();
        }

        enum DragState
        {
            NotDragging,
            BeginDrag,
            Dragging
        }
    }
}
