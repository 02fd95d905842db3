/*
 * Drives the spectrum slave graph of an FFT view. It builds a chart, overlay, axes, legends, a
 * marker manager and two tables (bands and combinations), and keeps them in step with the main
 * view. SourcePaintDataUpdated reads FFT results for the selected record, feeds each requested
 * curve's paint data and turns band and combination results into table rows, then rescales,
 * recalculates and invalidates. ManagerUpdated re-syncs curves, base-axis settings and frequency
 * markers from the view, then lays out and forces that paint-data update again, with guard flags
 * stopping the two from calling each other without end. The Z and Space keys zoom to or emphasize
 * a focused band: a press stores state in fields, and the matching release restores it, while a
 * pause makes data updates only store their ids for later replay.
 */
using qualelia.Client.View;
using qualelia.Client.View.Features;
using qualelia.Extensions;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.FFT.Properties;
using qualelia.View.Utility;
using qualeliaController.Shared.Module;
using qualeliaManagedFFT;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualeliaShared;
using qualeliaView;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
// using DataView = qualeliaView.DataView; (unused alias of a type no assembly declares)

namespace qualelia.View.FFT
{
    /// <summary>
    /// This class is the manager which acts as a layer between FFTView and the whole spectrum-related spectrum-spectrum window.
    /// </summary>
    public class SpectrumManager : SlaveGraphManager, IPaintMetadataRetriever
    {
        #region Construction

        /// <summary>
        /// Construction order matters. The chart is created before the overlay window manager,
        /// stack manager and additional legend, which are all built with it. The value axis is set
        /// up before the legends are created. Base extremes are filled before the marker manager
        /// exists. InitTables runs last because it uses GetPrintControl and the AllSlavesControl of
        /// the manager given to the base constructor.
        /// </summary>
        public SpectrumManager(FFTView view, AllSlavesManager allSlavesManager, bool plrHost)
            : base(view, allSlavesManager, plrHost)
        {
            // The base-axis manager receives a delegate bound to the view's
            // GetBaseExtremesOfSelectedPlane rather than a set of values, so the extremes come
            // from whichever plane the view has selected at the moment the delegate is invoked.
            abManager = new AbManager(this, new RetrieveBaseExtremes(allSlavesManager.View.GetBaseExtremesOfSelectedPlane), true);
            generalSettings = ConstructGeneralSettings();
            chart = new SpectrumSlaveChart(this);
            chart.Visible = true;
            GetControls().Add(chart);
            olwManager = new qualelia.Utility.OverlayWindowManager(chart);
            olwManager.Visible = true;
            stackManager = new StackManager(olwManager, this, this, chart, SpectrumSlaveChart.TrianglePixelHeight);
            acManager = new SpectrumSlaveAcManager(this);
            // The first value axis starts in dynamic auto scaling on a linear scale. The settings
            // object is created from the axis itself, so every other setting keeps the value the
            // axis was built with; only these two fields are changed before it is applied.
            AxisValue valueAxis = acManager.GetFirstValueAxis();
            AxisValueSettings valueAxisSettings = valueAxis.CreateSettings();
            valueAxisSettings.scalingMode = ScalingMode.DynAuto;
            valueAxisSettings.scaleType = ScaleType.Linear;
            valueAxis.ApplySettingsOnConstruction(valueAxisSettings);
            legend = new SpectrumSlaveLegend(this);
            additionalLegend = new AdditionalLegend(chart, this, legend);
            // Fills the base axes' extremes once, after the axes and legends exist and before
            // markers are created; BaseAxesUpdated also passes false here when the main window's
            // base extremes change.
            abManager.UpdateBaseExtremes(false);
            markerManager = new SpectrumSlaveMarkerManager(this);
            markerManager.UseOverlay = true;
            InitTables();
        }

        /// <summary>
        /// Creates the band table first and the combination table second, and places both in one
        /// split container attached to AllSlavesControl. This order is relied on elsewhere:
        /// CollapseCombinationTable treats the second child of the container as the combination
        /// table, and LoadXmlSettingsHelp rebuilds the table settings list in the same
        /// band-then-combination order.
        /// </summary>
        private void InitTables()
        {
            SpectrumBandTableManager bandTableManager = new SpectrumBandTableManager(GetPrintControl(), this);
            tableManagers.Add(bandTableManager);
            SpectrumCombinationTableManager combinationTableManager = new SpectrumCombinationTableManager(GetPrintControl(), this);
            tableManagers.Add(combinationTableManager);
            // The cast requires AllSlavesControl to be a CustomPrintControlBase; any other control
            // type makes construction throw an InvalidCastException.
            CustomPrintControlSplitContainer splitContainer = new CustomPrintControlSplitContainer((CustomPrintControlBase)this.AllSlavesManager.AllSlavesControl);
            this.AllSlavesManager.AllSlavesControl.Controls.Add(splitContainer);
            splitContainer.Controls.Add(bandTableManager.TableControl);
            splitContainer.Controls.Add(combinationTableManager.TableControl);
            controlWithTables = splitContainer;
        }

        #endregion

        #region Processes & General Procedures

        /// <summary>
        /// Hides the second child of the table container instead of removing it, so the table keeps
        /// its rows and DecollapseCombinationTable can show it again. With one child or none,
        /// neither method does anything.
        /// </summary>
        internal void CollapseCombinationTable()
        {
            if (controlWithTables.Controls.Count > 1)
            {
                controlWithTables.Controls[1].Visible = false;
            }
        }

        internal void DecollapseCombinationTable()
        {
            if (controlWithTables.Controls.Count > 1)
            {
                controlWithTables.Controls[1].Visible = true;
            }
        }

        /// <summary>
        /// Base disposal runs first. The base-axis manager is disposed next and is given the view's
        /// provider, and the marker manager is disposed last.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            abManager.Dispose(view.Provider);
            markerManager.Dispose();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read from the main view's manager on every access, so this slave stores no band-spectrum
        /// flag of its own.
        /// </summary>
        public override bool BandSpectrum => view.Manager.BandSpectrum;

        /// <summary>
        /// Found by type in tableManagers on each access rather than kept in a field. The result is
        /// null if no band table manager is in the list, which is why callers check it before use.
        /// </summary>
        public SpectrumBandTableManager BandTableManager
        {
            get => tableManagers.Find(x => x is SpectrumBandTableManager) as SpectrumBandTableManager;
        }

        public SpectrumCombinationTableManager CombinationTableManager
        {
            get => tableManagers.Find(x => x is SpectrumCombinationTableManager) as SpectrumCombinationTableManager;
        }

        /// <summary>
        /// Returns false when the id is unknown or names a curve that is not a SpectrumSlaveCurve;
        /// otherwise the curve's own flag decides.
        /// </summary>
        public bool ShouldApplyBandColorToMainWindow(Guid curveGuid)
        {
            if (!(AcManager.GetCurveWithId(curveGuid) is SpectrumSlaveCurve spectrumCurve))
                return false;
            return spectrumCurve.ApplyBandColorToMainWindow;
        }
        /// <summary>
        /// Uses the same lookup and the same false fallback, but reads the flag for this slave's
        /// spectrum instead of the one for the main window.
        /// </summary>
        public bool ShouldApplyBandColorToSpectrumSlave(Guid curveGuid)
        {
            if (!(AcManager.GetCurveWithId(curveGuid) is SpectrumSlaveCurve spectrumCurve))
                return false;
            return spectrumCurve.ApplyBandColorToSpectrum;
        }

        #endregion

        #region ISaveToXmlHelp Members

        /// <see cref="SlaveGraphManager.SaveToXmlHelp"/>
        public override void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            // Base settings are written first, then each table in tableManagers order (band, then
            // combination), then the additional legend.
            base.SaveToXmlHelp(xmlOut);
            foreach (TableManager tableManager in tableManagers)
            {
                tableManager.SaveToXml(xmlOut);
            }
            additionalLegend.SaveToXml(xmlOut);
        }

        #endregion

        #region ISpectrumManager members

        /// <summary>
        /// Markers are refreshed only when Paused has turned false after the base call. If the
        /// manager is still paused, this override does nothing more.
        /// </summary>
        public override void UnPause(int reasonForPause, bool doReqCalc)
        {
            base.UnPause(reasonForPause, doReqCalc);
            if (!Paused)
                FrequencyMarkersMoved(true);
        }

        /// <summary>
        /// Requests an update for every curve id the view knows. doNotInvalidate is passed through,
        /// while calcPaintData and the slider reset keep their default value of true.
        /// </summary>
        public override void ForcePaintDataUpdateInSlave(bool doNotInvalidate = false)
        {
            List<Guid> curveIds = allSlavesManager.View.GetCurveIds();
            SourcePaintDataUpdated(curveIds, doNotInvalidate);
        }

