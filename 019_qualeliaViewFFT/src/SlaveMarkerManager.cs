/*
 * Builds and paints frequency markers on a slave spectrum chart: one main marker per configured
 * id, plus harmonic and sideband markers derived from the main view's marker definitions.
 * ApplySettings compares old and new settings and, on a change, rebuilds the marker lists. Update
 * then recomputes, in a fixed order, the tick frequencies, pixel positions, per-curve values at
 * each visible marker, label texts and layout. Painting goes to an overlay window when useOverlay
 * is set, otherwise through the chart. When FirstMovable is set, the first configured marker is
 * interactive: mouse, step and peak-seeking methods write its new tick value into settings and
 * rerun Update. A second overlay shows a popup for the marker value nearest the mouse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Windows.Forms;
using qualelia.Utility;
using System.Xml;
using qualelia.Data;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// GetCollapsableMarkers is this class's IGetCollapsableMarkers implementation; the
    /// MarkerTriangleStackLayer built in the constructor receives this instance.
    /// </summary>
    public class SlaveMarkerManager : IGetCollapsableMarkers
    {
        /// <summary>
        /// Source of the axes, layout, chart, curves, view and resources that every calculation
        /// here reads.
        /// </summary>
        protected SlaveGraphManager manager;
        /// <summary>
        /// Parallel per-marker lists (Ids, freq, Colors, Collapsed, sidebandOffset and others)
        /// share one index; ApplySettings replaces the whole object, and the move methods change
        /// entries in place through ChangeTickValue.
        /// </summary>
        protected SlaveMarkerSettings settings;
        /// <summary>
        /// When true, markers are painted into olwMarkers and refreshed by invalidating it; when
        /// false, the chart itself is invalidated instead.
        /// </summary>
        private bool useOverlay;
        protected OverlayWindow olwPopup;
        protected OverlayWindow olwMarkers;
        /// <summary>
        /// Main markers, one per settings id whose definition is enabled in the main view;
        /// harmonics and sidebands look up their frequency, mode and color here by id.
        /// </summary>
        protected List<SlaveMarker> currentMarkers;
        /// <summary>
        /// Harmonic markers below and above the fundamental; entries for one id are contiguous, and
        /// UpdateFrequencies relies on that to count harmonic order.
        /// </summary>
        protected List<SlaveMarker> below;
        protected List<SlaveMarker> above;
        /// <summary>
        /// Sideband markers below and above each main marker, grouped by id in ascending order, so
        /// FindLast returns the outermost one.
        /// </summary>
        protected List<SlaveMarker> sideBelow;
        protected List<SlaveMarker> sideAbove;
        /// <summary>
        /// markers_small holds the sidebands; markers_large holds the harmonics followed by the
        /// main markers; markers is all of them, used to compute baseFreq.
        /// </summary>
        protected List<SlaveMarker> markers;
        protected List<SlaveMarker> markers_small;
        protected List<SlaveMarker> markers_large;
        /// <summary>
        /// These three lists are parallel and indexed by curve: the curve, the alignment its value
        /// points were last laid out in, and the values found at the visible markers.
        /// </summary>
        private List<SlaveCurve> valueCurves;
        private List<Alignment> valueAlign;
        private List<List<MarkerValue>> valueList;
        /// <summary>
        /// Curve and value under the mouse, set by GetNearestMarkerValue; both are null when
        /// nothing lies within reach.
        /// </summary>
        protected SlaveCurve curvePopup;
        protected MarkerValue valuePopup;
        protected MarkerTriangleStackLayer markerStackLayer;
        /// <summary>
        /// When true, marker moves round to whole tick units, and MoveInteractiveMarkerUpOrDown
        /// uses integer steps.
        /// </summary>
        protected bool onlyIntegersForMarkerPosition;
        /// <summary>
        /// Endpoints of the sideband span lines; index i in each of the four lists belongs to
        /// sideMinAndMaxMarkers[i].
        /// </summary>
        protected List<Point> sideMax1;
        protected List<Point> sideMax2;
        protected List<Point> sideMin1;
        protected List<Point> sideMin2;
        protected List<SlaveMarker> sideMinAndMaxMarkers;
        /// <summary>
        /// Markers inside the visible tick range, rebuilt by UpdateFrequencies with small markers
        /// first; the small and large lists stay null until the first enabled Update.
        /// </summary>
        protected List<SlaveMarker> visMarkers;
        protected List<SlaveMarker> visMarkers_small;
        protected List<SlaveMarker> visMarkers_large;

        public SlaveMarkerManager(SlaveGraphManager manager)
        {
            this.manager = manager;
            // Settings must exist before anything else reads them, so they are created first.
            InitSettings();
            // Both overlays start hidden with empty bounds; UpdateBounds sets the marker overlay's
            // bounds, and UpdateValueLabels sets the popup's.
            this.olwMarkers = this.manager.OlwManager.CreateOverlayWindow(
                Rectangle.Empty,
                new PaintEventHandler(OnPaintMarkers),
                1);
            this.olwMarkers.Visible = false;

            this.olwPopup = this.manager.OlwManager.CreateOverlayWindow(
                Rectangle.Empty,
                new PaintEventHandler(OnPaintPopup),
                4);
            this.olwPopup.Visible = false;

            // Without a stack manager markerStackLayer stays null, and Update, painting and hover
            // code skip the triangle stack.
            if (manager.StackManager != null)
            {
                this.markerStackLayer = new MarkerTriangleStackLayer(this);
                manager.StackManager.AddLayer(this.markerStackLayer);
            }
            currentMarkers = new List<SlaveMarker>();
            below = new List<SlaveMarker>();
            above = new List<SlaveMarker>();
            sideBelow = new List<SlaveMarker>();
            sideAbove = new List<SlaveMarker>();

            markers = new List<SlaveMarker>();
            visMarkers = new List<SlaveMarker>();

            markers_small = new List<SlaveMarker>();
            markers_large = new List<SlaveMarker>();

            valueList = new List<List<MarkerValue>>();
            valueAlign = new List<Alignment>();
            valueCurves = new List<SlaveCurve>();

            sideMax1 = new List<Point>();
            sideMax2 = new List<Point>();
            sideMin1 = new List<Point>();
            sideMin2 = new List<Point>();
            sideMinAndMaxMarkers = new List<SlaveMarker>();
            valuePopup = null;
            onlyIntegersForMarkerPosition = false;
        }

        /// <summary>
        /// Called from the constructor before anything else reads settings; an override replaces
        /// the default settings object.
        /// </summary>
        virtual protected void InitSettings()
        {
            settings = new SlaveMarkerSettings();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Hands out a clone, so callers can edit it and pass it back to ApplySettings, which
        /// compares it against the settings still held here.
        /// </summary>
        public SlaveMarkerSettings CreateSettings()
        {
            return settings.Clone();
        }

        /// <summary>
        /// Expands each entry into Number markers with the same id, color and collapsed flag, kept
        /// in order; for example, Number 3 adds three consecutive markers for one id. Their
        /// frequencies are filled in later by UpdateFrequencies.
        /// </summary>
        public void ApplyNonMainMarkers(List<SlaveMarker> markerListToApplyTo, List<IdAndNumberAndColor> information, DashStyle dashStyle, bool bold)
        {
            for (int i = 0; i < information.Count; i++)
            {
                for (int j = 0; j < information[i].Number; j++)
                {
                    SlaveMarker m = new SlaveMarker(information[i].Id, false, false, information[i].Collapsed);
                    m.Color = information[i].Color;
                    m.Bold = bold;
                    m.DashStyle = dashStyle;
                    markerListToApplyTo.Add(m);
                }
            }
        }

        /// <summary>
        /// Applies newSettings and rebuilds every marker list when any display flag or any
        /// per-marker entry differs. The chart and marker invalidation flags in actions are set
        /// only when a rebuild happened.
        /// </summary>
        virtual public void ApplySettings(SlaveMarkerSettings newSettings, SettingsActions actions)
        {
            // check if update is necessary
            bool update = false;
            update |= settings.ShowHarmonicLabels != newSettings.ShowHarmonicLabels;
            update |= settings.FirstMovable != newSettings.FirstMovable;
            update |= settings.Enabled != newSettings.Enabled;
            update |= settings.EnableCollapsedMarkers != newSettings.EnableCollapsedMarkers;
            update |= settings.EnableFactoredLabeling != newSettings.EnableFactoredLabeling;
            update |= settings.ShowMarkerLabel != newSettings.ShowMarkerLabel;
            update |= settings.ShowHarmonicLabelsInteractive != newSettings.ShowHarmonicLabelsInteractive;
            update |= settings.ShowHarmonicsInteractive != newSettings.ShowHarmonicsInteractive;
            update |= settings.ShowSidebandsInteractive != newSettings.ShowSidebandsInteractive;
            update |= settings.ShowMarkerLabelInteractive != newSettings.ShowMarkerLabelInteractive;
            update |= settings.BoldFundamental != newSettings.BoldFundamental;
            update |= settings.BoldHarmonics != newSettings.BoldHarmonics;
            update |= settings.BoldSidebands != newSettings.BoldSidebands;
            update |= settings.DashStyleFundamental != newSettings.DashStyleFundamental;
            update |= settings.DashStyleHarmonics != newSettings.DashStyleHarmonics;
            update |= settings.DashStyleSidebands != newSettings.DashStyleSidebands;
            if (!update)
            {
                // The per-index comparison runs only when the id counts match, and it reads each
                // parallel list with the Ids index.
                if (settings.Ids.Count != newSettings.Ids.Count)
                {
                    update = true;
                }
                else
                {
                    for (int i = 0; i < settings.Ids.Count; i++)
                    {
                        if ((settings.freq[i] != newSettings.freq[i])
                            || (settings.harmonicAbove[i] != newSettings.harmonicAbove[i])
                            || (settings.harmonicBelow[i] != newSettings.harmonicBelow[i])
                            || (settings.Ids[i] != newSettings.Ids[i])
                            || (settings.MarkerHarmonicsModeList[i] != newSettings.MarkerHarmonicsModeList[i])
                            || (settings.sidebandCount[i] != newSettings.sidebandCount[i])
                            || (settings.sidebandOffset[i] != newSettings.sidebandOffset[i])
                            || (settings.Colors[i] != newSettings.Colors[i])
                            || (settings.Collapsed[i] != newSettings.Collapsed[i]))
                        {
                            update = true;
                            break;
                        }
                    }
                }
            }
            // The new object is kept even when no rebuild is needed, so fields outside the
            // comparison still take effect.
            settings = newSettings;

            if (update)
            {
                // A rebuild starts from empty lists; the harmonic and sideband lists are refilled
                // below from the main view's definitions.
                markers.Clear();
                markers_small.Clear();
                markers_large.Clear();
                currentMarkers.Clear();
                below.Clear();
                above.Clear();
                sideAbove.Clear();
                sideBelow.Clear();

                List<IdAndNumberAndColor> hb = new List<IdAndNumberAndColor>();
                List<IdAndNumberAndColor> ha = new List<IdAndNumberAndColor>();
                List<IdAndNumberAndColor> sm = new List<IdAndNumberAndColor>();

                // Harmonic and sideband counts come from the main window's enabled marker
                // definitions, not from harmonicAbove, harmonicBelow or sidebandCount in these
                // settings.
                MarkerSettings mainWindowSettings = manager.View.GetMarkerSettings();

                Guid firstInteractiveId = Guid.Empty;

                for (int i = 0; i < settings.Ids.Count; i++)
                {
                    bool interactive = false;
                    SlaveMarker m = new SlaveMarker(settings.Ids[i], false, false, settings.Collapsed[i]);
                    m.DashStyle = settings.DashStyleFundamental;
                    m.Bold = settings.BoldFundamental;
                    // Only index 0 can be the interactive marker; it becomes movable and uses the
                    // interactive label flag instead of ShowMarkerLabel.
                    if ((i == 0) && settings.FirstMovable)
                    {
                        firstInteractiveId = m.Id;
                        interactive = true;
                        m.movable = true;
                        if (settings.ShowMarkerLabelInteractive)
                        {
                            m.showText = true;
                        }
                    }
                    // True for every marker except an interactive first one.
                    if (i != 0 || (i == 0 && !settings.FirstMovable))
                    {
                        if (settings.ShowMarkerLabel)
                        {
                            m.showText = true;
                        }
                    }

                    m.tickFreq = settings.freq[i];
                    m.Mode = settings.MarkerHarmonicsModeList[i];
                    m.Color = settings.Colors[i];

                    // A non-interactive marker always gets its harmonics and sidebands; the
                    // interactive one gets them only when the interactive flags allow.
                    bool includeHarmonics = interactive ? settings.ShowHarmonicsInteractive : true;
                    bool includeSidebands = interactive ? settings.ShowSidebandsInteractive : true;
                    // A marker whose id has no enabled definition is dropped: it is not added to
                    // currentMarkers and contributes no harmonics or sidebands.
                    if (FillHarmonicsAndSidemarkers(mainWindowSettings, m, ref hb, ref ha, ref sm, includeHarmonics, includeSidebands))
                    {
                        currentMarkers.Add(m);
                    }
                }

                ApplyNonMainMarkers(below, hb, settings.DashStyleHarmonics, settings.BoldHarmonics);
                ApplyNonMainMarkers(above, ha, settings.DashStyleHarmonics, settings.BoldHarmonics);

                // Harmonics of the interactive marker follow ShowHarmonicLabelsInteractive, and
                // all others follow ShowHarmonicLabels. When there is no interactive marker,
                // firstInteractiveId is Guid.Empty.
                foreach (var marker in below)
                {
                    marker.showText = marker.Id == firstInteractiveId ? settings.ShowHarmonicLabelsInteractive : settings.ShowHarmonicLabels;
                }
                foreach (var marker in above)
                {
                    marker.showText = marker.Id == firstInteractiveId ? settings.ShowHarmonicLabelsInteractive : settings.ShowHarmonicLabels;
                }

                // The same sideband list feeds both sides, so a marker whose definition has
                // SidebandCount 2 gets two sidebands below and two above.
                ApplyNonMainMarkers(sideBelow, sm, settings.DashStyleSidebands, settings.BoldSidebands);
                ApplyNonMainMarkers(sideAbove, sm, settings.DashStyleSidebands, settings.BoldSidebands);

                // Sidebands come first, and main markers come after their harmonics.
                markers_small.AddRange(sideBelow);
                markers_small.AddRange(sideAbove);
                markers_large.AddRange(below);
                markers_large.AddRange(above);
                markers_large.AddRange(currentMarkers);
                markers.AddRange(markers_small);
                markers.AddRange(markers_large);

                // Frequencies and positions are recomputed before the callers are told to
                // invalidate.
                Update();
                actions.invalidateChart = true;
                actions.invalidateMarkers = true;
            }
            // Overlay visibility is synced even when nothing was rebuilt, because Enabled may have
            // changed on its own.
            if (useOverlay && olwMarkers.Visible != Enabled)
            {
                olwMarkers.Visible = Enabled;
            }
        }

        /// <summary>
        /// Returns false when the marker's id is not among the main view's enabled definitions;
        /// otherwise it appends an entry for each nonzero harmonic or sideband count, with m's
        /// color, which the caller has already set.
        /// </summary>
        virtual protected bool FillHarmonicsAndSidemarkers(
            MarkerSettings mainWindowMs,
            SlaveMarker m,
            ref List<IdAndNumberAndColor> belowList,
            ref List<IdAndNumberAndColor> aboveList,
            ref List<IdAndNumberAndColor> sideList,
            bool includeHarmonics,
            bool includeSidebands)
        {
            MarkerDefinition md = mainWindowMs.AllCurrentEnabledMarkerDefintions.Find(x => x.Id == m.Id);
            if (md == null)
            {
                return false;
            }

            if (includeHarmonics)
            {
                if (md.HarmonicBelow > 0)
                {
                    belowList.Add(new IdAndNumberAndColor(m.Id, m.Color, md.HarmonicBelow, md.Collapsed));
                }
                if (md.HarmonicAbove > 0)
                {
                    aboveList.Add(new IdAndNumberAndColor(m.Id, m.Color, md.HarmonicAbove, md.Collapsed));
                }
            }
            if (includeSidebands && md.SidebandCount > 0)
            {
                sideList.Add(new IdAndNumberAndColor(m.Id, m.Color, md.SidebandCount, md.Collapsed));
            }

            return true;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut);
        }

        /// <summary>
        /// Enabling with an interactive marker goes through ApplySettings on a copy whose first
        /// frequency has passed ApplyAdditionalMarkerBoundaries, so the marker lists are rebuilt.
        /// Any other change only flips the flag and reruns Update.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return settings.Enabled;
            }
            set
            {
                bool firstMarkerUndiscovered = value && settings.FirstMovable && settings.freq.Count > 0;
                if (firstMarkerUndiscovered)
                {
                    SlaveMarkerSettings slaveMarkerSettingsCopy = CreateSettings();
                    slaveMarkerSettingsCopy.Enabled = true;
                    slaveMarkerSettingsCopy.freq[0] = GetInitialMarkerPositionWhenEnable();
                    // The flags this SettingsActions collects are not read afterwards; the repaint
                    // is requested below.
                    this.ApplySettings(slaveMarkerSettingsCopy, new SettingsActions(false, false));
                }
                else
                {
                    settings.Enabled = value;
                    Update();
                }

                // With the overlay, repainting is its job, and it is shown only while enabled;
                // without it, the chart is repainted.
                if (useOverlay)
                {
                    if (value)
                        olwMarkers.Invalidate();
                    if (olwMarkers.Visible != value)
                        olwMarkers.Visible = value;
                }
                else
                {
                    manager.Chart.Invalidate();
                }
            }
        }

        public bool IsInteractiveMarker(Guid id)
        {
            // An empty id list means no interactive marker, so Ids[0] is never read.
            if (settings.Ids.Count == 0)
            {
                return false;
            }
            return settings.FirstMovable && settings.Ids[0] == id;
        }

        /// <summary>
        /// Returns -1 when no frequencies are configured; otherwise returns the first frequency
        /// clamped by ApplyAdditionalMarkerBoundaries. With the default bounds, for example, -3
        /// becomes 0.
        /// </summary>
        public virtual double GetInitialMarkerPositionWhenEnable()
        {
            if (settings.freq.Count == 0)
                return -1;
            return ApplyAdditionalMarkerBoundaries(settings.freq[0]);
        }

        public bool EnableCollapsedMarkers
        {
            get { return settings.EnableCollapsedMarkers; }
        }

        public bool InteractiveMarkerEnabledAndActive
        {
            get { return (Enabled && settings.FirstMovable && settings.Ids.Count > 0); }
        }

        /// <summary>
        /// -1 means no active interactive marker, unlike GetInteractiveMarkerTickValue, which
        /// returns NaN for that case.
        /// </summary>
        public double GetTickValueOfInteractiveMarker()
        {
            if (InteractiveMarkerEnabledAndActive && settings.freq.Count > 0)
                return settings.freq[0];
            else
                return -1;
        }

        /// <summary>
        /// Converts the interactive tick value into base-axis units through the tick axis'
        /// continuous pixel, then reads the curve there. Returns false when the curve is unknown or
        /// the value read is NaN.
        /// </summary>
        public bool GetYValueOfInteractiveMarker(Guid curveGuid, out double yValue)
        {
            yValue = -1;
            var c = this.manager.AcManager.GetCurveWithId(curveGuid);

            if (c == null)
                return false;

            var pipeSize = this.manager.AbManager.BaseAxis.CurrentScale.TransformToScaleFromContinuousPixel(
                           this.manager.AbManager.TickAxis.CurrentScale.TransformToContinuousPixel(GetTickValueOfInteractiveMarker()));

            yValue = c.VisibleValueAt(pipeSize, this.manager.AbManager.TickAxis.Scale.Type);

            if (Double.IsNaN(yValue))
                return false;
            return true;
        }

        public bool UseOverlay
        {
            get
            {
                return useOverlay;
            }
            // Invalidates the chart so its own drawing path switches; the marker overlay is shown
            // only when markers are enabled and the overlay is on.
            set
            {
                if (useOverlay != value)
                {
                    this.useOverlay = value;
                    this.manager.Chart.Invalidate();
                    olwMarkers.Visible = settings.Enabled & value;
                }
            }
        }

        public void Reset()
        {
        }

        /// <summary>
        /// The marker overlay covers the chart's front plane, and all marker coordinates are
        /// relative to that plane.
        /// </summary>
        virtual public void UpdateBounds(Graphics gfx)
        {
            olwMarkers.Bounds = manager.LayoutManager.FrontPlaneBounds;
        }

        /// <summary>
        /// These overloads all end in Update(gfx, forced); a null gfx makes that method create a
        /// Graphics from the chart and dispose of it afterwards.
        /// </summary>
        public void Update()
        {
            UpdateHelp(false);
        }

        public void Update(bool forced)
        {
            UpdateHelp(forced);
        }

        private void UpdateHelp(bool forced)
        {
            Update(null, forced);
        }

        public void Update(Graphics gfx)
        {
            Update(gfx, false);
        }

        /// <summary>
        /// Recomputes everything in dependency order when enabled or forced. UpdatePixels needs the
        /// visible lists from UpdateFrequencies, UpdateValues needs their baseFreq and pxFreq,
        /// ApplyLayout swaps the coordinates just computed, and RemoveFreqOverlap moves the already
        /// laid-out label rectangles.
        /// </summary>
        virtual public void Update(Graphics gfx, bool forced)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            if (settings.Enabled | forced)
            {
                // Remembers whether the Graphics was created here, so only that one is disposed.
                bool calculated = gfx == null;

                if (gfx == null)
                {
                    gfx = manager.Chart.CreateGraphics();
                }

                UpdateFrequencies();
                UpdatePixels();
                UpdateValues(null);
                UpdateFreqLabels(gfx);
                // Runs exactly once on freshly computed coordinates; in vertical layout a second
                // call would swap the marker points and label rectangles back.
                ApplyLayout(true, true, true);

                bool anyValueChanged = UpdateValueLabels(gfx);
                // The special update is placed first in the || so it runs even when the plain
                // value labels already changed.
                anyValueChanged = UpdateSpecialValueLabels(gfx) || anyValueChanged;
                RemoveFreqOverlap();
                if (manager.AdditionalLegend != null)
                    manager.AdditionalLegend.MarkersUpdated();

                if (settings.Enabled | forced)
                {
                    if (anyValueChanged)
                        InvalidatePopup();
                    if (useOverlay)
                        olwMarkers.Invalidate();
                }

                if (calculated && gfx != null)
                {
                    gfx.Dispose();
                }
            }
            else
            {
                if (useOverlay)
                    olwMarkers.Invalidate();
                // When the markers are disabled clear all visible markers field
                if (visMarkers != null)
                    visMarkers.Clear();
                if (visMarkers_large != null)
                    visMarkers_large.Clear();
                if (visMarkers_small != null)
                    visMarkers_small.Clear();
            }

            // The triangle stack is refreshed whether markers are enabled or not.
            if (markerStackLayer != null)
                this.markerStackLayer.Update(true);
        }

        /// <summary>
        /// Linear search of the main markers; returns null when the id has none, for example when
        /// its definition is disabled.
        /// </summary>
        public SlaveMarker GetCurrentMarkerWithId(Guid id)
        {
            foreach (SlaveMarker m in currentMarkers)
            {
                if (m.Id == id)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// Both lookups return -1 when the id is not in settings.
        /// </summary>
        public double GetSidebandOffsetWithId(Guid id)
        {
            for (int i = 0; i < settings.Ids.Count; i++)
            {
                if (settings.Ids[i] == id)
                {
                    return settings.sidebandOffset[i];
                }
            }
            return -1;
        }

        public int GetSidebandCount(Guid id)
        {
            for (int i = 0; i < settings.Ids.Count; i++)
            {
                if (settings.Ids[i] == id)
                {
                    return settings.sidebandCount[i];
                }
            }
            return -1;
        }

        /// <summary>
        /// NaN signals no interactive marker.
        /// </summary>
        public double GetInteractiveMarkerTickValue()
        {
            if (!settings.FirstMovable || settings.Ids.Count == 0)
                return double.NaN;
            return settings.freq[0];
        }

        virtual public void InvalidateMarkersOverlayWindow()
        {
            this.olwMarkers.Invalidate();
        }

        /// <summary>
        /// Derives each harmonic and sideband frequency from its main marker. For harmonic order k
        /// (0, 1, 2...) within an id, mul is k in OddAndEven mode, 2k in Even mode and 2k+1
        /// otherwise, and the divisor or multiplier is mul+2. With a 100 Hz fundamental in Even
        /// mode, the harmonics above are 200, 400 and 600, and those below are 50, 25 and about
        /// 16.67.
        /// </summary>
        void UpdateFrequencies()
        {
            ScaleDouble tScale = manager.AbManager.TickAxis.CurrentScale;
            ScaleDouble bScale = manager.AbManager.BaseAxis.CurrentScale;

            // general frequencies
            int factor = 0;
            Guid lastId = Guid.Empty;

            foreach (SlaveMarker m in below)
            {
                SlaveMarker mCurrent = GetCurrentMarkerWithId(m.Id);
                // The order counter restarts whenever the id changes, which works because
                // ApplyNonMainMarkers keeps each id's entries together.
                if (mCurrent.Id != lastId)
                {
                    factor = 0;
                }

                int mul;
                MarkerHarmonicsMode mode = mCurrent.Mode;
                if (mode == MarkerHarmonicsMode.OddAndEven)
                {
                    mul = factor;
                }
                else if (mode == MarkerHarmonicsMode.Even)
                {
                    mul = 2 * factor;
                }
                else
                {
                    mul = 2 * factor + 1;
                }

                m.tickFreq = mCurrent.tickFreq / (mul + 2);
                m.Mode = mCurrent.Mode;
                m.Color = mCurrent.Color;
                // Negative multipliers mark sub-harmonics, and UpdateFreqLabels shows them as 1/n.
                // Even mode, for example, gives -2, -4, -6.
                m.HarmonicMultiplier = -mul - 2;
                factor++;
                lastId = mCurrent.Id;
            }

            factor = 0;
            lastId = Guid.Empty;

            foreach (SlaveMarker m in above)
            {
                SlaveMarker mCurrent = GetCurrentMarkerWithId(m.Id);
                if (mCurrent.Id != lastId)
                {
                    factor = 0;
                }

                int mul;
                MarkerHarmonicsMode mode = mCurrent.Mode;
                if (mode == MarkerHarmonicsMode.OddAndEven)
                {
                    mul = factor;
                }
                else if (mode == MarkerHarmonicsMode.Even)
                {
                    mul = 2 * factor;
                }
                else
                {
                    mul = 2 * factor + 1;
                }

                m.tickFreq = mCurrent.tickFreq * (mul + 2);
                m.Mode = mCurrent.Mode;
                m.Color = mCurrent.Color;
                m.HarmonicMultiplier = mul + 2;
                factor++;
                lastId = mCurrent.Id;
            }

            factor = 0;
            lastId = Guid.Empty;
            double offset = -1;
            // Sideband k lies k offsets from the fundamental. For 100 with offset 5 and two
            // sidebands, they sit at 95 and 90 below and 105 and 110 above, with OffsetFactor -1,
            // -2 and 1, 2.
            foreach (SlaveMarker m in sideBelow)
            {
                SlaveMarker mCurrent = GetCurrentMarkerWithId(m.Id);
                if (mCurrent.Id != lastId)
                {
                    // The offset is read from settings, so ChangeSidebandOffset takes effect on
                    // the next Update.
                    offset = GetSidebandOffsetWithId(mCurrent.Id);
                    factor = 0;
                }

                int mul = factor + 1;
                m.tickFreq = mCurrent.tickFreq - mul * offset;
                m.Mode = mCurrent.Mode;
                m.Color = mCurrent.Color;
                m.OffsetFactor = -mul;
                factor++;
                lastId = mCurrent.Id;
            }

            factor = 0;
            lastId = Guid.Empty;
            offset = -1;

            foreach (SlaveMarker m in sideAbove)
            {
                SlaveMarker mCurrent = GetCurrentMarkerWithId(m.Id);
                if (mCurrent.Id != lastId)
                {
                    offset = GetSidebandOffsetWithId(mCurrent.Id);
                    factor = 0;
                }

                int mul = factor + 1;
                m.tickFreq = mCurrent.tickFreq + mul * offset;
                m.Mode = mCurrent.Mode;
                m.Color = mCurrent.Color;
                m.OffsetFactor = mul;
                factor++;
                lastId = mCurrent.Id;
            }

            // Maps each tick value to base-axis units through the tick axis' continuous pixel;
            // curve values are looked up with this baseFreq.
            foreach (SlaveMarker m in markers)
            {
                m.baseFreq = bScale.TransformToScaleFromContinuousPixel(tScale.TransformToContinuousPixel(m.tickFreq));
            }
            // Only markers inside the tick scale, bounds included, get pixels, values and labels.
            // Sidebands come first in visMarkers, so they are painted before, and under, the large
            // markers.
            visMarkers_small = markers_small.FindAll(m => ((tScale.Min <= m.tickFreq) && (m.tickFreq <= tScale.Max)));
            visMarkers_large = markers_large.FindAll(m => ((tScale.Min <= m.tickFreq) && (m.tickFreq <= tScale.Max)));
            this.visMarkers = new List<SlaveMarker>();
            this.visMarkers.AddRange(visMarkers_small);
            this.visMarkers.AddRange(visMarkers_large);
        }

        /// <summary>
        /// Sets each visible marker's line endpoints across the value axis. Large markers span
        /// PixelMin to PixelMax, while small ones use the points returned for -10 past those ends.
        /// It also builds the sideband span lines.
        /// </summary>
        void UpdatePixels()
        {
            int i;
            ScaleDouble tScale = manager.AbManager.TickAxis.CurrentScale;
            AxisControl value = manager.AcManager.ValueAxes[0].Control;
            int valueMin = value.PixelMin;
            int valueMin2 = value.PixelPastMin(-10);
            int valueMax = value.PixelMax;
            int valueMax2 = value.PixelPastMax(-10);

            foreach (SlaveMarker m in visMarkers_large)
            {
                i = m.pxFreq = tScale.TransformToPixel(m.tickFreq);
                m.CenterPixel = i;
                m.p1 = new Point(i, valueMin);
                m.p2 = new Point(i, valueMax);
                // Movable markers get a grab rectangle at each end, 11 pixels tall. A plain line
                // at pixel 100 gets X 99 with width 3, and a bold one gets X 98 with width 4.
                if (m.movable)
                {
                    int x = m.Bold ? 2 : 1;
                    int width = m.Bold ? 4 : 3;
                    m.r1 = new Rectangle(i - x, Math.Min(valueMin, valueMin2), width, 11);
                    m.r2 = new Rectangle(i - x, Math.Min(valueMax, valueMax2), width, 11);
                }
            }

            foreach (SlaveMarker m in visMarkers_small)
            {
                i = m.pxFreq = tScale.TransformToPixel(m.tickFreq);
                m.p1 = new Point(i, valueMin2);
                m.p2 = new Point(i, valueMax2);
            }

            sideMinAndMaxMarkers.Clear();
            sideMin1.Clear();
            sideMin2.Clear();
            sideMax1.Clear();
            sideMax2.Clear();
            // For each main marker with sidebands, the span runs from the outermost lower sideband
            // to the outermost upper one, clipped to the tick scale. Spans of 90..110 on a 95..200
            // scale become 95..110. A span is kept only if it still overlaps the visible range.
            foreach (SlaveMarker m in currentMarkers)
            {
                if (GetSidebandCount(m.Id) > 0)
                {
                    SlaveMarker mm = sideBelow.FindLast(y => y.Id == m.Id);
                    SlaveMarker mp = sideAbove.FindLast(y => y.Id == m.Id);

                    if (mm != null && mp != null)
                    {
                        double lowerFreq = mm.tickFreq;
                        double upperFreq = mp.tickFreq;

                        if (lowerFreq < tScale.Min)
                        {
                            lowerFreq = tScale.Min;
                        }
                        if (upperFreq > tScale.Max)
                        {
                            upperFreq = tScale.Max;
                        }

                        if (lowerFreq < tScale.Max
                            && upperFreq > tScale.Min)
                        {
                            // The marker and its four points are appended together, so the lists
                            // keep matching indices.
                            this.sideMinAndMaxMarkers.Add(m);
                            i = tScale.TransformToPixel(lowerFreq);
                            sideMin1.Add(new Point(i, valueMin2));
                            sideMax1.Add(new Point(i, valueMax2));

                            i = tScale.TransformToPixel(upperFreq);
                            sideMin2.Add(new Point(i, valueMin2));
                            sideMax2.Add(new Point(i, valueMax2));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes marker values for calcCurves, or for every curve when null, and reuses the
        /// previous results for the others. The three lists are rebuilt in the manager's curve
        /// order; a curve that is neither recalculated nor previously present gets no entry.
        /// </summary>
        public void UpdateValues(List<SlaveCurve> calcCurves)
        {
            ScaleDouble vScale;
            List<MarkerValue> mvList;

            List<SlaveCurve> curves = manager.AcManager.Curves;
            ScaleType scaleType = manager.AbManager.TickAxis.Scale.Type;

            if (calcCurves == null)
            {
                calcCurves = curves;
            }

            // Don't calculate valueCurves list twice!
            List<SlaveCurve> oldValCurves = valueCurves;
            List<Alignment> oldValAlign = valueAlign;
            List<List<MarkerValue>> oldValList = valueList;

            valueCurves = new List<SlaveCurve>(curves.Count);
            valueAlign = new List<Alignment>(curves.Count);
            valueList = new List<List<MarkerValue>>(curves.Count);

            bool colEnabled = settings.EnableCollapsedMarkers;
            foreach (SlaveCurve c in curves)
            {
                // offset is passed on to AddMarkerValue; the base implementation does not use it.
                int offset = manager.View.GetPlaneCountSetting() - manager.View.GetNbOfRecordsWithData(c.GetCurveId());
                if (calcCurves.Contains(c))
                {
                    vScale = manager.AcManager.GetValueAxis(c).CurrentScale;
                    mvList = new List<MarkerValue>(visMarkers.Count);
                    foreach (SlaveMarker m in visMarkers)
                    {
                        // With collapsing enabled, collapsed markers produce no value points.
                        if ((!colEnabled) || (!m.Collapsed))
                        {
                            this.AddMarkerValue(mvList, m, c, vScale, offset, scaleType);
                        }
                    }
                    valueCurves.Add(c);
                    valueList.Add(mvList);
                    // Fresh values are in horizontal coordinates; ApplyLayout swaps them when the
                    // layout is vertical and records the alignment it applied.
                    valueAlign.Add(Alignment.Horizontal);
                }
                else
                {
                    int oldValCurvesIndex = oldValCurves.IndexOf(c);
                    if (0 <= oldValCurvesIndex && oldValCurvesIndex < oldValList.Count)
                    {
                        valueCurves.Add(c);
                        valueList.Add(oldValList[oldValCurvesIndex]);
                        // Reused lists keep their recorded alignment, so ApplyLayout does not swap
                        // them a second time.
                        valueAlign.Add(oldValAlign[oldValCurvesIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the curve at the marker's baseFreq and keeps the point only when it is a number
        /// inside the value scale. Its location is the marker pixel and the value's pixel.
        /// </summary>
        virtual protected void AddMarkerValue(
            List<MarkerValue> markerValues,
            SlaveMarker m,
            SlaveCurve slavecurve,
            ScaleDouble vScale,
            int offset,
            ScaleType scaleType)
        {
            double my = slavecurve.VisibleValueAt(m.baseFreq, scaleType);
            if (!Double.IsNaN(my) && vScale.Min <= my && my <= vScale.Max)
            {
                markerValues.Add(new MarkerValue(m.tickFreq, my, m.pxFreq, vScale.TransformToPixel(my), m.Color, m));
            }
        }

        /// <summary>
        /// Empties the per-curve values; until the next UpdateValues, nothing is painted or found
        /// near the mouse.
        /// </summary>
        public void ClearAllCurveDependentValues()
        {
            valueCurves.Clear();
            valueAlign.Clear();
            valueList.Clear();
        }

        /// <summary>
        /// Builds the text and rectangle of each visible large marker that shows a label. Main
        /// markers get a "name: " prefix, and a "module:" prefix before it when the module number
        /// is not negative. With factored labeling, a harmonic of multiplier -2 reads "1/2: " plus
        /// the formatted frequency and unit, and one of multiplier 3 reads "3x: ...".
        /// </summary>
        public void UpdateFreqLabels(Graphics gfx)
        {
            Font font = this.manager.ResourceSettings.fontLabel;
            Axis tAxis = manager.AbManager.TickAxis;
            List<SlaveMarker> textMarkers = visMarkers_large.FindAll(m => m.showText);
            String precSpec = MarkerManager.GetPrecisionSpecifier(tAxis);
            int markerX;
            Size labelSize;

            string tickUnit = this.manager.AbManager.TickAxis.Layout.Label;
            string tukeyUnit = (String.IsNullOrEmpty(tickUnit) ? string.Empty : tickUnit);
            string basicUnit = this.manager.AbManager.TickAxisUnit;
            bool isInverted = AbManager.IsInvertedScaleType(this.manager.AbManager.TickAxis.CurrentScaleType);

            AxisValue axisValue = this.manager.AcManager.ValueAxes[0];
            if (axisValue == null)
                return;
            AxisControl vc = axisValue.Control;

            bool colEnabled = this.manager.MarkerManager.EnableCollapsedMarkers;
            bool reduxEnabled = this.settings.EnableFactoredLabeling;
            bool valueflip = axisValue.Layout.Flipped;
            bool baseVert = this.manager.LayoutManager.BaseAlign == Alignment.Horizontal;
            bool tickTopLeft = this.manager.AbManager.TickAxis.Layout.Position == Position.TopLeft;

            // The XOR is false when an even number of the three flags are true; only then, and
            // with collapsing on, does the label sit 10 pixels in, instead of 5.
            int tOffset = colEnabled && !(valueflip ^ baseVert ^ tickTopLeft) ? 10 : 5;
            int textY = vc.PixelPastMax(-tOffset);
            int textYZoffed = vc.PixelPastZero(-tOffset);

            foreach (SlaveMarker m in textMarkers)
            {
                int index = settings.Ids.IndexOf(m.Id);
                if (index < 0)
                {
                    // Markers whose id is missing from settings, or whose name is null, are
                    // skipped and keep their previous rText.
                    continue;
                }
                string name = settings.Names[index];
                if (name == null)
                {
                    continue;
                }

                string idBase = "";

                bool isDisplayedInLegend = currentMarkers.Contains(m) && !String.IsNullOrEmpty(name);
                if (isDisplayedInLegend)
                {
                    idBase = name + ": ";

                    int moduleNumber = settings.InspectraModuleNumbers[index];
                    if (moduleNumber >= 0)
                        idBase = moduleNumber + ":" + idBase;
                }

                int hMultiplier = m.HarmonicMultiplier;

                if (!reduxEnabled || hMultiplier == 0)
                {
                    m.text = idBase + m.tickFreq.ToString(precSpec) + " " + basicUnit;
                    // For inverted scales, the reciprocal comes first with the axis label as unit
                    // and the plain text in parentheses; a tick value of 4 shows 0.25.
                    if (isInverted && !String.IsNullOrEmpty(tukeyUnit))
                    {
                        m.text = (1.0 / m.tickFreq).ToString(precSpec) + " " + tukeyUnit + " (" + m.text + ")";
                    }
                }
                else
                {
                    // Harmonics are never in currentMarkers, so their prefix is empty and gets the
                    // ": " separator after the factor.
                    if (!isDisplayedInLegend)
                        idBase += ": ";
                    if (hMultiplier < 0)
                    {
                        m.text = "1/" + (-hMultiplier).ToString() + idBase + m.tickFreq.ToString(precSpec) + " " + basicUnit;
                    }
                    else
                    {
                        m.text = hMultiplier + "x" + idBase + m.tickFreq.ToString(precSpec) + " " + basicUnit;
                    }
                }

                labelSize = Utility.MeasureText(gfx, m.text, font);
                // The label goes right of the line when it fits within the tick axis pixel range
                // with 5 pixels of padding; otherwise it ends 5 pixels before the line. gapLeft
                // records which side was used.
                if (m.pxFreq + labelSize.Width + 5 < tAxis.Control.PixelRange)
                {
                    m.gapLeft = true;
                    markerX = m.pxFreq;
                }
                else
                {
                    m.gapLeft = false;
                    markerX = m.pxFreq - labelSize.Width - 5;
                }

                // Collapsed markers, when collapsing is on, anchor their label at the zero pixel
                // of the value axis instead of its max end.
                m.rText = new Rectangle(
                    markerX,
                    m.Collapsed && colEnabled ? textYZoffed : textY,
                    labelSize.Width + 5,
                    labelSize.Height);
            }
        }

        /// <summary>
        /// Converts horizontally computed coordinates for a vertical base alignment by swapping X
        /// and Y. Marker points and labels are swapped unconditionally, while value points are
        /// swapped only when their recorded alignment differs.
        /// </summary>
        public void ApplyLayout(bool markers, bool values, bool freqLabels)
        {
            Alignment tAlign = manager.LayoutManager.BaseAlign;
            bool reverse = false;

            if (markers)
            {
                if (tAlign == Alignment.Vertical)
                {
                    foreach (SlaveMarker m in visMarkers)
                    {
                        m.FlipAlign();
                    }
                    // The four sideband point lists share the index of sideMinAndMaxMarkers.
                    for (int i = 0; i < this.sideMinAndMaxMarkers.Count; i++)
                    {
                        sideMin1[i] = new Point(sideMin1[i].Y, sideMin1[i].X);
                        sideMax1[i] = new Point(sideMax1[i].Y, sideMax1[i].X);
                        sideMin2[i] = new Point(sideMin2[i].Y, sideMin2[i].X);
                        sideMax2[i] = new Point(sideMax2[i].Y, sideMax2[i].X);
                    }
                }
            }

            if (values)
            {
                int curveIndex = 0;
                foreach (List<MarkerValue> mvList in valueList)
                {
                    if (valueAlign[curveIndex++] != tAlign)
                    {
                        valueAlign[curveIndex - 1] = tAlign;
                        foreach (MarkerValue m in mvList)
                        {
                            m.Location = new Point(m.Location.Y, m.Location.X);
                        }
                    }
                }
            }

            if (freqLabels)
            {
                List<SlaveMarker> textMarkers = visMarkers_large.FindAll(m => m.showText);
                // reverse is always false here, so labels move up by their own height only in
                // vertical layout, before their rectangle is swapped.
                if (tAlign == Alignment.Horizontal && reverse || tAlign == Alignment.Vertical && !reverse)
                {
                    foreach (SlaveMarker m in textMarkers)
                    {
                        m.rText.Y -= m.rText.Height;
                    }
                }

                if (tAlign == Alignment.Vertical)
                {
                    foreach (SlaveMarker m in textMarkers)
                    {
                        // Width and height are swapped too, because vertical labels are drawn
                        // rotated by 90 degrees.
                        m.rText = new Rectangle(m.rText.Y, m.rText.X, m.rText.Height, m.rText.Width);
                    }
                }
            }
        }

        virtual public void HandleMouseMove()
        {
            this.UpdateAllValueLabels();
        }

        public void UpdateAllValueLabels()
        {
            this.UpdateValueLabels();
            this.UpdateSpecialValueLabels();
        }

        /// <summary>
        /// The popup is refreshed only when its rectangle changed, including when it appears or
        /// disappears.
        /// </summary>
        public void UpdateValueLabels()
        {
            if (UpdateValueLabels(null))
            {
                InvalidatePopup();
            }
        }

        public void UpdateSpecialValueLabels()
        {
            if (UpdateSpecialValueLabels(null))
            {
                InvalidatePopup();
            }
        }

        /// <summary>
        /// Finds the value nearest the mouse, builds its "x = ... / y = ..." text and places the
        /// popup. It returns true when the popup rectangle differs from the one before the call.
        /// </summary>
        virtual protected bool UpdateValueLabels(Graphics gfx)
        {
            Rectangle before = valuePopup == null ? Rectangle.Empty : valuePopup.rText;

            valuePopup = null;
            curvePopup = null;

            Size offset = this.manager.LayoutManager.FrontPlaneOffset;
            Rectangle drawingArea = this.manager.LayoutManager.FrontPlaneBounds;

            this.UpdateNearestMarkerValue();
            bool reverse = this.manager.AbManager.ScaleTypeInverted;
            if (valuePopup != null)
            {
                AxisValue valAxis = this.manager.AcManager.GetValueAxis(curvePopup);
                int tPrec, vPrec;
                GetPrecisions(out tPrec, out vPrec, curvePopup);

                double tVal = valuePopup.x;
                // On an inverted tick scale the popup shows the reciprocal, so 0.25 is shown as 4.
                if (reverse)
                {
                    tVal = 1 / tVal;
                }
                string title = " x = " + tVal.ToString("f" + tPrec.ToString());
                if (valAxis.CurrentScaleType != ScaleType.DecibelAmpl)
                {
                    title += "\n y = " + valuePopup.y.ToString("f" + vPrec.ToString());
                }
                else
                {
                    // Decibel axes display 20·log10(y); a stored y of 0.1 shows as -20.
                    title += "\n y = " + (20 * Math.Log10(valuePopup.y)).ToString("f" + vPrec.ToString());
                }

                valuePopup.text = this.AddAdditionalTextToValuePopup(title, valuePopup, vPrec);

                Point textOffset = valuePopup.Location;
                Size textSize = Utility.MeasureText(gfx, valuePopup.text, this.manager.ResourceSettings.fontLabel);
                // The right-hand side is evaluated with the old X. With X 300, text width 80 and
                // area width 350, 390 does not fit, so X becomes 300 - 80 - 10 = 210.
                textOffset.X += textOffset.X + textSize.Width + 10 < drawingArea.Width ? 10 : -textSize.Width - 10;
                // The popup goes above the point when there is room (height + 7 pixels), otherwise
                // 7 pixels below it.
                textOffset.Y += textOffset.Y - textSize.Height - 7 > 0 ? -textSize.Height - 7 : 7;
                valuePopup.rText = new Rectangle(textOffset, textSize);
                Rectangle bounds = new Rectangle(textOffset + offset, textSize);
                Rectangle pos = new Rectangle(valuePopup.Location + offset, Size.Empty);
                // The overlay is placed in chart coordinates and covers both the text and the
                // anchor point, with 1 pixel added on each side.
                olwPopup.Bounds = Rectangle.Inflate(Rectangle.Union(bounds, pos), 1, 1);
            }
            return before != (valuePopup == null ? Rectangle.Empty : valuePopup.rText);
        }

        public void UpdateNearestMarkerValue()
        {
            this.valuePopup = null;
            this.curvePopup = null;
            Point ptMouse = this.manager.Chart.GetLastMouseLocation();
            this.GetNearestMarkerValue(ptMouse, out valuePopup, out curvePopup);
        }

        /// <summary>
        /// Searches every curve's value points for the nearest one within a squared distance of
        /// 400. A point 12 and 15 pixels away gives 369 and qualifies, while one 15 and 15 away
        /// gives 450 and does not. The match is stored in the valuePopup and curvePopup fields;
        /// UpdateNearestMarkerValue passes those same fields as the out arguments, so they receive
        /// it.
        /// </summary>
        public void GetNearestMarkerValue(Point pMouse, out MarkerValue markerValue, out SlaveCurve curve)
        {
            markerValue = null;
            curve = null;
            Rectangle chartBounds = manager.Chart.Bounds;
            Size offset = this.manager.LayoutManager.FrontPlaneOffset;
            const int maxDistSqr = 20 * 20;
            if (settings.Enabled && chartBounds.Contains(pMouse))
            {
                // Value locations are relative to the front plane, so the mouse point is shifted
                // into that space.
                pMouse -= offset;
                int mouseTickDistance;
                int minDistSqr = int.MaxValue;
                for (int c = 0; c < valueList.Count; c++)
                {
                    foreach (MarkerValue m in valueList[c])
                    {
                        var xDistance = pMouse.X - m.Location.X;
                        mouseTickDistance = pMouse.Y - m.Location.Y;
                        var currentdistSqr = xDistance * xDistance + mouseTickDistance * mouseTickDistance;
                        if (currentdistSqr < maxDistSqr)
                        {
                            if (currentdistSqr < minDistSqr)
                            {
                                minDistSqr = currentdistSqr;
                                this.valuePopup = m;
                                this.curvePopup = this.valueCurves[c];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook for extra value labels; it returns whether anything changed, which is always false
        /// here.
        /// </summary>
        virtual protected bool UpdateSpecialValueLabels(Graphics gfx)
        {
            return false;
        }

        virtual public string AddAdditionalTextToValuePopup(string valuePopupText, MarkerValue markerValue, int precision)
        {
            return valuePopupText;
        }

        /// <summary>
        /// Chooses enough decimals to resolve one pixel: -floor(log10(units per pixel)), at least
        /// 0. For example, 1000 units over 500 pixels gives 0 decimals, and 1 unit over 500 pixels
        /// (0.002 per pixel) gives 3.
        /// </summary>
        virtual public void GetPrecisions(out int xPrecision, out int yPrecision, SlaveCurve c)
        {
            Axis tAxis = manager.AbManager.TickAxis;
            Axis vAx = manager.AcManager.GetValueAxis(c);
            yPrecision = Math.Max(0, -(int)Math.Floor(Math.Log10(
                (vAx.CurrentScale.Max - vAx.CurrentScale.Min) / vAx.Control.PixelRange)));
            xPrecision = Math.Max(0, -(int)Math.Floor(Math.Log10(
                (tAxis.CurrentScale.Max - tAxis.CurrentScale.Min) / tAxis.Control.PixelRange)));
        }

        /// <summary>
        /// Sorts by descending tick frequency.
        /// </summary>
        private int Compare(SlaveMarker m1, SlaveMarker m2)
        {
            return m2.tickFreq.CompareTo(m1.tickFreq);
        }

        /// <summary>
        /// Pushes overlapping frequency labels downward. The first textMarkers.Count entries of
        /// allTextRects are the labels, followed by the legend, when visible, and any extra
        /// obstacles. When a label ends up below the chart, the topmost extra obstacle that
        /// overlaps it horizontally is dropped from consideration, the labels are reset, and the
        /// pass repeats.
        /// </summary>
        public void RemoveFreqOverlap()
        {
            List<SlaveMarker> textMarkers = visMarkers_large.FindAll(m => m.showText);
            textMarkers.Sort(this.Compare);
            List<Rectangle> allTextRects = new List<Rectangle>();
            foreach (SlaveMarker m in textMarkers)
            {
                allTextRects.Add(m.rText);
            }
            int markerCount = textMarkers.Count;

            if (manager.Legend.Visible)
            {
                Rectangle legendBounds = manager.Legend.Bounds;
                allTextRects.Add(legendBounds);
                // The legend is counted with the labels, so it is never among the obstacles that
                // can be dropped.
                ++markerCount;
            }
            allTextRects.AddRange(this.GetAdditionalRectanglesToAvoidOverlap());
            // Start positions are saved for every label except the last in sort order, the one
            // with the lowest frequency.
            List<int> origFreqY = new List<int>();
            List<int> origFreqX = new List<int>();
            for (int i = 0; i < textMarkers.Count - 1; i++)
            {
                origFreqY.Add(textMarkers[i].rText.Y);
                origFreqX.Add(textMarkers[i].rText.X);
            }
            bool ready = true;
            int loops = 0;
            Rectangle ownerRect = Rectangle.Empty;
            bool forced = true;
            while (ready && allTextRects.Count > markerCount || forced)
            {
                forced = false;
                ++loops;
                for (int i = textMarkers.Count - 1; i >= 0; i--)
                {
                    for (int j = i + 1; j < allTextRects.Count; j++)
                    {
                        // A label only moves when it meets a later entry: a lower-frequency label
                        // or an obstacle. Moving it by its height plus 2 and then stepping i back
                        // up retests the same label until it is clear.
                        if (allTextRects[i].IntersectsWith(allTextRects[j]))
                        {
                            textMarkers[i].rText.Y += allTextRects[i].Height + 2;
                            allTextRects[i] = textMarkers[i].rText;
                            i++;
                            break;
                        }
                    }
                }
                bool droppedOut = false;
                for (int i = textMarkers.Count - 1; i >= 0; i--)
                {
                    if (textMarkers[i].rText.Bottom > manager.Chart.ClientRectangle.Bottom)
                    {
                        droppedOut = true;
                        break;
                    }
                }
                ready = droppedOut;

                if (ready && allTextRects.Count > markerCount)
                {
                    for (int i = 0; i < textMarkers.Count; i++)
                    {
                        if (textMarkers[i].rText.Bottom > manager.Chart.ClientRectangle.Bottom)
                        {
                            for (int j = markerCount; j < allTextRects.Count; j++)
                            {
                                // A negative result means the two rectangles overlap horizontally.
                                if (Math.Max(textMarkers[i].rText.Left, allTextRects[j].Left)
                                    - Math.Min(textMarkers[i].rText.Right, allTextRects[j].Right) < 0)
                                {
                                    // Among the overlapping obstacles, the one with the smallest
                                    // Top is chosen for removal.
                                    if (ownerRect == Rectangle.Empty
                                        || ownerRect.Top > allTextRects[j].Top)
                                    {
                                        ownerRect = allTextRects[j];
                                    }
                                }
                            }
                        }
                    }
                }
                // With no obstacle left to drop, the loop ends and the labels keep their pushed
                // positions.
                if (ownerRect.Equals(Rectangle.Empty))
                {
                    ready = false;
                }
                if (ready)
                {
                    allTextRects.Remove(ownerRect);
                    ownerRect = Rectangle.Empty;

                    for (int i = 0; i < textMarkers.Count - 1; i++)
                    {
                        textMarkers[i].rText.Y = origFreqY[i];
                        textMarkers[i].rText.X = origFreqX[i];
                        allTextRects[i] = textMarkers[i].rText;
                    }
                }
            }
        }

        virtual protected List<Rectangle> GetAdditionalRectanglesToAvoidOverlap()
        {
            return new List<Rectangle>();
        }

        /// <summary>
        /// Draws the marker lines, sideband spans, value dots and labels, offset by the front
        /// plane. Pens and brushes are collected per color from the main markers only; harmonics
        /// and sidebands take their color from their main marker, so the lookups also find them.
        /// </summary>
        virtual public void PaintMarkers(Graphics gfx)
        {
            if (visMarkers == null || visMarkers_large == null || visMarkers_small == null)
            {
                return;
            }

            List<Guid> highlightedMarkers = this.manager.View.GetHighlightedMarkers();

            Matrix matrix = gfx.Transform.Clone();
            ResourceSettings resources = manager.ResourceSettings;
            ResourceManager resMan = manager.ResourceManager;
            SlaveLayoutManager lm = this.manager.LayoutManager;
            Size offset = lm.FrontPlaneOffset;

            gfx.TranslateTransform(offset.Width, offset.Height);
            Dictionary<Color, Brush> brushes = new Dictionary<Color, Brush>();
            Dictionary<Color, Pen> pens = new Dictionary<Color, Pen>();
            bool colEnabled = settings.EnableCollapsedMarkers;

            foreach (SlaveMarker m in currentMarkers)
            {
                if (!brushes.ContainsKey(m.Color))
                {
                    brushes.Add(m.Color, resMan.ManagedBrush(m.Color, false));
                }
                if (!pens.ContainsKey(m.Color))
                {
                    Pen p = resMan.ManagedPen(m.Color);
                    pens.Add(m.Color, p);
                }
            }

            bool isOnRighthandSide = this.manager.AbManager.TickAxis.Layout.Position == Position.TopLeft;
            Dictionary<Guid, int> toppedOffPixelShifts = new Dictionary<Guid, int>();

            foreach (SlaveMarker m in visMarkers)
            {
                if (colEnabled && m.Collapsed)
                {
                    continue;
                }
                Pen p = pens[m.Color];
                // Pens come from the resource manager and are shared by color, so the extra width
                // for bold and highlighted markers is undone right after drawing.
                if (m.Bold)
                {
                    p.Width += 1;
                }
                p.DashStyle = m.DashStyle;
                bool highlight = highlightedMarkers.Contains(m.Id);
                if (highlight)
                {
                    p.Width += 1;
                }
                int offsetFactor;
                // With collapsing on, the stack offset returned for each id is kept, so that id's
                // sideband span can be shifted to match the triangle drawn for it.
                m.Paint(gfx, brushes[m.Color], p, this.markerStackLayer, out offsetFactor);
                if (colEnabled)
                {
                    toppedOffPixelShifts[m.Id] = offsetFactor;
                }
                if (highlight)
                {
                    p.Width -= 1;
                }
                if (m.Bold)
                {
                    p.Width -= 1;
                }
            }

            // Each span is two lines joining the outermost lower and upper sidebands, one near
            // each end of the value axis.
            if (sideMinAndMaxMarkers != null)
            {
                DashStyle dashStyle = this.settings.DashStyleSidebands;
                for (int i = 0; i < sideMinAndMaxMarkers.Count; i++)
                {
                    SlaveMarker m = sideMinAndMaxMarkers[i];
                    bool highlight = highlightedMarkers.Contains(m.Id);

                    Pen p = pens[m.Color];
                    p.DashStyle = dashStyle;
                    if (m.Bold)
                    {
                        p.Width += 1;
                    }
                    if (highlight)
                    {
                        p.Width += 1;
                    }
                    if (!colEnabled || !m.Collapsed)
                    {
                        Point min1Point = sideMin1[i];
                        Point min2Point = sideMin2[i];
                        Point max1Point = sideMax1[i];
                        Point max2Point = sideMax2[i];
                        SlaveMarkerManager.ChangeSideBandPoints(
                            toppedOffPixelShifts,
                            isOnRighthandSide,
                            m,
                            ref min1Point,
                            ref min2Point,
                            ref max1Point,
                            ref max2Point);
                        gfx.DrawLine(p, min1Point, min2Point);
                        gfx.DrawLine(p, max1Point, max2Point);
                    }
                    if (highlight)
                    {
                        p.Width -= 1;
                    }
                    if (m.Bold)
                    {
                        p.Width -= 1;
                    }
                }
            }
            // Dash styles were changed on shared pens, so they are set back to solid.
            foreach (Pen p in pens.Values)
            {
                p.DashStyle = DashStyle.Solid;
            }

            // Value dots are skipped while panning or when the view hides them. The index i keeps
            // valueCurves aligned with valueList, so hidden curves are skipped without breaking
            // that pairing.
            if (!manager.View.HideMarkerDots && !manager.AbManager.IsPanning())
            {
                Brush b;
                int i = 0;
                foreach (List<MarkerValue> mvList in valueList)
                {
                    if (valueCurves[i++].Hidden)
                        continue;
                    b = resMan.ManagedBrush(resources.colorPool[valueCurves[i - 1].ColorIndex], false);
                    foreach (MarkerValue m in mvList)
                    {
                        m.Paint(gfx, b, pens[m.Color], true);
                    }
                }
            }

            Brush backbrush = resMan.ManagedBrush(resources.backColor, false);
            if (lm.BaseAlign == Alignment.Horizontal)
            {
                foreach (SlaveMarker m in visMarkers_large)
                {
                    if (!colEnabled || !m.Collapsed)
                    {
                        m.PaintLabel(gfx, brushes[m.Color], backbrush, pens[m.Color], resources.fontLabel, false);
                    }
                }
            }
            else
            {
                // Vertical labels are drawn in a frame rotated by 90 degrees about the top-right
                // corner of their rectangle, starting each time from the translated base
                // transform.
                Matrix temp;
                Matrix valMat = gfx.Transform;
                foreach (SlaveMarker m in visMarkers_large)
                {
                    if (!colEnabled || !m.Collapsed)
                    {
                        temp = valMat.Clone();
                        temp.Translate(m.rText.Right, m.rText.Top);
                        temp.Rotate(90);
                        gfx.Transform = temp;
                        m.PaintLabel(gfx, brushes[m.Color], backbrush, pens[m.Color], resources.fontLabel, true);
                    }
                }
            }

            // Restores the caller's transform, which was cloned before the front-plane
            // translation.
            gfx.Transform = matrix;
        }

        /// <summary>
        /// Moves the span line on the side where the triangles are stacked by the stack offset
        /// recorded for this id: the min line up when the tick axis is not at TopLeft, the max line
        /// down when it is. Ids without a recorded offset are left unchanged.
        /// </summary>
        private static void ChangeSideBandPoints(
            Dictionary<Guid, int> stackPixelShifts,
            bool tickaxisOnOtherSide,
            SlaveMarker m,
            ref Point sideMin1Point,
            ref Point sideMin2Point,
            ref Point sideMax1Point,
            ref Point sideMax2Point)
        {
            int yShift;
            if (stackPixelShifts.TryGetValue(m.Id, out yShift))
            {
                if (!tickaxisOnOtherSide)
                {
                    sideMin1Point.Y -= yShift;
                    sideMin2Point.Y -= yShift;
                }
                else
                {
                    sideMax1Point.Y += yShift;
                    sideMax2Point.Y += yShift;
                }
            }
        }

        public void OnPaintMarkers(object sender, PaintEventArgs e)
        {
            this.PaintMarkers(e.Graphics);
        }

        /// <summary>
        /// Visibility is toggled only when popup presence changed; otherwise a visible popup is
        /// just repainted.
        /// </summary>
        virtual protected void InvalidatePopup()
        {
            if (olwPopup.Visible != (this.valuePopup != null))
            {
                this.olwPopup.Visible = this.valuePopup != null;
            }
            else
            {
                if (olwPopup.Visible)
                {
                    this.olwPopup.Invalidate();
                }
            }
        }

        /// <summary>
        /// Draws the popup label in the hovered curve's palette color; with no hovered curve it
        /// draws nothing.
        /// </summary>
        virtual public void OnPaintPopup(object sender, PaintEventArgs e)
        {
            if (this.curvePopup == null)
            {
                return;
            }

            Matrix matrix = e.Graphics.Transform.Clone();
            Size offset = this.manager.LayoutManager.FrontPlaneOffset;
            e.Graphics.TranslateTransform(offset.Width, offset.Height);

            ResourceSettings resources = this.manager.ResourceSettings;
            ResourceManager resMan = this.manager.ResourceManager;
            Color color = resources.colorPool[curvePopup.ColorIndex];
            Pen p = resMan.ManagedPen(color);
            Brush b = resMan.ManagedBrush(color, false);
            Brush backbrush = resMan.ManagedBrush(resources.backColor, false);
            valuePopup.PaintLabel(e.Graphics, b, backbrush, p, resources.fontLabel, true);

            e.Graphics.Transform = matrix;
        }

        /// <summary>
        /// Hit-tests the interactive marker's two grab rectangles, each enlarged by 4 pixels on
        /// every side. A 3-by-11 rectangle becomes 11 by 19.
        /// </summary>
        public bool MouseOverInteractiveMarker(MouseEventArgs e)
        {
            if (settings.Enabled)
            {
                if (settings.Ids.Count == 0)
                {
                    return false;
                }
                if (!settings.FirstMovable)
                {
                    return false;
                }
                SlaveMarker m = currentMarkers.Find(x => x.Id == settings.Ids[0]);
                if (m == null)
                {
                    return false;
                }
                Point pTemp = e.Location;
                Size offset = this.manager.LayoutManager.FrontPlaneOffset;
                pTemp -= offset;
                Rectangle tl = m.r1;
                tl.Inflate(4, 4);
                Rectangle bl = m.r2;
                bl.Inflate(4, 4);
                if (tl.Contains(pTemp) || bl.Contains(pTemp))
                {
                    return true;
                }
            }
            return false;
        }

        public void MoveMarker(MouseEventArgs e, bool attractToDataPoint)
        {
            this.MoveMarker(e.Location, attractToDataPoint);
        }
        /// <summary>
        /// Moves the interactive marker to the mouse position, or with attractToDataPoint to the
        /// nearer grid point of the curves. When only one neighbour exists, that one is used; if
        /// both are equally far, or none exists, the marker does not move.
        /// </summary>
        public void MoveMarker(Point location, bool attractToDataPoint)
        {
            if (settings.Enabled)
            {
                if (settings.Ids.Count == 0)
                {
                    return;
                }
                if (!settings.FirstMovable)
                {
                    return;
                }
                Guid idOfInteractiveMarker = settings.Ids[0];
                SlaveMarker iMarker = currentMarkers.Find(x => x.Id == idOfInteractiveMarker);

                ScaleDouble valAxFreqCoeff = this.manager.AbManager.TickAxis.CurrentScale;
                Point pTemp = location;
                Size offset = this.manager.LayoutManager.FrontPlaneOffset;
                pTemp -= offset;
                int oldX = valAxFreqCoeff.TransformToPixel(iMarker.tickFreq);
                int newX = -1;
                double newTick = -1;

                if (attractToDataPoint)
                {
                    double mousePipeSize = valAxFreqCoeff.TransformToScale(pTemp.X);
                    double nextUp = this.GetNextFrequency(mousePipeSize, true, 1);
                    double nextDown = this.GetNextFrequency(mousePipeSize, false, 1);
                    double upDelta = nextUp - mousePipeSize;
                    double downDelta = mousePipeSize - nextDown;

                    if (nextUp < 0 && nextDown >= 0)
                    {
                        newTick = nextDown;
                    }
                    else if (nextDown < 0 && nextUp >= 0)
                    {
                        newTick = nextUp;
                    }
                    else if (upDelta < downDelta)
                    {
                        newTick = nextUp;
                    }
                    else if (downDelta < upDelta)
                    {
                        newTick = nextDown;
                    }

                    if (newTick < 0)
                    {
                        return;
                    }

                    newX = valAxFreqCoeff.TransformToPixel(newTick);
                    pTemp.X = newX;
                }
                else
                {
                    newX = pTemp.X;
                    newTick = valAxFreqCoeff.TransformToScale(newX);
                }

                // Nothing happens unless the pixel changes. Otherwise the value is rounded if
                // required, clamped to the scale and to the extra boundaries, stored in settings,
                // and Update runs.
                if (oldX != newX)
                {
                    iMarker.tickFreq = newTick;
                    if (onlyIntegersForMarkerPosition)
                        iMarker.tickFreq = Math.Round(iMarker.tickFreq);
                    if (iMarker.tickFreq < valAxFreqCoeff.Min)
                    {
                        iMarker.tickFreq = valAxFreqCoeff.Min;
                    }
                    else if (iMarker.tickFreq > valAxFreqCoeff.Max)
                    {
                        iMarker.tickFreq = valAxFreqCoeff.Max;
                    }
                    iMarker.tickFreq = ApplyAdditionalMarkerBoundaries(iMarker.tickFreq);
                    settings.ChangeTickValue(idOfInteractiveMarker, iMarker.tickFreq);
                    Update();
                    if (!useOverlay)
                    {
                        manager.Chart.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Finds the grid point amountOfSteps steps up or down from currentFreq on the base axis,
        /// taken over all curves with a positive sample spacing. It works in base units and
        /// converts the result back to tick units.
        /// </summary>
        private double GetNextFrequency(double currentFreq, bool moveUp, int amountOfSteps)
        {
            double tickFreq = this.manager.AbManager.BaseAxis.CurrentScale.TransformToScaleFromContinuousPixel(
                              this.manager.AbManager.TickAxis.CurrentScale.TransformToContinuousPixel(currentFreq));

            double nextFreq = tickFreq;
            bool succes = true;
            List<SlaveCurve> curves = this.manager.AcManager.Curves.FindAll(x => x.DeltaBase > 0);
            for (; amountOfSteps > 0 & succes; --amountOfSteps)
            {
                tickFreq = double.MaxValue;
                succes = false;
                foreach (SlaveCurve c in curves)
                {
                    double nextValue;
                    if (moveUp)
                    {
                        // Rounding the ratio to 7 decimals keeps a point already on the grid from
                        // being reached again. With spacing 0.5 and 1.2, up gives 1.5 and down
                        // gives 1.0; from exactly 1.5, up gives 2.0 and down gives 1.0.
                        nextValue = Math.Floor(Math.Round(nextFreq / c.DeltaBase, 7)) * c.DeltaBase + c.DeltaBase;
                    }
                    else
                    {
                        nextValue = Math.Ceiling(Math.Round(nextFreq / c.DeltaBase, 7)) * c.DeltaBase - c.DeltaBase;
                    }

                    // Across curves the nearest candidate is kept. If no curve has a positive
                    // DeltaBase, nothing succeeds and −1 is returned.
                    if (moveUp ? nextValue < tickFreq : (!succes || nextValue > tickFreq))
                    {
                        succes = true;
                        tickFreq = nextValue;
                    }
                }
                nextFreq = tickFreq;
            }

            if (succes)
            {
                return this.manager.AbManager.TickAxis.CurrentScale.TransformToScaleFromContinuousPixel(
                       this.manager.AbManager.BaseAxis.CurrentScale.TransformToContinuousPixel(nextFreq));
            }

            return -1;
        }

        /// <summary>
        /// Steps the marker at settings index 0. Mode 0 steps by 1/40 of the visible tick range per
        /// step, so a range of 0..1000 and 2 steps moves by 50. Mode 1 steps along the curves'
        /// sample grid, and mode 2 by whole tick units; any other mode does nothing.
        /// </summary>
        public void MoveInteractiveMarkerUpOrDown(bool moveUp, int amountOfSteps, bool goingOutOfScaleIsAllowed, int stepMode)
        {
            if (settings.Enabled)
            {
                if (amountOfSteps <= 0)
                    return;
                if (settings.Ids.Count == 0)
                {
                    return;
                }
                if (onlyIntegersForMarkerPosition)
                    stepMode = 2;

                Guid idOfInteractiveMarker = settings.Ids[0];
                SlaveMarker iMarker = currentMarkers.Find(x => x.Id == idOfInteractiveMarker);
                if (iMarker == null)
                    return;
                ScaleDouble valAxFreqCoeff = this.manager.AbManager.TickAxis.CurrentScale;

                if (stepMode == 1 && this.manager.AcManager.Curves.Count == 0)
                {
                    return;
                }

                // The start value comes from settings, not from the marker object.
                double freq = this.GetTickFreq(idOfInteractiveMarker);
                double nextFreqValue = -1;
                double sign = moveUp ? 1 : -1;

                if (stepMode == 0)
                {
                    ScaleDouble ts = this.manager.AbManager.TickAxis.CurrentScale;
                    double change = (ts.Max - ts.Min) * amountOfSteps / 40;
                    nextFreqValue = freq + change * sign;
                }
                else if (stepMode == 1)
                {
                    nextFreqValue = this.GetNextBaseValue(freq, moveUp, amountOfSteps);
                }
                else if (stepMode == 2)
                {
                    nextFreqValue = freq + amountOfSteps * sign;
                }
                else
                {
                    return;
                }
                // Unless leaving the scale is allowed, the result is clamped to the visible tick
                // range; the extra boundaries below always apply.
                if (!goingOutOfScaleIsAllowed)
                {
                    if (nextFreqValue < valAxFreqCoeff.Min)
                    {
                        nextFreqValue = valAxFreqCoeff.Min;
                    }
                    else if (nextFreqValue > valAxFreqCoeff.Max)
                    {
                        nextFreqValue = valAxFreqCoeff.Max;
                    }
                }
                nextFreqValue = ApplyAdditionalMarkerBoundaries(nextFreqValue);
                this.settings.ChangeTickValue(idOfInteractiveMarker, nextFreqValue);
                iMarker.tickFreq = nextFreqValue;
                this.Update();
                if (!this.useOverlay)
                {
                    this.manager.Chart.Invalidate();
                }
            }
        }

        /// <summary>
        /// Same grid search as GetNextFrequency, except that integer positioning adds amountOfSteps
        /// whole base units and rounds.
        /// </summary>
        private double GetNextBaseValue(double currentFreq, bool moveUp, int amountOfSteps)
        {
            double tickFreq = this.manager.AbManager.BaseAxis.CurrentScale.TransformToScaleFromContinuousPixel(
                              this.manager.AbManager.TickAxis.CurrentScale.TransformToContinuousPixel(currentFreq));

            double nextFreq = tickFreq;
            bool succes = true;

            if (this.onlyIntegersForMarkerPosition)
            {
                double sign = moveUp ? 1 : -1;
                nextFreq = Math.Round(nextFreq + (amountOfSteps * sign));
            }
            else
            {
                List<SlaveCurve> curves = this.manager.AcManager.Curves.FindAll(x => x.DeltaBase > 0);

                for (; amountOfSteps > 0 & succes; --amountOfSteps)
                {
                    tickFreq = double.MaxValue;
                    succes = false;

                    foreach (SlaveCurve c in curves)
                    {
                        double nextValue;

                        if (moveUp)
                        {
                            nextValue = Math.Floor(Math.Round(nextFreq / c.DeltaBase, 7)) * c.DeltaBase + c.DeltaBase;
                        }
                        else
                        {
                            nextValue = Math.Ceiling(Math.Round(nextFreq / c.DeltaBase, 7)) * c.DeltaBase - c.DeltaBase;
                        }

                        if (moveUp ? nextValue < tickFreq : (!succes || nextValue > tickFreq))
                        {
                            succes = true;
                            tickFreq = nextValue;
                        }
                    }
                    nextFreq = tickFreq;
                }
            }

            if (succes)
            {
                return this.manager.AbManager.TickAxis.CurrentScale.TransformToScaleFromContinuousPixel(
                       this.manager.AbManager.BaseAxis.CurrentScale.TransformToContinuousPixel(nextFreq));
            }

            return -1;
        }

        /// <summary>
        /// Does nothing without an interactive marker; otherwise it moves the first configured
        /// marker.
        /// </summary>
        public void MoveInteractiveMarker(double tickValue, bool goingOutOfScaleIsAllowed = false)
        {
            if (!this.settings.FirstMovable || this.settings.Ids.Count == 0)
                return;

            MoveMarker(settings.Ids[0], tickValue, goingOutOfScaleIsAllowed);
        }

        /// <summary>
        /// Sets any current marker directly to tickValue. The value is optionally clamped to the
        /// visible scale, always clamped to the extra boundaries, stored in settings, and Update
        /// runs. Ids without a current marker are ignored.
        /// </summary>
        public void MoveMarker(Guid markerId, double tickValue, bool goingOutOfScaleIsAllowed = false)
        {
            if (settings.Enabled)
            {
                SlaveMarker iMarker = currentMarkers.Find(x => x.Id == markerId);
                if (iMarker == null)
                    return;

                ScaleDouble valAxFreqCoeff = this.manager.AbManager.TickAxis.CurrentScale;
                iMarker.tickFreq = tickValue;

                if (!goingOutOfScaleIsAllowed)
                {
                    if (iMarker.tickFreq < valAxFreqCoeff.Min)
                    {
                        iMarker.tickFreq = valAxFreqCoeff.Min;
                    }
                    else if (iMarker.tickFreq > valAxFreqCoeff.Max)
                    {
                        iMarker.tickFreq = valAxFreqCoeff.Max;
                    }
                }

                iMarker.tickFreq = ApplyAdditionalMarkerBoundaries(iMarker.tickFreq);
                settings.ChangeTickValue(iMarker.Id, iMarker.tickFreq);
                Update();
                if (!useOverlay)
                {
                    manager.Chart.Invalidate();
                }
            }
        }

        /// <summary>
        /// Moves the movable marker to the highest curve sample within a tenth of the visible base
        /// range around it, across all curves with a positive spacing. Base scale 0..1000 gives a
        /// half-width of 100, which with spacing 2 is 50 samples on each side. The sample must lie
        /// inside the visible base scale.
        /// </summary>
        public void GoToNearestPeak()
        {
            ScaleDouble baseAxisScale;
            double localMin;
            double maxPeak;
            double minPeak;

            if (!Enabled)
            {
                return;
            }
            if (currentMarkers.Count == 0)
            {
                return;
            }
            SlaveMarker marker = this.currentMarkers.Find(x => x.movable);
            if (marker == null)
                return;

            baseAxisScale = this.manager.AbManager.BaseAxis.CurrentScale;
            localMin = (baseAxisScale.Max - baseAxisScale.Min) / 10;
            List<SlaveCurve> curves = this.manager.AcManager.Curves.FindAll(x => x.DeltaBase > 0);
            // min stays -1 until a candidate is found; the marker moves only when min ends up at 0
            // or above.
            double min = -1;
            double max = Double.MinValue;
            double baseFreq = marker.tickFreq;
            baseFreq = this.manager.AbManager.BaseAxis.CurrentScale.TransformToScaleFromContinuousPixel(
                       this.manager.AbManager.TickAxis.CurrentScale.TransformToContinuousPixel(baseFreq));

            double own = -1;

            this.GetAdditionalMarkerBoundaries(out minPeak, out maxPeak);

            foreach (SlaveCurve c in curves)
            {
                SlaveCurveData data = c.PaintData;
                if (data == null)
                {
                    continue;
                }

                own = data.GetFirstBaseValue();

                if (data.GetDeltaBase() <= 0)
                {
                    continue;
                }

                double[] pipeVals = data.GetData();
                int skip = Math.Max((int)Math.Round(localMin / data.GetDeltaBase()), 1);
                // Nearest sample index: with first base value 10, spacing 2 and marker at 31.2,
                // (31.2 - 10) / 2 = 10.6 rounds to 11.
                int index = (int)Math.Round((baseFreq - own) / data.GetDeltaBase());

                if (index >= 0 && index < pipeVals.Length)
                {
                    if (pipeVals[index] > max)
                    {
                        double iValue = data.GetDeltaBase() * index + own;
                        if (iValue >= baseAxisScale.Min && iValue <= baseAxisScale.Max)
                        {
                            max = pipeVals[index];
                            min = iValue;
                        }
                    }
                }

                for (int i = index - skip; i <= index + skip; i++)
                {
                    if (i >= 0 && i < pipeVals.Length)
                    {
                        if (pipeVals[i] > max)
                        {
                            double iValue = data.GetDeltaBase() * i + own;
                            // The scan stops at the first higher sample beyond the upper extra
                            // boundary, which is double.MaxValue by default.
                            if (iValue > maxPeak)
                                break;
                            if (iValue >= baseAxisScale.Min && iValue <= baseAxisScale.Max)
                            {
                                max = pipeVals[i];
                                min = data.GetDeltaBase() * i + own;
                            }
                        }
                    }
                }
            }
            if (min >= 0)
            {
                // The peak was found in base units and is converted back to tick units before
                // moving.
                min = this.manager.AbManager.TickAxis.CurrentScale.TransformToScaleFromContinuousPixel(
                      this.manager.AbManager.BaseAxis.CurrentScale.TransformToContinuousPixel(min));
                this.MoveMarker(marker.Id, min);
            }
        }

        /// <summary>
        /// Changes every settings entry with this id; UpdateFrequencies reads the new offset during
        /// the Update that follows.
        /// </summary>
        public void ChangeSidebandOffset(Guid id, double sidebandOffset)
        {
            for (int i = 0; i < settings.Ids.Count; i++)
            {
                if (settings.Ids[i] == id)
                {
                    settings.sidebandOffset[i] = sidebandOffset;
                }
            }
            Update();
            if (!useOverlay)
            {
                manager.Chart.Invalidate();
            }
        }

        /// <summary>
        /// NaN when the id is not configured.
        /// </summary>
        public double GetTickFreq(Guid id)
        {
            for (int i = 0; i < settings.Ids.Count; i++)
            {
                if (settings.Ids[i] == id)
                {
                    return settings.freq[i];
                }
            }
            return double.NaN;
        }

        public void ClearMarkersToHighlight()
        {
            this.manager.View.ChangeHighlightedMarkers(new List<Guid>());
        }

        public void MarkerHighlightingChanged()
        {
            if (this.useOverlay)
            {
                this.olwMarkers.Invalidate();
            }
            else
            {
                this.manager.Chart.Invalidate();
            }
        }

        /// <summary>
        /// Adds the id of each visible marker whose line or stack triangle lies under location. The
        /// search runs from the end of the list, where the markers painted last, on top, sit. The
        /// interactive marker's id is always removed from the result.
        /// </summary>
        public void GetHoveredMarkers(Point location, List<Guid> highlightedMarkerIds, bool triangleOnly = false, bool onlyOneMarker = false)
        {
            var tickaxisIsOnOtherSide = this.manager.AbManager.TickAxis.Layout.Position == Position.TopLeft;
            var triangleOrientation = tickaxisIsOnOtherSide ? 2 : 0;

            for (int i = visMarkers.Count - 1; i >= 0; i--)
            {
                var m = visMarkers[i];
                if (!triangleOnly && MarkerManager.IsCloseToHorOrVertLine(m.p1, m.p2, location))
                {
                    highlightedMarkerIds.Add(m.Id);
                    if (onlyOneMarker) break;
                    continue;
                }

                if (this.markerStackLayer != null)
                {
                    // The triangle sits at the line end on the tick axis side, moved outward by
                    // its height in the stack.
                    int offset = this.markerStackLayer.GetHeightOffset(m);
                    Point point;

                    if (tickaxisIsOnOtherSide)
                        point = new Point(m.p2.X, m.p2.Y + offset);
                    else
                        point = new Point(m.p1.X, m.p1.Y - offset);

                    if (SpectrumSlaveChart.PointIsInTriangle(location, point, triangleOrientation))
                    {
                        highlightedMarkerIds.Add(m.Id);
                        if (onlyOneMarker)
                            break;
                    }
                }
            }
            if (settings.FirstMovable && settings.Ids.Count > 0)
            {
                Guid interactive = settings.Ids[0];
                if (highlightedMarkerIds.Contains(interactive))
                {
                    highlightedMarkerIds.Remove(interactive);
                }
            }
        }

        /// <summary>
        /// Clears and refills the list returned by the view, compares it with a copy of its
        /// previous contents, and passes it back to the view only when it changed. Returns whether
        /// any marker is hovered.
        /// </summary>
        public bool UpdateHighlightedMarkers(MouseEventArgs e, out bool changed, out bool markersHighlighted)
        {
            List<Guid> highlightedMarkerIds = this.manager.View.GetHighlightedMarkers();
            List<Guid> oldHighlightedMarkerIds = new List<Guid>();
            oldHighlightedMarkerIds.AddRange(highlightedMarkerIds);
            highlightedMarkerIds.Clear();

            Point location = e.Location;
            this.GetHoveredMarkers(location, highlightedMarkerIds, true, true);

            changed = MarkerManager.IsMarkerHighlightingChanged(highlightedMarkerIds, oldHighlightedMarkerIds);
            markersHighlighted = highlightedMarkerIds.Count > 0;

            if (changed)
            {
                this.manager.View.ChangeHighlightedMarkers(highlightedMarkerIds);
            }

            return markersHighlighted;
        }

        public Guid GetInteractiveMarkerDefinitionGuid()
        {
            if (!settings.FirstMovable || settings.Ids.Count == 0)
            {
                return Guid.Empty;
            }
            return settings.Ids[0];
        }

        /// <summary>
        /// rText is relative to the front plane, so the mouse point is shifted before the test.
        /// </summary>
        public bool MouseOverInteractiveMarkerLabel(Point mouseLocation)
        {
            SlaveMarker marker = this.currentMarkers.Find(x => x.Id == this.GetInteractiveMarkerDefinitionGuid());
            if (marker == null)
            {
                return false;
            }

            Point positionMouse = mouseLocation;
            Size offset = this.manager.LayoutManager.FrontPlaneOffset;
            positionMouse -= offset;
            Rectangle positionMarkerLabel = marker.rText;

            return positionMarkerLabel.Contains(positionMouse);
        }

        /// <summary>
        /// Returns visible large markers with a multiplier of -1 to 1 that are not movable, which
        /// leaves out harmonics and the interactive marker. The list is empty when collapsing is
        /// off or no Update has filled the visible lists.
        /// </summary>
        public List<StackMarkerValue> GetCollapsableMarkers()
        {
            if (settings.EnableCollapsedMarkers && visMarkers_large != null)
            {
                List<StackMarkerValue> values = new List<StackMarkerValue>();
                foreach (SlaveMarker m in visMarkers_large)
                {
                    if (m.HarmonicMultiplier <= 1 && m.HarmonicMultiplier >= -1 && !m.movable)
                    {
                        StackMarkerValue val = new StackMarkerValue(m.baseFreq, m);
                        values.Add(val);
                    }
                }
                return values;
            }
            return new List<StackMarkerValue>();
        }

        /// <summary>
        /// Clamps a proposed tick value into the extra boundaries; with the default
        /// 0..double.MaxValue, only negative values change, to 0.
        /// </summary>
        private double ApplyAdditionalMarkerBoundaries(double tickProposal)
        {
            double max, min;
            this.GetAdditionalMarkerBoundaries(out min, out max);
            if (tickProposal > max)
                return max;
            if (tickProposal < min)
                return min;
            return tickProposal;
        }

        /// <summary>
        /// Default extra boundaries: nothing below 0 and no upper limit.
        /// </summary>
        protected virtual void GetAdditionalMarkerBoundaries(out double minBoundary, out double maxBoundary)
        {
            maxBoundary = double.MaxValue;
            minBoundary = 0;
        }

        public double GetXMarkerValue()
        {
            if (this.valuePopup != null)
            {
                return this.valuePopup.x;
            }
            return Double.NaN;
        }

        public double GetYMarkerValue()
        {
            if (this.valuePopup != null)
            {
                return this.valuePopup.y;
            }
            return Double.NaN;
        }

        /// <summary>
        /// Returns long.MinValue when there is no popup value, otherwise the center time of the
        /// view's selected synchronized curve data; with no such data it returns int.MinValue.
        /// </summary>
        public long GetTMarkerValue()
        {
            if (this.valuePopup == null)
            {
                return long.MinValue;
            }

            CurveData data = this.manager.AllSlavesManager.View.GetSelectedSynchronizedCurveData();
            if (data != null)
            {
                return data.CenterTime;
            }
            return int.MinValue;
        }

        /// <summary>
        /// Describes the hovered value using its marker's definition from the main view's marker
        /// settings; it returns empty when there is no popup value or its marker is not a
        /// SlaveMarker.
        /// </summary>
        public string GetMarkerDescriptionOfMarkerValue()
        {
            if (this.valuePopup == null)
            {
                return string.Empty;
            }

            SlaveMarker slaveMarker = this.valuePopup.Marker as SlaveMarker;
            if (slaveMarker == null)
            {
                return string.Empty;
            }

            Guid guid = this.valuePopup.Marker.GetGuid();
            MarkerDefinition markerDefinition = this.manager.View.GetMarkerSettings().GetMarkerDefinitionWithId(guid);
            if (this.valuePopup != null)
            {
                return MarkerManager.GetMarkerDescriptionOfMarkerValue(this.valuePopup, markerDefinition, slaveMarker.movable);
            }

            return string.Empty;
        }

        /// <summary>
        /// Empty here.
        /// </summary>
        public virtual void MarkerWasMoved()
        {
        }
    }
}
