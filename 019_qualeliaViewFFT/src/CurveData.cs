/*
 * Holds one FFT result together with its band, combination and marker lists, X and Y zone arrays
 * and per-channel averaged values, and serves them through read-only accessors. Averaged channel
 * values are looked up by position in three parallel lists (channel ids, values, valid flags), and
 * ResetSpeedAndSidebandOffset empties all three together. Zone segments are built from the Y zones
 * in the constructor. When automatic color bands are enabled, they are rebuilt on demand, and the
 * color scheme, value scale and band count are remembered so an unchanged request skips the
 * rebuild. Band curve data is produced by CurveDataConverter and kept in two cache slots, so two
 * different band curve requests can alternate without being recomputed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.FFT.Managed;
using qualelia.Client.Data;
using Inspectra = cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
	/// <summary>
	/// Contains the curvedata of the curve.
	/// </summary>
	public class CurveData : ICurveDataMain, ICurveData
	{
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveData"/> class.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="bandInformations">The band informations.</param>
        /// <param name="markerInformations">The non linked marker informations in order of period number</param>
        /// <param name="linkedMarkerInformations">The linked marker informations in order of period number per Inspectra module number</param>
        /// <param name="currentZonesX">The current zones in X range.</param>
        /// <param name="currentZonesY">The current zones in Y range.</param>
        /// <param name="deltaBase">The base value difference between 2 points.</param>
        public CurveData(FFTResult result, List<BandInformation> bandInformations, List<CombinationInformation> combinationInformations, List<MarkerInformation> markerInformations, Dictionary<string, Dictionary<int, MarkerInformation>> linkedMarkerInformations, double deltaBase, double minBase, ZoneData[] currentZonesX, ZoneData[] currentZonesY, List<string> channelIdList, List<double> valueList, List<bool> validList)
        {
            this.result = result;
            this.deltaBase = deltaBase;
            this.minBase = minBase;

            this.xZones = currentZonesX;
            this.yZones = currentZonesY;
            // InitZoneDataSegments reads yZones, so the Y zones must be assigned before this call.
            // It also resets the automatic-band cache keys, so the first colored request always
            // rebuilds.
            InitZoneDataSegments();
            this.bandInformations = bandInformations;
            this.combinationInformations = combinationInformations;
            this.markerInformations = markerInformations;
            this.linkedMarkerInformations = linkedMarkerInformations;
            // The three lists are stored as references, not copies, and are parallel: the same
            // index in each describes one channel. Clearing them through
            // ResetSpeedAndSidebandOffset also clears the lists the caller passed in.
            this.channelIdList = channelIdList;
            this.valuesList = valueList;
            this.validList = validList;
        }

        #endregion
        /// <summary>
        /// All three parallel lists are emptied together so their indices stay aligned. Afterwards
        /// GetAveragedValue returns double.MinValue and GetHasValidValue returns false for every
        /// channel.
        /// </summary>
        public void ResetSpeedAndSidebandOffset()
        {
            channelIdList.Clear();
            valuesList.Clear();
            validList.Clear();
        }
        #region Public ICurveData

        public TimeInformation[] TimeInformations
        {
            get
            {
                return result.TimeInformations;
            }
        }

        public TimeRange TimeRange
        {
            get
            {
                // A new TimeRange is built on every read from the result's low and high
                // timestamps.
                return new TimeRange(result.LowTimeStamp, result.HighTimeStamp);
            }
        }

        public long CenterTime
        {
            get
            {
                // This is an integer midpoint, so it truncates: timestamps 10 and 15 give 12.
                return (result.LowTimeStamp + result.HighTimeStamp) / 2;
            }
        }

        public double GetAveragedValue(string channelId)
        {
            // The lookup is a linear search by position in channelIdList, and the value comes from
            // the same index in valuesList. If a channel id appears twice, the first occurrence is
            // used.
            int ind = channelIdList.IndexOf(channelId);
            if(ind >= 0)
            {
                return valuesList[ind];
            }
            // double.MinValue marks an unknown channel, so callers must tell it apart from a real
            // average.
            return double.MinValue;
        }

        /// <summary>
        /// Looks up the module id first, then the marker number, in the nested dictionaries and
        /// returns that marker's Freq. It returns double.MinValue when the outer dictionary is null
        /// or either key is missing.
        /// </summary>
        public double GetAveragedLinkedMarkerValue(string inspectraModuleId, int markerNumber)
        {
            if (linkedMarkerInformations != null)
            {

                Dictionary<int, MarkerInformation> dict = null;
                if (linkedMarkerInformations.TryGetValue(inspectraModuleId, out dict))
                {
                    MarkerInformation info = null;
                    if (dict.TryGetValue(markerNumber, out info))
                    {
                        return info.Result.Freq;
                    }
                }
            }
            return double.MinValue;
        }

        public double GetAveragedNonLinkedMarkerValue(int markerNumber)
        {
            if (markerInformations != null)
            {
                // Find returns the first marker whose result number matches, so if marker numbers
                // repeat, the earliest entry in the list wins.
                MarkerInformation info = markerInformations.Find(
                    delegate (MarkerInformation x)
                    {
                        return (x.Result.MarkerNumber == markerNumber);
                    }
                );

                if (info != null)
                {
                    return info.Result.Freq;
                }
            }
            return double.MinValue;
        }

        public bool GetHasValidValue(string channelId)
        {
            // Uses the same index lookup as GetAveragedValue; an unknown channel gives false
            // rather than an error.
            int ind = channelIdList.IndexOf(channelId);
            if (ind >= 0)
            {
                return validList[ind];
            }
            return false;
        }

        public List<BandInformation> BandInformations
        {
            get
            {
                return bandInformations;
            }
        }

		public List<CombinationInformation> CombinationInformations
		{
			get
			{
				return combinationInformations;
			}
		}

		public double GetFirstBaseValue()
        {
            return minBase;
        }

        public double GetDeltaBase()
        {
            return deltaBase;
        }

        public ZoneData[] ZonesX
        {
            get
            {
                return xZones;
            }
        }

        /// <summary>
        /// Returns the Y zones exactly as passed to the constructor, not the automatic bands that
        /// GetZoneSegments may build.
        /// </summary>
        public ZoneData[] ZoneManagerOnlyYZones
        {
            get
            {
                return yZones;
            }
        }

        /// <summary>
        /// Returns the cached list itself rather than a copy, unlike the overload below. If the
        /// overload last built automatic bands, this list holds those bands.
        /// </summary>
        public List<ZoneDataSegment> GetZoneSegments()
        {
            return cachedZoneDataSegments;
        }

        /// <summary>
        /// A null scheme and scale with zero bands can never match a real request, so the next
        /// automatic-band call always rebuilds.
        /// </summary>
        void InitZoneDataSegments()
        {
            this.cachedZoneDataSegments_colorScheme = null;
            this.cachedZoneDataSegments_valueScale = null;
            this.cachedZoneDataSegments_nrZones = 0;
            this.cachedZoneDataSegments = ZoneDataSegment.GetSortedZoneDataSegments(yZones);
        }

        public List<ZoneDataSegment> GetZoneSegments(ColorManager colorManager, ScaleDouble valueScale)
        {
            // In manual mode the segments come from the Y zones.
            if (colorManager.Settings.EnableAutomaticColorBands == false)
            {
                // A non-null cached scheme means the cache currently holds automatic bands, so it
                // is rebuilt from the Y zones before being returned.
                if (cachedZoneDataSegments_colorScheme != null)
                {
                    InitZoneDataSegments();
                }
                // A copy is returned so callers cannot change the cached list.
                return new List<ZoneDataSegment>(cachedZoneDataSegments);
            }
            else
            {
                // Without a color scheme or a value scale no bands can be computed, so whatever is
                // currently cached is returned.
                if (colorManager.Settings.CurrentColorScheme == null || valueScale == null)
                {
                    return new List<ZoneDataSegment>(cachedZoneDataSegments);
                }
                int nrZones = colorManager.Settings.NrAutomaticColorBands;
                // The cache is reused only when the scheme, the scale and the band count all match
                // the ones used for the last build.
                if (colorManager.Settings.CurrentColorScheme.EqualsNotOverride(cachedZoneDataSegments_colorScheme)
                    && valueScale.EqualsNotOverride(cachedZoneDataSegments_valueScale)
                    && nrZones == cachedZoneDataSegments_nrZones)
                {
                    return new List<ZoneDataSegment>(cachedZoneDataSegments);
                }
                double min = valueScale.Min;
                double max = valueScale.Max;
                // The bands split the scale into equal widths. For example, min 0, max 10 and 4
                // bands give an interval of 2.5 and the bands 0–2.5, 2.5–5, 5–7.5 and 7.5–10.
                // Math.Max keeps the width at least double.Epsilon when max is not above min.
                double interval = Math.Max(double.Epsilon, (max - min) / nrZones);

                // The color range is refreshed before any color is sampled.
                colorManager.UpdateColorRange();
                List<ZoneData> zones = new List<ZoneData>();
                for (int i = 0; i < nrZones; i++)
                {
                    // Each color is sampled at the fraction i/nrZones. With 4 bands the fractions
                    // are 0, 0.25, 0.5 and 0.75, so the end of the range at 1.0 is never sampled.
                    int c = colorManager.GetColor(((double)i) / nrZones);
                    ZoneData zone = new ZoneData(Color.FromArgb(c), min + i * interval, min + (i + 1) * interval, false);
                    zones.Add(zone);
                }
                // The inputs are stored as the new cache keys; the scale is kept as the same
                // object that was passed in.
                cachedZoneDataSegments_colorScheme = colorManager.Settings.CurrentColorScheme;
                cachedZoneDataSegments_valueScale = valueScale;
                cachedZoneDataSegments_nrZones = nrZones;
                cachedZoneDataSegments = ZoneDataSegment.GetSortedZoneDataSegments(zones.ToArray());
                return new List<ZoneDataSegment>(cachedZoneDataSegments);
            }
        }

        /// <summary>
        /// With true, the stored array itself is returned. With false, a new array holds only the
        /// zones whose Inspectra flag is false, in their original order.
        /// </summary>
        public ZoneData[] GetZonesX(bool includeInspectraZones)
        {
            if (includeInspectraZones)
            {
                return xZones;
            }

            List<ZoneData> zones = new List<ZoneData>();
            for (int i = 0; i < xZones.Length; i++)
            {
                if (!xZones[i].Inspectra)
                {
                    zones.Add(xZones[i]);
                }
            }
            return zones.ToArray();
        }

        /// <summary>
        /// Requests that are not band curves return the FFT result's data array directly and bypass
        /// both cache slots.
        /// </summary>
        public double[] GetData(bool bBandCurve, Inspectra.InspectraAnalogSignalFunction bandCurveFunction, DifferenceConfig dc, Inspectra.InspectraEventMode eventMode, Inspectra.InspectraTeachReferenceForLimits referenceForLimits)
        {
            if (!bBandCurve)
            {
                return result.Data;
            }
            // NO_BAND_CURVE gives a zero-filled array with one entry per band. This value also
            // marks an empty cache slot, so it must never be stored in a slot.
            if (bandCurveFunction == Inspectra.InspectraAnalogSignalFunction.NO_BAND_CURVE)
            {
                return new double[GetDataLength(true)];
            }
            // Two cache slots are kept, keyed by function, difference config, event mode and
            // reference for limits; the first slot is filled once, and every later miss overwrites
            // the second.
            if (cachedBandCurveFunction1 == bandCurveFunction && dc.EqualsNotOverride(dc1)
                && Equals(cachedEventMode1, eventMode) && Equals(cachedReferenceForLimits1, referenceForLimits))
            {
                return cachedBandCurveData1;
            }
            if (cachedBandCurveFunction2 == bandCurveFunction && dc.EqualsNotOverride(dc2)
                && Equals(cachedEventMode2, eventMode) && Equals(cachedReferenceForLimits2, referenceForLimits))
            {
                return cachedBandCurveData2;
            }

            // A null band list gives an empty array, and nothing is cached, so the next call
            // checks again.
            if (bandInformations == null)
            {
                return new double[0];
            }
            double[] data;
            if (dc.Enable)
            {
                // Band curves with difference curve
                data = CurveDataConverter.ConvertWithDifferenceCurve(bandInformations, bandCurveFunction, dc, eventMode, referenceForLimits);
            }
            else
            {
                // Band curves without difference curve
                data = CurveDataConverter.ConvertWithoutDifferenceCurve(bandInformations, bandCurveFunction);
            }
            // Slot 1 starts empty because its function field is initialised to NO_BAND_CURVE. Once
            // filled, it is never replaced, and every later cache miss overwrites slot 2.
            if (cachedBandCurveFunction1 == Inspectra.InspectraAnalogSignalFunction.NO_BAND_CURVE)
            {
                cachedBandCurveFunction1 = bandCurveFunction;
                cachedBandCurveData1 = data;
                // The config is cloned so that later changes to the caller's object cannot alter
                // the cache key.
                dc1 = dc.Clone();
                cachedEventMode1 = eventMode;
                cachedReferenceForLimits1 = referenceForLimits;
            }
            else
            {
                cachedBandCurveFunction2 = bandCurveFunction;
                cachedBandCurveData2 = data;
                dc2 = dc.Clone();
                cachedEventMode2 = eventMode;
                cachedReferenceForLimits2 = referenceForLimits;
            }
            return data;
        }

        /// <summary>
        /// For band curves the length is the band count, which is also the length of the
        /// zero-filled array that GetData returns for NO_BAND_CURVE.
        /// </summary>
        public int GetDataLength(bool bBandCurve)
        {
            if (!bBandCurve)
            {
                return result.Data.Length;
            }
            return bandInformations == null ? 0 : bandInformations.Count;
        }

        private FFTResult result;

        private double deltaBase;
        private double minBase;
        private ZoneData[] xZones, yZones;  // bitmap coordinates
        private List<ZoneDataSegment> cachedZoneDataSegments;
        private List<BandInformation> bandInformations;
		private List<CombinationInformation> combinationInformations;
		private List<MarkerInformation> markerInformations;
        private Dictionary<string, Dictionary<int, MarkerInformation>> linkedMarkerInformations;

        private List<string> channelIdList;
        private List<double> valuesList;
        private List<bool> validList;

        private ColorScheme cachedZoneDataSegments_colorScheme;
        private ScaleDouble cachedZoneDataSegments_valueScale;
        private int cachedZoneDataSegments_nrZones;
        /// <summary>
        /// NO_BAND_CURVE here marks the slot as empty until GetData fills it.
        /// </summary>
        private Inspectra.InspectraAnalogSignalFunction cachedBandCurveFunction1 = Inspectra.InspectraAnalogSignalFunction.NO_BAND_CURVE;
        private Inspectra.InspectraAnalogSignalFunction cachedBandCurveFunction2 = Inspectra.InspectraAnalogSignalFunction.NO_BAND_CURVE;
        private double[] cachedBandCurveData1;
        private double[] cachedBandCurveData2;
        private DifferenceConfig dc1;
        private DifferenceConfig dc2;
        private Inspectra.InspectraEventMode cachedEventMode1;
        private Inspectra.InspectraEventMode cachedEventMode2;
        private Inspectra.InspectraTeachReferenceForLimits cachedReferenceForLimits1;
        private Inspectra.InspectraTeachReferenceForLimits cachedReferenceForLimits2;
        #endregion
    }
}