        /// <summary>
        /// Re-entrancy guard, set for as long as SourcePaintDataUpdated runs. The method calls
        /// FrequencyMarkersMoved, which calls ManagerUpdated, which calls
        /// ForcePaintDataUpdateInSlave and so this method again. The flag makes that nested call
        /// return at once.
        /// </summary>
        private bool inSourcePaintDataUpdated = false;
        /// <summary>
        /// Ids requested while paused. Each paused call replaces the list instead of appending to
        /// it, and UpdateSourcePaintDataAfterPause replays it once the pause ends.
        /// </summary>
        private List<Guid> listWithGuidsToUpdateAfterPause = new List<Guid>();
        /// <see cref="IGraphManager.SourcePaintDataUpdated"/>
        public override void SourcePaintDataUpdated(List<Guid> ids, bool doNotInvalidate = false, bool calcPaintData = true, bool bResetDynamicScaleSliders = true)
        {
            // The early returns for a nested call, an inactive slave or a collapsed slave happen
            // before the guard is set, so nothing has to be reset for them.
            if (inSourcePaintDataUpdated)
                return;

            //this should be done this way when main window is collapsed or when slave is hidden
            //because when slave is hidden we want title cursor information to update anyway
            if (!Active || collapsed)
                return;

            Guid syncId = view.Manager.AcManager.SynchronizationCurveId;

            // From here on, the guard is reset in the finally block, so the paused early return or
            // an exception still lets later updates run.
            inSourcePaintDataUpdated = true;
            try
            {
                // While paused, only the requested ids are remembered and no curve or table is
                // touched. Example: two paused calls with {A, B} and then {C} leave only {C} to be
                // replayed.
                if (Paused)
                {
                    listWithGuidsToUpdateAfterPause.Clear();
                    listWithGuidsToUpdateAfterPause.AddRange(ids);
                    return;
                }
                // get information from inspectra
                int selectedResult = allSlavesManager.View.GetSelectedRecord();

                List<Guid> curveGuids = allSlavesManager.View.GetCurveIds();
                // Metadata for the visible curves supplies the SignalText that becomes each table
                // row's Description.
                List<CurveMetadata> visibleCurveMetadata = allSlavesManager.View.GetCurvesMetadata();

                var valuesForSpectrumBandTable = new List<SpectrumBandValuesForTableExtended>();
                var valuesForSpectrumCombinationTable = new List<SpectrumCombinationValuesForTable>();

                // Curves that were processed but gave no band rows, or no combination rows, are
                // collected here so their ids can be left out of the id lists handed to the
                // tables.
                List<Guid> noBandInformationPresent = new List<Guid>();
                List<Guid> noCombinationInformationPresent = new List<Guid>();

                // Walks the view's full curve list but processes only ids that were requested in
                // this call and that resolve to a SpectrumSlaveCurve in this slave. All other
                // curves keep their current paint data and rows.
                for (int i = 0; i < curveGuids.Count; ++i)
                {
                    var curveId = curveGuids[i];
                    if (ids.Contains(curveId))
                    {
                        if (acManager.GetCurveWithId(curveId) is SpectrumSlaveCurve sc)
                        {
                            // In contour layout only the synchronization curve keeps paint data.
                            // Every other requested curve goes to the clearing branch below, as if
                            // it had no result.
                            bool musHaveEmptyPaintData = (view.Manager.LayoutManager.LayoutMode == LayoutMode.Contour && curveId != view.Manager.AcManager.SynchronizationCurveId);

                            var resultInformation = allSlavesManager.View.GetFFTInformation(selectedResult, curveId, sc.BandCurveFunction);
                            if (resultInformation != null && !musHaveEmptyPaintData)
                            {
                                sc.CreateSettings();
                                // X and Y zone data are read fresh for the curve and passed to
                                // UpdateData together with the FFT result.
                                ZoneData[] currentZones_X = allSlavesManager.View.GetCurrentZones_X(curveId);
                                ZoneData[] currentZones_Y = allSlavesManager.View.GetCurrentZones_Y(curveId);

                                sc.UpdateData(resultInformation, currentZones_X, currentZones_Y);


                                bool hasBandInformation = false;
                                bool hasCombinationInformation = false;

                                // Rows are built only when the result has data values. A result
                                // without values yields neither kind of row, so its curve is added
                                // to both lists of curves without information.
                                if (resultInformation.DataValues != null && resultInformation.DataValues.Length != 0)
                                {
                                    if (resultInformation.BandInformations != null)
                                    {
                                        // A non-null BandInformations collection counts as band
                                        // information even when it is empty. Such a curve adds no
                                        // rows but stays in the id list given to the band table.
                                        hasBandInformation = true;

                                        foreach (var bandInfo in resultInformation.BandInformations)
                                        {
                                            // One row per band. It carries the curve id, band
                                            // number, edges, RMS, peak and peak-frequency values
                                            // with their active flags, the band name and the
                                            // curve's description.
                                            SpectrumBandValuesForTableExtended newValues = new SpectrumBandValuesForTableExtended(acManager as SpectrumSlaveAcManager);
                                            newValues.CurveGuid = curveId;
                                            newValues.BandNumber = bandInfo.Result.BandNumber;
                                            newValues.Description = visibleCurveMetadata.Find(delegate (CurveMetadata metadata) { return metadata.CurveId.Equals(curveId); }).SignalText;
                                            newValues.UpperFreq = bandInfo.Result.Upper;
                                            newValues.LowerFreq = bandInfo.Result.Lower;
                                            // The three active flags are forced to false when the
                                            // band has no result and holds no values, while the
                                            // RMS, peak and peak-frequency numbers below are still
                                            // copied as they are.
                                            newValues.RMSActive = !bandInfo.NoResultAndNotHoldingValues && bandInfo.Result.RMSActive;
                                            newValues.PeakActive = !bandInfo.NoResultAndNotHoldingValues && bandInfo.Result.PeakActive;
                                            newValues.PeakFreqActive = !bandInfo.NoResultAndNotHoldingValues && bandInfo.Result.PeakPositionActive;
                                            newValues.RMSValue = bandInfo.Result.RMS;
                                            newValues.PeakValue = bandInfo.Result.Peak;
                                            newValues.PeakFreqValue = bandInfo.Result.PeakPosition;
                                            newValues.Valid = true;
                                            newValues.BandName = bandInfo.BandName;

                                            // With a result, exactly four event slots are read,
                                            // and each slot adds one entry to every list, so the
                                            // four lists stay index-aligned. Example: event 0 with
                                            // Value true, event 1 null, event 2 with Value false,
                                            // event 3 null gives statuses [ActiveHigh,
                                            // NoInformation, InActive, NoInformation], and zeros
                                            // for deadband, limit and time at slots 1 and 3.
                                            if (!bandInfo.NoResultAndNotHoldingValues)
                                            {
                                                newValues.EventsDeadbands = new List<double>(4);
                                                newValues.EventsLimits = new List<double>(4);
                                                newValues.EventsTimes = new List<double>(4);
                                                newValues.StatusBandEvents = new List<BandEventStatus>();
                                                for (int eventCounter = 0; eventCounter < 4; ++eventCounter)
                                                {
                                                    var currentEventResult = bandInfo.Result.GetEventResult(eventCounter);
                                                    if (currentEventResult == null)
                                                    {
                                                        newValues.EventsDeadbands.Add(0);
                                                        newValues.EventsLimits.Add(0);
                                                        newValues.EventsTimes.Add(0);
                                                        newValues.StatusBandEvents.Add(BandEventStatus.NoInformation);
                                                    }
                                                    else
                                                    {
                                                        newValues.EventsDeadbands.Add(currentEventResult.DeadBand);
                                                        newValues.EventsLimits.Add(currentEventResult.Limit);
                                                        newValues.EventsTimes.Add(currentEventResult.Time);

                                                        if (currentEventResult.Value)
                                                            newValues.StatusBandEvents.Add(BandEventStatus.ActiveHigh);
                                                        else
                                                            newValues.StatusBandEvents.Add(BandEventStatus.InActive);

                                                        // In this loop ValidEventMetadata is only ever set
                                                        // to false. A single event without valid metadata
                                                        // therefore marks the whole row.
                                                        if (!currentEventResult.ValidMetadata)
                                                            newValues.ValidEventMetadata = false;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Without a result the event lists are null rather
                                                // than empty, and the event metadata is marked
                                                // invalid.
                                                newValues.EventsDeadbands = null;
                                                newValues.EventsLimits = null;
                                                newValues.EventsTimes = null;

                                                newValues.StatusBandEvents = null;
                                                newValues.ValidEventMetadata = false;
                                            }

                                            valuesForSpectrumBandTable.Add(newValues);
                                        }
                                    }

                                    // A non-null CombinationInformations collection counts as
                                    // combination information even when it is empty, just as for
                                    // bands.
                                    if (resultInformation.CombinationInformations != null)
                                    {
                                        hasCombinationInformation = true;

                                        foreach (var combinationInformation in resultInformation.CombinationInformations)
                                        {
                                            // Combination rows carry one Value and no active
                                            // flags. Their description comes from the same
                                            // metadata lookup as band rows.
                                            SpectrumCombinationValuesForTable newValues = new SpectrumCombinationValuesForTable();
                                            newValues.CurveGuid = curveId;
                                            newValues.CombinationNumber = combinationInformation.Result.CombinationNumber;
                                            newValues.Description = visibleCurveMetadata.Find(delegate (CurveMetadata metadata) { return metadata.CurveId.Equals(curveId); }).SignalText;
                                            newValues.Value = combinationInformation.Result.Value;

                                            newValues.Valid = true;
                                            newValues.CombinationName = combinationInformation.CombinationName;

                                            if (!combinationInformation.NoResultAndNotHoldingValues)
                                            {
                                                newValues.EventsDeadbands = new List<double>(4);
                                                newValues.EventsLimits = new List<double>(4);
                                                newValues.EventsTimes = new List<double>(4);
                                                newValues.StatusBandEvents = new List<BandEventStatus>();
                                                // Combinations read two event slots. Each list ends
                                                // with two index-aligned entries, and a missing
                                                // event gives zeros and NoInformation.
                                                for (int eventCounter = 0; eventCounter < 2; ++eventCounter)
                                                {
                                                    var currentEventResult = combinationInformation.Result.GetEventResult(eventCounter);
                                                    if (currentEventResult == null)
                                                    {
                                                        newValues.EventsDeadbands.Add(0);
                                                        newValues.EventsLimits.Add(0);
                                                        newValues.EventsTimes.Add(0);
                                                        newValues.StatusBandEvents.Add(BandEventStatus.NoInformation);
                                                    }
                                                    else
                                                    {
                                                        newValues.EventsDeadbands.Add(currentEventResult.DeadBand);
                                                        newValues.EventsLimits.Add(currentEventResult.Limit);
                                                        newValues.EventsTimes.Add(currentEventResult.Time);

                                                        if (currentEventResult.Value)
                                                            newValues.StatusBandEvents.Add(BandEventStatus.ActiveHigh);
                                                        else
                                                            newValues.StatusBandEvents.Add(BandEventStatus.InActive);

                                                        if (!currentEventResult.ValidMetadata)
                                                            newValues.ValidEventMetadata = false;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                newValues.EventsDeadbands = null;
                                                newValues.EventsLimits = null;
                                                newValues.EventsTimes = null;

                                                newValues.StatusBandEvents = null;
                                                newValues.ValidEventMetadata = false;
                                            }

                                            valuesForSpectrumCombinationTable.Add(newValues);
                                        }
                                    }
                                }

                                // A processed curve without band information (or without
                                // combination information) has its id removed from the id list
                                // sent to that table below.
                                if (!hasBandInformation)
                                    noBandInformationPresent.Add(curveId);
                                if (!hasCombinationInformation)
                                    noCombinationInformationPresent.Add(curveId);
                            }
                            else
                            {
                                // With no result, or in contour layout for a curve other than the
                                // synchronization curve, the curve's paint data and its rows in
                                // every table are cleared. Such a curve is not added to either
                                // list of curves without information, so its id still goes to both
                                // tables.
                                sc.ClearPaintData();
                                foreach (TableManager tableManager in tableManagers)
                                {
                                    tableManager.ClearTable(curveId);
                                }
                            }
                        }
                    }
                }

                // Each table receives every row built in this call plus all curve ids of this
                // slave except those without its kind of information. Example: with curves A, B
                // and C requested and B lacking bands, the band table gets rows for A and C and
                // the ids {A, C}. Curves not requested in this call keep their ids in the list.
                List<Guid> ids2 = acManager.GetAllCurveIds();
                ids2.RemoveAll(delegate (Guid element) { return noBandInformationPresent.Contains(element); });
                BandTableManager.UpdateDataSource(valuesForSpectrumBandTable, ids2);

                // A fresh id list is fetched because RemoveAll filtered the previous one in place
                // for the band table.
                ids2 = acManager.GetAllCurveIds();
                ids2.RemoveAll(delegate (Guid element) { return noCombinationInformationPresent.Contains(element); });
                CombinationTableManager.UpdateDataSource(valuesForSpectrumCombinationTable, ids2);

                // scale axes
                AxisValue vAxis = acManager.GetFirstValueAxis();
                // Collects the graph managers whose layout changed, so the view can invalidate
                // them once the new data is in place.
                HashSet<IGraphManager> changed = new HashSet<IGraphManager>();

                var vAxisSettings = vAxis.CreateSettings();
                if (vAxis != null)
                {
                    // Autoscaling runs only in the two dynamic modes. Passing false for
                    // bResetDynamicScaleSliders keeps the earlier autoscale history. When
                    // DynAutoScale returns true, layout is redone before paint data is calculated,
                    // so the new scale is used.
                    if (vAxisSettings.scalingMode == ScalingMode.DynAuto || vAxisSettings.scalingMode == ScalingMode.DynAutoInc)
                    {
                        if (bResetDynamicScaleSliders)
                            vAxis.ResetAutoScalingHistory();
                        if (vAxis.DynAutoScale(DateTime.Now.Ticks))
                        {
                            DoLayout(changed);
                        }
                    }
                }

                // calculate paintdata and factor axes
                if (calcPaintData)
                    CalcPaintData(null, false);
                BaseAxesUpdated(true);
                FrequencyMarkersMoved(true);

                UpdateScaleDependentThings();

                // invalidate
                additionalLegend.Update();
                // Unless the caller defers it, both this slave and every manager whose layout
                // changed are invalidated.
                if (!doNotInvalidate)
                {
                    Invalidate();
                    this.AllSlavesManager.View.Invalidate(changed);
                }

                // update position of cursor
                SpectrumSlaveChart chart2 = chart as SpectrumSlaveChart;
                if (chart2 != null)
                {
                    if (ChartBase.ShouldChangeCursor(chart, this.allSlavesManager.View))
                        chart2.CallOnMouseMoveAfterPaint = true;
                }
            }
            finally
            {
                inSourcePaintDataUpdated = false;
            }
        }

        /// <see cref="IGraphManager.ManagerUpdated"/>
        public override void ManagerUpdated(ManagerUpdatedObject updatedObject, bool doNotInvalidate = false)
        {
            // Refreshes only the parts flagged in updatedObject (resources, curves and axes,
            // base-axis settings, markers), then on every call redoes the general settings, the
            // layout and a full paint-data update. The shared actions object collects what the
            // applied settings request and is performed at the end, unless invalidation is
            // deferred.
            SettingsActions actions = new SettingsActions(false, false);
            if (updatedObject.ResourceSettings)
            {
                ApplyResources(view.GetResourceSettings().Clone(), actions);
            }
            if (updatedObject.AcManager)
            {
                //first remove unneeded curve
                foreach (var c in new List<SlaveCurve>(acManager.Curves))
                {
                    if (!view.HasCurveWithId(c.GetCurveId()))
                        acManager.Remove(c);
                }

                //second update axiscurvesettings
                UpdateSpectrumSlaveCurveSettings();

                //do some tweaking when no curves are visible
                if (acManager.Curves.Count == 0)
                {
                    int index = view.GetAxisColorIndexOfFirstCurve();
                    acManager.GetFirstValueAxis().ColorIndex = index >= 0 ? index : 0;
                }

                //third add axes if needed
                acManager.AddAxisIfThereIsNone();

                //and finally order all
                acManager.OrderAllCurvesAndAxes();

                //and update color of vertical axis
                acManager.UpdateColorOfVerticalAxis();
            }
            if (updatedObject.AbManager)
            {
                // The view's base-axis settings are used, but the manual-scale flag, manual limits
                // and scale type are kept from this slave's current settings. The displayed unit
                // of the first axis entry is then recomputed for that kept scale type, so a manual
                // scale chosen in the slave survives an update from the view.
                AbSettings abSettings = view.GetAbSettings();

                AbSettings currentSettings = abManager.CreateSettingsWithAxesSettings();
                abSettings.manualMax = currentSettings.manualMax;
                abSettings.manualMin = currentSettings.manualMin;
                abSettings.manualScale = currentSettings.manualScale;
                abSettings.scaleType = currentSettings.scaleType;
                abSettings.axisSettingsList[0].DisplayedUnit = view.GetCorrectScaledBaseUnit(currentSettings.scaleType);
                abManager.ApplySettings(abSettings, new SettingsActions(false, false), null);
            }
            if (updatedObject.MarkerManager)
            {
                // Builds parallel lists with one entry per marker that passes the checks below, so
                // index i refers to the same marker in every list. The lists are then combined
                // into slave marker settings and applied.
                var markerSettings = view.GetMarkerSettings();
                int selectedRecord = this.allSlavesManager.View.GetSelectedRecord();

                List<Guid> markerIds = new List<Guid>();
                List<double> ticks = new List<double>();
                List<double> sidebandOffsets = new List<double>();
                List<Color> colors = new List<Color>();
                List<string> names = new List<string>();
                List<bool> collapsed = new List<bool>();
                List<int> moduleNumbers = new List<int>();

                foreach (var def in markerSettings.AllCurrentEnabledMarkerDefintions)
                {
                    double tick = this.allSlavesManager.View.GetMarkerTickValue(def.Id, selectedRecord);
                    double offset = this.allSlavesManager.View.GetSidebandOffset(def.Id, selectedRecord);

                    // Only negative offsets are changed, to 0. A NaN offset is left as it is,
                    // which excludes the marker in the check below.
                    if (!double.IsNaN(offset) && (offset < 0))
                    {
                        // messured only in x values -> if value is -1 -> there where no values calculated yet -> as this in inspectra is correct set it to 0
                        offset = 0;
                    }

                    //at cft big files also the range can not be calculated yet.. so do not display this values
                    //at least not in combination that this slave is a cft slave
                    if ((def.CurveGuid != Guid.Empty) && (acManager.GetCurveWithId(def.CurveGuid) == null))
                        continue;

                    // A marker is kept only when its tick is 0 or more and neither the tick nor
                    // the offset is NaN. Example: tick 120 with offset -1 becomes offset 0 and is
                    // kept; tick -1 is dropped.
                    if (tick >= 0.0 && !double.IsNaN(tick) && !double.IsNaN(offset))
                    {
                        markerIds.Add(def.Id);
                        ticks.Add(tick);
                        sidebandOffsets.Add(offset);
                        colors.Add(def.Color);
                        names.Add(def.Name);
                        collapsed.Add(def.Collapsed);
                        string moduleid = def.InspectraModuleId;
                        // The module number stays -1 when the definition has no module id;
                        // otherwise the view maps the id string to a number.
                        int inspectraModuleNumber = -1;
                        if (!string.IsNullOrEmpty(moduleid))
                        {
                            inspectraModuleNumber = this.View.GetInspectraModuleNumber(moduleid);
                        }
                        moduleNumbers.Add(inspectraModuleNumber);
                    }
                }

                var markerSetting = SlaveMarkerSettings.RetrieveSlaveMarkerSettings(markerSettings, markerIds, ticks, sidebandOffsets, colors, names, collapsed, moduleNumbers);

                markerManager.ApplySettings(markerSetting, actions);
            }

            // General settings are re-read from the main window on every call, whatever parts were
            // flagged.
            UpdateGeneralSettingBasedOnMainWindow();

            HashSet<IGraphManager> changedManagers = new HashSet<IGraphManager>();
            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            DoLayout(changedManagers);
            watch.Stop();

            // The paint-data refresh goes through SourcePaintDataUpdated, which returns at once if
            // this call was itself reached from inside it.
            ForcePaintDataUpdateInSlave(doNotInvalidate);

            if (!doNotInvalidate)
            {
                // Layout was already done above, so the final actions skip it and only invalidate
                // everything.
                actions.layout = false;
                actions.InvalidateAll = true;
                PerformActions(actions);

                this.AllSlavesManager.View.Invalidate(changedManagers);
            }
        }

        /// <summary>
        /// Updates the <see cref="FFTSlaveCurveSettings"/> of the <see cref="SpectrumAxisCurve"/>s of <see cref="acManager"/>.
        /// </summary>
        protected void UpdateSpectrumSlaveCurveSettings()
        {
            // For each curve, new settings are derived from the view's per-curve settings, the
            // curve's maximum and delta base and its old settings, using the FFT or the cycle
            // builder according to the view mode. A curve hidden in this slave stays hidden even
            // if the view shows it, and fill and curve style are copied over from the slave curve.
            foreach (var curve in acManager.Curves)
            {
                var fftCurveSettings = view.GetCurveSettings(curve.GetCurveId());
                var maxBase = view.GetCurveMaxBase(curve.GetCurveId());
                var deltaBase = view.GetCurveDeltaBase(curve.GetCurveId());

                ValueSlaveCurveSettings oldSettings = acManager.GetCurveWithId(curve.GetCurveId()).CreateSettings() as ValueSlaveCurveSettings;

                ValueSlaveCurveSettings newSettings;
                if (view.Mode == FFTView.ViewMode.FFT)
                    newSettings = FFTSlaveCurveSettings.GetFFTSlaveCurveSettings(fftCurveSettings as FFTCurveSettings, oldSettings as FFTSlaveCurveSettings, allSlavesManager.View, this, deltaBase, maxBase, true);
                else
                    newSettings = CycleSlaveCurveSettings.GetCycleSlaveCurveSettings(fftCurveSettings as CycleCurveSettings, oldSettings as CycleSlaveCurveSettings, allSlavesManager.View, this, deltaBase, maxBase, true);

                if (newSettings != null && curve.Hidden && !fftCurveSettings.Hidden)
                {
                    newSettings.Hidden = true;
                }

                newSettings.FillStyle = curve.FillStyle;
                newSettings.CurveStyle = curve.CurveStyle;
                SettingsActions actions = new SettingsActions(false, false);
                if (newSettings != null)
                    curve.ApplySettings(newSettings, actions);
            }
        }

        /// <summary>
        /// Does nothing unless the graph or the table is visible. Chart, axis and paint-data work
        /// is requested only when the graph is visible, while every table control and its child
        /// controls are invalidated in both cases.
        /// </summary>
        public void BandsUpdated()
        {
            if (GraphVisible || TableVisible)
            {
                SettingsActions actions = new SettingsActions(false, false);
                actions.invalidateChart = GraphVisible;
                actions.invalidateAxes = GraphVisible;
                actions.calcPaintData = GraphVisible;
                PerformActions(actions);
                foreach (TableManager tableManager in tableManagers)
                {
                    tableManager.TableControl.Invalidate(true);
                }
            }
        }

        /// <see cref="SlaveGraphManager.UpdateFactorAxesAfterPause"/>
        public override void UpdateFactorAxesAfterPause()
        {
            // The end of a pause is treated as a change of the main window's base extremes, so the
            // extremes are re-read before the factor axes are recalculated.
            BaseAxesUpdated(true);
        }

        /// <see cref="SlaveGraphManager.BaseAxesUpdated"/>
        public override void BaseAxesUpdated(bool bMainWindowBaseExtremesChanged)
        {
            // Skipped entirely while paused, since UpdateFactorAxesAfterPause calls it again
            // later. The Graphics created from the view is disposed by the using block.
            if (!Paused)
            {
                using (Graphics g = view.CreateGraphics())
                {
                    if (bMainWindowBaseExtremesChanged)
                        abManager.UpdateBaseExtremes(false);

                    bool baseExtremesChanged;
                    bool factorExtremesChanged;
                    abManager.UpdateFactorAxes(g, out baseExtremesChanged, out factorExtremesChanged);
                }
            }
        }

        #endregion

        #region SmartWin methods

        /// <see cref="SlaveGraphManager.UpdateSourcePaintDataAfterPause"/>
        public override void UpdateSourcePaintDataAfterPause()
        {
            // Replays the ids stored during the pause with default arguments; nothing happens if
            // no ids were stored.
            if (listWithGuidsToUpdateAfterPause.Count > 0)
                SourcePaintDataUpdated(listWithGuidsToUpdateAfterPause);
        }

        //! Needed for smartwin
        protected List<VerticalZoneSettings> GetAdditionalValueBands()
        {
            // Returns null, so no additional value bands are supplied.
            return null;
        }

        /// <see cref="SlaveGraphManager.GetDisplayName"/>
        public override string GetDisplayName(bool bLocalizedName)
        {
            // The localized name comes from resources; otherwise a fixed English name is returned.
            if (bLocalizedName)
                return Resources.Spectrum;
            return "Spectrum";
        }

        /// <see cref="SlaveGraphManager.GetName"/>
        public override string GetName()
        {
            return "SpectrumManager";
        }

        /// <see cref="SlaveGraphManager.GetProperties"/>
        public override SlaveManagerSettingsBase GetProperties(GenericViewProperties prop, IViewPreferencesNode parent, object propertyCaller, ManagerSettings managerSettings, ref IViewPreferencesNode nodeToSelect)
        {
            // Builds a settings snapshot in PropSettingsForForm and registers property nodes: a
            // main node named by view mode, with base-axes and value-axis children. Each dialog is
            // created on demand by its factory, and all of them share the same snapshot; the Save
            // handler OnApplyProperties is attached at the end. nodeToSelect is set to the node
            // that matches the object asking for properties.
            bool localPropertyCaller = IsLocalPropertyCaller(propertyCaller);

            PropSettingsForForm = CreateSettings();
            // Both casts require CreateSettings to return a SlaveGraphManagerSettings.
            SpectrumBandTableSettings tableSettings = ((SlaveGraphManagerSettings)PropSettingsForForm).BandTableSettings;
            GraphSlaveGeneralSettings genSettings = ((SlaveGraphManagerSettings)PropSettingsForForm).generalSettings as GraphSlaveGeneralSettings;

            var node = prop.AddNode(view.Mode == FFTView.ViewMode.FFT ? Resources.SpectrumSlave : Resources.CurveSlave, null, null, () =>
            {
                return new Dialogs.ControlSpectrumSlave(Dialogs.ControlDialogInfo.Get(this, false), ((SlaveGraphManagerSettings)PropSettingsForForm).acSettings, ((SlaveGraphManagerSettings)PropSettingsForForm).alSettings, genSettings, tableSettings);
            }, !localPropertyCaller);

            if (propertyCaller == this)
                nodeToSelect = node;

            var nodeT = prop.AddNode(Resources.BaseAxes, Resources.x_axis, node, () =>
            {
                return new Dialogs.ControlAxesBaseSlave(Dialogs.ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, this);
            }, false);

            // When the caller is a base or factor axis owned by this slave, the base-axes node is
            // selected.
            if ((propertyCaller is AxisBase && (propertyCaller as AxisBase).Manager == this) ||
                (propertyCaller is AxisFactor && (propertyCaller as AxisFactor).Manager == this))
                nodeToSelect = nodeT;

            List<SlaveCurve> curves = this.AcManager.Curves;
            List<AxisValue> valueAxes = this.AcManager.ValueAxes;
            List<int> curveVisualizationIndices = new List<int>();
            int indexToSelect = -1;
            var slaveCurveSettingsList = ((SlaveGraphManagerSettings)PropSettingsForForm).acSettings.slaveCurveSettingsList;
            // For each curve setting, the visualization index is the 1-based position of its curve
            // in the view's list, or 0 when the view does not list it (IndexOf gives -1). Example:
            // view curves [A, B, C] and a setting for C gives 3. curves[i] is read in step with
            // the settings list, so both lists must have the same order and length.
            for (int i = 0; i < slaveCurveSettingsList.Count; i++)
            {
                SlaveCurveSettings curveSettings = slaveCurveSettingsList[i];
                int visualizationIndex = view.GetCurveIds().IndexOf(curveSettings.CurveId) + 1;
                curveVisualizationIndices.Add(visualizationIndex);
                if (propertyCaller == (object)curves[i])
                    indexToSelect = i;
            }

            var nodeV = prop.AddNode(Resources.AxisValue, Resources.y_axis, node, () =>
            {
                return new Dialogs.ControlAxisValueSlave(Dialogs.ControlDialogInfo.Get(this, false), PropSettingsForForm as SlaveGraphManagerSettings, true, true, curveVisualizationIndices, indexToSelect);
            }, false);

            // The value-axis node is selected when the caller is the first value axis or one of
            // this slave's curves; valueAxes must hold at least one axis.
            if (propertyCaller == (object)valueAxes[0] || indexToSelect >= 0)
                nodeToSelect = nodeV;

            // Detached again in StopGettingProperties, which also disposes the snapshot's resource
            // settings.
            prop.Save += new EventHandler(OnApplyProperties);
            return PropSettingsForForm;
        }

        /// <see cref="SlaveGraphManager.StopGettingProperties"/>
        public override void StopGettingProperties(GenericViewProperties prop)
        {
            // A new delegate to the same method on the same target compares equal to the old one,
            // so -= removes the handler that GetProperties added.
            prop.Save -= new EventHandler(OnApplyProperties);
            ((SlaveGraphManagerSettings)PropSettingsForForm).resourceSettings.Dispose();
        }

        /// <summary>
        /// The Tag carries the band table manager and the curve id as an object array for
        /// OnShowProperties. A null menu is ignored, and the item is disabled while the view is
        /// locked.
        /// </summary>
        public override void AddOnShowPropertiesFromTableToContextMenu(ContextMenuStrip menu, Guid curveGuid)
        {
            if (menu == null) return;
            ToolStripMenuItem propertiesItem = new ToolStripMenuItem(Resources.Properties, null, OnShowProperties);
            propertiesItem.Tag = new object[] { BandTableManager, curveGuid };
            propertiesItem.Enabled = !this.View.IsLocked();
            menu.Items.Add((ToolStripItem)propertiesItem);
        }
        #endregion

        #region ISlaveManager members
        /// <see cref="SlaveGraphManager.ConstructGeneralSettings"/>
        protected override SlaveGeneralSettings ConstructGeneralSettings()
        {
            // General settings depend on the view mode and on the runtime type of this manager.
            return new GraphSlaveGeneralSettings(view.Mode, GetType());
        }

        /// <see cref="SlaveGraphManager.LoadXmlSettingsHelp"/>
        protected override void LoadXmlSettingsHelp(XmlNode slaveNode, SlaveManagerSettingsBase s, Type managerType)
        {
            // After base loading, zone, marker and additional-legend settings are read from the
            // same XML node. The table settings list is then rebuilt with the band table first and
            // the combination table second, the order InitTables uses.
            base.LoadXmlSettingsHelp(slaveNode, s, managerType);

            if (s is SlaveGraphManagerSettings st)
            {
                st.zoneSettings = ZoneManagerSettings.LoadFromXml(slaveNode);
                st.markerSettings = SlaveMarkerSettings.LoadFromXml(slaveNode);
                st.alSettings = qualelia.View.FFT.AdditionalLegend.LoadFromXml(slaveNode);

                st.tableSettingsList.Clear();
                st.tableSettingsList.Add(SpectrumBandTableManager.LoadFromXml(view.Mode, slaveNode));
                st.tableSettingsList.Add(SpectrumCombinationTableManager.LoadFromXml(view.Mode, slaveNode));
            }
        }

        /// <see cref="SlaveGraphManager.ApplySettings"/>
        protected override void ApplySettings(SlaveManagerSettingsBase newSettings, SettingsActions actions)
        {
            // Markers receive a clone of the marker settings. Each table is given settings only
            // when both its manager and its settings are present, and the additional legend is
            // applied last.
            base.ApplySettings(newSettings, actions);

            if (newSettings is SlaveGraphManagerSettings st)
            {
                markerManager.ApplySettings(st.markerSettings.Clone(), actions);

                if (BandTableManager != null && st.BandTableSettings != null)
                    BandTableManager.ApplySettings(st.BandTableSettings);

                if (CombinationTableManager != null && st.CombinationTableSettings != null)
                    CombinationTableManager.ApplySettings(st.CombinationTableSettings);


                additionalLegend.ApplySettings(st.alSettings, actions);
            }
        }

        public override void ApplyPropertiesSettings(SlaveManagerSettingsBase newSettings, SettingsActions actions)
        {
            // Unlike ApplySettings, this does not call the base method and leaves markers alone.
            // It applies general, base-axis and value-axis settings through the spectrum-specific
            // paths, and the value-axis step requires acManager to be a SpectrumSlaveAcManager.
            if (newSettings is SlaveGraphManagerSettings st)
            {
                ApplyGeneral(st.generalSettings, actions);

                abManager.ApplySpectrumSlavePropertiesSettings(st.abSettings, actions);

                (acManager as SpectrumSlaveAcManager).ApplySpectrumSlaveSettingsAxes(st.acSettings as SpectrumSlaveAcSettings, actions);

                if (BandTableManager != null && st.BandTableSettings != null)
                    BandTableManager.ApplySettings(st.BandTableSettings);

                if (CombinationTableManager != null && st.CombinationTableSettings != null)
                    CombinationTableManager.ApplySettings(st.CombinationTableSettings);

                additionalLegend.ApplySettings(st.alSettings, actions);
            }
        }

        protected override void CreateSettingsHelp(SlaveManagerSettingsBase s)
        {
            // On top of the base snapshot, this override adds the marker settings and the
            // additional-legend settings.
            base.CreateSettingsHelp(s);
            if (s is SlaveGraphManagerSettings st)
            {
                st.markerSettings = markerManager.CreateSettings();
                st.alSettings = additionalLegend.CreateSettings();
            }
        }

        /// <see cref="SlaveGraphManager.PerformActions"/>
        public override void PerformActions(SettingsActions actions)
        {
            // When paint data is to be recalculated, the band stack layer is refreshed before the
            // base actions run.
            if(actions.calcPaintData)
                (acManager as SpectrumSlaveAcManager).BandStackLayer.Update(false);
            base.PerformActions(actions);
        }

        /// .<see cref="SlaveGraphManager.AddCurve"/>
        public override void AddCurve(Guid id)
        {
            // Settings for the new slave curve are built from the view's curve settings by the FFT
            // or cycle builder, chosen by view mode. The curve is then added, and
            // AfterCurveRemovedOrAdded reacts to the change. OnDragDropFromLegendHelp follows the
            // same steps.
            var fftCurveSettings = view.GetCurveSettings(id);
            var maxBase = view.GetCurveMaxBase(id);
            var deltaBase = view.GetCurveDeltaBase(id);
            ValueSlaveCurveSettings newSettings;
            if (view.Mode == FFTView.ViewMode.FFT)
                newSettings = FFTSlaveCurveSettings.GetFFTSlaveCurveSettings(fftCurveSettings as FFTCurveSettings, view, this, deltaBase, maxBase, false);
            else
                newSettings = CycleSlaveCurveSettings.GetCycleSlaveCurveSettings(fftCurveSettings as CycleCurveSettings, view, this, deltaBase, maxBase, false);

            var slaveCurve = new SpectrumSlaveCurve(this, newSettings);
            this.AcManager.AddCurve(slaveCurve);
            AfterCurveRemovedOrAdded();
        }

        #endregion

        #region IAbSlave Members

        /// <see cref="SlaveGraphManager.MarkerWasMoved"/>
        public override void MarkerWasMoved()
        {
            // A NaN tick means there is no interactive marker value, and the view is not told
            // anything.
            double tickValue = markerManager.GetInteractiveMarkerTickValue();
            if (!double.IsNaN(tickValue))
            {
                view.FrequencyMarkerMoved(tickValue);
            }
        }

        /// <see cref="SlaveGraphManager.GetInteractiveMarkerMultiplier"/>
        public override double GetInteractiveMarkerMultiplier()
        {
            return allSlavesManager.View.GetMainManagerInteractiveMarkerMultiplier();
        }

        /// <see cref="SlaveGraphManager.CenterInteractiveMarker"/>
        public override void CenterInteractiveMarker()
        {
            // Moves the marker to the midpoint of the tick axis's current scale; for example, a
            // scale from 0 to 500 gives 250. The view is updated first, then the all-slaves
            // manager with false.
            double newValue = (abManager.TickAxis.CurrentScale.Min + abManager.TickAxis.CurrentScale.Max) / 2;
            view.FrequencyMarkerMoved(newValue);
            allSlavesManager.FrequencyMarkerMoved(false);
        }

        /// <summary>
        /// Re-entry guard: ManagerUpdated, called below, reaches SourcePaintDataUpdated, which
        /// calls this method again.
        /// </summary>
        private bool frequencyMarkersMovedRecursion = false;
        /// <summary>
        ///  This function is called when either the main manager of the This will happen when a new timestamp is parsed or the main markers are changed.
        /// </summary>
        public void FrequencyMarkersMoved(bool goingOutOfScaleIsAllowed)
        {
            if (frequencyMarkersMovedRecursion)
                return;
            // Nothing happens while paused; UnPause calls this method again once the manager is no
            // longer paused.
            if (!Paused)
            {
                frequencyMarkersMovedRecursion = true;
                ManagerUpdatedObject mngObj = new ManagerUpdatedObject(false);
                mngObj.MarkerManager = true;
                ManagerUpdated(mngObj);
                frequencyMarkersMovedRecursion = false;
            }
        }

        /// <summary>
        /// This function handles the legend recoloring when the server gets reconnected.
        /// </summary>
        public void OnServerConnectedEvent(object sender, EventArgs e)
        {
            // After a reconnect, curves and axes are re-synced with the view before the legend is
            // redrawn. A disconnect only redraws the legend.
            ManagerUpdatedObject managerUpdatedObject = new ManagerUpdatedObject(false);
            managerUpdatedObject.AcManager = true;
            ManagerUpdated(managerUpdatedObject);
            legend.Update();
        }

        /// <summary>
        /// This function handles the legend recoloring when the server gets disconnected.
        /// </summary>
        public void OnServerDisconnectedEvent(object sender, EventArgs e)
        {
            legend.Update();
        }
        #endregion

        #region DragDrop methods
        public override void OnDragDropFromLegendHelp(Guid curveId)
        {
            var fftCurveSettings = view.GetCurveSettings(curveId);
            var maxBase = view.GetCurveMaxBase(curveId);
            var deltaBase = view.GetCurveDeltaBase(curveId);
            ValueSlaveCurveSettings newSettings;
            if (view.Mode == FFTView.ViewMode.FFT)
                newSettings = FFTSlaveCurveSettings.GetFFTSlaveCurveSettings(fftCurveSettings as FFTCurveSettings, view, this, deltaBase, maxBase, false);
            else
                newSettings = CycleSlaveCurveSettings.GetCycleSlaveCurveSettings(fftCurveSettings as CycleCurveSettings, view, this, deltaBase, maxBase, false);

            var slaveCurve = new SpectrumSlaveCurve(this, newSettings);
            this.AcManager.AddCurve(slaveCurve);
            AfterCurveRemovedOrAdded();
        }

        public override void OnDragOverFromLegend(DragEventArgs e)
        {
            
        }

        public override void OnDragLeaveFromLegend()
        {
        }

        #endregion

        #region IPaintMetadataRetriever Members
        /// <see cref="IPaintMetadataRetriever.GetForcedUpperVisibleYValue"/>
        public override double GetForcedUpperVisibleYValue()
        {
            // MinValue is returned unless events are to be shown during dynamic autoscale. In that
            // case the chart's highest event value is returned, and chart must then be a
            // SpectrumSlaveChart.
            if (!(acManager is SpectrumSlaveAcManager ac))
                return double.MinValue;

            if (ac.ShowEventsOnDynamicAutoscale)
                return (chart as SpectrumSlaveChart).GetMaximumEventValue();
            else
                return double.MinValue;
        }

        /// <see cref="IPaintMetadataRetriever.GetForcedLowerVisibleYValue"/>
        public override double GetForcedLowerVisibleYValue()
        {
            // Mirror of the upper bound: MaxValue is returned unless events are shown during
            // dynamic autoscale, in which case the chart's lowest event value is returned.
            if (!(acManager is SpectrumSlaveAcManager ac))
                return double.MaxValue;

            if (ac.ShowEventsOnDynamicAutoscale)
                return (chart as SpectrumSlaveChart).GetMinimumEventValue();
            else
                return double.MaxValue;
        }

        #endregion

        #region SM Group Update Methods
        public override void ShowSlaveTable(bool show)
        {
            // Showing the table selects this slave's graph. Hiding it asks the view to keep
            // something visualized and to select some graph.
            if (show)
            {
                allSlavesManager.ShowSpectrumSlaveTable(false, false, true);
                allSlavesManager.View.SetSelectedGraph(this);
            }
            else
            {
                allSlavesManager.HideSpectrumSlaveTable();
                allSlavesManager.View.BeSureAtLeastSomethingIsVisualized();
                allSlavesManager.View.TryToSelectOneGraph();
            }
        }

        public override void ShowSlaveGraph(bool show)
        {
            if (show)
            {
                // Before the graph is shown, its value scale is reset when it is in a dynamic
                // mode. Hiding follows the same pattern as ShowSlaveTable.
                ResetValueScaleIfDynamicScale();
                allSlavesManager.ShowSpectrumSlaveGraph(false, false, true);
                allSlavesManager.View.SetSelectedGraph(this);
            }
            else
            {
                allSlavesManager.HideSpectrumSlaveGraph();
                allSlavesManager.View.BeSureAtLeastSomethingIsVisualized();
                allSlavesManager.View.TryToSelectOneGraph();
            }
        }
        #endregion

        #region Letter Methods

        /// <summary>
        /// Acts only while the mouse is over the chart. Disabling the first highlighted marker
        /// comes first; only when that returns false is the first highlighted band deleted.
        /// </summary>
        public override void DeleteDown()
        {
            var spectrumSlaveChart = chart as SpectrumSlaveChart;
            if (chart.ClientRectangle.Contains(chart.PointToClient(Cursor.Position)) && (!spectrumSlaveChart.DisableFirstHighlightedMarker()))
            {
                spectrumSlaveChart.DeleteFirstHighlightedBand();
            }
        }

        #region Letter Z Methods

        /// <summary>
        /// State for the Z key: whether Z is held, whether the zoomed band was already shown, the
        /// base axis's manual-scale flag, limits and zoom stack saved at the first press, and the
        /// band and curve zoomed to. LetterZUp restores from these fields and ClearZVariables
        /// resets them.
        /// </summary>
        private bool zIsDown = false;
        private bool bandWasEnabled = false;
        private bool manualScaleWasTrue;
        private double manualMin;
        private double manualMax;
        private List<ScaleDouble> zoomStack;
        private ViewBandMetadata spectrumBandMetadataOld = null;
        private Guid curveGuidOld = System.Guid.Empty;

        /// <summary>
        /// Undoes LetterZDown. It restores the saved manual-scale flag and limits, the base zoom
        /// stack and the value-axis zoom, and hides the focused band again if it was hidden before
        /// the press. It then releases the pause and clears the Z state. Returns at once if Z is
        /// not held.
        /// </summary>
        public override void LetterZUp()
        {
            if (!zIsDown)
                return;
            zIsDown = false;

            AbSettings abSettings = abManager.CreateSettingsWithAxesSettings();
            abSettings.manualScale = manualScaleWasTrue;
            // Uses the limits saved at the first press. ClearZVariables sets them to -1, but this
            // method returns before reaching this line while zIsDown is false.
            abSettings.manualMin.SetStatic(manualMin);
            abSettings.manualMax.SetStatic(manualMax);
            SettingsActions actions = new SettingsActions(false, false);
            abManager.ApplySettings(abSettings, actions, null);
            AxisBase bAxis = this.AbManager.BaseAxis;
            if (zoomStack != null)
                bAxis.SetZoomStack(zoomStack);

            int bandNumber;
            Guid curveGuid;
            ViewBandMetadata spectrumBandMetadata;

            foreach (var axis in AcManager.ValueAxes)
            {
                axis.ZoomUndo(true);
            }

            // Band highlighting in the table is switched off before the focused band is read.
            if (BandTableManager != null)
                BandTableManager.EnableBandHighlighting(false);
            curveGuid = Guid.Empty;
            if (BandTableManager != null)
                spectrumBandMetadata = BandTableManager.GetFocusedSpectrumBandMetadata(out bandNumber, out curveGuid);
            else
                spectrumBandMetadata = null;
            // Without a focused band there is nothing to hide again, but the pause is still
            // released and the Z state is still cleared.
            if (spectrumBandMetadata != null && !bandWasEnabled)
            {
                EnableOrDisableBand(spectrumBandMetadata, curveGuid, false);
            }

            // OnRectZoom runs after both axes are restored, just as LetterZDown calls it after
            // zooming.
            OnRectZoom();

            // The reason value 4 matches the Pause(4) in LetterZDown, so this releases that pause.
            // The override above then refreshes the markers if the manager is no longer paused.
            UnPause(4, true);
            var chart2 = chart as SpectrumSlaveChart;
            if (chart2 != null)
                chart2.CallOnMouseMoveAfterPaint = true;
            ClearZVariables();
            zIsDown = false;
        }

        /// <summary>
        /// Returns every Z field to its idle value, with -1 as the cleared manual limits.
        /// </summary>
        private void ClearZVariables()
        {
            zIsDown = false;
            this.bandWasEnabled = false;
            this.manualScaleWasTrue = false;
            this.manualMin = -1;
            this.manualMax = -1;
            this.zoomStack = null;
            this.spectrumBandMetadataOld = null;
            this.curveGuidOld = System.Guid.Empty;
        }

        public bool ZIsDown => zIsDown;
        /// <summary>
        /// True only for the row of the curve and band number zoomed by the current Z press; false
        /// for a null row or when no band is stored.
        /// </summary>
        public bool IsZLetterBand(SpectrumBandValuesForTableExtended bandValues)
        {
            if (bandValues == null)
                return false;
            return (bandValues.CurveGuid == curveGuidOld && spectrumBandMetadataOld != null && bandValues.BandNumber == spectrumBandMetadataOld.BandNumber);
        }

        /// <summary>
        /// With selectionChanged, a held Z moves to the newly focused band. The old band's
        /// visibility is restored first, and the scale, limits and zoom stack from the first press
        /// are kept, so releasing Z returns to the state before that first press. Without
        /// selectionChanged, a repeat while Z is held is ignored.
        /// </summary>
        public void LetterZDown(bool selectionChanged)
        {
            if (zIsDown && !selectionChanged)
                return;

            // Requires the mouse inside the view, a visible table and a band table manager.
            if (!allSlavesManager.View.ContainsMouseCursor())
                return;
            if (!TableVisible)
                return;
            if (BandTableManager == null)
                return;

            if (selectionChanged && spectrumBandMetadataOld != null && curveGuidOld != System.Guid.Empty)
                EnableOrDisableBand(spectrumBandMetadataOld, curveGuidOld, bandWasEnabled);
            // The old band is forgotten before the checks below, so after an early return
            // IsZLetterBand matches no row.
            this.spectrumBandMetadataOld = null;
            this.curveGuidOld = System.Guid.Empty;

            int bandNumber;
            Guid curveGuid;
            ViewBandMetadata spectrumBandMetadata;

            // Any earlier value-axis zoom is undone before the new band is examined.
            foreach (var axis in this.AcManager.ValueAxes)
            {
                axis.ZoomUndo(true);
            }

            spectrumBandMetadata = BandTableManager.GetFocusedSpectrumBandMetadata(out bandNumber, out curveGuid);

            if (spectrumBandMetadata == null) // something went wrong
                return;
            // Each failed check returns without pausing and without setting zIsDown, so after a
            // failed first press LetterZUp does nothing.
            if (bandNumber < 0 || curveGuid == System.Guid.Empty)
                return;

            SpectrumSlaveCurve curve;
            curve = acManager.GetCurveWithId(curveGuid) as SpectrumSlaveCurve;
            if (curve == null)
                return;
            if (!curve.ShowBands)
                return;

            SpectrumSlaveCurveData data = curve.PaintData as SpectrumSlaveCurveData;
            if (data == null)
                return;
            List<BandInformation> bandsInfo = data.GetBandsInformations();
            if (bandsInfo == null)
                return;
            BandInformation bandInformation = bandsInfo.Find(x => x.Result.BandNumber == bandNumber);
            if (bandInformation == null)
                return;

            // The band needs a positive upper edge, a lower edge below the upper one and a
            // positive delta; otherwise nothing is zoomed.
            if (bandInformation.Result.Upper <= 0)
                return;
            if (bandInformation.Result.Lower >= bandInformation.Result.Upper)
                return;
            if (bandInformation.Result.Delta <= 0)
                return;
            // The band's earlier visibility is saved and a hidden band is shown, so LetterZUp can
            // hide it again.
            this.bandWasEnabled = spectrumBandMetadata.ShowBand;

            if (!this.bandWasEnabled)
            {
                EnableOrDisableBand(spectrumBandMetadata, curveGuid, true);
            }


            this.spectrumBandMetadataOld = spectrumBandMetadata;
            this.curveGuidOld = curveGuid;

            // The zoom window pads the band by half its width on each side, limited to 0 and to
            // the curve's real maximum base. Example: band 100 to 200 with maximum 1000 gives
            // width 100 and range 50 to 250; band 20 to 60 gives width 40 and range 0 to 80.
            double width = bandInformation.Result.Upper - bandInformation.Result.Lower;
            double left = Math.Max(0, bandInformation.Result.Lower - width / 2);
            double right = Math.Min(curve.GetRealMaxBase(), bandInformation.Result.Upper + width / 2);

            SpectrumSlaveChart spectrumChart = chart as SpectrumSlaveChart;
            using (Graphics g = this.CreateGraphics())
            {
                AxisBase baseAxis = this.AbManager.BaseAxis;
                // Saved only on the first press. On a selection change the values from that press
                // are kept, so release restores the original scale.
                if (!selectionChanged)
                    this.zoomStack = baseAxis.GetZoomStack();
                AbSettings abSettings = this.AbManager.CreateSettingsWithAxesSettings();
                if (!selectionChanged)
                {
                    this.manualScaleWasTrue = abSettings.manualScale;
                    this.manualMin = abSettings.manualMin.DefaultValue;
                    this.manualMax = abSettings.manualMax.DefaultValue;
                }
                // The base axis is switched to manual scale with the padded limits, then zoomed to
                // the same range and recalculated with the Graphics.
                abSettings.manualScale = true;
                abSettings.manualMin.SetStatic(left);
                abSettings.manualMax.SetStatic(right);
                SettingsActions actions = new SettingsActions(false, false);
                abManager.ApplySettings(abSettings, actions, null);

                baseAxis.ZoomByValues(left, right, true);
                this.AbManager.CalcAxes(g);

                double bandMax = GetBandMax(bandInformation, curveGuid);


                foreach (var axis in AcManager.ValueAxes)
                {
                    double upper, lower;
                    // Log and dB axes get one decade of margin on each side of the band's minimum
                    // and maximum. Example: max 5 and min 0.2 give a range from 0.02 to 50.
                    if (axis.CurrentScaleType == ScaleType.DecibelAmpl || axis.CurrentScaleType == ScaleType.Logarithmic)
                    {
                        double bandMin = GetBandMin(bandInformation, curveGuid);

                        upper = 10 * bandMax;
                        lower = bandMin / 10;

                        axis.ZoomByValues(lower, upper, true);
                    }
                    else
                    {
                        // Linear axes get 25% headroom above the band maximum and a quarter of it
                        // below zero, with the fixed constants as the smallest bounds. Example:
                        // bandMax 4 gives -1 to 5; bandMax 0 gives exactly the two constants.
                        upper = 1.25 * bandMax;
                        lower = -1 * bandMax * 0.25;

                        axis.ZoomByValues(Math.Min(lower, -1.6666666666666665e-07),
                                          Math.Max(upper, 8.333333333333332e-07)
                                          , true);
                    }
                }

                // Layout, scale-dependent layers and paint data are redone inside the same
                // Graphics scope, and the slave is then invalidated so it repaints with the zoomed
                // axes.
                var changed = new HashSet<IGraphManager>();
                LayoutManager.DoLayout(g, changed);
                UpdateScaleDependentThings();


                CalcPaintData(null, false);
                Invalidate();
            }


            OnRectZoom();
            // While paused, SourcePaintDataUpdated only stores the ids it receives, so incoming
            // data does not trigger axis or paint-data updates while the band zoom is shown;
            // LetterZUp releases this pause with the same reason value.
            Pause(4);

            if (spectrumChart != null)
                spectrumChart.CallOnMouseMoveAfterPaint = true;

            zIsDown = true;
            // The table is refreshed after the chart's repaint has been requested and just before
            // zIsDown is set.
            BandTableManager.RefreshVariableData();
        }

        public override void LetterZDown()
        {
            LetterZDown(false);
        }
        #endregion Z Letter

        #region SPACE Letter

        /// <summary>
        /// State for the Space key: the curve and band numbers emphasized, the subset whose
        /// visibility this press switched on, and whether any visibility changed. SpaceUp uses them
        /// to hide only those bands again.
        /// </summary>
        private bool spaceIsDown = false;
        public bool SpaceIsDown => spaceIsDown;
        private List<int> bandNumbersSPACE = new List<int>();
        private Guid curveGuidOldSPACE = System.Guid.Empty;
        private List<int> bandNumbersVisChangedSPACE = new List<int>();
        private bool bandsVisibilityChangedSPACE = false;


        /// <summary>
        /// True for rows of the stored curve whose band number was recorded by the current Space
        /// press; bandValues must not be null.
        /// </summary>
        public bool IsSpaceBand(SpectrumBandValuesForTableExtended bandValues)
        {
            return (bandValues.CurveGuid == curveGuidOldSPACE && bandNumbersSPACE.Contains(bandValues.BandNumber));
        }

        public override void SpaceDown()
        {
            SpaceDown(false);
        }

        private void ClearSpaceVariables()
        {
            curveGuidOldSPACE = System.Guid.Empty;
            bandNumbersSPACE.Clear();
            bandNumbersVisChangedSPACE.Clear();
            bandsVisibilityChangedSPACE = false;
        }

        /// <summary>
        /// Two paths. If the chart's tooltip points at a band and the mouse is inside the chart,
        /// that band is emphasized in the chart and focused in the table, without any change of
        /// visibility. Otherwise the band, or the band group, focused in the table is used: hidden
        /// bands are made visible and recorded so SpaceUp can hide them again, and the chart
        /// emphasizes them.
        /// </summary>
        public void SpaceDown(bool selectionChanged)
        {
            if (spaceIsDown && !selectionChanged)
                return;
            if (!allSlavesManager.View.ContainsMouseCursor())
                return;
            if (BandTableManager == null)
                return;

            bandsVisibilityChangedSPACE = false;

            Point pt = chart.PointToClient(Cursor.Position);
            SpectrumSlaveChart sc = chart as SpectrumSlaveChart;
            SpectrumSlaveChart.ChartBandMetadata bmt = sc.TooltipChartBandMetadata;
            Guid curveguid = sc.TooltipChartBandMetadataCurveGuid;
            if (bmt != null && chart.ClientRectangle.Contains(pt))
            {
                int bandNumberAka = bmt.bandMetadata.BandNumber;
                sc.VisualizeBandBetter(curveguid, bandNumberAka);

                BandTableManager.SetFocusedSpectrumBandMetadata(curveguid, bandNumberAka);
            }
            else
            {
                if (!TableVisible)
                    return;


                // On a selection change with no stored curve there is nothing to move from, so the
                // call ends. Otherwise the bands the previous press made visible are hidden again
                // before the new focus is read.
                if (selectionChanged && curveGuidOldSPACE == System.Guid.Empty)
                    return;

                if (selectionChanged)
                {
                    EnableOrDisableBand(bandNumbersVisChangedSPACE, curveGuidOldSPACE, false);
                }

                int bandNumberSelected;
                Guid curveGuidSelected;
                BandTableManager.GetFocusedSpectrumBandMetadataSupportingGroupFocus(out bandNumberSelected, out curveGuidSelected);

                // A negative band number together with a curve id selects the whole group of that
                // curve's bands; a negative number without a curve means nothing is focused.
                if (bandNumberSelected < 0 && curveGuidSelected == System.Guid.Empty)
                    return;

                bandNumbersSPACE.Clear();
                bandNumbersVisChangedSPACE.Clear();
                curveGuidOldSPACE = System.Guid.Empty;
                SpectrumSlaveCurve curve = acManager.GetCurveWithId(curveGuidSelected) as SpectrumSlaveCurve;
                if (curve != null)
                {
                    curveGuidOldSPACE = curveGuidSelected;
                    bandsVisibilityChangedSPACE = false;
                    // For a single band, a hidden band is shown through the curve and recorded in
                    // both lists.
                    if (bandNumberSelected >= 0)
                    {
                        bandNumbersSPACE.Add(bandNumberSelected);
                        if (!curve.BandIsVisible(bandNumberSelected))
                        {
                            bandNumbersVisChangedSPACE.Add(bandNumberSelected);
                            curve.VisualizeBand(true, bandNumberSelected);
                            bandsVisibilityChangedSPACE = true;
                        }
                    }
                    else
                    {
                        // For a group, every band of the curve is recorded. Hidden bands are
                        // switched on through the view's metadata, and BandsUpdated then repaints
                        // once for the whole group.
                        foreach (var metadata in View.GetSpectrumBandMetadata(curveGuidSelected))
                        {
                            bandNumbersSPACE.Add(metadata.BandNumber);
                            if (!metadata.ShowBand)
                            {
                                bandNumbersVisChangedSPACE.Add(metadata.BandNumber);
                                metadata.ShowBand = true;
                                bandsVisibilityChangedSPACE = true;
                            }
                        }

                        BandsUpdated();
                    }
                }
                // Chart emphasis follows the same split: all bands of the curve for a group, one
                // band otherwise. It runs even when the curve was not found in this slave.
                var mychart = chart as SpectrumSlaveChart;
                if (bandNumberSelected < 0)
                    mychart.VisualizeBandsBetter(curveGuidSelected);
                else
                    mychart.VisualizeBandBetter(curveGuidSelected, bandNumberSelected);
            }
            // Runs on both paths, and spaceIsDown is set on both, including the tooltip path.
            BandTableManager.RefreshVariableData();
            if (sc != null)
                sc.CallOnMouseMoveAfterPaint = true;

            spaceIsDown = true;
        }

        /// <summary>
        /// Removes the chart emphasis, hides again only the bands this press switched on, refreshes
        /// the table and resets the Space state. Ignored when Space is not held or there is no band
        /// table manager.
        /// </summary>
        public override void SpaceUp()
        {
            if (BandTableManager == null)
                return;
            if (!spaceIsDown)
                return;
            SpectrumSlaveChart myChart = chart as SpectrumSlaveChart;
            myChart.ResetVisualizingBandsBetter();

            if (bandsVisibilityChangedSPACE && bandNumbersVisChangedSPACE.Count > 0)
            {
                SpectrumSlaveCurve curve = acManager.GetCurveWithId(curveGuidOldSPACE) as SpectrumSlaveCurve;
                // The curve may no longer be present, so it is read only after this null check.
                if (curve != null)
                {
                    Guid curveId = curve.GetCurveId();
                    // Bands are hidden again through the view's metadata for single and group
                    // presses alike, and BandsUpdated then repaints once.
                    foreach (var metadata in View.GetSpectrumBandMetadata(curveId))
                    {
                        if (bandNumbersVisChangedSPACE.Contains(metadata.BandNumber))
                        {
                            metadata.ShowBand = false;
                        }
                    }

                    BandsUpdated();
                }
            }
            chart.Invalidate();
            bandsVisibilityChangedSPACE = false;

            BandTableManager.RefreshVariableData();
            if (myChart != null)
                myChart.CallOnMouseMoveAfterPaint = true;
            ClearSpaceVariables();
            spaceIsDown = false;
        }

        /// <summary>
        /// This method and the two below forward to the chart and require chart to be a
        /// SpectrumSlaveChart.
        /// </summary>
        public void VisualizeBandsBetter(Guid curveGuid)
        {
            SpectrumSlaveChart sc = chart as SpectrumSlaveChart;
            sc.VisualizeBandsBetter(curveGuid);
        }

        public void VisualizeBandBetter(Guid curveGuid, int bandNumber)
        {
            var chart2 = chart as SpectrumSlaveChart;
            chart2.VisualizeBandBetter(curveGuid, bandNumber);
        }

        public void ResetVisualizingBandsBetter()
        {
            SpectrumSlaveChart sc = chart as SpectrumSlaveChart;
            sc.ResetVisualizingBandsBetter();
        }
        #endregion SPACE Letter

        /// <summary>
        /// Starts from the peak when it is active, otherwise from the largest FFT value of the
        /// curve between the band's edges. The result is then raised to the RMS when active and to
        /// each event limit. Returns MinValue if the curve is missing, and the raw search result if
        /// no value was found. Example: inactive peak, FFT max 3, active RMS 2.5 and limits 4 and 1
        /// give 4.
        /// </summary>
        public double GetBandMax(BandInformation bandInformation, Guid curveGuid)
        {
            double bandMax = double.MinValue;
            if (bandInformation.Result.PeakActive)
            {
                bandMax = bandInformation.Result.Peak;
            }
            else
            {
                var specctrumSlaveManager = this;
                AxisValue vAxis = specctrumSlaveManager.acManager.GetFirstValueAxis();

                // look data values in band
                SpectrumSlaveCurve curve = specctrumSlaveManager.acManager.GetCurveWithId(curveGuid) as SpectrumSlaveCurve;
                if (curve == null)
                    return bandMax;
                bool bBandMaxFound;
                bandMax = curve.GetMaxFFTValue(bandInformation.Result.Lower, bandInformation.Result.Upper, out bBandMaxFound);
                if (!bBandMaxFound)
                    return bandMax;
            }
            if (bandInformation.Result.RMSActive)
            {
                bandMax = Math.Max(bandMax, bandInformation.Result.RMS);
            }
            if (bandInformation.Result.EventResults != null)
            {
                foreach (var eventValues in bandInformation.Result.EventResults)
                {
                    bandMax = Math.Max(bandMax, eventValues.Limit);
                }
            }
            return bandMax;
        }

        /// <summary>
        /// Starts from the smallest FFT value of the curve in the band, then lowers it to the RMS
        /// when active and to each event limit. Example: FFT min 0.5, RMS 0.8 and limits 0.3 and 4
        /// give 0.3. Returns MaxValue if the curve is missing. LetterZDown uses it for the lower
        /// bound of log and dB zoom.
        /// </summary>
        public double GetBandMin(BandInformation bandInformation, Guid curveGuid)
        {
            double bandMin = double.MaxValue;
            var specctrumSlaveManager = this;
            AxisValue vAxis = specctrumSlaveManager.acManager.GetFirstValueAxis();

            // look data values in band
            SpectrumSlaveCurve curve = specctrumSlaveManager.acManager.GetCurveWithId(curveGuid) as SpectrumSlaveCurve;
            if (curve == null)
                return bandMin;
            bool bBandMinFound;
            bandMin = curve.GetMinFFTValue(bandInformation.Result.Lower, bandInformation.Result.Upper, out bBandMinFound);
            if (!bBandMinFound)
                return bandMin;

            if (bandInformation.Result.RMSActive)
            {
                bandMin = Math.Min(bandMin, bandInformation.Result.RMS);
            }
            if (bandInformation.Result.EventResults != null)
            {
                foreach (var eventValues in bandInformation.Result.EventResults)
                {
                    bandMin = Math.Min(bandMin, eventValues.Limit);
                }
            }
            return bandMin;
        }

        /// <summary>
        /// enableBand is written to the metadata's ShowBand value before the metadata is passed
        /// on, so it decides whether the band is shown.
        /// </summary>
        private void EnableOrDisableBand(ViewBandMetadata spectrumBandMetadata, Guid curveGuid, bool enableBand)
        {
            spectrumBandMetadata.ShowBand = enableBand;
            View.UpdateSpectrumBandMetadata(curveGuid, spectrumBandMetadata);
        }

        /// <summary>
        /// This overload passes several band numbers at once to the view's VisualizeBands and does
        /// not touch any metadata object itself.
        /// </summary>
        private void EnableOrDisableBand(List<int> bandNumbers, Guid curveGuid, bool enableBand)
        {
            View.VisualizeBands(curveGuid, enableBand, bandNumbers);
        }

        #endregion Letter Methods

        #region IMarkerState Members

        /// <summary>
        /// Forwards to the marker manager; this manager keeps no highlighting state of its own.
        /// </summary>
        public void MarkerHighlightingChanged()
        {
            markerManager.MarkerHighlightingChanged();
        }

        #endregion

        #region IMainGraphManager Members

        /// <summary>
        /// Leaving the view releases both keys: Z first, which restores the zoom and releases the
        /// pause, then Space. Each call does nothing if its key is not held.
        /// </summary>
        public override void OnMouseLeftView()
        {
            LetterZUp();
            SpaceUp();
        }

        #endregion

        #region ISlavableGraph Members

        /// <see cref="ISlavableGraph.UpdateScaleDependentThings"/>
        public override void UpdateScaleDependentThings()
        {
            (acManager as SpectrumSlaveAcManager).BandStackLayer.Update(false);
            // The band stack layer is refreshed before the base's scale-dependent updates, the
            // same order as in PerformActions.
            base.UpdateScaleDependentThings();
        }

        #endregion

        #region Supressing GroupBoxes
        /// <see cref="SlaveGraphManager.GetSlaveDescription"/>
        public override string GetSlaveDescription()
        {
            // The description follows the view mode, spectrum slave for FFT and curve slave
            // otherwise.
            if (view.Mode == FFTView.ViewMode.FFT)
                return Resources.SpectrumSlave;
            return Resources.CurveSlave;
        }

        /// <see cref="SlaveGraphManager.GetAdditionalLegendText"/>
        public override string GetAdditionalLegendText(List<PlaceholderInstance> placeholderInstances, string placeholderText)
        {
            // Null placeholder instances give an empty string; otherwise the chart builds the text
            // from the placeholder text, this manager and the instances.
            if (placeholderInstances == null)
                return string.Empty;

            return (chart as SpectrumSlaveChart).GetSomeLabelHelp(placeholderText, this, placeholderInstances);
        }
        #endregion
    }
}
