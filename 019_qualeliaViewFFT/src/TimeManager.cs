using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using qualelia.Utility;
using qualelia.View.FFT.Dialogs;
using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.Data;
using qualelia.Client.View.Dialogs;
using qualelia.FFT.Managed;

namespace qualelia.View.FFT
{
    public class TimeManagerSettings
    {
        #region Constructors and destructor

        public TimeManagerSettings()
        {
        }

        #endregion
    }


    /// <summary>
    /// Companion window that shows signals over time together with a table of their minimum,
    /// maximum, RMS, crest factor and average values.
    /// </summary>
    public class TimeManager : SlaveGraphManager, IDisposable
    {
        /// <summary>
        /// Curve ids whose data arrived while the window was paused; only the most recent batch is
        /// kept and replayed after the pause.
        /// </summary>
        private List<Guid> listWithGuidsToUpdateAfterPause = new List<Guid>();

        #region Constructors and destructor

        public TimeManager(FFTView view, AllSlavesManager allSlavesManager, bool plrHost)
            : base(view, allSlavesManager, plrHost)
        {
            // The base-axis manager is created first because later steps update its extremes
            // through RetrieveBaseExtremes, which reads acManager and the view.
            abManager = new AbManager(this, RetrieveBaseExtremes, true);
            generalSettings = ConstructGeneralSettings();

            chart = new TimeSlaveChart(this);

            chart.Visible = true;
            GetControls().Add(chart);

            acManager = new TimeSlaveAcManager(this);
            AxisValue firstAxis = acManager.GetFirstValueAxis();
            AxisValueSettings axisSettings = firstAxis.CreateSettings();
            // The first value axis starts in dynamic auto scaling with a linear scale, so new data
            // rescales it on each update.
            axisSettings.scalingMode = ScalingMode.DynAuto;
            axisSettings.scaleType = ScaleType.Linear;
            firstAxis.ApplySettingsOnConstruction(axisSettings);


            olwManager = new OverlayWindowManager(chart);
            olwManager.Visible = true;
            legend = new TimeSlaveLegend(this);

            // Base extremes are computed once the axis managers exist; with no curves yet, the end
            // times of all view curves are used.
            abManager.UpdateBaseExtremes(false);
            markerManager = new TimeSlaveMarkerManager(this);
            markerManager.UseOverlay = true;
            abManager.scaleType = ScaleType.Linear;
            // The table is built last, after the chart and managers are added to the controls, so
            // it sits after the chart in the control collection.
            InitTables();
        }

        private void InitTables()
        {
            TimeTableManager timeTableManager = new TimeTableManager(GetPrintControl(), this);

            tableManagers.Add(timeTableManager);

            controlWithTables = timeTableManager.TableControl;
            GetControls().Add(controlWithTables);
        }

        public TimeTableManager TimeTableManager
        {
            get
            {
                // Returns the first table manager of the time-table type, or null if none was
                // added.
                return tableManagers.Find(x => x is TimeTableManager) as TimeTableManager;
            }
        }
        public override void Dispose()
        {
            markerManager.Dispose();
            base.Dispose();
        }
        #endregion

        protected override SlaveGeneralSettings ConstructGeneralSettings()
        {
            return new GraphSlaveGeneralSettings(view.Mode, GetType());
        }

        #region LoadXmlSettingsHelp

        /// <summary>
        /// This function loads the the settings from the <c>slaveNode</c> to the given <c>settingsBase</c>.
        /// Base Axes - Time slaves always have a static absolute base axis.
        /// </summary>
        /// <param name="slaveNode">The Slave Node in the xml-file.</param>
        /// <param name="settingsBase">This is the SlaveManagerSettings containing all background information.</param>
        protected override void LoadXmlSettingsHelp(XmlNode slaveNode,
        SlaveManagerSettingsBase settingsBase, Type managerType)
        {
            base.LoadXmlSettingsHelp(slaveNode, settingsBase, managerType);

            SlaveGraphManagerSettings slaveSettings = settingsBase as SlaveGraphManagerSettings;

            // The table settings list is reset so that exactly one time table entry is present
            // after loading; ApplySettings reads index 0.
            slaveSettings.tableSettingsList.Clear();

            if (slaveSettings != null)
            {
                slaveSettings.markerSettings = SlaveMarkerSettings.LoadFromXml(slaveNode);
                // One table entry is loaded from the same slave node that holds the marker
                // settings.
                slaveSettings.tableSettingsList.Add(qualelia.View.FFT.TimeTableManager.LoadFromXml(view.Mode, slaveNode));
            }
        }

