/*
 * Builds, positions and paints the frequency marker lines drawn over the spectrum chart: one
 * interactive marker, any number of static markers, and the harmonic and sideband lines derived
 * from each of them. ApplySettings compares incoming MarkerSettings with the current ones; when a
 * relevant field differs it rebuilds the Marker lists (main markers in currentMarkers, harmonics
 * in below/above, sidebands in sideBelow/sideAbove) and then calls Update. Update runs a fixed
 * pipeline: marker frequencies, visible markers, per-curve and per-plane marker values, pixel
 * positions, label texts, layout flipping and label overlap removal. PaintMarkers and OnPaintPopup
 * later draw only from those cached results. A marker frequency is either a static default value
 * or the average of a channel in the synchronization curve's record, scaled by unit factors.
 * Dynamic channels are held as provider references in two pairs of index-aligned lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

using System.Drawing.Imaging;
using qualelia.Logging;
using qualelia.Client.Data;
using qualelia.FFT.Managed;

using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
	/// <summary>
	/// Implements IGetCollapsableMarkers so the marker stack layer can ask which main markers may
	/// be stacked. Most mouse-driven changes write a new default value into the live settings and
	/// the matching Marker, then call Update. Structural changes go through a cloned MarkerSettings
	/// passed to ApplySettings.
	/// </summary>
	public class MarkerManager : IGetCollapsableMarkers
	{
	    /// <summary>
	    /// Height in pixels of the two grab rectangles r1/r2 that UpdatePixels builds for the
	    /// movable marker. MouseOverSidebandOrHarmonic also uses it in contour mode as the
	    /// tolerance along the line's direction around either end.
	    /// </summary>
	    private const int GripperHeight = 11;

	    /// <summary>
	    /// Only allocates state and registers the triangle stack layer; no markers exist until
	    /// ApplySettings runs with reset set. Every list used by Update and PaintMarkers is created
	    /// here, except visMarkers_small and visMarkers_large. Those two stay null until the first
	    /// UpdateVisibleMarkers, which is why PaintMarkers and several getters check them for null.
	    /// </summary>
	    public MarkerManager(Manager manager)
		{
			this.manager = manager;

			speedBufferList = new List<IDataRetriever>();
			sidebandOffsetBufferList = new List<IDataRetriever>();

			iSpeedList = new List<IChannelInfo2>();
			iSidebandOffsetList = new List<IChannelInfo2>();

			// The settings start from the view mode's defaults. The interactive marker is switched
			// off until a caller enables it through InteractiveMarkerEnabled or ApplySettings.
			settings = new MarkerSettings(manager.View.Mode);
			settings.InteractiveMarkerEnabled = false;
			settings.InteractiveMarkerDefinition.Color = manager.Res.markerColor;

			// Both overlay windows start with empty bounds and hidden. UpdateBounds sizes the
			// marker window to the chart, UpdateValueLabels sizes the popup window around the
			// hovered dot, and UseOverlay and InvalidatePopup control visibility.
			olwMarkers = manager.OlwManager.CreateOverlayWindow(Rectangle.Empty, OnPaintMarkers, OverlayWindowLayer.ManagerMarkers);
            olwMarkers.Visible = false;

			olwPopup = manager.OlwManager.CreateOverlayWindow(Rectangle.Empty, OnPaintPopup, OverlayWindowLayer.ManagerMarkersPopup);
            olwPopup.Visible = false;

			currentMarkers = new List<Marker>();
			below = new List<Marker>();
			above = new List<Marker>();
			sideBelow = new List<Marker>();
			sideAbove = new List<Marker>();

			markers = new List<Marker>();
			visMarkers = new List<Marker>();
			visMarkers_forValues = new List<Marker>();
			markers_small = new List<Marker>();
			markers_large = new List<Marker>();

			valueList = new List<List<MarkerValue>>();
            valueListWithAllRecords = new List<List<Dictionary<Marker, MarkerValue>>>();
            
			valueAlign = new List<Alignment>();
			valueCurves = new List<Curve>();

			sideMax1 = new List<Point>();
			sideMax2 = new List<Point>();
			sideMin1 = new List<Point>();
			sideMin2 = new List<Point>();
			sideMinAndMaxMarkers = new List<Marker>();

			valuePopup = null;

			// The stack layer receives this manager so it can query collapsable markers. It is
			// refreshed at the end of every Update call.
			this.markerStackLayer = new MarkerTriangleStackLayer(this);
			manager.StackManager.AddLayer(this.markerStackLayer);
		}

        /// <summary>
        /// Releases the provider references that UpdateChannelInfoFundamental and
        /// UpdateChannelInfoSidebandOffset took with AddReferencesEx, one call per held channel id.
        /// The lists themselves are left as they are.
        /// </summary>
        public void Dispose()
        {
            //remove references
            foreach (IChannelInfo2 i in iSpeedList)
                manager.View.Provider.RemoveReferences(i.Id);

            foreach (IChannelInfo2 i in iSidebandOffsetList)
                manager.View.Provider.RemoveReferences(i.Id);
        }

        /// <summary>
        /// Ids of markers under the mouse. PaintMarkers widens the pen by one pixel for these ids.
        /// Comparisons in IsMarkerHighlightingChanged are position by position, so the order in
        /// which ids are added matters.
        /// </summary>
        readonly List<Guid> highlightedMarkerIds = new List<Guid>();
        /// <summary>
        /// Rebuilt on every active Update. It first holds every main marker id that passes
        /// CanShowMarker, then ids that fail pixel or label computation are removed. Painting skips
        /// ids not present, and InvalidatePopup hides the popup when the list is empty.
        /// </summary>
        readonly List<Guid> markerIdsThatCanBeDrawn = new List<Guid>();

        private Manager manager;
        private MarkerSettings settings;

        /// <summary>
        /// Index-aligned with iSpeedList: entry i retrieves data for the channel iSpeedList[i].
        /// Both lists are only added to and removed from together, which GetSpeed relies on through
        /// GetSpeedIndex.
        /// </summary>
        private List<IDataRetriever> speedBufferList;
        private List<IChannelInfo2> iSpeedList;
        /// <summary>
        /// Index-aligned with iSidebandOffsetList in the same way as the speed pair.
        /// GetSidebandOffset with a time range looks up its index through GetSidebandOffsetIndex.
        /// </summary>
        private List<IDataRetriever> sidebandOffsetBufferList;
        private List<IChannelInfo2> iSidebandOffsetList;

        /// <summary>
        /// When true, markers are painted through the olwMarkers overlay window instead of the
        /// chart itself. Update then invalidates the overlay, and callers skip invalidating the
        /// whole chart.
        /// </summary>
        private bool useOverlay;
        private qualelia.Utility.OverlayWindow olwPopup;
        private qualelia.Utility.OverlayWindow olwMarkers;

        /// <summary>
        /// Main markers only, with the interactive marker first when it is enabled, followed by
        /// active static markers in definition order. Harmonic and sideband markers carry the Id of
        /// their main marker, and GetCurrentMarkerWithId uses that shared Id to find the main
        /// marker.
        /// </summary>
        private List<Marker> currentMarkers;
        /// <summary>
        /// Subharmonic markers, grouped by main marker Id in the order ApplySettings adds them.
        /// UpdateFrequencies numbers them by position inside each group, so the list must not be
        /// sorted.
        /// </summary>
        private List<Marker> below;
        /// <summary>
        /// Higher harmonic markers, grouped and numbered like below.
        /// </summary>
        private List<Marker> above;
        /// <summary>
        /// Lower sideband markers; each main marker with SidebandCount N contributes N consecutive
        /// entries.
        /// </summary>
        private List<Marker> sideBelow;
        /// <summary>
        /// Upper sideband markers, built from the same information as sideBelow, so both lists hold
        /// the same count per main marker.
        /// </summary>
        private List<Marker> sideAbove;

        /// <summary>
        /// Union of markers_small and markers_large, in that order; used to ask whether any marker
        /// depends on dynamic data.
        /// </summary>
        private List<Marker> markers;
        /// <summary>
        /// Sideband markers (sideBelow then sideAbove). These are drawn without labels and can be
        /// collapsed.
        /// </summary>
        private List<Marker> markers_small;
        /// <summary>
        /// Harmonic and main markers (below, above, then currentMarkers). Only these get frequency
        /// labels and grab rectangles.
        /// </summary>
        private List<Marker> markers_large;

        /// <summary>
        /// The four value lists are parallel per curve: index c in valueCurves, valueAlign,
        /// valueList and valueListWithAllRecords all refer to the same curve. Each is rebuilt by
        /// UpdateValuesAndPixelValues.
        /// </summary>
        private List<Curve> valueCurves;
        /// <summary>
        /// Orientation in which the value locations of each curve are currently stored. ApplyLayout
        /// swaps X and Y only when this differs from the layout, so repeated calls do not swap
        /// again.
        /// </summary>
        private List<Alignment> valueAlign;
        /// <summary>
        /// Front-plane marker values per curve, taken from the last plane processed.
        /// </summary>
        private List<List<MarkerValue>> valueList;
        /// <summary>
        /// Per curve, one dictionary per plane mapping each marker to its sampled value. Planes
        /// without paint data hold empty dictionaries, so the list index always equals the plane
        /// index.
        /// </summary>
        private List<List<Dictionary<Marker, MarkerValue>>> valueListWithAllRecords;

        /// <summary>
        /// Popup state set together by UpdateNearestMarkerValue. recordNrPopup is -1 when no dot is
        /// near the mouse; whenever it is 0 or more, valuePopup and curvePopup are non-null as
        /// well.
        /// </summary>
        private Curve curvePopup;
        private MarkerValue valuePopup;
        private int recordNrPopup;

        private MarkerTriangleStackLayer markerStackLayer;

        /// <summary>
        /// The four point lists are index-aligned with sideMinAndMaxMarkers. For a main marker with
        /// sidebands they hold both ends of the lines connecting its outermost lower and upper
        /// sideband, one line near each end of the value axis.
        /// </summary>
        private List<Point> sideMax1;
        private List<Point> sideMax2;
        private List<Point> sideMin1;
        private List<Point> sideMin2;
        /// <summary>
        /// Main markers whose sideband span overlaps the visible tick range; filled by
        /// UpdatePixels.
        /// </summary>
        private List<Marker> sideMinAndMaxMarkers;

        /// <summary>
        /// Markers whose front-plane frequency lies inside the tick scale; these are drawn.
        /// visMarkers is replaced with a new list on each UpdateVisibleMarkers call.
        /// </summary>
        private List<Marker> visMarkers;
        private List<Marker> visMarkers_small;
        private List<Marker> visMarkers_large;
        /// <summary>
        /// Markers with a frequency inside the tick scale on at least one plane, or requested by a
        /// slave chart; these get values sampled from the curves, even if their line is not drawn
        /// on the front plane.
        /// </summary>
        private List<Marker> visMarkers_forValues;

        /// <summary>
        /// Set by TemporarilyHidePopup; while true, InvalidatePopup keeps the popup window hidden.
        /// </summary>
        private bool temporarilyHidePopup;

		public bool HideMarkerDots
        {
            get
            {
                return settings.HideMarkerDots;
            }
        }

        /// <summary>
        /// Callers change the returned clone and pass it back to ApplySettings. Editing the live
        /// settings directly would make the old/new comparison there see no difference, so no
        /// rebuild would happen.
        /// </summary>
        public MarkerSettings CreateSettings()
        {
            return settings.Clone();
        }

        /// <summary>
        /// Adds Number identical markers per entry, all sharing the entry's Id and color. For
        /// example, an entry with Number 3 adds three consecutive markers. Their actual frequencies
        /// are filled later by UpdateFrequencies from their position in the group.
        /// </summary>
        public void ApplyNonMainMarkers(List<Marker> markerListToApplyTo, List<IdAndNumberAndColor> information, DashStyle dashStyle, bool bold)
        {
            for (int i = 0; i < information.Count; i++)
            {
                for (int j = 0; j < information[i].Number; j++)
                {
                    Marker m = new Marker(information[i].Id, information[i].Collapsed, false, false);
                    m.Color = information[i].Color;

                    m.DashStyle = dashStyle;
                    m.Bold = bold;

                    markerListToApplyTo.Add(m);
                }
            }
        }

        /// <summary>
        /// Applies a full settings object. It normalizes unit and enable flags, decides whether the
        /// marker lists must be rebuilt (reset) and whether static markers changed (clearStatic),
        /// and updates channel references. On reset it rebuilds all lists and runs Update. Flags in
        /// actions and managerUpdatedObject tell the caller what else to refresh.
        /// </summary>
        public void ApplySettings(MarkerSettings newSettings, SettingsActions actions, ManagerUpdatedObject managerUpdatedObject)
        {
            // Unit normalization runs before any comparison, so a definition rewritten by
            // CheckMarkerOrderUnits is compared in its final form.
            Curve phaseCurve = manager.AcManager.GetSynchronizationCurve();
            if (phaseCurve != null)
                CheckMarkerOrderUnits(phaseCurve.CreateSettings(), manager.MainInputMode, newSettings);

            // Static markers are first forced on, then switched off when no active static
            // definition exists. As a result, StaticMarkersEnabled ends up true exactly when there
            // is at least one active static definition.
            newSettings.StaticMarkersEnabled = true;

            if (newSettings.StaticMarkersEnabled && newSettings.ActiveStaticMarkerDefinitions.Count == 0)
                newSettings.StaticMarkersEnabled = false;

            // reset triggers a rebuild of all Marker objects. clearStatic additionally fires the
            // view's markers-changed event after the rebuild.
            bool reset = false, clearStatic = false;

            if (settings.StaticMarkersEnabled != newSettings.StaticMarkersEnabled)
            {
                clearStatic = true;
            }

            // Each of these display options is copied into the Marker objects when they are built
            // (dash style, bold, label flags and counts). A change therefore needs a full rebuild,
            // not just a repaint.
            if (settings.MarkerFactorManualMovement != newSettings.MarkerFactorManualMovement)
                reset = true;
            if (settings.ShowHarmonicLabels != newSettings.ShowHarmonicLabels)
                reset = true;
            if (settings.ConnectMarkerDots != newSettings.ConnectMarkerDots)
                reset = true;
            if (settings.HideMarkerDots != newSettings.HideMarkerDots)
                reset = true;

            if (settings.EnableCollapsedMarkers != newSettings.EnableCollapsedMarkers)
                reset = true;
            
            if (settings.EnableFactoredLabeling != newSettings.EnableFactoredLabeling)
                reset = true;

            if (clearStatic) reset = true;


            if (settings.InteractiveMarkerEnabled != newSettings.InteractiveMarkerEnabled)
                reset = true;

            if (!settings.InteractiveMarkerDefinition.EqualsNotOverride(newSettings.InteractiveMarkerDefinition))
                reset = true;

            if (settings.ShowHarmonicLabelsInteractive != newSettings.ShowHarmonicLabelsInteractive)
                reset = true;

            if (settings.ShowHarmonicsInteractive != newSettings.ShowHarmonicsInteractive)
                reset = true;

            if (settings.ShowSidebandsInteractive != newSettings.ShowSidebandsInteractive)
                reset = true;

            if (settings.ShowMarkerLabel != newSettings.ShowMarkerLabel)
                reset = true;

            if (settings.ShowMarkerLabelInteractive != newSettings.ShowMarkerLabelInteractive)
                reset = true;

            if (settings.BoldFundamental != newSettings.BoldFundamental)
                reset = true;

            if (settings.BoldHarmonics != newSettings.BoldHarmonics)
                reset = true;

            if (settings.BoldSidebands != newSettings.BoldSidebands)
                reset = true;

            if (settings.DashStyleFundamental != newSettings.DashStyleFundamental)
                reset = true;

            if (settings.DashStyleHarmonics != newSettings.DashStyleHarmonics)
                reset = true;

            if (settings.DashStyleSidebands != newSettings.DashStyleSidebands)
                reset = true;


            // A different count of static definitions, or any pair differing at the same position,
            // counts as a change. Reordering identical definitions therefore also forces a rebuild
            // and a markers-changed event.
            if (settings.StaticMarkerDefinitions.Count != newSettings.StaticMarkerDefinitions.Count)
            {
                reset = true;
                clearStatic = true;
            }
            else
            {
                // check if the static markers are the same and in the same order
                for (int i = 0; i < settings.StaticMarkerDefinitions.Count; i++)
                {
                    if (!(settings.StaticMarkerDefinitions[i]).EqualsNotOverride(newSettings.StaticMarkerDefinitions[i]))
                    {
                        reset = true;
                        clearStatic = true;
                        break;
                    }
                }
            }


            
            // check if the known channels are still the same
            // if so, no need to clear online history buffers
            if (!RequiredChannelsEqual(settings, newSettings))
                actions.clearAllDataOffline = true;
            
            
            // The replacement happens only after every comparison, because all checks above read
            // the old settings through the field.
            settings = newSettings;

			// The interactive definition is included even when it is disabled. The channel update
			// methods themselves only keep channels of definitions marked Active.
			List<MarkerDefinition> markersToUseForRequiredChannels = new List<MarkerDefinition>();
			markersToUseForRequiredChannels.Add(newSettings.InteractiveMarkerDefinition);
            markersToUseForRequiredChannels.AddRange(newSettings.StaticMarkerDefinitions);

            UpdateChannelInfoFundamental(markersToUseForRequiredChannels);
            UpdateChannelInfoSidebandOffset(markersToUseForRequiredChannels);




            // Rebuild: every Marker list is cleared and recreated from the definitions. Each main
            // marker collects information records for its harmonics and sidebands, and
            // ApplyNonMainMarkers expands those into individual markers.
            if (reset)
            {
                markers.Clear();
                markers_small.Clear();
                markers_large.Clear();
                currentMarkers.Clear();
                below.Clear();
                above.Clear();
                sideAbove.Clear();
                sideBelow.Clear();

                List<IdAndNumberAndColor> belowInformation = new List<IdAndNumberAndColor>();
                List<IdAndNumberAndColor> aboveInformation = new List<IdAndNumberAndColor>();
                List<IdAndNumberAndColor> sideInformation = new List<IdAndNumberAndColor>();

                // Stays Guid.Empty when no interactive marker is built, so the label checks below
                // then never match the interactive branch for real markers.
                Guid idInteractive = Guid.Empty;

                if (settings.InteractiveMarkerDefinition.Active && settings.InteractiveMarkerEnabled)
                {
                    // create interactive marker if it is enabled
                    Marker extraMarker = new Marker(settings.InteractiveMarkerDefinition.Id, false, true, true);
                    extraMarker.DashStyle = settings.DashStyleFundamental;
                    extraMarker.Bold = settings.BoldFundamental;
                    idInteractive = extraMarker.Id;
                    extraMarker.showText = settings.ShowMarkerLabelInteractive;

                    extraMarker.FundamentalFrequency = settings.InteractiveMarkerDefinition.Freq.Clone();
                    extraMarker.Factor = settings.InteractiveMarkerDefinition.Factor;
                    // Main markers never carry a sideband offset; only sideband markers get an
                    // OffSet and non-zero OffsetFactor in UpdateFrequencies. A zero OffsetFactor
                    // is what makes GetSidebandOffset(Marker, ...) return zero for main markers.
                    extraMarker.OffSet = new qualelia.View.Utility.DynValueSettings(0.0); // DO NOT CHANGE
                    extraMarker.OffsetFactor = 0.0; // DO NOT CHANGE
                    extraMarker.Mode = settings.InteractiveMarkerDefinition.Mode;
                    extraMarker.Color = settings.InteractiveMarkerDefinition.Color;
                    bool collapsed = settings.InteractiveMarkerDefinition.Collapsed;

                    // Harmonics and sidebands of the interactive marker are only created when
                    // their separate show flags are set. Static definitions below add them
                    // whenever their counts are positive.
                    if (settings.ShowHarmonicsInteractive)
                    {
                        if (settings.InteractiveMarkerDefinition.HarmonicBelow > 0)
                            belowInformation.Add(new IdAndNumberAndColor(extraMarker.Id, extraMarker.Color, settings.InteractiveMarkerDefinition.HarmonicBelow, collapsed));
                        if (settings.InteractiveMarkerDefinition.HarmonicAbove > 0)
                            aboveInformation.Add(new IdAndNumberAndColor(extraMarker.Id, extraMarker.Color, settings.InteractiveMarkerDefinition.HarmonicAbove, collapsed));
                    }
                    if (settings.ShowSidebandsInteractive)
                    {
                        if (settings.InteractiveMarkerDefinition.SidebandCount > 0)
                            sideInformation.Add(new IdAndNumberAndColor(extraMarker.Id, extraMarker.Color, settings.InteractiveMarkerDefinition.SidebandCount, collapsed));
                    }
                    currentMarkers.Add(extraMarker);
                }

                if (settings.StaticMarkersEnabled)
                {
                    foreach (MarkerDefinition def in settings.StaticMarkerDefinitions)
                    {
                        if (def.Active)
                        {
                            // By De Morgan, a static marker is skipped only when the layout is
                            // contour, the definition names a curve, and that curve is not the
                            // synchronization curve. In every other combination the marker is
                            // built.
                            if (!manager.LayoutManager.Contour || !(def.CurveGuid != Guid.Empty) || !(manager.AcManager.SynchronizationCurveId != def.CurveGuid))
                            {
                                // create static marker
                                Marker extraMarker = new Marker(def.Id, def.Collapsed, false, true);

                                extraMarker.Bold = settings.BoldFundamental;
                                extraMarker.DashStyle = settings.DashStyleFundamental;
                                extraMarker.showText = settings.ShowMarkerLabel;
                                extraMarker.FundamentalFrequency = def.Freq.Clone();
                                extraMarker.Factor = def.Factor;
                                extraMarker.OffSet = new qualelia.View.Utility.DynValueSettings(0.0); // DO NOT CHANGE
                                extraMarker.OffsetFactor = 0.0; // DO NOT CHANGE
                                extraMarker.Mode = def.Mode;
                                extraMarker.Color = def.Color;
                                bool collapsed = def.Collapsed;

                                if (def.HarmonicBelow > 0)
                                {
                                    belowInformation.Add(new IdAndNumberAndColor(extraMarker.Id, extraMarker.Color, def.HarmonicBelow, collapsed));
                                }
                                if (def.HarmonicAbove > 0)
                                {
                                    aboveInformation.Add(new IdAndNumberAndColor(extraMarker.Id, extraMarker.Color, def.HarmonicAbove, collapsed));
                                }
                                if (def.SidebandCount > 0)
                                {
                                    sideInformation.Add(new IdAndNumberAndColor(extraMarker.Id, extraMarker.Color, def.SidebandCount, collapsed));
                                }

                                currentMarkers.Add(extraMarker);
                            }
                        }
                    }
                }

                // Subharmonics and higher harmonics share the harmonic dash style and bold flag.
                // Their label flags are set just below, depending on whether they belong to the
                // interactive marker.
                ApplyNonMainMarkers(below, belowInformation, settings.DashStyleHarmonics, settings.BoldHarmonics);
                ApplyNonMainMarkers(above, aboveInformation, settings.DashStyleHarmonics, settings.BoldHarmonics);

                foreach (Marker m in below)
                    m.showText = m.Id == idInteractive ? settings.ShowHarmonicLabelsInteractive : settings.ShowHarmonicLabels;
                
                foreach (Marker m in above)
                    m.showText = m.Id == idInteractive ? settings.ShowHarmonicLabelsInteractive : settings.ShowHarmonicLabels;

                // The same sideband information feeds both lists. A SidebandCount of 2, for
                // example, yields two lower and two upper sideband markers for that main marker.
                ApplyNonMainMarkers(sideBelow, sideInformation, settings.DashStyleSidebands, settings.BoldSidebands);
                ApplyNonMainMarkers(sideAbove, sideInformation, settings.DashStyleSidebands, settings.BoldSidebands);

                // The small and large groups determine drawing, labeling and collapsing. Sidebands
                // are small, while harmonics and main markers are large.
                markers_small.AddRange(sideBelow);
                markers_small.AddRange(sideAbove);

                markers_large.AddRange(below);
                markers_large.AddRange(above);
                markers_large.AddRange(currentMarkers);

                // markers keeps small before large; visMarkers is assembled in the same order
                // later.
                markers.AddRange(markers_small);
                markers.AddRange(markers_large);



				// if not just adding an interactive marker, but completely new type of static marker!
                Update();

				// The markers-changed event fires only when the static set itself changed, not for
				// display option changes.
				if (clearStatic)
       				manager.View.FireMarkersChanged();
				
				// Tells the caller that marker graphics must be redrawn and that the marker
				// manager changed.
				actions.invalidateMarkers = true;
				managerUpdatedObject.MarkerManager = true;
            }

			// Slice and scatter plots depend on the rebuilt marker set, so they re-check their
			// markers after every rebuild.
			if (reset)
            {
                // updates the sliceplots and scatterplot accordingly
                manager.View.AllSlavesManager.CheckSliceAndScatterMarkers();
            }

			
			// The toolbar is refreshed on every call, whether or not a rebuild happened.
			manager.View.UpdateTextboxAndMultiplierInToolbar();
            
        }

        /// <summary>
        /// Compares the sets of channel ids that enabled definitions read, for both frequency and
        /// sideband offset. Order and duplicates do not matter; two definitions both on channel A
        /// equal one definition on A.
        /// </summary>
        private bool RequiredChannelsEqual(MarkerSettings oldSettings, MarkerSettings newSettings)
        {
            HashSet<string> oldIds = new HashSet<string>();
            HashSet<string> newIds = new HashSet<string>();

            AddRequiredIds(oldSettings.AllCurrentEnabledMarkerDefintions, oldIds);
            AddRequiredIds(newSettings.AllCurrentEnabledMarkerDefintions, newIds);

            return (oldIds.SetEquals(newIds));
        }

        /// <summary>
        /// Empty or null channel ids mean a static value and add nothing to the set.
        /// </summary>
        private void AddRequiredIds(List<MarkerDefinition> markerDefinitions, HashSet<string> ids)
        {
            foreach (MarkerDefinition md in markerDefinitions)
            {
                string id = md.Freq.ChannelId;
                if (!string.IsNullOrEmpty(id))
                    ids.Add(id);
                id = md.SidebandOffset.ChannelId;
                if (!string.IsNullOrEmpty(id))
                    ids.Add(id);
            }
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut);
        }

        /// <summary>
        /// Returns the definition's Id, whether or not the interactive marker is currently enabled.
        /// </summary>
        public Guid InteractiveMarkerId
        {
			get { return settings.InteractiveMarkerDefinition.Id; }
        }

        public bool IsInteractiveMarker(Guid id)
        {
            return settings.InteractiveMarkerDefinition.Id == id;
        }

		#region Interface Probe

		public Manager Manager { get { return manager; } }

		public bool EnableCollapsedMarkers { get { return settings.EnableCollapsedMarkers; } }

		public bool HideTemporarily
		{
			get { return settings.HideTemporarily; }
			set { settings.HideTemporarily = value; }
		}

		/// <summary>
		/// True when either the interactive marker is enabled and active, or static markers are
		/// enabled with at least one active definition.
		/// </summary>
		public bool Enabled
		{
			get
			{
				if (InteractiveMarkerEnabled && settings.InteractiveMarkerDefinition.Active)
					return true;

				if (StaticMarkersEnabled && settings.ActiveStaticMarkerDefinitions.Count > 0)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Returns the raw default value without Factor or unit scaling, even when the definition
		/// reads a channel.
		/// </summary>
		public double GetTickValueOfInteractiveMarker()
		{
            return settings.InteractiveMarkerDefinition.Freq.DefaultValue;
		}

		/// <summary>
		/// Returns the curve value at the interactive marker for the selected record. The tick
		/// value is mapped to the base axis through continuous pixel space, then sampled on the
		/// curve. Returns false, with yValue -1 or NaN, when the curve is unknown or no value
		/// exists there.
		/// </summary>
		public bool GetYValueOfInteractiveMarker(Guid curveGuid, out double yValue)
		{
			yValue = -1.0;

			int recordNumber = manager.AcManager.SelectedRecord;
			Curve curve = manager.AcManager.GetCurveWithCurveId(curveGuid);
			if (curve == null)
				return false;

			double freq = manager.AbManager.BaseAxis.CurrentScale.TransformToScaleFromContinuousPixel(manager.AbManager.TickAxis.CurrentScale.TransformToContinuousPixel(GetTickValueOfInteractiveMarker()));

			yValue = curve.VisibleValueAt(freq, recordNumber, manager.AbManager.TickAxis.Scale.Type);

			if (Double.IsNaN(yValue))
				return false;

			return true;
		}

		/// <summary>
		/// Searches main markers only; harmonic and sideband markers share the Id but are not in
		/// currentMarkers. Returns null when the id is unknown.
		/// </summary>
		public Marker GetCurrentMarkerWithId(Guid id)
		{
			foreach (Marker m in currentMarkers)
			{
				if (m.Id == id)
				{
					return m;
				}
			}
			return null;
		}

		public bool InteractiveMarkerEnabledAndActive { get { return settings.InteractiveMarkerEnabled && settings.InteractiveMarkerDefinition.Active; } }

		/// <summary>
		/// Asks each marker, including harmonics and sidebands, whether it reads dynamic data.
		/// </summary>
		public bool SomeMarkerDependsOnSpeedOrDynamicSidebandOffset
		{
			get
			{
				foreach(Marker m in markers)
				{
					if (m.DependsOnSpeedOrDynamicSidebandOffset())
						return true;
				}
				return false;
			}
		}

		public bool StaticMarkersEnabled
		{
		    get
		    {
		        return settings.StaticMarkersEnabled;
		    }
			// The effective value is false whenever no active static definition exists. If it
			// equals the current state nothing happens; otherwise a cloned settings object goes
			// through ApplySettings and slave charts are told about the change.
			set
			{
				bool realValue = value && settings.ActiveStaticMarkerDefinitions.Count > 0;

				if (realValue == settings.StaticMarkersEnabled)
					return;

				MarkerSettings s = CreateSettings();
				s.StaticMarkersEnabled = realValue;
				SettingsActions actions = new SettingsActions(false, false);
				ManagerUpdatedObject ob = new ManagerUpdatedObject(false);
				ApplySettings(s, actions, ob);
				manager.View.AllSlavesManager.ManagerUpdated(ob, false);
			}
		}

        public bool InteractiveMarkerEnabled
        {
            get
            {
                return settings.InteractiveMarkerEnabled;
            }
			// Does nothing for an unchanged value. Otherwise it follows the same
			// clone-apply-notify path as StaticMarkersEnabled, which also rebuilds the marker
			// lists because the enabled flag differs.
			set
			{
				if (value == settings.InteractiveMarkerEnabled)
					return;

				MarkerSettings newSettings = CreateSettings();
				newSettings.InteractiveMarkerEnabled = value;
				SettingsActions actions = new SettingsActions(false, false);
				ManagerUpdatedObject ob = new ManagerUpdatedObject(false);
				ApplySettings(newSettings, actions, ob);
				manager.View.AllSlavesManager.ManagerUpdated(ob, false);
			}
        }

        public bool UseOverlay
		{
			get
			{
				return useOverlay;
			}
			// Switching modes invalidates the whole chart so the previous drawing is removed, and
			// shows or hides the overlay window to match.
			set
			{
				if (useOverlay != value)
				{
					useOverlay = value;

					manager.Chart.Invalidate();

					this.olwMarkers.Visible = value;
				}
			}
		}

        public void Reset()
        {

            Update();
        }

        /// <summary>
        /// In offline hosts nothing is reset. In online hosts every retriever is cast to
        /// OnlineDataRetriever and reset, clearing buffered speed and sideband offset history.
        /// </summary>
        public void ResetBuffers()
        {
            if (!manager.View.OfflineHost)
            {
                foreach (IDataRetriever dr in speedBufferList)
                    ((OnlineDataRetriever)dr).Reset();
                foreach (IDataRetriever dr in sidebandOffsetBufferList)
                    ((OnlineDataRetriever)dr).Reset();
            }
        }

        /// <summary>
        /// Sizes the marker overlay to the chart's client area at the origin.
        /// </summary>
        public void UpdateBounds(Graphics gfx)
        {
			this.olwMarkers.Bounds = new Rectangle(new Point(0, 0), manager.Chart.Bounds.Size);
        }
        
		/// <summary>
		/// Recomputes everything with a new Graphics that Update creates and disposes itself.
		/// </summary>
		public void Update()
        {
            Update(null, false);
        }

		public void Update(Graphics gfx)
		{
			Update(gfx, false);
		}

		/// <summary>
		/// Ratio of the marker fundamental at endRecord to that at startRecord. For example, 25 at
		/// start and 30 at end gives 1.2. Returns 1.0 when either value is unavailable or not
		/// positive.
		/// </summary>
		public double GetRecordTickMultiplicationFactor(Guid markerId, int startRecord, int endRecord)
		{
			bool ok1, ok2;
			double startFund = GetFundamental(markerId, out ok1, startRecord);
			double endFund = GetFundamental(markerId, out ok2, endRecord);
			if (ok1 && ok2 && startFund > 0 && endFund > 0)
				return endFund / startFund;
			return 1.0;
		}
		
		/// <summary>
		/// The front plane is the record index PlaneCountSetting - 1; the same convention is used
		/// by all Front* methods.
		/// </summary>
		public double GetFrontFundamental(Guid markerId, out bool ok)
		{
			return GetFundamental(markerId, out ok, manager.LayoutManager.PlaneCountSetting - 1);
		}

		/// <summary>
		/// Returns the unscaled fundamental of a main marker, without Factor or unit conversion.
		/// Without a channel it returns the default value; with one, it returns the averaged value
		/// from the synchronization curve's data for recordNb. double.MinValue with ok false
		/// signals that no value is available.
		/// </summary>
		public double GetFundamental(Guid markerId, out bool ok, int recordNb)
		{
			Marker marker = GetCurrentMarkerWithId(markerId);
			if (marker == null)
			{
				ok = false;
				return double.MinValue;
			}

			if (String.IsNullOrEmpty(marker.FundamentalFrequency.ChannelId))
			{
			    ok = true;
				return marker.FundamentalFrequency.DefaultValue;
			}
			else
			{
				Curve syncCurve = manager.AcManager.GetCurveWithCurveId(manager.AcManager.SynchronizationCurveId);
				if (syncCurve != null)
				{
					CurveData cd = syncCurve.GetCurveData(recordNb);
					if (cd != null)
					{
                        double val = GetAveragedFundamentalValue(cd, marker);
                        ok = (val != double.MinValue);
						return val;
					}
				}
			}
            
            ok = false;
			return double.MinValue;
		}

	    /// <summary>
	    /// Resolves the marker's enabled definition by Id, so the averaged value can be taken from
	    /// the right kind of source. Returns double.MinValue when the definition is not enabled.
	    /// </summary>
	    private double GetAveragedFundamentalValue(CurveData cd, Marker marker)
	    {
            MarkerDefinition def = settings.AllCurrentEnabledMarkerDefintions.Find(x => x.Id == marker.Id);
            if (def == null) return double.MinValue;

            return GetAveragedFundamentalValue(cd, def);
	    }

        /// <summary>
        /// Linked markers read a value keyed by module id and marker number, non-linked ones by
        /// marker number only, and plain definitions average their frequency channel.
        /// </summary>
        private double GetAveragedFundamentalValue(CurveData cd, MarkerDefinition md)
        {
            if (md.IsLinkedInspectraMarker())
                return cd.GetAveragedLinkedMarkerValue(md.InspectraModuleId, md.MarkerNumber);
            else if (md.IsNonLinkedInspectraMarker())
                return cd.GetAveragedNonLinkedMarkerValue(md.MarkerNumber);
            else
	            return cd.GetAveragedValue(md.Freq.ChannelId);
        }

        /// <summary>
        /// Contour labels show the frequency at the bottom edge of the time axis, which can lie
        /// between two records. The value is interpolated linearly between the two neighbouring
        /// records. ok is false when either record has no value.
        /// </summary>
        public double GetVisibleTickFreqForContourLabel(out bool ok, Marker markerLocal)
		{
			ok = false;

			Curve syncCurve = manager.AcManager.GetSynchronizationCurve();
			if (syncCurve == null)
				return double.MinValue;

			// Example: a time axis minimum of 3.25 gives 2.25, so the records are 2 (lower) and 3
			// (upper) with fraction 0.75. The result is 0.75 times the record 2 value plus 0.25
			// times the record 3 value. For an integer position both indices are equal and the
			// upper value is returned.
			double firstPlaneRecord = manager.AtManager.Axis.CurrentScale.Min - 1;
			int lowerIndex = (int)firstPlaneRecord;
			int upperIndex = (int)Math.Ceiling(firstPlaneRecord);
			
			double lowerFreq = GetTickFreq(out ok, lowerIndex, markerLocal);
			if (!ok)
				return double.MinValue;
			double upperFreq = GetTickFreq(out ok, upperIndex, markerLocal);
			if (!ok)
				return double.MinValue;

			double fraction = upperIndex - firstPlaneRecord;
			return fraction * lowerFreq + (1 - fraction) * upperFreq;
		}

		public double GetFrontTickFreq(out bool ok, Marker markerLocal)
		{
			return GetTickFreq(out ok, manager.LayoutManager.PlaneCountSetting - 1, markerLocal);
		}

		/// <summary>
		/// Computes the tick-axis frequency of any Marker object, including harmonics and
		/// sidebands, from its own FundamentalFrequency, Factor, OffSet and OffsetFactor. The unit
		/// factor comes from the main definition. The formula is fundamental × Factor × unit factor
		/// + sideband offset. Returns double.MinValue with ok false when there is no definition or
		/// no data.
		/// </summary>
		public double GetTickFreq(out bool ok, int recordNumber, Marker markerLocal)
		{
			MarkerDefinition def = settings.GetMarkerDefinitionWithId(markerLocal.Id);
			if (def != null)
			{
				if (String.IsNullOrEmpty(markerLocal.FundamentalFrequency.ChannelId))
				{
					// A missing sideband offset is treated as zero, so the marker still gets a
					// position. For example, fundamental 50, Factor 1, unit factor 1 and a lower
					// sideband with offset 5 and OffsetFactor -2 gives 50 - 10 = 40.
					double offsetVal = GetSidebandOffset(markerLocal, out ok, recordNumber);
					if (!ok)
						offsetVal = 0.0;

					ok = true;
					return markerLocal.FundamentalFrequency.DefaultValue * markerLocal.Factor * GetTickUnitFactor(def, recordNumber) + offsetVal;
				}
				else
				{
					Curve syncCurve = null;
					// Linked and non-linked marker definitions read their value from their own
					// curve (CurveGuid). All other definitions use the synchronization curve.
					if (def.IsLinkedInspectraMarker() || def.IsNonLinkedInspectraMarker())
						syncCurve = manager.AcManager.GetCurveWithCurveId(def.CurveGuid);
					else
						syncCurve = manager.AcManager.GetCurveWithCurveId(manager.AcManager.SynchronizationCurveId);
					if (syncCurve != null)
					{
						CurveData cd = syncCurve.GetCurveData(recordNumber);
						if (cd != null)
						{
							double offsetVal = GetSidebandOffset(markerLocal, out ok, recordNumber);
							if (!ok)
								offsetVal = 0.0;

							// A second harmonic of a 50 Hz channel value, with Factor 2 and unit
							// factor 1, becomes 100 plus any offset.
							double val = GetAveragedFundamentalValue(cd, markerLocal) * markerLocal.Factor * GetTickUnitFactor(def, recordNumber) + offsetVal;
							ok = (val != double.MinValue);
							return val;
						}
					}
				}
			}
			ok = false;
			return double.MinValue;
		}

		/// <summary>
		/// Converts a tick value to an integer pixel on the given tick scale.
		/// </summary>
		public int GetPxTickFreq(ScaleDouble tScale, double tickFreq)
		{
			return tScale.TransformToPixel(tickFreq);
		}

		public double GetFrontTickFreq(Guid markerId, out bool ok)
		{
			return GetTickFreq(markerId, out ok, manager.LayoutManager.PlaneCountSetting - 1);
		}

        /// <summary>
        /// Definition-based variant, searching all definitions whether or not they are enabled. It
        /// returns fundamental × Factor × unit factor and ignores sideband offsets. On failure it
        /// returns double.MaxValue, unlike the Marker-based overload, which returns
        /// double.MinValue, so callers must test ok rather than the value.
        /// </summary>
        public double GetTickFreq(Guid markerId, out bool ok, int recordNumber)
        {
            //get measure
            MarkerDefinition def = settings.AllMarkerDefinitions.Find(x => x.Id == markerId);
            if (def == null)
            {
                ok = false;
                return double.MaxValue;
            }

            if (String.IsNullOrEmpty(def.Freq.ChannelId))
			{
			    ok = true;
				return def.Freq.DefaultValue * def.Factor * GetTickUnitFactor(def, recordNumber);
			}
			else
			{
				Curve syncCurve = null;
				if (def.IsLinkedInspectraMarker() || def.IsNonLinkedInspectraMarker())
					syncCurve = manager.AcManager.GetCurveWithCurveId(def.CurveGuid);
				else
					syncCurve = manager.AcManager.GetCurveWithCurveId(manager.AcManager.SynchronizationCurveId);
				if (syncCurve != null)
				{
					CurveData cd = syncCurve.GetCurveData(recordNumber);
					if (cd != null)
					{
						double val = GetAveragedFundamentalValue(cd, def) * def.Factor * GetTickUnitFactor(def, recordNumber);
                        ok = (val != double.MinValue);
						return val;
					}
				}
			}
			ok = false;
		    return double.MaxValue;
		}

		/// <summary>
		/// Returns the factor that converts a definition's fundamental into tick units. TickUnit
		/// definitions, or a missing synchronization curve, give 1. In time input mode, AutoRPM
		/// uses the tick axis label factor divided by 60. In angle input mode, Auto and AutoRPM
		/// divide by the averaged speed of the synchronization curve.
		/// </summary>
		public double GetTickUnitFactor(MarkerDefinition md, int recordNumber)
		{
			Curve syncCurve = manager.AcManager.GetSynchronizationCurve();

			if (syncCurve == null)
				return 1.0;

			if (md.OrderUnit != OrderUnit.TickUnit)
			{
				FFTInputMode inputMode = manager.MainInputMode;

				if (inputMode == FFTInputMode.Time)
				{
					if (md.OrderUnit == OrderUnit.AutoRPM)
					{
						CurveData syncCurveData = syncCurve.GetCurveData(recordNumber);

						if (syncCurveData != null)
						{
							double factor = manager.AbManager.GetLabelTickAxisFactor(syncCurveData);

							// Example: a label factor of 1500 gives 25, so a fundamental of 2
							// becomes 50 in tick units.
							return factor / 60.0;
						}
					}
				}
				else if (inputMode == FFTInputMode.Angle)
				{
					// order, so need speed
					if (md.OrderUnit == OrderUnit.Auto || md.OrderUnit == OrderUnit.AutoRPM)
					{
						// The extra factor of 60 applies only to AutoRPM definitions whose advance
						// unit is one of the per-minute units listed here.
						int multiplier = md.OrderUnit == OrderUnit.AutoRPM && (syncCurve.FFTSettings.AdvanceUnit == cytaRio.Shared.Inspectra.InspectraUnit.RpmAmpl ||
							syncCurve.FFTSettings.AdvanceUnit == cytaRio.Shared.Inspectra.InspectraUnit.RadPerMinAmpl ||
							syncCurve.FFTSettings.AdvanceUnit == cytaRio.Shared.Inspectra.InspectraUnit.RpmRpm) ? 60 : 1;

						CurveData syncCurveData = syncCurve.GetCurveData(recordNumber);

						if (syncCurveData != null)
						{
							double speed = syncCurveData.GetAveragedValue(syncCurve.AdvanceId);

							double factor = syncCurve.GetAdvanceScalingFactorToUse();
							speed *= factor;

							// Unavailable or zero speed falls back to 1, so the result is 1 /
							// multiplier instead of a division by zero. Example: a speed of 25
							// with multiplier 1 gives 0.04.
							if (speed == double.MinValue || speed == double.MaxValue || speed == 0.0)
								speed = 1;

							return (1.0 / (speed * multiplier));
						}
					}
				}
			}
			return 1.0;
		}

        /// <summary>
        /// Uses the front plane record. Returns double.MaxValue when no definition has this id.
        /// </summary>
        public double GetFrontSidebandUnitFactor(Guid id)
        {
            MarkerDefinition def = settings.AllMarkerDefinitions.Find(x => x.Id == id);
            if (def == null)
                return double.MaxValue;
            return GetSidebandUnitFactor(def, manager.LayoutManager.PlaneCountSetting - 1);
        }

        /// <summary>
        /// Sideband counterpart of GetTickUnitFactor, based on SidebandUnit. Unlike
        /// GetTickUnitFactor, it returns double.MaxValue without a synchronization curve, and 1.0,
        /// not autoFactor, when the speed is unusable.
        /// </summary>
        public double GetSidebandUnitFactor(MarkerDefinition md, int recordNumber)
        {
            Curve syncCurve = manager.AcManager.GetSynchronizationCurve();
            
            if (syncCurve == null)
                return double.MaxValue;
            
            if (md.SidebandUnit != OrderUnit.TickUnit)
            {
                FFTInputMode inputMode = manager.MainInputMode;

                // time input -> then no angle info possible
                if (inputMode == FFTInputMode.Time)
                {
                    if (md.SidebandUnit == OrderUnit.AutoRPM)
                    {
                        CurveData syncCurveData = syncCurve.GetCurveData(recordNumber);

                        if (syncCurveData != null)
                        {
                            double factor = manager.AbManager.GetLabelTickAxisFactor(syncCurveData);
                            
                            return factor / 60.0;
                        }
                    }
                }
                // angle input -> need speed (or advance unit)
                if (inputMode == FFTInputMode.Angle)
                {
                    if (md.SidebandUnit == OrderUnit.Auto || md.SidebandUnit == OrderUnit.AutoRPM)
                    {
                        // autoFactor stays 1 unless the advance unit is one of the two per-minute
                        // units. For example, AutoRPM with the radians-per-minute unit and a speed
                        // of 600 returns (1/60) / 600.
                        double autoFactor = 1.0;

                        // if advance unit contains minutes, take it into account when calculating angular speed
                        if (syncCurve.FFTSettings.AdvanceUnit == InspectraUnit.RpmAmpl || syncCurve.FFTSettings.AdvanceUnit == InspectraUnit.RadPerMinAmpl)
                        {
                            bool needRpm = md.SidebandUnit == OrderUnit.AutoRPM; // (or degrees per second)

                            bool isRpmAdvanceUnit = syncCurve.FFTSettings.AdvanceUnit == InspectraUnit.RpmAmpl;

                            // cases:
                            //  needRpm          isRpmAdvanceUnit        autoFactor
                            //  true             true                    1
                            //  true             false                   1/60
                            //  false            true                    60
                            //  false            false                   1

                            if (needRpm && isRpmAdvanceUnit)
                                autoFactor = 1.0;
                            else if (needRpm && !isRpmAdvanceUnit)
                                autoFactor = 1.0 / 60.0;
                            else if (!needRpm && isRpmAdvanceUnit)
                                autoFactor = 60;
                            else if (!needRpm && !isRpmAdvanceUnit)
                                autoFactor = 1.0;
                        }
                        
                        CurveData syncCurveData = syncCurve.GetCurveData(recordNumber);
                        if (syncCurveData != null)
                        {
                            double speed = syncCurveData.GetAveragedValue(syncCurve.AdvanceId);

                            if (speed != double.MinValue && speed != double.MaxValue && speed != 0.0)
                                return autoFactor / speed;
                        }
                    }
                }
            }
            // TickUnit sidebands, and every case without usable speed data, use the offset
            // unchanged.
            return 1.0;
        }

        /// <summary>
        /// Returns one sideband offset step in tick units, without the OffsetFactor multiple. It is
        /// either the static default or the channel average from the synchronization curve,
        /// multiplied by the sideband unit factor. Returns double.MaxValue with ok false when the
        /// definition or a valid channel value is missing.
        /// </summary>
        public double GetSidebandOffset(Guid markerId, out bool ok, int recordNumber)
        {
            MarkerDefinition def = settings.AllMarkerDefinitions.Find(x => x.Id == markerId);

            if (def == null)
            {
                ok = false;
                return double.MaxValue;
            }

            double sidebandFactor = GetSidebandUnitFactor(def, recordNumber);

            if (String.IsNullOrEmpty(def.SidebandOffset.ChannelId))
            {
                ok = true;
                return sidebandFactor * def.SidebandOffset.DefaultValue;
            }
            else
            {
                Curve syncCurve = manager.AcManager.GetCurveWithCurveId(manager.AcManager.SynchronizationCurveId);
                if (syncCurve != null)
                {
                    CurveData cd = syncCurve.GetCurveData(recordNumber);
                    // GetHasValidValue is checked before averaging, so a channel without valid
                    // data makes ok false instead of producing a number.
                    if (cd != null && cd.GetHasValidValue(def.SidebandOffset.ChannelId))
                    {
                        ok = true;
                        return sidebandFactor * cd.GetAveragedValue(def.SidebandOffset.ChannelId);
                    }
                }
            }

            ok = false;
            return double.MaxValue;
        }

        /// <summary>
        /// Marker-based variant. It uses the Marker's own OffSet and multiplies by OffsetFactor.
        /// Main markers (factor 0) get 0, harmonics (factor 1, offset 0) get 0, and the k-th lower
        /// sideband gets -k times the scaled offset.
        /// </summary>
        public double GetSidebandOffset(Marker localMarker, out bool ok, int recordNumber)
        {
            MarkerDefinition def = settings.AllMarkerDefinitions.Find(x => x.Id == localMarker.Id);

            if (def != null)
            {
                double sidebandFactor = GetSidebandUnitFactor(def, recordNumber);

                if (String.IsNullOrEmpty(localMarker.OffSet.ChannelId))
                {
                    ok = true;
                    // Example: offset default 5, sideband unit factor 1 and OffsetFactor -3 give
                    // -15.
                    return sidebandFactor * localMarker.OffSet.DefaultValue * localMarker.OffsetFactor;
                }
                else
                {
                    Curve syncCurve = manager.AcManager.GetCurveWithCurveId(manager.AcManager.SynchronizationCurveId);
                    if (syncCurve != null)
                    {
                        CurveData cd = syncCurve.GetCurveData(recordNumber);
                        if (cd != null && cd.GetHasValidValue(localMarker.OffSet.ChannelId))
                        {
                            ok = true;
                            return sidebandFactor * cd.GetAveragedValue(localMarker.OffSet.ChannelId) * localMarker.OffsetFactor;
                        }
                    }
                }
            }
            ok = false;
            return double.MaxValue;
        }

        /// <summary>
        /// True as soon as any main marker passes the per-marker check.
        /// </summary>
        public bool CanShowMarker()
        {
            foreach (Marker marker in currentMarkers)
            {
                if (CanShowMarker(marker.Id))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false for an unknown id, for a static fundamental or Factor that is NaN, and
        /// when the front-plane frequency cannot be computed.
        /// </summary>
        public bool CanShowMarker(Guid markerId)
        {
            foreach (Marker marker in currentMarkers)
            {
                if (marker.Id == markerId)
                {
                    // when some value is not available and the marker can't be drawn
                    if (marker.FundamentalFrequency.IsStatic())
                    {
                        if (Double.IsNaN(marker.FundamentalFrequency.DefaultValue) ||
                            Double.IsNaN(marker.Factor) )
                        {
                            return false;
                        }
                    }

                    bool ok;
                    GetFrontTickFreq(markerId, out ok);
                    return ok;
                }
            }
            return false;
        }

		/// <summary>
		/// Moves the movable marker to a raw fundamental value, writing both the Marker and the
		/// definition so later rebuilds keep it. After Update, the chart is invalidated only
		/// without the overlay, because Update already invalidates the overlay window. Slave charts
		/// are told that the marker moved.
		/// </summary>
		public void BringInteractiveMarkerTo(double value, out bool ok)
		{
            ok = false;

            Marker m = currentMarkers.Find(x => x.movable);
            if (m == null) return;

            m.FundamentalFrequency.DefaultValue = value;
            settings.InteractiveMarkerDefinition.Freq.DefaultValue = value;

			// update changes
            Update();

            if (!useOverlay)
                manager.Chart.Invalidate();

            ok = true;

            manager.View.AllSlavesManager.FrequencyMarkerMoved(false);
		}
        #endregion

        /// <summary>
        /// Runs the recomputation pipeline when some marker kind is enabled or when forced. Each
        /// step reads what the previous one wrote. Frequencies must be set before visibility is
        /// judged, values and pixels use the visible lists, ApplyLayout flips finished coordinates,
        /// and overlap removal works on flipped label rectangles. When nothing is enabled, only the
        /// visible lists are cleared.
        /// </summary>
        private void Update(Graphics gfx, bool forced)
		{
		    if (((settings.StaticMarkersEnabled && settings.ActiveStaticMarkerDefinitions.Count > 0) || settings.InteractiveMarkerEnabled) || forced)
			{
				// update frequency bounds, because angle axis may have changed(in angle mode).
				bool newGraphics = gfx == null;
				// A Graphics created here is disposed at the end of this branch; a caller-supplied
				// one is left alone.
				if (newGraphics)
					gfx = manager.Chart.CreateGraphics();

                // Starts from the main markers that CanShowMarker accepts. Failures collected in
                // markerIdsNotOk are subtracted further down.
                markerIdsThatCanBeDrawn.Clear();
                foreach (Marker m in currentMarkers)
                {
                    if (CanShowMarker(m.Id))
                        markerIdsThatCanBeDrawn.Add(m.Id);
                }

                // UpdateFrequencies writes factors and offsets into harmonic and sideband markers;
                // UpdateVisibleMarkers then evaluates those markers' frequencies, so the order
                // cannot be swapped.
                UpdateFrequencies();

                UpdateVisibleMarkers();
                UpdateValuesAndPixelValues(null);

                // the list to which the not ok marker id's can be added
                List<Guid> markerIdsNotOk = new List<Guid>();

                // Pixel and label steps report ids whose frequency cannot be computed; those ids
                // are then removed from the drawable list.
                UpdatePixels(markerIdsNotOk);
                UpdateFreqLabels(gfx, markerIdsNotOk);
                
                // the markers that cannot be drawn are removed from the list 'markerIdsThatCanBeDrawn'
                foreach (Guid id in markerIdsNotOk)
                    markerIdsThatCanBeDrawn.Remove(id);

                // Must run exactly once per pixel recomputation. The sideband endpoint swap in
                // ApplyLayout is unconditional, so a second call in vertical layout would swap X
                // and Y back.
                ApplyLayout(true, true, true);

				// The popup is recomputed after layout so it uses the flipped value locations.
				bool popupChanged = UpdateValueLabels(gfx);

				
                RemoveFreqOverlap();

                if (manager.AdditionalLegend != null)
                    manager.AdditionalLegend.MarkersUpdated();

                    
                if (popupChanged)
                    InvalidatePopup();
                
               
				if (useOverlay)
				{
					// The setter ignores an unchanged value, so the call has no effect; the
					// following Invalidate repaints the overlay.
					UseOverlay = useOverlay; // calling it again will set the bounds again
					this.olwMarkers.Invalidate();
				}

				if (newGraphics)
				{
					if (gfx != null)
						gfx.Dispose();
				}
			}
			else
			{
				if (useOverlay)
				{
					UseOverlay = useOverlay; // calling it again will set the bounds again
					this.olwMarkers.Invalidate();
				}

				if (visMarkers != null)
					visMarkers.Clear();
				if (visMarkers_large != null)
					visMarkers_large.Clear();
				if (visMarkers_small != null)
					visMarkers_small.Clear();
			}

            // The stack layer is refreshed in both branches, so triangle stacks follow any change
            // in visible markers.
            markerStackLayer.Update(true);
		}

		public void InvalidateMarkersOverlayWindow()
		{
            this.olwMarkers.Invalidate();
		}

        // fills the frequency fields of the marker data
        private void UpdateFrequencies()
        {

            // The marker's time value for each plane is calculated from the coordinate where the marker
            // intersects the fundamental frequency plane.
            //
            // If the fundemantal channel is dynamic, this intersection changes for each plane.

            Axis tickAxis = manager.AbManager.TickAxis;
            ScaleDouble tScale = tickAxis.CurrentScale;

            AxisBase baseAxis = manager.AbManager.BaseAxis;
            ScaleDouble bScale = baseAxis.CurrentScale;

            if (settings.StaticMarkerDefinitions.Count < 0 && !settings.InteractiveMarkerEnabled)
                return;

            // Sideband offsets are taken from enabled definitions only. A sideband whose main
            // definition is not enabled keeps its previous values.
            List<MarkerDefinition> markerDefs = settings.AllCurrentEnabledMarkerDefintions;

            // assumption: below always contains max 1 extra marker for each static marker.
            // this for-loop will assume the elements of "below" are sorted in the right order
            // so don't sort!!!

            int currNb = 0;
            // Each loop numbers markers inside a run of equal Ids: currNb restarts at 0 whenever
            // the Id changes. This depends on ApplySettings adding each main marker's harmonics
            // consecutively.
            Guid oldId = Guid.Empty;

            for (int j = 0; j < below.Count; j++)
            {
                Marker m = below[j];

                Marker markerStatic = GetCurrentMarkerWithId(m.Id);
                if (markerStatic.Id != oldId)
                    currNb = 0;

				// under selects the harmonic order. All gives 0,1,2,... (divisors 2,3,4), Even
				// gives 0,2,4 (divisors 2,4,6), and any other mode gives 1,3,5 (divisors 3,5,7).
				int under;
				if (markerStatic.Mode == MarkerHarmonicsMode.All)
					under = currNb;
				else if (markerStatic.Mode == MarkerHarmonicsMode.Even)
					under = 2 * currNb;
				else
					under = 2 * currNb + 1;
                
                m.FundamentalFrequency.ChannelId = markerStatic.FundamentalFrequency.ChannelId;
                m.FundamentalFrequency.DefaultValue = markerStatic.FundamentalFrequency.DefaultValue;
                // Example: the third subharmonic in All mode of a marker with Factor 1 has under
                // 2, so Factor 1/4 and HarmonicMultiplier -4.
                m.Factor = (1.0 / (under + 2)) * markerStatic.Factor;
                m.OffsetFactor = 1.0; // DO NOT CHANGE
				m.OffSet.ChannelId = null;
				m.OffSet.DefaultValue = 0.0;

				// A negative multiplier marks a subharmonic. Labels print it as 1/n, and the mouse
				// handlers multiply the mouse frequency by its magnitude to get the new
				// fundamental.
				m.HarmonicMultiplier = -under - 2;

                currNb++;
                oldId = markerStatic.Id;
            }

            currNb = 0;
            oldId = Guid.Empty;

            for (int j = 0; j < above.Count; j++)
            {
                Marker m = above[j];

                Marker markerStatic = GetCurrentMarkerWithId(m.Id);
                if (markerStatic.Id != oldId)
                    currNb = 0;

				int under;
				if (markerStatic.Mode == MarkerHarmonicsMode.All)
					under = currNb;
				else if (markerStatic.Mode == MarkerHarmonicsMode.Even)
					under = 2 * currNb;
				else
					under = 2 * currNb + 1;

                m.FundamentalFrequency.ChannelId = markerStatic.FundamentalFrequency.ChannelId;
                m.FundamentalFrequency.DefaultValue = markerStatic.FundamentalFrequency.DefaultValue;
                // Example: in Odd mode the first two higher harmonics get multipliers 3 and 5, so
                // with Factor 1 they sit at 3x and 5x the fundamental.
                m.Factor = ((double)(under + 2)) * markerStatic.Factor;
                // Harmonics carry OffsetFactor 1 with a zero static offset. Their computed
                // sideband offset is zero, while MoveSidebandOrHarmonicMarker still accepts them
                // because their OffsetFactor is not 0.
                m.OffsetFactor = 1.0; // DO NOT CHANGE
				m.OffSet.ChannelId = null;
				m.OffSet.DefaultValue = 0.0;

				m.HarmonicMultiplier = under + 2;

                currNb++;
                oldId = markerStatic.Id;
            }

            currNb = 0;
            oldId = Guid.Empty;

            for (int j = 0; j < sideBelow.Count; j++)
            {
                Marker m = sideBelow[j];

                Marker mainMarker = GetCurrentMarkerWithId(m.Id);
                if (mainMarker.Id != oldId)
                    currNb = 0;

                // If the main definition is missing, this sideband marker is left untouched and
                // currNb does not advance.
                MarkerDefinition mainMarkerDefinition = markerDefs.Find(x => x.Id == mainMarker.Id);
                if (mainMarkerDefinition != null)
                {
                    m.FundamentalFrequency.ChannelId = mainMarker.FundamentalFrequency.ChannelId;
                    m.FundamentalFrequency.DefaultValue = mainMarker.FundamentalFrequency.DefaultValue;
                    m.Factor = mainMarker.Factor;
                    // Lower sidebands get OffsetFactor -1, -2, ... in list order; GetTickFreq
                    // multiplies the scaled offset by this value. With offset 5 they sit at -5 and
                    // -10 from the main frequency.
                    m.OffsetFactor = -currNb - 1; // DO NOT CHANGE
                    m.OffSet.ChannelId = mainMarkerDefinition.SidebandOffset.ChannelId;
                    m.OffSet.DefaultValue = mainMarkerDefinition.SidebandOffset.DefaultValue;


                    currNb++;
                    oldId = mainMarker.Id;
                }
            }

            currNb = 0;
            oldId = Guid.Empty;

            for (int j = 0; j < sideAbove.Count; j++)
            {
                Marker m = sideAbove[j];

                Marker mainMarker = GetCurrentMarkerWithId(m.Id);
                if (mainMarker.Id != oldId)
                    currNb = 0;

                MarkerDefinition mainMarkerDefinition = markerDefs.Find(x => x.Id == mainMarker.Id);
                if (mainMarkerDefinition != null)
                {
                    m.FundamentalFrequency.ChannelId = mainMarker.FundamentalFrequency.ChannelId;
                    m.FundamentalFrequency.DefaultValue = mainMarker.FundamentalFrequency.DefaultValue;
                    m.Factor = mainMarker.Factor;
                    // Upper sidebands get +1, +2, ...; so FindLast on sideAbove returns the
                    // outermost one.
                    m.OffsetFactor = currNb + 1; // DO NOT CHANGE

                    m.OffSet.ChannelId = mainMarkerDefinition.SidebandOffset.ChannelId;
                    m.OffSet.DefaultValue = mainMarkerDefinition.SidebandOffset.DefaultValue;


                    currNb++;
                    oldId = mainMarker.Id;
                }
            }
        }

        // goes through the list of markers and stores in another list all the markers that should be visible.
        // only keeps in the marker list the interactive and static markers (and harmonics when the harmonics are in the visible freq range), 
        // removes marker from the other lists (the marker harmonics) that aren't going to be visible in the freq range on the x-axis
        private void UpdateVisibleMarkers()
        {
            // Tick scale bounds decide visibility; frequencies are tested in tick units, not base
            // units.
            ScaleDouble tScale = manager.AbManager.TickAxis.CurrentScale;
            ScaleDouble bScale = manager.AbManager.BaseAxis.CurrentScale;

            visMarkers_forValues.Clear();
            if (visMarkers_small == null)
                visMarkers_small = new List<Marker>();
            else
                visMarkers_small.Clear();

            bool ok;
            double fundTickFreq;
            // Slave charts may need values for markers outside the visible range; those ids are
            // always added to the value list.
            List<Guid> markerIdsRequiringMarkerValues = manager.View.AllSlavesManager.GetMarkersRequiringMarkerValues();

            foreach (Marker m in markers_small)
            {
                // front plane is always added
                fundTickFreq = GetFrontTickFreq(out ok, m);
                // Drawing uses only the front plane's frequency.
                if (tScale.Min <= fundTickFreq && fundTickFreq <= tScale.Max)
                {
                    visMarkers_small.Add(m);
                }

                // go from back to front, stop when at least one plane returns a marker in the x-range
                for (int i = manager.LayoutManager.PlaneCountSetting - 1; i >= 0; i--)
                {
                    // The inner loop stops at the first plane that qualifies, so each marker is
                    // added at most once to visMarkers_forValues. A frequency that cannot be
                    // computed is a sentinel outside any normal scale and therefore fails the
                    // range test.
                    fundTickFreq = GetTickFreq(out ok, i, m);
                    if ((tScale.Min <= fundTickFreq && fundTickFreq <= tScale.Max) || markerIdsRequiringMarkerValues.Contains(m.Id))
                    {
                        visMarkers_forValues.Add(m);

                        break; // (for-loop)
                    }
                }
            }

            if (visMarkers_large == null)
                visMarkers_large = new List<Marker>();
            else
                visMarkers_large.Clear();

            foreach (Marker m in markers_large)
            {
                // front plane is always added
                fundTickFreq = GetFrontTickFreq(out ok, m);
                if (tScale.Min <= fundTickFreq && fundTickFreq <= tScale.Max)
                {
                    visMarkers_large.Add(m);
                }

                // go from back to front, stop when at least one plane returns a marker in the x-range
                for (int i = manager.LayoutManager.PlaneCountSetting - 1; i >= 0; i--)
                {
                    fundTickFreq = GetTickFreq(out ok, i, m);
                    if ((tScale.Min <= fundTickFreq && fundTickFreq <= tScale.Max) || markerIdsRequiringMarkerValues.Contains(m.Id))
                    {
                        visMarkers_forValues.Add(m);

                        break;
                    }
                }
            }

            // A fresh list is assigned each time, so callers holding the old reference keep the
            // old content.
            visMarkers = new List<Marker>();
            visMarkers.AddRange(visMarkers_small);
            visMarkers.AddRange(visMarkers_large);
        }
        
		// fills in the pixel values of the markers in visMarkers_large and visMarkers_small
        private void UpdatePixels(List<Guid> markerIdsNotOk)
        {
            // All positions are computed as if the base axis were horizontal: X is the tick pixel
            // and Y comes from the value control's pixel range. ApplyLayout later swaps
            // coordinates for vertical layouts. Without any visible value axis nothing is
            // computed, and the previous pixel values stay in place.
            AxisControl contourUpDownControl;
		    bool contour = manager.LayoutManager.Contour;
		    if (manager.AcManager.NotHiddenValueAxes.Count == 0)
		        return;
			// In contour layout the marker spans the time axis, otherwise the first visible value
			// axis.
			if (manager.LayoutManager.Contour)
				contourUpDownControl = this.manager.AtManager.Axis.Control;
			else
				contourUpDownControl = manager.AcManager.NotHiddenValueAxes[0].Control;

            ScaleDouble tScale = manager.AbManager.TickAxis.CurrentScale;

		    int pixelZero = contourUpDownControl.PixelZero;
            bool collapsingMarkers = settings.EnableCollapsedMarkers;

			// Main and harmonic lines run from PixelMin to PixelMax. Sidebands outside contour
			// layout and the sideband connecting lines use the PixelPastMin/PixelPastMax positions
			// with argument -10.
			int minVal = contourUpDownControl.PixelMin;
			int slightlyPastMin = contourUpDownControl.PixelPastMin(-10);
			int maxVal = contourUpDownControl.PixelMax;
			int slightlyPastMax = contourUpDownControl.PixelPastMax(-10);

			// The movable marker, if visible, additionally gets grab rectangles.
			Marker gripper = visMarkers_large.Find(z => z.movable);

            // calculate pixel positions
			foreach (Marker m in visMarkers_large)
            {
                bool ok;
                double fundTickFreq = GetFrontTickFreq(out ok, m);
                
                if (!ok)
                {
                    if (!markerIdsNotOk.Contains(m.Id))
                        markerIdsNotOk.Add(m.Id);
                    continue;
                }

                // Without contour, both ends share this pixel and the line is straight. In contour
                // layout the far end uses the interpolated label frequency, so the line can slant
                // between records.
                int fundPixelFreq = tScale.TransformToPixel(fundTickFreq);

                int freqContour;
                if (contour)
                {
                    bool ok2 = false;
                    double fundTickFreqContour = GetVisibleTickFreqForContourLabel(out ok2, m);

                    if (!ok2)
                    {
                        if (!markerIdsNotOk.Contains(m.Id))
                            markerIdsNotOk.Add(m.Id);
                        continue;
                    }
                    
                    freqContour = tScale.TransformToPixel(fundTickFreqContour);
                }
                else
                    freqContour = fundPixelFreq;

				m.p1 = new Point(fundPixelFreq, minVal);
				m.p2 = new Point(freqContour, maxVal);
                m.bMarkerPointsFlipped = false;

                if (m == gripper)
                {
					// Example: a bold marker at pixel 200 gets a rectangle starting at X 198, 4
					// pixels wide and 11 pixels high, at each end of the line.
					int thickness = m.Bold ? 2 : 1;

					m.r1 = new Rectangle(fundPixelFreq - thickness, Math.Min(minVal, slightlyPastMin), thickness + 2, GripperHeight);
					m.r2 = new Rectangle(freqContour - thickness, Math.Min(maxVal, slightlyPastMax), thickness + 2, GripperHeight);
                }
			}

            foreach (Marker m in visMarkers_small)
            {
                // Collapsed sidebands are skipped when collapsing is on; their previous p1/p2
                // values remain.
                if (!collapsingMarkers || !m.Collapsed)
                {
                    bool ok = false;
                    double fundTickFreq = GetFrontTickFreq(out ok, m);
                    if (!ok)
                    {
                        if (!markerIdsNotOk.Contains(m.Id))
                            markerIdsNotOk.Add(m.Id);
                        continue;
                    }

                    int fundPixelFreq = tScale.TransformToPixel(fundTickFreq);

                    int freqContour;
                    if (contour)
                    {
                        bool ok2 = false;
                        double fundTickFreqContour = GetVisibleTickFreqForContourLabel(out ok2, m);

                        if (!ok2)
                        {
                            if (!markerIdsNotOk.Contains(m.Id))
                                markerIdsNotOk.Add(m.Id);
                            continue;
                        }
                        
                        freqContour = tScale.TransformToPixel(fundTickFreqContour);
                    }
                    else
                        freqContour = fundPixelFreq;

                    m.p1 = new Point(fundPixelFreq, contour ? minVal : slightlyPastMin);
                    m.p2 = new Point(freqContour, contour ? maxVal : slightlyPastMax);
                    m.bMarkerPointsFlipped = false;
                }
            }

            sideMinAndMaxMarkers.Clear();

            sideMin1.Clear();
            sideMin2.Clear();
            sideMax1.Clear();
            sideMax2.Clear();
            
            // For each main marker with sidebands, a connecting line is built between its
            // outermost lower and upper sidebands. The span is clamped to the tick scale, and the
            // line is kept only when that span overlaps the visible range.
            foreach (Marker m in currentMarkers)
            {
                int sidebandCount = -1;
                foreach (MarkerDefinition md in settings.AllCurrentMarkerDefinitions)
                {
                    if (md.Id == m.Id)
                    {
                        sidebandCount = md.SidebandCount;
                        break;
                    }
                }

                if (sidebandCount > 0)
                {
                    bool ok, ok2;
                    // FindLast returns the outermost sideband because UpdateFrequencies numbers
                    // them in list order, giving the last entry the largest magnitude.
                    Marker markerDown = sideBelow.FindLast(y => y.Id == m.Id);
                    Marker markerUp = sideAbove.FindLast(y => y.Id == m.Id);
                    if (markerDown != null && markerUp != null)
                    {
                        double valueDown = GetFrontTickFreq(out ok, markerDown);
                        double valueUp = GetFrontTickFreq(out ok2, markerUp);
                        if (!ok || !ok2)
                        {
                            if (!markerIdsNotOk.Contains(m.Id))
                                markerIdsNotOk.Add(m.Id);
                            continue;
                        }

                        // Example: with a scale of 0 to 100 and sidebands at -5 and 20, the line
                        // is drawn from 0 to 20. Sidebands at 120 and 140 fail the overlap test
                        // after clamping and are skipped.
                        if (valueDown < tScale.Min)
                            valueDown = tScale.Min;
                        if (valueUp > tScale.Max)
                            valueUp = tScale.Max;
                        
                        if (valueDown < tScale.Max && valueUp > tScale.Min)
                        {
                            sideMinAndMaxMarkers.Add(m);
                            int valuePixelDown = tScale.TransformToPixel(valueDown);
                            sideMin1.Add(new Point(valuePixelDown, slightlyPastMin));
                            sideMax1.Add(new Point(valuePixelDown, slightlyPastMax));

                            int valuePixelUp = tScale.TransformToPixel(valueUp);
                            sideMin2.Add(new Point(valuePixelUp, slightlyPastMin));
                            sideMax2.Add(new Point(valuePixelUp, slightlyPastMax));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the per-curve marker value lists. Curves in calcCurves (all curves when null)
        /// are sampled again for every plane. Other curves reuse their previous entry when it still
        /// exists, and are dropped from all four lists otherwise. The old lists are kept aside
        /// first because the fields are replaced before the loop reads them.
        /// </summary>
        public void UpdateValuesAndPixelValues(List<Curve> calcCurves)
        {
            List<Curve> curves = manager.AcManager.Curves;
            if (calcCurves == null)
                calcCurves = curves;

            ScaleDouble tScale = manager.AbManager.TickAxis.CurrentScale;
            ScaleDouble bScale = manager.AbManager.BaseAxis.CurrentScale;
            ScaleType scaleType = bScale.Type;

            List<Curve> oldValueCurves = this.valueCurves;
            List<Alignment> oldValueAligns = this.valueAlign;
            List<List<MarkerValue>> oldValueLists = this.valueList;
            List<List<Dictionary<Marker, MarkerValue>>> oldValueListsWithAllRecords = this.valueListWithAllRecords;

            this.valueCurves = new List<Curve>(curves.Count);
            this.valueAlign = new List<Alignment>(curves.Count);
            this.valueList = new List<List<MarkerValue>>(curves.Count);
            this.valueListWithAllRecords = new List<List<Dictionary<Marker, MarkerValue>>>(manager.LayoutManager.PlaneCountSetting);

            
            bool collapsingMarkers = settings.EnableCollapsedMarkers;
            bool contour = manager.LayoutManager.Contour;

            foreach (Curve c in curves)
            {
                // One dictionary is added per plane, even for planes without data, so index r
                // always equals the plane.
                List<Dictionary<Marker, MarkerValue>> markerValuesAllRecords = new List<Dictionary<Marker, MarkerValue>>(manager.LayoutManager.PlaneCountSetting);
                if (calcCurves.Contains(c))
                {
                    AxisValue valueAxis = manager.AcManager.GetValueAxis(c);
                    ScaleDouble vScale = valueAxis.CurrentScale;

                    for (int r = 0; r < manager.LayoutManager.PlaneCountSetting; r++)
                    {
                        Dictionary<Marker, MarkerValue> valuesOfRecord = new Dictionary<Marker, MarkerValue>();

                        if (c.HasPaintData(r))
                        {
                            // only access the highly unoptimized visMarkers_forValues list once
                            // for all curves and for all records (search the records from front plane to back plane)
                            // and then only access the singleMarkerLists[r] list from then on
                            foreach (Marker m in visMarkers_forValues)
                            {
                                // Collapsed markers get no values, so no dots are drawn or hovered
                                // for them.
                                if (collapsingMarkers && m.Collapsed)
                                    continue;

                                bool ok;
                                double markerFreq = GetTickFreq(out ok, r, m);

                                if (!ok)
                                    continue;
                                
                                // The marker's tick value is converted to the curve's base axis
                                // through continuous pixels before sampling the curve.
                                double freq = bScale.TransformToScaleFromContinuousPixel(tScale.TransformToContinuousPixel(markerFreq));

                                double value = c.VisibleValueAt(freq, r, scaleType);

                                MarkerValue mValue = null;
                                // Contour layout always creates a value, even for NaN. Spectrum
                                // layout only creates values for real numbers.
                                if (contour)
                                {                                                                  
                                    int freq_px = GetPxTickFreq(tScale, markerFreq);

									// The pixel row of plane r and of the next record are taken
									// from the time axis.
									int pixelFrontPlaneRecord = manager.AtManager.Axis.GetPixelByRecord(r);

                                    int pixelBackPlaneRecord = manager.AtManager.Axis.GetPixelByRecord(r + 1);

									// skip markers in plane above bottom visible plane
									// (if one curve is not visible this can happen)
                                    if (pixelFrontPlaneRecord < 0 && pixelBackPlaneRecord < 0)
                                        continue;

                                    // The value stores the frequency pixel and the plane's row on
                                    // the time axis as its position.
                                    mValue = new ContourMarkerValue(markerFreq, r, value, freq_px, pixelFrontPlaneRecord, m.Color, m);
                                }
                                else
                                {
                                    if (!Double.IsNaN(value))
                                    {
                                        if (value <= vScale.Max && value >= vScale.Min && 
                                            markerFreq <= tScale.Max && markerFreq >= tScale.Min)
                                        {
                                            int freq_px = GetPxTickFreq(tScale, markerFreq);
                                            mValue = new SpectrumMarkerValue(markerFreq, value, freq_px, vScale.TransformToPixel(value), m.Color, m);
                                        }
                                        else
                                        {
                                            // Values outside the value or tick scale are kept, for
                                            // slave charts and descriptions, but get int.MaxValue
                                            // coordinates. PaintMarkers skips connecting lines to
                                            // such points.
                                            mValue = new SpectrumMarkerValue(markerFreq, value, int.MaxValue, int.MaxValue, m.Color, m);
                                        }
                                    }
                                }

                                if (mValue != null)
                                {
                                    valuesOfRecord.Add(m, mValue);
                                }
                            }
                        }

                        // valueList keeps the front plane's values only; the front plane is the
                        // last index, PlaneCountSetting - 1.
                        if (r == manager.LayoutManager.PlaneCountSetting - 1)
                        {
                            // add the list with the right record settings, if level is selected this is last record
                            valueList.Add(new List<MarkerValue>(valuesOfRecord.Values));
                        }
                        markerValuesAllRecords.Add(valuesOfRecord);
                    }

                    // add all the records for this curve
                    valueListWithAllRecords.Add(markerValuesAllRecords);

                    valueCurves.Add(c);
                    valueAlign.Add(Alignment.Horizontal);
                }
                else
                {
                    // Old lists are only reused when the old index is valid in them.
                    int oldIndex = oldValueCurves.IndexOf(c);
                    if (oldIndex >= 0 && oldIndex < oldValueLists.Count)
                    {
                        valueCurves.Add(c);
                        valueList.Add(oldValueLists[oldIndex]);
                        valueAlign.Add(oldValueAligns[oldIndex]);

                        valueListWithAllRecords.Add(oldValueListsWithAllRecords[oldIndex]);
                    }
                }
            }
        }

        public void ClearAllCurveDependentValues()
        {
            valueCurves.Clear();
            valueAlign.Clear();
            valueList.Clear();
            valueListWithAllRecords.Clear();
        }

        /// <summary>
        /// Returns the value-axis pixel where a label's top edge starts. Collapsed markers get 0
        /// because their label rectangle is emptied anyway.
        /// </summary>
        private int GetMarkerLabelOffset(Marker m, int textHeight)
        {       
            // if marker is collapsed => the text position calculations don't matter
            if (m.Collapsed && settings.EnableCollapsedMarkers)
                return 0;

            bool valueAxisFlipped;
            if (manager.LayoutManager.Contour)
                valueAxisFlipped = this.manager.AtManager.Axis.Layout.Flipped;
            else
                valueAxisFlipped = manager.AcManager.NotHiddenValueAxes[0].Layout.Flipped;

		    // The margin is 10 pixels only outside contour with collapsing enabled, when an even
		    // number of three conditions hold: value axis flipped, base aligned horizontally, tick
		    // axis at TopLeft. Otherwise it is 5. Example: horizontal base alone gives an odd
		    // count, so 5.
		    int pxMargin = !manager.LayoutManager.Contour && settings.EnableCollapsedMarkers && !(valueAxisFlipped ^ (manager.LayoutManager.BaseAlign == Alignment.Horizontal) ^ (manager.AbManager.TickAxis.Layout.Position == Position.TopLeft) ) ? 10 : 5;
            AxisControl c;
            if (manager.LayoutManager.Contour)
                c = manager.AtManager.Axis.Control;
            else
                c = manager.AcManager.NotHiddenValueAxes[0].Control;

            if (manager.LayoutManager.Contour)
            {
                // In contour layout the label sits past the time axis minimum; the text height is
                // also subtracted unless that axis is flipped.
                return c.PixelPastMin(-pxMargin - (valueAxisFlipped ? 0 : textHeight));
            }
            else
				return c.PixelPastMax(-pxMargin);
        }

		/// <summary>
		/// Builds text and text rectangle for every visible large marker that shows a label.
		/// Markers whose frequency cannot be computed are reported in markerIdsNotOk instead.
		/// </summary>
		public void UpdateFreqLabels(Graphics gfx, List<Guid> markerIdsNotOk)
		{
            if (manager.AcManager.NotHiddenValueAxes.Count == 0) return;

			Font L = manager.Res.fontLabel;
            Axis tValueAxis = manager.AbManager.TickAxis;
            ScaleDouble tScale = tValueAxis.CurrentScale;
		    bool contour = manager.LayoutManager.Contour;

            // only the markers that show a text
            List<Marker> markersVisible = visMarkers_large.FindAll(m => m.showText);

            // The decimal count follows the current tick scale resolution; see
            // GetPrecisionSpecifier.
            string precisionSpecifier = GetPrecisionSpecifier(manager.AbManager.TickAxis);

            int x;
            Size sz;

            string axisLabel = manager.AbManager.TickAxis.Layout.Label;
            string rawAxisLabel = string.IsNullOrEmpty(axisLabel) ? string.Empty : axisLabel;
            string tickAxisUnit = manager.AbManager.TickAxisUnit;
            // For inverted scale types with an axis label, the text leads with the reciprocal. For
            // example, a value of 0.02 shows as 50 followed by the axis label, with the original
            // text in parentheses.
            bool inverted = AbManager.IsInvertedScaleType(manager.AbManager.TickAxis.CurrentScaleType);
            bool factoredLabel = settings.EnableFactoredLabeling;

            IModuleNumberProvider moduleNumberProvider = null;

            foreach (Marker m in markersVisible)
            {
                bool ok;
                double val;

                if (contour)
                {
                    val = GetVisibleTickFreqForContourLabel(out ok, m);
                }
                else
                {
                    val = GetFrontTickFreq(out ok, m);
                }

                if (!ok)
                {
                    if (!markerIdsNotOk.Contains(m.Id))
                        markerIdsNotOk.Add(m.Id);
                    continue;
                }

                int val_px = GetPxTickFreq(tScale, val);
                
                MarkerDefinition def = settings.AllCurrentEnabledMarkerDefintions.Find(z => z.Id == m.Id);
                if (def != null)
                {
                    string markerName = def.Name;
                    // A null name skips the label entirely; an empty name only omits the name
                    // prefix.
                    if (markerName == null) continue;

                    string circlePossibly = "";
                    // Only main markers get the name prefix; harmonics share the Id but are not in
                    // currentMarkers.
                    if (markerName != string.Empty && currentMarkers.Contains(m) && 
                        !string.IsNullOrEmpty(def.Name))
                    {
                        circlePossibly = def.Name + ": ";
                        if (def.IsLinkedInspectraMarker())
                        {
                            if (moduleNumberProvider == null)
                                moduleNumberProvider = manager.View.ViewHost3.GetService(typeof(IModuleNumberProvider)) as IModuleNumberProvider;

                            if (moduleNumberProvider != null)
                            {
                                // Linked markers get their module number first, for example
                                // "3:Name: ".
                                int moduleNumber = moduleNumberProvider.GetModuleNumber(def.InspectraModuleId);
                                if (moduleNumber >= 0)
                                    circlePossibly = moduleNumber + ":" + circlePossibly;
                            }
                        }
                    }

                    int harmonicNumber = m.HarmonicMultiplier;
                    // Unfactored labels read "prefix value unit". Factored labels put the harmonic
                    // in front: multiplier 3 with no name gives "3x: 150.0 Hz", and -4 gives "1/4:
                    // 12.5 Hz".
                    if (!factoredLabel || harmonicNumber == 0)
                    {
                        m.text = circlePossibly + val.ToString(precisionSpecifier) + " " + tickAxisUnit;

                        if (inverted && !String.IsNullOrEmpty(rawAxisLabel))
                        {
                            m.text = (1 / val).ToString(precisionSpecifier) + " " + rawAxisLabel + " (" + m.text + ")";
                        }
                    }
                    else
                    {
                        // The ": " separator is forced even for an empty prefix, so factored
                        // labels always read "multiplier: value".
                        if (!circlePossibly.EndsWith(": "))
                            circlePossibly += ": ";
                        if (harmonicNumber < 0)
                        {
                            m.text = 1 + "/" + (-harmonicNumber).ToString() + circlePossibly + val.ToString(precisionSpecifier) +
                                " " + tickAxisUnit;
                        }
                        else
                        {
                            m.text = harmonicNumber + "x" + circlePossibly + val.ToString(precisionSpecifier) +
                                " " + tickAxisUnit;
                        }
                    }

                    sz = Utility.MeasureText(gfx, m.text, L);
                    // The label is placed to the right of the line when it fits, with 5 pixels
                    // padding, inside the tick axis pixel range; otherwise it goes to the left,
                    // ending 5 pixels before the line.
                    if (val_px + sz.Width + 5 < tValueAxis.Control.PixelRange)
                    {
                        m.gapLeft = true;
                        x = val_px;
                    }
                    else
                    {
                        m.gapLeft = false;
                        x = val_px - sz.Width - 5;
                    }

                    // A collapsed marker gets an empty text rectangle so it takes part in neither
                    // painting nor overlap removal.
                    if (settings.EnableCollapsedMarkers && m.Collapsed)
                    {
                        // when this marker is skipped another marker will be drawn which can be the gripper
                        m.rText = new Rectangle(0, 0, 0, 0); 
                    }
                    else
                    {
                        m.rText = new Rectangle(x, GetMarkerLabelOffset(m, sz.Height), sz.Width + 5, sz.Height);
                    }
                }
            }
        }
        
        /// <summary>
        /// Derives "f" plus a decimal count from scale units per pixel. Linear example: a range of
        /// 1000 over 500 pixels is 2 per pixel, so the floor of log10 is 0, giving "f1". A range of
        /// 1 over 500 pixels is 0.002, floor -3, giving "f4".
        /// </summary>
        public static string GetPrecisionSpecifier(Axis tAxis)
        {
            int precision;

            if (tAxis.CurrentScaleType == ScaleType.Linear)
            {
                precision = 1 + Math.Max(0, (-(int)Math.Floor(Math.Log10((tAxis.CurrentScale.Max - tAxis.CurrentScale.Min)
                    / tAxis.Control.PixelRange))));
            }
            else
            {
                // For non-linear scales the resolution is measured over the first decade above the
                // minimum (capped at the maximum) and its pixel distance.
                double min = tAxis.CurrentScale.Min;
                double max = Math.Min(10 * min, tAxis.CurrentScale.Max);

                int distance = Math.Abs(tAxis.CurrentScale.TransformToPixel(max) - tAxis.CurrentScale.TransformToPixel(min));

                precision = 1 + Math.Max(0, (-(int)Math.Floor(Math.Log10((max - min) / distance))));
            }

            return "f" + precision.ToString();
        }

        // All calculations are done using the front as vertical. No mather how the settings are set up. (layout etc.)
        // Just before drawing the calculated stuff we call these methods to flip and rotate the x and y axis!
        // ApplyLayout
        public void ApplyLayout(bool markers, bool values, bool freqLabels)
        {
			// Orientation is decided by the base axis alignment. The flips convert the
			// horizontal-base coordinates computed earlier into the actual layout.
			Alignment align = manager.LayoutManager.BaseAlign;

            bool contour = manager.LayoutManager.Contour;
			
			// Markers   (flip markers)
			if (markers && align == Alignment.Vertical)
			{
				// Markers drawn on screen are flipped once here. Markers that only carry values
				// are flipped in the next loop, so no marker is flipped twice.
				foreach (Marker m in visMarkers)
				{
					m.FlipAlign();
				}

                foreach (Marker m in visMarkers_forValues)
                {
                    if (!visMarkers.Contains(m))
                        m.FlipAlign();
                }

                // The sideband connecting line points are swapped unconditionally each call.
                for (int i = 0; i < sideMin1.Count; i++)
                {
                    sideMin1[i] = new Point(sideMin1[i].Y, sideMin1[i].X);
                    sideMax1[i] = new Point(sideMax1[i].Y, sideMax1[i].X);
                    sideMin2[i] = new Point(sideMin2[i].Y, sideMin2[i].X);
                    sideMax2[i] = new Point(sideMax2[i].Y, sideMax2[i].X);
                }
			}
			
			// Values    (flip values)
			if (values)
			{
				int i = 0;
                // valueAlign remembers the current orientation per curve. A curve's stored
                // locations are swapped only when it differs, so reused entries from an earlier
                // update are not swapped again.
                foreach (List<Dictionary<Marker, MarkerValue>> planeValues in valueListWithAllRecords)
                {
				    if (valueAlign[i++] != align)
				    {
					    valueAlign[i - 1] = align;

                        foreach (Dictionary<Marker, MarkerValue> dict in planeValues)
					    {
						    foreach (Marker m in dict.Keys)
						    {
							    dict[m].Location = new Point(dict[m].Location.Y, dict[m].Location.X);
						    }
					    }
				    }
                }
			}
			
			// FreqLabels   (flip pixelvalues of labels and then change the order from + to -)
			if (freqLabels)
			{
				// Labels are shifted by their own height when the text should sit on the other
				// side of the computed edge: horizontal base with a flipped label axis, or
				// vertical base without.
				List<Marker> markersVisible = visMarkers_large.FindAll(m => m.showText);
		        bool labelFlipped = contour ? !manager.AtManager.Axis.Layout.Flipped : manager.LayoutManager.ValueFlipped;
		        if ((align == Alignment.Horizontal && labelFlipped) || (align == Alignment.Vertical && !labelFlipped))
				{
					foreach (Marker m in markersVisible)
					{
						m.rText.Y -= m.rText.Height;
					}
				}
				
				if (align == Alignment.Vertical)
				{
					foreach (Marker m in markersVisible)
					{
						// In vertical layout the label rectangle's position and size are swapped.
						// PaintMarkers rotates the text by 90 degrees around its top-right corner
						// to match.
						m.rText = new Rectangle(m.rText.Y, m.rText.X, m.rText.Height, m.rText.Width);
					}
				}
			}
			
		}
		
		// tells the plane where the mouse hits one of the curves
		public void UpdateValueLabels()
        {
            // Convenience overload that measures text with a newly created chart Graphics and
            // invalidates the popup when its text or position changed.
            if (UpdateValueLabels(manager.Chart.CreateGraphics()))
				InvalidatePopup();
		}

		// the method that actually does the updating so that if you give in an existing graphics
		// you don't need to create a new graphics and then destory it again so update multiple times faster
		public bool UpdateValueLabels(Graphics gfx)
		{
			// The previous popup rectangle, text and plane are captured before
			// UpdateNearestMarkerValue replaces them, so changes can be detected afterwards.
			Rectangle popupLabelRect = (valuePopup == null) ? Rectangle.Empty : valuePopup.rText;
			string popupLabelString = (valuePopup == null) ? String.Empty : valuePopup.text;
			int popupLabelBackPlaneNr = recordNrPopup;

			// updates the popup variables
			UpdateNearestMarkerValue();

			// When a dot is hovered, valuePopup is non-null here because GetNearestMarkerValue
			// sets the plane and the value together.
			if (recordNrPopup >= 0)
			{

                Size offset = manager.LayoutManager.FrontPlaneOffset;
                Rectangle backPlaneBounds = manager.LayoutManager.FrontPlaneBounds;
                
                bool isInverted = manager.AbManager.ScaleTypeInverted;

				if (valuePopup != null)
				{
				    Axis tAxis = manager.AbManager.TickAxis;
				    AxisValue vAxis = manager.AcManager.GetValueAxis(curvePopup);

                    int xPrecision;
                    int yPrecision;
                    // The arguments are passed in swapped order relative to the parameter names.
                    // The local yPrecision therefore receives the tick-axis decimals used for x,
                    // and xPrecision the value-axis digits used for y.
                    GetPrecisions(out yPrecision, out xPrecision, curvePopup);
                        
					double xVal = valuePopup.x;
				    if (isInverted)
				        xVal = 1 / xVal;
					// On inverted scales x is shown as its reciprocal; for example, 0.05 shows as
					// 20.
					valuePopup.text = " x = " + xVal.ToString("f" + yPrecision.ToString());

					if (vAxis.CurrentScaleType != ScaleType.DecibelAmpl)
					{
						valuePopup.text += "\n y = " + valuePopup.y.ToString("g" + xPrecision.ToString());
					}
					else
					{
						// On decibel axes y is converted with 20·log10; a raw value of 0.1 shows
						// as -20.
						valuePopup.text += "\n y = " + (20 *Math.Log10(valuePopup.y)).ToString("g" + xPrecision.ToString());
					}

					Point popupLabelLocation = valuePopup.Location;
					Size popupLabelSize = Utility.MeasureText(gfx, valuePopup.text, manager.Res.fontLabel);
					
					// The label goes 10 pixels to the right of the dot unless it would pass the
					// plane width, then 10 pixels left of it. It goes 7 pixels above unless it
					// would go past the top edge, then 7 pixels below.
					popupLabelLocation.X += popupLabelLocation.X + popupLabelSize.Width + 10 < backPlaneBounds.Width ? 10 : -popupLabelSize.Width - 10;
					popupLabelLocation.Y += popupLabelLocation.Y - popupLabelSize.Height - 7 > 0 ? -popupLabelSize.Height - 7 : 7;
					
					valuePopup.rText = new Rectangle(popupLabelLocation, popupLabelSize); // not good coordinates since it is drawn on top of the curves...
					
					Rectangle popupLabelRectTranslated = new Rectangle(popupLabelLocation + offset, popupLabelSize);
					Rectangle curvePointRect = new Rectangle(valuePopup.Location + offset, Size.Empty);
					// The popup overlay window covers the label and the dot, shifted by the front
					// plane offset and grown by one pixel per side.
					olwPopup.Bounds = Rectangle.Inflate(Rectangle.Union(popupLabelRectTranslated, curvePointRect), 1, 1);
				}
				
				
				// A moved or resized label, or a changed text, means the popup must be repainted.
				bool popupChanged = popupLabelRect != (valuePopup == null ? Rectangle.Empty : valuePopup.rText);
                if (popupChanged)
                    return true;
				
				bool textChanged = valuePopup != null && valuePopup.text != popupLabelString;
                if (textChanged)
                    return true;

                return false;

			}
			
			// was it drawn but dissappeared?
			return (popupLabelBackPlaneNr != recordNrPopup);
        }


        // Calculate the distances of all the markers in valueList to the mouse position.
        // The smallest distance will be the nearest marker.
        // (Use the integer values of the Point of
        // the marker instead of double so that it will be faster and all pixels/coordinates
        // are integer values anyway. Because of this squaring and rooting is faster.)
        public void UpdateNearestMarkerValue()
        {
            // Cleared first, so a mouse away from every dot leaves no popup.
            valuePopup = null;
            curvePopup = null;
            recordNrPopup = -1;

            Point mouseLocation = manager.Chart.GetLastMouseLocation();

            GetNearestMarkerValue(mouseLocation, out recordNrPopup, out valuePopup, out curvePopup);
        }

        /// <summary>
        /// Finds the marker dot nearest to pMouse across all visible curves and planes, within 20
        /// pixels. Each plane is tested with the mouse shifted by that plane's 3D offset. Hidden
        /// curves, curves without a value axis, and curves with a hidden value axis are skipped.
        /// Outputs stay null and -1 when nothing is close enough.
        /// </summary>
        public void GetNearestMarkerValue(Point pMouse, out int recordNr, out MarkerValue markerValue, out Curve curve)
        {
            markerValue = null;
            curve = null;
            recordNr = -1;

            bool invert = manager.AbManager.ScaleTypeInverted;

            if (settings.InteractiveMarkerEnabled || settings.StaticMarkersEnabled)
            {
                int dx, dy;
                int distance;
                int minimalDistance = int.MaxValue;

                // loop over the curves
                for (int c = 0; c < valueListWithAllRecords.Count; c++)
                {
                    List<Dictionary<Marker, MarkerValue>> markerValues = valueListWithAllRecords[c];
                    Curve curv = valueCurves[c];

                    if (curv.Hidden)
                        continue;

                    AxisValue curvValueAxis = manager.AcManager.GetValueAxis(curv);
                    if (curvValueAxis == null)
                        continue;

                    if (curvValueAxis.Hidden)
                        continue;
                        
                    for (int plane = 0; plane < markerValues.Count; plane++)
                    {
                        // the curve that is on the back plane has zero offset
                        Size offset = manager.LayoutManager.GetPlaneOffset(plane);

                        Point pMouseWithCorrectingFor3dPlaneOffset = pMouse - offset;

                        Dictionary<Marker, MarkerValue> valuesOfRecord = markerValues[plane];
                        if (valuesOfRecord == null)
                            continue;

                        // foreach interactive and static marker on this plane
                        foreach (var pair in valuesOfRecord)
                        {
                            MarkerValue m = pair.Value;

                            dx = pMouseWithCorrectingFor3dPlaneOffset.X - pair.Value.Location.X;
                            dy = pMouseWithCorrectingFor3dPlaneOffset.Y - pair.Value.Location.Y;

                            distance = dx * dx + dy * dy;

                            // Squared distances avoid the square root: 400 is 20 squared. A strict
                            // comparison keeps the first of two equally close dots.
                            if (distance < 400 && distance < minimalDistance)
                            {
                                minimalDistance = distance;
                                markerValue = m;
                                curve = curv;
                                recordNr = plane;
                            }
                        }
                    }
                }
            }
        }

        public double GetXMarkerValue()
        {
            if (valuePopup == null)
                return double.NaN;
            
            return valuePopup.x;
        }

		/// <summary>
		/// Converts the popup dot's pixel back into a value on the synchronization curve's value
		/// axis. Because ApplyLayout may have swapped coordinates, the value axis coordinate is Y
		/// in horizontal layout and X in vertical layout. Pixels outside the axis range give NaN,
		/// whichever direction the axis runs.
		/// </summary>
		public double GetYMarkerValue()
		{
		    if (valuePopup == null)
		        return double.NaN;

		    int pixelValue = manager.LayoutManager.BaseAlign == Alignment.Horizontal ? valuePopup.Location.Y : valuePopup.Location.X;

		    Curve curve = manager.AcManager.GetSynchronizationCurve();
		    AxisValue valueAxis = manager.AcManager.GetValueAxis(curve);
        
			if (valueAxis == null)
				return double.NaN;

			int valueAxisPixelMin = valueAxis.Control.PixelMin;
			int valueAxisPixelMax = valueAxis.Control.PixelMax;

			if (valueAxisPixelMin < valueAxisPixelMax)
			{
				if (pixelValue < valueAxisPixelMin || pixelValue > valueAxisPixelMax)
					return double.NaN;
			}
			else
			{
				if (pixelValue > valueAxisPixelMin || pixelValue < valueAxisPixelMax)
					return double.NaN;
			}
			
			return valueAxis.CurrentScale.TransformToScale(pixelValue);
		}

		/// <summary>
		/// Looks up the dot nearest the current cursor and returns the center time of that curve's
		/// record. The out parameter replaces syncCurve with the curve that owns the dot.
		/// long.MinValue means no synchronization curve or no dot.
		/// </summary>
		public long GetTMarkerValue()
        {
            Curve syncCurve = manager.AcManager.GetSynchronizationCurve();
            if (syncCurve == null)
                return long.MinValue;

            Point mouseLocation = this.manager.Chart.PointToClient(Cursor.Position);

            MarkerValue markerValue;
            int recordNumber;
            GetNearestMarkerValue(mouseLocation, out recordNumber, out markerValue, out syncCurve);
            if (markerValue != null)
            {
                CurveData cd = syncCurve.GetCurveData(recordNumber);
                if (cd != null)
                    return cd.CenterTime;
            }

            return long.MinValue;
        }

        /// <summary>
        /// Builds the description of the dot under the cursor using the same nearest-dot search as
        /// GetTMarkerValue; an empty string means nothing was found.
        /// </summary>
        public string GetMarkerDescriptionOfMarkerValue()
        {
            Curve syncCurve = manager.AcManager.GetSynchronizationCurve();
            if (syncCurve == null)
                return string.Empty;

            Point mouseLocation = this.manager.Chart.PointToClient(Cursor.Position);

            MarkerValue markerValue;
            int recordNumber;
            GetNearestMarkerValue(mouseLocation, out recordNumber, out markerValue, out syncCurve);
            if (markerValue != null)
            {
                return GetMarkerDescriptionOfMarkerValue(markerValue, settings.GetMarkerDefinitionWithId(markerValue.Marker.GetGuid()), markerValue.Marker == settings.InteractiveMarkerDefinition);
            }

            return string.Empty;
        }

        /// <summary>
        /// Describes a marker value by name and multiple. With harmonic multiplier 3 and name M1 it
        /// gives "M1 (x3)", and with -2 it gives "M1 (1/2)". Otherwise a sideband factor of -2
        /// gives "M1 (-2x " plus the offset word and ")". With neither, the interactive marker
        /// gives "(1x)", an empty name gives "-", and any other gives the plain name.
        /// </summary>
        public static string GetMarkerDescriptionOfMarkerValue(MarkerValue markerValue, MarkerDefinition md, bool bInteractiveMarker)
        {
            if (md == null)
                return "";

            IMarker m = markerValue.Marker;

            double harmonicMult = m.GetHarmonicMultiplier();
            double offsetFactorMult = m.GetOffsetFactor();

            // Multipliers between -1 and 1, including 0 for main markers, count as no factor.
            bool haveFactor = !Double.IsNaN(harmonicMult) && (harmonicMult <= -1.0 || harmonicMult >= 1.0);
            bool haveOffsetFactor = !Double.IsNaN(offsetFactorMult) && (offsetFactorMult <= -1.0 || offsetFactorMult >= 1.0);

			string returnval = md.Name;

			if (haveFactor)
			{
			    if (returnval != "")
					returnval += " ";

			    if (harmonicMult > 0.0)
                    return returnval + "(x" + harmonicMult + ")";

			    return returnval + "(1/" + (-harmonicMult) + ")";
			}
			else if (haveOffsetFactor)
			{
			    if (returnval != "")
					returnval += " ";

			    if (offsetFactorMult > 0.0)
                    return returnval + "(+" + offsetFactorMult + "x " + Properties.Resources.Offset + ")";

			    return returnval + "(" + offsetFactorMult + "x " + Properties.Resources.Offset + ")";
			}
			else if (bInteractiveMarker)
			{
                return "(1x)";
			}

			if (returnval == "")
				return "-";
		    return returnval;
		}
		
		#region Misc. / helper methods

        /// <summary>
        /// Decimal counts from units per pixel for each axis: x from the tick axis, y from the
        /// curve's value axis. Unlike GetPrecisionSpecifier, no extra digit is added.
        /// </summary>
        public void GetPrecisions(out int xPrecision, out int yPrecision, Curve c)
        {
            Axis tAxis = manager.AbManager.TickAxis;
            AxisValue vAxis = manager.AcManager.GetValueAxis(c);

            yPrecision = Math.Max(0, (-(int)Math.Floor(Math.Log10((vAxis.CurrentScale.Max - vAxis.CurrentScale.Min)
                / vAxis.Control.PixelRange))));
            xPrecision = Math.Max(0, (-(int)Math.Floor(Math.Log10((tAxis.CurrentScale.Max - tAxis.CurrentScale.Min)
                / tAxis.Control.PixelRange))));
        }
        
        /// <summary>
        /// Sorts by descending front-plane frequency; markers whose frequency cannot be computed
        /// compare as equal.
        /// </summary>
        private int Compare(Marker m1, Marker m2)
        {
            bool ok1, ok2;
            double v1 = GetFrontTickFreq(out ok1, m1);
            double v2 = GetFrontTickFreq(out ok2, m2);
            if (ok1 && ok2)
                return v2.CompareTo(v1);
            return 0;
        }

        // removes the frequency label overlaps
        // assumes the markers and the nonmarkerlabels are sorted from small to big
        // because of this the greedy algorithm is an optimal algorithm
        public void RemoveFreqOverlap()
        {
            // Resolves label collisions greedily. Labels are sorted by descending frequency, and
            // the legend rectangle, shifted into front-plane coordinates, is appended after them.
            // Starting from the lowest frequency, each label is checked against every rectangle
            // after it. On a hit the label moves by its own size plus 2 pixels and is checked
            // again.
            List<Marker> markersVisible = visMarkers_large.FindAll(m => m.showText);
            markersVisible.Sort(Compare);

            List<Rectangle> all = new List<Rectangle>();
            foreach (Marker m in markersVisible)
                all.Add(m.rText);

            if (manager.Legend.Visible)
            {
                LayoutManager lm = manager.LayoutManager;

                Rectangle rLeg = manager.Legend.Bounds;
                if (lm.PlaneCount > 1)
                {
                    Size offset = lm.FrontPlaneOffset;

                    // Labels are computed in front-plane coordinates while the legend bounds are
                    // in chart coordinates, so the legend is shifted back by the front plane
                    // offset.
                    rLeg.Offset(-offset.Width, -offset.Height);
                }

                all.Add(rLeg);
            }

            for (int i = markersVisible.Count - 1; i >= 0; i--)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (all[i].IntersectsWith(all[j]))
                    {
                        // The shift direction follows the label axis: outward along Y for a
                        // horizontal base and along X for a vertical base, mirrored when the axis
                        // is flipped.
                        bool valueFlipped = manager.LayoutManager.Contour ? !manager.AtManager.Axis.Layout.Flipped : manager.LayoutManager.ValueFlipped;

                        // text width or height is updated here, it would need recalculation otherwise
                        if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
                        {
                            if (valueFlipped)
                            {
                                markersVisible[i].rText.Y -= all[i].Height + 2;
                            }
                            else
                                markersVisible[i].rText.Y += all[i].Height + 2;
                        }
                        else // vertical
                        {
                            if (valueFlipped)
                                markersVisible[i].rText.X += all[i].Width + 2;
                            else
                                markersVisible[i].rText.X -= all[i].Width + 2;
                        }

                        // The updated rectangle replaces the old one. i++ combined with the loop's
                        // i-- tests the same label again against all later rectangles.
                        all[i] = markersVisible[i].rText; // update the rectangle coordinates so that it doesn't overlap anymore
                        i++;

                        break;
                    }
                }
            }
        }
        #endregion

        #region Paint / update events
        /// <summary>
        /// True for ids that did not pass CanShowMarker or failed pixel or label computation in the
        /// last Update.
        /// </summary>
        public bool GetMarkerCannotBeShown(Guid markerId)
        {
            return !markerIdsThatCanBeDrawn.Contains(markerId);
        }

        /// <summary>
        /// Draws everything from cached state, offset by the front plane: main and harmonic lines
        /// with triangles, sideband connecting lines, dots and their connecting lines per plane,
        /// and frequency labels. Pens come from a shared resource manager. Every width or dash
        /// change made here is undone before the method ends.
        /// </summary>
        public void PaintMarkers(Graphics gfx)
        {
            if (settings.HideTemporarily)
                return;

            // Nothing is drawn before the first Update has created the visible lists.
            if (visMarkers == null || visMarkers_large == null || visMarkers_small == null)
                return;

            if (!settings.InteractiveMarkerDefinition.Active || !settings.InteractiveMarkerEnabled)
            {
                // if the interactive marker is not enabled, and the static markers are also not enabled => don't update
				if (!settings.StaticMarkersEnabled || settings.ActiveStaticMarkerDefinitions.Count == 0)
					return;
                
            }

            // HideMarkerDots is read through its property inside the plane loop below.
            bool connectDots = settings.ConnectMarkerDots;
			bool collapsingMarkers = settings.EnableCollapsedMarkers;
			bool contour = manager.LayoutManager.Contour;

            // The saved transform is restored before each plane and at the end, and also on the
            // early return after the translation.
            Matrix saved = gfx.Transform.Clone();
            ResourceSettings resMan = manager.Res;
            ResourceManager resourceMan = manager.ResourceManager;

            LayoutManager lm = manager.LayoutManager;

            Size offset = lm.FrontPlaneOffset;

            gfx.TranslateTransform(offset.Width, offset.Height);





            // One brush and one pen per distinct main marker color. Harmonics and sidebands
            // inherit their main marker's color in ApplyNonMainMarkers, so every visible marker's
            // color is found here.
            Dictionary<Color, Brush> bMarkers = new Dictionary<Color, Brush>();
            Dictionary<Color, Pen> pMarkers = new Dictionary<Color, Pen>();
            foreach (Marker m in currentMarkers)
            {
                if (!bMarkers.ContainsKey(m.Color))
                    bMarkers.Add(m.Color, resourceMan.ManagedBrush(m.Color));

                if (!pMarkers.ContainsKey(m.Color))
                {
                    Pen p = resourceMan.ManagedPen(m.Color);
                    pMarkers.Add(m.Color, p);
                }
            }

            // interactive marker and static markers

			AxisControl contourUpDownControl;			
            if (manager.AcManager.NotHiddenValueAxes.Count == 0)
            {
                gfx.Transform = saved;
				return;
            }
            
			// Triangle and sideband geometry is taken from the first visible value axis.
			contourUpDownControl = manager.AcManager.NotHiddenValueAxes[0].Control; 

			int valueAxisMin = contourUpDownControl.PixelMin;
			int valueAxisMax = contourUpDownControl.PixelMax;

            bool alignIsVertical = contourUpDownControl.Parent.Layout.Align == Alignment.Vertical;
            bool valueFlipped = contourUpDownControl.Parent.Layout.Flipped;
            bool tickAxisFlipped = manager.AbManager.TickAxis.Control.Parent.Layout.Flipped;
            bool tickAxisOnOtherSide = manager.AbManager.TickAxis.Layout.Position == Position.TopLeft;

            // The interactive marker id; PaintMarkers reads it but the painting below does not use
            // it.
            Guid gripperId = settings.InteractiveMarkerDefinition.Id;

            // key is marker guid, value is stack height number
            Dictionary<Guid, int> stackPixelShifts = new Dictionary<Guid, int>();
            
            foreach (Marker m in visMarkers)
            {
				// The pen object is shared per color. Bold and highlight widen it for this marker,
				// and the same amounts are subtracted before the next marker.
				var mPenNonConst = pMarkers[m.Color];
            	mPenNonConst.DashStyle = m.DashStyle;
            	if (m.Bold)
                	mPenNonConst.Width += 1;

                bool highlighted = highlightedMarkerIds.Contains(m.Id);

                if (!collapsingMarkers || !m.Collapsed)
                {
                    if (highlighted)
                        mPenNonConst.Width += 1;

                    if (markerIdsThatCanBeDrawn.Contains(m.Id))
                    {
                        int height = 0;

						// Contour layout draws only the gripper. Other layouts draw the full
						// marker, and the stack layer reports how high its triangle was pushed.
						if (contour)
						{
                            // in contour do not draw the triangles but display the gripper instead
							m.PaintMarkerGripperOnly(gfx, bMarkers[m.Color], pMarkers[m.Color]);
						}
						else
						{
							m.Paint(gfx, bMarkers[m.Color], pMarkers[m.Color], markerStackLayer, out height);
						}
						// With collapsing, each marker's triangle stack height is remembered so
						// its sideband line can be moved clear of the stack.
						if (collapsingMarkers)
						{
							stackPixelShifts[m.Id] = height;
						}
                    }

                    if (highlighted)
                        mPenNonConst.Width -= 1;
                }

				if (m.Bold)
					mPenNonConst.Width -= 1;

			}

            // Sideband connecting lines are not drawn in contour layout.
            if (sideMinAndMaxMarkers != null && !contour)
            {
                DashStyle oldStyle = settings.DashStyleSidebands;

                for (int i = 0; i < sideMinAndMaxMarkers.Count; i++)
                {
                    Marker m = sideMinAndMaxMarkers[i];

                    if (!collapsingMarkers || !m.Collapsed)
                    {
                        bool highlighted = highlightedMarkerIds.Contains(m.Id);

                        Pen pen = pMarkers[m.Color];
                        pen.DashStyle = oldStyle;
                        
                        if (m.Bold)
                            pen.Width += 1;

                        if (highlighted)
                            pen.Width += 1;


                        Point sideMin1Point = sideMin1[i];
                        Point sideMin2Point = sideMin2[i];
                        Point sideMax1Point = sideMax1[i];
                        Point sideMax2Point = sideMax2[i];

                        // Moves one end of the sideband line by the main marker's stack height;
                        // see ChangeSideBandPoints.
                        if (collapsingMarkers)
                        {
                            ChangeSideBandPoints(stackPixelShifts, alignIsVertical, valueFlipped, tickAxisOnOtherSide, m, ref sideMin1Point, ref sideMin2Point, ref sideMax1Point, ref sideMax2Point);
                        }
                        gfx.DrawLine(pen, sideMin1Point, sideMin2Point);
                        if (!collapsingMarkers || !sideMinAndMaxMarkers[i].Collapsed)
                        {
                            gfx.DrawLine(pen, sideMax1Point, sideMax2Point);
                        }

                        if (highlighted)
                            pen.Width -= 1;

                        if (m.Bold)
                            pen.Width -= 1;
                    }
                }
            }

			// set dash back to solid
            foreach (Pen p in pMarkers.Values)
            {
				// All shared pens are returned to solid so later users of the managed pens see the
				// default style.
				p.DashStyle = DashStyle.Solid;
            }

            // Dots and dot connecting lines are skipped while the axis is being panned.
            if (!manager.AbManager.IsPanning())
            {
                int n = 0;
                foreach (List<Dictionary<Marker, MarkerValue>> recordsValueList in valueListWithAllRecords)
                {
                    if (!valueCurves[n].Hidden)
                    {
                        Brush solid = resourceMan.ManagedBrush(resMan.colorPool[valueCurves[n].ColorIndex]);

                        int moveX = 0, moveY = 0;
                        int stepX = 0, stepY = 0;

                        // Walks planes from index 0 upward. valuesLevel holds plane r's values and
                        // is replaced by plane r+1's after each step, so every plane is paired
                        // with its next neighbour.
                        Dictionary<Marker, MarkerValue> valuesLevel = recordsValueList[0];
                        Size prevOff = lm.GetPlaneOffset(0);

                        for (int r = 0; r < recordsValueList.Count; r++)
                        {
                            // frontplane is the last plane. backplane is the one just before it,
                            // where connecting lines are only drawn if the dot lies on the marker
                            // line.
                            bool frontplane = r == manager.LayoutManager.PlaneCountSetting - 1;
                            bool backplane = r == manager.LayoutManager.PlaneCountSetting - 2;

                            // after the first plane we need to reset the planetransform
                            gfx.Transform = saved;

                            Size currOff = lm.GetPlaneOffset(r + 1);

                            // Each plane is drawn translated by its own offset.
                            Size sum = prevOff;

                            Dictionary<Marker, MarkerValue> frontValuesLevel = valuesLevel;

                            // The last plane has no neighbour, so an empty dictionary makes it
                            // draw dots without connecting lines.
                            Dictionary<Marker, MarkerValue> backValuesLevel = recordsValueList.Count > r + 1 ? recordsValueList[r + 1] : new Dictionary<Marker, MarkerValue>();
                            // Contour layout draws untranslated, because contour values already
                            // carry screen positions from the time axis.
                            if (contour)
                            {
                                // insert connection lines
                                if (connectDots)
                                {
                                    foreach (Marker m in frontValuesLevel.Keys)
                                    {
                                        if (backValuesLevel.ContainsKey(m) && frontValuesLevel.ContainsKey(m))
                                        {
                                            Point pointBack = backValuesLevel[m].Location;
                                            Point pointFront = frontValuesLevel[m].Location;

                                            Pen p = pMarkers[m.Color];

                                            if (m.Bold)
                                                p.Width += 1;
                                            gfx.DrawLine(p, pointBack, pointFront);
                                            if (m.Bold)
                                                p.Width -= 1;
                                        }
                                    }
                                }

                                // paint the dots
                                if (!this.HideMarkerDots)
                                {
                                    foreach (MarkerValue v in frontValuesLevel.Values)
                                    {
                                        v.Paint(gfx, solid, pMarkers[v.Color], false);
                                    }
                                }
                            }
                            else if (!(manager.LayoutManager.PlaneCount == 1) || frontplane)
                            {
                                // moveX/moveY carry a point from plane r+1's offset into plane r's
                                // coordinates, so a connecting line can be drawn under one
                                // transform.
                                moveX = -sum.Width + currOff.Width;
                                moveY = -sum.Height + currOff.Height;
                                gfx.TranslateTransform(sum.Width, sum.Height);

                                // insert connection lines
                                if (connectDots)
                                {
                                    foreach (Marker m in frontValuesLevel.Keys)
                                    {
                                        if (backValuesLevel.ContainsKey(m) && frontValuesLevel.ContainsKey(m))
                                        {
                                            Point pointBack = backValuesLevel[m].Location;
                                            if (backplane && !m.PointOnMarkerLine(pointBack)) continue; // if there is no line on the back we can't draw lines to the front

                                            Point pointFront = frontValuesLevel[m].Location;
                                            // int.MaxValue marks values outside the scales; no
                                            // line is drawn to or from them.
                                            if (pointFront.X == int.MaxValue || pointFront.Y == int.MaxValue || pointBack.X == int.MaxValue || pointBack.Y == int.MaxValue)
                                                continue;

                                            Pen p = pMarkers[m.Color];

                                            if (m.Bold)
                                                p.Width += 1;

                                            pointBack.Offset(moveX, moveY);

                                            gfx.DrawLine(p, frontValuesLevel[m].Location, pointBack);

                                            if (m.Bold)
                                                p.Width -= 1;
                                        }
                                    }
                                }

                                // paint the dots
                                if (!this.HideMarkerDots)
                                {
                                    foreach (MarkerValue v in frontValuesLevel.Values)
                                    {
                                        // Only the front plane's dots are painted with the front
                                        // flag set.
                                        v.Paint(gfx, solid, pMarkers[v.Color], frontplane);
                                    }
                                }
                            }


                            valuesLevel = backValuesLevel;

                            prevOff = currOff;
                        }
                    }

                    n++;
                }
            }


            // marker labels
            Brush white = resourceMan.ManagedBrush(resMan.backColor);

            // Horizontal layout draws labels unrotated. Vertical layout rotates each label by 90
            // degrees around the top-right corner of its already-swapped rectangle.
            if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
            {
                foreach (Marker m in visMarkers_large)
                {
                    if (collapsingMarkers && m.Collapsed)
                    {
                        continue;
                    }
                    if (markerIdsThatCanBeDrawn.Contains(m.Id))
                    {
                        m.PaintLabel(gfx, bMarkers[m.Color], white, pMarkers[m.Color], resMan.fontLabel, false, contour);
                    }
                }
            }
            else
            {
                Matrix toRotate2 = gfx.Transform;
                foreach (Marker m in visMarkers_large)
                {
                    if (!collapsingMarkers || !m.Collapsed)
                    {
                        Matrix changeMatrix = toRotate2.Clone();

                        changeMatrix.Translate(m.rText.Right, m.rText.Top);
                        changeMatrix.Rotate(90);

                        gfx.Transform = changeMatrix;

                        if (markerIdsThatCanBeDrawn.Contains(m.Id))
                        {
                            m.PaintLabel(gfx, bMarkers[m.Color], white, pMarkers[m.Color], resMan.fontLabel, true, contour);
                        }
                    }
                }
            }


            gfx.Transform = saved;
		}

	    /// <summary>
	    /// Moves one end of a sideband connecting line by the triangle stack height, so the line
	    /// starts beyond the stacked triangles. The end and sign depend on value-axis orientation,
	    /// tick axis side and flip. Example: vertical value control, tick axis on the normal side,
	    /// not flipped moves both min points up by height.
	    /// </summary>
	    private static void ChangeSideBandPoints(Dictionary<Guid, int> stackPixelShifts, bool vControlVertical, bool vControlFlipped,
            bool tickaxisOnOtherSide, Marker m, ref Point sideMin1Point, ref Point sideMin2Point, ref Point sideMax1Point, ref Point sideMax2Point)
	    {
	        int height;
            // Markers without a recorded stack height, such as those not drawn with collapsing,
            // keep their points.
            if (stackPixelShifts.TryGetValue(m.Id, out height))
            {
                if (vControlVertical)
                {
                    if (!tickaxisOnOtherSide)
                    {
                        if (!vControlFlipped)
                        {
                            sideMin1Point.Y -= height;
                            sideMin2Point.Y -= height;
                        }
                        else
                        {
                            sideMax1Point.Y -= height;
                            sideMax2Point.Y -= height;
                        }
                    }
                    else
                    {
                        if (!vControlFlipped)
                        {
                            sideMax1Point.Y += height;
                            sideMax2Point.Y += height;
                        }
                        else
                        {
                            sideMin1Point.Y += height;
                            sideMin2Point.Y += height;
                        }
                    }
                }
                else
                {
                    if (!tickaxisOnOtherSide)
                    {
                        if (!vControlFlipped)
                        {
                            sideMax1Point.X -= height;
                            sideMax2Point.X -= height;
                        }
                        else
                        {
                            sideMin1Point.X -= height;
                            sideMin2Point.X -= height;
                        }
                    }
                    else
                    {
                        if (!vControlFlipped)
                        {
                            sideMin1Point.X += height;
                            sideMin2Point.X += height;
                        }
                        else
                        {
                            sideMax1Point.X += height;
                            sideMax2Point.X += height;
                        }
                    }	
                }
			}
	    }

		public void OnPaintMarkers(object sender, PaintEventArgs e)
        {
			PaintMarkers(e.Graphics);
		}

		/// <summary>
		/// Brings the popup window in line with the current state. It is hidden while temporarily
		/// suppressed or when no marker can be drawn. A change in visibility alone causes the
		/// repaint; otherwise a visible popup is invalidated.
		/// </summary>
		private void InvalidatePopup()
        {
            if (temporarilyHidePopup || markerIdsThatCanBeDrawn.Count == 0)
            {
                olwPopup.Visible = false;
                olwPopup.Invalidate();
                return;
            }

            if (olwPopup.Visible != (valuePopup != null))
            {
                olwPopup.Visible = (valuePopup != null);
                return;
            }

            if (olwPopup.Visible)
                olwPopup.Invalidate();
        }

        /// <summary>
        /// true hides the popup until called again with false.
        /// </summary>
        public void TemporarilyHidePopup(bool startTrueEndFalse)
        {
            temporarilyHidePopup = startTrueEndFalse;
            InvalidatePopup();
        }

        /// <summary>
        /// Paints the hovered value label in the curve's color. It draws only for dots on plane
        /// PlaneCount - 1, and not while markers are hidden. Because that plane index is
        /// non-negative, valuePopup and curvePopup are set.
        /// </summary>
        public void OnPaintPopup(object sender, PaintEventArgs e)
		{
            // don't paint when the back plane point is hovered
			if (recordNrPopup != manager.LayoutManager.PlaneCount - 1)
				return;

            if (settings.HideTemporarily)
                return;

			Matrix saved = e.Graphics.Transform.Clone();

            Size offset = manager.LayoutManager.FrontPlaneOffset;

            e.Graphics.TranslateTransform(offset.Width, offset.Height);

            ResourceSettings resMan = manager.Res;
            ResourceManager resourceMan = manager.ResourceManager;

            Color color = resMan.colorPool[curvePopup.ColorIndex];
            Pen pen = resourceMan.ManagedPen(color);
            Brush solid = resourceMan.ManagedBrush(color);
			Brush white = resourceMan.ManagedBrush(resMan.backColor);

			valuePopup.PaintLabel(e.Graphics, solid, white, pen, resMan.fontLabel, false);
			e.Graphics.Transform = saved;
		}

        #endregion

		#region Old Marker Fundamental Drop Events
        /// <summary>
        /// Ids of enabled definitions whose sideband offset is a static value; only those offsets
        /// can be dragged.
        /// </summary>
        public List<Guid> GetStaticSidebandMarkerIds()
        {
            List<Guid> markerIds = new List<Guid>();
            foreach (MarkerDefinition md in settings.AllCurrentEnabledMarkerDefintions)
            {
                if (md.SidebandOffset.IsStatic())
                    markerIds.Add(md.Id);
            }
            return markerIds;
		}

		/// <summary>
		/// Ids of enabled definitions with a static fundamental.
		/// </summary>
		public List<Guid> GetStaticMarkerIds()
		{
			List<Guid> markerIds = new List<Guid>();
			foreach (MarkerDefinition md in settings.AllCurrentEnabledMarkerDefintions)
			{
				if (md.Freq.IsStatic())
					markerIds.Add(md.Id);
			}
			return markerIds;
		}

		/// <summary>
		/// Writes a new static sideband offset straight into the live definition, bypassing
		/// ApplySettings, and recomputes. UpdateFrequencies copies the definition's offset into
		/// every sideband marker of that main marker. Setting the same value again does nothing.
		/// </summary>
		public void MarkerSidebandOffsetChanged(Guid id, double sidebandOffset)
		{
			MarkerDefinition md = settings.AllCurrentMarkerDefinitions.Find(x => x.Id == id);
			if (sidebandOffset == md.SidebandOffset.DefaultValue)
				return;

			// The offset becomes a static value, so a channel-based offset is replaced as well.
			md.SidebandOffset = new qualelia.View.Utility.DynValueSettings(sidebandOffset);

			// update changes
			Update();

            if (!useOverlay)
                manager.Chart.Invalidate();
		}
        #endregion

        #region Marker move / mouse over methods for static and interactive marker
        /// <summary>
        /// Returns the first draggable sideband or higher-harmonic line under the mouse, or null.
        /// Candidates are the outermost static sidebands on each side and static harmonics with a
        /// multiplier magnitude above 1. A hit needs less than 4 pixels across the line and a
        /// position between its ends.
        /// </summary>
        public Marker MouseOverSidebandOrHarmonic(MouseEventArgs e)
        {
            Point pMouse = new Point(e.X, e.Y) - this.manager.LayoutManager.FrontPlaneOffset;

            bool vAxisVertical = manager.LayoutManager.ValueAlign == Alignment.Vertical;
            bool vAxisFlipped = manager.LayoutManager.ValueFlipped;
            bool contour = this.manager.LayoutManager.Contour;

            List<Marker> outerStaticSidebandMarkers = this.GetOuterStaticSidebandMarkers();
            List<Marker> harmonics2Markers = this.GetHarmonicMarkers();


            List<Marker> sidebandAndHarmonics = new List<Marker>();
            sidebandAndHarmonics.AddRange(outerStaticSidebandMarkers);
            sidebandAndHarmonics.AddRange(harmonics2Markers);

            foreach (Marker m in sidebandAndHarmonics)
            {
                Point p1 = m.p1;
                Point p2 = m.p2;

                // uses the stack of triangles to get the right height offset
                if (!contour)
                {
                    int dummy;
                    // Outside contour layout the stack layer shifts the endpoints past the
                    // triangles, so the hit test uses what is actually drawn.
                    markerStackLayer.ChangeMarkerPoints(m, ref p1, ref p2, out dummy);
                }

                // in contour mode the mouse must be within the gripper height of one of the marker ends
                if (!contour || Math.Abs(p1.Y - pMouse.Y) < GripperHeight || Math.Abs(p2.Y - pMouse.Y) < GripperHeight)
                {
                    // check if the horizontal/vertical distances are ok
                    if (vAxisVertical && Math.Abs(p1.X - pMouse.X) < 4 && 
                        ((vAxisFlipped == false && p1.Y - pMouse.Y >= 0 && p2.Y - pMouse.Y <= 0) ||
                        (vAxisFlipped == true && p1.Y - pMouse.Y <= 0 && p2.Y - pMouse.Y >= 0)))
                    {
                        return m;
                    }
                                  
                    // check if the horizontal/vertical distances are ok
                    if (!vAxisVertical && Math.Abs(p1.Y - pMouse.Y) < 4 && 
                        ((vAxisFlipped == false && p1.X - pMouse.X <= 0 && p2.X - pMouse.X >= 0) ||
                        (vAxisFlipped == true && p1.X - pMouse.X >= 0 && p2.X - pMouse.X <= 0)))
                    {
                        return m;
                    }
                }
            }

            return null;
        }

        private List<Marker> GetHarmonicMarkers()
        {
            if (visMarkers_large == null)
            {
                return new List<Marker>();
            }

            // Only harmonics of static fundamentals are draggable; multipliers of -1, 0 and 1 are
            // main markers.
            return this.visMarkers_large.FindAll(x => (x.HarmonicMultiplier > 1 || x.HarmonicMultiplier < -1) && x.FundamentalFrequency.IsStatic());
        }

        /// <summary>
        /// gets the outermost static sideband markers, below and above, of each marker
        /// </summary>
        /// <returns></returns>
        private List<Marker> GetOuterStaticSidebandMarkers()
        {
            // Lower sidebands first, then upper ones.
            List<Marker> markers = this.GetOuterStaticSidebandMarkers(this.sideBelow, false);
            markers.AddRange(this.GetOuterStaticSidebandMarkers(this.sideAbove, true));
            return markers;
        }

        /// <summary>
        /// For each main marker id with a static offset, returns the sideband with the extreme
        /// OffsetFactor: the most negative for the lower side (for example -3) and the largest for
        /// the upper side.
        /// </summary>
        private List<Marker> GetOuterStaticSidebandMarkers(List<Marker> sidebandMarkers, bool belowFalseAboveTrue)
        {
            List<Marker> outerMarkers = new List<Marker>();
            HashSet<Guid> staticMarkerIds = new HashSet<Guid>();
            
            foreach (Marker m in sidebandMarkers)
            {
                if (m.OffSet.IsStatic())
                    staticMarkerIds.Add(m.Id);
            }

            foreach (var id in staticMarkerIds)
            {
                List<Marker> markers = new List<Marker>();
                markers.AddRange(sidebandMarkers.FindAll(x => x.Id == id));

                double extremeValue = belowFalseAboveTrue ? double.MinValue : double.MaxValue;
                Marker extremeMarker = null;

                foreach (Marker m in markers)
                {
                    if ((belowFalseAboveTrue && m.OffsetFactor > extremeValue) ||
                        (!belowFalseAboveTrue && m.OffsetFactor < extremeValue))
                    {
                        extremeValue = m.OffsetFactor;
                        extremeMarker = m;
                    }
                }

                if (extremeMarker != null)
                    outerMarkers.Add(extremeMarker);
            }

            return outerMarkers;
        }

        /// <summary>
        /// Drags a sideband or harmonic marker. For a sideband it solves the new static offset from
        /// the mouse frequency; for a harmonic it derives the new fundamental and moves the main
        /// marker. Markers with OffsetFactor 0 (main markers) are ignored. The mouse frequency is
        /// clamped to the tick scale.
        /// </summary>
        public void MoveSidebandOrHarmonicMarker(Point location, ref Marker movingSidebandMarker)
        {
            bool vAxisVertical = this.manager.LayoutManager.ValueAlign == Alignment.Vertical;
            Point pMouse = location - this.manager.LayoutManager.FrontPlaneOffset;
            
            if (movingSidebandMarker == null || movingSidebandMarker.OffsetFactor == 0)
                return;

            if (movingSidebandMarker.HarmonicMultiplier <= 1 && movingSidebandMarker.HarmonicMultiplier >= -1 &&
                movingSidebandMarker.OffsetFactor == 0)
                return;

            bool ok;
            // v is the main definition's frequency without any sideband offset; sidebands are
            // measured from it.
            double v = GetFrontTickFreq(movingSidebandMarker.Id, out ok);
            if (!ok) return;

            ScaleDouble tAxisScale = manager.AbManager.TickAxis.CurrentScale;
            double newFrequency = tAxisScale.TransformToScale(vAxisVertical ? pMouse.X : pMouse.Y);

            if (newFrequency < tAxisScale.Min)
                newFrequency = tAxisScale.Min;
            else if (newFrequency > tAxisScale.Max)
                newFrequency = tAxisScale.Max;

            if (movingSidebandMarker.HarmonicMultiplier >= -1 && movingSidebandMarker.HarmonicMultiplier <= 1)
            {
				double fVal = 1;
				Guid markerId = movingSidebandMarker.Id;
				MarkerDefinition def = settings.AllMarkerDefinitions.Find(x => x.Id == markerId);
				if (def != null)
					fVal = GetSidebandUnitFactor(def, manager.LayoutManager.PlaneCountSetting - 1);
					
                // Example: a fundamental of 100, the mouse at 85, a sideband with OffsetFactor -3
                // and unit factor 1 give (85 - 100) / -3 = 5.
                double newOffset = (newFrequency - v) / ((movingSidebandMarker.OffsetFactor ) * fVal);

                // A negative result means the mouse crossed the fundamental. The drag switches to
                // the outermost sideband on the other side with the sign flipped. Mouse at 110
                // with factor -3 gives -3.33, so the upper marker is used with 3.33. Without such
                // a marker the offset becomes 0.
                if (newOffset < 0)
                {
                    Marker markerOnOtherSide = GetSidebandMarkerOnOtherSide(movingSidebandMarker);
                    if (markerOnOtherSide != null)
                    {
                        newOffset *= -1;
                        movingSidebandMarker = markerOnOtherSide;
                    }
                    else
                        newOffset = 0;
                }

                // movingSidebandMarker is passed by ref, so the caller keeps dragging the marker
                // on the other side after a switch.
                this.MarkerSidebandOffsetChanged(movingSidebandMarker.Id, newOffset);
            }
            else // higher harmonics
            {
				int factor = movingSidebandMarker.HarmonicMultiplier;

				double newFund;
				// Example: dragging the 3rd harmonic to 300 gives a fundamental of 100, and
				// dragging the 1/4 subharmonic to 25 also gives 100.
				if (factor > 1)
					newFund = newFrequency / factor;
				else
					newFund = newFrequency * -factor;

				// Harmonics of the interactive marker may leave the visible scale; static ones go
				// through MoveStaticMarker.
				if (IsInteractiveMarker(movingSidebandMarker.Id))
					this.MoveInteractiveMarker(newFund, true);
				else
                    this.MoveStaticMarker(newFund, movingSidebandMarker.Id);
			}
        }

        /// <summary>
        /// Returns the outermost sideband on the opposite side: for an upper marker (positive
        /// factor) the most negative lower one, for a lower marker the largest upper one. Returns
        /// null when that side has none.
        /// </summary>
        private Marker GetSidebandMarkerOnOtherSide(Marker outerSidebandMarker)
        {
            bool below = outerSidebandMarker.OffsetFactor > 0;
            List<Marker> sidebandMarkerSide = below ? this.sideBelow.FindAll(x => x.Id == outerSidebandMarker.Id) :
                this.sideAbove.FindAll(x => x.Id == outerSidebandMarker.Id);

            // get marker with most extreme offset factor
            Marker markerWithExtremeOffsetFactor = null;
            double deviationExtreme = below ? double.MaxValue : double.MinValue;

            foreach (Marker temp in sidebandMarkerSide)
            {
                if ((!below && temp.OffsetFactor > deviationExtreme) ||
                    (below && temp.OffsetFactor < deviationExtreme))
                {
                    deviationExtreme = temp.OffsetFactor;
                    markerWithExtremeOffsetFactor = temp;
                }
            }
            return markerWithExtremeOffsetFactor;
        }

        // should be called when dragging the marker
        public void MoveSidebandOrHarmonicMarker(MouseEventArgs e, ref Marker movingSidebandMarker)
        {
            MoveSidebandOrHarmonicMarker(e.Location, ref movingSidebandMarker);
        }

        /// <summary>
        /// Hit test on the grab rectangles of the movable marker, each grown by 4 pixels; the mouse
        /// is shifted into front-plane coordinates first.
        /// </summary>
        public bool MouseOverInteractiveMarker(MouseEventArgs e)
        {
            Marker interactiveMarker = currentMarkers.Find(x => x.movable);
            if (interactiveMarker == null)
                return false;

            Point pMouse = new Point(e.X, e.Y) - this.manager.LayoutManager.FrontPlaneOffset;

            Rectangle r1 = interactiveMarker.r1;
            r1.Inflate(4, 4);
            Rectangle r2 = interactiveMarker.r2;
            r2.Inflate(4, 4);

            if (r1.Contains(pMouse) || r2.Contains(pMouse))
                return true;

            return false;
        }

        public void MoveInteractiveMarker(MouseEventArgs e, bool attractToDataPoint)
        {
            this.MoveInteractiveMarkerBasedOnMouseLocation(e.Location, attractToDataPoint);
        }

        /// <summary>
        /// Moves the interactive marker to the mouse position, optionally snapping to the nearest
        /// sample of any visible curve. Nothing changes when the resulting pixel equals the
        /// marker's current pixel, which avoids a full Update for sub-pixel mouse moves.
        /// </summary>
        public void MoveInteractiveMarkerBasedOnMouseLocation(Point clientMouseLocation, bool attractToDataPoint)
        {
            Marker interactiveMarker = currentMarkers.Find(x => x.movable);
            if (interactiveMarker == null)
                return;

            ScaleDouble tickScale = manager.AbManager.TickAxis.CurrentScale;

            Point pMouse = clientMouseLocation - this.manager.LayoutManager.FrontPlaneOffset;

            bool ok;
            // The current position is read from the definition; a frequency that cannot be
            // computed cancels the move.
            double valMarker = GetFrontTickFreq(settings.InteractiveMarkerDefinition.Id, out ok);
            if (!ok)
                return;
            int valMarker_px = tickScale.TransformToPixel(valMarker);

            int px = -1;
            double preferedFreq = -1;

            if (attractToDataPoint)
            {
                // The tick coordinate is X for a horizontal base and Y for a vertical one.
                double currentTickFreq = tickScale.TransformToScale((manager.LayoutManager.BaseAlign == Alignment.Horizontal) ? pMouse.X : pMouse.Y);

                // get data points nearby
                double nextHigher = this.GetNextFrequency(currentTickFreq, true, 1, false);
                // GetNextFrequency returns -1 when no sample exists in that direction. If only one
                // side has a sample it is used; with equal distances no sample is chosen and the
                // move is cancelled.
                double nextLower = this.GetNextFrequency(currentTickFreq, false, 1, false);

                double diff1 = nextHigher - currentTickFreq;
                double diff2 = currentTickFreq - nextLower;

                // if there are no data points available
                if (nextHigher < 0 && nextLower >= 0)
                    preferedFreq = nextLower;
                else if (nextLower < 0 && nextHigher >= 0)
                    preferedFreq = nextHigher;
                // else the nearest data point is used
                else if (diff1 < diff2)
                    preferedFreq = nextHigher;
                else if (diff2 < diff1)
                    preferedFreq = nextLower;

                // is false when both neighbouring data points are invalid (use ('Peak' key + 'PageUp' key) or ('Peak' key + 'PageDown' key) in that case)
                if (preferedFreq < 0)
                    return;

                // The snapped frequency is converted to a pixel so the comparison below works on
                // the same pixel grid.
                px = tickScale.TransformToPixel(preferedFreq);
                if (manager.LayoutManager.BaseAlign == Alignment.Horizontal)
                    pMouse.X = px;
                else
                    pMouse.Y = px;
            }
            else
            {
                px = ((manager.LayoutManager.BaseAlign == Alignment.Horizontal) ? pMouse.X : pMouse.Y);
                preferedFreq = tickScale.TransformToScale(px);
            }

            // always react to the mouse location - 'attractToDataPoint' is used to let change location the marker to a data point
            if (valMarker_px != px)
            {
                // The stored value is re-derived from the pixel and clamped to the tick scale, so
                // the marker always lands inside the visible range.
                preferedFreq = tickScale.TransformToScale(px);

                if (preferedFreq < tickScale.Min)
                    preferedFreq = tickScale.Min;
                else if (preferedFreq > tickScale.Max)
                    preferedFreq = tickScale.Max;

                settings.InteractiveMarkerDefinition.Freq.DefaultValue = preferedFreq;
                interactiveMarker.FundamentalFrequency.DefaultValue = preferedFreq;

				// update changes
                Update();
                this.manager.View.ChangeMarkerMultiplierTextBox();

                if (!useOverlay)
                    manager.Chart.Invalidate();
            }
        }

		/// <summary>
		/// Moves a static marker with a static fundamental so that fundamental × Factor equals
		/// tickValue. Example: Factor 2 and tick 100 store 50. The live definition and the Marker
		/// are both updated, and definitions with a channel are ignored.
		/// </summary>
		public void MoveStaticMarker(double tickValue, Guid markerId)
		{
			MarkerDefinition def = settings.StaticMarkerDefinitions.Find(x => x.Id == markerId);
			if (def == null)
				return;

			if (!def.Freq.IsStatic())
				return;

			if (def.Freq.DefaultValue * def.Factor != tickValue)
			{
				def.Freq.DefaultValue = tickValue / def.Factor;
				Marker m = GetCurrentMarkerWithId(markerId);
				if (m != null)
					m.FundamentalFrequency.DefaultValue = tickValue / def.Factor;
				Update();

                if (!useOverlay)
                    manager.Chart.Invalidate();
			}
		}

        /// <summary>
        /// Sets the interactive marker's raw fundamental, clamped to the tick scale unless going
        /// out of scale is allowed, then recomputes and refreshes the multiplier text box.
        /// </summary>
        public void MoveInteractiveMarker(double tickValue, bool goingOutOfScaleIsAllowed = false)
        {
            Marker interactiveMarker = currentMarkers.Find(x => x.movable);
            if (interactiveMarker == null)
                return;

            ScaleDouble tickScale = manager.AbManager.TickAxis.CurrentScale;

            if (!goingOutOfScaleIsAllowed)
            {
                if (tickValue < tickScale.Min)
                    tickValue = tickScale.Min;
                else if (tickValue > tickScale.Max)
                    tickValue = tickScale.Max;
            }

            settings.InteractiveMarkerDefinition.Freq.DefaultValue = tickValue;
            interactiveMarker.FundamentalFrequency.DefaultValue = tickValue;

            // update changes
            Update();
            this.manager.View.ChangeMarkerMultiplierTextBox();

            if (!useOverlay)
                manager.Chart.Invalidate();
        }

        /// <summary>
        /// Moves the interactive marker to the highest sample within one tenth of the base range
        /// around its current position. It checks the selected record of every curve (hidden ones
        /// only on request) with a positive bin width. Candidates outside the base scale are
        /// ignored.
        /// </summary>
        public void InteractiveMarkerGoToNearestPeak(bool takeIntoAccountHiddenCurves)
        {
			Marker interactiveMarker = currentMarkers.Find(x => x.movable);
            if (interactiveMarker == null)
                return;

            ScaleDouble baseScale = manager.AbManager.BaseAxis.CurrentScale;

            // "delta" is 1/10th of the scale range
            double delta = (baseScale.Max - baseScale.Min) / 10;

            // Curves with a non-positive bin width cannot be indexed and are left out.
            List<Curve> curves = manager.AcManager.Curves.FindAll(x => ((takeIntoAccountHiddenCurves || !x.Hidden) && x.DeltaBase > 0.0));

            int selectedRecord = manager.AcManager.SelectedRecord;

            double newFreq = -1;
            
            // start high since we are looking for a peak
            double peakValue = double.MinValue;

            bool ok;
			// The marker position at the selected record is taken and then converted to the base
			// axis, where bin indices are defined.
			double interactiveFreq = GetTickFreq(interactiveMarker.Id, out ok, selectedRecord);
            if (!ok)
                return;

            // get freq to use in the frequency domain
            interactiveFreq = manager.AbManager.BaseAxis.CurrentScale.TransformToScaleFromContinuousPixel(manager.AbManager.TickAxis.CurrentScale.TransformToContinuousPixel(interactiveFreq));

            foreach (Curve curve in curves)
            {
                CurveData cd = curve.GetCurveData(selectedRecord);
                if (cd == null || cd.GetDeltaBase() <= 0.0)
                    continue;

                double[] data = cd.GetData(manager.BandSpectrum, curve.BandCurveFunction, curve.BandFunctionDifferenceConfig, curve.EventMode, curve.TeachReferenceForLimits);
                if (data == null || data.Length == 0)
                    continue;

                // double resolution 'double' type -> rounding needed
                int checkingRange = Math.Max((int)Math.Round(delta / cd.GetDeltaBase()), 1);
                // Example: a base range of 0 to 1000 gives a window of 100; with bin width 2.5
                // that is 40 bins each side, and a marker at 251 maps to bin 100.
                int indexInArray = (int)Math.Round(interactiveFreq / cd.GetDeltaBase());

                // check if the resulting index is valid and if the value at the index is the highest so far
                if (indexInArray >= 0 && indexInArray < data.Length && data[indexInArray] > peakValue)
                {
                    double freqToTake = cd.GetDeltaBase() * indexInArray;

                    // check whether the resulting frequency is valid (may not lay within the frequency range of interest)
                    if (freqToTake >= baseScale.Min && freqToTake <= baseScale.Max)
                    {
                        peakValue = data[indexInArray];
                        newFreq = cd.GetDeltaBase() * indexInArray;
                    }
                }

                // Each bin in the window replaces the best so far only when strictly higher, so
                // ties keep the first sample found.
                for (int j = indexInArray - checkingRange; j <= indexInArray + checkingRange; j++)
                {
                    // check if the index is valid and check whether a peak is found
                    if (j >= 0 && j < data.Length && data[j] > peakValue)
                    {
                        double freqToTake = cd.GetDeltaBase() * j;
                        
                        // check whether the resulting frequency is valid (may not lay within the frequency range of interest)
                        if (freqToTake >= baseScale.Min && freqToTake <= baseScale.Max)
                        {
                            peakValue = data[j];
                            newFreq = cd.GetDeltaBase() * j;
                        }
                    }
                }
            }

            if (newFreq >= 0)
            {
                // The peak found on the selected record is scaled by the ratio of the selected
                // record's fundamental to the front plane's, then converted back to the tick axis.
                double recordFactor = GetRecordTickMultiplicationFactor(interactiveMarker.Id, manager.LayoutManager.PlaneCountSetting - 1, selectedRecord);

                // convert back to time/angle domain
                newFreq = manager.AbManager.TickAxis.CurrentScale.TransformToScaleFromContinuousPixel(manager.AbManager.BaseAxis.CurrentScale.TransformToContinuousPixel(newFreq * recordFactor));

                this.MoveInteractiveMarker(newFreq, false);
            }
        }

        /// <summary>
        /// Steps amountOfSteps times to the neighbouring sample position in the given direction
        /// across all curves, using each curve's bin grid. Returns -1 when no curve offers a
        /// position, for example when the list of curves is empty.
        /// </summary>
        private double GetNextFrequency(double currentFreq, bool moveUp, int amountOfSteps, bool takeIntoAccountHiddenCurves)
        {
            
            // convert to pixel coordinates, then to a value on the baseAxis,
            // this removes the floating point errors, and snaps 'currentFreq' to the axis
            double newFreq = manager.AbManager.BaseAxis.CurrentScale.TransformToScaleFromContinuousPixel(manager.AbManager.TickAxis.CurrentScale.TransformToContinuousPixel(currentFreq));
            // The start value is snapped through pixel space onto the base axis before stepping.
            double currentFreqCopy = newFreq;

            bool foundValidFrequency = true;

            List<Curve> curves = manager.AcManager.Curves.FindAll(x => ((takeIntoAccountHiddenCurves || !x.Hidden) && x.DeltaBase > 0.0));

            while (amountOfSteps > 0 && foundValidFrequency)
            {
                // set new freq to the far end in the moving direction
                newFreq = moveUp ? double.MaxValue : double.MinValue;
                foundValidFrequency = false;

                // check all curves
                foreach (Curve curve in curves)
                {
                    // get +/- the amount of freq that is present in one record (one sample)
                    double nextTemp;
                    // Example: curves with bin widths 2 and 3 at position 7 moving up offer 8 and
                    // 9, and the nearer, 8, is taken. The rounding to seven places lets 27.999999
                    // with width 1 step up to 28, not 28 + 1.
                    if (moveUp)
                    {
						// round to 1E-7 for the owords "a value just above the current position" e.g. with t=27.999999 and up ==> t=28
						nextTemp = (Math.Floor(Math.Round(currentFreqCopy / curve.DeltaBase, 7)) * curve.DeltaBase) + curve.DeltaBase;
                    }
                    else
                    {
						// round to 1E-7 for the owords "a value just under the current position" e.g. with t=28.000001 and down ==> t=28
                        nextTemp = (Math.Ceiling(Math.Round(currentFreqCopy / curve.DeltaBase, 7)) * curve.DeltaBase) - curve.DeltaBase;
                    }

                    // use the nearest 'nextTemp' in the moving direction
                    if (moveUp ? nextTemp < newFreq : nextTemp > newFreq)
                    {
                        // there was a changed (not the max value anymore), so the interactive
                        // marker needs to move one more time
                        foundValidFrequency = true;

                        // The candidate nearest in the moving direction wins among all curves.
                        newFreq = nextTemp;
                    }
                }

                currentFreqCopy = newFreq;
                amountOfSteps--;
            }

            // 'newFreq' has max value -> no frequency changed -> no valid nextFrequency
            if (foundValidFrequency)
            {
                // return frequency in the form of the value on the tick axis
                return manager.AbManager.TickAxis.CurrentScale.TransformToScaleFromContinuousPixel(manager.AbManager.BaseAxis.CurrentScale.TransformToContinuousPixel(currentFreqCopy));
            }

            // -1 can only be returned when the last step found nothing.
            return -1;
        }

        /// <summary>
        /// Steps the interactive marker up or down. Mode 0 moves by 1/40 of the tick range per
        /// step; mode 1 moves by data samples through GetNextFrequency. Other modes do nothing. The
        /// result is limited to 0 and the scale's MaxExtreme, then to the visible scale unless
        /// leaving it is allowed.
        /// </summary>
        public void MoveInteractiveMarkerUpOrDown(bool moveUp, int amountOfSteps, bool goingOutOfScaleIsAllowed, int stepMode)
        {
			Marker interactiveMarker = currentMarkers.Find(x => x.movable);
            if (interactiveMarker == null)
                return;

            // stepMode: 0 = pixel, 1 = data step

            if (amountOfSteps <= 0)
                return;

            ScaleDouble tickScale = manager.AbManager.TickAxis.CurrentScale;

            if (manager.AcManager.Curves.Count == 0)
                return;

            double freq = interactiveMarker.FundamentalFrequency.DefaultValue;
            double newFreq = -1;

            ScaleDouble bScale = manager.AbManager.TickAxis.CurrentScale;

            // pixel step
            if (stepMode == 0)
            {
				// Example: a range of 0 to 200 and 3 steps give a move of 15; downward moves stop
				// at 0.
				double delta = (bScale.Max - bScale.Min) * amountOfSteps / 40;

                int sign = moveUp ? 1 : -1;
                newFreq = Math.Max(0, freq + delta * sign); // no negative freq
            }
            // data step
            else if (stepMode == 1)
            {
                newFreq = this.GetNextFrequency(freq, moveUp, amountOfSteps, false);
            }
            else
            {
                return;
            }

            // confine to extremes
            if (newFreq < 0)
                newFreq = 0;
            else if (newFreq > bScale.MaxExtreme)
                newFreq = bScale.MaxExtreme;

            double finalFreq = newFreq;
            if (!goingOutOfScaleIsAllowed)
            {
                // confine to scale right now
                if (finalFreq < tickScale.Min)
                    finalFreq = tickScale.Min;
                else if (finalFreq > tickScale.Max)
                    finalFreq = tickScale.Max;
            }

            settings.InteractiveMarkerDefinition.Freq.DefaultValue = finalFreq;
            interactiveMarker.FundamentalFrequency.DefaultValue = finalFreq;
            this.manager.View.ChangeMarkerMultiplierTextBox();

			// update changes
            Update();

            if (!useOverlay)
                manager.Chart.Invalidate();
        }
        #endregion
        
        /// <summary>
        /// this is called once before the paint events 
        /// </summary>
        public void AdvanceTime(qualelia.Client.View.AdvanceInfo[] advanceInfos)
        {
            // Advances each dynamic channel buffer by the advance time of the provider that owns
            // the channel. Entries whose retriever is not an IDataBuffer are skipped.
            for (int i = 0; i < iSpeedList.Count; i++)
            {
                IChannelInfo2 markerCi = iSpeedList[i];
                if (markerCi == null) continue;
                
                IDataBuffer buffer = speedBufferList[i] as IDataBuffer;
                if (buffer != null)
                    buffer.Advance(advanceInfos[markerCi.ProviderId].AdvanceTime);
            }

            for (int i = 0; i < iSidebandOffsetList.Count; i++)
            {
                IChannelInfo2 markerCi = iSidebandOffsetList[i];
                if (markerCi == null) continue;

                IDataBuffer buffer = sidebandOffsetBufferList[i] as IDataBuffer;
                if (buffer != null)
                    buffer.Advance(advanceInfos[markerCi.ProviderId].AdvanceTime);
            }
        }

		/// <summary>
		/// Appends, for each dynamic frequency or sideband channel of an enabled definition, its
		/// id, validity and average over the time range. The three lists stay index-aligned, and a
		/// channel already present in idList is not added twice. Linked and non-linked marker
		/// definitions are skipped.
		/// </summary>
		public void GetSynchronizedSignals(TimeRange timeRange, List<string> idList, List<bool> validList, List<double> valueList)
		{
			foreach (MarkerDefinition md in settings.AllCurrentEnabledMarkerDefintions)
			{
                if (md.IsLinkedInspectraMarker() || md.IsNonLinkedInspectraMarker())
                    continue;

				if (!md.Freq.IsStatic() && !idList.Contains(md.Freq.ChannelId))
				{
					bool ok;
					double value = manager.MarkerManager.GetSpeed(md.Freq, timeRange.Begin, timeRange.End, out ok);
					idList.Add(md.Freq.ChannelId);
					validList.Add(ok);
					valueList.Add(value);
				}

				if (!md.SidebandOffset.IsStatic() && !idList.Contains(md.SidebandOffset.ChannelId))
				{
					bool ok;
					double value = manager.MarkerManager.GetSidebandOffset(md.SidebandOffset, timeRange.Begin, timeRange.End, out ok);
					idList.Add(md.SidebandOffset.ChannelId);
					validList.Add(ok);
					valueList.Add(value);
				}
			}
		}

        /// <summary>
        /// Average of the speed channel over [low, high], rounded to 7 decimals. An unknown channel
        /// gives -1 with ok false, and a negative average is returned but marked not ok. Static
        /// fundamentals return their rounded default value.
        /// </summary>
        public double GetSpeed(qualelia.View.Utility.DynValueSettings fundamental, long low, long high, out bool ok)
        {
			if (!string.IsNullOrEmpty(fundamental.ChannelId))
			{
				int index = GetSpeedIndex(fundamental.ChannelId);
				if (index < 0 || index >= speedBufferList.Count)
				{
					ok = false;
					return -1;
				}

				double d = Math.Round(speedBufferList[index].GetAverage(low, high, out ok), 7);
				if (d < 0) ok = false;
				return d;
			}
			ok = true;
			return Math.Round(fundamental.DefaultValue, 7);
        }

        /// <summary>
        /// Like GetSpeed, but NaN or infinite averages are not ok, and negative averages are
        /// clamped to 0 and treated as valid.
        /// </summary>
        public double GetSidebandOffset(qualelia.View.Utility.DynValueSettings sideband, long low, long high, out bool ok)
        {
			if (!string.IsNullOrEmpty(sideband.ChannelId))
			{
				int index = GetSidebandOffsetIndex(sideband.ChannelId);
				if (index < 0 || index >= sidebandOffsetBufferList.Count)
				{
					ok = false;
					return -1;
				}

				double d = Math.Round(sidebandOffsetBufferList[index].GetAverage(low, high, out ok), 7);
                if (qualelia.View.Utility.DoubleEx.IsNaNOrInfinity(d))
                    ok = false;
                else if (d < 0)
                {
                    ok = true;
                    d = 0;
                }
				return d;
			}

			ok = true;
			return Math.Round(sideband.DefaultValue, 7);
		}

        #region Online / offline marker frequency methods

        public int GetSpeedIndex(string channelId)
        {
            for (int i = 0; i < iSpeedList.Count; i++)
            {
                if (iSpeedList[i].Id == channelId)
                    return i;
            }
            return -1;
        }

        public int GetSidebandOffsetIndex(string channelId)
        {
            for (int i = 0; i < iSidebandOffsetList.Count; i++)
            {
                if ((iSidebandOffsetList[i]).Id == channelId)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Keeps the speed channel references in line with the active definitions. Entries no
        /// longer needed are released, and missing ones are requested from the provider together
        /// with a retriever. Linked and non-linked definitions never get a reference.
        /// </summary>
        public void UpdateChannelInfoFundamental(List<MarkerDefinition> markerDefinitions)
        {
            qualelia.View.Utility.DelayProvider provider = manager.View.Provider;

            List<string> channelIds = new List<string>();

            // fill new list with all channel that need updating
            foreach (MarkerDefinition md in markerDefinitions)
            {
                // Ids may repeat here; Contains below only needs membership.
                if (md.Active && !String.IsNullOrEmpty(md.Freq.ChannelId))
                    channelIds.Add(md.Freq.ChannelId);
            }

            // remove iteminfo from list that isn't used anymore
            for (int i = iSpeedList.Count - 1; i >= 0; i--)
            {
                // Walking backwards keeps the remaining indices valid while removing from both
                // parallel lists at the same index.
                IChannelInfo2 ci = iSpeedList[i];
                if (!channelIds.Contains(ci.Id))
                {
                    provider.RemoveReferences(ci.Id);
                    iSpeedList.RemoveAt(i);
                    speedBufferList.RemoveAt(i);
                }
            }

            // add the refs and get ChannelInfos
            foreach (MarkerDefinition md in markerDefinitions)
            {
                if (md.Active && !String.IsNullOrEmpty(md.Freq.ChannelId))
                {
                    bool found = false;
                    foreach (IChannelInfo2 ci in iSpeedList)
                    {
                        if (md.Freq.ChannelId == ci.Id)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
						if (md.IsLinkedInspectraMarker() || md.IsNonLinkedInspectraMarker())
							continue; // no speed (e.g. ao or ai channel) available -> use other data adapter

                        IChannelInfo2[] channelInfoArray = null;
                        // A channel the provider cannot resolve adds nothing, so the marker has no
                        // buffer and GetSpeed reports it as not ok.
                        provider.AddReferencesEx(new string[] { md.Freq.ChannelId }, out channelInfoArray);

                        if (channelInfoArray.Length > 0 && channelInfoArray[0] != null)
                        {
                            iSpeedList.Add(channelInfoArray[0]);
                            speedBufferList.Add(manager.View.CreateDataRetriever(channelInfoArray[0]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same reference bookkeeping as UpdateChannelInfoFundamental, applied to sideband offset
        /// channels and their parallel lists.
        /// </summary>
        public void UpdateChannelInfoSidebandOffset(List<MarkerDefinition> markerDefinitions)
        {
            qualelia.View.Utility.DelayProvider provider = manager.View.Provider;

            List<string> channelIds = new List<string>();

            // fill new list with all channel that need updating
            foreach (MarkerDefinition md in markerDefinitions)
            {
                if (md.Active && !String.IsNullOrEmpty(md.SidebandOffset.ChannelId))
                    channelIds.Add(md.SidebandOffset.ChannelId);
            }

            // remove iteminfo from list that isn't used anymore
            for (int i = iSidebandOffsetList.Count - 1; i >= 0; i--)
            {
                IChannelInfo2 ci = iSidebandOffsetList[i];
                if (!channelIds.Contains(ci.Id))
                {
                    provider.RemoveReferences(ci.Id);
                    iSidebandOffsetList.RemoveAt(i);
                    sidebandOffsetBufferList.RemoveAt(i);
                }
            }

            // add the refs and get ChannelInfos
            foreach (MarkerDefinition md in markerDefinitions)
            {
                if (!String.IsNullOrEmpty(md.SidebandOffset.ChannelId) && md.Active)
                {
                    bool found = false;
                    foreach (IChannelInfo2 ci in iSidebandOffsetList)
                    {
                        if (md.SidebandOffset.ChannelId == ci.Id)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
						if (md.IsLinkedInspectraMarker() || md.IsNonLinkedInspectraMarker())
							continue; // no speed (e.g. ao or ai channel) available -> use other data adapter

                        IChannelInfo2[] channelInfoArray = null;
                        provider.AddReferencesEx(new string[] { md.SidebandOffset.ChannelId }, out channelInfoArray);

                        if (channelInfoArray != null && channelInfoArray.Length > 0 && channelInfoArray[0] != null)
                        {
                            iSidebandOffsetList.Add(channelInfoArray[0]);
                            sidebandOffsetBufferList.Add(manager.View.CreateDataRetriever(channelInfoArray[0]));
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Refreshes marker definitions from the server's calculation information, applies them
        /// through ApplySettings, performs the requested actions and notifies the view.
        /// </summary>
        public void SyncMarkersWithServer()
        {
            MarkerSettings markerSettings = CreateSettings();
            SyncMarkersWithServer(markerSettings);

			ManagerUpdatedObject ob = new ManagerUpdatedObject(false);
			SettingsActions actions = new SettingsActions(false, false);
            ApplySettings(markerSettings, actions, ob);
			manager.PerformActions(actions);
			manager.View.ManagerUpdated(ob);
        }

        public void SyncMarkersWithServer(MarkerSettings markerSettings)
        {
            SyncMarkersWithServer(markerSettings, manager.View, manager.View.ViewHost3, 
				manager.AcManager.CreateSettings().curveSettingsList, manager.GetResourceSettings());
        }

		/// <summary>
		/// For every curve with calculation information, existing static definitions are matched to
		/// server marker metadata by curve and marker number. Matched metadata is removed from its
		/// list, so only unmatched entries remain. New definitions are created for those:
		/// non-linked ones active, linked ones inactive. Finally, definitions of handled curves
		/// that were not matched or created are removed, along with definitions of curves no longer
		/// present.
		/// </summary>
		public static void SyncMarkersWithServer(MarkerSettings markerSettings, FFTView view, qualelia.Client.View.IViewHost3 host, 
    		List<CurveSettings> curveSettingList, ResourceSettings resourceSettings)
		{
			List<CurveSettings> curvesHandled = new List<CurveSettings>();
		    List<MarkerDefinition> markersInuse = new List<MarkerDefinition>();

            foreach (CurveSettings cs in curveSettingList)
            {
                if (!string.IsNullOrEmpty(cs.InspectraId))
                {
                    Guid curveGuid = cs.CurveId;
                    SpectrumCalculationInformation sci = view.GetCalculationInformation(cs.InspectraId) as SpectrumCalculationInformation;

                    if (sci != null)
                    {
                        List<MarkerMetadata> markers = sci.MarkerMetadata;

                        // replace corresponding marker definitions
                        foreach (MarkerDefinition md in markerSettings.StaticMarkerDefinitions)
                        {
                            if (md.CurveGuid == curveGuid &&
                                md.MarkerNumber >= 0)
                            {
                                // An empty module id means a non-linked marker matched against the
                                // curve's own metadata list; otherwise the module's linked
                                // metadata list is searched.
                                if (string.IsNullOrEmpty(md.InspectraModuleId))
                                {
                                    MarkerMetadata mm = markers.Find(x => x.MarkerNumber == md.MarkerNumber);
                                    if (mm != null)
                                    {
                                        UpdateLinkedMarkerDefinition(mm, md);
                                        markers.Remove(mm);
                                        markersInuse.Add(md);
                                    }
                                }
                                else
                                {
                                    List<MarkerMetadata> mm;
                                    if (sci.LinkedMarkersMetadata.TryGetValue(md.InspectraModuleId, out mm))
                                    {
                                        MarkerMetadata m = mm.Find(x => x.MarkerNumber == md.MarkerNumber);
                                        if (m != null)
                                        {
                                            UpdateLinkedMarkerDefinition(m, md);
                                            mm.Remove(m);
                                            markersInuse.Add(md);
                                        }
                                    }
                                }
                            }
                        }

                        // The color index wraps at one less than the pool size. With a pool of 9
                        // colors, marker number 10 gets color 10 mod 8 = 2.
                        int nuOfUsedColors = resourceSettings.colorPoolMarkers.Length - 1;

                        foreach (MarkerMetadata mm in markers)
                        {
                            MarkerDefinition md = new MarkerDefinition();
                            md.CurveGuid = curveGuid;
                            md.InspectraModuleId = string.Empty;
                            md.SidebandOffset = new qualelia.View.Utility.DynValueSettings(1.0);
                            md.Factor = 1.0;
                            md.Active = true;
                            // Server markers are created in tick units with Factor 1, so their
                            // channel value is shown unscaled.
                            md.OrderUnit = OrderUnit.TickUnit;
                            if (mm.MarkerNumber >= 0 && resourceSettings.colorPoolMarkers.Length > 0)
                                md.Color = resourceSettings.colorPoolMarkers[mm.MarkerNumber % nuOfUsedColors];
                            UpdateLinkedMarkerDefinition(mm, md);

                            markerSettings.StaticMarkerDefinitions.Add(md);
                            markersInuse.Add(md);
                        }

                        foreach (var pair in sci.LinkedMarkersMetadata)
                        {
                            foreach (MarkerMetadata mm in pair.Value)
                            {
                                MarkerDefinition md = new MarkerDefinition();
                                md.CurveGuid = curveGuid;
                                md.InspectraModuleId = pair.Key;
                                md.SidebandOffset = new qualelia.View.Utility.DynValueSettings(1.0);
                                md.Factor = 1.0;
                                // Linked markers start inactive and are colored by module number
                                // rather than marker number.
                                md.Active = false;
                                if (!string.IsNullOrEmpty(md.InspectraModuleId) && resourceSettings.colorPoolMarkers.Length > 0)
                                {
									int moduleNumber = Curve.GetModuleNumber(md.InspectraModuleId, host);
									if (moduleNumber >= 0)
                                    	md.Color = resourceSettings.colorPoolMarkers[moduleNumber % nuOfUsedColors];
                                }
                                UpdateLinkedMarkerDefinition(mm, md);

                                markerSettings.StaticMarkerDefinitions.Add(md);
                                markersInuse.Add(md);
                            }
                        }

                        curvesHandled.Add(cs);
                    }
                }
            }

			// clean up all other/not used stuff 
			markerSettings.StaticMarkerDefinitions.RemoveAll(x => 
				{
                    // cleaning of old, non-used linked ASC markers is not done here
                    // but in RemoveOldLinkedMarkers()
				    if(curvesHandled.Find(y => y.CurveId == x.CurveGuid) != null && !markersInuse.Contains(x))
				    {
				        // Only definitions tied to a curve handled in this pass and not matched or
				        // created in it are removed; definitions of other curves are kept.
				        return true;
				    }
				    return false;
				});

            // remove linked markers of ASC curves that are removed from adapted curve
            RemoveOldLinkedMarkers(markerSettings, curveSettingList);
		}

        // this method is called when updated sources for synchronization curve so that
        // not only the coloration changes but the markerdefinitions are removed
        public void RemoveOldLinkedMarkers()
        {
            // Runs the static cleanup on a clone of the current settings and applies the result
            // through the normal settings path.
            MarkerSettings markerSettings = CreateSettings();
            RemoveOldLinkedMarkers(markerSettings, manager.AcManager.CreateSettings().curveSettingsList);

            ManagerUpdatedObject ob = new ManagerUpdatedObject(false);
            SettingsActions actions = new SettingsActions(false, false);
            ApplySettings(markerSettings, actions, ob);
            manager.PerformActions(actions);
            manager.View.ManagerUpdated(ob);
        }

        /// cleaning of old, non-used linked ASC markers is not done in SyncMarkersWithServer(...) method
        /// but here
        public static void RemoveOldLinkedMarkers(MarkerSettings markerSettings, List<CurveSettings> curveSettingList)
        {
            // Definitions tied to a curve (non-empty CurveGuid) are removed when that curve no
            // longer exists; definitions without a curve always stay.
            markerSettings.StaticMarkerDefinitions.RemoveAll(x =>
            {
                if (x.CurveGuid != Guid.Empty &&
                    curveSettingList.Find(y => y.CurveId == x.CurveGuid) == null)
                {
                    return true;
                }
                return false;
            });
        }

		

        /// <summary>
        /// Copies marker number, name and frequency channel from the server metadata; all other
        /// fields of the definition are left as they were.
        /// </summary>
        private static void UpdateLinkedMarkerDefinition(MarkerMetadata markerMetadata, MarkerDefinition md)
        {
            md.MarkerNumber = markerMetadata.MarkerNumber;
            md.Name = markerMetadata.Name;
            md.Freq.ChannelId = markerMetadata.Freq;
        }

        #region Highlight markers

        public List<Guid> GetHighlightedMarkers()
        {
            // A copy, so callers cannot change the highlight state without the repaint logic.
            return new List<Guid>(highlightedMarkerIds);
        }

        public void ClearMarkersToHighlight()
        {
            if (highlightedMarkerIds.Count > 0)
            {
                highlightedMarkerIds.Clear();
                if (useOverlay)
                    InvalidateMarkersOverlayWindow();
                else
                    manager.Chart.Invalidate();
                this.manager.View.AllSlavesManager.SpectrumManager.MarkerHighlightingChanged();
            }
        }

        /// <summary>
        /// Replaces the highlighted ids and repaints only when the new list differs in count or
        /// order. Slave spectrum charts are notified as well.
        /// </summary>
        public void ReplaceMarkersToHighlight(List<Guid> markers)
        {
            List<Guid> oldList = new List<Guid>();
            oldList.AddRange(highlightedMarkerIds);

            highlightedMarkerIds.Clear();
            highlightedMarkerIds.AddRange(markers);

            if (IsMarkerHighlightingChanged(this.highlightedMarkerIds, oldList))
            {
                if (useOverlay)
                    InvalidateMarkersOverlayWindow();
                else
                    manager.Chart.Invalidate();

                this.manager.View.AllSlavesManager.SpectrumManager.MarkerHighlightingChanged();
            }
        }

        public bool IsHighlighted(Guid markerGuid)
        {
            return this.highlightedMarkerIds.Contains(markerGuid);
        }
        #endregion

        #region Marker collapsing
        /// <summary>
        /// Collects ids of visible markers under location. It tests either the line itself (within
        /// 4 pixels) or, if the line is not hit or only triangles are requested, the triangle at
        /// the line's end, shifted by its stack height. visMarkers lists sidebands before harmonics
        /// and main markers, so the reverse loop tests main markers first. The interactive marker
        /// is always removed from the result.
        /// </summary>
        public void GetHoveredMarkers(Point location, List<Guid> highlightedMarkerIds, bool triangleOnly = false, bool onlyOneMarker = false)
        {
            location -= manager.LayoutManager.FrontPlaneOffset;

			bool flipVertical = this.manager.LayoutManager.ValueFlipped;
            bool horizontalOrientation = this.manager.LayoutManager.ValueAlign == Alignment.Vertical;
            bool showPlanes = this.manager.LayoutManager.LayoutMode != LayoutMode.SingleSpectrum;
            bool tickAxisOnOtherSide = this.manager.AbManager.TickAxis.Layout.Position == Position.TopLeft;

            for (int i = this.visMarkers.Count - 1; i >= 0; i--)
			{
                Marker m = this.visMarkers[i];

                if (!triangleOnly && IsCloseToHorOrVertLine(m.p1, m.p2, location))
                {
                    highlightedMarkerIds.Add(m.Id);
                    // On a line hit, searching stops only when one marker is wanted; otherwise the
                    // triangle test for this marker is skipped.
                    if (!onlyOneMarker)
                        continue;
                    break;
                }

				int height = this.markerStackLayer.GetHeightOffset(m);
				Point pointToCheck;
				int direction;
                // p1 and p2 are passed by ref, but with the default changedMarkerPoints false the
                // method leaves them unchanged.
                GetMarkerTriangleDirection(ref m.p1, ref m.p2, flipVertical, horizontalOrientation, tickAxisOnOtherSide, showPlanes, height, out direction, out pointToCheck);

				if (SpectrumSlaveChart.PointIsInTriangle(location, pointToCheck, direction))
				{
					highlightedMarkerIds.Add(m.Id);
                    if (onlyOneMarker)
                        break;
				}
			}

            // the interactive marker is never highlighted
			Guid id = settings.InteractiveMarkerDefinition.Id;
			if (highlightedMarkerIds.Contains(id))
			{
				highlightedMarkerIds.Remove(id);
			}
		}

        /// <summary>
        /// Picks which end of a marker line carries the triangle and where its tip lies after the
        /// stack height offset. Direction codes: 3 points right, 1 left, 2 down, 0 up in screen
        /// coordinates. With changedMarkerPoints the chosen end is moved to the triangle's base, so
        /// a line can be drawn up to it.
        /// </summary>
        public static void GetMarkerTriangleDirection(ref Point markerPoint1, ref Point markerPoint2, bool flipVertical,
            bool horizontalOrientation, bool tickAxisOnOtherSide, bool showPlanes,
            int heightOffset, out int direction, out Point point, bool changedMarkerPoints = false)
        {
            Point p;
            Point otherPoint;

            // Starting value: a value axis flipped when it is also horizontal, or unflipped when
            // vertical, selects the second point. Planes with a vertical orientation invert this,
            // and so does a tick axis on the other side without planes.
            bool flip = flipVertical == horizontalOrientation;

            if (showPlanes && !horizontalOrientation)
                flip = !flip;

            if (!showPlanes & tickAxisOnOtherSide)
            {
                flip = !flip;
            }

            if (flip)
            {
                p = markerPoint2;
                otherPoint = markerPoint1;
            }
            else
            {
                p = markerPoint1;
                otherPoint = markerPoint2;
            }


            point = p;
            Point otherPoint1 = point;

            // Equal Y values mean a horizontal line; the triangle then sits left or right of the
            // chosen end.
            if (p.Y == otherPoint.Y)
            {
                // horizontal
                if (p.X < otherPoint.X)
                {
                    direction = 3;
                    // Example: heightOffset 12 moves the tip 12 pixels right, and the base lies a
                    // further TrianglePixelHeight to the right.
                    point.X += heightOffset;

                    otherPoint1.X = point.X + SpectrumSlaveChart.TrianglePixelHeight;
                }
                else
                {
                    direction = 1;
                    point.X -= heightOffset;

                    otherPoint1.X = point.X - SpectrumSlaveChart.TrianglePixelHeight;
                }
            }
            else
            {
                // vertical
                if (p.Y < otherPoint.Y)
                {
                    direction = 2;
                    point.Y += heightOffset;

                    otherPoint1.Y = point.Y + SpectrumSlaveChart.TrianglePixelHeight;
                }
                else
                {
                    direction = 0;
                    point.Y -= heightOffset;

                    otherPoint1.Y = point.Y - SpectrumSlaveChart.TrianglePixelHeight;
                }
            }


            if (changedMarkerPoints)
            {
                if (flip)
                    markerPoint2 = otherPoint1;
                else
                    markerPoint1 = otherPoint1;
            }
        }

		/// <summary>
		/// Recomputes the single hovered triangle and repaints when the highlight changes. It
		/// returns whether any marker is now highlighted.
		/// </summary>
		public bool UpdateHighlightedMarkers(MouseEventArgs e, out bool changed, out bool markersHighlighted)
		{
			List<Guid> oldList = new List<Guid>();
			oldList.AddRange(highlightedMarkerIds);
			highlightedMarkerIds.Clear();

			Point location = e.Location;
			// set the previously pressed markers to empty
			GetHoveredMarkers(location, highlightedMarkerIds, true, true);

			changed = IsMarkerHighlightingChanged(highlightedMarkerIds, oldList);

			if (changed)
			{
				// if change draw again
				if (manager.MarkerManager.UseOverlay)
				{
					manager.MarkerManager.InvalidateMarkersOverlayWindow();
				}
				else
				{
					manager.Chart.Invalidate();
				}

				this.manager.View.AllSlavesManager.SpectrumManager.MarkerHighlightingChanged();
			}


			markersHighlighted = highlightedMarkerIds.Count > 0;
			return markersHighlighted;
		}

        /// <summary>
        /// Position-sensitive comparison: [A, B] and [B, A] count as changed.
        /// </summary>
        public static bool IsMarkerHighlightingChanged(List<Guid> list1, List<Guid> list2)
        {
            bool changed = list1.Count != list2.Count;

            if (!changed)
            {
                for (int i = 0; i < list1.Count; i++)
                {
                    if (list1[i] != list2[i])
                    {
                        changed = true;
                        break;
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Checks whether point lies within 4 pixels of an axis-parallel line and strictly between
        /// its ends; a point exactly at an end does not count. Equal Y values mean the line is
        /// horizontal.
        /// </summary>
        public static bool IsCloseToHorOrVertLine(Point linePoint1, Point linePoint2, Point point)
		{
            if (linePoint1.Y == linePoint2.Y)
            {
                return Math.Abs(point.Y - linePoint1.Y) < 4 && 
                    ((point.X < linePoint2.X && point.X > linePoint1.X) ||
                     (point.X < linePoint1.X && point.X > linePoint2.X));
            }
            else
            {
                return Math.Abs(point.X - linePoint1.X) < 4 &&
                    ((point.Y < linePoint2.Y && point.Y > linePoint1.Y) ||
                     (point.Y < linePoint1.Y && point.Y > linePoint2.Y));
            }
		}

		/// <summary>
		/// Toggles the collapsed flag of an active static definition on a clone and applies it.
		/// EnableCollapsedMarkers is not among the fields ApplySettings compares, but the
		/// definition comparison catches the change and rebuilds.
		/// </summary>
		public void ChangeMarkerCollapsedState(Guid markerId)
		{
			MarkerSettings markerSettings = CreateSettings();
			MarkerDefinition md = markerSettings.ActiveStaticMarkerDefinitions.Find(x => x.Id == markerId);
			if (md == null)
				return;

			md.Collapsed = !md.Collapsed;

			ManagerUpdatedObject ob = new ManagerUpdatedObject(false);
			SettingsActions actions = new SettingsActions(false, false);
			ApplySettings(markerSettings, actions, ob);
			manager.PerformActions(actions);
			manager.View.ManagerUpdated(ob);
		}

		/// <summary>
		/// Only definitions that are currently active are found, so this can disable a marker but
		/// never re-enable an inactive one.
		/// </summary>
		public void ChangeMarkerEnabledState(Guid markerId, bool enable)
		{
			MarkerSettings markerSettings = CreateSettings();
			MarkerDefinition md = markerSettings.ActiveStaticMarkerDefinitions.Find(x => x.Id == markerId);
			if (md == null)
				return;

			md.Active = enable;

			ManagerUpdatedObject ob = new ManagerUpdatedObject(false);
			SettingsActions actions = new SettingsActions(false, false);
			ApplySettings(markerSettings, actions, ob);
			manager.PerformActions(actions);
			manager.View.ManagerUpdated(ob);
		}
        #endregion

        #region Markers in sidebands
        /// <summary>
        /// True only when the interactive marker is active, shows its sidebands and has at least
        /// one.
        /// </summary>
        public bool CanDoMarkersInSidebands()
        {
            MarkerDefinition interactiveMarkerDefinition = settings.InteractiveMarkerDefinition;
            if (interactiveMarkerDefinition == null)
                return false;
            
            if (!settings.ShowSidebandsInteractive)
                return false;

			if (!interactiveMarkerDefinition.Active)
				return false;

			if (interactiveMarkerDefinition.SidebandCount == 0)
				return false;

			return true;
        }

        /// INPUT: the interactive marker definition, the max sideband number.
        /// OUTPUT: the lists of static markers above and below the upper and lower sideband of the interactive marker

        public List<MarkersInSidebandsResult> CalculateMarkersInSideBands(out string unit, out MarkerSettings markerSettings,
            out double lower, out double upper)
        {
            // Works on a clone so the dialog can show and edit definitions without touching the
            // live settings.
            markerSettings = CreateSettings();

            AxisBase linAxis = manager.AbManager.TickAxis as AxisBase;
            AxisFactor orderAxis = manager.AbManager.TickAxis as AxisFactor;

            if (linAxis != null)
                unit = linAxis.ValueUnit;
            else if (orderAxis != null)
                unit = orderAxis.ValueUnit;
            else
                unit = string.Empty;

            // lower and upper stay -1 when no result can be computed.
            lower = -1;
            upper = -1;

	        List<MarkersInSidebandsResult> listResults = new List<MarkersInSidebandsResult>();

			MarkerDefinition interactiveMarkerDefinition = markerSettings.InteractiveMarkerDefinition;

            if (!interactiveMarkerDefinition.Active)
                return listResults;
            
            if (interactiveMarkerDefinition.SidebandCount == 0)
                return listResults;

			// The outermost sidebands are found by an exact OffsetFactor match with
			// ±SidebandCount. This works because UpdateFrequencies assigns whole numbers.
			Marker markerDown = sideBelow.Find(x => x.Id == interactiveMarkerDefinition.Id && x.OffsetFactor == -interactiveMarkerDefinition.SidebandCount);
			Marker markerUp = sideAbove.Find(x => x.Id == interactiveMarkerDefinition.Id && x.OffsetFactor == interactiveMarkerDefinition.SidebandCount);

			if (markerDown == null || markerUp == null)
                return listResults;

			bool ok;
			// Calculate the lower and upper sideband
			lower = GetTickFreq(out ok, manager.LayoutManager.PlaneCountSetting - 1, markerDown);
			if (!ok)
				return listResults;
            upper = GetTickFreq(out ok, manager.LayoutManager.PlaneCountSetting - 1, markerUp);
			if (!ok)
				return listResults;

			// An empty or inverted span yields no results.
			if (upper - lower <= 0)
                return listResults;

            foreach (MarkerDefinition md in markerSettings.StaticMarkerDefinitions)
            {
                double val1 = GetFrontTickFreq(md.Id, out ok);
                if (!ok)
                    continue;

                // Calculate the list of harmonics for each marker
                // we need to figure out which harmonic lies in the sideband
                // get harmonics for curr
                List<Tuple<double, int>> harms = md.GetHarmonicValues(val1, true);
                // check which if any harmonic lies in the interactive marker sidebands
                foreach (var pair in harms)
                {
                    // Each static definition is reported once, with the first of its harmonics
                    // that falls within the inclusive span between the outer interactive
                    // sidebands.
                    double v = pair.Item1;
                    int multiplier = pair.Item2;

                    if (v >= lower && v <= upper)
                    {
                        MarkersInSidebandsResult result = new MarkersInSidebandsResult(md, val1,
                            multiplier);
                        listResults.Add(result);
                        break;
                    }
                }
            }

            return listResults;
        }

		// shows the markers that lie within the sidebands
        public void DoMarkersInSidebands()
        {
            string unit;
            MarkerSettings currentMarkerSettings;
            double lower, upper;

            // The manager is paused for the modal dialog and unpaused afterwards only if it was
            // running before.
            bool wasPaused = this.manager.Paused;
            if (!wasPaused)
                this.manager.Pause();

            List<MarkersInSidebandsResult> markersInSidebands = this.manager.MarkerManager.CalculateMarkersInSideBands(
                out unit, out currentMarkerSettings, out lower, out upper);

            if (currentMarkerSettings == null)
                return;

            if (markersInSidebands == null)
                return;
            
            MarkersInSidebandsForm mis = new MarkersInSidebandsForm(this.manager.MarkerManager);
            mis.Fill(currentMarkerSettings, markersInSidebands, unit, lower, upper);
            Form f = manager.Chart.FindForm();
            mis.ShowDialog(f);

            if (!wasPaused)
                this.manager.UnPause(true);
        }
        #endregion

        #region Interactive Label

        /// <summary>
        /// Encodes the interactive label options as one state: -1 when labels are off, 0 none, 1
        /// harmonics with numbers, 2 harmonics without numbers, 3 all with numbers, 4 all without
        /// numbers, 5 sidebands only. These match the cases in ChangeInteractiveLabelState.
        /// </summary>
        int GetInteractiveLabelState()
        {
            if (!settings.ShowMarkerLabelInteractive)
                return -1;

            if (settings.ShowHarmonicsInteractive)
            {
                if (settings.ShowHarmonicLabelsInteractive)
                {
                    if (settings.ShowSidebandsInteractive)
                        return 3;
                    return 1;
                }

                if (settings.ShowSidebandsInteractive)
                    return 4;
                    
                return 2;
            }

            if (settings.ShowSidebandsInteractive)
                return 5;
                    
            return 0;
        }

        /// <summary>
        /// Rotating makes sense only with a visible label and at least one harmonic or sideband
        /// defined.
        /// </summary>
        public bool CanRotateLabelOfInteractiveMarker()
        {
            MarkerDefinition md = settings.InteractiveMarkerDefinition;

            bool noHarmonics = md.HarmonicBelow == 0 && md.HarmonicAbove == 0;
            bool noSidebands = md.SidebandCount == 0;

            return this.settings.ShowMarkerLabelInteractive && !(noHarmonics && noSidebands);
        }

        public void AdvanceInteractiveLabelState()
        {
            int state = this.GetInteractiveLabelState();
            
            // check if -1
            if (state < 0)
                return;

            MarkerDefinition md = settings.InteractiveMarkerDefinition;

            bool noHarmonics = md.HarmonicBelow == 0 && md.HarmonicAbove == 0;
            bool noSidebands = md.SidebandCount == 0;

            if (noHarmonics && noSidebands)
                return;

            if (!settings.ShowMarkerLabelInteractive) 
                return;

            // Cycles 0 to 5 and back to 0, skipping states that need missing parts. Without
            // harmonics, 1 to 4 jump to 5; without sidebands, 3 to 5 become 0. Example: with no
            // harmonics, state 0 goes to 5, then 5 with no sidebands goes to 0.
            int newState = (state + 1) % 6;
            if (newState >= 1 && newState <= 4 && noHarmonics)
                newState = 5;
            if (newState >= 3 && newState <= 5 && noSidebands)
                newState = 0;

            ChangeInteractiveLabelState(newState);
	    }

	    private void ChangeInteractiveLabelState(int newState)
        {
			if (newState < 0)
				return;
			// The new flags are applied to a clone through ApplySettings; the interactive label
			// flags are in its change checks, so the marker lists are rebuilt.
			MarkerSettings markerSettings = CreateSettings();

        	switch (newState)
			{
				case 0: // none
					markerSettings.ShowHarmonicsInteractive = false;
					markerSettings.ShowSidebandsInteractive = false;
					break;
				case 1: // harmonics with numbers
					markerSettings.ShowHarmonicsInteractive = true;
					markerSettings.ShowHarmonicLabelsInteractive = true;
					markerSettings.ShowSidebandsInteractive = false;
					break;
				case 2: // harmonics without numbers
					markerSettings.ShowHarmonicsInteractive = true;
					markerSettings.ShowHarmonicLabelsInteractive = false;
					markerSettings.ShowSidebandsInteractive = false;
					break;
				case 3: // all with numbers
					markerSettings.ShowHarmonicsInteractive = true;
					markerSettings.ShowHarmonicLabelsInteractive = true;
					markerSettings.ShowSidebandsInteractive = true;
					break;
				case 4: // all without numbers
					markerSettings.ShowHarmonicsInteractive = true;
					markerSettings.ShowHarmonicLabelsInteractive = false;
					markerSettings.ShowSidebandsInteractive = true;
					break;
				case 5: // sidebands
					markerSettings.ShowHarmonicsInteractive = false;
					markerSettings.ShowSidebandsInteractive = true;
					break;
			}

			SettingsActions actions = new SettingsActions(false, false);
			ManagerUpdatedObject ob = new ManagerUpdatedObject(false);
			ApplySettings(markerSettings, actions, ob);
			manager.PerformActions(actions);
			manager.View.ManagerUpdated(ob);
        }

		public bool MouseOverInteractiveMarkerLabel(Point mouseLocation)
		{
		    // True when the mouse, shifted into front-plane coordinates, lies inside the
		    // interactive marker's label rectangle.
		    var interactiveMarker = currentMarkers.Find(x => x.Id == settings.InteractiveMarkerDefinition.Id);
			if (interactiveMarker == null)
				return false;

			Point pMouse = mouseLocation - this.manager.LayoutManager.FrontPlaneOffset;

			Rectangle r = interactiveMarker.rText;
			return r.Contains(pMouse);
		}
		#endregion

        #region Popup / tooltip
        public string GetMarkerTooltip(Guid markerId)
        {
            MarkerDefinition md = settings.AllMarkerDefinitions.Find(x => x.Id == markerId);
            if (md == null)
                return string.Empty;

            return GetMarkerTooltip(md);
        }

        public string GetMarkerTooltip(MarkerDefinition md)
		{
            return GetMarkerTooltip(md, manager.View.ViewHost3);
		}
		/// <summary>
		/// Linked markers show the channel display name and module number before the marker name,
		/// for example "Name (3): Marker". When either service is missing, only the marker name is
		/// returned.
		/// </summary>
		public static string GetMarkerTooltip(MarkerDefinition md, qualelia.Client.View.IViewHost3 viewHost3)
        {
            if (md.IsLinkedInspectraMarker())
            {
                IModuleNumberProvider moduleNumberProvider = viewHost3.GetService(typeof(IModuleNumberProvider)) as IModuleNumberProvider;
                IChannelIdParser parser = viewHost3.GetService(typeof(IChannelIdParser)) as IChannelIdParser;

                if (moduleNumberProvider == null || parser == null)
                    return md.Name;

                int moduleNumber = moduleNumberProvider.GetModuleNumber(md.InspectraModuleId);
                string chanName = parser.GetDisplayName(md.InspectraModuleId);

                return chanName + " (" + moduleNumber + "): " + md.Name;
            }
            else
                return md.Name;
        }

        /// <summary>
        /// Formats one side's sideband offset: a sign, a "Nx " count when there is more than one
        /// sideband, the offset scaled to tick units, and the base axis unit.
        /// </summary>
        public string GetSidebandTooltip(MarkerDefinition markerDefinition, bool upperTrueLowerFalse)
        {
            string result = string.Empty;
            bool ok;
            double offsetVal = GetSidebandOffset(markerDefinition.Id, out ok, manager.LayoutManager.PlaneCountSetting - 1);
            if (!ok)
                return string.Empty;

            string sign = upperTrueLowerFalse ? "+" : "-";

            result += sign;

            if (markerDefinition.SidebandCount > 1)
                result += markerDefinition.SidebandCount.ToString() + "x ";
            
            result += SpectrumSlaveChart.FormatDouble(offsetVal, false);

            string unit = manager.AbManager.BaseAxis.ValueUnit;
            if (!string.IsNullOrEmpty(unit))
                result += " " + unit;

            return result;
        }
        #endregion

		#region IGetCollapsableMarkers

		/// <summary>
		/// Lists visible main markers whose front frequency can be computed, each with that
		/// frequency. The movable marker and harmonics with a multiplier magnitude above 1 are left
		/// out. Returns an empty list when collapsing is disabled.
		/// </summary>
		public List<StackMarkerValue> GetCollapsableMarkers()
		{
			if (!settings.EnableCollapsedMarkers)
				return new List<StackMarkerValue>();

            if (visMarkers_large != null)
            {
                List<StackMarkerValue> list = new List<StackMarkerValue>();

                foreach (Marker m in visMarkers_large)
                {
                    if (m.HarmonicMultiplier > 1 || m.HarmonicMultiplier < -1)
                        continue;

                    bool ok;
                    double tickFreq = GetFrontTickFreq(out ok, m);

                    if (!ok)
                        continue;
                    if (m.movable)
                        continue;

                    StackMarkerValue sm = new StackMarkerValue(tickFreq, m);

                    list.Add(sm);
                }

                return list;
            }
            return new List<StackMarkerValue>();
        }

        /// <summary>
        /// Returns one marker value per visible plane of a curve, from the first visible plane up
        /// to the front plane. For example, 10 planes with 4 visible give planes 6 to 9. Planes
        /// without a value get a dummy entry, and contour values are converted to spectrum values.
        /// When the marker or curve is not found, the list is empty.
        /// </summary>
        public List<MarkerValue> GetSpectrumMarkerValues(Guid curveId, Guid markerId, int harmonicMultiplier)
        {
            List<MarkerValue> result = new List<MarkerValue>();

            Marker marker;

            // with multipliers < -1 or > 1 get only that harmonic multiplier
            if (harmonicMultiplier > 1 || harmonicMultiplier < -1)
                marker = markers_large.Find(x => x.Id == markerId &&
                                                    x.HarmonicMultiplier == harmonicMultiplier);
            // otherwise take marker with multiplier from -1 to 1
            else
                marker = markers_large.Find(x => x.Id == markerId &&
                                                    x.HarmonicMultiplier <= 1 && x.HarmonicMultiplier >= -1);

            // if no appropriate harmonics found: take the interactive marker which can always be found
            if (marker == null)
                marker = markers_large.Find(x => x.movable);

            if (marker == null)
                return result;

            // find which curve needs the marker value
            int curveIndex = manager.AcManager.Curves.FindIndex(x => x.GetCurveId() == curveId);
            if (curveIndex < 0 || curveIndex >= valueListWithAllRecords.Count)
                return result;

            // The curve's visible plane count, not the layout setting, decides where the list
            // starts.
            int curveVisibleRecordNumber = manager.AcManager.Curves[curveIndex].NbVisualPlanes;
            int planesSetting = manager.LayoutManager.PlaneCountSetting;
            
            // for tracking test
            if (valueListWithAllRecords[curveIndex].Count != planesSetting)
                return result;
            
            int start = planesSetting - curveVisibleRecordNumber;
            
            // for tracking test
            if (start < 0)
                return result;

            for (int i = start; i < planesSetting; i++)
            {
                MarkerValue mv;
                if (valueListWithAllRecords[curveIndex][i].TryGetValue(marker, out mv))
                {
                    result.Add(mv);
                }
                else // if there is no marker found for a specific plane, add a dummy marker
                {
                    mv = new DummySliceMarkerValue(marker.GetColor(), marker);
                    result.Add(mv);
                }
            }

            ConvertToSpectrumMarkerValues(result);

            return result;
        }

		/// <summary>
		/// Returns one entry per requested curve in the same order, with null wherever the marker,
		/// curve or record has no value. The finally block appends the null even when the loop body
		/// exits through continue, so the result length always equals curveGuids.Count.
		/// </summary>
		public List<MarkerValue> GetSpectrumMarkerValues(Guid markerGuid, int harmonicMultiplier, List<Guid> curveGuids, int recordNumber)
		{
			List<MarkerValue> result = new List<MarkerValue>();

            // marker is the same for all list elements ==> find it at beginning and used validity for all curves
			Marker marker = markers_large.Find(x => x.GetGuid() == markerGuid && x.HarmonicMultiplier == harmonicMultiplier);
            // if no appropriate harmonics found: take the interactive marker which can always be found
            if (marker == null && markerGuid == Guid.Empty)
                marker = markers_large.Find(x => x.movable && x.HarmonicMultiplier == harmonicMultiplier);

            if (marker == null || valueListWithAllRecords == null)
            {
                foreach (Guid guid in curveGuids)
                {
                    result.Add(null);
                }
                return result;
            }

            for (int i = 0; i < curveGuids.Count; i++)
            {
                bool ok = true;
                try
                {
                    Guid curveId = curveGuids[i];

                    // find which curve needs the marker value
                    int curveIndex = manager.AcManager.Curves.FindIndex(x => x.GetCurveId() == curveId);
                    if (curveIndex < 0 || curveIndex >= valueListWithAllRecords.Count)
                    {
                        ok = false;
                        continue;
                    }

                    List<Dictionary<Marker, MarkerValue>> allRecords = valueListWithAllRecords[curveIndex];

                    MarkerValue mv;
                    if (recordNumber >= 0 && recordNumber < allRecords.Count &&
                        allRecords[recordNumber].TryGetValue(marker, out mv))
                    {
                        result.Add(mv);
                    }
                    else
                    {
                        ok = false;
                    }
                }
                finally
                {
                    if (!ok)
                        result.Add(null);
                }
                
            }

            ConvertToSpectrumMarkerValues(result);

		    return result;
		}
        
        /// <summary>
        /// Contour values are replaced in place by their spectrum equivalents; other entries,
        /// including nulls, are left unchanged.
        /// </summary>
        private void ConvertToSpectrumMarkerValues(List<MarkerValue> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                ContourMarkerValue cmv = l[i] as ContourMarkerValue;
                if (cmv != null)
                    l[i] = cmv.GetSpectrumMarkerValue();
            }
        }

		#endregion

		/// <summary>
		/// In frequency input mode, order units have no meaning, so Auto and AutoRPM are turned
		/// into TickUnit for both fundamental and sideband. The interactive marker's sideband unit
		/// is always forced to TickUnit. Returns whether any definition was changed.
		/// </summary>
		public static bool CheckMarkerOrderUnits(CurveSettings curveSettings, FFTInputMode inputMode, MarkerSettings markerSettings)
		{
			bool changedSomething = false;

            // order markers are converted to tick unit markers in frequency input mode

            if (inputMode == FFTInputMode.Frequency)
            {
                foreach (MarkerDefinition md in markerSettings.AllMarkerDefinitions)
                {
                    if (md.OrderUnit == OrderUnit.Auto || md.OrderUnit == OrderUnit.AutoRPM)
                    {
                        md.OrderUnit = OrderUnit.TickUnit;
                        changedSomething = true;
                    }
                    if (md.SidebandUnit == OrderUnit.Auto || md.SidebandUnit == OrderUnit.AutoRPM)
                    {
                        md.SidebandUnit = OrderUnit.TickUnit;
                        changedSomething = true;
                    }
                }
            }

            if (markerSettings.InteractiveMarkerDefinition.SidebandUnit != OrderUnit.TickUnit)
            {
                markerSettings.InteractiveMarkerDefinition.SidebandUnit = OrderUnit.TickUnit;
                changedSomething = true;
            }

            return changedSomething;
		}

        /// <summary>
        /// Returns the base axis extreme maximum converted to tick units for a record. The label
        /// factor is applied only for an AxisFactor tick axis, and the result is 1 when an axis,
        /// the synchronization curve or the record is missing.
        /// </summary>
        public double GetTickAxisMaximum(int selectedRecord)
        {
            double result = 1;
            Axis tAxis = manager.AbManager.TickAxis;
            AxisBase bAxis = manager.AbManager.BaseAxis;

            if (bAxis == null || tAxis == null)
                return result;

            Curve syncCurve = manager.AcManager.GetSynchronizationCurve();

            if (syncCurve == null)
                return result;

            CurveData cd = syncCurve.GetCurveData(selectedRecord);

            if (cd == null)
                return result;

            double factor = 1.0;

            if (tAxis is AxisFactor)
            {
                factor = manager.AbManager.GetLabelTickAxisFactor(cd);
            }

            result = bAxis.CurrentScale.MaxExtreme * factor;

            return result;
        }
        /// <summary>
        /// Active static definitions as observer entries, or an empty list while static markers are
        /// disabled.
        /// </summary>
        public List<ObserverMarker> ObserverMarkers
		{
			get
			{
                List<ObserverMarker> result = new List<ObserverMarker>();

                if (settings.StaticMarkersEnabled)
                    foreach (MarkerDefinition md in settings.StaticMarkerDefinitions)
                    {
                        if (!md.Active)
                            continue;

                        result.Add(new ObserverMarker(md.Id, md.Name));
                    }
                return result;
			}
		}

		/// <summary>
		/// Fills parallel id and value lists from the given record for active static definitions,
		/// using the same source selection as the marker frequencies. The lists stay empty while
		/// static markers are disabled.
		/// </summary>
		public void FillObserverData(ObserverData oData, CurveData cd)
		{
			oData.markerIds = new List<Guid>();
			oData.markerValues = new List<double>();

            if (StaticMarkersEnabled)
            {
                foreach (MarkerDefinition md in settings.StaticMarkerDefinitions)
                {
                    if (!md.Active)
                        continue;

                    oData.markerIds.Add(md.Id);
                    double val = GetAveragedFundamentalValue(cd, md);
                    oData.markerValues.Add(val);
                }
            }
		}

	    /// <summary>
	    /// Appends every referenced speed channel and then every sideband offset channel; a channel
	    /// used for both appears twice.
	    /// </summary>
	    public void GetChannels(List<string> channels)
	    {
	        foreach (IChannelInfo2 i in iSpeedList)
	            channels.Add(i.Id);
	        foreach (IChannelInfo2 i in iSidebandOffsetList)
	            channels.Add(i.Id);
	    }
    }
}
