/*
 * Builds the per-curve signal data for a diagram. CurveData takes raw values, optional phases and
 * their curve entries, drops NaN values, and orders the rest by each entry's relative position,
 * optionally led by a THD value at position -1. Its constructor also sorts the limit zone lists it
 * is given and trims lower zones that reach the lowest upper zone, then keeps a clone of the axis
 * tick list. HarmonicGridRow holds one fixed-size row of values for a tick, and
 * CurveStyleConverter maps between the old and current curve style enums.
 */
using System;
using System.Collections.Generic;

namespace FlexibleDiagram
{
    // class which saves the content of the columns of the harmonic table
    // containing the actually used harmonic, values(according value list)
    // and the related curve entry index
    class HarmonicGridRow
    {
        //saves all values
        double[] values;
        DoubleTick tick;
        public HarmonicGridRow(DoubleTick tick)
        {
            // The row always has HarmonicGrid.MaxNrValueColumns slots, and GetValue and SetValue
            // guard their index against this length.
            values = new double[HarmonicGrid.MaxNrValueColumns];
            this.tick = tick;
        }
        public int Harmonic
        {
            get { return (int)tick.Harmonic; }
        }
        public DoubleTick Tick
        {
            get { return tick; }
        }
        public double GetValue(int valueNr)
        {
            // An out-of-range index gives NaN instead of throwing, so GetValue(-1) returns NaN.
            if ((valueNr >= 0) && (valueNr < values.Length))
                return values[valueNr];
            else
                return double.NaN;
        }
        public void SetValue(int valueNr, double val)
        {
            // An out-of-range write is ignored without any signal to the caller.
            if ((valueNr < 0) || (valueNr >= values.Length)) return;
            values[valueNr] = val;
        }
    }

    class CurveStyleConverter
    {
        public static CurveStyle ToCurveStyle(OldCurveStyle oldCurveStyle)
        {
            switch (oldCurveStyle)
            {
                // Function Bars was included in the lines, as it is the same
                case OldCurveStyle.Bars:
                case OldCurveStyle.Lines:
                    return CurveStyle.Bars;
                case OldCurveStyle.Dots:
                    return CurveStyle.Dots;
                // Any other old style, Curve included, becomes CurveStyle.Curve.
                default:
                    return CurveStyle.Curve;
            }
        }

        public static OldCurveStyle ToOldCurveStyle(CurveStyle curveStyle)
        {
            switch (curveStyle)
            {
                case CurveStyle.Bars:
                    return OldCurveStyle.Bars;
                case CurveStyle.Dots:
                    return OldCurveStyle.Dots;
                // Every style other than Bars and Dots maps to OldCurveStyle.Curve.
                default:
                    return OldCurveStyle.Curve;
            }
        }
    }

    class CurveData
    {
        List<double> signalData;
        List<double> signalPhaseData;
        // this data contains the relative position of signals without THD!!!!
        List<double> signalRelativePosition;
        double thdValue;
        // I changed to List, just for better indexing
        List<ZoneData> upperLimitZoneData;
        List<ZoneData> lowerLimitZoneData;
        DoubleTickList ticklist;