        #endregion

        #region SaveToXmlHelp

        public override void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            base.SaveToXmlHelp(xmlOut);

            // Markers are written before the table, after the base settings.
            markerManager.SaveToXml(xmlOut);
            TimeTableManager.SaveToXml(xmlOut);
        }

        #endregion

        #region ApplySettings(SlaveManagerSettingsBase, SettingsActions)

        protected override void ApplySettings(SlaveManagerSettingsBase newSettingsBase, SettingsActions actions)
        {
            base.ApplySettings(newSettingsBase, actions);

            SlaveGraphManagerSettings slaveSettings = newSettingsBase as SlaveGraphManagerSettings;

            if (slaveSettings != null)
            {
                // A clone is passed so the marker manager cannot alter the stored settings object.
                markerManager.ApplySettings(slaveSettings.markerSettings.Clone(), actions);
                // Relies on LoadXmlSettingsHelp having put exactly one table entry in the list.
                TimeTableManager.ApplySettings(slaveSettings.tableSettingsList[0]);
            }
        }
        #endregion

        #region CreateSettingsHelp

        /// <summary>
        /// Creates all settings and writes them to the object given by the reference <c>settingsBase</c>.
        /// Base Axes - Time Slaves have a single base axis that is always static and absolute.
        /// It uses <see cref="PropSettingsForForm"/>.generalSettings and <see cref="PropSettingsForForm"/>.acSettings
        /// (it is so time-consuming to calculate the AcSettings that it has been precalculated).
        /// Doesn't modify any member variables.
        /// </summary>
        /// <param name="settingsBase">A pointer to de SlaveManagerSettings object) to which everything needs to be written.</param>
        protected override void CreateSettingsHelp(SlaveManagerSettingsBase settingsBase)
        {
            base.CreateSettingsHelp(settingsBase);

            SlaveGraphManagerSettings slaveSettings = settingsBase as SlaveGraphManagerSettings;

            if (slaveSettings != null)
            {
                slaveSettings.markerSettings = markerManager.CreateSettings();
            }
        }

        #endregion

        #region ApplyPropertiesSettings

        /// <summary>
        /// This function applies the settingsBase settings.
        /// 
        /// It sets
        ///		- SlaveGraphManager::generalSettings
        ///		- SlaveManager::abManager
        ///		- SlaveAcManager
        /// </summary>
        /// <param name="settingsBase">The new settings settings (is copied).</param>
        public override void ApplyPropertiesSettings(SlaveManagerSettingsBase settingsBase, SettingsActions actions)
        {
            SlaveGraphManagerSettings settings = settingsBase as SlaveGraphManagerSettings;
            if (settings != null)
            {
                ApplyGeneral(settings.generalSettings, actions);

                // Base axis settings go through the time-slave specific variant of the base-axis
                // apply.
                abManager.ApplyTimeSlavePropertiesSettings(settings.abSettings, actions);

                (acManager as TimeSlaveAcManager).ApplyTimeSlaveSettings(
                    settings.acSettings as TimeSlaveAcSettings, actions);
            }
        }

        #endregion

