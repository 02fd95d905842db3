/*
 * Draws one bar per rotor on a GraphPane, along with two limit lines, a profile curve and a strip,
 * and feeds all of them live channel values through one shared DelayProvider. All configuration
 * lives in a Settings object. ApplySettings rebuilds the axes, curves and channel references from
 * it, inside one Begin/EndRemoveReferences batch, after construction, loading, property changes,
 * drops and channel removal. The host calls AdvanceTime at the UpdateTime interval, which
 * refreshes the channel-driven Y bounds and each element, then invalidates either the whole
 * control or only the chart rectangle; OnPaint reads the clip bounds to choose a chart-only or a
 * full redraw. A drag temporarily moves elements to preview positions and restores them on leave
 * or drop, and printing swaps in print colors around one paint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client;
using qualelia.Utility;
using qualelia.Client.Data;
using qualelia.Graph;
using qualelia.View.Utility;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    [ToolboxItem(false)]
    internal partial class FlatnessView : CustomPrintControl, IMultiSourceView, IViewWithProperties2, IPrintable
    {
        /// <summary>
        /// Assigned to GraphPane.Default.NearestTol in the constructor, so it sets the tolerance of
        /// the FindNearestPoint hit tests used for tooltips and drag targets.
        /// </summary>
        public const int NEARESTTOL = 10;

        /// <summary>
        /// Chart that every element draws into; ApplySettings clears its CurveList and GraphObjList
        /// on each rebuild.
        /// </summary>
        public GraphPane gp;
        /// <summary>
        /// Live configuration. OnApplyProperties replaces it with a clone, and drag preview and
        /// printing change some of its fields temporarily before putting them back.
        /// </summary>
        public Settings settings;
        private IViewHost3 viewHost3;
        /// <summary>
        /// Shared channel-reference source for the rotors, limits, profile, strip and both
        /// DynValues; reference changes are bracketed by BeginRemoveReferences and
        /// EndRemoveReferences.
        /// </summary>
        public DelayProvider provider;
        public IChannelIdParser idParser;
        /// <summary>
        /// UpdateRotorCount keeps its length equal to settings.general.rotorCount.
        /// </summary>
        public List<Rotor> rotors;
        /// <summary>
        /// Holds a vector channel id per id-list slot; callers use slot 0 for values, 1 for color
        /// values and 2 for profile.
        /// </summary>
        private RotorVector rotorVector;
        /// <summary>
        /// Index 0 is configured from limitLow and index 1 from limitUp; the drop and remove
        /// handlers rely on this order.
        /// </summary>
        public Limit[] limits;
        public Profile profile;
        public Strip strip;
        /// <summary>
        /// Bounds of the value axis, either static or channel-driven; every reader takes the min
        /// and max of the pair, so their order does not matter.
        /// </summary>
        private DynValue dynMinY;
        private DynValue dynMaxY;
        private ToolTip toolTip;
        private ContextMenuStrip contextMenu;

        /// <summary>
        /// Applied once per axis in the constructor; SetXAxis and SetYAxis never touch these
        /// options, so they persist across every ApplySettings.
        /// </summary>
        private void SetStaticOptions(Axis a)
        {
            a.MajorTic.IsOpposite = false;
            a.MinorTic.IsOpposite = false;
            a.MajorTic.IsInside = false;
            a.MinorTic.IsInside = false;
            a.Scale.IsSkipFirstLabel = false;
            a.Scale.IsSkipLastLabel = false;
            a.Scale.IsPreventLabelOverlap = false;
            a.Scale.FormatAuto = false;
        }

        /// <summary>
        /// Configures a base (category) axis, which is the screen X axis when alignment is vertical
        /// and the screen Y axis when it is horizontal; ApplyAxisSettings calls it for the primary
        /// and secondary base axes.
        /// </summary>
        private void SetXAxis(Axis a)
        {
            SettingsAxes axes = settings.axes;

            a.Scale.Min = settings.GetBaseMin();
            a.Scale.Max = settings.GetBaseMax();
            a.Scale.IsReverse = axes.flipXScale;
            if (settings.axes.baseRelative)
            {
                // In relative mode the axis shows one band per rotor, so the unit suffix used in
                // absolute mode is not appended here.
                a.Type = AxisType.Ordinal;
                a.Title.Text = axes.axisXName.Resolve(viewHost3).Trim();
                a.Scale.Format = "f0";
                a.MinorTic.IsOutside = false;
                int count = settings.general.rotorCount;
                // Band edges need count+1 entries. For example, three rotors with minimums 0, 10
                // and 20 and a last width of 10 give edges 0, 10, 20, 30. The grid array gets a
                // trailing false for that last edge, and labels sit at the rotor centers.
                bool[] grid = new bool[count + 1];
                double[] positions = new double[count + 1];
                double[] labels = new double[count];
                for (int i = 0; i < count; i++)
                {
                    positions[i] = settings.GetRotorMin(i);
                    grid[i] = settings.rotor.entries[i].Grid;
                    labels[i] = settings.GetRotorCenter(i); 
                }
                grid[count] = false;
                // Requires rotorCount of at least one, since the closing edge is taken from the
                // last rotor entry's min plus its width.
                positions[count] = positions[count-1] + settings.rotor.entries[count-1].Width;

                // When the relative-grid option is on, -1 is passed instead of the configured
                // step; OrdinalBarScale.ApplySettings decides how to treat it.
                int step = settings.axes.scaleXRelGrid ? -1 : settings.axes.scaleXRelStep;
                bool divideByWidth = settings.axes.bandWidthDivided;
                (a.Scale as OrdinalBarScale).ApplySettings(positions, grid, labels, divideByWidth, step);
            }
            else
            {
                a.Type = AxisType.Normal;
                a.Title.Text = axes.axisXName.Resolve(viewHost3).Trim();
                // The unit is added in parentheses only when it is not blank after trimming; for
                // example, a name "Position" and unit "mm" give "Position (mm)".
                a.Title.Text += string.IsNullOrEmpty(axes.axisXUnit.Trim()) ?
                    "" : " (" + axes.axisXUnit.Trim() + ")";
                a.MinorTic.IsOutside = axes.showXMinorTick;
                // The decimal count becomes a fixed-point format; for example, 2 gives "f2".
                a.Scale.Format = "f" + axes.scaleXDecimals.ToString();
                a.Scale.MajorStep = axes.scaleXMajorStep;
                a.Scale.MinorStep = axes.scaleXMinorStep;
            }
        }

        /// <summary>
        /// Configures a value axis. It is linear only when both bounds are static; if either bound
        /// comes from a channel, the axis switches to Log and hides minor ticks. Min and max are
        /// set later by UpdateScalesY.
        /// </summary>
        private void SetYAxis(Axis a)
        {
            SettingsAxes axes = settings.axes;

            if (settings.axes.scaleYMin.IsStatic() && settings.axes.scaleYMax.IsStatic())
            {
                a.Type = AxisType.Normal;
                a.MinorTic.IsOutside = axes.showYMinorTick;
            }
            else
            {
                a.Type = AxisType.Log;
                a.MinorTic.IsOutside = false;
            }
            a.Title.Text = axes.axisYName.Resolve(viewHost3).Trim();
            a.Title.Text += string.IsNullOrEmpty(axes.axisYUnit.Trim()) ?
                "" : " (" + axes.axisYUnit.Trim() + ")";
            a.Scale.IsReverse = axes.flipYScale;
            a.Scale.MajorStep = axes.scaleYMajorStep;
            a.Scale.MinorStep = axes.scaleYMinorStep;
            a.Scale.Format = "f" + axes.scaleYDecimals.ToString();
        }

        /// <summary>
        /// Gives all four axes, the chart border and the title the foreground color; it runs in
        /// ApplySettings and again around printing so print colors can be swapped in and out.
        /// </summary>
        private void SetForegroundColor()
        {
            SetAxisColor(gp.XAxis);
            SetAxisColor(gp.X2Axis);
            SetAxisColor(gp.YAxis);
            SetAxisColor(gp.Y2Axis);
            gp.Chart.Border.Color = settings.color.colorFore;
            gp.Title.FontSpec.FontColor = settings.color.colorFore;
        }

        /// <summary>
        /// Covers the axis line, grid, both tic kinds, the title and the scale labels, so no axis
        /// part keeps an older color.
        /// </summary>
        private void SetAxisColor(Axis a)
        {
            Color c = settings.color.colorFore;

            a.Color = c;
            a.MajorGrid.Color = c;
            a.MajorTic.Color = c;
            a.MinorTic.Color = c;
            a.Title.FontSpec.FontColor = c;
            a.Scale.FontSpec.FontColor = c;
        }

        /// <summary>
        /// Fills both the outer pane and the chart area, which leaves no visible border between
        /// them.
        /// </summary>
        private void SetBackgroundColor()
        {
            Color c = settings.color.colorBack;
            gp.Fill.Color = c;
            gp.Chart.Fill.Color = c;
        }

        /// <summary>
        /// Copies the configured font onto every axis scale and title, and a slightly larger copy
        /// onto the pane title; ApplySettings passes false so fonts do not scale with pane size.
        /// </summary>
        private void SetFont(bool autoScale)
        {
            gp.IsFontsScaled = autoScale;
            SetFont(gp.XAxis.Scale.FontSpec, false);
            SetFont(gp.XAxis.Title.FontSpec, false);
            SetFont(gp.X2Axis.Scale.FontSpec, false);
            SetFont(gp.X2Axis.Title.FontSpec, false);
            SetFont(gp.YAxis.Scale.FontSpec, false);
            SetFont(gp.YAxis.Title.FontSpec, false);
            SetFont(gp.Y2Axis.Scale.FontSpec, false);
            SetFont(gp.Y2Axis.Title.FontSpec, false);
            SetFont(gp.Title.FontSpec, true);
        }

        private void SetFont(FontSpec fs, bool bigger)
        {
            Font f = settings.general.font;
            fs.Family = f.FontFamily.Name;
            // The title grows by 2 points; for example, a 9 pt setting gives an 11 pt title.
            fs.Size = bigger ? f.Size + 2 : f.Size;
            fs.IsBold = f.Bold;
            fs.IsItalic = f.Italic;
            fs.IsUnderline = f.Underline;
        }

        public FlatnessView(IViewHost3 viewHost3)
        {
            realTime = true;
            popupValid = true;
            AllowDrop = true;
            // Double-buffered user painting with Opaque set, so the background is not erased first
            // and OnPaint is responsible for every pixel it redraws.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.viewHost3 = viewHost3;
            provider = new DelayProvider(this.viewHost3);
            // The parser is taken from the host once; every channel-type decision in this class
            // (vector versus analog) goes through it.
            idParser = (IChannelIdParser)this.viewHost3.GetService(typeof(IChannelIdParser));

            ViewName = Resources.FlatnessRotorView;

            gp = new GraphPane();
            gp.IsFontsScaled = false;
            gp.Legend.IsVisible = false;
            gp.Fill.Type = FillType.Solid;
            gp.BarSettings.MinClusterGap = 0;
            gp.Chart.Fill.Type = FillType.Solid;
            gp.BarSettings.Type = BarType.Absolute;
            gp.Title.Text = Resources.FlatnessRotorView;
            // GraphPane.Default is a static default, so this value is shared beyond this one pane.
            GraphPane.Default.NearestTol = NEARESTTOL;

            SetStaticOptions(gp.XAxis);
            SetStaticOptions(gp.X2Axis);
            SetStaticOptions(gp.YAxis);
            SetStaticOptions(gp.Y2Axis);

            rotors = new List<Rotor>();
            rotorVector = new RotorVector(this);
            // The order matters: index 0 starts near the lower bound and index 1 near the upper
            // bound in CalcLimitStartValue.
            limits = new Limit[2];
            limits[0] = new Limit(this, 0);
            limits[1] = new Limit(this, 1);
            profile = new Profile(this);
            strip = new Strip(this);

            dynMinY = new DynValue();
            dynMaxY = new DynValue();

            toolTip = new ToolTip();
            toolTip.OwnerDraw = true;
            toolTip.Draw += new DrawToolTipEventHandler(toolTip_Draw);
            MinimumSize = new Size(15, 15);
            Size = new Size(200, 125);
            // Settings, every element and both DynValues must exist before this call, because
            // ApplySettings configures all of them.
            settings = new Settings();
            ApplySettings();
        }

        /// <summary>
        /// When false, AdvanceTime returns at once and the chart stops following live values.
        /// </summary>
        private bool realTime;
        /// <summary>
        /// When false, the tooltip draws an error icon and GetPopupText adds trailing padding for
        /// it.
        /// </summary>
        private bool popupValid;
        
        /// <summary>
        /// Makes repeated Dispose calls return before any element is torn down a second time.
        /// </summary>
        bool bDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (bDisposed)
                    return;
                bDisposed = true;

                // All element teardown runs inside one reference-removal batch on the shared
                // provider.
                provider.BeginRemoveReferences();
                rotorVector.Dispose();
                foreach (Limit limit in limits)
                    limit.Dispose();
                profile.Dispose();
                strip.Dispose();
                dynMinY.Remove(provider);
                dynMaxY.Remove(provider);
                provider.EndRemoveReferences();

                // The tooltip is released only on managed disposal, while the context menu is
                // released in both cases.
                if (disposing) // managed
                {
                    toolTip.Draw -= new DrawToolTipEventHandler(toolTip_Draw);
                    toolTip.Dispose();
                    toolTip = null;
                }
               
                if (contextMenu != null)
                {
                    contextMenu.Dispose();
                    contextMenu = null;
                }

                base.Dispose(disposing);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Returns one seventh of the current value span, whichever bound is larger; for example,
        /// bounds 0 and 14 give 2, which drag preview then triples to 6.
        /// </summary>
        public double CalcRotorStartValue()
        {
            double max = Math.Max(dynMinY.CurrentValue, dynMaxY.CurrentValue);
            double min = Math.Min(dynMinY.CurrentValue, dynMaxY.CurrentValue);
            return (Math.Abs(max - min) / (double)7 /*interval length*/); 
        }

        /// <summary>
        /// Places a limit one twentieth of the span inside the bounds. Index 0 goes near the
        /// minimum and any other index near the maximum; for example, bounds 0 and 20 give 1 and
        /// 19.
        /// </summary>
        public double CalcLimitStartValue(int index)
        {
            double max = Math.Max(dynMinY.CurrentValue, dynMaxY.CurrentValue);
            double min = Math.Min(dynMinY.CurrentValue, dynMaxY.CurrentValue);
            double add = (Math.Abs(max - min) / (double)20 /*interval length*/);
 
            if(index == 0)
                return min + add;
            else
                return max - add;
        }

        /// <summary>
        /// Entry 0 is the fallback color pair. Entries from 1 up are scanned in order, and the
        /// first whose inclusive Min..Max holds ColorValue wins; inner selects Ok and outer selects
        /// Nok. For example, with entry 1 covering 0..5, a value of 5 matches entry 1. At least one
        /// entry must exist.
        /// </summary>
        private Color InternalGetColor(Rotor r, bool inner)
        {
            List<SettingsColor.Entry> entries = settings.color.entries;

            if (r.HasColorChannel)
                for (int j = 1; j < entries.Count; j++)
                    if (entries[j].Min <= r.ColorValue && r.ColorValue <= entries[j].Max)
                        return inner ? entries[j].Ok : entries[j].Nok;
            return inner ? entries[0].Ok : entries[0].Nok;
        }

        /// <summary>
        /// Priority runs highlight first, then missing channel, then color range, so a highlighted
        /// rotor always shows the foreground color during drag-over.
        /// </summary>
        public Color GetColor(Rotor r, bool inner)
        {
            return r.Highlighted ? settings.color.colorFore :
                    r.HasNoChannel ? settings.color.colorNoChannel :
                        InternalGetColor(r, inner);
        }

        /// <summary>
        /// Grows by appending rotors that carry their new index, and shrinks from the end, clearing
        /// each removed rotor's channel before dropping it from the list.
        /// </summary>
        private void UpdateRotorCount()
        {
            if (rotors.Count == settings.general.rotorCount)
                return;
            if (rotors.Count < settings.general.rotorCount)
            {
                for (int i = rotors.Count; i < settings.general.rotorCount; i++)
                    rotors.Add(new Rotor(this, i));
            }
            else
            {
                while (settings.general.rotorCount < rotors.Count)
                {
                    rotors[rotors.Count - 1].SetChannel(null, false, 0);
                    rotors.RemoveAt(rotors.Count - 1);
                }
            }
        }

        /// <summary>
        /// The index i chooses which id list is used. When the first entry's id is a vector
        /// channel, that vector feeds the whole list. Otherwise any vector in this slot is cleared
        /// and each rotor receives the resolved channel at its own position.
        /// </summary>
        private void UpdateRotorChannels(string firstId, int i)
        {
            if (idParser.GetChannelType(firstId) == ChannelType.Vector)
            {
                rotorVector.SetChannelId(firstId, i);
            }
            else
            {
                if (rotorVector.HasChannel(i))
                    rotorVector.SetChannelId(string.Empty, i);
                IChannelInfo2[] list;
                provider.AddReferencesEx(settings.rotor.GetIds(i), out list);
                // When nothing is resolved, a null-filled array of rotor length gives every rotor
                // a null channel instead of leaving old ones in place.
                if (list == null)
                    list = new IChannelInfo2[rotors.Count];
                for (int j = 0; j < rotors.Count; j++)
                    rotors[j].SetChannel(list[j], false, i /*which id list to use*/);
            }
        }

        /// <summary>
        /// Writes the same min and max to the primary and secondary value axes, which are the Y
        /// axes for vertical alignment and the X axes for horizontal. For example, dynMinY 50 and
        /// dynMaxY 10 give a range of 10..50; the direction comes from IsReverse instead.
        /// </summary>
        private void UpdateScalesY()
        {
            Axis ax1, ax2;
            if (settings.general.alignment == Alignment.vertical)
            {
                ax1 = gp.YAxis;
                ax2 = gp.Y2Axis;
            }
            else
            {
                ax1 = gp.XAxis;
                ax2 = gp.X2Axis;
            }

            double min = Math.Min(dynMinY.CurrentValue, dynMaxY.CurrentValue);
            double max = Math.Max(dynMinY.CurrentValue, dynMaxY.CurrentValue);

            ax1.Scale.Min = ax2.Scale.Min = min;
            ax1.Scale.Max = ax2.Scale.Max = max;

            // A temporary Graphics is created only so the pane can recompute its layout; it is
            // disposed immediately.
            using (Graphics g = this.CreateGraphics())
                gp.CalcScales(g);
        }

        /// <summary>
        /// The axisPlacement flags select which of the four axes are visible, and alignment decides
        /// which pair serves as base and which as value. A secondary axis shows its grid only when
        /// its primary is hidden, so each direction draws at most one grid. The zero line is
        /// enabled on the value axis only.
        /// </summary>
        private void ApplyAxisSettings()
        {
            gp.XAxis.IsVisible = (settings.general.axisPlacement & AnchorStyles.Bottom) != 0;
            gp.X2Axis.IsVisible = (settings.general.axisPlacement & AnchorStyles.Top) != 0;
            gp.YAxis.IsVisible = (settings.general.axisPlacement & AnchorStyles.Left) != 0;
            gp.Y2Axis.IsVisible = (settings.general.axisPlacement & AnchorStyles.Right) != 0;

            Axis ax1, ax2, ax3, ax4;
            if (settings.general.alignment == Alignment.vertical)
            {
                gp.BarSettings.Base = BarBase.Axis;
                ax1 = gp.XAxis;
                ax2 = gp.X2Axis;
                ax3 = gp.YAxis;
                ax4 = gp.Y2Axis;
            }
            else
            {
                gp.BarSettings.Base = BarBase.Dependent;
                ax1 = gp.YAxis;
                ax2 = gp.Y2Axis;
                ax3 = gp.XAxis;
                ax4 = gp.X2Axis;
            }
            ax1.MajorGrid.IsZeroLine = false;
            ax3.MajorGrid.IsZeroLine = true;

            ax1.MajorGrid.IsVisible = ax1.IsVisible && (settings.axes.baseRelative || settings.axes.showXGrid);
            ax2.MajorGrid.IsVisible = !ax1.IsVisible && ax2.IsVisible && (settings.axes.baseRelative || settings.axes.showXGrid);
            ax3.MajorGrid.IsVisible = ax3.IsVisible && settings.axes.showYGrid;
            ax4.MajorGrid.IsVisible = !ax3.IsVisible && ax4.IsVisible && settings.axes.showYGrid;

            SetXAxis(ax1);
            SetXAxis(ax2);
            SetYAxis(ax3);
            SetYAxis(ax4);

            // The DynValues are reconfigured inside the ApplySettings reference batch, and the
            // resulting bounds go to the axes immediately.
            dynMinY.ApplyConfiguration(settings.axes.scaleYMin, provider);
            dynMaxY.ApplyConfiguration(settings.axes.scaleYMax, provider);
            UpdateScalesY();
        }

        /// <summary>
        /// Fixes the rotor count first so UpdateRotorChannels iterates the final list. Value ids
        /// (slot 0) and color ids (slot 1) are then bound, with entries[0] deciding between vector
        /// and per-rotor channels.
        /// </summary>
        private void ApplyRotorSettings()
        {
            UpdateRotorCount();
            UpdateRotorChannels(settings.rotor.entries[0].IdValue, 0);
            UpdateRotorChannels(settings.rotor.entries[0].IdColor, 1);
            foreach (Rotor r in rotors)
                r.ApplySettings(true);
        }

        private void ApplyLimitSettings()
        {
            limits[0].ApplySettings(settings.features.limitLow);
            limits[1].ApplySettings(settings.features.limitUp);
        }

        /// <summary>
        /// Profile ids use slot 2 of the same per-rotor id mechanism before the profile recomputes
        /// itself.
        /// </summary>
        private void ApplyProfileSettings()
        {
            UpdateRotorChannels(settings.rotor.entries[0].IdProfile, 2);
            profile.ApplySettings();
        }

        /// <summary>
        /// Central rebuild. Colors and fonts come first, then all channel-reference changes within
        /// one provider batch. Axes are set before the pane's curve and object lists are cleared,
        /// so the strip, limits, rotors and profile configured afterwards start from an empty pane.
        /// A final CalcScales and a full invalidate follow.
        /// </summary>
        private void ApplySettings()
        {
            gp.Title.Text = settings.general.title.Resolve(viewHost3).Trim();
            gp.Title.IsVisible = settings.general.showTitle;
            SetBackgroundColor();
            SetForegroundColor();
            SetFont(false);

            provider.BeginRemoveReferences();

            ApplyAxisSettings();
            gp.CurveList.Clear();
            gp.GraphObjList.Clear();
            strip.ApplySettings(settings.features.strip);
            ApplyLimitSettings();   /*limit include*/
            ApplyRotorSettings();   /*rotor, vector and color value*/
            ApplyProfileSettings(); /*profile and flatness vector*/

            provider.EndRemoveReferences();

            using (Graphics g = this.CreateGraphics())
                gp.CalcScales(g);
            // The minimum size is enforced only once parented, and OnParentChanged applies the
            // same rule on parenting: 15x15 with no axes, otherwise 100x100.
            if (Parent != null)
                this.MinimumSize = settings.general.axisPlacement == AnchorStyles.None? new Size(15, 15) : new Size(100, 100);

            Invalidate();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            this.MinimumSize = settings.general.axisPlacement == AnchorStyles.None ? new Size(15, 15) : new Size(100, 100);
        }
        #region [IView implementation]

        #region [IView Members]

        public Control MainControl
        {
            get { return this; }
        }

        public string ViewType
        {
            get { return PluginViewType; }
        }

        /// <summary>
        /// Identifier returned by ViewType.
        /// </summary>
        public const string PluginViewType = "FlatnessRotorView";

        public string ViewName
        {
            get;
            set;
        }

        private bool bLocked;

        /// <summary>
        /// When true, the Properties menu item is disabled and AllowChangeSignals falls back to the
        /// user-interaction setting.
        /// </summary>
        public bool Locked
        {
            get { return this.bLocked; }
            set { this.bLocked = value; }
        }

        private bool bHidden;

        public bool Hidden
        {
            get { return this.bHidden; }
            set { this.bHidden = false; }
        }

        public bool Realtime
        {
            get { return realTime; }
            set { realTime = value; }
        }
        #endregion

        #region [IAdvanceTime Members]
        /// <summary>
        /// configures the time interval the client should call <see cref="AdvanceTime(AdvanceInfo[])"/>
        /// </summary>
        public TimeSpan UpdateTime
        {
            // The configured interval is in milliseconds.
            get { return TimeSpan.FromMilliseconds(settings.general.updateMilis); }
        }

        /// <summary>
        /// Set between HandleBeginDrag and HandleEndDrag so AdvanceTime skips updates while the
        /// host drags.
        /// </summary>
        bool paused;

        /// <summary>
        /// The Y bounds are updated and applied before the elements. Every update call sits left of
        /// the || so each one runs even after a flag is already true. A scale change repaints
        /// everything because axis labels move; element changes repaint only the chart rectangle,
        /// which OnPaint detects to use FastDraw.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            if (paused || !realTime)
                return;

            bool updateScale = false, updateMarker = false;
            updateScale = dynMinY.UpdateValue(advanceInfos) || updateScale;
            updateScale = dynMaxY.UpdateValue(advanceInfos) || updateScale;
            if (updateScale)
                UpdateScalesY();

            foreach (Limit l in limits)
                updateMarker = l.UpdateValue(advanceInfos) || updateMarker;
            foreach (Rotor r in rotors)
                updateMarker = r.AdvanceTime(advanceInfos) || updateMarker;
            updateMarker = profile.AdvanceTime(advanceInfos) || updateMarker;
            updateMarker = strip.AdvanceTime(advanceInfos) || updateMarker;

            if (updateScale)
                Invalidate();
            if (updateMarker)
                Invalidate(Rectangle.Ceiling(gp.Chart.Rect));
        }

        /// <summary>
        /// Gets called from the host, if the start time changed (or a new struct of all channels is made).
        /// NOT implemented
        /// </summary>
        public void AdvanceTime(long timeRef, bool bResync)
        {
        }

        public void HandleBeginDrag()
        {
            paused = true;
        }

        public void HandleEndDrag()
        {
            paused = false;
        }

        public event EventHandler BeginDrag, EndDrag;

        /// <summary>
        /// Raised only when a handler is attached.
        /// </summary>
        protected void OnBeginDrag(EventArgs e)
        {
            if (BeginDrag != null)
                BeginDrag(this, e);
        }

        protected void OnEndDrag(EventArgs e)
        {
            if (EndDrag != null)
                EndDrag(this, e);
        }

        #endregion

        #region [IViewWithSignal Members]

        /// <summary>
        /// Rebuilds fully so every channel reference is resolved again against the updated channel
        /// set.
        /// </summary>
        public void OnChannelsUpdated()
        {
            ApplySettings();
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut);
        }

        /// <summary>
        /// Loaded settings take effect only through the ApplySettings call that follows.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            settings.LoadFromXml(xmlIn);
            ApplySettings();
        }

        #endregion

        #region [IMultiSourceView Members]
        /// <summary>
        /// Ignored unless signals may change. A vector id goes to value slot 0. An analog id goes
        /// to the first rotor without a channel, and only that rotor is tried even if resolving
        /// fails. Other channel types are ignored.
        /// </summary>
        public void AddChannel(string id)
        {
            if (!AllowChangeSignals)
                return;

            ChannelType type = idParser.GetChannelType(id);

            if (type == ChannelType.Vector)
            {
                rotorVector.SetChannelId(id, 0);
            }
            else if (type == ChannelType.Analog)
            {
                foreach (Rotor r in rotors)
                {
                    if (r.HasNoChannel)
                    {
                        IChannelInfo2[] list;
                        provider.AddReferencesEx(new string[] { id }, out list);
                        if (list != null && list.Length > 0 && list[0] != null)
                            r.SetChannel(list[0], false, 0);
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Appends without clearing, in this order: vector, rotors, limits, profile, strip, then
        /// the max and min bound channels.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            rotorVector.GetChannels(channels);
            foreach (Rotor r in rotors)
                r.GetChannels(channels);
            foreach (Limit l in limits)
                l.GetChannels(channels);
            profile.GetChannels(channels);
            strip.GetChannels(channels);
            channels.Add(dynMaxY.ChannelId);
            channels.Add(dynMinY.ChannelId);
        }
        #endregion

        #region [IViewWithProperties Members]

        /// <summary>
        /// Working copy edited by the dialog pages; the live settings change only when Save fires.
        /// </summary>
        Settings propertySettings;
        /// <summary>
        /// Out parameter required by FindNearestPoint; its value is not read.
        /// </summary>
        int index;

        /// <summary>
        /// BeforePropertiesShown fires before the clone, and PropertiesShown receives the root node
        /// so listeners can attach their own pages. Pages are built lazily by the factories. The
        /// dialog is modal, so the Save and Close handlers are detached once it returns.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            if (BeforePropertiesShown != null)
                BeforePropertiesShown(null, this);

            propertySettings = (Settings)settings.Clone();
            GenericViewProperties props = new GenericViewProperties();

            IViewPreferencesNode n1 = props.AddNode(Resources.FlatnessRotorView, Resources.flatness_small, null, () => { return new ControlMain(viewHost3, propertySettings, false); });
            if (PropertiesShown != null)
                PropertiesShown(n1, this);
            props.AddNode(Resources.Axes, Resources.axes_small, n1, () => { return new ControlAxes(propertySettings, false, viewHost3); });
            props.AddNode(Resources.BarValues,Resources.imgBarValue, n1, () => { return new ControlRotors(propertySettings, viewHost3); });
            props.AddNode(Resources.ColorRanges, Resources.imgColors, n1, () => { return new ControlColors(propertySettings, viewHost3); });
            props.AddNode(Resources.Features, Resources.imgFeatures, n1, () => { return new ControlFeatures(propertySettings, false, viewHost3); });
            n1.Nodes.Add(new UserInteractionPropertiesNode(propertySettings.userInteractionSettings));
            n1.Nodes.Add(new PrintPropertiesNode(propertySettings.print));

            props.Save += OnApplyProperties;
            props.Close += OnCloseProperties;
            ViewPropertiesForm dialog = new ViewPropertiesForm(props);
            dialog.ShowDialog(parent);
            dialog.Dispose();
            props.Save -= OnApplyProperties;
            props.Close -= OnCloseProperties;
        }

        private void OnCloseProperties(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Clones again so further edits in the still-open dialog stay off the live settings until
        /// the next Save.
        /// </summary>
        private void OnApplyProperties(object sender, EventArgs e)
        {
            settings = (Settings)propertySettings.Clone();
            ApplySettings();
            Invalidate();
            if (PropertiesApplied != null)
                PropertiesApplied(null, this);
        }

        /// <summary>
        /// Builds a defaults node with no view instance: a fresh Settings shared by its pages, the
        /// default host, and the flag true; it offers only the main, axes and features pages.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode()
        {
            Settings s = new Settings();
            return new DynamicViewPropertiesNode(Resources.FlatnessRotorView, Resources.flatness_small, () => { return new ControlMain(PlrViewPlugin.DefaultHost as IViewHost3, s, true); })
            {
                Nodes = { 
                    new DynamicViewPropertiesNode(Resources.Axes, Resources.axes_small, () => { return new ControlAxes(s, true, PlrViewPlugin.DefaultHost as IViewHost3); }), 
                    new DynamicViewPropertiesNode(Resources.Features, Resources.imgFeatures, () => { return new ControlFeatures(s, true, PlrViewPlugin.DefaultHost); }) 
                }
            };
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;
        #endregion
        #endregion

        #region Custom

        #region Tool- and Contextmenu

        /// <summary>
        /// A new list is built on each access, collecting the current limit curves for hit testing;
        /// each curve's Tag is its owning Limit, as the casts below rely on.
        /// </summary>
        private CurveList LimitList
        {
            get
            {
                CurveList list = new CurveList();
                foreach (Limit limit in limits)
                    limit.AddCurve(list);
                return list;
            }
        }
        /// <summary>
        /// Built fresh for each hit test; each curve's Tag is its owning Rotor.
        /// </summary>
        private CurveList RotorList
        {
            get
            {
                CurveList list = new CurveList();
                foreach (Rotor r in rotors)
                    r.AddCurves(list);
                return list;
            }
        }
        /// <summary>
        /// Built fresh for hit testing during drag-over; the curve's Tag is the Profile.
        /// </summary>
        private CurveList ProfileList
        {
            get
            {
                CurveList list = new CurveList();
                profile.AddCurve(list);
                return list;
            }
        }

        /// <summary>
        /// Set by FindNearestPoint during mouse move and drag-over. The drop and right-click
        /// handlers read it, and mouse up or leave clear it.
        /// </summary>
        private CurveItem selectedCurve;
        /// <summary>
        /// When true, the tooltip draws the vector image before its text.
        /// </summary>
        private bool popupVector;
        private Point mouseMovePoint;

        private string GetPopupText(string text)
        {
            // ugly hack to enlarge the message to prevent jumping layout when
            // image is inserted or removed

            if (popupVector)
                text = "     " + text;
            // Trailing spaces make room for the error icon that toolTip_Draw places at the right
            // edge.
            if (!popupValid)
                text += "    ";
            return text;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Repeated events at an unchanged position return before any hit testing.
            if (e.Location == mouseMovePoint)
                return;

            mouseMovePoint = e.Location;
            if (gp.Chart.Rect.Contains(e.X, e.Y))
            {
                PointF p;
                // Limits are tested at a point projected onto the chart's edge: the left edge for
                // vertical and the top edge for horizontal. Only the value coordinate of the
                // pointer therefore decides a limit hit.
                if (settings.general.alignment == Alignment.vertical)
                    p = new PointF(gp.Chart.Rect.X, e.Y);
                else
                    p = new PointF(e.X, gp.Chart.Rect.Top);
                // Limits are tested before rotors, so a limit near the pointer takes the tooltip
                // over a rotor beneath it.
                if (gp.FindNearestPoint(p, LimitList, ref selectedCurve, ref index))
                {
                    Limit limit = (Limit)selectedCurve.Tag;
                    popupValid = limit.Valid;
                    popupVector = false;
                    toolTip.SetToolTip(this, GetPopupText(limit.ChannelName));
                    return;
                }

                if (gp.FindNearestPoint(e.Location, RotorList, ref selectedCurve, ref index))
                {
                    Rotor r = (Rotor)selectedCurve.Tag;
                    popupValid = r.Valid;
                    // The vector image appears whenever slot 0 holds a vector, since that vector
                    // feeds every rotor.
                    popupVector = rotorVector.HasChannel(0);
                    toolTip.SetToolTip(this, GetPopupText(r.ChannelName));
                    return;
                }
            }

            // Reached when the pointer is outside the chart or over nothing, so the tooltip and
            // selection reset.
            popupValid = true;
            popupVector = false;
            toolTip.SetToolTip(this, string.Empty);
            selectedCurve = null;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            popupValid = true;
            popupVector = false;
            toolTip.SetToolTip(this, string.Empty);
            selectedCurve = null;
        }

        /// <summary>
        /// The optional vector image is drawn at x=1 with the text after it, both centered
        /// vertically. The optional error icon sits 2 pixels from the right edge. The text is
        /// trimmed, which removes the padding GetPopupText added.
        /// </summary>
        private void toolTip_Draw(Object Sender, DrawToolTipEventArgs e)
        {
            //Draw the default appearance for a ToolTip Window.
            e.DrawBackground();
            e.DrawBorder();
            int left = 1;

            if (popupVector)
            {
                e.Graphics.DrawImage(Resources.img2d, left, (e.Bounds.Height - Resources.img2d.Height) / 2);
                left += Resources.img2d.Width;
            }
            e.Graphics.DrawString(
                 e.ToolTipText.Trim(),
                e.Font, SystemBrushes.ControlText, left, (e.Bounds.Height - e.Font.Height) / 2);

            if (!popupValid)
                e.Graphics.DrawImage(Resources.error, e.Bounds.Width - Resources.error.Width - 2, (e.Bounds.Height - Resources.error.Height) / 2);
            
        }
        #endregion

        #region Paint Function
        /// <summary>
        /// When the clip bounds exactly equal the chart rectangle, as
        /// Invalidate(Rectangle.Ceiling(gp.Chart.Rect)) produces, only the chart is redrawn through
        /// FastDraw; any other region triggers a full redraw.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (e.Graphics.ClipBounds == Rectangle.Ceiling(gp.Chart.Rect))
                gp.FastDraw(e.Graphics, settings.general.alignment == Alignment.horizontal);
            else
                gp.FastDrawAll(e.Graphics);
        }
        #endregion

        #region Drag/Drop Function

        /// <summary>
        /// Drag state. OnDragEnter captures the pre-drag values, and OnDragLeave or OnDragDrop
        /// restores them.
        /// </summary>
        private bool dragVector;
        private bool dragSupported;
        private string[] dragIds;
        private double[,] rotorValues;
        private double[] limitValues;
        private bool[] limitVisibilities; 
        private bool profileVisibility;
        private bool profileRestrain, profilePoly;
        private IHighlightable curHighlighted, prevHighlighted;

        /// <summary>
        /// Keeps only ids of supported types; if any is a vector, only the first vector id is kept.
        /// Rotors preview at three sevenths of the span and limits near the bounds, made visible.
        /// The profile is forced polynomial, unrestrained and visible with default coefficients.
        /// For example, bounds 0..70 put rotors at 30 and limits at 3.5 and 66.5.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);

            dragVector = false;
            dragSupported = false;
            dragIds = null;
            dragIds = DragDropHelper.GetIds(drgevent.Data, viewHost3, GetSupportedChannelTypes());

            if (dragIds != null && dragIds.Length != 0)
            {
                dragSupported = true;
                for (int i = 0; i < dragIds.Length; i++)
                {
                    if (idParser.GetChannelType(dragIds[i]) == ChannelType.Vector)
                    {
                        dragIds = new string[] { dragIds[i] };
                        dragVector = true;
                        break;
                    }
                }


                // The save arrays are sized to the current counts, which the leave and drop
                // handlers index with the same counts.
                rotorValues = new double[rotors.Count, 2];
                for (int i = 0; i < rotors.Count; i++)
                {
                    rotorValues[i, 0] = rotors[i].OuterValue;
                    rotors[i].OuterValue = CalcRotorStartValue() * 3;

                    rotorValues[i, 1] = rotors[i].InnerValue;
                    rotors[i].InnerValue = CalcRotorStartValue() * 3;

                    rotors[i].MakeVisible();
                }

                limitValues = new double[limits.Length];
                limitVisibilities = new bool[limits.Length];
                for (int i = 0; i < limits.Length; i++)
                {
                    limitValues[i] = limits[i].Value;
                    limits[i].Value = CalcLimitStartValue(i);

                    limitVisibilities[i] = limits[i].Visible;
                    limits[i].Visible = true;
                }


                profilePoly = settings.features.isPolynomial;
                settings.features.isPolynomial = true;
                profileRestrain = settings.features.restrainProfile;
                settings.features.restrainProfile = false;
                profileVisibility = profile.Visible;
                profile.Visible = true;
                profile.SetDefaultCoefs(true);
                profile.CalcPoints();
                Invalidate(Rectangle.Ceiling(gp.Chart.Rect));
                // The drag image is hidden while the control repaints synchronously, so the image
                // is not painted into the chart.
                DragImage.ShowImage(false);
                this.Update();
                DragImage.ShowImage(true);
            }
        }

        protected override void OnDragLeave(EventArgs drgevent)
        {
            base.OnDragLeave(drgevent);

            // Nothing was changed on enter when no supported ids were found, so there is nothing
            // to restore.
            if (!dragSupported)
                return;

            for (int i = 0; i < rotors.Count; i++)
            {
                rotors[i].OuterValue = rotorValues[i, 0];
                rotors[i].InnerValue = rotorValues[i, 1];
                rotors[i].ResetVisibility();
            }

            for (int i = 0; i < limits.Length; i++)
            {
                limits[i].Value = limitValues[i];
                limits[i].Visible = limitVisibilities[i];
            }
            settings.features.restrainProfile = profileRestrain;
            settings.features.isPolynomial = profilePoly;
            profile.Visible = profileVisibility;
            profile.SetDefaultCoefs(false);
            profile.CalcPoints();

            // Both highlight references are cleared so no element stays highlighted after the drag
            // leaves.
            if (curHighlighted != null)
                curHighlighted.Highlighted = false;
            if (prevHighlighted != null)
                prevHighlighted.Highlighted = false;
            Invalidate(Rectangle.Ceiling(gp.Chart.Rect));
            DragImage.ShowImage(false);
            this.Update();
            DragImage.ShowImage(true);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // When signals may not change, the drop effect is refused before any hit testing.
            if (!AllowChangeSignals)
            {
                drgevent.Effect = DragDropEffects.None;
                return;
            }
            base.OnDragOver(drgevent);

            bool drawMe = false;
            curHighlighted = null;
            drgevent.Effect = DragDropEffects.None;

            Point p = this.PointToClient(new Point(drgevent.X, drgevent.Y));
            if (dragSupported)
            {
                if (gp.Chart.Rect.Contains(new PointF(p.X, p.Y)))
                {
                    PointF p3;
                    if (settings.general.alignment == Alignment.vertical)
                        p3 = new PointF(gp.Chart.Rect.X, p.Y);
                    else
                        p3 = new PointF(p.X, gp.Chart.Rect.Top);
                    // Targets are checked in order: limits (at the projected point), then profile,
                    // then rotors. A vector over a limit highlights nothing and does not fall
                    // through to the others. A vector over any rotor highlights the whole rotor
                    // vector.
                    if (gp.FindNearestPoint(p3, LimitList, ref selectedCurve, ref index))
                    {
                        if (!dragVector)
                            curHighlighted = (IHighlightable)selectedCurve.Tag;
                    }
                    else if (gp.FindNearestPoint(p, ProfileList, ref selectedCurve, ref index))
                    {
                        curHighlighted = (IHighlightable)selectedCurve.Tag;
                    }
                    else if (gp.FindNearestPoint(p, RotorList, ref selectedCurve, ref index))
                    {
                        if (dragVector)
                            curHighlighted = rotorVector;
                        else
                            curHighlighted = (IHighlightable)selectedCurve.Tag;
                    }
                }
            }

            // The drop effect is allowed only while a target is highlighted. The previous target
            // is unhighlighted when the target changes, and the chart repaints only when a
            // highlight actually changed.
            if (curHighlighted != null)
            {
                if (!curHighlighted.Highlighted)
                {
                    curHighlighted.Highlighted = true;
                    drawMe = true;
                }

                if (prevHighlighted != curHighlighted && prevHighlighted != null)
                {
                    prevHighlighted.Highlighted = false;
                    drawMe = true;
                }
                prevHighlighted = curHighlighted;
                drgevent.Effect = drgevent.AllowedEffect;
            }
            else if (prevHighlighted != null)
            {
                prevHighlighted.Highlighted = false;
                prevHighlighted = null;
                drawMe = true;
            }

            if (!drawMe)
                return;

            Invalidate(Rectangle.Ceiling(gp.Chart.Rect));
            DragImage.ShowImage(false);
            this.Update();
            DragImage.ShowImage(true);
        }

        /// <summary>
        /// Restores the pre-drag values first, then writes ids into settings by target, then
        /// rebuilds through ApplySettings. The target is whatever curve the last drag-over
        /// selected.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            if (!AllowChangeSignals)
                return;

            for (int i = 0; i < rotors.Count; i++)
            {
                rotors[i].OuterValue = rotorValues[i, 0];
                rotors[i].InnerValue = rotorValues[i, 1];
            }

            for (int i = 0; i < limits.Length; i++)
            {
                limits[i].Value = limitValues[i];
                limits[i].Visible = limitVisibilities[i];
            }
            settings.features.restrainProfile = profileRestrain;
            settings.features.isPolynomial = profilePoly;
            profile.Visible = profileVisibility;
            profile.SetDefaultCoefs(false);

            if (selectedCurve == null)
                return;

            Rotor r = selectedCurve.Tag as Rotor;
            if (r != null)
            {
                // A vector dropped on any rotor goes into entry 0 and clears the other value ids,
                // so entry 0 decides vector mode.
                if (dragVector)
                {
                    rotorVector.Highlighted = false;
                    for (int i = 0; i < settings.rotor.entries.Count; i++)
                        settings.rotor.entries[i].IdValue = i == 0 ? dragIds[0] : string.Empty;
                }
                else
                {
                    // Analog ids first clear any vector value ids, then fill entries from the
                    // dropped rotor onward until ids or entries run out. For example, three ids
                    // dropped on rotor 5 of 7 set entries 5 and 6, and the third id is not used.
                    if (rotorVector.HasChannel(0))
                        foreach (SettingsRotor.Entry e in settings.rotor.entries)
                            e.IdValue = string.Empty;
                    r.Highlighted = false;
                    int index = rotors.IndexOf(r);
                    for (int i = 0; i < dragIds.Length && index < settings.rotor.entries.Count; i++, index++)
                        settings.rotor.entries[index].IdValue = dragIds[i];
                }
            }
            else
            {
                Limit l = selectedCurve.Tag as Limit;
                if (l != null)
                {
                    l.Highlighted = false;
                    // The limit's position in the array decides whether limitLow or limitUp
                    // receives the first dropped id.
                    if (l == limits[0])
                        settings.features.limitLow.ChannelId = dragIds[0];
                    else
                        settings.features.limitUp.ChannelId = dragIds[0];
                }
                else if (selectedCurve.Tag is Profile)
                {
                    profile.Highlighted = false;
                    if (dragVector)
                    {
                      // A polynomial profile takes ids into its coefficients, and a non-polynomial
                      // one into each rotor's profile id. A vector fills only index 0 and clears
                      // the rest.
                      if (profilePoly)
                          for (int i = 0; i < settings.features.coefs.Count; i++)
                              settings.features.coefs[i].ChannelId = i == 0 ? dragIds[0] : string.Empty;
                      else
                          for (int i = 0; i < settings.rotor.entries.Count; i++)
                              settings.rotor.entries[i].IdProfile = i == 0 ? dragIds[0] : string.Empty;
                    }
                    else
                    {
                      if (profilePoly)
                      {
                          if (profile.HasVectorChannel())
                              foreach (SettingsFeatures.Coef c in settings.features.coefs)
                                  c.ChannelId = string.Empty;
                          // Analog ids fill from index 0 and every remaining slot is cleared; for
                          // example, two ids and four coefficients set 0 and 1 and clear 2 and 3.
                          for (int i = 0; i < settings.features.coefs.Count; i++)
                              if (i < dragIds.Length)
                                  settings.features.coefs[i].ChannelId = dragIds[i];
                              else
                                  settings.features.coefs[i].ChannelId = string.Empty;
                      }
                      else
                      {
                          if (profile.HasVectorChannel())
                              foreach (SettingsRotor.Entry en in settings.rotor.entries)
                                  en.IdProfile = string.Empty;
                          for (int i = 0; i < settings.rotor.entries.Count; i++)
                              if (i < dragIds.Length)
                                  settings.rotor.entries[i].IdProfile = dragIds[i];
                              else
                                  settings.rotor.entries[i].IdProfile = string.Empty;
                      }
                    }
                }
            }

            ApplySettings();

            Invalidate(Rectangle.Ceiling(gp.Chart.Rect));
            DragImage.ShowImage(false);
            this.Update();
            DragImage.ShowImage(true);
        }

        #endregion

        #region ContextMenu
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus on press gives keyboard focus to the view that was clicked.
            if (!Focused)
                Focus();

            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu is created on the first right click and reused, and its items are
                // rebuilt each time.
                if (contextMenu == null)
                {
                    contextMenu = new ContextMenuStrip();
                }

                contextMenu.Items.Clear();
                ToolStripMenuItem menu;

                // The remove item is offered only when the hovered rotor or limit has a channel.
                // Its Tag carries the element for OnRemoveChannel, and it is disabled when signals
                // may not change.
                IHighlightable h = (selectedCurve == null) ? null : selectedCurve.Tag as IHighlightable;
                if (h != null)
                {
                    bool hasChannel = false;
                    Rotor r = selectedCurve.Tag as Rotor;
                    if (r != null)
                    {
                        hasChannel = !r.HasNoChannel;
                    }
                    else
                    {
                        Limit l = selectedCurve.Tag as Limit;
                        if (l != null)
                            hasChannel = l.HasChannel();
                    }
                    if (hasChannel)
                    {
                        menu = new ToolStripMenuItem(Resources.RemoveSignal, Resources.remove_small, OnRemoveChannel);
                        menu.Tag = h;
                        menu.Enabled = AllowChangeSignals;
                        contextMenu.Items.Add(menu);
                        contextMenu.Items.Add(new ToolStripSeparator());
                    }
                }

                menu = new ToolStripMenuItem(Resources.Properties + "...", Resources.ShowProperties, new EventHandler(OnShowProperties));
                menu.Enabled = !bLocked;
                contextMenu.Items.Add(menu);

                contextMenu.Show(PointToScreen(new Point(e.X, e.Y)));
            }
            // Cleared after every button release, so a later right click needs a fresh hover to
            // target an element.
            selectedCurve = null;
            base.OnMouseUp(e);
        }

        protected void OnRemoveChannel(Object sender, EventArgs e)
        {

            object o = ((ToolStripMenuItem)sender).Tag;
            Rotor r = o as Rotor;
            if (r != null)
            {
                // When slot 0 holds a vector, it feeds every rotor, so all value ids are cleared;
                // otherwise only this rotor's entry is cleared.
                if (rotorVector.HasChannel(0))
                    foreach (SettingsRotor.Entry e2 in settings.rotor.entries)
                        e2.IdValue = string.Empty;
                else
                {
                    int index = rotors.IndexOf(r);
                    settings.rotor.entries[index].IdValue = string.Empty;
                }
            }
            else if (o is Limit)
            {
                // A reference match against limits[0] picks limitLow, and any other limit picks
                // limitUp.
                if (o == limits[0])
                    settings.features.limitLow.ChannelId = string.Empty;
                else
                    settings.features.limitUp.ChannelId = string.Empty;
            }
            ApplySettings();
            Invalidate(Rectangle.Ceiling(gp.Chart.Rect));
        }

        protected void OnShowProperties(Object sender, EventArgs e)
        {
            this.ShowProperties(this.FindForm());
        }
        #endregion

        #region Layout Function

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The pane fills the client area, as an integer rectangle while printing, followed by
            // a layout recalculation.
            gp.Rect = Printing ? new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height) : (RectangleF)ClientRectangle;

            using (Graphics g = this.CreateGraphics())
                gp.CalcScales(g);
        }

        #endregion

        public bool AllowChangeSignals
        {
            // An unlocked view always allows signal changes; a locked one allows them only when
            // the user-interaction settings permit.
            get { return !bLocked || settings.userInteractionSettings.AllowChangeSignals; }
        }

        public Size PixelSize
        {
            get { return this.Size; }
        }

        protected override void PrintTo(System.Drawing.Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);

            // The print colors are written temporarily into settings.color and the strip, then
            // pushed onto the pane. The settings values are restored after painting, but the pane
            // keeps the print colors until PostPrint reapplies the screen colors.
            SettingsColor cs = settings.color;
            Color color = cs.colorBack;
            Color color2 = cs.colorFore;
            Color color3 = cs.colorStrip;


            SettingsPrint cs2 = settings.print;
            cs.colorBack = cs2.BackColor;
            cs.colorFore = cs2.ForeColor;
            strip.SetColor(cs2.StripColor);

            SetBackgroundColor();
            SetForegroundColor();
            this.OnResize(new EventArgs());

            Matrix oldTransform = printGfx.Transform;
            // Moves the origin to the corner of printRect so the pane, laid out from its origin,
            // lands inside the target rectangle; the transform is restored afterwards.
            printGfx.TranslateTransform((float)printRect.X, (float)printRect.Y);
            this.OnPaint(new PaintEventArgs(printGfx, printRect));
            printGfx.Transform = oldTransform;

            cs.colorBack = color;
            cs.colorFore = color2;
            strip.SetColor(color3);
        }

        protected override void PostPrint()
        {
            base.PostPrint();
            // Settings were restored in PrintTo, so this pushes the screen colors back onto the
            // pane and recomputes layout.
            SetBackgroundColor();
            SetForegroundColor();
            this.OnResize(new EventArgs());
        }

        void IPrintable.Print(Graphics printGfx, Rectangle printRect)
        {
            // The interface call goes straight to the base class print routine.
            base.Print(printGfx, printRect);
        }
        #endregion
    }
}