        public CurveData(List<double> data, List<double> phaseData, double thd, bool bShowTHDTickValue,List<CurveEntry> curveEntries, List<ZoneData> upperLimitZoneData, List<ZoneData> lowerLimitZoneData,DoubleTickList axisBaseTicklist)
        {
            // These are the caller's list objects, so the sorting and trimming in CheckZoneData
            // changes them for the caller too.
            this.upperLimitZoneData = upperLimitZoneData;
            this.lowerLimitZoneData = lowerLimitZoneData;
            
            // Must run after both zone fields are assigned, because it works on the fields.
            CheckZoneData();

            // Keeps a Clone of the axis tick list rather than holding the caller's reference.
            ticklist = axisBaseTicklist.Clone();
            
            signalData = new List<double>();
            signalPhaseData = new List<double>();
            signalRelativePosition = new List<double>();

            
            thdValue = thd;
            
            // On a count mismatch the signal lists stay empty, while the zones, the tick list and
            // thdValue are already set.
            if (data.Count != curveEntries.Count)
                                return;

            // Phases are used only when there is one per value; otherwise SignalsPhaseData stays
            // empty.
            bool bDataContainsPhase = (data.Count == phaseData.Count);


            // add thd datatick to list
            if ((!double.IsNaN(thdValue)) & bShowTHDTickValue)
            {
                // THD is added before the sort and is not part of it, so it stays at index 0 with
                // position -1.0 and, when phases are present, phase 0.0.
                signalData.Add(thdValue);
                if (bDataContainsPhase)
                    signalPhaseData.Add(0.0);
                signalRelativePosition.Add(-1.0);
            }

            // sort signal data entries according their relative position
            if (bDataContainsPhase)
            {
                List<Tuple<double, double, double>> data_list = new List<Tuple<double, double, double>>();
                for (int i = 0; i < data.Count; i++)
                {
                    // A NaN value is skipped together with its phase and position, so the result
                    // can be shorter than the input.
                    if (!double.IsNaN(data[i]))
                        data_list.Add(new Tuple<double, double, double>(data[i],phaseData[i], curveEntries[i].SignalRelativePosition));
                }

                // Orders by relative position. For example, values a, b, c at positions 2, 0, 1
                // come out as b, c, a. List.Sort is not stable, so equal positions may come out in
                // any order.
                data_list.Sort((x, y) => x.Item3.CompareTo(y.Item3));

                for (int i = 0; i < data_list.Count; i++)
                {
                    signalData.Add(data_list[i].Item1);
                    signalPhaseData.Add(data_list[i].Item2);
                    signalRelativePosition.Add(data_list[i].Item3);
                }
            }
            
            else
            {
                                
                List<Tuple<double, double>> data_list = new List<Tuple<double, double> >();
                for (int i = 0; i < data.Count; i++)
                {
                    if (!double.IsNaN(data[i]))
                        data_list.Add(new Tuple<double, double >(data[i], curveEntries[i].SignalRelativePosition));
                }

                // Same ordering as the phase branch, with no phase list filled.
                data_list.Sort((x, y) => x.Item2.CompareTo(y.Item2));

                for (int i = 0; i < data_list.Count; i++)
                {
                    signalData.Add(data_list[i].Item1);
                    signalRelativePosition.Add(data_list[i].Item2);
                }
            }
        }

        public double GetTHDValue()
        {
            return thdValue;
        }

        /// <summary>
        /// Sorts both lists with ZoneData's own comparison. The trim then treats the first upper
        /// zone as the lowest and the last lower zone as the highest.
        /// </summary>
        private void CheckZoneData()
        {
            // sort Zonedata lists
            upperLimitZoneData.Sort();
            lowerLimitZoneData.Sort();
            // as we do not claim that the limitzone has to be greater or equal than the lower zone
            // we should remove lower zones which are greater than the lowest upper zone
            if (upperLimitZoneData.Count > 0)
            {
                double lowestUpperLimit = upperLimitZoneData[0].Limit;

                // For example, with upper limits 10 and 20 and lower limits 5, 10 and 12, first 12
                // and then 10 are removed because they are greater than or equal to 10, which
                // leaves 5. The loop stops at the first lower zone below the limit or when the
                // list is empty.
                while((lowerLimitZoneData.Count > 0) && (lowerLimitZoneData[lowerLimitZoneData.Count - 1].Limit >= lowestUpperLimit))
                {
                    lowerLimitZoneData.RemoveAt(lowerLimitZoneData.Count - 1);
                }
            }
        }

        public List<double> SignalsData
        {
            get { return signalData; }
        }

        public List<double> SignalsPhaseData
        { get { return signalPhaseData; } }
        public List<double> SignalRelativePosition
        {
            get { return signalRelativePosition; }
            // The setter replaces the list without changing SignalsData or SignalsPhaseData.
            set { signalRelativePosition = value; }
        }
        public List<ZoneData> LowerLimitZoneData
        {
            get { return lowerLimitZoneData; }
        }
        public List<ZoneData> UpperLimitZoneData
        {
            get { return upperLimitZoneData; }
        }

        public DoubleTickList Ticklist
        {
            get { return ticklist; }
        }
    }
}