        #region SourcePaintDataUpdated
        /// <summary>
        /// Called when there is new information available at the source Output window or Statistics window.
        /// Implements SlaveManager::SourcePaintDataUpdated.
        /// </summary>
        /// <param name="ids">The identifiers of the curves whose PathData in Output window Changed</param>
        /// <param name="doNotInvalidate">To prevent the date from being invalidated, false by default</param>
        /// <param name="calcPaintData">Calculate the Paint data as well, true by default</param>
        public override void SourcePaintDataUpdated(List<Guid> ids, bool doNotInvalidate = false,
            bool calcPaintData = true, bool bResetDynamicScaleSliders = true)
        {
            // Inactive or collapsed windows ignore updates entirely; nothing is queued for them.
            if (!Active || collapsed) return;

            if (Paused)
            {
                // During a pause only the last update's ids are remembered; earlier batches are
                // dropped, and UpdateSourcePaintDataAfterPause replays this list.
                listWithGuidsToUpdateAfterPause.Clear();
                listWithGuidsToUpdateAfterPause.AddRange(ids);
                return;
            }
            //Get time information from the other window
            int selIndex = allSlavesManager.View.GetSelectedRecord();
            List<Guid> curveIds = allSlavesManager.View.GetCurveIds();
            List<TimeValuesForTable> timeValuesForTableList = new List<TimeValuesForTable>();
            var curvesMetadata = allSlavesManager.View.GetCurvesMetadata();
            var guidsNotUpdated = new List<Guid>();
            TimeTableManager.GetRequiredTableHeight();


            // Iterates the view's curve order, not the given ids, so table rows follow the main
            // window's curve order.
            for (int i = 0; i < curveIds.Count; ++i)
            {
                Guid id = curveIds[i];

                if (ids.Contains(id))
                {
                    TimeSlaveCurve correspondingCurve = acManager.GetCurveWithId(id) as TimeSlaveCurve;

                    if (correspondingCurve != null)
                    {
                        // In contour layout only the synchronization curve is shown; every other
                        // curve is cleared below.
                        bool bIsCurveSelectedInContourMode = view.Manager.LayoutManager.LayoutMode == LayoutMode.Contour
                            && id != view.Manager.AcManager.SynchronizationCurveId;
                        ResultInformation timeInformation = allSlavesManager.View.GetFFTInformation(selIndex,
                            id, correspondingCurve.BandCurveFunction);

                        if (timeInformation != null && !bIsCurveSelectedInContourMode)
                        {
                            allSlavesManager.View.GetInfoForTimeSlave(id, out double duration, out double endTime);

                            //Feed the time information to the TimeCurveData, so that the time curves can be painted
                            correspondingCurve.UpdateData(duration, timeInformation);


                            //Feed the Engineering values to the tables
                            if (timeInformation.TimeInformations != null && timeInformation.TimeInformations.Count > 0)
                            {
                                // Only the last time information entry feeds the table row.
                                TimeInformation info = timeInformation.TimeInformations[timeInformation.TimeInformations.Count - 1];
                                TimeValuesForTable newLine = new TimeValuesForTable();
                                newLine.CurveGuid = id;
                                newLine.Max = info.max;
                                newLine.Min = info.min;
                                newLine.RMS = info.rms;
                                newLine.Crest = info.crest;
                                newLine.Average = info.average;
                                newLine.MinActive = info.minActive;
                                newLine.MaxActive = info.maxActive;
                                newLine.CrestActive = info.crestActive;
                                newLine.AverageActive = info.averageActive;
                                newLine.RMSActive = info.rmsActive;
                                // Find returns null if no metadata entry matches the id, which
                                // makes SignalText throw.
                                newLine.Description = curvesMetadata.Find(metadata => metadata.CurveId.Equals(id)).SignalText;
                                timeValuesForTableList.Add(newLine);
                            }
                            else
                            {
                                // Curves with painted data but no time statistics are excluded
                                // from the table refresh below, so their existing rows are left as
                                // they are.
                                guidsNotUpdated.Add(id);
                            }
                        }
                        else
                        {
                            correspondingCurve.ClearPaintData();
                            TimeTableManager.ClearTable(id);
                        }
                    }
                }

            }
            HashSet<IGraphManager> setOfGraphWindowsToInvalidate = null;
            List<Guid> allGuids = acManager.GetAllCurveIds();

            // The table is told about every curve except those without new statistics.
            allGuids.RemoveAll(element => guidsNotUpdated.Contains(element));
            TimeTableManager.UpdateDataSource(timeValuesForTableList, allGuids);



            AxisValue firstAxis = acManager.GetFirstValueAxis();
            AxisValueSettings axisValueSettings = firstAxis.CreateSettings();

            bool bDynamicAxisUpdated = false;

            if (firstAxis != null)
            {
                if (axisValueSettings.scalingMode == ScalingMode.DynAuto ||
                    axisValueSettings.scalingMode == ScalingMode.DynAutoInc)
                {
                    // Resetting the history lets the dynamic scale follow the new data instead of
                    // keeping earlier extremes.
                    if (bResetDynamicScaleSliders)
                    {
                        firstAxis.ResetAutoScalingHistory();
                    }

                    // The current tick count is passed as the time stamp for the dynamic scaling
                    // history.
                    if (firstAxis.DynAutoScale(DateTime.Now.Ticks))
                    {
                        //Tell others that they have to redo the layout if nessesary
                        bDynamicAxisUpdated = true;
                    }
                }
            }



            // Layout is redone only when the axis range changed; the set collects other graph
            // windows that must repaint too.
            if (bDynamicAxisUpdated)
            {
                setOfGraphWindowsToInvalidate = new HashSet<IGraphManager>();
                layoutManager.DoLayout(setOfGraphWindowsToInvalidate);
            }

            UpdateScaleDependentThings();

            if (calcPaintData)
            {
                CalcPaintData(null, false);
            }
            // A null set is passed to the view when no layout was done.
            if (!doNotInvalidate)
            {
                Invalidate();
                AllSlavesManager.View.Invalidate(setOfGraphWindowsToInvalidate);
            }
        }
        #endregion

