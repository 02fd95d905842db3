/*
 * Manages one value axis of a graph: it holds the channels plotted against it, computes its value
 * range from their data, maps values to pixels and back, lays out the axis and its legend rows,
 * and saves and loads its settings as XML. Adding or removing channels, changing the scale mode
 * and periodic calls to UpdateDynamicScale all work the same way: they work out a min and max,
 * pass them to SetXY on the zoomed scale, and when that returns true they redo the layout and
 * recompute the scaling factors. In Manual mode the limits come from two dynamic values that are
 * re-evaluated for a time reference. OnDrop moves the axis to another graph or into a newly
 * created graph.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using QualeliaAnalyzer;
using qualelia.Data;
using qualelia.Client.Data;
using qualelia.View.Utility;
using SUV = qualelia.View.Utility.SerializeUtilities;
using XH = qualelia.View.Utility.XmlHelper;
using qualelia.Logging;
using qualelia.View.GraphMan.Common;

namespace qualelia.View.GraphMan
{
	using TimeRange = qualelia.Client.Data.TimeRange;
    public class YAxis : Axis, IDragDropObject
    {
		#region Data
		/// <summary>
		/// Owning graph. Manager is reached through it, so it must be set before anything that
		/// reads Manager or the preferences. OnRemove sets it to null.
		/// </summary>
		protected Graph graph;
		protected PrefYAxis config;

        /// <summary>
        /// Area covered by this axis's legend rows inside the shared legend rectangle. LayoutLegend
        /// sets it.
        /// </summary>
        protected Rectangle rectLegend;
        public Rectangle RectLegend
        {
            get { return rectLegend; }
            set { rectLegend = value; }
        }

        /// <summary>
        /// Scale built from the dynamic min/max in Manual mode. It is null in the other modes, and
        /// then ManualScale falls back to Zoomed.
        /// </summary>
        protected Scale manualScale;
        /// <summary>
        /// Becomes true once a range has been found from data for every valid channel. In
        /// DynamicAutoIncrOnly and VisualRange mode it limits rescaling to widening only.
        /// </summary>
        protected bool bScaleInitialized;

        /// <summary>
        /// Sources of the manual limits. UpdateDynamicScale re-evaluates them for a time reference,
        /// and OnRemove releases their provider references.
        /// </summary>
        protected DynamicValue dynamicMin;
        protected DynamicValue dynamicMax;

        /// <summary>
        /// Raised only while OnDrop detaches the axis from its graph, so that OnRemove keeps the
        /// dynamic min/max references instead of removing them.
        /// </summary>
        private bool bKeepDynamicValues;

        /// <summary>
        /// Channels plotted on this axis, in legend order. Every entry's yAxis points back here;
        /// AddChannels, RemoveChannel and XML loading keep that link in step.
        /// </summary>
        public List<ChannelRef> channelRefs {get;set;}
        #endregion

        #region Properties
        public override AxisType AxisType { get { return AxisType.Y; } }
        public override GraphManager Manager
        {
            get
            {
                if (Graph == null) return null;
                return Graph.manager;
            }
        }
        public Graph Graph { get { return graph; } set { graph = value; } }

        public override ScientificMode DisplayMode
        {
            get { return config.DisplayMode; }
            set { config.DisplayMode = value; }
        }


        public PrefYAxis Config
        {
            get { return config; }
            set { config = value.Clone(); }
        }
        #endregion

        #region virtual accessors
        /// <summary>
        /// Counts channels that are not digital by walking the whole list. An axis with no analog
        /// channels refuses zoom and scales to 0..1 in GetMinMax.
        /// </summary>
        public virtual int NrAnalog
        {
            get
            {
                int i = 0;
                foreach (ChannelRef c in channelRefs) if (!c.Digital) i++;
                return i;
            }
        }
        public int NrDigital
        {
            get
            {
                int i = 0;
                foreach (ChannelRef c in channelRefs) if (c.Digital) i++;
                return i;
            }
        }
        /// <summary>
        /// Gathers the digital channels in list order into an array sized by NrDigital. OnDrop uses
        /// it to move them to another axis.
        /// </summary>
        public ChannelRef[] DigitalChannels
        {
            get
            {
                ChannelRef[] result = new ChannelRef[NrDigital];
                int i = 0;
                foreach (ChannelRef c in channelRefs) if (c.Digital) result[i++] = c;
                return result;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The graph field is assigned first because GetPreferences reads Manager, and Manager is
        /// reached through the graph. The dynamic values are created before EnableManualScale,
        /// which reads them.
        /// </summary>
        public YAxis(Graph graph, Scale scale)
            : base(scale)
        {
            this.graph = graph;
            PrefYAxis pref = GetPreferences();
            config = pref.Clone();
            // Whether the axis is logarithmic follows the type of scale passed in, not the stored
            // preference.
            config.Logarithmic = scale is ScaleLogDouble;
            manualScale = null;
            bScaleInitialized = false;

            channelRefs = new List<ChannelRef>(4);

            // Registers with the graph unless AxisType reports Color. AxisType is overridable, so
            // a subclass reporting Color is not added here.
            if (graph != null && AxisType != AxisType.Color) graph.AddYAxis(this);

            dynamicMin = new DynamicValue();
            dynamicMax = new DynamicValue();
            if (config.ScaleMode == ScaleModeEnum.Manual) EnableManualScale();
            else
            {
                // Outside Manual mode, the manual limits are seeded from X and Y, so switching to
                // Manual later starts from those values.
                config.ManualScaleMin = new PrefDynamicValue(X);
                config.ManualScaleMax = new PrefDynamicValue(Y);
            }
        }
        /// <summary>
        /// Picks the preference set. Without a manager it uses the default Y-axis set, a ProviderId
        /// of -2 selects the HD set, and PlrMode selects the Plr set.
        /// </summary>
        public virtual PrefYAxis GetPreferences()
        {
            if (Manager == null) return Preferences.YAxis;
            else if (Manager.ProviderId == -2)
                return Preferences.HdYAxis;
            else if (Manager.PlrMode)
                return Preferences.PlrYAxis;
            else return Preferences.YAxis;
        }
        #endregion

        #region Layout
        public override bool IsCreateControlAllowed()
        {
            return Manager.Config.ShowYAxis;
        }
        /// <summary>
        /// Chooses a layout strategy from the manager's layout type, measures the axis, and returns
        /// the space it takes along the layout direction, or 0 when the Y axis is hidden. The
        /// control is still created in that case.
        /// </summary>
        public override int OnLayout(Graphics g, Rectangle rectOuter, Rectangle rectInner)
        {
            // In left-to-right and right-to-left layouts, several Y axes use the in-line layout
            // and a single axis uses the not-in-line one. Top/bottom layouts always use in-line.
            bool bMulyYAxes = Graph.yAxises.Count > 1;
            // RightToLeft and BottomToTop invert the side flag taken from
            // SwitchValueAxisAndSignalBarsPosition. bReverse starts true for the two horizontal
            // flows, and FlipScale then toggles it.
            switch (Manager.LayoutType)
            {
                case LayoutType.LeftToRight:
                    if (bMulyYAxes)
                        layout = new AxisLayoutInLine(this, true, graph.SwitchValueAxisAndSignalBarsPosition);
                    else
                        layout = new AxisLayoutNotInLine(this, true, graph.SwitchValueAxisAndSignalBarsPosition);
                    bReverse = true;
                    break;
                case LayoutType.RightToLeft:
                    if (bMulyYAxes)
                        layout = new AxisLayoutInLine(this, true, !graph.SwitchValueAxisAndSignalBarsPosition);
                    else
                        layout = new AxisLayoutNotInLine(this, true, !graph.SwitchValueAxisAndSignalBarsPosition);
                    bReverse = true;
                    break;
                case LayoutType.TopToBottom:
                    layout = new AxisLayoutInLine(this, false, graph.SwitchValueAxisAndSignalBarsPosition);
                    bReverse = false;
                    break;
                case LayoutType.BottomToTop:
                    layout = new AxisLayoutInLine(this, false, !graph.SwitchValueAxisAndSignalBarsPosition);
                    bReverse = false;
                    break;
            }
            if (config.FlipScale)
                bReverse = !bReverse;
            layout.SetDrawingLimits(rectOuter, rectInner);
            int size = layout.OnLayout(g, ZoomedScale);

            // In a horizontal layout the measured size is a width and the height follows
            // rectInner. Otherwise it is a height and the width follows rectInner.
            if (Manager.IsLayoutHorizontal)
                rectAll = new Rectangle(rectInner.Location,
                    new Size(size, rectInner.Height));
            else
                rectAll = new Rectangle(rectInner.Location,
                    new Size(rectInner.Width, size));

            CreateControl();
            return Manager.Config.ShowYAxis ? size : 0;
        }

        /// <summary>
        /// Stacks one legend row per channel below the current bottom of globalRectLegend and grows
        /// that rectangle. rectLegend gets the combined height of this axis's rows, while its width
        /// stays the height of "0" plus one pixel.
        /// </summary>
        public virtual void LayoutLegend(Graphics g, bool bShowVisibleIcons, ref Rectangle globalRectLegend)
        {
            // Remembers the starting height so the height added for this axis can be found at the
            // end.
            int legendStart = globalRectLegend.Height;
            int minWidth = (int)(g.MeasureString("0", gdi.fontLegend).Height + 1);
            rectLegend = new Rectangle(globalRectLegend.Left, globalRectLegend.Bottom, minWidth, 0);

            int maxWidth = Graph.rectInner.Width - GraphLegend.OuterOffset - 2 * GraphLegend.InnerOffset;
            int maxHeight = Graph.rectInner.Height - GraphLegend.OuterOffset - 2 * GraphLegend.InnerOffset;

            // Once the shared legend reaches maxHeight, the remaining channels get Rectangle.Empty
            // and have no legend row.
            foreach (ChannelRef c in channelRefs)
            {
                if (globalRectLegend.Height < maxHeight)
                {
                    string s;
                    if(Graph.manager.CustomLegend.IsValid)
                        s= Graph.manager.CustomLegend.GenerateText(c, Graph.manager.Realtime);
                    else
                        s= c.LegendString;
                    SizeF sf = g.MeasureString(s, gdi.fontLegend);
                    // The text height is added to the width. The error icon and the visible-icon
                    // column add further width, and the result is capped at maxWidth.
                    sf.Width += sf.Height;
                    // When the measured height is 0, the row still gets the height of "0" plus one
                    // pixel.
                    if (sf.Height == 0)
                        sf.Height = (int)(g.MeasureString("0", gdi.fontLegend).Height + 1);
                    if(!c.Valid)
                        sf.Width = sf.Width + GdiResources.error.ImageSize.Width + 2;
                    if (bShowVisibleIcons)
                        sf.Width = sf.Width + GraphLegend.VisibleIconWidth + GraphLegend.VisibleIconMargin;

                    int width = Math.Min(maxWidth, (int)sf.Width);

                    c.rectLegend = new Rectangle(globalRectLegend.Left, globalRectLegend.Bottom, width, (int)(sf.Height + 1));
                    globalRectLegend.Height += c.rectLegend.Height;
                    // The last row is trimmed to fit. For example, with maxHeight 100, a height of
                    // 90 and a 16-pixel row, the total reaches 106, so the row is cut to 10 and
                    // the height set to 100.
                    if (globalRectLegend.Height > maxHeight)
                    {   // Ignore that this rect exceeds the legend area limits 
                        //   the legend manager will fix it later on.
                        c.rectLegend.Height -= globalRectLegend.Height - maxHeight;
                        globalRectLegend.Height = maxHeight;
                    }
                    globalRectLegend.Width = Math.Max(globalRectLegend.Width, c.rectLegend.Width);
                }
                else
                {
                    c.rectLegend = Rectangle.Empty;
                }
            }
            rectLegend.Height = globalRectLegend.Height - legendStart;
        }
        #endregion

        #region Scaling

        /// <summary>
        /// Builds the linear map pixel = value * scaleGain + scaleOffset from the zoomed scale's
        /// LinearX/LinearY and PixelRange. The variable named min holds LinearY and the one named
        /// max holds LinearX.
        /// </summary>
        protected override void UpdateScalingFactors()
        {
            ScaleDouble scale = (ScaleDouble)ZoomedScale;
            double min = scale.LinearY;
            double max = scale.LinearX;
            // For example, with PixelRange 200, LinearX 0 and LinearY 100, f is 2. In the first
            // branch 0 maps to pixel 200 and 100 to pixel 0; in the second, 0 maps to 0 and 100 to
            // 200.
            double f = PixelRange / (min - max);

            // Horizontal layouts without FlipScale, and vertical layouts with it, use the inverted
            // direction.
            if ((Manager.IsLayoutHorizontal && !config.FlipScale) ||
                (!Manager.IsLayoutHorizontal && config.FlipScale))
            {
                scaleGain = -f;
                scaleOffset = min * f;
            }
            else
            {
                scaleGain = f;
                scaleOffset = -max * f;
            }

        }

        /// <summary>
        /// Logarithmic scales first linearize the value and then apply gain and offset. Until
        /// UpdateScalingFactors has run, the result depends on whatever gain and offset are stored.
        /// </summary>
        public override double ScaleToPixel(double val)
        {
            ScaleLogDouble scaleLog = ZoomedScale as ScaleLogDouble;
            if (scaleLog != null) val = scaleLog.Linearize(val);
            return val * scaleGain + scaleOffset;
        }
        /// <summary>
        /// Inverse of ScaleToPixel. With gain -2 and offset 200, pixel 150 gives (150 - 200) / -2 =
        /// 25, which is then de-linearized for log scales.
        /// </summary>
        public override double PixelToScale(double val)
        {
            double d = (val - scaleOffset) / scaleGain;
            ScaleLogDouble scaleLog = ZoomedScale as ScaleLogDouble;
            if (scaleLog != null) d = scaleLog.DeLinearize(d);
            return d;
        }
        #endregion

        #region Channels

        public virtual void AddChannel(ChannelRef channel, int position)
        {
            AddChannels(new ChannelRef[] { channel }, position);
        }
        /// <summary>
        /// Gives channels without a color index the next colors from a start index, inserts the
        /// channels at the position, then rescales and refreshes the graph's HD channels.
        /// </summary>
        public virtual void AddChannels(IList<ChannelRef> channels, int position)
        {
            // checkStart becomes the first pen index not used by any channel on any Y axis of the
            // graph. nrRequired counts all those channels during the first pass only.
            int checkStart = 0, nrRequired = 0;
            //first check for a certain color that is not used
            for (int i = 0; i < gdi.penChannel.Length; i++)
            {
                bool bFound = true;
                foreach (YAxis axis in Graph.yAxises)
                {
                    if (i == 0) nrRequired += axis.channelRefs.Count;
                    foreach (ChannelRef c in axis.channelRefs)
                        if (c.ColorIndex == i) { bFound = false; break; }
                }
                // checkStart stays 0 both when index 0 is free and when every index is taken. In
                // either case, if there are more channels than pens, the start becomes nrRequired
                // modulo the pen count; for example, 10 channels and 8 pens start at 2.
                if (bFound)
                {
                    checkStart = i;
                    break; //if found use it
                }
            }

            // if none found spread colors better
            if (checkStart == 0 && nrRequired > gdi.penChannel.Length)
                checkStart = nrRequired % gdi.penChannel.Length;
            foreach (ChannelRef channel in channels)
            {
                if (channel.ColorIndex < 0)
                {
                    channel.ColorIndex = checkStart;
                    checkStart++;
                    checkStart %= gdi.penChannel.Length;
                }

                // A negative or out-of-range position appends. Otherwise position is advanced
                // after each insert, so a batch keeps its order.
                if (position < 0 || position >= channelRefs.Count)
                    channelRefs.Add(channel);
                else
                {
                    channelRefs.Insert(position, channel);
                    position++;
                }
                channel.yAxis = this;
            }
            InitializeScale();
            Graph.UpdateHdChannels(null);
        }
        public virtual void RemoveChannel(ChannelRef channel)
        {
            RemoveChannel(channel, true);
        }


        /// <summary>
        /// Detaches the channel and, if it was selected, moves the selection elsewhere. The axis
        /// then removes itself from the graph when no channels are left; otherwise it rescales when
        /// bAutoscale is set. OnDrop passes false to skip that rescale while moving channels.
        /// </summary>
        public virtual void RemoveChannel(ChannelRef channel, bool bAutoscale)
        {
            channel.yAxis = null;
            channelRefs.Remove(channel);

            // remove any garbage channels
            HdGraphManager hdmanager = Manager as HdGraphManager;
            // An HD manager is told about the removal so it can drop channels no longer
            // referenced.
            if (hdmanager != null)
                hdmanager.OnChannelRefRemoved();

            // move the selection if this channel is the selected
            if (Manager != null && Manager.SelectedChannel == channel)
            {
                // Selection fallback order: the first channel left on this axis, then the first
                // channel of another axis in this graph, then a neighbouring graph, then no
                // selection.
                if (channelRefs.Count>0)
                    Manager.SetSelectedChannel(channelRefs[0], this);
                else if (Graph.yAxises.Count > 1)
                {
                    foreach (YAxis a in Graph.yAxises)
                        if (a != this)
                        {
                            Manager.SetSelectedChannel(a.channelRefs[0], this);
                            break;
                        }

                }
                else if (Manager.Graphs.Count > 1)
                {
                    int pos = Manager.Graphs.IndexOf(Graph);
                    if (pos < 0)
                    {
                        Manager.SetSelectedChannel(null, this);
                    }
                    else
                    {
                        // The neighbour is the next graph, or the previous one when this graph is
                        // the last.
                        if (pos == Manager.Graphs.Count - 1)
                            --pos;
                        else
                            ++pos;
                        Manager.SelectGraph(Manager.Graphs[pos]);
                    }
                }
                else
                    Manager.SetSelectedChannel(null, this);
            }

            // remove yaxis from parent graph if no channels left
            if (channelRefs.Count == 0 && Graph != null)
                Graph.RemoveYAxis(this, false);
            else if(bAutoscale) InitializeScale();
        }
        #endregion

        #region events
        /// <summary>
        /// Re-measures with a temporary Graphics, recomputes the scaling factors, and refreshes the
        /// graph content and the axis control. It then tells the manager whether the axis width
        /// changed, which is only checked in horizontal layouts.
        /// </summary>
        public override void OnChange()
        {
            // Before the first OnLayout there is no layout, so nothing is refreshed.
            if (layout == null) return;
            Graphics g = ((Control)Manager).CreateGraphics();
            int newSize = layout.OnLayout(g, ZoomedScale);
            g.Dispose();
            UpdateScalingFactors();
            Graph.UpdateContent(-1);
            if (control != null) ((Control)control).Invalidate();

            bool bVarWidth = false;
            if (Manager.IsLayoutHorizontal)
                bVarWidth = (newSize != rectAll.Width);
            Manager.OnChanged(bVarWidth);
        }

        public override void OnRemove()
        {
            OnRemove(true);
        }

        /// <summary>
        /// Releases channels and dynamic-value references between BeginRemoveReferences and
        /// EndRemoveReferences, then runs the base removal and drops the graph link. After this,
        /// Manager returns null.
        /// </summary>
        public virtual void OnRemove(bool bDisposeChannels)
        {
            Manager.DataProvider.BeginRemoveReferences();
            if (bDisposeChannels)
            {
                foreach (ChannelRef c in channelRefs) c.Dispose();
            }
            // Skipped while OnDrop moves the axis, so the same dynamic limits keep working in the
            // new graph.
            if (!bKeepDynamicValues)
            {
                dynamicMin.Remove(Manager.DataProvider);
                dynamicMax.Remove(Manager.DataProvider);
            }
            Manager.DataProvider.EndRemoveReferences();
            base.OnRemove();
            graph = null;
        }
        #endregion

        #region ScaleMode
        public bool AutoScaled
        {
            get { return config.ScaleMode != ScaleModeEnum.Manual; }
        }
        public Scale ManualScale
        {
            get { return manualScale != null ? manualScale : Zoomed; }
        }

        /// <summary>
        /// Scales to the data in the visible time span. A segmented X axis with segments
        /// contributes each segment's range; otherwise the whole X range is used.
        /// </summary>
        public override void AutoScale()
        {
            if (graph == null || graph.xAxis == null) return;
            ISegmentedAxis segmAxis = graph.xAxis as ISegmentedAxis;
            if (segmAxis != null && segmAxis.HasSegments)
            {
                AutoScale(segmAxis.GetRanges());
            }
            else
                AutoScale(new List<TimeRange>() { graph.xAxis.Range });
        }

        /// <summary>
        /// min stays at double.MaxValue when no channel gave a good value, and then the scale is
        /// left as it is. OnChange runs only when SetXY returns true.
        /// </summary>
        public virtual void AutoScale(List<TimeRange> ranges)
        {
            double min, max;
            GetMinMax(ranges, out min, out max);
            if (min < double.MaxValue && ((ScaleDouble)ZoomedScale).SetXY(min, max))
                OnChange();
        }

        /// <summary>
        /// Re-applies the configured dynamic min/max to the data provider, bracketed by
        /// Begin/EndRemoveReferences, and then builds the manual scale from their current values.
        /// Without a manager, the current values are used as they are.
        /// </summary>
        public virtual void EnableManualScale() 
        {
            if (Manager != null)
            {
                Manager.DataProvider.BeginRemoveReferences();
                dynamicMin.ApplyConfiguration(config.ManualScaleMin, -1, Manager.DataProvider);
                dynamicMax.ApplyConfiguration(config.ManualScaleMax, -1, Manager.DataProvider);
                Manager.DataProvider.EndRemoveReferences();
            }
            EnableManualScale(dynamicMin.CurrentValue, dynamicMax.CurrentValue);
        }
        
        /// <summary>
        /// Switches the axis to Manual mode with the given limits. The zoom stack is reset to hold
        /// only a copy of the new scale, and the layout is redone. Scaling factors are not
        /// recomputed here.
        /// </summary>
        protected virtual void EnableManualScale(double min, double max)
        {
            manualScale = config.Logarithmic ? new ScaleLogDouble(min, max) : new ScaleDouble(min, max);
            config.ScaleMode = ScaleModeEnum.Manual;
            bScaleInitialized = true;
            scaleStack.Clear();
            scaleStack.Add(manualScale.Clone());

            if (layout != null)
            {
                Graphics g = ((Control)Manager).CreateGraphics();
                layout.OnLayout(g, ZoomedScale);
                g.Dispose();
            }
        }

        public ScaleModeEnum ScaleMode
        {
            get { return config.ScaleMode; }
        }

        public void RestoreManualScale()
        {
            if (config.ScaleMode == ScaleModeEnum.Manual)
            {
                Zoomed = manualScale.Clone();
                OnChange();
            }
        }

        /// <summary>
        /// Makes the axis follow config.ScaleMode after a settings change. In non-manual modes it
        /// first rebuilds Unzoomed from X and Y when config.Logarithmic no longer matches the
        /// current scale type, then drops the manual scale and rescales.
        /// </summary>
        public void ApplyScaleMode()
        {
            if (config.ScaleMode == ScaleModeEnum.Manual)
                EnableManualScale();
            else
            {
                bool bOldScaleLog = ZoomedScale is ScaleLogDouble;
                if (bOldScaleLog != config.Logarithmic)
                {
                    Unzoomed = config.Logarithmic ? new ScaleLogDouble(X, Y) : new ScaleDouble(X, Y);
                }
                // VisualRange goes through InitializeScale so that channel visual limits are used;
                // the other automatic modes scale to the data.
                manualScale = null;
                if (config.ScaleMode == ScaleModeEnum.VisualRange)
                    InitializeScale();
                else
                    AutoScale();
            }
        }

        /// <summary>
        /// Called with a time reference to keep the scale in line with the data. It returns true
        /// when the caller needs a new overall layout. In Manual mode that happens when a dynamic
        /// limit changed; otherwise it happens when rescaling changed the measured size compared
        /// with rectAll.Width.
        /// </summary>
        public bool UpdateDynamicScale(long timeRef)
        {
            // The dynamic modes always rescale. VisualRange rescales while any valid channel still
            // needs autoscaling or has no visual min/max, and Auto rescales while any valid
            // channel still needs autoscaling.
            bool bDynScale = config.ScaleMode == ScaleModeEnum.DynamicAuto ||
                config.ScaleMode == ScaleModeEnum.DynamicAutoIncrOnly;
            if (config.ScaleMode == ScaleModeEnum.VisualRange)
            {
                foreach (ChannelRef c in channelRefs)
                    if (c.Valid && (c.RequiresAutoscale || !c.HasVisualMinMax()))
                        bDynScale = true;
            }
            else if (config.ScaleMode == ScaleModeEnum.Auto)
            {
                foreach (ChannelRef c in channelRefs)
                    if (c.RequiresAutoscale && c.Valid)
                        bDynScale = true;
            }

            if (bDynScale)
            {
                List<TimeRange> ranges;
                // A segmented X axis is used for its ranges whether or not it reports segments.
                ISegmentedAxis segmAxis = graph.xAxis as ISegmentedAxis;
                if (segmAxis != null) ranges = segmAxis.GetRanges();
                else ranges = new List<TimeRange>() { graph.xAxis.Range };

                double min, max;
                GetMinMax(ranges, out min, out max);
                if (min < double.MaxValue)
                {
                    // pixelsize
                    float pixelSize = (float)(1 * (Y - X) / PixelRange);
                    // Changes smaller than one pixel at both ends are ignored. For example, X 0, Y
                    // 100 and PixelRange 200 give a pixel size of 0.5, so a new range of
                    // 0.3..100.2 leaves the scale unchanged.
                    if (!(Math.Abs(X - min) < pixelSize && Math.Abs(Y - max) < pixelSize))
                    {
                        if (config.ScaleMode == ScaleModeEnum.DynamicAutoIncrOnly ||
                            config.ScaleMode == ScaleModeEnum.VisualRange)
                        {
                            // Once initialized, these modes only widen. A range inside X..Y
                            // returns false, and a wider one is merged with X..Y.
                            if (bScaleInitialized)
                            {
                                if (min < X || max > Y)
                                {
                                    min = Math.Min(min, X);
                                    max = Math.Max(max, Y);
                                }
                                else return false;
                            }
                        }
                        if (((ScaleDouble)ZoomedScale).SetXY(min, max))
                        {
                            Graphics g = ((Control)Manager).CreateGraphics();
                            int newSize = layout.OnLayout(g, ZoomedScale);
                            g.Dispose();
                            UpdateScalingFactors();
                            if (control != null) ((Control)control).Invalidate();
                            Graph.UpdateContent(-1);

                            // Before initialization, the scale counts as initialized once no valid
                            // channel still requires autoscaling.
                            if (bScaleInitialized) return newSize != rectAll.Width;
                            bool bAllInit = true;
                            foreach (ChannelRef c in channelRefs)
                                if (c.RequiresAutoscale && c.Valid)
                                { bAllInit = false; break; }
                            if (bAllInit)
                                bScaleInitialized = true;

                            return newSize != rectAll.Width;
                        }
                    }
                }
            }
            else if (config.ScaleMode == ScaleModeEnum.Manual)
            {
                bool bMin = dynamicMin.UpdateValue(timeRef);
                bool bMax = dynamicMax.UpdateValue(timeRef);
                // The non-short-circuit | makes sure both dynamic limits are updated before the
                // manual scale is rebuilt.
                if (bMin | bMax)
                {
                    EnableManualScale(dynamicMin.CurrentValue, dynamicMax.CurrentValue);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the union of good-quality analog data in the range, widened by the scale's
        /// margin. An axis with only digital channels gets 0..1 with no margin. A channel that
        /// delivers good data has RequiresAutoscale cleared.
        /// </summary>
        protected virtual void GetMinMax(TimeRange range, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;

            if (NrAnalog == 0 && NrDigital > 0)
            {
                min = 0;
                max = 1;
                return;
            }

            bool bQualityGood;
            double dmin, dmax;
            foreach (ChannelRef c in channelRefs)
            {
                if (c.Digital) continue;
                c.GetMinMax(range, false, out bQualityGood, out dmin, out dmax);
                if (bQualityGood)
                {
                    if (dmin < min) min = dmin;
                    if (dmax > max) max = dmax;
                    c.RequiresAutoscale = false;
                }
            }
            ScaleDouble scaleDouble = ZoomedScale as ScaleDouble;
            if (scaleDouble != null)
                scaleDouble.AddMargin(ref min, ref max);
        }
        /// <summary>
        /// Combines the per-range results. An empty list leaves min at double.MaxValue and max at
        /// double.MinValue, which callers test through min &lt; double.MaxValue.
        /// </summary>
        protected virtual void GetMinMax(List<TimeRange> ranges, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            double lmin, lmax;
            foreach (TimeRange range in ranges)
            {
                GetMinMax(range, out lmin, out lmax);
                if (lmin < min) min = lmin;
                if (lmax > max) max = lmax;
            }
        }

        /// <summary>
        /// Sets the initial automatic range from every analog channel. Manual mode and an axis
        /// without graph or X axis are left alone. When no channel gives a value, for example when
        /// all channels are digital, the range falls back to -10000..10000 and the scale stays
        /// uninitialized.
        /// </summary>
        protected virtual void InitializeScale()
        {
            if (graph == null || graph.xAxis == null) return;
            if (ScaleMode == ScaleModeEnum.Manual) return;
            bool bAutoScaled = false;

            ISegmentedAxis segmAxis = graph.xAxis as ISegmentedAxis;
            List<TimeRange> ranges = segmAxis == null ? null : segmAxis.GetRanges();
            if (ranges == null)
            {
                ranges = new List<TimeRange>();
                ranges.Add(graph.xAxis.Range);
            }

            bool bHasValues;
            double fmin, fmax, dmin, dmax, vmin, vmax, setMin, setMax;
            double min = double.MaxValue, max = double.MinValue;

            foreach (ChannelRef c in channelRefs)
            {
                if (c.Digital) continue;
                setMin = double.MaxValue;
                setMax = double.MinValue;
                c.GetVisualMinMax(out vmin, out vmax);
                // In VisualRange mode a channel's visual min/max takes priority. Otherwise its
                // data across all ranges is used.
                if (ScaleMode == ScaleModeEnum.VisualRange &&
                    vmin < double.MaxValue)
                {
                    setMin = vmin;
                    setMax = vmax;
                }
                else
                {
                    dmin = double.MaxValue;
                    dmax = double.MinValue;
                    foreach (TimeRange range in ranges)
                    {
                        c.GetMinMax(range, false, out bHasValues, out fmin, out fmax);
                        if (bHasValues)
                        {
                            if (fmin < dmin) dmin = fmin;
                            if (fmax > dmax) dmax = fmax;
                        }
                    }
                    if (dmin < double.MaxValue)
                    {
                        setMin = dmin;
                        setMax = dmax;
                    }
                    else
                    {
                        // A channel without data uses its visual limits and is flagged
                        // RequiresAutoscale, so UpdateDynamicScale scales again once data arrives.
                        setMin = vmin;
                        setMax = vmax;
                        bAutoScaled = true;
                        c.RequiresAutoscale = true;
                    }
                }
                if (setMin < min) min = setMin;
                if (setMax > max) max = setMax;
            }

            if (min < double.MaxValue)
            {
                // An initialized DynamicAutoIncrOnly axis keeps its range when X..Y already covers
                // the new range padded by 1%. For example, data 0..100 pads to -1..101, which X -5
                // and Y 120 already cover.
                if (bScaleInitialized && ScaleMode == ScaleModeEnum.DynamicAutoIncrOnly)
                {
                    double newMin = min, newMax = max;
                    double range = (newMax - newMin) / 100.0;
                    if (range < 1e17) { newMin -= range; newMax += range; }
                    if (X <= newMin && Y >= newMax) return;
                }
                // The scale only counts as initialized when every analog channel supplied data.
                bScaleInitialized = !bAutoScaled;
            }
            else
            {
                bScaleInitialized = false;
                min = -10000;
                max = 10000;
            }
            
            ScaleDouble scale = ZoomedScale as ScaleDouble;
            scale.AddMargin(ref min, ref max);

            if (scale.SetXY(min, max)) OnChange();
        }

        /// <summary>
        /// Zooming is ignored when Y axes are disabled or no analog channel exists, and the current
        /// zoomed scale is returned unchanged.
        /// </summary>
        public override Scale Zoom(int mouseWheel)
        {
            if (Manager.Config.DisableYAxes)
                return ZoomedScale;
            if (NrAnalog > 0)
                return base.Zoom(mouseWheel);
            else
                return ZoomedScale;
        }


        /// <summary>
        /// xFrom and xTo are fractions of the axis. With FlipScale they are mirrored, so 0.2..0.5
        /// becomes 0.5..0.8.
        /// </summary>
        public override void ZoomIn(double xFrom, double xTo)
        {
            if (Manager.Config.DisableYAxes)
                return;
            if (NrAnalog > 0)
            {
                if (config.FlipScale)
                {
                    double temp = xTo;
                    xTo = 1 - xFrom;
                    xFrom = 1 - temp;
                }
                base.ZoomIn(xFrom, xTo);
                return;
            }
            else
            {
                // Without analog channels the scale is not changed, but a copy of it is still
                // pushed, so each zoom-in adds one stack entry.
                scaleStack.Add(ZoomedScale.Clone());
                return;
            }
        }
        #endregion


        #region IDragDropObject Members

        /// <summary>
        /// called if this object is dropped
        /// </summary>
        public void OnDrop(object dropOver, int position, Point dropPoint)
        {
            // Finds the target graph from a Graph, a YAxis or a ChannelRef. The local graph is the
            // target, while Graph is this axis's current graph.
            Graph graph = dropOver as Graph;
            if (graph == null)
            {
                YAxis yAxis = dropOver as YAxis;
                if (yAxis != null)
                    graph = yAxis.Graph;
                else
                {
                    ChannelRef cref = dropOver as ChannelRef;
                    if (cref != null)
                        graph = cref.yAxis.Graph;
                }
            }
            // Dropping on a 2D graph is handled as a drop on its manager, which places the axis in
            // a new YT graph.
            if (graph is Graph2D) dropOver = graph.manager;
            GraphManager manager = dropOver as GraphManager;
            if (manager != null)
            {   // new graph has to be created
                // Nothing happens when the drop would only rebuild the same single graph holding
                // this single axis.
                if (manager == Manager && Graph.yAxises.Count == 1 && Manager.Graphs.Count == 1) return;

                // reorder everything if we drop YT graphes
                Point p = ((Control)manager).PointToClient(dropPoint);
                // The new graph's index comes from the drop point in the manager's client
                // coordinates.
                position = manager.GetGraphIndexFromPoint(p.X, p.Y);
                // bKeepDynamicValues is raised around RemoveYAxis so that, if that call reaches
                // OnRemove, the dynamic min/max are kept for the new graph.
                bKeepDynamicValues = true;
                Graph.RemoveYAxis(this, false);
                bKeepDynamicValues = false;

                manager.CreateGraph(GraphType.YT, position).AddYAxis(this);
            }
            else if (graph != null)
            {   // move to another graph
                // Within the same graph the axis moves to the end of the axis list, and its
                // digital channels go to the axis now at index 0, which cannot be this one because
                // the graph has more than one axis.
                if (graph == Graph)
                {
                    // not if already on first position in the same graph
                    if (Graph.yAxises.Count == 1) return;
                    graph.yAxises.Remove(this);
                    graph.yAxises.Add(this);
                    // move digitals
                    ChannelRef[] digiRefs = DigitalChannels;
                    if (digiRefs.Length > 0)
                    {
                        YAxis first = graph.yAxises[0];
                        for (int i = 0; i < digiRefs.Length; i++)
                        {
                            RemoveChannel(digiRefs[i]);
                            first.AddChannel(digiRefs[i], -1);
                        }
                    }
                }
                else
                {
                    bKeepDynamicValues = true;
                    Graph.RemoveYAxis(this, false);
                    bKeepDynamicValues = false;
                    YAxis first = graph.yAxises[0];
                    ChannelRef[] digiRefs = DigitalChannels;
                    // Digital channels go to the target's first axis without rescaling this axis
                    // each time. The axis joins the target graph only if analog channels remain;
                    // otherwise it is removed.
                    for (int i = 0; i < digiRefs.Length; i++)
                    {
                        RemoveChannel(digiRefs[i], false);
                        first.AddChannel(digiRefs[i], -1);
                    }
                    if (channelRefs.Count > 0)
                        graph.AddYAxis(this);
                    else
                        OnRemove();
                    // The receiving axis is rescaled once at the end when it is automatically
                    // scaled.
                    if (first.AutoScaled) first.AutoScale();
                }
            }
        }
        #endregion

        #region Serialize
		/// <summary>
		/// Writes the scale mode as an integer, the manual min/max under ManualScale, the channels
		/// under Channels with a Count attribute, and then the display and tick settings.
		/// InternalLoadFromXml reads the same element names.
		/// </summary>
		protected override void InternalSaveToXml(XmlTextWriter xmlOut)
		{
			XH.AddElement(xmlOut, "ScaleMode", (int)config.ScaleMode);
			xmlOut.WriteStartElement("ManualScale");
			config.ManualScaleMin.SaveToXml(xmlOut, "MinValue", AutoScaled == false);
			config.ManualScaleMax.SaveToXml(xmlOut, "MaxValue", AutoScaled == false);
			xmlOut.WriteEndElement();

			// channels
			xmlOut.WriteStartElement("Channels");
			xmlOut.WriteAttributeString("Count", channelRefs.Count.ToString());
			foreach (ChannelRef cref in channelRefs)
				cref.SaveToXml(xmlOut);
			xmlOut.WriteEndElement();

			XH.AddElement(xmlOut, "DisplayMode", (int)config.DisplayMode);
			XH.AddElement(xmlOut, "UseManualTicks", config.UseManualTicks);
			XH.AddElement(xmlOut, "ManualTickReference", config.ManualTickReference);
			XH.AddElement(xmlOut, "ManualTickMajorStep", config.ManualTickMajorStep);
			XH.AddElement(xmlOut, "ManualTickNrMinor", config.ManualTickNrMinor);
			XH.AddElement(xmlOut, "ShowMinorTickGridLines", config.ShowMinorTickGridLines);
			XH.AddElement(xmlOut, "ShowUnit", config.ShowUnit);
			XH.AddElement(xmlOut, "FlipScale", config.FlipScale);
		}
		/// <summary>
		/// version selects the format. Above 6, ScaleMode and ManualScale are read. At 6 or below,
		/// the legacy AutoScale flag decides, and a manual scale is read directly from the axis
		/// node.
		/// </summary>
		protected override void InternalLoadFromXml(XmlNode axisNode, int version)
        {
            bool bManualScale = !XH.LoadElementBool(axisNode, "AutoScale", true);
            if (version > 6)
            {
                config.ScaleMode = (ScaleModeEnum)XH.LoadElementInt(axisNode, "ScaleMode", (int)Preferences.YAxis.ScaleMode);
                XmlNode axisManualNode = axisNode["ManualScale"];
                if (axisManualNode != null)
                {
                    config.ManualScaleMin.LoadFromXml(axisManualNode, "MinValue");
                    config.ManualScaleMax.LoadFromXml(axisManualNode, "MaxValue");
                    // Manual mode is applied right away from the loaded min/max configuration,
                    // before the channels below are loaded.
                    if (config.ScaleMode == ScaleModeEnum.Manual)
                    {
                        EnableManualScale();
                    }
                }
            }
            else
            {
                if (bManualScale)
                {
                    manualScale = ScaleDouble.LoadFromXml(axisNode);
                    config.ScaleMode = ScaleModeEnum.Manual;
                }
                else if (version > 3)
                {
                    // Versions 4 to 6 store ScaleMode only when the axis is not manual; earlier
                    // versions are always Auto.
                    config.ScaleMode = (ScaleModeEnum)XH.LoadElementInt(axisNode, "ScaleMode", (int)ScaleModeEnum.Auto);
                }
                else config.ScaleMode = ScaleModeEnum.Auto;
            }

			// Loaded channels are appended to the existing list and linked back to this axis.
			XmlNode channelsNode = axisNode["Channels"];
			if (channelsNode != null)
				foreach(XmlNode cRefNode in channelsNode.ChildNodes)
			{
				ChannelRef cref = ChannelRef.LoadFromXml(cRefNode, Manager.ViewHost, Manager.ProviderId);
				channelRefs.Add(cref);
				cref.yAxis = this;
			}

            // Each remaining setting keeps its current value when its element is missing.
            config.DisplayMode = (ScientificMode)XH.LoadElementInt(axisNode, "DisplayMode", (int)config.DisplayMode);
			config.UseManualTicks = XH.LoadElementBool(axisNode, "UseManualTicks", config.UseManualTicks);
			config.ManualTickReference = XH.LoadElementDouble(axisNode, "ManualTickReference", config.ManualTickReference);
			config.ManualTickMajorStep = XH.LoadElementDouble(axisNode, "ManualTickMajorStep", config.ManualTickMajorStep);
			config.ManualTickNrMinor = XH.LoadElementInt(axisNode, "ManualTickNrMinor", config.ManualTickNrMinor);
			config.ShowMinorTickGridLines = XH.LoadElementBool(axisNode, "ShowMinorTickGridLines", config.ShowMinorTickGridLines);
			config.ShowUnit = XH.LoadElementBool(axisNode, "ShowUnit", config.ShowUnit);
			config.FlipScale = XH.LoadElementBool(axisNode, "FlipScale", config.FlipScale);
		}
        #endregion

        #region dynamic values

        public PrefDynamicValue DynamicMinConfig
        {
            get { return config.ManualScaleMin; }
            set { config.ManualScaleMin = value; }
        }
        public PrefDynamicValue DynamicMaxConfig
        {
            get { return config.ManualScaleMax; }
            set { config.ManualScaleMax = value; }
        }
        /// <summary>
        /// Adds the channel ids used by every channel, plus the ids behind the dynamic min and max
        /// when GetChannelId returns one.
        /// </summary>
        public override void GetAllChannels(List<string> channels)
        {
            foreach (ChannelRef c in channelRefs) c.GetAllChannels(channels);

            string channel = dynamicMin.GetChannelId();
            if (channel != null) channels.Add(channel);
            channel = dynamicMax.GetChannelId();
            if (channel != null) channels.Add(channel);
        }
        public IChannelInfo2 DynamicMinChannel
        {
            get { return dynamicMin.channel; }
        }
        public IChannelInfo2 DynamicMaxChannel
        {
            get { return dynamicMax.channel; }
        }
        #endregion

        public override Type GetPropertiesControlType()
        {
            return typeof(YAxisPropertiesTab);
        }

        /// <summary>
        /// Returns the unit of the first channel, in list order, that has a non-empty unit, or null
        /// when ShowUnit is off or no channel has a unit.
        /// </summary>
        public override string GetUnit()
        {
            if (!config.ShowUnit)
                return null;
            foreach (ChannelRef cref in channelRefs)
            {
                if (!string.IsNullOrEmpty(cref.Unit))
                    return cref.Unit;
            }
            return null;
        }
	}
}
