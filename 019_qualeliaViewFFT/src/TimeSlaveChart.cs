/*
 * Draws boxed text labels showing average, min, max, RMS and crest values over a time slave chart,
 * and tracks the box under the mouse. PaintExtra clears the per-curve dictionary and runs two
 * passes over the curves. The first pass (PaintAlmostLast) collects each curve's enabled
 * parameters from the last TimeInformation entry, sorted by value from largest down. The second
 * pass (PaintVeryLast) lays out and draws the boxes and records their rectangles, using the shared
 * mostRightPixelX so each later curve's boxes start further right. OnMouseMove hit-tests the
 * recorded rectangles to set tpwvToHighLight, and Delete turns off that parameter's show flag in
 * the AcManager settings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    /// <summary>
    /// One parameter value of one curve plus its layout result. Text, TextRectangle and Drawn are
    /// filled in only when PaintVeryLast draws the box.
    /// </summary>
    public class TimeParameterWithValue : IComparable
    {
        public TimeParameter TimeParameter;
        public double Value;
        /// <summary>
        /// Stays Rectangle.Empty unless the box was drawn in the latest layout. Hit-testing and
        /// ReallyForbiddenRectanglesExternally read it.
        /// </summary>
        public Rectangle TextRectangle;
        public string Text;
        public bool Drawn;
        public Guid CurveId;

        public TimeParameterWithValue(TimeParameter timePar, double value, Guid curveId)
        {
            Value = value;
            TimeParameter = timePar;
            Drawn = false;
            Text = null;
            TextRectangle = Rectangle.Empty;
            CurveId = curveId;
        }

        /// <summary>
        /// Orders by Value alone, so List.Sort gives ascending values. A null argument sorts before
        /// any instance, and any other type throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }
            TimeParameterWithValue other = obj as TimeParameterWithValue;
            if (other != null)
            {
                return Value.CompareTo(other.Value);
            }
            else
            {
                throw new ArgumentException("Object not TimeParameterWithValue");
            }
        }

        /// <summary>
        /// Compares every field. OnMouseMove uses it to skip repaints while the same box stays
        /// under the mouse, and a null argument returns false.
        /// </summary>
        public bool EqualsAllFieldsTheSame(TimeParameterWithValue other)
        {
            if (other == null)
            {
                return false;
            }
            return TimeParameter.Equals(other.TimeParameter) &&
            Value == other.Value &&
            TextRectangle.Equals(other.TextRectangle) &&
            Text.Equals(other.Text) &&
            Drawn == other.Drawn &&
            CurveId.Equals(other.CurveId);
        }
    }

    /// <summary>
    /// Keeps the box layout from the latest paint for mouse hit-testing and for
    /// ReallyForbiddenRectanglesExternally.
    /// </summary>
    class TimeSlaveChart : SlaveChart
    {
        /// <summary>
        /// Smallest x a box may start at.
        /// </summary>
        private int pixelOffSetFromLeft = 20;
        /// <summary>
        /// A box whose top lies less than this many pixels below the previous box's bottom is
        /// shifted right.
        /// </summary>
        private int deltaYMinDifference = 12;
        /// <summary>
        /// Horizontal gap used when shifting an overlapping box. Twice this value separates one
        /// curve's boxes from the previous curve's.
        /// </summary>
        private int deltaXMinDifference = 24;
        /// <summary>
        /// Rightmost box edge reached by the curves laid out so far in the current paint.
        /// PaintExtra resets it to 0.
        /// </summary>
        private int mostRightPixelX;
        /// <summary>
        /// Curve id to parameter entries, rebuilt on every PaintExtra.
        /// </summary>
        private Dictionary<Guid, List<TimeParameterWithValue>> dictionaryWithParametersValues = new Dictionary<Guid, List<TimeParameterWithValue>>();
        /// <summary>
        /// Entry whose box is under the mouse, or null. Delete acts on it.
        /// </summary>
        private TimeParameterWithValue tpwvToHighLight;
        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseLeave. PaintExtra re-runs the hover test only
        /// while it is true.
        /// </summary>
        private bool bMouseOverControl;

        public TimeSlaveChart(SlaveGraphManager slaveManager)
            : base(slaveManager)
        {

        }

        /// <summary>
        /// Builds a new list of every drawn box rectangle from the latest paint, skipping entries
        /// left at Rectangle.Empty.
        /// </summary>
        public List<Rectangle> ReallyForbiddenRectanglesExternally
        {
            get
            {
                List<Rectangle> returnList = new List<Rectangle>();
                foreach (Guid id in dictionaryWithParametersValues.Keys)
                {
                    List<TimeParameterWithValue> curveTimeParValuesList = dictionaryWithParametersValues[id];
                    foreach (TimeParameterWithValue tpwv in curveTimeParValuesList)
                    {
                        if (!tpwv.TextRectangle.Equals(Rectangle.Empty))
                        {
                            returnList.Add(tpwv.TextRectangle);
                        }
                    }
                }
                return returnList;
            }
        }

        #region Drag

        /// <summary>
        /// The drag overrides only forward to SlaveChart.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragLeave(System.EventArgs e)
        {
            base.OnDragLeave(e);
        }

        protected override void OnDragOver(DragEventArgs drgevenOndragOvert)
        {
            base.OnDragOver(drgevenOndragOvert);
        }

        #endregion

        /// <summary>
        /// Hit-tests the boxes only when no drag line is being dragged and the base did not set a
        /// resize cursor. The legend must also not have consumed the move.
        /// </summary>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e, ref Cursor newCursor)
        {
            base.OnMouseMove(e, ref newCursor);

            if (slaveManager.View.IsDraggingDragLine())
                return;

            if (newCursor != Cursors.SizeWE && newCursor != Cursors.SizeNS && newCursor != Cursors.VSplit
                && !slaveManager.Legend.MouseMove(e))
            {
                Point mousePoint = e.Location;
                // Stops at the first curve with a box under the mouse. The highlight is cleared
                // only when no curve has a box under the mouse.
                foreach (Guid id in dictionaryWithParametersValues.Keys)
                {
                    List<TimeParameterWithValue> curveTimeParValuesList = dictionaryWithParametersValues[id];
                    TimeParameterWithValue newTpwvToHighlight = null;
                    foreach (TimeParameterWithValue tpwv in curveTimeParValuesList)
                    {
                        if (tpwv.TextRectangle.Contains(mousePoint))
                        {
                            newTpwvToHighlight = tpwv;
                            break;
                        }
                    }
                    if (newTpwvToHighlight != null)
                    {
                        // Replaces whatever cursor the base chose while a box is under the mouse.
                        newCursor = Cursors.Arrow;
                        if (!newTpwvToHighlight.EqualsAllFieldsTheSame(tpwvToHighLight))
                        {
                            tpwvToHighLight = newTpwvToHighlight;
                            this.Invalidate();
                        }
                        return;
                    }
                }

                // Nothing was hit, so a repaint happens only if a highlight existed before.
                if (tpwvToHighLight != null)
                {
                    this.Invalidate();
                }
                tpwvToHighLight = null;
            }
        }

        /// <summary>
        /// Clears the hover state, repainting only if a box was highlighted. Moves the inherited
        /// lastMouseLocation to a point no mouse event can report, and notifies the additional
        /// legend when one exists.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            bMouseOverControl = false;
            base.OnMouseLeave(e);
            if (tpwvToHighLight != null)
            {
                tpwvToHighLight = null;
                this.Invalidate();
            }
            lastMouseLocation = new Point(Int32.MinValue, Int32.MinValue);

            slaveManager.AdditionalLegend?.OnMouseMove();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            bMouseOverControl = true;
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Adds only the Show marker toggle and a separator after the base items.
        /// </summary>
        protected override void AddOtherToContextMenuStrip()
        {
            base.AddOtherToContextMenuStrip();
            
            ToolStripMenuItem markerMenuItem = new ToolStripMenuItem(Properties.Resources.ShowMarker, null, ShowMarkerClick);

            markerMenuItem.Checked = slaveManager.MarkerManager.Enabled;

            menu.Items.Add(markerMenuItem);

            menu.Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// Flips the marker manager's Enabled flag without moving the marker first.
        /// </summary>
        private void ShowMarkerClick(object sender, EventArgs e)
        {
            slaveManager.MarkerManager.Enabled = !slaveManager.MarkerManager.Enabled;

            slaveManager.View.UpdateToolbarDependingOnSelection();
        }

        /// <summary>
        /// Saves the graphics clip and transform, draws all labels in the shifted plane space, and
        /// restores the saved state. It then replays a mouse move so the highlight matches the new
        /// rectangles.
        /// </summary>
        protected override void PaintExtra(Graphics gfx)
        {
            Region clipBackUp = gfx.Clip.Clone();
            Matrix matrix = gfx.Transform;
            Size planeSize = slaveManager.LayoutManager.PlaneSize;
            
            Matrix newMatrix = matrix.Clone();
            //Shift parameters one plane down
            Size planeOffset = slaveManager.LayoutManager.GetPlaneOffset(0);
            newMatrix.Translate(planeOffset.Width, planeOffset.Height);

            // Entries from the previous paint are dropped, so hover hits and forbidden rectangles
            // reflect only this layout.
            dictionaryWithParametersValues.Clear();
            mostRightPixelX = 0;
            foreach (SlaveCurve curve in (slaveManager.AcManager as TimeSlaveAcManager).CurvesOrderedByTimeLengthPerCalculation)
            {
                gfx.Transform = newMatrix;
                // Clips to the plane rectangle in the translated space, so boxes are cut off at
                // the plane's edges. Each iteration restores the saved clip and transform
                // afterwards.
                gfx.SetClip(new Region(new Rectangle(Point.Empty, planeSize)), CombineMode.Intersect);

                PaintAlmostLast(gfx, curve);

                gfx.Clip = clipBackUp;
                gfx.Transform = matrix;
            }
            // The second pass indexes the dictionary by curve id and relies on the first pass
            // having added that key. Curves are laid out in this order, so mostRightPixelX grows
            // along it.
            foreach (SlaveCurve curve in (slaveManager.AcManager as TimeSlaveAcManager).CurvesOrderedByTimeLengthPerCalculation)
            {
                gfx.Transform = newMatrix;
                gfx.SetClip(new Region(new Rectangle(Point.Empty, planeSize)), CombineMode.Intersect);

                PaintVeryLast(gfx, curve);

                gfx.Clip = clipBackUp;
                gfx.Transform = matrix;
            }
            gfx.Clip = clipBackUp;
            gfx.Transform = matrix;

            // The cursor position is converted to client coordinates so the synthetic move matches
            // real mouse events.
            Point currPoint = PointToClient(Cursor.Position);
            MouseEventArgs mouse = new MouseEventArgs(MouseButtons.None, 0, currPoint.X, currPoint.Y, 0);

            if (bMouseOverControl)
                OnMouseMove(mouse);
        }

        /// <summary>
        /// Adds an entry for each parameter that is active in the last TimeInformation and enabled
        /// in the AcManager settings. A curve without time information keeps an empty list and gets
        /// no boxes.
        /// </summary>
        public void PaintAlmostLast(Graphics gfx, SlaveCurve curve)
        {
            TimeSlaveCurveData curveData = curve.PaintData as TimeSlaveCurveData;
            if (curveData == null)
            {
                return;
            }

            Guid keyGuid = curve.GetCurveId();
            if (!dictionaryWithParametersValues.ContainsKey(keyGuid))
            {
                dictionaryWithParametersValues.Add(keyGuid, new List<TimeParameterWithValue>());
            }
            List<TimeParameterWithValue> curveTimeParValuesList = dictionaryWithParametersValues[keyGuid];
            TimeSlaveAcSettings settings = slaveManager.AcManager.CreateSettings() as TimeSlaveAcSettings;

            ResultInformation fftInformation = curveData.FFTInformation;
            if (fftInformation.TimeInformations == null || fftInformation.TimeInformations.Count == 0)
            {
                return;
            }
            qualelia.FFT.Managed.TimeInformation info = fftInformation.TimeInformations[fftInformation.TimeInformations.Count-1];
            if (info.averageActive && settings.showAverage)
            {
                curveTimeParValuesList.Add(new TimeParameterWithValue(TimeParameter.Average, info.average, keyGuid));
            }
            if (info.minActive && settings.showMin)
            {
                curveTimeParValuesList.Add(new TimeParameterWithValue(TimeParameter.Min, info.min, keyGuid));
            }
            if (info.maxActive && settings.showMax)
            {
                curveTimeParValuesList.Add(new TimeParameterWithValue(TimeParameter.Max, info.max, keyGuid));
            }
            if (info.rmsActive && settings.showRMS)
            {
                curveTimeParValuesList.Add(new TimeParameterWithValue(TimeParameter.RMS, info.rms, keyGuid));
            }
            if (info.crestActive && settings.showCrest)
            {
                curveTimeParValuesList.Add(new TimeParameterWithValue(TimeParameter.Crest, info.crest, keyGuid));
            }
            // Sort plus Reverse gives descending values. Example: max 2, average 0.5, min -1 are
            // laid out in that order, each compared with the box before it.
            curveTimeParValuesList.Sort();
            curveTimeParValuesList.Reverse();
            
            Color markedColor = Color.Black;
            int colorIndex = curve.ColorIndex;
            Color col = slaveManager.ResourceSettings.colorPool[colorIndex];
            Font font = slaveManager.ResourceSettings.fontTimeParameters;

            ScaleDouble base_scale = slaveManager.AbManager.BaseAxis.CurrentScale;
            double baseMin = base_scale.Min;
            double baseMax = Math.Min(base_scale.Max, curve.GetMaxBase());
            base_scale.TransformToPixel(baseMin);
            base_scale.TransformToPixel(baseMax);

            ScaleDouble val_scale = slaveManager.AcManager.GetFirstValueAxis().CurrentScale;
            double maxVal = val_scale.Max;
            double minVal = val_scale.Min;
            val_scale.TransformToPixel(minVal);
            val_scale.TransformToPixel(maxVal);       

        }

        /// <summary>
        /// Lays out this curve's boxes in a column starting 2 * deltaXMinDifference right of
        /// mostRightPixelX. Each box is centred vertically on its value's pixel and shifted right
        /// when it would crowd the previous box. A box is drawn only if it ends left of the curve's
        /// last base pixel.
        /// </summary>
        public void PaintVeryLast(Graphics gfx, SlaveCurve curve)
        {
            // The column start also seeds the running right edge, so a curve that draws nothing
            // still advances the next curve. Example: 0 gives 48 here, and 96 for the following
            // curve.
            int tempmostRightPixelX = mostRightPixelX + 2 * deltaXMinDifference;
            // defLeftY is the x coordinate where this curve's column starts.
            int defLeftY = tempmostRightPixelX;
            TimeSlaveCurveData curveData = curve.PaintData as TimeSlaveCurveData;
            if (curveData == null)
            {
                return;
            }

            // Throws if PaintAlmostLast did not add this curve's key.
            List<TimeParameterWithValue> curveTimeParValuesList = dictionaryWithParametersValues[curve.GetCurveId()];
            int colorIndex = curve.ColorIndex;
            Color col = slaveManager.ResourceSettings.colorPool[colorIndex];

            Color forecol = slaveManager.ResourceSettings.foreColor;
            Font font = slaveManager.ResourceSettings.fontTimeParameters;
            // The brush is created per call and disposed at the end, while the pen comes from the
            // resource manager.
            SolidBrush backBrush = new SolidBrush(slaveManager.ResourceSettings.backColor);


            ScaleDouble base_scale = slaveManager.AbManager.BaseAxis.CurrentScale;
            double baseMin = base_scale.Min;
            double baseMax = Math.Min(base_scale.Max, curve.GetMaxBase());
            base_scale.TransformToPixel(baseMin);
            // maxX is the right limit for boxes: the pixel of the smaller of the axis maximum and
            // the curve's own maximum base.
            int maxX = base_scale.TransformToPixel(baseMax);

            ScaleDouble val_scale = slaveManager.AcManager.GetFirstValueAxis().CurrentScale;
            double maxVal = val_scale.Max;
            double minVal = val_scale.Min;
            val_scale.TransformToPixel(minVal);
            val_scale.TransformToPixel(maxVal);

            Pen penLine = slaveManager.ResourceManager.ManagedPen(forecol);

            // (0, 0) stands for no box drawn yet for this curve.
            Point lastLeft = new Point(0, 0);
            foreach (TimeParameterWithValue par in curveTimeParValuesList)
            {            
                // Resetting first leaves skipped entries with no hit area.
                par.TextRectangle = Rectangle.Empty;
                // Strict bounds, so a value equal to the axis minimum or maximum gets no box.
                if (par.Value < maxVal && par.Value > minVal)
                {
                    int y = val_scale.TransformToPixel(par.Value);
                    // Rounds to five decimals and formats with the current culture: 0.1234567
                    // becomes 0.12346.
                    string valueString = Math.Round(par.Value, 5).ToString();//No stringformat
                    string str = GetText(par) + " = " + valueString;

                    // Printing measures with GDI+ and the screen with TextRenderer, matching the
                    // drawing call used below.
                    SizeF stringSize = (Printing)?gfx.MeasureString(str, font):TextRenderer.MeasureText(str, font);
                    // Example: y 100 and text height 14 give top 93. The top is clamped to 0 and x
                    // to at least pixelOffSetFromLeft.
                    Point upperLeft = new Point(Math.Max(pixelOffSetFromLeft, defLeftY), Math.Max(0, (int)(y - stringSize.Height / 2)));
                    Rectangle drawableRectangle = new Rectangle(upperLeft, Size.Ceiling(stringSize));
                    if (lastLeft.X != 0 && lastLeft.Y != 0)
                    {
                        // Example: previous bottom 105 and right 150, new top 110. Since 105 + 12
                        // > 110, X becomes 150 + 24 = 174, and the box keeps its y.
                        if (lastLeft.Y + deltaYMinDifference > drawableRectangle.Y)
                        {
                            drawableRectangle.X = lastLeft.X + deltaXMinDifference;
                        }
                    }

                    // A box passing maxX is skipped and does not become lastLeft, so the next box
                    // is compared with the last drawn one.
                    if (drawableRectangle.Right <= maxX)
                    {
                        lastLeft = new Point(drawableRectangle.Right, drawableRectangle.Bottom);
                        if (drawableRectangle.Right > tempmostRightPixelX)
                        {
                            tempmostRightPixelX = drawableRectangle.Right;
                        }
                        gfx.FillRectangle(backBrush, drawableRectangle);
                        gfx.DrawRectangle(penLine, drawableRectangle);
                        if(!Printing)
                            TextRenderer.DrawText(gfx, str, font, drawableRectangle, col);
                        else
                            gfx.DrawString(str, font, slaveManager.ResourceManager.ManagedBrush(col, false), drawableRectangle);

                        par.Text = str;
                        par.TextRectangle = drawableRectangle;
                        par.Drawn = true;
                    }
                }
            }
            // The next curve's column starts from this edge.
            mostRightPixelX = tempmostRightPixelX;
            backBrush.Dispose();
        }

        /// <summary>
        /// Returns the resource label for the parameter and throws for any value not handled by the
        /// switch.
        /// </summary>
        private string GetText(TimeParameterWithValue timeParWithValue)
        {
            switch(timeParWithValue.TimeParameter)
            {
                case TimeParameter.Min:
                    return qualelia.View.FFT.Properties.Resources.Min;
                case TimeParameter.Max:
                    return  qualelia.View.FFT.Properties.Resources.Max;
                case TimeParameter.Average:
                    return qualelia.View.FFT.Properties.Resources.Average;
                case TimeParameter.Crest:
                    return qualelia.View.FFT.Properties.Resources.Crest;
                case TimeParameter.RMS:
                    return qualelia.View.FFT.Properties.Resources.RMS;
                default:
                    throw new Exception("GetText in Painter exception");
            }
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Delete turns off the highlighted parameter's show flag and applies the settings. The
            // next PaintAlmostLast then leaves that parameter out for every curve.
            if (e.KeyCode == Keys.Delete && tpwvToHighLight != null)
            {
                TimeSlaveAcSettings settings = slaveManager.AcManager.CreateSettings() as TimeSlaveAcSettings;
                switch (tpwvToHighLight.TimeParameter)
                {
                    case TimeParameter.Average:
                        settings.showAverage = false;
                        break;
                    case TimeParameter.Min:
                        settings.showMin = false;
                        break;
                    case TimeParameter.Max:
                        settings.showMax = false;
                        break;
                    case TimeParameter.Crest:
                        settings.showCrest = false;
                        break;
                    case TimeParameter.RMS:
                        settings.showRMS = false;
                        break;
                }
                slaveManager.AcManager.ApplySettings(settings, new SettingsActions(false, false));
                this.Invalidate();
                tpwvToHighLight = null;
            }
        }

    }
}