        #region UpdateSlaveCurveSettings
        public override void ForcePaintDataUpdateInSlave(bool doNotInvalidate = false)
        {
            List<Guid> ids = allSlavesManager.View.GetCurveIds();

            SourcePaintDataUpdated(ids, doNotInvalidate, true);
        }
        #endregion

        #region Helper functions
        private SlaveCurveSettings GetSlaveCurveSettings(FFTCurveSettings curveSettings, double deltaBase, double maxBase,
            bool portHiddenParameter)
        {
            // The porting flag is always passed as true here, whatever the caller gave.
            SlaveCurveSettings output = SlaveCurveSettings.GetSlaveCurveSettings(curveSettings, deltaBase, maxBase, true);

            output.CurveStyle = CurveStyle.Curve;
            output.FillStyle = FillStyle.None;

            return output;
        }
        #endregion

        #region ManagerUpdated
        /// <summary>
        /// This function is called when to notify a manager of changes in the settings.
        /// - If ::Resources are updated
        /// - If ::AcManager has changed
        /// - If ::AbManager has changed
        /// </summary>
        /// <param name="updatedObject">Indicates what was changed in the FFTView settings.</param>
        /// <param name="doNotInvalidate">To prevent the date from being invalidated, false by default</param>
        public override void ManagerUpdated(ManagerUpdatedObject updatedObject, bool doNotInvalidate = false)
        {
            if (updatedObject.ResourceSettings)
            {
                SettingsActions actions = new SettingsActions(false, false);
                ApplyResources(view.GetResourceSettings().Clone(), actions);
            }

            if (updatedObject.AcManager) //The curves have changed
            {
                //First, remove all curves that are not in the main FFTView
                foreach (SlaveCurve curve in new List<SlaveCurve>(acManager.Curves))
                {
                    if (!view.HasCurveWithId(curve.GetCurveId()))
                        acManager.Remove(curve);
                }


                //Second, loop over all curves and replace the output
                foreach (SlaveCurve curve_it in acManager.Curves)
                {
                    FFTCurveSettings curveSettings =
                        view.GetCurveSettings(curve_it.GetCurveId()) as FFTCurveSettings;

                    if (curveSettings != null)
                    {
                        double totalDuration, time;
                        allSlavesManager.View.GetInfoForTimeSlave(curve_it.GetCurveId(), out totalDuration, out time);

                        SlaveCurveSettings buff = GetSlaveCurveSettings(curveSettings, totalDuration, time, true);

                        // A curve that is hidden here but visible in the main window stays hidden
                        // while its settings are ported.
                        if (buff != null && curve_it.Hidden && !curveSettings.Hidden)
                        {
                            buff.Hidden = true; //Hide for the time of porting
                        }

                        if (buff != null)
                        {
                            curve_it.ApplySettings(buff, new SettingsActions(false, false));
                        }

                    }


                }

                //Finally, apply the settings to the abManager:

                string timeUnit = allSlavesManager.View.GetTimeUnitForSlave();
                AxisBaseSettings abSettings = abManager.BaseAxis.CreateSettings();

                // Base axis settings are rewritten only when the time unit really changed, which
                // avoids needless re-application.
                if (timeUnit != abSettings.ValueUnit)
                {
                    abSettings.ValueUnit = timeUnit;
                    abSettings.DisplayedUnit = timeUnit;

                    abManager.BaseAxis.ApplySettings(abSettings, abManager.ShowUnits);
                }

                //When using a slave time window, no color for the left axis is specified while creating the time slave manager
                //(in TimeManager.LoadXmlSettingsHelp), so it is taken from the first curve here.
                if (acManager.Curves.Count == 0)
                {
                    int firstAxisColorIndex = view.GetAxisColorIndexOfFirstCurve();
                    AxisValue vaxis = acManager.GetFirstValueAxis() as AxisValue;
                    if (vaxis != null)
                    {
                        // A negative index means the main window had no first-curve color, so
                        // color 0 is used.
                        if (firstAxisColorIndex >= 0)
                        {
                            vaxis.ColorIndex = firstAxisColorIndex;
                        }
                        else
                        {
                            vaxis.ColorIndex = 0;
                        }
                    }
                }

                //The the FFTView has updated the curves, we can sort them (if necessary) for TimeSlaveManagers as well
                acManager.AddAxisIfThereIsNone();
                acManager.OrderAllCurvesAndAxes();
                acManager.UpdateColorOfVerticalAxis();


            } //End of updateAcManager

            if (updatedObject.AbManager) //The xScale has changed
            {
                abManager.UpdateBaseExtremes(false);
            }

            UpdateGeneralSettingBasedOnMainWindow();
            // Paint data is dropped so the forced update below recalculates it with the new
            // settings and layout.
            acManager.ResetPaintData();

            //We should now redo the layout
            HashSet<IGraphManager> setOfGraphWindowsToInvalidate = new HashSet<IGraphManager>();
            // Layout must come before the paint data update because paint data depends on the
            // scales.
            DoLayout(setOfGraphWindowsToInvalidate);

            //Recalculate the Paint data, if nessesary, and 
            ForcePaintDataUpdateInSlave(doNotInvalidate);
            if (!doNotInvalidate)
            {
                Invalidate(); //We already calculated the paint date and it will not change after this 
                //ManagerUpdated, so the graph may be invalidated
                allSlavesManager.View.Invalidate(setOfGraphWindowsToInvalidate);
            }
        }
        #endregion
        //End of ManagerUpdated

