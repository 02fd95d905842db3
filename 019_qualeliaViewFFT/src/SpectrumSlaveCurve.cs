using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace qualelia.View.FFT
{
    ///<summary>
    /// Class SpectrumSlaveCurve represents a slave curve in the spectrum window, used for plotting a single curve.
    /// Initialisation values for different settings are plain C#, they will be shadowed by settings loaded from file.
    ///</summary>
    public class SpectrumSlaveCurve : SlaveCurve
    {
        /// <summary>
        /// Constructor for a spectrum slave curve, more or less a plot with default settings
        /// </summary>
        /// <param name="slaveManager">spectrum graph manager which holds the necessary information about the spectrum window</param>
        /// <param name="settings">settings of the slave curves</param>
        public SpectrumSlaveCurve(SlaveGraphManager slaveManager, ValueSlaveCurveSettings settings)
            : base(slaveManager, settings)
        {
        }

        /// <summary>
        /// The band function as stored in the settings; RealBandCurveFunction resolves Synchro to
        /// the function of the synchronisation curve.
        /// </summary>
        public override cytaRio.Shared.Inspectra.InspectraAnalogSignalFunction BandCurveFunction { get { return this.Settings.BandFunction; } }
        public DifferenceConfig BandFunctionDifferenceConfig { get { return this.Settings.BandFunctionDifferenceConfig; } }
        public override cytaRio.Shared.Inspectra.InspectraAnalogSignalFunction RealBandCurveFunction
        {
            get
            {
                // Synchro is resolved one level only, by asking the synchronisation curve for its
                // stored band function.
                if (Settings.BandFunction == cytaRio.Shared.Inspectra.InspectraAnalogSignalFunction.Synchro)
                    return slaveManager.View.Manager.AcManager.GetSynchronizationCurve().BandCurveFunction;
                else
                    return Settings.BandFunction;
            }
        }

        /// <summary>
        /// Getter for accessing the slave settings directly as a ValueSlaveCurveSettings
        /// </summary>
        public ValueSlaveCurveSettings Settings
        {
            get { return settings as ValueSlaveCurveSettings; }
        }

        /// <summary>
        /// Getter for accessing the slave settings directly as a FFTSlaveCurveSettings. Is null when no such settings instance exists.
        /// </summary>
        public FFTSlaveCurveSettings FFTSettings
        {
            get { return settings as FFTSlaveCurveSettings; }
        }

        /// <summary>
        /// Getter for accessing the slave settings directly as a CycleSlaveCurveSettings. Is null when no such settings instance exists.
        /// </summary>
        public CycleSlaveCurveSettings CycleSettings
        {
            get { return settings as CycleSlaveCurveSettings; }
        }

        /// <summary>
        /// Returns the range of spectrum associated with the slave. 
        /// </summary>
        /// <returns></returns>
        public double GetRealMaxBase()
        {
            // In band spectrum mode the range is the band count of the matching curve, 0 when no
            // curve has this curve id.
            if (slaveManager.View.Manager.BandSpectrum)
            {
                var curve = slaveManager.View.Manager.AcManager.GetCurveWithCurveId(this.settings.CurveId);
                return curve != null ? curve.MaximumBandNumber : 0;
            }
            else
                return (settings as ValueSlaveCurveSettings)?.GetRealMaxBaseWithoutBandSpectrum() ?? 0;
        }

        public BandsAndEventsSettings BandsAndEventsSettings { get { return slaveManager.View.GetBandsAndEventsSettings(); } }
        public bool LineBandMode { get { return this.BandsAndEventsSettings.LineBandMode; } }
        public bool CollapsedBandSupported { get { return this.BandsAndEventsSettings.EnableCollapsedBands; } }
        public bool HideBands { get { return this.BandsAndEventsSettings.HideBands; } }
        public bool HighlightFeatureOnHover { get { return this.BandsAndEventsSettings.HighlightFeatureOnHover; } }
        public bool HighlightBandOnHover { get { return this.BandsAndEventsSettings.HighlightBandOnHover; } }
        /// <summary>
        /// Band overlays are suppressed while the manager shows a band spectrum, whatever the user
        /// setting says.
        /// </summary>
        public bool ShowBands { get { return this.BandsAndEventsSettings.ShowBands && !this.slaveManager.View.Manager.BandSpectrum; } }
        public bool ApplyBandColorToMainWindow { get { return this.BandsAndEventsSettings.ApplyBandColorToMainWindow && !this.slaveManager.View.Manager.BandSpectrum; } }
        public bool ApplyBandColorToSpectrum { get { return this.BandsAndEventsSettings.ApplyBandColorToSpectrum && !this.slaveManager.View.Manager.BandSpectrum; } }

        /// <summary>
        /// Update the displayed calculation results and new data. 
        /// </summary>
        public void UpdateData(ResultInformation fftInformation, ZoneData[] xZoneData, ZoneData[] yZoneData)
        {
            // Dynamic alert and alarm levels come from the band results; the zone manager zones
            // are sorted before both are merged into x segments.
            var dynamicAlertAndAlarmPreparationObjects = GetAdditionalAlertAndAlarmZones(fftInformation);
            var zoneManagerZones = new List<ZoneData>(yZoneData);
            zoneManagerZones.Sort();
            var zoneDataSegments = GetZoneDataSegmentsAvoidingOverlap(dynamicAlertAndAlarmPreparationObjects, zoneManagerZones);
            ZoneDataSegment.GetSortedZoneDataSegments(zoneDataSegments);

            SpectrumSlaveCurveData data = new SpectrumSlaveCurveData(DeltaBase, MinBase, xZoneData, zoneDataSegments, fftInformation);
            // While paused the new data is parked in pausedPaintData so the visible plot stays
            // frozen.
            if (!slaveManager.Paused)
                paintData = data;
            else
                pausedPaintData = data;
        }

        /// <summary>
        /// Calculates a number of zone data segments that don't overlap in the x axis.
        /// Each segment has a list of zone data / colors / min / max sorted and ready to be drawn.
        /// The the painter just needs the list to be drawn on top of each other.
        /// </summary>
        /// <param name="dynamicAlertAndAlarmPreparationObjects"></param>
        /// <param name="zoneManagerZones"></param>
        /// <returns></returns>
        private List<ZoneDataSegment> GetZoneDataSegmentsAvoidingOverlap(List<ZoneDataPreparationObject> dynamicAlertAndAlarmPreparationObjects, List<ZoneData> zoneManagerZones)
        {
            List<ZoneDataSegment> zoneDataSegments = new List<ZoneDataSegment>();

            #region get borders and sort
            // string borders for every possible start / end
            List<BandBorder> bandBorders = new List<BandBorder>();

            // Zone manager zones span the whole x axis, from 0 to double.MaxValue, so they are
            // active in every segment.
            foreach (var specialZoneData in zoneManagerZones)
            {
                // each zone is infinitely high
                BandBorder lower = new BandBorder();
                lower.Value = 0;
                lower.Lower = true;
                lower.PreparationObject = null;
                lower.SpecialZoneData = specialZoneData;

                BandBorder upper = new BandBorder();
                upper.Value = double.MaxValue;
                upper.Lower = false;
                upper.PreparationObject = null;
                upper.SpecialZoneData = specialZoneData;
                bandBorders.Add(lower);
                bandBorders.Add(upper);
            }

            // Each band with a dynamic level opens at its lower frequency and closes at its upper
            // frequency.
            foreach (var dynamicAlertAndAlarmPreparationObject in dynamicAlertAndAlarmPreparationObjects)
            {
                BandBorder lower = new BandBorder();
                lower.Value = dynamicAlertAndAlarmPreparationObject.LowerValue;
                lower.Lower = true;
                lower.PreparationObject = dynamicAlertAndAlarmPreparationObject;

                BandBorder upper = new BandBorder();
                upper.Value = dynamicAlertAndAlarmPreparationObject.UpperValue;
                upper.Lower = false;
                upper.PreparationObject = dynamicAlertAndAlarmPreparationObject;
                bandBorders.Add(lower);
                bandBorders.Add(upper);
            }

            // sort band edges
            bandBorders.Sort();
            #endregion

            // BandSegments where every minimum and maximum point has an assigned color
            List<BandSegment> bandSegments = new List<BandSegment>();
            // keeps track of zones currently active (the alarm and alert levels)
            List<BandBorder> activeZones = new List<BandBorder>();

            for (int i = 0; i < bandBorders.Count; i++)
            {
                BandBorder bandBorder = bandBorders[i];
                // Each pass builds the segment between the previous border and this one from the
                // zones active before this border is applied.
                BandBorder previousBandBorder = (i > 0) ? bandBorders[i - 1] : null;
                #region create band segments using active alert / alarm zones
                if (previousBandBorder != null)
                {
                    // where we currently are in between two border points, check what alert and alarm levels are active
                    double currentAlarmLevel = double.MaxValue;
                    double currentAlertLevel = double.MaxValue;

                    // storage for special zone datas, are not directly evaluated, instead put into a list and then stored and evaluated at the end
                    // will always be a much lower number of special zone data segments e.g. 1.000 active band changes compared to e.g. 8.000 total spectrum values to show
                    List<ZoneData> specialZonesActive = new List<ZoneData>();
                    foreach (BandBorder activeZone in activeZones)
                    {
                        ZoneDataPreparationObject zDPO = activeZone.PreparationObject;
                        // when we don't have special zone definitions we have dynamically calculated alert / alarm levels to deal with
                        if (zDPO != null)
                        {
                            // A negative level means the event is unset; the lowest level among
                            // overlapping bands wins.
                            if (zDPO.AlarmLevel >= 0 && zDPO.AlarmLevel < currentAlarmLevel)
                                currentAlarmLevel = zDPO.AlarmLevel;
                            if (zDPO.AlertLevel >= 0 && zDPO.AlertLevel < currentAlertLevel)
                                currentAlertLevel = zDPO.AlertLevel;
                        }
                        else
                        {
                            specialZonesActive.Add(activeZone.SpecialZoneData);
                        }
                    }

                    // Equal neighbouring borders give an empty interval, so no segment is created
                    // for it.
                    if (previousBandBorder.Value < bandBorder.Value)
                    {
                        BandSegment bandSegment = new BandSegment();
                        bandSegment.LowerValue = previousBandBorder.Value;
                        bandSegment.UpperValue = bandBorder.Value;

                        bandSegment.ZoneMinMaxAndColorList = new List<ZoneMinMaxAndColor>();

                        double firstNonMaxValue = -1;

                        // When the alarm is below the alert, the alert is dropped because the
                        // alarm band would cover it entirely.
                        if (currentAlarmLevel != double.MaxValue || currentAlertLevel != double.MaxValue)
                        {
                            if (currentAlarmLevel != double.MaxValue && currentAlertLevel != double.MaxValue && currentAlarmLevel < currentAlertLevel)
                                currentAlertLevel = double.MaxValue;

                            if (currentAlertLevel != double.MaxValue)
                            {
                                ZoneMinMaxAndColor zoneMinMaxAndColor = new ZoneMinMaxAndColor();
                                bandSegment.ZoneMinMaxAndColorList.Add(zoneMinMaxAndColor);
                                zoneMinMaxAndColor.ZoneValue = currentAlertLevel;
                                zoneMinMaxAndColor.Color = SpectrumSlaveChart.AlertColor;
                            }
                            if (currentAlarmLevel != double.MaxValue)
                            {
                                ZoneMinMaxAndColor zoneMinMaxAndColor = new ZoneMinMaxAndColor();
                                bandSegment.ZoneMinMaxAndColorList.Add(zoneMinMaxAndColor);
                                zoneMinMaxAndColor.ZoneValue = currentAlarmLevel;
                                zoneMinMaxAndColor.Color = SpectrumSlaveChart.AlarmColor;
                            }
                            
                            // Special zones are only kept if they start below the first dynamic
                            // level, so the dynamic colours stay on top. Example: alert 3, alarm 5
                            // gives firstNonMaxValue 3, so a zone with min 4 is skipped.
                            firstNonMaxValue = Math.Min(currentAlarmLevel, currentAlertLevel);
                        }

                        foreach (ZoneData specialZone in specialZonesActive)
                        {
                            // -1 marks that no dynamic level is active, and then every special
                            // zone is kept.
                            if (firstNonMaxValue == -1 || specialZone.min < firstNonMaxValue)
                            {
                                ZoneMinMaxAndColor zoneMinMaxAndColor = new ZoneMinMaxAndColor();
                                bandSegment.ZoneMinMaxAndColorList.Add(zoneMinMaxAndColor);
                                zoneMinMaxAndColor.ZoneValue = specialZone.min;
                                zoneMinMaxAndColor.Color = specialZone.color;
                            }
                        }

                        if (bandSegment.ZoneMinMaxAndColorList.Count > 0)
                        {
                            // After sorting by start value each zone ends where the next begins
                            // and the last is open to double.MaxValue. Example: starts 2 and 5
                            // give ranges 2 to 5 and 5 to MaxValue.
                            bandSegment.ZoneMinMaxAndColorList.Sort();
                            for (int j = 0; j < bandSegment.ZoneMinMaxAndColorList.Count - 1; j++)
                            {
                                bandSegment.ZoneMinMaxAndColorList[j].MaxZoneValue = bandSegment.ZoneMinMaxAndColorList[j + 1].ZoneValue;
                            }
                            var last = bandSegment.ZoneMinMaxAndColorList.Count - 1;
                            bandSegment.ZoneMinMaxAndColorList[last].MaxZoneValue = double.MaxValue;
                        }

                        bandSegments.Add(bandSegment);
                    }
                }
                #endregion


                if (bandBorder.Lower)
                {
                    activeZones.Add(bandBorder);
                }
                else
                {
                    // Zone manager borders carry a null PreparationObject, so an upper border
                    // removes the first active entry with the same reference, which for them can
                    // be any zone manager border.
                    var toRemove = activeZones.Find(bb => bb.PreparationObject == bandBorder.PreparationObject);
                    if (toRemove != null)
                    {
                        activeZones.Remove(toRemove);
                    }
                }
            }

            // A segment whose list is empty still becomes a ZoneDataSegment with an empty array.
            foreach (BandSegment bs in bandSegments)
            {
                if (bs.ZoneMinMaxAndColorList != null)
                {
                    ZoneDataSegment zoneDataSegment = new ZoneDataSegment();
                    zoneDataSegment.MinXDimension = bs.LowerValue;
                    zoneDataSegment.MaxXDimension = bs.UpperValue;
                    List<ZoneData> zoneDataList = new List<ZoneData>();
                    for (int i = 0; i < bs.ZoneMinMaxAndColorList.Count; i++)
                    {
                        double currentZoneMin = bs.ZoneMinMaxAndColorList[i].ZoneValue;
                        Color currentZoneColor = bs.ZoneMinMaxAndColorList[i].Color;
                        double currentZoneMax = bs.ZoneMinMaxAndColorList[i].MaxZoneValue;

                        ZoneData zoneData = new ZoneData(currentZoneColor, currentZoneMin, currentZoneMax, false);
                        zoneDataList.Add(zoneData);
                    }
                    zoneDataSegment.ZoneDataArray = zoneDataList.ToArray();

                    zoneDataSegments.Add(zoneDataSegment);
                }
            }

            return zoneDataSegments;
        }




        /// <summary>
        /// Builds one preparation object per visible band that has a result, carrying its monitored
        /// alert and alarm limits; -1 means none.
        /// </summary>
        public List<ZoneDataPreparationObject> GetAdditionalAlertAndAlarmZones(ResultInformation fftInformation)
        {
            List<ZoneDataPreparationObject> dynamicAlertAndAlarmPreparationObjects = new List<ZoneDataPreparationObject>();

            if (fftInformation == null || fftInformation.BandInformations == null)
                return dynamicAlertAndAlarmPreparationObjects;

            var curveSettings = slaveManager.View.GetCurveSettings(GetCurveId());
            if (curveSettings == null)
                return dynamicAlertAndAlarmPreparationObjects;

            var bandsAndEventsSettings = slaveManager.View.GetBandsAndEventsSettings();

            // for each result calculate max alarm and max alert, respectively convert from none / high / low value to literal value considering whether the alertZonesMin in as Ratio or absolute
            foreach (var resall in fftInformation.BandInformations)
            {
                // find the metadata for this band to get event info
                ViewBandMetadata banddata = null;
                // When several metadata entries share a band number the last one is used; the same
                // holds for events below.
                foreach (var m in curveSettings.BandMetadata)
                {
                    if (m.BandNumber == resall.Result.BandNumber)
                    {
                        banddata = m;
                    }
                }

                if (banddata != null)
                {
                    if (banddata.ShowBand)
                    {
                        if (bandsAndEventsSettings.ShowAdditionalPeakAlertZones || bandsAndEventsSettings.ShowAdditionalPeakAlarmZones)
                        {
                            if (!resall.NoResultAndNotHoldingValues)
                            {
                                var preparationObject = new ZoneDataPreparationObject();
                                preparationObject.LowerValue = resall.Result.Lower;
                                preparationObject.UpperValue = resall.Result.Upper;

                                foreach (cytaRio.Shared.Inspectra.EventResult evRes in resall.Result.EventResults)
                                {
                                    ViewBandEventMetadata eventdata = null;
                                    foreach (ViewBandEventMetadata ev in banddata.BandEventMetadata)
                                    {
                                        if (ev.EventNumber == evRes.EventNumber)
                                        {
                                            eventdata = ev;
                                        }
                                    }

                                    if (eventdata != null)
                                    {
                                        bool wantsAlarm = eventdata.Type == cytaRio.Shared.Inspectra.BandEventType.ALARM;
                                        bool wantsAlert = eventdata.Type == cytaRio.Shared.Inspectra.BandEventType.Alert;
                                        // is this event an alarm or alert event marked to monitor, is the band overall active?
                                        if (((wantsAlarm && bandsAndEventsSettings.ShowAlarmsOrUpper) || (wantsAlert && bandsAndEventsSettings.ShowAlertsOrLower))
                                            && eventdata.ToMonitor == cytaRio.Shared.Inspectra.InspectraToMonitor.Peak
                                            && resall.Result.PeakActive)
                                        {
                                            // get the alert and alarm level values
                                            if (eventdata.Type == cytaRio.Shared.Inspectra.BandEventType.ALARM && bandsAndEventsSettings.ShowAdditionalPeakAlarmZones)
                                            {
                                                preparationObject.AlarmLevel = evRes.Limit;
                                            }
                                            else if (eventdata.Type == cytaRio.Shared.Inspectra.BandEventType.Alert && bandsAndEventsSettings.ShowAdditionalPeakAlertZones)
                                            {
                                                preparationObject.AlertLevel = evRes.Limit;
                                            }
                                        }
                                    }
                                }

                                // Bands with neither level are dropped; an alert above the alarm
                                // is cleared so the alarm takes precedence.
                                if (preparationObject.AlertLevel != -1 || preparationObject.AlarmLevel != -1)
                                {
                                    if (preparationObject.AlertLevel != -1 && preparationObject.AlarmLevel != -1 && preparationObject.AlertLevel > preparationObject.AlarmLevel) // safeguard against alert level being higher than alarm level
                                        preparationObject.AlertLevel = -1;
                                    dynamicAlertAndAlarmPreparationObjects.Add(preparationObject);
                                }
                            }
                        }
                    }
                }
            }

            return dynamicAlertAndAlarmPreparationObjects;
        }

        public override void ApplySettings(SlaveCurveSettings newSettings, SettingsActions actions)
        {
            // Settings are cloned so later changes to the caller's object do not leak into this
            // curve.
            SlaveCurveSettings oldSettings = settings;
            settings = newSettings.Clone();
            bool dataChanged = oldSettings.DataId != Settings.DataId || oldSettings.InspectraId != Settings.InspectraId || oldSettings.AdvanceId != Settings.AdvanceId;
            FFTSlaveCurveSettings newFFTSettings = FFTSettings;
            FFTSlaveCurveSettings oldFFTSettings = oldSettings as FFTSlaveCurveSettings;
            if (newFFTSettings != null)
            {
                // Input mode and start length are written into the stored clone, not into the
                // caller's settings object.
                newFFTSettings.CalculationSettings.InputMode = slaveManager.View.GetInputMode();
                newFFTSettings.CalculationSettings.StartLength = slaveManager.View.GetStartLength(settings.CurveId);
                dataChanged = dataChanged || oldFFTSettings == null || oldFFTSettings.CalculationSettings.InputMode != FFTSettings.CalculationSettings.InputMode;
                // Any input mode other than Time always counts as a data change and forces a
                // recalculation.
                dataChanged = dataChanged || FFTSettings.CalculationSettings.InputMode != qualelia.FFT.Managed.FFTInputMode.Time;
            }
            if (dataChanged)
            {
                actions.calcPaintData = true;
                actions.invalidateChart = true;
            }
            ApplySettingsCommon(newSettings, oldSettings, actions);
        }

        public void ApplyBandFunctionSettings(ValueSlaveCurveSettings newSettings, SettingsActions actions)
        {
            if (Settings.BandFunction != newSettings.BandFunction)
            {
                Settings.BandFunction = newSettings.BandFunction;
                actions.calcPaintData = true;
                // A band function change invalidates all stored data, not only the painted data.
                actions.clearAllData = true;
            }
        }

        public bool BandIsVisible(int bandNumber)
        {
            return slaveManager.View.BandIsVisible(GetCurveId(), bandNumber);
        }

        public void VisualizeBand(bool visible, int bandNumber)
        {
            slaveManager.View.VisualizeBand(GetCurveId(), visible, bandNumber);
        }

        /// <summary>
        /// Returns the maximum value of the painted data between the given bounds
        /// </summary>
        public double GetMaxFFTValue(double lowerBound, double upperBound, out bool ok)
        {
            double max = double.MinValue;
            ok = false;
            // When there is no data or DeltaBase is not positive, double.MinValue is returned with
            // ok false.
            if (paintData == null)
                return max;
            if (paintData.GetDataLength() <= 0)
                return max;
            double deltaBase = settings.DeltaBase;
            if (deltaBase <= 0)
                return max;

            int indexLow = -1;
            int indexUpp = -1;
            GetLowerAndUpperIndices(lowerBound, upperBound, deltaBase, out indexLow, out indexUpp);
            double[] data = paintData.GetData();
            for (int i = indexLow; i <= indexUpp; i++)
            {
                max = Math.Max(max, data[i]);
            }
            if (max != double.MinValue)
                ok = true;
            return max;
        }

        /// <summary>
        /// Returns the minimum value of the painted data between the given bounds
        /// </summary>
        public double GetMinFFTValue(double lowerBound, double upperBound, out bool ok)
        {
            // When there is no data or DeltaBase is not positive, double.MaxValue is returned with
            // ok false.
            double min = double.MaxValue;
            ok = false;
            if (paintData == null)
                return min;
            if (paintData.GetDataLength() <= 0)
                return min;
            double deltaBase = settings.DeltaBase;
            if (deltaBase <= 0)
                return min;

            int indexLow = -1;
            int indexUpp = -1;
            GetLowerAndUpperIndices(lowerBound, upperBound, deltaBase, out indexLow, out indexUpp);
            double[] data = paintData.GetData();
            for (int i = indexLow; i <= indexUpp; i++)
            {
                min = Math.Min(min, data[i]);
            }
            if (min != double.MaxValue)
                ok = true;
            return min;
        }

        private void GetLowerAndUpperIndices(double lowerBound, double upperBound, double deltaBase, out int indexLow, out int indexUpp)
        {
            // The lower index rounds up and the upper rounds down, so only samples inside the
            // bounds count. Example: bounds 2.5 to 7.5 with delta 1 give indices 3 to 7. Both are
            // clamped to the data, so bounds entirely outside still read one edge sample.
            indexLow = (int)Math.Ceiling(lowerBound / deltaBase);
            if (indexLow < 0)
                indexLow = 0;
            if (indexLow >= paintData.GetDataLength())
                indexLow = paintData.GetDataLength() - 1;

            indexUpp = (int)Math.Floor(upperBound / deltaBase);
            if (indexUpp < 0)
                indexUpp = 0;
            if (indexUpp >= paintData.GetDataLength())
                indexUpp = paintData.GetDataLength() - 1;
        }

        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            base.SaveToXml(xmlOut);
        }

        public static SpectrumSlaveCurve LoadFromXml(SlaveGraphManager manager, XmlNode node)
        {
            ValueSlaveCurveSettings settings;
            if (manager.View.Mode == FFTView.ViewMode.FFT)
                settings = FFTSlaveCurveSettings.LoadFromXml(node);
            else
                settings = CycleSlaveCurveSettings.LoadFromXml(node);

            return new SpectrumSlaveCurve(manager, settings);
        }

        private class ZoneMinMaxAndColor : IComparable<ZoneMinMaxAndColor>
        {
            public double ZoneValue;
            public double MaxZoneValue;
            public Color Color;

            public int CompareTo(ZoneMinMaxAndColor obj)
            {
                return this.ZoneValue.CompareTo(obj.ZoneValue);
            }
        }

        private class BandSegment
        {
            public double LowerValue;
            public double UpperValue;

            // sorted list of zone colours each with borders from min and max
            public List<ZoneMinMaxAndColor> ZoneMinMaxAndColorList = null;
        }

        private class BandBorder : IComparable<BandBorder>
        {
            /// <summary>
            /// special value for this comparable, e.g. band / zone beginning or end / edge
            /// </summary>
            public double Value;

            /// <summary>
            /// true for the lower alert / alarm border, false for the upper
            /// </summary>
            public bool Lower;

            /// <summary>
            /// reference to preparation object
            /// </summary>
            public ZoneDataPreparationObject PreparationObject;

            /// <summary>
            /// if the zone was defined in zone manager, the zone data is stored here 
            /// </summary>
            public ZoneData SpecialZoneData;

            /// <summary>
            /// sorted descending first by ascending value then by descending bool
            /// </summary>
            public int CompareTo(BandBorder other)
            {
                // Equal values order lower borders first so a band opens before another one closes
                // at the same point.
                int comparison = this.Value.CompareTo(other.Value);
                if (comparison == 0)
                {
                    if (this.Lower && !other.Lower)
                        return -1;
                    if (!this.Lower && other.Lower)
                        return 1;

                    return 0; 
                }
                return comparison;
            }
        }

        /// <summary>
        /// -1 in AlertLevel or AlarmLevel means no level was set.
        /// </summary>
        public class ZoneDataPreparationObject
        {
            public ZoneDataPreparationObject()
            {
            }

            public double LowerValue;
            public double UpperValue;
            public double AlertLevel = -1;
            public double AlarmLevel = -1;
        }

        private enum Importance
        {
            Normal = 0,
            Alert = 1,
            Alarm = 2,
        }

    }
}
