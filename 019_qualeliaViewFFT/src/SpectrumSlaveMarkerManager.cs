using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.FFT.Properties;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Handles everything that has to do with markers on the spectrum page.<br />
    /// <para />
    /// Note that all Update methods implicitly call Invalidate for the View.
    /// </summary>
    public class SpectrumSlaveMarkerManager : SlaveMarkerManager
    {
        #region Creation and Disposal

        public SpectrumSlaveMarkerManager(SlaveGraphManager manager)
            : base(manager)
        {
        }

        #endregion Creation and Disposal

        #region Private Classes

        /// <summary>
        /// A slave marker plus a boolean to indicate whether it is the upper or lower sideband.
        /// </summary>
        private class SlaveMarkerAndPosition
        {
            public SlaveMarker Marker;

            /// <summary>
            /// Position of Marker in spectrum view. True=Above / False=Below.
            /// </summary>
            public bool UpperTrueLowerFalse;

            public SlaveMarkerAndPosition(SlaveMarker m, bool upperTrueLowerFalse)
            {
                this.Marker = m;
                UpperTrueLowerFalse = upperTrueLowerFalse;
            }
        }

        #endregion Private Classes

        #region Overridden Methods

        /// <summary>
        /// Widens each precision to the larger of the base value and the main view's value for the
        /// popup curve, so the spectrum popup never shows fewer decimals than the main window.
        /// </summary>
        public override void GetPrecisions(out int xPrecision, out int yPrecision, SlaveCurve c)
        {
            base.GetPrecisions(out xPrecision, out yPrecision, c);

            int xPrecision2;
            int yPrecision2;
            manager.View.GetPrecisions(out xPrecision2, out yPrecision2, curvePopup.GetCurveId());

            xPrecision = Math.Max(xPrecision, xPrecision2);
            yPrecision = Math.Max(yPrecision, yPrecision2);
        }

        protected override List<Rectangle> GetAdditionalRectanglesToAvoidOverlap()
        {
            return ((SpectrumSlaveChart)manager.Chart).ReallyForbiddenRectanglesExternally;
        }

        public override void PaintMarkers(Graphics gfx)
        {
            base.PaintMarkers(gfx);
        }

        public override void OnPaintPopup(object sender, PaintEventArgs e)
        {
            base.OnPaintPopup(sender, e);
        }

        /// <summary>
        /// Same as for all other markers.
        /// </summary>
        protected override void InvalidatePopup()
        {
            base.InvalidatePopup();
        }

        public override double GetInitialMarkerPositionWhenEnable()
        {
            double result = base.GetInitialMarkerPositionWhenEnable();

            var xScale = manager.AbManager.TickAxis.CurrentScale;
            // Also covers a position left over from before a zoom. With a scale of 100 to 300, an
            // initial 500 becomes 200.
            if (result < xScale.Min || result > xScale.Max)
            {
                // if the marker is outside the current zoom range, make it appear in the middle.
                result = (xScale.Min + xScale.Max) / 2.0;
            }

            return result;
        }

        /// <summary>
        /// Writes the offset to every settings entry that has this id and a different value. If
        /// nothing changes, it returns before Update, so repeated drags to the same offset don't
        /// trigger a redraw.
        /// </summary>
        public void MarkerSidebandOffsetChanged(Guid id, double sidebandOffset)
        {
            bool restart = false;

            for (int i = 0; i < settings.Ids.Count; i++)
            {
                if (settings.Ids[i] == id && settings.sidebandOffset[i] != sidebandOffset)
                {
                    settings.sidebandOffset[i] = sidebandOffset;
                    restart = true;
                }
            }

            if (!restart)
                return;

            Update();

            // Without an overlay the chart itself must be repainted to show the moved sidebands.
            if (!UseOverlay)
                ((Control)manager.Chart).Invalidate();
        }

        /// <summary>
        /// Check if the MouseEvent is situated over a marker sideband or harmonic which can be moved.<br />
        /// <para />
        /// With the help of upperTrueLowerFalse the chart is able to set the special mover cursor, as it has to be aimed in another direction than usual
        /// </summary>
        public SlaveMarker MouseOverSidebandOrHarmonic(MouseEventArgs e, out bool upperTrueLowerFalse)
        {
            upperTrueLowerFalse = false;
            Point p = e.Location - manager.LayoutManager.FrontPlaneOffset;

            List<SlaveMarkerAndPosition> outerSidebandMarkers = GetOuterStaticSidebandMarkers();

            // find the first sideband marker which is hit
            bool collapsed = settings.EnableCollapsedMarkers;
            // Outer sideband markers are checked before harmonics, so where both overlap the
            // sideband wins. The out flag is only meaningful when a sideband is hit.
            foreach (SlaveMarkerAndPosition currMarkerAndPos in outerSidebandMarkers)
            {
                upperTrueLowerFalse = currMarkerAndPos.UpperTrueLowerFalse;
                SlaveMarker m = MouseOverHelp(currMarkerAndPos.Marker, collapsed, p);
                if (m != null)
                {
                    upperTrueLowerFalse = currMarkerAndPos.UpperTrueLowerFalse;
                    return m;
                }
            }

            // Harmonic hits always report false, because harmonics use the ordinary cursor
            // direction.
            upperTrueLowerFalse = false;

            // and search also in harmonic markers
            List<SlaveMarker> harmonicMarkers = GetHarmonicMarkers();
            foreach (SlaveMarker currMarker in harmonicMarkers)
            {
                SlaveMarker m = MouseOverHelp(currMarker, collapsed, p);
                if (m != null)
                    return m;
            }

            return null;
        }

        /// <summary>
        /// A hit needs the X distance to be under 4 px and the point to lie vertically between p1
        /// and p2 (p1 below, p2 above). Points are first shifted by the stack layer so the test
        /// matches where the marker is drawn. Collapsed markers are only skipped when collapsing is
        /// enabled.
        /// </summary>
        private SlaveMarker MouseOverHelp(SlaveMarker m, bool enableCollapsedMarkers, Point p)
        {
            int shift;
            Point p1 = m.p1;
            Point p2 = m.p2;
            if (markerStackLayer != null)
                markerStackLayer.ChangeMarkerPoints(m, ref p1, ref p2, out shift);

            if ((!enableCollapsedMarkers || !m.Collapsed) && Math.Abs(p1.X - p.X) < 4 && p1.Y - p.Y >= 0 && p2.Y - p.Y <= 0)
            {
                return m;
            }

            return null;
        }

        /// <summary>
        /// Return a list of all harmonic markers.
        /// </summary>
        private List<SlaveMarker> GetHarmonicMarkers()
        {
            if (visMarkers_large != null)
            {
                // A multiplier of -1, 0 or 1 marks the fundamental or a sideband, never a
                // harmonic.
                List<SlaveMarker> harmonicMarkers = visMarkers_large.FindAll(x => x.HarmonicMultiplier > 1 || x.HarmonicMultiplier < -1);

                // The marker might exist in the Boomer (=visMarkers_large), but not have been moved by the user. Then only the first occurrence should be moveable.
                List<Guid> staticMarkerIds = manager.View.GetStaticMarkerIds();
                // Iterates backwards so RemoveAt does not skip the following element.
                for (int i = harmonicMarkers.Count - 1; i >= 0; i--)
                {
                    if (!staticMarkerIds.Contains(harmonicMarkers[i].Id))
                    {
                        harmonicMarkers.RemoveAt(i);
                    }
                }

                return harmonicMarkers;
            }
            return new List<SlaveMarker>();
        }

        /// <summary>
        /// Combines sideBelow and sideAbove, only keeping the markers which are situated the most on the outside of each sideband.
        /// </summary>
        private List<SlaveMarkerAndPosition> GetOuterStaticSidebandMarkers()
        {
            List<SlaveMarkerAndPosition> markers = GetOuterStaticSidebandMarkers(sideBelow, false);
            markers.AddRange(GetOuterStaticSidebandMarkers(sideAbove, true));
            return markers;
        }

        /// <summary>
        /// Compute the static sidemarkers.<br />
        /// <para />
        /// Of all the sideband markers (which share the same id), only the most outer one's are kept.
        /// E.g. s1 +f1 ... f1 ... s2 ... -f1 s1
        /// Then the most outer ones are +f1 (below range) and s1 (above range). They are selected.
        /// </summary>
        private List<SlaveMarkerAndPosition> GetOuterStaticSidebandMarkers(List<SlaveMarker> sidebandMarkers, bool belowFalseAboveTrue)
        {
            List<SlaveMarkerAndPosition> result = new List<SlaveMarkerAndPosition>();

            // Find the id's of the static markers which should have static side-markers
            HashSet<Guid> idSet = new HashSet<Guid>();
            List<Guid> list = manager.View.GetStaticSidebandMarkerIds();
            foreach (SlaveMarker m in sidebandMarkers)
            {
                if (list.Contains(m.Id))
                    idSet.Add(m.Id);
            }

            foreach (Guid id in idSet)
            {
                List<SlaveMarker> temp = new List<SlaveMarker>();
                temp.AddRange(sidebandMarkers.FindAll(x => x.Id == id));

                // The start value is beaten by any real frequency, so the first marker always
                // becomes the candidate. The last flag only picks the direction of the comparison.
                double out_freq = belowFalseAboveTrue ? double.MinValue : double.MaxValue;
                SlaveMarker outerMarker = null;
                foreach (SlaveMarker m in temp)
                {
                    bool outer = (belowFalseAboveTrue && m.tickFreq > out_freq) || (!belowFalseAboveTrue && m.tickFreq < out_freq);
                    if (outer)
                    {
                        out_freq = m.tickFreq;
                        outerMarker = m;
                    }
                }

                if (outerMarker != null)
                {
                    result.Add(new SlaveMarkerAndPosition(outerMarker, belowFalseAboveTrue));
                }
            }

            return result;
        }

        /// <summary>
        /// When this is called, a previous call to MouseOverSidebandOrHarmonic() should already have successfully taken place.
        /// </summary>
        public void MoveSidebandOrHarmonicMarker(Point location, ref SlaveMarker movingSidebandMarker, out bool upperTrueLowerFalse)
        {
            Point p = location - manager.LayoutManager.FrontPlaneOffset;
            upperTrueLowerFalse = false;

            // Stops when the marker's id is no longer in the settings, for example when the marker
            // was removed during the drag.
            int movingSettingId = settings.Ids.IndexOf(movingSidebandMarker.Id);
            if (movingSettingId < 0)
                return;

            int multiplier = -1;
            // The multiplier is signed: negative for the lower band, positive for the upper band,
            // and scaled by the sideband count, because the outermost marker sits at count times
            // the offset.
            if (movingSidebandMarker.HarmonicMultiplier <= 1 && movingSidebandMarker.HarmonicMultiplier >= -1)
            {
                multiplier = (sideBelow.Contains(movingSidebandMarker) ? -1 : 1) * settings.sidebandCount[movingSettingId];
                if (multiplier == 0)    // When 0 sidebands, moving is not possible
                    return;
            }

            upperTrueLowerFalse = multiplier > 0;

            ScaleDouble xScale = manager.AbManager.TickAxis.CurrentScale;

            // Convert the temporary position of the mouse into a double value.
            double newPos = xScale.TransformToScale(p.X);
            // The mouse position is clamped to the visible range, so dragging off the chart can't
            // push the offset beyond what is shown.
            if (newPos < xScale.Min)
            {
                newPos = xScale.Min;
            }
            else if (newPos > xScale.Max)
            {
                newPos = xScale.Max;
            }

            double centerFreq = manager.View.GetMarkerTickValue(movingSidebandMarker.Id, manager.View.GetSelectedRecord());
            // These sentinel values and NaN mean the centre marker has no value in the selected
            // record, so no offset can be derived.
            if (centerFreq == Double.MaxValue || centerFreq == Double.MinValue || Double.IsNaN(centerFreq))
                return;

            if (movingSidebandMarker.HarmonicMultiplier >= -1 && movingSidebandMarker.HarmonicMultiplier <= 1)
            {
                // For example, a centre of 100 with 3 sidebands and the upper outer marker dragged
                // to 106 gives (106-100)/3 = 2.
                double newSidebandOffset = (newPos - centerFreq) / multiplier;
                // A negative offset means the cursor crossed the centre. The drag hands over to
                // the outer marker on the opposite side, which the caller keeps through the ref
                // parameter.
                if (newSidebandOffset < 0.0)
                {
                    SlaveMarker ssm = GetSidebandMarkerOnOtherSize(movingSidebandMarker);
                    if (ssm != null)
                    {
                        // Convert negation of the cursor position into a positive relative position, relative to the opposite marker.
                        // e.g. for visualisation: 106 - 102 = 4 , 102 - 98 = 4
                        newSidebandOffset *= -1.0;
                        movingSidebandMarker = ssm;
                    }
                    else
                    {
                        // The cursor is not yet over the centerFreq , which shares the same id as the sidebands which are being moved.
                        newSidebandOffset = 0.0;
                    }
                }

                MarkerSidebandOffsetChanged(movingSidebandMarker.Id, newSidebandOffset);

                return;
            }

            int newHarmonicMultiplier = movingSidebandMarker.HarmonicMultiplier;
            double newFreq;

            // Inverts the harmonic's position to get the fundamental. An upper harmonic ×3 at 300
            // gives 100. A negative multiplier, -n, stands for the fundamental divided by n, so 25
            // with -4 gives 100.
            if (newHarmonicMultiplier > 1)
            {
                newFreq = newPos / newHarmonicMultiplier;
            }
            else
            {
                newFreq = newPos * (-newHarmonicMultiplier);
            }
            if (IsInteractiveMarker(movingSidebandMarker.Id))
            {
                MoveInteractiveMarker(newFreq, true);
            }
            else
            {
                MoveMarker(movingSidebandMarker.Id, newFreq, true);
            }
        }

        /// <summary>
        /// Returns the outermost marker with the same id on the opposite band: the lowest one
        /// below, or the highest one above. Returns null if that band holds none.
        /// </summary>
        private SlaveMarker GetSidebandMarkerOnOtherSize(SlaveMarker outerSidebandMarker)
        {
            bool above = sideAbove.Contains(outerSidebandMarker);
            List<SlaveMarker> temp = above ? sideBelow.FindAll(x => x.Id == outerSidebandMarker.Id) :
                sideAbove.FindAll(x => x.Id == outerSidebandMarker.Id);

            SlaveMarker result = null;
            double out_freq = above ? double.MaxValue : double.MinValue;
            foreach (SlaveMarker m in temp)
            {
                bool outer = (!above && m.tickFreq > out_freq) || (above && m.tickFreq < out_freq);
                if (outer)
                {
                    out_freq = m.tickFreq;
                    result = m;
                }
            }

            return result;
        }

        public void MoveSidebandOrHarmonicMarker(MouseEventArgs e, ref SlaveMarker movingSidebandMarker, out bool upperTrueLowerFalse)
        {
            MoveSidebandOrHarmonicMarker(e.Location, ref movingSidebandMarker, out upperTrueLowerFalse);
        }

        public string GetSidebandTooltip(Guid id, bool upperTrueLowerFalse)
        {
            string resultStr = string.Empty;

            double sidebandOffset = manager.View.GetSidebandOffset(id, manager.View.GetSelectedRecord());
            int sidebandCount = manager.MarkerManager.GetSidebandCount(id);
            // Returns an empty string when there is no valid offset for the selected record or no
            // sidebands exist.
            if (double.IsNaN(sidebandOffset) || sidebandCount == 0)
                return string.Empty;

            string beginString = upperTrueLowerFalse ? "+" : "-";
            resultStr += beginString;
            // A count of 1 is shown without a multiplier prefix, as in "+2.5 Hz" versus "+3x 2.5
            // Hz".
            if (sidebandCount > 1)
                resultStr += sidebandCount.ToString() + "x ";

            resultStr += SpectrumSlaveChart.FormatDouble(sidebandOffset, false);

            string unit = manager.AbManager.BaseAxis.ValueUnit;
            if (!string.IsNullOrEmpty(unit))
                resultStr += " " + unit;

            return resultStr;
        }

        #endregion Overridden Methods
    }
}