        #region BaseAxesUpdated
        /// <summary>
        /// This function is called when ::AbManager has changed and certain layouts may become invalidate.
        /// If possible in this function the call back function ::TryToMakeAlreadyCalculatedDataValid is used.
        /// The graph window manager should then call SlaveManager::Invalidate
        /// or if this doesn't help UpdateBaseMarkers and SlaveManager::InvalidateScalesAndBase
        /// </summary>
        /// <param name="bMainWindowBaseExtremesChanged">If true, the base extremes of the main window have changed.</param>
        public override void BaseAxesUpdated(bool bMainWindowBaseExtremesChanged)
        {
        }
        //End of BaseAxesUpdated
        #endregion

        #region GetDisplayName
        /// <summary>
        /// This function selects the title of the graph window.
        /// </summary>
        /// <param name="bLocalizedName">Either the dual name, to be shown in the GUI, or the singular name, for internal purposes.</param>
        /// <returns>The title of the graph window.</returns>
        public override string GetDisplayName(bool bLocalizedName)
        {
            if (bLocalizedName)
                return Properties.Resources.Time;

            // Fixed, non-localized name for internal use.
            return "Time";
        }
        #endregion
        public override string GetName()
        {
            return "TimeManager";
        }

        #region GetProperties
        public override SlaveManagerSettingsBase GetProperties(GenericViewProperties prop, IViewPreferencesNode parent, object propertyCaller, ManagerSettings managerSettings, ref IViewPreferencesNode nodeToSelect)
        {
            // Property pages exist only in viewing mode; otherwise null is returned and nothing is
            // subscribed.
            if (view.Mode == FFTView.ViewMode.FFT)
            {
                bool isLocal = IsLocalPropertyCaller(propertyCaller);

                // set the properties form
                PropSettingsForForm = CreateSettings();

                // fill the form
                IViewPreferencesNode parentNode = prop.AddNode(Properties.Resources.TimeSlave, null, parent,
                    () => new ControlTimeSlave(ControlDialogInfo.Get(this, false), PropSettingsForForm.generalSettings as GraphSlaveGeneralSettings),
                    !isLocal);
                if (propertyCaller == this || acManager.Curves.Contains(propertyCaller))
                    nodeToSelect = parentNode;


                IViewPreferencesNode baseNode = prop.AddNode(Properties.Resources.BaseAxes, Properties.Resources.x_axis, parentNode,
                    () => new ControlAxesBaseSlaveLimited(ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, this),
                    false);
                if ((propertyCaller is AxisBase && (propertyCaller as AxisBase).Manager == this) ||
                    (propertyCaller is AxisFactor && (propertyCaller as AxisFactor).Manager == this))
                    nodeToSelect = baseNode;

                var valueAxes = AcManager.ValueAxes;
                IViewPreferencesNode valueNode = prop.AddNode(Properties.Resources.AxisValue, Properties.Resources.y_axis, parentNode,
                    () => new ControlAxisValueSlave(ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, false),
                    false);
                // Assumes at least one value axis exists; an empty list throws here.
                if (propertyCaller == valueAxes[0])
                    nodeToSelect = valueNode;



                //This should be the last one, since it can change all the other properties
                IViewPreferencesNode timeNode = prop.AddNode(Properties.Resources.TimeParameters, Properties.Resources.tp, parentNode,
                    () => new ControlTimeParametersSlave(ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, this),
                    false);
                if (propertyCaller == TimeTableManager)
                {
                    nodeToSelect = timeNode;
                }

                // Subscribed here and removed in StopGettingProperties; both are limited to
                // viewing mode so the pair stays balanced.
                prop.Save += OnApplyProperties;
                return PropSettingsForForm;
            }
            return null;
        }
        #endregion

