/*
 * Builds a slave graph that plots, for each source curve, the marker values the view returns for
 * one configured marker and harmonic, against a base axis that runs from 1 to the view's plane
 * count setting. The constructor wires abManager, the chart, acManager, the overlay, the legend
 * and the marker manager. Settings arrive by XML loading or the property dialog and pass through
 * ApplySettings or ApplyPropertiesSettings; a change of marker id, harmonic or slice mode triggers
 * SourcePaintDataUpdated, which refetches the curve data, rescales the value axis and repaints.
 * While paused, the requested curve ids are stored and replayed by
 * UpdateSourcePaintDataAfterPause, and CheckSliceMarkers falls back to the interactive marker or
 * harmonic 1 when the configured ones are gone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Properties;
using qualelia.Client.View;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.FFT.Dialogs;
using qualelia.View.FFT.Properties;
using qualelia.View.Plugin;
using qualelia.View.Utility;
using Resources = qualelia.View.FFT.Properties.Resources;

namespace qualelia.View.FFT
{
    public class SliceManager : SlaveGraphManager
    {
        /// <summary>
        /// Holds the ids from the latest SourcePaintDataUpdated call made while paused; each paused
        /// call replaces the list instead of adding to it, so only the last request is replayed.
        /// </summary>
        private readonly List<Guid> listWithGuidsToUpdateAfterPause = new List<Guid>();

        public SliceManager(FFTView view, AllSlavesManager allSlavesManager, bool plrHost) :
            base(view, allSlavesManager, plrHost)
        {
            // abManager gets RetrieveBaseExtremes as its source of base limits, so the base range
            // comes from the plane count and not from the curve data.
            abManager = new AbManager(this, RetrieveBaseExtremes, true);
            // Must run after abManager exists, because it reads and writes abManager.BaseAxis.
            SetUnitInAbManager();
            generalSettings = ConstructGeneralSettings();
            // Chart
            chart = new SliceSlaveChart(this);
            chart.Visible = true;
            GetControls().Add(chart);

            // acManager is created after the chart; the value axis set up below is its first value
            // axis.
            acManager = new SliceSlaveAcManager(this);
            AxisValue av = acManager.GetFirstValueAxis();
            AxisValueSettings avSettings = av.CreateSettings();
            // The axis starts in dynamic automatic scaling, which is one of the two modes in which
            // SourcePaintDataUpdated rescales it from fresh data.
            avSettings.scalingMode = ScalingMode.DynAuto;
            avSettings.scaleType = ScaleType.Linear;
            av.ApplySettingsOnConstruction(avSettings);

            // The overlay window manager draws over the chart, and the marker manager below is
            // told to use that overlay.
            olwManager = new OverlayWindowManager(chart)
            {Visible = true};

            //initialize legend
            legend = new SliceSlaveLegend(this);

            // Runs once the other parts exist, so the first base range is taken from
            // RetrieveBaseExtremes, for example 1 to 16 when the view reports 16 planes.
            abManager.UpdateBaseExtremes(false);
            markerManager = new SliceSlaveMarkerManager(this);
            markerManager.UseOverlay = true;
            abManager.scaleType = ScaleType.Linear;
        }

        /// <summary>
        /// Sets both the value unit and the displayed unit of the base axis to the plane-number
        /// text, then applies them so unit display follows abManager.showUnits.
        /// </summary>
        private void SetUnitInAbManager()
        {
            AxisBaseSettings settings = abManager.BaseAxis.CreateSettings();
            settings.ValueUnit = Resources.PlaneNumber;
            settings.DisplayedUnit = Resources.PlaneNumber;
            abManager.BaseAxis.ApplySettings(settings, abManager.showUnits);
        }
        /// <summary>
        /// Disposes the marker manager built in the constructor before the base class disposes its
        /// own parts.
        /// </summary>
        public override void Dispose()
        {
            markerManager.Dispose();
            base.Dispose();
        }

        public Guid SliceMarkerId => ((SliceSlaveGeneralSettings) generalSettings).MarkerId;
        public SliceMode SliceMode => ((SliceSlaveGeneralSettings)generalSettings).SliceMode;
        /// <summary>
        /// True when no marker is configured (empty id) or when the configured id equals the view's
        /// current interactive marker id; any other marker makes the slice fixed to that marker.
        /// </summary>
        public bool SliceMarkerIsInteractive
        {
            get
            {
                Guid sliceMarkerId = ((SliceSlaveGeneralSettings)generalSettings).MarkerId;
                if (sliceMarkerId == Guid.Empty || sliceMarkerId == allSlavesManager.View.GetInteractiveMarkerId())
                    return true;
                return false;
            }
        }
       
        /// <summary>
        /// After the base class has read its part, general settings and marker settings are rebuilt
        /// from the same XML node; other settings types get only the base part.
        /// </summary>
        protected override void LoadXmlSettingsHelp(XmlNode slaveNode, SlaveManagerSettingsBase settingsBase, Type managerType)
        {
            base.LoadXmlSettingsHelp(slaveNode, settingsBase, managerType);
            if (settingsBase is SlaveGraphManagerSettings settings)
            {
                settings.generalSettings = ConstructGeneralSettings(slaveNode);
                settings.markerSettings = SliceSlaveMarkerSettings.LoadFromXml(slaveNode);
            }
        }
        /// <summary>
        /// Writes the marker manager's settings after the base class output, so loading finds them
        /// under the same node.
        /// </summary>
        public override void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            base.SaveToXmlHelp(xmlOut);
            markerManager.SaveToXml(xmlOut);
        }
        /// <summary>
        /// Creates one manager per child element named by GetStaticName, loads its settings and
        /// applies them. An exception ends the loop and is logged at debug level; the managers
        /// built before it are still returned, so a bad element gives a shorter list rather than a
        /// failure.
        /// </summary>
        public static List<SliceManager> LoadAllSliceManagersFromXml(XmlNode node, AllSlavesManager allSlavesManager)
        {
            List<SliceManager> sliceSlaveList = new List<SliceManager>();
            try
            {
                XmlNodeList sliceManagerList = node.SelectNodes("child::" + GetStaticName());
                foreach (XmlNode sliceManager in sliceManagerList)
                {
                    SlaveGraphManagerSettings sliceSlaveSettings = new SlaveGraphManagerSettings();
                    SliceManager sliceSlave = new SliceManager(allSlavesManager.View, allSlavesManager, allSlavesManager.PlrHost);
                    sliceSlave.LoadXmlSettingsHelp(sliceManager, sliceSlaveSettings, typeof(SliceManager));
                    sliceSlave.ApplySettings(sliceSlaveSettings);
                    sliceSlaveList.Add(sliceSlave);
                }
            }
            catch (Exception e)
            {
                qualeliaLogger.DebugFormat("Error in load xml settings: " + e.Message + " Stack trace = " + e.StackTrace);
            }
            return sliceSlaveList;
        }
        /// <summary>
        /// The general settings are built with the view's current mode and the runtime type of this
        /// manager.
        /// </summary>
        protected override SlaveGeneralSettings ConstructGeneralSettings()
        {
            return new SliceSlaveGeneralSettings(view.Mode, this.GetType());
        }
        /// <summary>
        /// The marker manager is given a clone of the marker settings rather than the object held
        /// by the incoming settings.
        /// </summary>
        protected override void ApplySettings(SlaveManagerSettingsBase newSettingsBase, SettingsActions actions)
        {
            base.ApplySettings(newSettingsBase, actions);
            if (newSettingsBase is SlaveGraphManagerSettings sliceSlaveNewSettings)
            {
                markerManager.ApplySettings(sliceSlaveNewSettings.markerSettings.Clone(), actions);
            }
        }
        /// <summary>
        /// Adds the marker manager's current settings to what the base class collects, so a
        /// settings snapshot holds marker state as well.
        /// </summary>
        protected override void CreateSettingsHelp(SlaveManagerSettingsBase settingsBase)
        {
            base.CreateSettingsHelp(settingsBase);
            if (settingsBase is SlaveGraphManagerSettings settings)
            {
                settings.markerSettings = markerManager.CreateSettings();
            }
        }
        /// <summary>
        /// Axis and marker settings are applied on each call; the general settings are taken over
        /// only when marker id, harmonic or slice mode differ from the current ones. The casts
        /// assume settings built by this manager and throw for another slave type.
        /// </summary>
        public override void ApplyPropertiesSettings(SlaveManagerSettingsBase newSettingsBase, SettingsActions actions)
        {
            if (newSettingsBase is SlaveGraphManagerSettings settings)
            {
                abManager.ApplySliceOrScatterSlavePropertiesSettings(settings.abSettings, actions);
                ((SliceSlaveAcManager)acManager).ApplySliceSlaveSettings((SliceSlaveAcSettings)settings.acSettings, actions);
                ((SliceSlaveMarkerManager)markerManager).ApplySliceSlaveSettings((SliceSlaveMarkerSettings)settings.markerSettings, actions);
                var currentGenSetting = ((SliceSlaveGeneralSettings) generalSettings);
                var newGenSetting = ((SliceSlaveGeneralSettings)settings.generalSettings);
                // Example: moving from harmonic 1 to harmonic 2 on the same marker enters this
                // branch; a call where these three values are unchanged leaves the current general
                // settings in place.
                if (currentGenSetting.MarkerId != newGenSetting.MarkerId || currentGenSetting.MarkerHarmonic != newGenSetting.MarkerHarmonic || currentGenSetting.SliceMode != newGenSetting.SliceMode)
                {
                    // A clone is stored, so later edits to the dialog's settings object do not
                    // reach the active settings.
                    this.generalSettings = settings.generalSettings.Clone();
                    actions.calcPaintData = true;
                    actions.InvalidateAll = true;
                    legend.Update();
                    // Clears the autoscaling history so a range built from the old marker's values
                    // does not carry over to the new data.
                    if (acManager.ValueAxes.Count > 0) acManager.ValueAxes[0].ResetAutoScalingHistory();
                    // Reloads every curve of the view without invalidating, since the
                    // InvalidateAll flag set above leaves repainting to whoever performs the
                    // actions.
                    SourcePaintDataUpdated(allSlavesManager.View.GetCurveIds(), true, true, true);
                }
            }
        }

        /// <summary>
        /// Returns early while the graph is hidden or collapsed; while paused it only records the
        /// ids. Otherwise each view curve that is in ids and has a SliceSlaveCurve gets new values
        /// from GetSliceData for the configured marker and harmonic, then the value axis, layout,
        /// legend and paint data are refreshed.
        /// </summary>
        public override void SourcePaintDataUpdated(List<Guid> ids, bool doNotInvalidate = false, bool calcPaintData = true, bool bResetDynamicScaleSliders = true)
        {
            if (!GraphVisible) return;
            if (collapsed) return;
            if (Paused)
            {
                listWithGuidsToUpdateAfterPause.Clear();
                listWithGuidsToUpdateAfterPause.AddRange(ids);
                return;
            }
            int recordIndex = allSlavesManager.View.GetSelectedRecord();
            List<Guid> allCurveWithValues = allSlavesManager.View.GetCurveIds();
            var curvesMetadata = allSlavesManager.View.GetCurvesMetadata();

            List<Guid> noTimeInformationPresent = new List<Guid>();
            // Walks the view's curve list and filters by ids, so an id that the view no longer has
            // is ignored.
            for (int n = 0; n < allCurveWithValues.Count; n++)
            {
                Guid curveId = allCurveWithValues[n];
                if (ids.Contains(curveId))
                {
                    if (acManager.GetCurveWithId(curveId) is SliceSlaveCurve c)
                    {
                        SliceSlaveGeneralSettings sliceSlaveGeneralSettings = (SliceSlaveGeneralSettings)generalSettings;
                        allSlavesManager.View.GetSliceData(curveId, sliceSlaveGeneralSettings.MarkerId, sliceSlaveGeneralSettings.MarkerHarmonic, out List<MarkerValue> listWithMarkerValues);
                        // Fewer than two values leaves the curve empty; for example a single
                        // returned value produces an empty list passed to UpdateData.
                        if (listWithMarkerValues.Count < 2)
                        {
                            listWithMarkerValues.Clear();
                        }

                        // In contour layout only the curve that the main acManager synchronizes on
                        // keeps its values; every other curve is emptied.
                        if (view.Manager.LayoutManager.LayoutMode == LayoutMode.Contour &&
                            curveId != view.Manager.AcManager.SynchronizationCurveId)
                        {
                            listWithMarkerValues.Clear();
                        }

                        c.UpdateData(listWithMarkerValues);
                    }
                }
            }
            HashSet<IGraphManager> layoutDirty = null;
            acManager.GetAllCurveIds().RemoveAll(element => noTimeInformationPresent.Contains(element));

            AxisValue av = acManager.GetFirstValueAxis();
            AxisValueSettings avSettings = av.CreateSettings();
            bool auto = false;
            if (av != null)
            {
                // Only the two dynamic modes rescale here. With bResetDynamicScaleSliders the
                // history is cleared first, so the range follows only the new data; a true result
                // from DynAutoScale marks the layout for recalculation.
                if (avSettings.scalingMode == ScalingMode.DynAuto || avSettings.scalingMode == ScalingMode.DynAutoInc)
                {
                    if (bResetDynamicScaleSliders)
                    {
                        av.ResetAutoScalingHistory();
                    }
                    if (av.DynAutoScale(DateTime.Now.Ticks))
                    {
                        auto = true;
                    }
                }
            }
            // layoutDirty stays null when the scale did not change, and that null is what the view
            // receives when invalidating.
            if (auto)
            {
                layoutDirty = new HashSet<IGraphManager>();
                layoutManager.DoLayout(layoutDirty);
            }
            // Scale-dependent parts and the legend are updated before CalcPaintData so paint data
            // is computed against the new scale.
            UpdateScaleDependentThings();
            legend.Update();
            if (calcPaintData)
            {
                CalcPaintData(null, false);
            }

            // Callers that repaint later, such as the reload in ApplyPropertiesSettings, pass
            // doNotInvalidate to skip this.
            if (!doNotInvalidate)
            {
                Invalidate();
                AllSlavesManager.View.Invalidate(layoutDirty);
            }
        }
        /**
        Updates the paintdata -> in other words, it's time for a full recalculation and repainting
         **/
        public override void ForcePaintDataUpdateInSlave(bool doNotInvalidate = false)
        {
            // Passing every view curve id means no curve is skipped by the id filter in
            // SourcePaintDataUpdated.
            List<Guid> allIds = allSlavesManager.View.GetCurveIds();
            SourcePaintDataUpdated(allIds, doNotInvalidate);
        }
        /// <summary>
        /// Builds slave settings from the source curve settings through
        /// SlaveCurveSettings.GetSlaveCurveSettings, then restores the given curve and fill style
        /// so style choices made in this graph survive a rebuild.
        /// </summary>
        private SlaveCurveSettings GetSlaveCurveSettings(CurveStyle oldCurveStyle, FillStyle oldFillStyle, FFTCurveSettings curveSettings, double deltaBase, double maxBase, bool portHiddenParameter)
        {
            var slaveCurveSetting = SlaveCurveSettings.GetSlaveCurveSettings(curveSettings, deltaBase, maxBase, true);
            slaveCurveSetting.CurveStyle = oldCurveStyle;
            slaveCurveSetting.FillStyle = oldFillStyle;
            return slaveCurveSetting;
        }
        /// <summary>
        /// Handles each flag of the update object in turn, then, whatever the flags, updates the
        /// general settings from the main window, resets paint data, redoes the layout and reloads
        /// all curves.
        /// </summary>
        public override void ManagerUpdated(ManagerUpdatedObject updatedObject, bool doNotInvalidate = false)
        {
            if (updatedObject.ResourceSettings)
            {
                SettingsActions prop = new SettingsActions(false, false);
                ApplyResources(view.GetResourceSettings().Clone(), prop);
            }
            if (updatedObject.AcManager)
            {
                // Iterates over a copy so that removing curves from acManager does not change the
                // collection being enumerated.
                List<SlaveCurve> listSlaveCurveToRemove = new List<SlaveCurve>(acManager.Curves);
                foreach (SlaveCurve curve in listSlaveCurveToRemove)
                {
                    if (!view.HasCurveWithId(curve.GetCurveId()))
                        acManager.Remove(curve);
                }
                // Each remaining curve gets settings rebuilt from its source curve in the view
                // while keeping its own style and fill.
                foreach (SlaveCurve curve in acManager.Curves)
                {
                    FFTCurveSettings curveOriginal = view.GetCurveSettings(curve.GetCurveId()) as FFTCurveSettings;
                    if (curveOriginal != null)
                    {
                        allSlavesManager.View.GetInfoForTimeSlave(curve.GetCurveId(), out var timeSelect, out double timeDeltaSelect);
                        var slaveCurveSettings = this.GetSlaveCurveSettings(
                            curve.CurveStyle,
                            curve.FillStyle,
                            curveOriginal, timeSelect,
                            timeDeltaSelect, true);
                        // A curve hidden in this graph stays hidden even when its source curve is
                        // visible; for example source visible and slave hidden gives Hidden true
                        // in the new settings.
                        if (slaveCurveSettings != null && curve.Hidden && !curveOriginal.Hidden)
                        {
                            slaveCurveSettings.Hidden = true;
                        }
                        if (slaveCurveSettings != null)
                        {
                            curve.ApplySettings(slaveCurveSettings, new SettingsActions(false, false));
                        }
                    }
                }
                // No curves anymore so reset the color
                if (acManager.Curves.Count == 0)
                {
                    // With no curves left, the value axis takes the colour index of the view's
                    // first curve; a negative index falls back to 0.
                    int index = view.GetAxisColorIndexOfFirstCurve();
                    AxisValue av = acManager.GetFirstValueAxis();
                    if (av != null)
                    {
                        if (index >= 0)
                        {
                            av.ColorIndex = index;
                        }
                        else
                        {
                            av.ColorIndex = 0;
                        }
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
                AxisBaseSettings settings = abManager.CreateSettingsWithAxesSettings().axisSettingsList[0];
                settings.DisplayedUnit = Resources.PlaneNumber;
                settings.ValueUnit = Resources.PlaneNumber;
                // Recomputes the base range from the plane count through RetrieveBaseExtremes.
                abManager.UpdateBaseExtremes(false);
            }
            if (updatedObject.MarkerManager)
            {
                SliceSlaveMarkerManager sliceSlaveMarkerManager = (SliceSlaveMarkerManager)this.markerManager;
                // Only a linked marker follows the view's selected record.
                if (sliceSlaveMarkerManager.LinkMarkerWithMainWindow)
                {
                    int recordIndex = this.allSlavesManager.View.GetSelectedRecord();
                    sliceSlaveMarkerManager?.ChangeSelectedRecord(recordIndex);
                }
            }
            // These steps run after the flag-specific work so the reload below uses the updated
            // settings and layout.
            UpdateGeneralSettingBasedOnMainWindow();
            acManager.ResetPaintData();
            HashSet<IGraphManager> layoutDirty = new HashSet<IGraphManager>();
            DoLayout(layoutDirty);
            ForcePaintDataUpdateInSlave(doNotInvalidate);
            if (!doNotInvalidate)
            {
                Invalidate();
                allSlavesManager.View.Invalidate(layoutDirty);
            }
        }
        /// <summary>
        /// Base axis changes in the main window are ignored here; the base range comes only from
        /// RetrieveBaseExtremes.
        /// </summary>
        public override void BaseAxesUpdated(bool bMainWindowBaseExtremesChanged)
        {
        }
        /// <summary>
        /// Example: unlocalized, for a marker named M1 that is not the interactive one, the result
        /// is "Slice M1"; for the interactive marker it is "Slice Interactive"; when the id is not
        /// found it is "Slice " with the trailing space.
        /// </summary>
        public override string GetDisplayName(bool bLocalizedName)
        {
            string displayed;
            if (bLocalizedName)
            {
                displayed = Resources.MarkerSpectrum;
            }
            else
            {
                displayed = "Slice";
            }
            displayed = displayed + " ";
            MarkerSettings s = allSlavesManager.View.GetMarkerSettings();
            MarkerDefinition markerDef = s.AllMarkerDefinitions.Find(x => x.Id == SliceMarkerId);
            if (markerDef != null)
            {
                if (s.InteractiveMarkerDefinition.Id != markerDef.Id)
                {
                    displayed = displayed + markerDef.Name;
                }
                else if (bLocalizedName)
                {
                    displayed = displayed + Resources.Interactive;
                }
                else
                {
                    displayed = displayed + "Interactive";
                }
            }
            return displayed;
        }
        public override string GetName()
        {
            return GetStaticName();
        }
        public static string GetStaticName()
        {
            return "SliceManager";
        }
        /// <summary>
        /// Adds a main node, a base axes node and a value axis node, and picks nodeToSelect from
        /// propertyCaller: this selects the main node, a base or factor axis of this manager
        /// selects the axes node, and the first value axis or one of the curves selects the value
        /// axis node. Subscribes OnApplyProperties to Save, which StopGettingProperties removes
        /// again.
        /// </summary>
        public override SlaveManagerSettingsBase GetProperties(GenericViewProperties prop, IViewPreferencesNode parent,
            object propertyCaller, ManagerSettings managerSettings, ref IViewPreferencesNode nodeToSelect)
        {
            var isLocal = IsLocalPropertyCaller(propertyCaller);
            PropSettingsForForm = CreateSettings();
            var node = prop.AddNode(Resources.SliceSlave, null, null, 
                () => new ControlSliceSlave(ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, managerSettings), 
                !isLocal);
            if (propertyCaller == this) nodeToSelect = node;

            // Axes
            var axesNode = prop.AddNode(Resources.BaseAxes, Resources.x_axis, node,
                () => new ControlAxesBaseSlaveLimited(ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, this), 
                false);
            if ((propertyCaller is AxisBase && (propertyCaller as AxisBase).Manager == this) ||
                (propertyCaller is AxisFactor && (propertyCaller as AxisFactor).Manager == this))
                nodeToSelect = axesNode;


            var curves = this.AcManager.Curves;
            var axisValues = this.AcManager.ValueAxes;
            var valAxesProperties = ((SlaveGraphManagerSettings)PropSettingsForForm).acSettings.slaveAxisValueSettings;
            var axisValueNode = prop.AddNode(Resources.AxisValue, Resources.y_axis, node,
                () => new ControlAxisValueSlave(ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, false),
                false);

            if (propertyCaller == axisValues[0]) nodeToSelect = axisValueNode;

            // The curve loop runs only when the curve count equals the count in the settings list,
            // so index i refers to the same position in both.
            if (axisValueNode != null && curves.Count == ((SlaveGraphManagerSettings)this.PropSettingsForForm).acSettings.slaveCurveSettingsList.Count)
            {
                for (int i = 0; i < ((SlaveGraphManagerSettings)this.PropSettingsForForm).acSettings.slaveCurveSettingsList.Count; i++)
                {
                    var curveSetting = ((SlaveGraphManagerSettings)this.PropSettingsForForm).acSettings.slaveCurveSettingsList[i];
                    var indexOfCurve = view.GetCurveIds().IndexOf(curveSetting.CurveId);
                    if (propertyCaller == curves[i])
                    {
                        nodeToSelect = axisValueNode;
                    }
                }
            }
            prop.Save += OnApplyProperties;
            return PropSettingsForForm;
        }
        /// <summary>
        /// Must follow GetProperties, since it removes that subscription and disposes the resource
        /// settings of the PropSettingsForForm object it created.
        /// </summary>
        public override void StopGettingProperties(GenericViewProperties prop)
        {
            prop.Save -= OnApplyProperties;
            ((SlaveGraphManagerSettings)PropSettingsForForm).resourceSettings.Dispose();
        }

        public override void AddOnShowPropertiesFromTableToContextMenu(ContextMenuStrip menu, Guid curveGuid)
        {
            // no show properties from table
        }
        /// <summary>
        /// The base range is 1 to the view's plane count whatever the scale type; for 8 planes it
        /// is 1 to 8.
        /// </summary>
        private void RetrieveBaseExtremes(out double min, out double max, ScaleType baseScaleType)
        {
            min = 1;
            max = allSlavesManager.View.GetPlaneCountSetting();
        }
        /// <summary>
        /// Replays the ids stored by the last SourcePaintDataUpdated call made while paused, with
        /// invalidation and paint data calculation.
        /// </summary>
        public override void UpdateSourcePaintDataAfterPause()
        {
            if (listWithGuidsToUpdateAfterPause.Count > 0)
            {
                SourcePaintDataUpdated(listWithGuidsToUpdateAfterPause, false, true);
            }
        }
        public override void UpdateFactorAxesAfterPause()
        {
        }
        /// <summary>
        /// Ids without FFTCurveSettings in the view are ignored. New curves start as a plain curve
        /// without fill; when the first curve arrives the marker manager is reset and
        /// scale-dependent parts are updated.
        /// </summary>
        public override void AddCurve(Guid id)
        {
            FFTCurveSettings newCurveOriginal = View.GetCurveSettings(id) as FFTCurveSettings;
            if (newCurveOriginal == null)
            {
                return;
            }

            allSlavesManager.View.GetInfoForTimeSlave(id, out double deltaBase, out double maxBase);
            var slaveCurveSettings = this.GetSlaveCurveSettings(CurveStyle.Curve, FillStyle.None,
                newCurveOriginal, deltaBase,
                maxBase, false);
            SliceSlaveCurve sliceCurve = new SliceSlaveCurve(this, slaveCurveSettings);
            AcManager.AddCurve(sliceCurve);
            if (AcManager.Curves.Count == 1)
            {
                this.markerManager.Reset();
                this.UpdateScaleDependentThings();
            }
            AfterCurveRemovedOrAdded();
        }

        /// <summary>
        /// Adds the dropped curve with the unchanged slave settings and without the first-curve
        /// marker reset that AddCurve performs.
        /// </summary>
        public override void OnDragDropFromLegendHelp(Guid curveId)
        {
            FFTCurveSettings newCurveOriginal = View.GetCurveSettings(curveId) as FFTCurveSettings;
            allSlavesManager.View.GetInfoForTimeSlave(newCurveOriginal.CurveId, out double deltaBase, out double maxBase);
            var slaveCurveSettings = SlaveCurveSettings.GetSlaveCurveSettings(newCurveOriginal, deltaBase, maxBase, false);
            SliceSlaveCurve sliceCurve = new SliceSlaveCurve(this, slaveCurveSettings);
            AcManager.AddCurve(sliceCurve);
            AfterCurveRemovedOrAdded();
        }
        public override void OnDragOverFromLegend(DragEventArgs e)
        {
        }
        public override void OnDragLeaveFromLegend()
        {

        }
        /// <summary>
        /// Ignored while paused; otherwise it runs ManagerUpdated with only the MarkerManager flag,
        /// which moves a linked marker to the view's record and then reloads all curves.
        /// </summary>
        public void SelectedRecordChanged()
        {
            if (!Paused)
            {
                var managerUpdateObject = new ManagerUpdatedObject(false)
                { MarkerManager = true };
                ManagerUpdated(managerUpdateObject, false);
            }
        }
        /// <summary>
        /// For a linked marker, reports the marker's record to the view with this manager as the
        /// source; a negative record index is not reported.
        /// </summary>
        public override void MarkerWasMoved()
        {
            SliceSlaveMarkerManager s = (SliceSlaveMarkerManager)this.markerManager;
            if (s.LinkMarkerWithMainWindow)
            {
                int recordIndex = s.GetSelectedRecord();
                if (recordIndex >= 0)
                    view.RecordMoved(recordIndex, this);
            }
        }
        public override double GetInteractiveMarkerMultiplier()
        {
            return markerManager.GetInteractiveMarkerTickValue();
        }
        /// <summary>
        /// Moves the interactive marker to the middle of the tick axis's current scale; for a scale
        /// from 1 to 9 that is 5.
        /// </summary>
        public override void CenterInteractiveMarker()
        {
            double navigatorMiddle = (abManager.TickAxis.CurrentScale.Min + abManager.TickAxis.CurrentScale.Max) / 2;
            markerManager.MoveInteractiveMarker(navigatorMiddle, false);
        }
        /// <summary>
        /// With dynamicConfiguredMarkersOnly false, a reload happens only when the slice follows
        /// the interactive marker. With true, it happens only for a configured non-interactive
        /// marker whose frequency is not static; an unknown marker id gives no reload.
        /// </summary>
        public void FrequencyMarkerMoved(bool dynamicConfiguredMarkersOnly = false)
        {
            
            SliceSlaveGeneralSettings sliceSlaveGeneralSettings = generalSettings as SliceSlaveGeneralSettings;
            if (sliceSlaveGeneralSettings == null) return;
            MarkerSettings s = this.View.GetMarkerSettings();
            MarkerDefinition intMarkerDefinition = s.InteractiveMarkerDefinition;
            bool is_interactive = sliceSlaveGeneralSettings.MarkerId == Guid.Empty ||
                                  sliceSlaveGeneralSettings.MarkerId == intMarkerDefinition.Id;
            bool need_update = false;
            if (dynamicConfiguredMarkersOnly && !is_interactive)
            {
                MarkerDefinition definition =
                    s.GetMarkerDefinitionWithId(sliceSlaveGeneralSettings.MarkerId);
                
                if (definition != null)
                {
                    need_update = !definition.Freq.IsStatic();
                }
            }
            else if (!dynamicConfiguredMarkersOnly)
            {
                if (is_interactive)
                    need_update = true;
            }
            
            if (need_update)
                this.SourcePaintDataUpdated(this.View.GetCurveIds());
        }
        /// <summary>
        /// Harmonics from -1 to 1 count as the fundamental and are not checked; for example
        /// harmonic 3 missing from the marker's harmonics becomes 1. A missing marker is replaced
        /// by the interactive one, and the harmonic is then not checked.
        /// </summary>
        public void CheckSliceMarkers()
        {
            SliceSlaveGeneralSettings sliceSlaveGeneralSettings = generalSettings as SliceSlaveGeneralSettings;
            if (sliceSlaveGeneralSettings == null) return;
            MarkerSettings s = this.View.GetMarkerSettings();
            Guid sliceMarkerId = sliceSlaveGeneralSettings.MarkerId;
            bool markerMissing = false;
            bool harmonicMissing = false;
            MarkerDefinition markerDef = s.AllCurrentMarkerDefinitions.Find(x => x.Id == sliceMarkerId);
            if (markerDef == null)
            {
                markerMissing = true;
            }
            else if (sliceSlaveGeneralSettings.MarkerHarmonic > 1 || sliceSlaveGeneralSettings.MarkerHarmonic < -1)
            {
                harmonicMissing = !markerDef.GetHarmonics().Contains(sliceSlaveGeneralSettings.MarkerHarmonic);
            }
            if (markerMissing || harmonicMissing)
            {
                // The fixes below go to a copy of the general settings held by the new settings,
                // so the marker comparison in ApplyPropertiesSettings sees them as a change.
                SlaveGraphManagerSettings settings = CreateSettings() as SlaveGraphManagerSettings;
                SliceSlaveGeneralSettings fixedGeneralSettings = (SliceSlaveGeneralSettings)generalSettings.Clone();
                settings.generalSettings = fixedGeneralSettings;
                if (markerMissing)
                    fixedGeneralSettings.MarkerId = s.InteractiveMarkerDefinition.Id;
                if (harmonicMissing)
                    fixedGeneralSettings.MarkerHarmonic = 1;
                SettingsActions actions = new SettingsActions(false, false);
                ApplyPropertiesSettings(settings, actions);
                // Carries out the actions that ApplyPropertiesSettings collected, since that
                // method only sets them.
                PerformActions(actions);
            }
        }
        public override void ShowSlaveTable(bool show)
        {
        }
        public override void ShowSlaveGraph(bool show)
        {
        }
        public override string GetSlaveDescription()
        {
            return Resources.SliceSlave;
        }
        /// <summary>
        /// An unknown marker id is described with the interactive marker text. A harmonic outside
        /// -1 to 1 is appended in parentheses, for example "M1 (x 3)" for 3 or "M1 (x 1/2)" for -2.
        /// </summary>
        public string GetMarkerDescription()
        {
            MarkerSettings s = allSlavesManager.View.GetMarkerSettings();
            SliceSlaveGeneralSettings sliceGenSettings = this.GeneralSettings as SliceSlaveGeneralSettings;
            if (sliceGenSettings == null)
            {
                return string.Empty;
            }
            MarkerDefinition markerDef = s.AllMarkerDefinitions.Find(x => x.Id == sliceGenSettings.MarkerId);
            string markerDescription = markerDef == null ? Resources.InteractiveMarker : markerDef.Name;
            if (sliceGenSettings.MarkerHarmonic > 1 || sliceGenSettings.MarkerHarmonic < -1)
            {

                // With an empty name the result starts with the space before the parentheses.
                if (string.IsNullOrEmpty(markerDescription))
                {
                    markerDescription = " (" + GetHarmonicDescription(sliceGenSettings.MarkerHarmonic) + ")";
                }
                else
                {
                    markerDescription = markerDescription + " (" + GetHarmonicDescription(sliceGenSettings.MarkerHarmonic) + ")";
                }
            }
            return markerDescription;
        }
        /// <summary>
        /// -1, 0 and 1 give the fundamental text; a positive value n gives "x n" and a negative
        /// value -n gives "x 1/n", so 4 becomes "x 4" and -4 becomes "x 1/4".
        /// </summary>
        public static string GetHarmonicDescription(int harmonic)
        {
            if (harmonic >= -1 && harmonic <= 1)
                return Resources.Fundamental;
            if (harmonic > 1)
                return "x " + harmonic.ToString();
            return "x 1/" + (-harmonic).ToString();
        }
    }
}
