/*
 * Drives a marker-spectrum scatter graph that sits beside the main FFT view. For each main-view
 * curve it plots the values found at one chosen marker and harmonic, read from the view through
 * GetSliceData. The constructor builds the parts in a fixed order: base axis manager, general
 * settings, chart, value axis manager, overlay, legend and marker manager. SourcePaintDataUpdated
 * is the main refresh path: it pulls slice data into each curve, recomputes the base extremes and
 * the dynamic value scale, then redoes layout, paint data and invalidation. While the graph is
 * paused, refresh requests are stored and replayed later. The M key shows and hides the nearest
 * marker value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Xml;
using qualelia.Client.View;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.FFT.Dialogs;
using qualelia.View.FFT.Properties;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    //--------------------------------------------------------
    public class ScatterManager : SlaveGraphManager
    {
        /// <summary>
        /// Records whether M is being held, so that LetterMDown and LetterMUp each act once per
        /// press and per release, however often the key repeats.
        /// </summary>
        public bool MPressed;
        /// <summary>
        /// Holds the ids from the latest refresh request made while paused. Each paused request
        /// replaces the list rather than adding to it, and UpdateSourcePaintDataAfterPause replays
        /// it.
        /// </summary>
        private readonly List<Guid> listWithGuidsToUpdateAfterPause = new List<Guid>();
      
        //--------------------------------------------------------
        public ScatterManager(FFTView view, AllSlavesManager allSlavesManager, bool plrHost)
            : base(view, allSlavesManager, plrHost)
        {
            // The base axis range comes from the RetrieveBaseExtremes callback, not from the curve
            // data. abManager must exist before SetUnitInAbManager, which writes into its
            // BaseAxis.
            abManager = new AbManager(this, RetrieveBaseExtremes, true);
            SetUnitInAbManager();

            // Created through the override below as ScatterSlaveGeneralSettings. Every cast of
            // generalSettings to that type in this class depends on that.
            generalSettings = ConstructGeneralSettings();

            // The chart is added to this manager's controls, and the overlay manager created later
            // is attached to it.
            chart = new ScatterSlaveChart(this);
            chart.Visible = true;

            GetControls().Add(chart);

            acManager = new ScatterSlaveAcManager(this);
            // The first value axis starts in DynAuto mode with a linear scale.
            // SourcePaintDataUpdated rescales only in DynAuto or DynAutoInc mode, so any other
            // mode stops rescaling after data changes.
            AxisValue av = acManager.GetFirstValueAxis();
            AxisValueSettings settings = av.CreateSettings();
            settings.scalingMode = ScalingMode.DynAuto;
            settings.scaleType = ScaleType.Linear;
            av.ApplySettings(settings, new SettingsActions(false));

            olwManager = new OverlayWindowManager(chart);
            olwManager.Visible = true;

            legend = new ScatterSlaveLegend(this);

            // Runs once every part exists. RetrieveBaseExtremes falls back to 0..1 while acManager
            // is null, so only a call made after acManager is assigned reads the real tick axis
            // maximum.
            abManager.UpdateBaseExtremes(false);

            markerManager = new ScatterSlaveMarkerManager(this);
            markerManager.UseOverlay = true;
            abManager.scaleType = ScaleType.Linear;
        }
        //--------------------------------------------------------
        void SetUnitInAbManager()
        {
            // Copies the main view's tick axis unit into both the value unit and the displayed
            // unit of the base axis, so the x axis uses the main window's unit. Runs at
            // construction and whenever ManagerUpdated reports an AbManager change.
            var unit = allSlavesManager.View.GetTickAxisUnit();

            var toChange = abManager.BaseAxis.CreateSettings();
            toChange.ValueUnit = unit;
            toChange.DisplayedUnit = unit;
            abManager.BaseAxis.ApplySettings(toChange, abManager.showUnits);
        }

        //--------------------------------------------------------
        public override void Dispose()
        {
            // The marker manager is released before base.Dispose tears down the rest of the
            // manager.
            markerManager.Dispose();
            
            base.Dispose();
        }

        /// <summary>
        /// The as-cast yields null when the general settings are of another type, and reading
        /// MarkerId then throws NullReferenceException.
        /// </summary>
        public Guid ScatterMarkerId { get { return ((generalSettings as ScatterSlaveGeneralSettings)).MarkerId; } }

        //checks if the scatter marker id is the interactive marker
        public bool ScatterMarkerIsInteractive
        {
            get
            {
                // An empty id counts as the interactive marker, meaning the slave follows it.
                // FrequencyMarkerMoved treats an empty id the same way.
                Guid id = ((generalSettings as ScatterSlaveGeneralSettings)).MarkerId;
                if (id == Guid.Empty || id == allSlavesManager.View.GetInteractiveMarkerId())
                    return true;
                return false;
            }
        }
        //--------------------------------------------------------
        protected override void LoadXmlSettingsHelp(XmlNode slaveNode, SlaveManagerSettingsBase s, Type managerType)
        {
            // Base settings load first. Then the scatter marker settings read from the same node
            // replace markerSettings, but only when s is a SlaveGraphManagerSettings.
            base.LoadXmlSettingsHelp(slaveNode, s, managerType);
            if (s is SlaveGraphManagerSettings sgraphs)
            {
                sgraphs.markerSettings = ScatterSlaveMarkerSettings.LoadFromXml(slaveNode);
            }
        }
        //--------------------------------------------------------
        public override void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            // The order mirrors loading: base data is written first, then the marker manager's own
            // XML.
            base.SaveToXmlHelp(xmlOut);
            markerManager.SaveToXml(xmlOut);
        }
        //--------------------------------------------------------
        static public List<ScatterManager> LoadAllScatterManagersFromXml(XmlNode node, AllSlavesManager allSlavesManager)
        {
            // Builds one manager for each direct child element named by GetStaticName. Each
            // manager is fully constructed before its settings are read and applied.
            var scatterManagers = new List<ScatterManager>();

            // An exception ends the loop and is only logged. Managers finished earlier are still
            // returned, and the one that failed is never added. For example, with three elements
            // where the second throws, the list holds one manager.
            try
            {
                XmlNodeList nodeList = node.SelectNodes("child::" + GetStaticName());
                foreach (XmlNode scatter in nodeList)
                {
                    var settings = new SlaveGraphManagerSettings();
                    var manager = new ScatterManager(allSlavesManager.View, allSlavesManager, allSlavesManager.PlrHost);
                    manager.LoadXmlSettingsHelp(scatter, settings, typeof(ScatterManager));
                    manager.ApplySettings(settings);
                    scatterManagers.Add(manager);
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Error in load xml settings: " + ex.Message + " Stack trace = " + ex.StackTrace);
            }

            return scatterManagers;
        }
        //--------------------------------------------------------
        protected override SlaveGeneralSettings ConstructGeneralSettings()
        {
            // Passes the view mode and the runtime type to the general settings.
            return new ScatterSlaveGeneralSettings(view.Mode, GetType());
        }

        //--------------------------------------------------------
        protected override void ApplySettings(SlaveManagerSettingsBase newSettingsBase, SettingsActions actions)
        {
            // After the base applies the common parts, the marker settings are applied as a clone,
            // so the manager does not share that instance with the settings object.
            base.ApplySettings(newSettingsBase, actions);

            if (newSettingsBase is SlaveGraphManagerSettings settings)
                markerManager.ApplySettings(settings.markerSettings.Clone(), actions);
        }
        //--------------------------------------------------------
        protected override void CreateSettingsHelp(SlaveManagerSettingsBase newSettingsBase)
        {
            // Counterpart of ApplySettings: the marker manager's current state is snapshotted into
            // the new settings.
            base.CreateSettingsHelp(newSettingsBase);

            if (newSettingsBase is SlaveGraphManagerSettings settings)
                settings.markerSettings = markerManager.CreateSettings();
        }
        //--------------------------------------------------------
        public override void ApplyPropertiesSettings(SlaveManagerSettingsBase newSettings, SettingsActions actions)
        {
            // Used by the properties dialog and by CheckScatterMarkers. Axis and marker parts go
            // through scatter-specific apply methods, and base.ApplyPropertiesSettings is not
            // called.
            if (newSettings is SlaveGraphManagerSettings settings)
            {
                abManager.ApplySliceOrScatterSlavePropertiesSettings(settings.abSettings, actions);
                (acManager as ScatterSlaveAcManager).ApplyScatterSlaveSettings(settings.acSettings as ScatterSlaveAcSettings, actions);
                (markerManager as ScatterSlaveMarkerManager).ApplyScatterSlaveSettings(settings.markerSettings as ScatterSlaveMarkerSettings, actions);

                // Both settings objects are cast to ScatterSlaveGeneralSettings, which assumes
                // both hold that type.
                var thiss = generalSettings as ScatterSlaveGeneralSettings;
                var other = newSettings.generalSettings as ScatterSlaveGeneralSettings;
                // Only a change of marker or harmonic changes which slice data is shown, so only
                // then are the general settings replaced and the data rebuilt.
                if (thiss.MarkerId != other.MarkerId || thiss.MarkerHarmonic != other.MarkerHarmonic)
                {
                    // The incoming settings are cloned so later edits to the dialog's copy do not
                    // reach this manager. The auto-scaling history is reset so the old marker's
                    // range does not affect the new scale. The refresh then reloads every
                    // main-view curve.
                    generalSettings = newSettings.generalSettings.Clone();
                    actions.calcPaintData = true;
                    actions.InvalidateAll = true;
                    legend.Update();
                    if (acManager.ValueAxes.Count > 0)
                        acManager.ValueAxes[0].ResetAutoScalingHistory();
                    SourcePaintDataUpdated(allSlavesManager.View.GetCurveIds(), true);
                }
            }
        }
        //--------------------------------------------------------
        public override void SourcePaintDataUpdated(List<Guid> ids, bool doNotInvalidate = false, bool calcPaintData = true, bool bResetDynamicScaleSliders = true)
        {
            // While the graph is hidden or collapsed, update requests are dropped, not queued.
            // Only the paused state keeps ids for later.
            if (!GraphVisible)
                return;
            if (collapsed)
                return;

            // Clear-then-add keeps only the latest request. UpdateSourcePaintDataAfterPause
            // replays it once the pause ends.
            if (Paused)
            {
                listWithGuidsToUpdateAfterPause.Clear();
                listWithGuidsToUpdateAfterPause.AddRange(ids);
                return;
            }
            
            var record = allSlavesManager.View.GetSelectedRecord();

            var curveIds = allSlavesManager.View.GetCurveIds();
            var curveMetadata = allSlavesManager.View.GetCurvesMetadata();

            var noTimeInformationPresent = new List<Guid>();

            // Walks the curves in the main view's order and handles only ids in the request that
            // also have a matching ScatterSlaveCurve here. Other ids are ignored.
            for (int i = 0; i < curveIds.Count; ++i)
            {
                var curveId = curveIds[i];
                if (ids.Contains(curveId))
                {
                    var boostCurve = acManager.GetCurveWithId(curveId) as ScatterSlaveCurve;

                    if (boostCurve != null)
                    {
                        var scatterGenSettings = generalSettings as ScatterSlaveGeneralSettings;

                        List<MarkerValue> values;
                        // Gets this curve's values at the configured marker and harmonic from the
                        // main view.
                        allSlavesManager.View.GetSliceData(curveId, scatterGenSettings.MarkerId, scatterGenSettings.MarkerHarmonic, out values);
                        
                        // A curve with fewer than two values is emptied. For example, one returned
                        // value leaves the curve with no points.
                        if (values.Count < 2)                        
                            values.Clear();
                        
                        // In contour layout only the main manager's synchronization curve keeps
                        // its data. Every other curve is emptied.
                        if (view.Manager.LayoutManager.LayoutMode == LayoutMode.Contour)
                        {
                            if (curveId != view.Manager.AcManager.SynchronizationCurveId)
                            { //stats curve
                                values.Clear();
                            }
                        }

                        boostCurve.UpdateData(values);

                        // Base extremes are recomputed after each curve. Only when they changed
                        // (true is returned) are the axes recalculated, using a temporary Graphics
                        // that the using block disposes.
                        if (abManager.UpdateBaseExtremes(false))
                        {
                            using (Graphics g = CreateGraphics())
                            {
                                abManager.CalcAxes(g);
                            }
                        }
                    }
                }
            }

            // Stays null unless dynamic scaling changed the axis, in which case it collects the
            // managers already laid out and is passed on to the view's Invalidate.
            HashSet<IGraphManager> layoutAlreadyDone = null;
            acManager.GetAllCurveIds().RemoveAll(element => noTimeInformationPresent.Contains(element));

            //dynamic scaling
            var axisValue = acManager.GetFirstValueAxis();
            var toChange = axisValue.CreateSettings();
            bool changed = false;
            if (axisValue != null)
            {
                // Rescaling happens only in the dynamic modes. bResetDynamicScaleSliders clears
                // the history first, so the range fits the current data alone. DynAutoScale
                // returning true means the scale moved, which forces a layout pass.
                if (toChange.scalingMode == ScalingMode.DynAuto || toChange.scalingMode == ScalingMode.DynAutoInc)
                {
                    if(bResetDynamicScaleSliders)
                        axisValue.ResetAutoScalingHistory();
                    if (axisValue.DynAutoScale(DateTime.Now.Ticks))
                        changed = true;
                }
            }
            if (changed)
            {
                layoutAlreadyDone = new HashSet<IGraphManager>();
                layoutManager.DoLayout(layoutAlreadyDone);
            }
          
            // Scale-dependent items and the legend are refreshed after any rescale, before paint
            // data is computed.
            UpdateScaleDependentThings();
            legend.Update();

            if (calcPaintData)
                CalcPaintData(null, false);

            // doNotInvalidate suppresses repainting of both this manager and the main view.
            if (!doNotInvalidate)
            {
                Invalidate();
                AllSlavesManager.View.Invalidate(layoutAlreadyDone);
            }            
        }

        public override void ForcePaintDataUpdateInSlave(bool doNotInvalidate = false)
        {
            // Refreshes every curve the main view has, with paint data calculation and the
            // dynamic-scale reset left at their defaults.
            var curveIds = allSlavesManager.View.GetCurveIds();

            SourcePaintDataUpdated(curveIds, doNotInvalidate);
        }

        SlaveCurveSettings GetSlaveCurveSettings(FFTCurveSettings curveSettings, double deltaBase, double maxBase, bool portHiddenParameter)
        {
            // Takes the slave curve settings derived from the main curve, then forces dots with no
            // fill so every curve is drawn as scatter points.
            var settings = SlaveCurveSettings.GetSlaveCurveSettings(curveSettings, deltaBase, maxBase, true);
            settings.CurveStyle = CurveStyle.Dots;
            settings.FillStyle = FillStyle.None;
            return settings;
        }

        //--------------------------------------------------------
        public override void ManagerUpdated(ManagerUpdatedObject updatedObject, bool doNotInvalidate = false)
        {
            // Resource settings are applied from a clone of the view's current ones.
            if (updatedObject.ResourceSettings)
            {
                var settings = new SettingsActions(false);
                ApplyResources(view.GetResourceSettings().Clone(), settings);
            }

            if (updatedObject.AcManager)
            {
                // Iterates over a copy because Remove changes acManager.Curves. Curves the main
                // view no longer has are dropped.
                foreach (SlaveCurve boostCurve in new List<SlaveCurve>(acManager.Curves))
                {
                    if (!view.HasCurveWithId(boostCurve.GetCurveId()))
                        acManager.Remove(boostCurve);
                }
                // Each remaining curve gets fresh settings derived from its main-view curve.
                foreach (SlaveCurve boostCurve in acManager.Curves)
                {
                    FFTCurveSettings newSettings = view.GetCurveSettings(boostCurve.GetCurveId()) as FFTCurveSettings;
                    if (newSettings != null)
                    {
                        double deltaBase = -1;
                        double maxBase = -1;

                        SlaveCurveSettings slaveSettings = GetSlaveCurveSettings(newSettings, deltaBase, maxBase, true);
                        if (slaveSettings != null)
                        {
                            // A curve hidden in this slave stays hidden even when it is visible in
                            // the main view.
                            if (boostCurve.Hidden && !newSettings.Hidden)
                                slaveSettings.Hidden = true;
                            if(slaveSettings != null)
                                boostCurve.ApplySettings(slaveSettings, new SettingsActions(false));
                        }
                    }
                }

                // With no curves left, the value axis takes the axis colour index of the main
                // view's first curve, or 0 when that index is negative.
                if (acManager.Curves.Count == 0)
                {
                    int colorIndex = view.GetAxisColorIndexOfFirstCurve();
                    AxisValue axisValue = acManager.GetFirstValueAxis();
                    if (axisValue != null)
                    {
                        if (colorIndex >= 0)
                            axisValue.ColorIndex = colorIndex;
                        else
                            axisValue.ColorIndex = 0;
                    }
                }

                // Ensures a value axis exists before ordering curves and axes and recolouring the
                // vertical axis.
                acManager.AddAxisIfThereIsNone();
                acManager.OrderAllCurvesAndAxes();
                acManager.UpdateColorOfVerticalAxis();
            }

            if (updatedObject.AbManager)
            {
                SetUnitInAbManager();
                abManager.UpdateBaseExtremes(false);
            }

            if (updatedObject.MarkerManager)
            {
                (markerManager as ScatterSlaveMarkerManager).UpdateSelectedMarkerValue();
            }

            // Whatever flags were set, the general settings are synced, paint data is reset,
            // layout is redone and all curves are refreshed. doNotInvalidate is passed to the
            // refresh and also guards the final invalidation.
            UpdateGeneralSettingBasedOnMainWindow();
            
            acManager.ResetPaintData();

            HashSet<IGraphManager> layoutAlreadyDone = new HashSet<IGraphManager>();
            DoLayout(layoutAlreadyDone);
            ForcePaintDataUpdateInSlave(doNotInvalidate);

            if (!doNotInvalidate)
            {
                Invalidate();
                allSlavesManager.View.Invalidate(layoutAlreadyDone);
            }
        }
        //--------------------------------------------------------
        public override void BaseAxesUpdated(bool bMainWindowBaseExtremesChanged)
        {

        }
        //--------------------------------------------------------
        public override string GetDisplayName(bool bLocalizedName)
        {
            string s;
            // The prefix ends with a space, so when no marker definition matches the id, only the
            // prefix and that space are returned.
            if (bLocalizedName)
                s = qualelia.View.FFT.Properties.Resources.MarkerSpectrum;
            else
                s = "Marker-spectrum";

            s = s + " ";

            MarkerSettings markerSettings = allSlavesManager.View.GetMarkerSettings();

            // Searches AllMarkerDefinitions. It appends the marker's name, or "Interactive"
            // (localized on request) when the marker is the interactive one. For example, a
            // configured marker named M1 gives "Marker-spectrum M1".
            MarkerDefinition mrkDef = markerSettings.AllMarkerDefinitions.Find(x => x.Id == ScatterMarkerId);
            if(mrkDef != null)
                if (markerSettings.InteractiveMarkerDefinition.Id != mrkDef.Id)
                    s = s + mrkDef.Name;
                else
                    if (bLocalizedName)
                        s = s + qualelia.View.FFT.Properties.Resources.Interactive;
                    else
                        s = s + "Interactive";
              

            return s;
        }
        //--------------------------------------------------------
        public override string GetName()
        {
            return GetStaticName();
        }
        //--------------------------------------------------------
        static public string GetStaticName()
        {
            // LoadAllScatterManagersFromXml searches for child elements with this name, so
            // changing it stops existing elements from being found.
            return @"ScatterManager";
        }

        //--------------------------------------------------------
        public override SlaveManagerSettingsBase GetProperties(GenericViewProperties prop, IViewPreferencesNode parent, object propertyCaller, ManagerSettings managerSettings, ref IViewPreferencesNode nodeToSelect)
        {
            // Adds three property nodes: the slave itself, the base axes and the value axis. Each
            // node's control is built lazily by a factory, and all of them edit the same
            // PropSettingsForForm snapshot. nodeToSelect is chosen by what opened the dialog.
            bool entireProperties = IsLocalPropertyCaller(propertyCaller);

            // Edits go to this copy from CreateSettings and reach the manager only through
            // OnApplyProperties when the dialog saves.
            PropSettingsForForm = CreateSettings();

            //Basic properties
            var nodeSlaveBase = prop.AddNode(qualelia.View.FFT.Properties.Resources.MarkerSpectrumSlave, null, null, () => new ControlScatterSlave(ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, managerSettings), !entireProperties);

            if (propertyCaller == this) nodeToSelect = nodeSlaveBase;

            var nodeAb = prop.AddNode(qualelia.View.FFT.Properties.Resources.BaseAxes, qualelia.View.FFT.Properties.Resources.x_axis, nodeSlaveBase, () => new ControlAxesBaseSlaveLimited(ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, this), false);

            // Opening from this manager's own base or factor axis preselects the base axes node.
            if ((propertyCaller is AxisBase && (propertyCaller as AxisBase).Manager == this) ||
                (propertyCaller is AxisFactor && (propertyCaller as AxisFactor).Manager == this))
                nodeToSelect = nodeAb;

            var curves = AcManager.Curves;
            var valueAxes = AcManager.ValueAxes;
            var axisValueSettings = (PropSettingsForForm as SlaveGraphManagerSettings).acSettings.slaveAxisValueSettings;

            var nodeAv = prop.AddNode(qualelia.View.FFT.Properties.Resources.AxisValue, qualelia.View.FFT.Properties.Resources.y_axis, nodeSlaveBase, () => new ControlAxisValueSlave(ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, false), false);
            
            // Indexing [0] requires at least one value axis. ManagerUpdated keeps one there
            // through AddAxisIfThereIsNone.
            if (propertyCaller == valueAxes[0])
                nodeToSelect = nodeAv;


            // StopGettingProperties must follow to detach this handler and dispose the snapshot's
            // resource settings.
            prop.Save += OnApplyProperties;
            return PropSettingsForForm;
        }
        //--------------------------------------------------------
        public override void StopGettingProperties(GenericViewProperties prop)
        {
            prop.Save -= OnApplyProperties;
            (PropSettingsForForm as SlaveGraphManagerSettings).resourceSettings.Dispose();
        }

        //--------------------------------------------------------
        public override void AddOnShowPropertiesFromTableToContextMenu(ContextMenuStrip menu, Guid curveGuid)
        {

        }

        //--------------------------------------------------------
        private void RetrieveBaseExtremes(out double min, out double max, ScaleType baseScaleType)
        {
            // The minimum is always 0. The maximum is the tick axis maximum of the selected
            // record, or 1 when acManager does not exist yet or the maximum is NaN. For example, a
            // NaN maximum gives the range 0..1.
            min = 0;
            max = 1;

            if (acManager == null)
                return;

            max = allSlavesManager.View.GetTickAxisMaximum(View.GetSelectedRecord());

            if (Double.IsNaN(max))
                max = 1;
        }

        //--------------------------------------------------------
        public override void UpdateSourcePaintDataAfterPause()
        {
            // Replays the ids stored during the pause, and only when there are any.
            if (listWithGuidsToUpdateAfterPause.Count > 0)
                SourcePaintDataUpdated(listWithGuidsToUpdateAfterPause);
        }

        //----------------------------------------------------
        public override void UpdateFactorAxesAfterPause()
        {

        }


        //--------------------------------------------------------
        public override void AddCurve(Guid id)
        {
            // Does nothing unless the main view has FFTCurveSettings for the id. The new curve
            // gets no data here.
            FFTCurveSettings newSettings = view.GetCurveSettings(id) as FFTCurveSettings;

            if (newSettings == null)
                return;

            double deltaBase = -1;
            double maxBase = -1;

            SlaveCurveSettings slaveSettings = GetSlaveCurveSettings(newSettings, deltaBase, maxBase, false);

            ScatterSlaveCurve boostCurve = new ScatterSlaveCurve(this, slaveSettings);
            AcManager.AddCurve(boostCurve);

            // When the first curve arrives, the marker manager is reset and scale-dependent items
            // are updated.
            if(AcManager.Curves.Count == 1)
            {
                markerManager.Reset();
                UpdateScaleDependentThings();
            }
               

            AfterCurveRemovedOrAdded();
        }

        //--------------------------------------------------------
        public void SelectedRecordChanged()
        {
            // While paused, a record change is ignored rather than queued. Otherwise a marker-only
            // update runs, and ManagerUpdated then also performs its full layout and refresh.
            if (!Paused)
            {
                ManagerUpdatedObject mu = new ManagerUpdatedObject(false);
                mu.MarkerManager = true;
                ManagerUpdated(mu);
            }
        }

        //--------------------------------------------------------
        public override void OnDragDropFromLegendHelp(Guid curveId)
        {
            // Same as AddCurve, except the marker manager is not reset when the first curve is
            // added.
            FFTCurveSettings newSettings = view.GetCurveSettings(curveId) as FFTCurveSettings;

            if (newSettings == null)
                return;

            double deltaBase = -1;
            double maxBase = -1;

            SlaveCurveSettings slaveSettings = GetSlaveCurveSettings(newSettings, deltaBase, maxBase, false);

            ScatterSlaveCurve boostCurve = new ScatterSlaveCurve(this, slaveSettings);
            AcManager.AddCurve(boostCurve);
            AfterCurveRemovedOrAdded();
        }
        //--------------------------------------------------------
        public override void OnDragOverFromLegend(DragEventArgs e)
        {

        }

        //--------------------------------------------------------
        public override void OnDragLeaveFromLegend()
        {

        }

        //--------------------------------------------------------
        public override void MarkerWasMoved()
        {

        }
        //---------------------------------------------------------
        public override double GetInteractiveMarkerMultiplier()
        {
            // The multiplier is the interactive marker's tick value as reported by the marker
            // manager.
            return markerManager.GetInteractiveMarkerTickValue();
        }
        //-------------------------
        public override void CenterInteractiveMarker()
        {
            // Moves the interactive marker to the midpoint of the tick axis's current scale. For
            // example, a scale of 0..100 gives 50.
            double mid = (abManager.TickAxis.CurrentScale.Min + abManager.TickAxis.CurrentScale.Max) / 2;
            markerManager.MoveInteractiveMarker(mid);
        }

        //--------------------------
        public void CheckScatterMarkers()
        {
            // Checks the configured marker against the main window's current marker definitions.
            // An unknown id switches to the interactive marker, and a harmonic that marker does
            // not offer is reset to 1.
            var scatterGenSettings = generalSettings as ScatterSlaveGeneralSettings;

            if (scatterGenSettings == null)
                return;

            //marker settings of the main window
            MarkerSettings mainWindowMarkerSettings = view.GetMarkerSettings();

            //marker id of slave
            Guid scatterMarkerId = scatterGenSettings.MarkerId;

            //bools that checks what's need to be changed
            bool HarmonicsNeedsChange = false;
            bool MarkerNeedsChange = false;

            //checks if the id is present in the main window markerdefinition list
            var mrkDef = mainWindowMarkerSettings.AllCurrentMarkerDefinitions.Find(x => x.Id == scatterMarkerId);
            // Only harmonics above 1 or below -1 are checked. For example, harmonic 3 on a marker
            // offering {2, 4} is reset to 1, while 1 and -1 are never questioned.
            if (mrkDef == null)
                MarkerNeedsChange = true;
            else
                //checks if harmonics can exist
                if (scatterGenSettings.MarkerHarmonic > 1 || scatterGenSettings.MarkerHarmonic < -1)
                    HarmonicsNeedsChange = !mrkDef.GetHarmonics().Contains(scatterGenSettings.MarkerHarmonic);


            if (MarkerNeedsChange || HarmonicsNeedsChange) 
            {
                var newSettings = CreateSettings() as SlaveGraphManagerSettings;
                var newGenSettings = newSettings.generalSettings as ScatterSlaveGeneralSettings;

                if (MarkerNeedsChange)
                    newGenSettings.MarkerId = mainWindowMarkerSettings.InteractiveMarkerDefinition.Id;
                if (HarmonicsNeedsChange)
                    newGenSettings.MarkerHarmonic = 1;

                SettingsActions actions = new SettingsActions(false);
                // The change goes through ApplyPropertiesSettings, so a new id or harmonic
                // triggers the rebuild there. PerformActions then carries out the actions that
                // were collected.
                ApplyPropertiesSettings(newSettings, actions);
                PerformActions(actions);
            }
        }

        //--------------------------
        public void FrequencyMarkerMoved(bool dynamicConfiguredMarkersOnly = false)
        {
            var scatterGenSettings = generalSettings as ScatterSlaveGeneralSettings;

            if (scatterGenSettings == null)
                return;

            //marker settings of the main window
            MarkerSettings mainWindowMarkerSettings = view.GetMarkerSettings();

            //interactive marker definition
            var interactiveMarkerDefinition = mainWindowMarkerSettings.InteractiveMarkerDefinition;

            //checks if the marker that was dragged is connected with this curve
            bool interactiveMarkerWasDragged = scatterGenSettings.MarkerId == Guid.Empty ||
                scatterGenSettings.MarkerId == interactiveMarkerDefinition.Id;
            
            // There are two cases. With dynamicConfiguredMarkersOnly set and a configured
            // (non-interactive) marker, a refresh happens only when that marker's frequency is not
            // static. Without the flag, a refresh happens only when this slave follows the
            // interactive marker. For example, no flag with a configured marker gives no refresh.
            bool hasToBeRecalced = false;

            //this is for the case when the marker settings changed in the main window
            //and the scatter settings have a configured frequency
            if(dynamicConfiguredMarkersOnly && !interactiveMarkerWasDragged)
            {
                MarkerDefinition markerDefinition = mainWindowMarkerSettings.GetMarkerDefinitionWithId(scatterGenSettings.MarkerId);

                if (markerDefinition != null)
                    hasToBeRecalced = markerDefinition.Freq.IsStatic() == false;
            }
            else if (!dynamicConfiguredMarkersOnly & interactiveMarkerWasDragged)
                hasToBeRecalced = true;

            if (hasToBeRecalced)
                SourcePaintDataUpdated(view.GetCurveIds());
        }

        //--------------------------------------------------------
        public override void ShowSlaveTable(bool show)
        {

        }

        //--------------------------------------------------------
        public override void ShowSlaveGraph(bool show)
        {

        }


        /// <summary>
        /// Returns the configured marker's name, or the localized interactive marker text when no
        /// definition matches. A harmonic outside -1..1 is appended in parentheses, and with an
        /// empty name only the parenthesized part remains.
        /// </summary>
        public string GetMarkerDescription()
        {
            //marker settings of the main window
            MarkerSettings mainWindowMarkerSettings = allSlavesManager.View.GetMarkerSettings();

            var scatterGenSettings = (GeneralSettings as ScatterSlaveGeneralSettings);
            if (scatterGenSettings == null)
                return String.Empty;

            var markerDefinition = mainWindowMarkerSettings.AllMarkerDefinitions.Find(x => x.Id == scatterGenSettings.MarkerId);

            string markerDescr = markerDefinition == null ? qualelia.View.FFT.Properties.Resources.InteractiveMarker : markerDefinition.Name;

            //check the harmonic
            if(scatterGenSettings.MarkerHarmonic > 1 || scatterGenSettings.MarkerHarmonic < -1)
            {
                if (String.IsNullOrEmpty(markerDescr))                
                    markerDescr = "(" + SliceManager.GetHarmonicDescription(scatterGenSettings.MarkerHarmonic) + ")";                
                else                
                    markerDescr = markerDescr + " (" + SliceManager.GetHarmonicDescription(scatterGenSettings.MarkerHarmonic) + ")";
            }

            return markerDescr;
        }

        //--------------------------------------------------------
        public override string GetSlaveDescription()
        {
            return Resources.MarkerSpectrumSlave;
        }

        //--------------------------------------------------------
        public override void LetterMUp()
        {
            // Acts only on a press that LetterMDown recorded, then hides the nearest marker value.
            if(!MPressed)
                return;

            MPressed = false;

            (markerManager as ScatterSlaveMarkerManager).HideNearestMarkerValue();
        }

        public override void LetterMDown()
        {
            // Key repeats are ignored while M is held. Cursor.Position is in screen coordinates
            // and is converted to chart client coordinates for the hit test.
            if (MPressed)
                return;

            Point currentPosition = Cursor.Position;

            var localMarkerManager = markerManager as ScatterSlaveMarkerManager;

            if (chart.ClientRectangle.Contains(chart.PointToClient(currentPosition)))            
                localMarkerManager.ShowNearestMarkerValue();            

            // Set even when the cursor is outside the chart, so the release always runs the hide
            // step.
            MPressed = true;      
        }

        //--------------------------------------------------------
        public override bool IsInteractiveMarkerSupported()
        {
            // This slave reports that it does not support an interactive marker.
            return false;
        }
    }
}