        #region StopGettingProperties
        /// <summary>
        /// This function is executed when the propertiesform is closed. So all settings could be removed for memory.
        /// </summary>
        /// <param name="prop"></param>
        public override void StopGettingProperties(GenericViewProperties prop)
        {
            if (view.Mode == FFTView.ViewMode.FFT)
            {
                prop.Save -= OnApplyProperties;
                (PropSettingsForForm as SlaveGraphManagerSettings)?.resourceSettings?.Dispose();
            }
        }

        #endregion

        #region AddOnShowPropertiesFromTableToContextMenu
        /// <summary>
        /// This function fill the given <c>ContextMenuStrip</c> (<c>menu</c>) with the possible properties
        /// </summary>
        /// <param name="curveGuid">This is the Guid of the corresponding <c>SlaveCurve</c>. If it doesn't exist, the properties of the manager will be shown.</param>
        /// <param name="menu">This is a menu that is preAllocated.</param>
        public override void AddOnShowPropertiesFromTableToContextMenu(ContextMenuStrip menu, Guid curveGuid)
        {
            if (menu == null) return;

            ToolStripMenuItem item = new ToolStripMenuItem(Properties.Resources.Properties, null, OnShowProperties);

            // The table manager is the tag, so the properties dialog opens with the time parameter
            // page selected.
            item.Tag = TimeTableManager;
            item.Enabled = (!View.IsLocked());
            menu.Items.Add(item);
        }
        #endregion

        /// <summary>
        /// This function calculates the BaseExtremes in the output window.
        /// It implements AbManager::RetrieveBaseExtremes().
        /// </summary>
        /// <param name="min">Minimum Base value</param>
        /// <param name="max">Maximum Base value</param>
        /// <param name="baseScaleType">Scale type of the base scale. In this case it is usually Linear.</param>
        private void RetrieveBaseExtremes(out double min, out double max, ScaleType baseScaleType)
        {
            // The base range always starts at 0; max stays 0 when there are no curves or all end
            // times are not positive.
            min = 0.0;
            max = 0.0;
            double endTime;
            double duration;

            // Without own curves the end times of all main window curves are used, so the axis
            // already has a sensible range before a curve is added.
            if (acManager.Curves.Count == 0)
            {
                foreach (Guid id in allSlavesManager.View.GetCurveIds())
                {
                    allSlavesManager.View.GetInfoForTimeSlave(id, out duration, out endTime);
                    if (endTime > max)
                        max = endTime;
                }
            }
            else
            {
                foreach (SlaveCurve curveIt in acManager.Curves)
                {
                    allSlavesManager.View.GetInfoForTimeSlave(curveIt.GetCurveId(), out duration, out endTime);
                    if (endTime > max)
                        max = endTime;
                }
            }
        }

        #region SourceFactorMarkerUpdated

