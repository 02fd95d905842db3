/*
 * Keeps value axes and the curves drawn against them in step, and lays out and paints the tick
 * labels of each axis. AvCManager holds one grouping in four forms: the ordered axes list, the
 * flat curves list, and two dictionaries mapping each curve to its axis and each axis to its
 * ordered curves. The flat list and the top-left/bottom-right axis lists are caches that are
 * rebuilt lazily, when read, after the curvesChanged or axesChanged flags are set. Every change
 * (add, remove, swap, clear, load) updates the maps first and then calls back into ScopeManager
 * for the trigger curve, grid source and layout. AxisLayout.DoLayout computes ticks and the axis
 * thickness, and it must run before Paint, because ticks is only filled there.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using activGraphEng;
using System.Xml;
using qualelia.Client.Data;

namespace qualelia.View.selleTro
{
    // Axis <--> Curve manager
    internal class AvCManager
    {
        /// <summary>
        /// Owning scope; source of host, resources, trigger, view, overlays and the layout calls
        /// made after every change.
        /// </summary>
        private ScopeManager manager;

        /// <summary>
        /// Flat list of every curve. After a rebuild it is in axis order, then per-axis list order.
        /// </summary>
        private List<Curve> curves;
        /// <summary>
        /// When true, the Curves getter regroups curves from axes and axisToCurves before returning
        /// it.
        /// </summary>
        private bool curvesChanged;

        /// <summary>
        /// Order here drives the flattened curve order, the order of saved AvCPair elements and the
        /// reversed top/bottom lists.
        /// </summary>
        private List<AxisValue> axes;
        /// <summary>
        /// When true, the next read of TopLeftAxes or BottomRightAxes repartitions axes by
        /// Layout.Pos.
        /// </summary>
        private bool axesChanged;

        /// <summary>
        /// Cached partitions of axes, each held in reverse of axes order.
        /// </summary>
        private List<Axis> topLeftAxes;
        private List<Axis> bottomRightAxes;

        /// <summary>
        /// Each curve maps to the one axis whose list in axisToCurves holds it.
        /// </summary>
        private Dictionary<Curve, AxisValue> curveToAxis;
        /// <summary>
        /// Ordered curves per axis; the first curve's color becomes the axis color in
        /// SetAutoColors, Remove and Swap.
        /// </summary>
        private Dictionary<AxisValue, List<Curve>> axisToCurves;

        public AvCManager(ScopeManager manager)
        {
            this.manager = manager;
            curves = new List<Curve>();
            axes = new List<AxisValue>();
            topLeftAxes = new List<Axis>();
            bottomRightAxes = new List<Axis>();
            curveToAxis = new Dictionary<Curve, AxisValue>();
            axisToCurves = new Dictionary<AxisValue, List<Curve>>();
        }

        /// <summary>
        /// Returns the lowest color index not used by any curve, e.g. used colors {0,1,3} give 2
        /// and {0,1,2} give 3. Reads the field directly: only membership matters, and the result is
        /// sorted anyway.
        /// </summary>
        private int NewColorIndex()
        {
            //if no curves
            if ((curves.Count == 0) || (curves.Count >= ResourcesSettings.NrSupportedColors))
            {
                // With no curves, or with the palette fully used by count, color 0 is reused.
                return 0;
            }

            //create a list of used colors
            List<int> colors = new List<int>();
            // Duplicates are dropped so that position i can equal value i; [0,0,1] would otherwise
            // report 1 as free.
            foreach (var curve in curves)
                if (colors.IndexOf(curve.ColorIndex) == -1)
                    colors.Add(curve.ColorIndex);
            // After sorting, colors[i] == i holds up to the first unused index.
            colors.Sort();

            //check if we can find a gap
            for (int i = 0; i < colors.Count; i++)
            {
                // The first position whose value is not i marks i as unused, e.g. [0,2] gives 1.
                if (i != colors[i])
                    return i;
            }

            //no gaps, so return next acceptable color:

            return colors.Count;
        }

        /// <summary>
        /// Colors curves 0..N-1 in Curves order (rebuilt first if stale) and colors the rest 0.
        /// With 8 supported colors and 10 curves: 0..7, then 0, 0. Each axis then takes its first
        /// curve's color.
        /// </summary>
        public void SetAutoColors()
        {
            List<Curve> cs = Curves;

            int i;
            for (i = 0; i < cs.Count && i < ResourcesSettings.NrSupportedColors; i++)
                cs[i].ColorIndex = i;

            for (; i < cs.Count; i++)
                cs[i].ColorIndex = 0;
            // Indexing [0] relies on every axis keeping at least one curve; Remove(Curve) drops an
            // axis whose list empties.
            foreach (AxisValue avalue in axes)
                avalue.ColorIndex = axisToCurves[avalue][0].ColorIndex;
        }

        /// <summary>
        /// Converts timeRef from sample time to system time, then lets every non-manual, non-zoomed
        /// axis autoscale. Returns true if a caller-supplied or newly found width change needs a
        /// full relayout.
        /// </summary>
        public bool DynAutoScale(bool layoutRequired, long timeRef)
        {
            long timeSys = manager.Host.TimeSynchronizer.SampleToSystem(timeRef);
            foreach (AxisValue avalue in axes)
            {
                // Manual axes keep their range.
                if (avalue.Mode == AxisValueMode.Manual) continue;
                // The && order means DynAutoScale still runs on each eligible axis. Only the
                // per-axis relayout and redraw are skipped once layoutRequired is true.
                if (!avalue.IsZoomed && avalue.DynAutoScale(avalue.Mode, timeSys) && !layoutRequired)
                {
                    Graphics gfx = ((Control)avalue.Control).CreateGraphics();

                    // DoLayout returns the thickness the new ticks need; if it differs from the
                    // current width, the scope must be laid out again.
                    layoutRequired = avalue.Control.LocalWidth != avalue.Layout.DoLayout(gfx, avalue.Scale);

                    ((Control)avalue.Control).Invalidate();
                    // Graphics from CreateGraphics is released here; ticks and the returned width
                    // stay stored in the layout.
                    gfx.Dispose();

                    // The trigger overlays follow the trigger axis scale, so they are refreshed
                    // whenever that scale changes.
                    if (avalue == manager.Trigger.TriggerAxis)
                        manager.OverlayManager.UpdateTriggerOverlays(false, true);
                }
            }
            return layoutRequired;
        }

        /// <summary>
        /// Autoscales every non-zoomed axis from memory, whatever its Mode. hasAutoScaled reports
        /// that some scale changed; the return value reports that some axis width changed.
        /// </summary>
        public bool MemAutoScale(out bool hasAutoScaled)
        {
            hasAutoScaled = false;
            bool layoutRequired = false;
            foreach (AxisValue avalue in axes)
            {
                if ( !avalue.IsZoomed && avalue.MemAutoScale())
                {
                    hasAutoScaled = true;
                    Graphics gfx = ((Control)avalue.Control).CreateGraphics();

                    layoutRequired = layoutRequired || avalue.Control.LocalWidth != avalue.Layout.DoLayout(gfx, avalue.Scale);
                    ((Control)avalue.Control).Invalidate();
                    gfx.Dispose();

                    if (avalue == manager.Trigger.TriggerAxis)
                        manager.OverlayManager.UpdateTriggerOverlays(false, true);
                }
            }

            return layoutRequired;
        }

        /// <summary>
        /// Only marks the partitions stale; call after changing an axis Layout.Pos so that the next
        /// TopLeftAxes/BottomRightAxes read repartitions.
        /// </summary>
        public void UpdateAxisPlacement()
        {
            axesChanged = true;
        }




        /// <summary>
        /// Pass-throughs to the owning manager, so the curves and axes built with this instance can
        /// reach shared services.
        /// </summary>
        public qualelia.Client.View.IViewHost Host
        {
            get { return manager.Host; }
        }

        public Resources Res
        {
            get { return manager.Res; }
        }

        public ScopeLayoutSettings LaySettings
        {
            get { return manager.LaySettings; }
        }

        public ScopeManager ScopeManager
        {
            get { return manager; }
        }

        /// <summary>
        /// Concatenates each axis's curve list in axes order, e.g. axes A[c1,c3], B[c2] give c1,
        /// c3, c2. Returns the live list, so changing it changes this manager's state.
        /// </summary>
        public List<Curve> Curves
        {
            get
            {
                if (curvesChanged)
                {
                    // The same list instance is reused, so earlier references see the regrouped
                    // contents.
                    curves.Clear();
                    foreach (AxisValue avalue in axes)
                        curves.AddRange(axisToCurves[avalue]);
                    curvesChanged = false;
                }
                return curves;
            }
        }

        /// <summary>
        /// Any Pos other than TopLeft lands in bottomRightAxes. For example, axes [A(TopLeft),
        /// B(BottomRight), C(TopLeft)] give topLeft [C, A] and bottomRight [B].
        /// </summary>
        private void UpdateTopBottomAxes()
        {
            topLeftAxes.Clear();
            bottomRightAxes.Clear();

            // To make sure the legenda's of the axes are in the same order as the axes,
            // we loop over the axes list backwards -> The legendas are added with .Insert(0,...)
            for (int i = axes.Count - 1; i >= 0; i--)
            {
                if (axes[i].Layout.Pos == Position.TopLeft)
                    topLeftAxes.Add(axes[i]);
                else
                    bottomRightAxes.Add(axes[i]);
            }
        }

        /// <summary>
        /// One UpdateTopBottomAxes call fills both lists, so reading either property clears the
        /// flag for both.
        /// </summary>
        public List<Axis> TopLeftAxes
        {
            get
            {
                if (axesChanged)
                {
                    UpdateTopBottomAxes();
                    axesChanged = false;
                }
                return topLeftAxes;
            }
        }

        public List<Axis> BottomRightAxes
        {
            get
            {
                if (axesChanged)
                {
                    UpdateTopBottomAxes();
                    axesChanged = false;
                }
                return bottomRightAxes;
            }
        }

        /// <summary>
        /// Live list; changes made through it bypass axesChanged and the maps.
        /// </summary>
        public List<AxisValue> ValueAxes
        {
            get { return axes; }
        }

        public AxisValue FirstValueAxis
        {
            get
            {
                if (axes.Count == 0) return null;
                return axes[0];
            }
        }
        /// <summary>
        /// True only if c is the first curve of vAxis. An unknown axis gives false instead of an
        /// exception.
        /// </summary>
        public bool IsFirst(Curve c, AxisValue vAxis)
        {
            return axisToCurves.ContainsKey(vAxis) && axisToCurves[vAxis] != null && axisToCurves[vAxis].IndexOf(c) == 0;
        }

        /// <summary>
        /// True when vAxis is the only axis on its side. Goes through the cached properties, so
        /// stale partitions are refreshed first.
        /// </summary>
        public bool IsAlone(AxisValue vAxis)
        {
            if (vAxis.Layout.Pos == Position.TopLeft) return TopLeftAxes.Count == 1;
            return BottomRightAxes.Count == 1;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a curve not held here; the same
        /// holds in GetCurves for an unknown axis.
        /// </summary>
        public AxisValue GetValueAxis(Curve curve)
        {
            return curveToAxis[curve];
        }

        public List<Curve> GetCurves(AxisValue vAxis)
        {
            return axisToCurves[vAxis];
        }

        /// <summary>
        /// Creates a curve on its own new axis that shares its color index. Because the new axis is
        /// last in axes, appending the curve to curves keeps the flattened order without a rebuild.
        /// The axis control is added inside SuspendLayout/ResumeLayout.
        /// </summary>
        public void AddCurve(string signalId)
        {
            int colorIndex = NewColorIndex();

            // add curve and axis
            Curve curve = new Curve(this, CurveSettings.LoadFromRegistry(signalId, colorIndex, manager.ChannelParser), true);
            curves.Add(curve);
            AxisValue vAxis = new AxisValue(this, colorIndex);
            axes.Add(vAxis);
            curveToAxis.Add(curve, vAxis);
            axisToCurves.Add(vAxis, new List<Curve>(new Curve[] { curve }));
            // The new axis is not yet in either side list.
            axesChanged = true;

            // update
            if (curves.Count == 1) manager.Trigger.TriggerCurve = curve;
            manager.SuspendLayout();
            manager.OnCurveAdded();
            manager.View.SignalGrid.UpdateGridSource();
            ((Control)manager).Controls.Add((Control)vAxis.Control);

            // The whole view is laid out when its splitter sizes itself; otherwise only the scope
            // is.
            if (manager.View.SplitterAutoSizes)
                manager.View.DoLayout();
            else
                manager.DoLayout();
            manager.ResumeLayout();
        }

        /// <summary>
        /// Appends a curve to an existing axis, which must already be in axisToCurves or the
        /// indexer throws. The axis color is left alone because the new curve is never first. No
        /// control is added and the trigger is unchanged.
        /// </summary>
        public void AddCurve(string signalId, AxisValue vAxis)
        {
            int colorIndex = NewColorIndex();

            // add curve
            Curve curve = new Curve(this, CurveSettings.LoadFromRegistry(signalId, colorIndex, manager.ChannelParser), true);
            curves.Add(curve);
            curveToAxis.Add(curve, vAxis);
            axisToCurves[vAxis].Add(curve);
            // The curve was appended at the end of the flat list but belongs inside vAxis's group,
            // so the next Curves read regroups it.
            curvesChanged = true;

            // update
            manager.OnCurveAdded();
            manager.View.SignalGrid.UpdateGridSource();
            if (manager.View.SplitterAutoSizes)
                manager.View.DoLayout();
        }

        /// <summary>
        /// Ignores null. If the curve was its axis's last one, the axis removal path takes over,
        /// and both OnValueAxisRemoved and OnCurveRemoved are raised.
        /// </summary>
        public void Remove(Curve curve)
        {
            if (curve == null) return;

            AxisValue vAxis = curveToAxis[curve];
            List<Curve> curves2 = axisToCurves[vAxis];
            // The index is taken before removal so the code can tell whether the axis lost its
            // first curve.
            int eraseIndex = curves2.IndexOf(curve);

            // remove curve and axis
            curves.Remove(curve);
            // Detaches the curve from its channel reference.
            curve.ChannelInfo = null;
            curves2.Remove(curve);
            if (curves2.Count == 0)
            {
                Remove(vAxis);
                manager.OnCurveRemoved();
                return;
            }
            // The axis takes the color of its new first curve, e.g. [c1(2), c4(5)] minus c1 gives
            // axis color 5.
            if (eraseIndex == 0)
                vAxis.ColorIndex = curves2[0].ColorIndex;
            curvesChanged = true;

            // curvesChanged was set just before, so Curves is rebuilt without the removed curve
            // before a new trigger is picked.
            if (curve == manager.Trigger.TriggerCurve)
            {
                // set new trigger curve
                manager.Trigger.TriggerCurve = Curves.Count > 0 ? Curves[0] : null;
            }
            // The map entry is removed only after the trigger logic, which no longer needs it.
            curveToAxis.Remove(curve);

            // update
            manager.OnCurveRemoved();
            manager.View.SignalGrid.UpdateGridSource();
            if (manager.View.SplitterAutoSizes)
                manager.View.DoLayout();
        }

        /// <summary>
        /// Removes an axis and every curve on it. Ignores null; an axis not in axisToCurves makes
        /// the indexer throw. The control leaves the manager before the axis is disposed.
        /// </summary>
        public void Remove(AxisValue vAxis)
        {
            if (vAxis == null) return;

            List<Curve> curves2 = axisToCurves[vAxis];
            foreach (Curve curve in curves2)
            {
                curve.ChannelInfo = null;
                curves.Remove(curve);
            }
            axes.Remove(vAxis);
            axisToCurves.Remove(vAxis);
            axesChanged = true;
            // Both caches must be rebuilt so the Contains check below sees only the curves that
            // remain.
            curvesChanged = true;

            // A null trigger is also not contained, so any remaining first curve is picked up as
            // the trigger.
            if (!Curves.Contains(manager.Trigger.TriggerCurve))
            {
                // set new trigger curve
                manager.Trigger.TriggerCurve = Curves.Count > 0 ? Curves[0] : null;
            }
            // Map entries are removed after the trigger check, using the captured list of this
            // axis's curves.
            foreach (Curve curve in curves2)
                curveToAxis.Remove(curve);

            manager.SuspendLayout();
            // update
            ((Control)manager).Controls.Remove((Control)vAxis.Control);
            vAxis.Dispose();
            manager.OnValueAxisRemoved();
            manager.View.SignalGrid.UpdateGridSource();

            if (manager.View.SplitterAutoSizes)
                manager.View.DoLayout();
            else
                manager.DoLayout();
            manager.ResumeLayout();
        }

        /// <summary>
        /// Detaches every channel, drops the trigger and disposes each axis before the collections
        /// are emptied.
        /// </summary>
        public void Clear()
        {
            foreach (Curve curve in curves)
                curve.ChannelInfo = null;

            manager.Trigger.TriggerCurve = null;

            manager.SuspendLayout();

            // remove all controls
            foreach (AxisValue axis in axes)
            {
                axis.Dispose();
            }
            axes.Clear();
            curves.Clear();
            topLeftAxes.Clear();
            bottomRightAxes.Clear();
            curveToAxis.Clear();
            axisToCurves.Clear();
            // Every collection is empty and consistent, so there is nothing for the caches to
            // rebuild.
            curvesChanged = axesChanged = false;

            // update
            manager.OnValueAxisRemoved();
            manager.View.SignalGrid.UpdateGridSource();

            if (manager.View.SplitterAutoSizes)
                manager.View.DoLayout();
            else
                manager.DoLayout();
            manager.ResumeLayout();
        }

        /// <summary>
        /// Moves startCurve in response to a drop target. A null endCurve splits the curve onto a
        /// new axis, or just moves a single-curve axis to the end. The same axis reorders its
        /// curves. Another axis merges the curve into it. A null startCurve, or dropping a curve on
        /// itself, does nothing.
        /// </summary>
        public void Swap(Curve startCurve, Curve endCurve, bool moveInFront)
        {
            if (startCurve == null) return;

            AxisValue firstAxis = curveToAxis[startCurve];
            List<Curve> startAxisCurves = axisToCurves[firstAxis];
            // End on empty axis / empty space
            if (endCurve == null)
            {
                if (startAxisCurves.Count > 1)
                {
                    // When the first curve leaves, the axis takes the color of the next curve
                    // before the removal.
                    if (startAxisCurves.IndexOf(startCurve) == 0)
                        firstAxis.ColorIndex = startAxisCurves[1].ColorIndex;
                    startAxisCurves.Remove(startCurve);
                    // The new axis takes the moved curve's color and is appended last.
                    AxisValue newAxis = new AxisValue(this, startCurve.ColorIndex);
                    axes.Add(newAxis);
                    curveToAxis[startCurve] = newAxis;
                    axisToCurves.Add(newAxis, new List<Curve>(new Curve[] { startCurve }));
                    axesChanged = true;
                    curvesChanged = true;
                    manager.SuspendLayout();
                    ((Control)manager).Controls.Add((Control)newAxis.Control);
                    ((Control)firstAxis.Control).Invalidate();
                    manager.DoLayout();
                    manager.ResumeLayout();
                }
                else
                {
                    // A sole curve keeps its axis; removing and re-adding moves that axis to the
                    // end of axes.
                    axes.Remove(firstAxis);
                    axes.Add(firstAxis);
                    axesChanged = true;
                    curvesChanged = true;
                    manager.DoLayout();
                }
                return;
            }

            if (startCurve != endCurve)
            {

                AxisValue secondAxis = curveToAxis[endCurve];
                List<Curve> endAxisCurves = axisToCurves[secondAxis];
                // Both indices are read before any list changes.
                int startIndex = startAxisCurves.IndexOf(startCurve);
                int endIndex = endAxisCurves.IndexOf(endCurve);

                // "In Front" Swap mode:
                if (firstAxis.Equals(secondAxis))
                {
                    // After the removal, indices past startIndex shift down. For example,
                    // [a,b,c,d] moving b onto d: d's index 3 becomes 2. In front gives [a,c,b,d];
                    // after gives [a,c,d,b].
                    endAxisCurves.Remove(startCurve);
                    if (startIndex < endIndex)
                        endIndex--;
                    if (moveInFront)
                    {
                        endAxisCurves.Insert(endIndex, startCurve);
                        // The first curve changed if the moved curve was first or now lands at
                        // index 0, so the axis color is refreshed.
                        if (startIndex == 0 || (endIndex == 0))
                        {
                            secondAxis.ColorIndex = endAxisCurves[0].ColorIndex;
                            ((Control)secondAxis.Control).Invalidate();
                        }

                    }
                    else
                    {
                        // Adding at the end is the same as inserting at Count when endCurve is
                        // last.
                        if (endIndex == endAxisCurves.Count - 1)
                            endAxisCurves.Add(startCurve);
                        else
                            endAxisCurves.Insert(endIndex + 1, startCurve);

                        // Placing after never lands at index 0, so only a moved first curve
                        // changes the axis color.
                        if (startIndex == 0)
                        {
                            secondAxis.ColorIndex = endAxisCurves[0].ColorIndex;
                            ((Control)secondAxis.Control).Invalidate();
                        }
                    }
                    curvesChanged = true;
                    return;
                }
                // "Merge" Swap mode
                curveToAxis[startCurve] = secondAxis;
                startAxisCurves.Remove(startCurve);
                if (moveInFront)
                {
                    endAxisCurves.Insert(endIndex, startCurve);
                    // Inserted at the front, the moved curve now sets the target axis color.
                    if (endIndex == 0)
                    {
                        secondAxis.ColorIndex = endAxisCurves[0].ColorIndex;
                        ((Control)secondAxis.Control).Invalidate();
                    }
                }
                else
                {
                    if (endIndex == endAxisCurves.Count - 1)
                        endAxisCurves.Add(startCurve);
                    else
                        endAxisCurves.Insert(endIndex + 1, startCurve);
                }

                // An emptied start axis goes through Remove(AxisValue). Its list is empty by then,
                // so the moved curve stays in curves and keeps its new mapping.
                if (startAxisCurves.Count == 0)
                {
                    Remove(firstAxis);
                    if (manager.View.SplitterAutoSizes)
                        manager.DoLayout();
                    return;
                }

                curvesChanged = true;

                // The start axis takes the color of its new first curve.
                if (startIndex == 0)
                {
                    firstAxis.ColorIndex = startAxisCurves[0].ColorIndex;
                    ((Control)firstAxis.Control).Invalidate();
                }
                // Moving the trigger curve to another axis needs a layout pass.
                if (startCurve == manager.Trigger.TriggerCurve)
                    manager.DoLayout();
            }
        }

        /// <summary>
        /// Clears, then rebuilds axes and curves from AvCPair children in document order. It then
        /// asks the host's IDataProvider2 for channel references for all curve Ids. The node must
        /// contain an AvCManager child element, since the indexer yields null otherwise.
        /// </summary>
        public void LoadFromXml(XmlNode node)
        {
            Clear();

            node = node["AvCManager"];

            foreach (XmlNode axisNode in node.SelectNodes("child::AvCPair"))
            {
                AxisValue vAxis = AxisValue.LoadFromXml(axisNode, this);
                // This local shadows the field, which is why the field is written as this.curves.
                List<Curve> curves = new List<Curve>();

                foreach (XmlNode curveNode in axisNode.SelectNodes("child::Curve"))
                {
                    curves.Add(Curve.LoadFromXml(this, curveNode));
                }
                this.axes.Add(vAxis);
                foreach (Curve curve in curves)
                {
                    curveToAxis.Add(curve, vAxis);
                }
                // Curves are appended in axis order, so the index of each curve in this.curves
                // matches its index in ids and refs below.
                this.curves.AddRange(curves);
                axisToCurves.Add(vAxis, curves);
            }

            // attach channels
            List<string> ids = new List<string>();
            foreach (Curve c in this.curves)
            {
                ids.Add(c.Id);
            }
            IChannelInfo2[] refs = null;
            (((Host as qualelia.Client.View.IViewHost3)?.GetService(typeof(IDataProvider2))) as IDataProvider2)?.AddReferencesEx(ids.ToArray(), out refs);
            if (refs != null)
            {
                // References pair with curves by position, up to the shorter of the two lengths.
                for (int i = 0; i < ids.Count && i < refs.Length; i++)
                    this.curves[i].ChannelInfo = refs[i];
            }



            curvesChanged = axesChanged = true;

            // Controls are added only after all axes and maps are built.
            foreach (AxisValue vAxis in axes)
                ((Control)manager).Controls.Add((Control)vAxis.Control);
        }

        /// <summary>
        /// Writes one AvCPair per axis in axes order: the axis XML first, then its curves in list
        /// order. These are the element names LoadFromXml reads back. The caller owns the writer
        /// and the surrounding document.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("AvCManager");

            foreach (AxisValue vAxis in axes)
            {
                xmlOut.WriteStartElement("AvCPair");

                vAxis.SaveToXml(xmlOut);
                foreach (Curve curve in axisToCurves[vAxis])
                {
                    curve.SaveToXml(xmlOut);
                }

                xmlOut.WriteEndElement();
            }

            xmlOut.WriteEndElement();
        }

    }

    /// <summary>
    /// Per-axis orientation, side and color, plus the tick layout computed by DoLayout and drawn by
    /// Paint.
    /// </summary>
    internal class AxisLayout
    {
        public enum Notation
        {
            Auto,
            Standard,
            Scientific
        }

        /// <summary>
        /// Supplies Control.PixelRange for spacing and the alone status that picks horizontal or
        /// rotated labels.
        /// </summary>
        private Axis parentAxis;

        private Alignment align;
        private Notation notation;

        private Position pos;
        private Resources res;
        private bool flipped;

        /// <summary>
        /// Filled only by DoLayout; Paint and Ticks read the last result.
        /// </summary>
        private ScaleTick[] ticks;

        /// <summary>
        /// In the alone layout this holds the font line height, which CalcTextPos uses to center
        /// each label on its tick.
        /// </summary>
        private int textWidth;   // width in horizontal aligment or height in vertical
        /// <summary>
        /// Half the measured width of "0" in the text font.
        /// </summary>
        private int tickSize;

        /// <summary>
        /// Negative selects the foreground pen and brush; otherwise it indexes the curve pens and
        /// brushes.
        /// </summary>
        private int colorIndex;

        public AxisLayout(Axis parentAxis, Alignment align, Position pos, bool flipped, Notation notation, Resources res, int colorIndex)
        {
            this.parentAxis = parentAxis;
            this.align = align;
            this.pos = pos;
            this.flipped = flipped;
            this.notation = notation;
            this.res = res;
            this.colorIndex = colorIndex;
        }

        public Alignment Align
        {
            get { return align; }
            set { align = value; }
        }

        public Position Pos
        {
            get { return pos; }
            set { pos = value; }
        }

        public Notation NumberNotation
        {
            get { return notation; }
            set { notation = value; }
        }

        public bool Flipped
        {
            get { return flipped; }
            set { flipped = value; }
        }

        /// <summary>
        /// Horizontal axes are never alone. Vertical non-value axes always are. Vertical value axes
        /// are alone only when no other axis shares their side.
        /// </summary>
        private bool IsAlone
        {
            get { return parentAxis is AxisValue ? align == Alignment.Vertical && (parentAxis as AxisValue).IsAlone : align == Alignment.Vertical; }
        }

        public int ColorIndex
        {
            get { return colorIndex; }
            set { colorIndex = value; }
        }

        public ScaleTick[] Ticks
        {
            get { return ticks; }
        }

        /// <summary>
        /// Measures "0" for the character size, gets ticks from the scale, and returns the
        /// thickness the axis needs across its length. Alone axes draw labels horizontally, so
        /// thickness = widest label (at least two "0" widths) + tick. Otherwise labels run along
        /// the axis, so thickness = line height + tick.
        /// </summary>
        public int DoLayout(Graphics g, AxisScale scale)
        {
            SizeF fontSize = g.MeasureString("0", res.textFont);
            Size size = fontSize.ToSize();
            tickSize = size.Width / 2;

            // iStart is the running index of the first tick; unitsPerTick is the tick spacing as a
            // fraction of PixelRange.
            ticks = scale.CalculateTicks(parentAxis, out int iStart, out double unitsPerTick);

            if (IsAlone)
            {
                float maxWidth = size.Width * 2;
                foreach (ScaleTick t in ticks)
                {
                    fontSize = g.MeasureString(t.text, res.textFont);
                    maxWidth = Math.Max(maxWidth, fontSize.Width);
                }

                if (ticks.Length > 1)
                {
                    // Pixel gap between ticks. For example, PixelRange 400 × 0.02 = 8; with line
                    // height 15, 12/8 = 1.5 rounds up to skip 2, so every other label is blanked.
                    int unitsTillNext = (int)Math.Abs(parentAxis.Control.PixelRange * unitsPerTick);
                    int skip = (int)Math.Ceiling(size.Height * .8 / unitsTillNext);
                    if (skip > 1)
                    {
                        foreach (ScaleTick tick in ticks)
                        {
                            // The counter starts at iStart and drops by one per tick. A label
                            // keeps its text only when the counter is a multiple of skip, e.g.
                            // iStart 3, skip 2 keeps the second and fourth.
                            if (iStart-- % skip != 0) tick.text = "";
                        }
                    }
                }

                textWidth = size.Height; // rotated!
                // For example, "0" width 8, widest label 30 and tickSize 4 give 34.
                return (int)Math.Ceiling(maxWidth + tickSize);
            }
            else
            {
                float maxWidth = size.Width;
                foreach (ScaleTick t in ticks)
                {
                    fontSize = g.MeasureString(t.text, res.textFont);
                    maxWidth = Math.Max(maxWidth, fontSize.Width);
                }

                if (ticks.Length > 1)
                {
                    // Only 80% of the tick gap is counted as room. For example, 600 × 0.1 × 0.8 =
                    // 48; widest label 60 gives ceil(1.25) = 2, so every other label is blanked.
                    int unitsTillNext = (int)Math.Abs(parentAxis.Control.PixelRange * unitsPerTick * .8);
                    int skip = (int)Math.Ceiling(maxWidth / unitsTillNext);
                    if (skip > 1)
                    {
                        foreach (ScaleTick tick in ticks)
                        {
                            if (iStart-- % skip != 0) tick.text = "";
                        }
                    }
                }

                textWidth = (int)Math.Ceiling(maxWidth);
                // Labels run along the axis, so one text line plus the tick fixes the thickness.
                return size.Height + tickSize;
            }
        }

        // takes an idealpos of a textbox, a with to center and returns the upper corner pos
        private int CalcTextPos(int pos, int width)
        {
            // Clamps the label inside 0..PixelRange. For example, PixelRange 100 and width 20: pos
            // 5 gives 0, pos 95 gives 80, pos 50 gives 40.
            int from = parentAxis.Control.PixelRange;
            if (pos - width / 2 < 0) return 0;
            if (from - pos < width / 2) return from - width;

            return pos - width / 2;
        }

        /// <summary>
        /// Clears the client rect and draws the axis line on the edge facing the plot, with ticks
        /// from that edge and labels in the curve color. An AxisBase in value mode whose value
        /// curve is inactive also gets an error image.
        /// </summary>
        public void Paint(Graphics gfx, Rectangle clientRect)
        {
            int left = clientRect.Left;
            int right = clientRect.Right - 1;
            int top = clientRect.Top;
            int bottom = clientRect.Bottom - 1;

            Pen pen = res.forePen;
            Pen curvePen = colorIndex < 0 ? res.forePen : res.curvePens[colorIndex];
            Brush curveTextBrush = colorIndex >= 0 ? res.curveBrushes[colorIndex] : res.foreBrush;

            gfx.FillRectangle(res.backBrush, clientRect);
            if (align == Alignment.Horizontal)
            {
                if (pos == Position.BottomRight)
                {
                    gfx.DrawLine(pen, left, top, right, top);

                    foreach (ScaleTick t in ticks)
                    {
                        gfx.DrawLine(pen, t.pos, top, t.pos, top + tickSize);
                        // Tick lines use t.pos as given, while labels are clamped relative to left
                        // and then shifted back.
                        gfx.DrawString(t.text, res.textFont, curveTextBrush, left + CalcTextPos(t.pos - left, (int)gfx.MeasureString(t.text, res.textFont).Width), top + tickSize + 1);
                    }
                }
                else
                {
                    gfx.DrawLine(pen, left, bottom, right, bottom);

                    foreach (ScaleTick t in ticks)
                    {
                        gfx.DrawLine(pen, t.pos, bottom - tickSize, t.pos, bottom);
                        gfx.DrawString(t.text, res.textFont, curveTextBrush, left + CalcTextPos(t.pos - left, (int)gfx.MeasureString(t.text, res.textFont).Width), top);
                    }
                }
            }
            else
            {
                if (pos == Position.TopLeft)
                {
                    gfx.DrawLine(pen, right, top, right, bottom);
                    if (IsAlone)
                    {
                        foreach (ScaleTick t in ticks)
                        {
                            gfx.DrawLine(pen, right, t.pos, right - tickSize, t.pos);
                            gfx.DrawString(t.text, res.textFont, curveTextBrush, left, top + CalcTextPos(t.pos - top, textWidth));
                        }
                    }
                    else
                    // display rotated units
                    {
                        // Each label gets a 90° rotation and then a translation to its tick; the
                        // original transform is restored after every label so the tick lines stay
                        // unrotated.
                        Matrix origMatrix = gfx.Transform;

                        Matrix m = new Matrix();
                        m.Rotate(90, MatrixOrder.Append);

                        foreach (ScaleTick t in ticks)
                        {
                            gfx.DrawLine(pen, right, t.pos, right - tickSize, t.pos);

                            // Labels blanked by DoLayout are skipped entirely.
                            if (t.text.Length > 0)
                            {
                                Matrix m2 = m.Clone();
                                // A 90° turn makes text run downward with its glyphs extending to
                                // the left of the origin. Shifting x by the font height keeps them
                                // inside the control.
                                m2.Translate(left + res.textFont.Height, top + CalcTextPos(t.pos - top, (int)gfx.MeasureString(t.text, res.textFont).Width), MatrixOrder.Append);
                                gfx.Transform = m2;
                                gfx.DrawString(t.text, res.textFont, curveTextBrush, 0, 0);
                                gfx.Transform = origMatrix;
                            }
                        }
                    }
                }
                else
                {
                    gfx.DrawLine(pen, left, top, left, bottom);
                    if (IsAlone)
                    {
                        foreach (ScaleTick t in ticks)
                        {
                            gfx.DrawLine(pen, left, t.pos, left + tickSize, t.pos);
                            gfx.DrawString(t.text, res.textFont, curveTextBrush, left + tickSize + 1, top + CalcTextPos(t.pos - top, textWidth));
                        }
                    }
                    else
                    // display rotated units
                    {
                        Matrix origMatrix = gfx.Transform;

                        Matrix m = new Matrix();
                        m.Rotate(90, MatrixOrder.Append);

                        foreach (ScaleTick t in ticks)
                        {
                            gfx.DrawLine(pen, left, t.pos, left + tickSize, t.pos);

                            if (t.text.Length > 0)
                            {
                                Matrix m2 = m.Clone();
                                // Same rotation as the top-left case, shifted right past the tick
                                // plus one pixel.
                                m2.Translate(left + tickSize + res.textFont.Height + 1, top + CalcTextPos(t.pos - top, (int)gfx.MeasureString(t.text, res.textFont).Width), MatrixOrder.Append);
                                gfx.Transform = m2;
                                gfx.DrawString(t.text, res.textFont, curveTextBrush, 0, 0);
                                gfx.Transform = origMatrix;
                            }
                        }
                    }
                }
            }

            if (parentAxis is AxisBase)
            {
                AxisBase axisBase = parentAxis as AxisBase;
                // The image is centered across the axis thickness and placed 5 px in from the
                // start of the axis.
                if (axisBase.Mode == AxisBaseMode.Value && !axisBase.ValueCurve.IsActive)
                {
                    if (align == Alignment.Horizontal)
                        gfx.DrawImage(Properties.Resources.error_small, left + 5, top + (((Control)parentAxis.Control).Height - Properties.Resources.error_small.Height) / 2);
                    else
                        gfx.DrawImage(Properties.Resources.error_small, left + (((Control)parentAxis.Control).Width - Properties.Resources.error_small.Width) / 2, top + 5);
                }
            }
        }
    }

    /// <summary>
    /// One tick: its pixel position and its label, which DoLayout may blank.
    /// </summary>
    internal class ScaleTick
    {
        public int pos;
        public string text;

        public ScaleTick(int p, string t)
        {
            pos = p; text = t;
        }
    }

    /// <summary>
    /// Scale contract used by AxisLayout; concrete scales supply ticks, zoom and pan over a pixel
    /// range.
    /// </summary>
    internal abstract class AxisScale
    {
        public const float FCT_CENTER_ZOOM = 0.9f;

        public abstract void UpdatePixelRatio(int pixMin, int pixMax);
        /// <summary>
        /// DoLayout multiplies tickPercentage by PixelRange to get the pixel gap between ticks, and
        /// counts labels from iStart.
        /// </summary>
        public abstract ScaleTick[] CalculateTicks(Axis axis, out int iStart, out double tickPercentage);
        public abstract bool Zoom(double fctZoomCenter, double fctZoom);
        public abstract void Zoom(int pixFrom, int pixTo);
        public abstract bool Pan(int pixFrom, int pixTo);
        public abstract AxisScale Clone();
    }
}