        /// <summary>
        /// UpdateSourcePaintDataAfter is been called the Paintdata is there again.
        /// </summary>
        public override void UpdateSourcePaintDataAfterPause()
        {
            // The list is not cleared after replay; the next paused update replaces it.
            if (listWithGuidsToUpdateAfterPause.Count > 0)
            {
                SourcePaintDataUpdated(listWithGuidsToUpdateAfterPause, false, true);
            }
        }

        public override void UpdateFactorAxesAfterPause()
        {
        }
        #endregion

        #region AddCurveHelp
        /// <summary>
        /// Adds the FFTCurve of the main window with id to the manager.
        /// The Axis of the CurveSettings is updated.
        /// </summary>
        /// <param name="id">Guid of the aded curve (is used to retrieve the curve from the main window).</param>
        public override void AddCurve(Guid id)
        {
            FFTCurveSettings originalCurveSettings = View.GetCurveSettings(id) as FFTCurveSettings;

            if (originalCurveSettings == null)
                return;

            //Both of these functions need a maxBase value, which we do not have unless we calculate it...
            allSlavesManager.View.GetInfoForTimeSlave(id, out double totalDuration, out double time);
            SlaveCurveSettings newCurveSettings = GetSlaveCurveSettings(originalCurveSettings, totalDuration, time, false);
            TimeSlaveCurve newCurve = new TimeSlaveCurve(this, newCurveSettings);

            AcManager.AddCurve(newCurve);
            // On the first added curve the markers are reset and scale-dependent items recomputed,
            // since there was no previous range.
            if (AcManager.Curves.Count == 1)
            {
                markerManager.Reset();
                UpdateScaleDependentThings();
            }
            AfterCurveRemovedOrAdded();
        }
        #endregion

        #region OnDragDropFromLegend
        /// <summary>
        /// Function is called when a <c>OnDragDropFromLegend</c> event occurs otherwise
        /// it does nothing.
        /// </summary>
        /// <param name="curveId">The curveId of the dropped curve.</param>
        public override void OnDragDropFromLegendHelp(Guid curveId)
        {
            allSlavesManager.View.GetInfoForTimeSlave(curveId, out double totalDuration, out double time);
            SlaveCurveSettings newCurveSettings = SlaveCurveSettings.GetSlaveCurveSettings(View.GetCurveSettings(curveId)
            as FFTCurveSettings, totalDuration, time, false);
            var newCurve = new TimeSlaveCurve(this, newCurveSettings);
            AcManager.AddCurve(newCurve);
            AfterCurveRemovedOrAdded();
        }
        #endregion

        #region OnDragOverFromLegend
        public override void OnDragOverFromLegend(DragEventArgs e)
        {

        }
        #endregion

        #region OnDragLeaveFromLegend
        public override void OnDragLeaveFromLegend()
        {

        }
        #endregion


        public override double GetInteractiveMarkerMultiplier()
        {
            return markerManager.GetInteractiveMarkerTickValue();
        }

        public override void CenterInteractiveMarker()
        {
            // Example: a scale from 2 to 10 puts the marker at 6.
            double val = (abManager.TickAxis.CurrentScale.Min + abManager.TickAxis.CurrentScale.Max) / 2;
            markerManager.MoveInteractiveMarker(val);
        }


        public override void ShowSlaveTable(bool show)
        {
            if (show)
            {
                // Showing the table also makes this graph the selected one; hiding it makes sure
                // something remains visible and selected.
                allSlavesManager.ShowTimeSlaveTable(false, false);
                allSlavesManager.View.SetSelectedGraph(this);
            }
            else
            {
                allSlavesManager.HideTimeSlaveTable();
                allSlavesManager.View.BeSureAtLeastSomethingIsVisualized();
                allSlavesManager.View.TryToSelectOneGraph();
            }
        }

        public override void ShowSlaveGraph(bool show)
        {

            // The dynamic value scale is reset on both show and hide.
            ResetValueScaleIfDynamicScale();
            if (show)
            {
                ResetValueScaleIfDynamicScale();
                allSlavesManager.ShowTimeSlaveGraph(false, false);
                allSlavesManager.View.SetSelectedGraph(this);
            }
            else
            {
                allSlavesManager.HideTimeSlaveGraph();
                allSlavesManager.View.BeSureAtLeastSomethingIsVisualized();
                allSlavesManager.View.TryToSelectOneGraph();
            }
        }

        public override string GetSlaveDescription()
        {
            return Properties.Resources.TimeSlave;
        }
    }
}
