/*
 * Computes the division lines and labels for a graph's time axis and holds the visible time window
 * that dragging and zooming move. ScaleTime stores the window as a right-end reference timestamp
 * in server time plus a span. CreateDivisions converts that reference to local time and has
 * TimeTickCalculator pick a tick spacing, a first tick and a label format from the span. It then
 * steps leftwards one tick at a time, placing a labelled division at each pixel position.
 * TimeTickCalculator keeps its choice in fields, so FormatValue and Round follow the most recent
 * CalculateTicks call. Server/local conversion tries a chain of time synchronizers taken from the
 * graph manager or the default view host.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using qualelia.Client.Scale;
using qualelia.Client.View;
using qualelia.Client.Data;

using IXMLHelper = qualelia.View.Utility.XmlHelper;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// Handles the ticks for a time axis
    /// </summary>
    public class TimeTickCalculator
    {
        #region Fields
        /// <summary>
        /// The precision of 1, e.g. if 5 then precision for 1/100000 (10^-5) is needed.
        /// </summary>
        private int basePrecision;

        /// <summary>
        /// Local time of the rightmost division at or before the reference; CreateDivisions steps
        /// leftwards from it.
        /// </summary>
        private DateTime val;
        /// <summary>
        /// Spacing between divisions. For month and year ticks it is a whole number of mean months
        /// or years, so stepped values drift off the 1st and need Round.
        /// </summary>
        private TimeSpan tick;
        /// <summary>
        /// Label format for divisions; FormatValue also inspects its ending to choose how to format
        /// a single timestamp.
        /// </summary>
        private string timeFormatStr;
        /// <summary>
        /// True when labels must be prefixed with the short date because the format shows only a
        /// time of day.
        /// </summary>
        private bool bAddDate;
        /// <summary>
        /// Set by CalculateTicks when ticks are in months or years; Round uses them to snap stepped
        /// values back to calendar boundaries.
        /// </summary>
        private bool bRoundToMonth, bRoundToYear;
        private bool bTwoDigitYear;
        #endregion Fields

        public TimeTickCalculator()
        {
        }

        #region Properties
        /// <summary>
        /// The precision of 1, e.g. if 5 then precision for 1/100000 (10^-5) is needed.
        /// </summary>
        public int BasePrecision
        {
            get { return basePrecision; }
        }
        /// <summary>
        /// Start value for the division loop, already aligned to a multiple of Tick within its
        /// calendar unit.
        /// </summary>
        public DateTime Val
        {
            get { return val; }
        }
        public TimeSpan Tick
        {
            get { return tick; }
        }
        public string TimeFormatStr
        {
            get { return timeFormatStr; }
        }
        public bool AddDate
        {
            get { return bAddDate; }
        }

        public bool TwoDigitYear
        {
            get { return bTwoDigitYear; }
        }

        #endregion Properties

        /// <summary>
        /// Resets every output field, then picks a spacing from spanIst divided by
        /// kLowestZoomTicksPerPixel. Branches cover sub-second, second, minute, hour, day, month
        /// and year spans. Each branch snaps the raw per-tick amount up to the next allowed step
        /// and aligns val down to a multiple of it. The final block overrides the format for
        /// calendar and multi-day spans. bForceDate only seeds bAddDate; month, year and
        /// day-multiple spans clear it again.
        /// </summary>
        public void CalculateTicks(DateTime refLocal, TimeSpan spanIst, bool bForceDate, bool bTwoDigitYear)
        {
            bAddDate = bForceDate;
            this.bTwoDigitYear = bTwoDigitYear;
            basePrecision = 0;
            val = refLocal;
            tick = TimeSpan.FromTicks(0);
            timeFormatStr = kTimeFormat;
            bRoundToMonth = bRoundToYear = false;
            // Spans under kMaxTimeBeforeCalendar seconds get millisecond-level ticks, and
            // basePrecision records how many fraction digits labels need.
            if (spanIst < TimeSpan.FromSeconds(kMaxTimeBeforeCalendar))
            {
                // For example, a 6 s span gives 6000 / 12 = 500 ms per tick, which falls to the
                // final else: 500 ms, one fraction digit.
                double iMillisPerTick = spanIst.TotalMilliseconds / kLowestZoomTicksPerPixel;

                if (iMillisPerTick <= 0.01)
                {
                    iMillisPerTick = 0.01;
                    basePrecision = 6;
                    timeFormatStr = kTimeFormat + ".ff";
                }
                else if (iMillisPerTick <= 0.05)
                {
                    iMillisPerTick = 0.05;
                    basePrecision = 5;
                    timeFormatStr = kTimeFormat + ".fffff";
                }
                else if (iMillisPerTick <= 0.1)
                {
                    iMillisPerTick = 0.1;
                    basePrecision = 4;
                    timeFormatStr = kTimeFormat + ".ffff";
                }
                else if (iMillisPerTick <= 0.5)
                {
                    iMillisPerTick = 0.5;
                    basePrecision = 4;
                    timeFormatStr = kTimeFormat + ".ffff";
                }
                else if (iMillisPerTick <= 1)
                {
                    iMillisPerTick = 1;
                    basePrecision = 3;
                    timeFormatStr = kTimeFormat + ".fff";
                }
                else if (iMillisPerTick <= 5)
                {
                    iMillisPerTick = 5;
                    basePrecision = 3;
                    timeFormatStr = kTimeFormat + ".fff";
                }
                else if (iMillisPerTick <= 10)
                {
                    iMillisPerTick = 10;
                    basePrecision = 2;
                    timeFormatStr = kTimeFormat + ".ff";
                }
                else if (iMillisPerTick <= 50)
                {
                    iMillisPerTick = 50;
                    basePrecision = 2;
                    timeFormatStr = kTimeFormat + ".ff";
                }
                else if (iMillisPerTick <= 100)
                {
                    iMillisPerTick = 100;
                    basePrecision = 1;
                    timeFormatStr = kTimeFormat + ".f";
                }
                else if (iMillisPerTick <= 250)
                {
                    iMillisPerTick = 250;
                    basePrecision = 1;
                    timeFormatStr = kTimeFormat + ".ff";
                }
                else
                {
                    iMillisPerTick = 500;
                    basePrecision = 1;
                    timeFormatStr = kTimeFormat + ".f";
                }
                // Drops the sub-second part so the alignment below can measure from the start of
                // the second.
                val = new DateTime(refLocal.Year, refLocal.Month, refLocal.Day, refLocal.Hour, refLocal.Minute, refLocal.Second);
                // Steps of 1 ms or more align on whole milliseconds. Example: 500 ms steps with
                // refLocal at .737 s give 737 / 500 * 500 = 500, so val lands on .500.
                int iMillisInt = (int)iMillisPerTick;
                if (iMillisInt >= 1)
                {
                    val = new DateTime(val.Ticks + refLocal.Millisecond / iMillisInt * iMillisInt * kTicksPerMilliSecond);
                    tick = TimeSpan.FromMilliseconds(iMillisPerTick);
                }
                else
                {
                    // Sub-millisecond steps (0.01 to 0.5 ms) are handled in microseconds. With
                    // 0.05 ms, the step is 50 µs; an offset of 123456 µs into the second aligns to
                    // 123450 µs, then is multiplied by 10 back to ticks.
                    int iMicroMillisPerTick = (int)(iMillisPerTick * 1000);
                    long iMicroMillis = (refLocal.Ticks - val.Ticks) / 10;
                    val = new DateTime(val.Ticks + iMicroMillis / iMicroMillisPerTick * iMicroMillisPerTick * 10);
                    tick = TimeSpan.FromTicks((long)(iMillisPerTick * kTicksPerMilliSecond));
                }
            }
            else if (spanIst < TimeSpan.FromSeconds(kMaxTimeBeforeMinutes))
            {
                // Spans of 12 s up to 360 s. Example: 120 s / 12 = 10, so ticks are 10 s apart. A
                // reference at second 47 aligns down to 40.
                int iSecondsPerTick = (int)spanIst.TotalSeconds / kLowestZoomTicksPerPixel;
                if (iSecondsPerTick <= 1)
                {
                    iSecondsPerTick = 1;
                }
                else if (iSecondsPerTick <= 5)
                {
                    iSecondsPerTick = 5;
                }
                else if (iSecondsPerTick <= 10)
                {
                    iSecondsPerTick = 10;
                }
                else
                {
                    iSecondsPerTick = 30;
                }
                val = new DateTime(refLocal.Year, refLocal.Month, refLocal.Day, refLocal.Hour, refLocal.Minute, refLocal.Second / iSecondsPerTick * iSecondsPerTick);
                tick = TimeSpan.FromSeconds(iSecondsPerTick);
            }
            else if (spanIst < TimeSpan.FromHours(kMaxTimeBeforeHours))
            {
                // Spans below kMaxTimeBeforeHours hours show hours and minutes only. Example: 2 h
                // = 120 min / 12 = 10-minute ticks.
                timeFormatStr = kTimeFormatNoSeconds;
                int iMinutesPerTick = (int)spanIst.TotalMinutes / kLowestZoomTicksPerPixel;
                if (iMinutesPerTick <= 1)
                {
                    iMinutesPerTick = 1;
                }
                else if (iMinutesPerTick <= 5)
                {
                    iMinutesPerTick = 5;
                }
                else if (iMinutesPerTick <= 10)
                {
                    iMinutesPerTick = 10;
                }
                else
                {
                    iMinutesPerTick = 30;
                }
                // Minute is truncated to a multiple of the step and seconds are zeroed, so 14:37
                // with 10-minute ticks starts at 14:30.
                val = new DateTime(refLocal.Year, refLocal.Month, refLocal.Day, refLocal.Hour, refLocal.Minute / iMinutesPerTick * iMinutesPerTick, 0);
                tick = TimeSpan.FromMinutes(iMinutesPerTick);
            }
            else if (spanIst < TimeSpan.FromDays(kMaxTimeBeforeDays))
            {
                timeFormatStr = kTimeFormatNoSeconds;
                // Spans under kMaxTimeBeforeDays days. Example: 48 h / 12 = 4-hour ticks, and hour
                // 15 aligns down to 12.
                int iHoursPerTick = (int)spanIst.TotalHours / kLowestZoomTicksPerPixel;
                if (iHoursPerTick <= 1)
                {
                    iHoursPerTick = 1;
                }
                else if (iHoursPerTick <= 2)
                {
                    iHoursPerTick = 2;
                }
                else if (iHoursPerTick <= 4)
                {
                    iHoursPerTick = 4;
                }
                else
                {
                    iHoursPerTick = 12;
                }
                val = new DateTime(refLocal.Year, refLocal.Month, refLocal.Day, refLocal.Hour / iHoursPerTick * iHoursPerTick, 0, 0);
                tick = TimeSpan.FromHours(iHoursPerTick);
            }
            else if (spanIst < TimeSpan.FromDays(kMaxTimeBeforeMonths))
            {
                // Spans up to kMaxTimeBeforeMonths days use day steps, each starting at midnight.
                int iDaysPerTick = (int)spanIst.TotalDays / kLowestZoomTicksPerPixel;
                if (iDaysPerTick <= 1)
                {
                    iDaysPerTick = 1;
                }
                else if (iDaysPerTick <= 2)
                {
                    iDaysPerTick = 2;
                }
                else if (iDaysPerTick <= 4)
                {
                    iDaysPerTick = 4;
                }
                else if (iDaysPerTick <= 7)
                {
                    iDaysPerTick = 7;
                }
                else
                {
                    iDaysPerTick = 14;
                }

                // Days are counted from 1, so day 20 with 7-day ticks gives (19 / 7) * 7 + 1 = 15.
                val = new DateTime(refLocal.Year, refLocal.Month, (refLocal.Day - 1) / iDaysPerTick * iDaysPerTick + 1, 0, 0, 0);
                // Weekly and fortnightly ticks are then moved back to the preceding Monday, so
                // divisions fall on week starts, possibly in the previous month.
                if (iDaysPerTick >= 7)
                {
                    switch (val.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            break;
                        case DayOfWeek.Tuesday:
                            val -= TimeSpan.FromDays(1);
                            break;
                        case DayOfWeek.Wednesday:
                            val -= TimeSpan.FromDays(2);
                            break;
                        case DayOfWeek.Thursday:
                            val -= TimeSpan.FromDays(3);
                            break;
                        case DayOfWeek.Friday:
                            val -= TimeSpan.FromDays(4);
                            break;
                        case DayOfWeek.Saturday:
                            val -= TimeSpan.FromDays(5);
                            break;
                        case DayOfWeek.Sunday:
                            val -= TimeSpan.FromDays(6);
                            break;
                    }
                }
                tick = TimeSpan.FromDays(iDaysPerTick);
            }
            else if (spanIst < TimeSpan.FromDays(kMaxTimeBeforeYears))
            {
                bRoundToMonth = true;
                // Months are estimated from mean month length. A 5-year span (about 1826 days)
                // gives 60 months / 12 = 5, which becomes 6-month ticks.
                int iMonthsPerTick = (int)(spanIst.TotalDays / meanDaysPerMonth) / kLowestZoomTicksPerPixel;
                if (iMonthsPerTick <= 1)
                {
                    iMonthsPerTick = 1;
                }
                else if (iMonthsPerTick <= 3)
                {
                    iMonthsPerTick = 3;
                }
                else
                {
                    iMonthsPerTick = 6;
                }

                // Aligns to the first day of a month block; month 8 with 6-month ticks gives (7 /
                // 6) * 6 + 1 = 7.
                val = new DateTime(refLocal.Year, (refLocal.Month - 1) / iMonthsPerTick * iMonthsPerTick + 1, 1, 0, 0, 0);
                // The tick is a mean-length duration, not a calendar month, which is why Round is
                // applied while stepping.
                tick = TimeSpan.FromDays(iMonthsPerTick * meanDaysPerMonth);
            }
            else
            {
                bRoundToYear = true;
                // Example: a 100-year span gives 36524 days / 365.2425 = 100 years, and 100 / 12 =
                // 8 becomes 10-year ticks. Year 2023 then aligns to 2020.
                int iYearsPerTick = (int)(spanIst.TotalDays / meanDaysPerYear) / kLowestZoomTicksPerPixel;
                if (iYearsPerTick <= 1)
                {
                    iYearsPerTick = 1;
                }
                else if (iYearsPerTick <= 2)
                {
                    iYearsPerTick = 2;
                }
                else if (iYearsPerTick <= 5)
                {
                    iYearsPerTick = 5;
                }
                else if (iYearsPerTick <= 10)
                {
                    iYearsPerTick = 10;
                }
                else if (iYearsPerTick <= 25)
                {
                    iYearsPerTick = 25;
                }
                else if (iYearsPerTick <= 50)
                {
                    iYearsPerTick = 50;
                }
                else
                {
                    iYearsPerTick = 100;
                }

                val = new DateTime(refLocal.Year / iYearsPerTick * iYearsPerTick, 1, 1, 0, 0, 0);
                tick = TimeSpan.FromDays(iYearsPerTick * meanDaysPerYear);
            }

            // Calendar-rounded ticks label with year or month names, which already carry the date,
            // so no date prefix is added.
            if (bRoundToYear)
            {
                timeFormatStr = "yyyy";
                bAddDate = false;
            }
            else if (bRoundToMonth)
            {
                timeFormatStr = "MMM yyyy";
                bAddDate = false;
            }
            else if(spanIst.TotalDays >= 1)
            {
                // Multi-day spans whose tick is whole days label with the date alone; otherwise
                // time-of-day labels get a date prefix.
                if (tick.Ticks % TimeSpan.TicksPerDay == 0 )
                {
                    // In two-digit mode the culture's short date pattern is used with its
                    // four-digit year shortened; otherwise the standard "d" short-date format is
                    // used.
                    timeFormatStr = bTwoDigitYear ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Replace("yyyy","yy") : "d";//we add date in front
                    bAddDate = false;
                }
                else
                {
                    timeFormatStr = kTimeFormatNoSeconds;
                    bAddDate = true; // we need the date
                }
            }
        }

        /// <summary>
        /// Turns a tick timestamp into text, either as a duration (asDelta) or as a local
        /// date/time. Results depend on the fields set by the last CalculateTicks.
        /// </summary>
        public string FormatValue(long timestamp, int extraPrecision, bool asDelta, int forcedPrecision)
        {
            // A forcedPrecision of 0 or more overrides the computed precision. Either way the
            // number of fraction digits is capped at 6.
            int precision = Math.Min(6, forcedPrecision >= 0 ? forcedPrecision : basePrecision + extraPrecision);

            if (asDelta)
            {
                bool bNeg = false;
                if (timestamp < 0)
                {
                    bNeg = true;
                    timestamp = -timestamp;
                }

                // div is the number of 100 ns ticks in one unit of the last shown digit; precision
                // 2 gives 10^5 ticks, or 0.01 s.
                double div = Math.Pow(10, 7 - precision);
                // A remainder of at least 0.89 of that unit is pushed over the boundary. For
                // example, 95000 of 100000 ticks adds 11000, carrying into the next hundredth.
                if ((timestamp % ((long)div)) / div >= 0.89)
                    timestamp += (long)(div * 0.11);

                TimeSpan span = TimeSpan.FromTicks(timestamp);
                // Seconds pattern with a two-digit integer part and up to precision optional
                // fraction digits.
                string test = "00." + new string('#', precision);
                string test2 = "d2";

                string s;
                // Below one minute the output is plain seconds, such as "12.35 s" at precision 2.
                if (span.TotalSeconds < 60)
                {
                    s = span.TotalSeconds.ToString("f" + precision.ToString()) + " s";
                }
                else if (span.TotalMinutes < 60)
                {
                    // Below one hour the format is minutes:seconds; 125.5 s gives "2:05.5".
                    s = span.Minutes.ToString() + ":" + (span.TotalSeconds - span.Minutes * 60).ToString(test, CultureInfo.InvariantCulture);
                }
                else if (span.TotalHours < 24)
                {
                    // Below one day the format is hours:minutes:seconds, with fractional seconds
                    // computed from the total minus whole minutes and hours.
                    s = span.Hours.ToString() + ":" + span.Minutes.ToString(test2) + ":" + (span.TotalSeconds - span.Minutes * 60 - span.Hours * 3600).ToString(test, CultureInfo.InvariantCulture);
                }
                else
                {
                    // From one day on, the format is days followed by hh:mm:ss, with no fraction
                    // digits.
                    s = span.Days.ToString() + " " + span.Hours.ToString(test2) + ":" + span.Minutes.ToString(test2) + ":" + span.Seconds.ToString(test2);
                }

                if (!bNeg)
                    return s;
                else
                    return "-" + s;
            }
            else if (timestamp >= DateTime.MinValue.Ticks && timestamp <= DateTime.MaxValue.Ticks)
            {
                // Outside the DateTime tick range the method returns an empty string instead of
                // throwing.
                DateTime ts = new DateTime(timestamp, DateTimeKind.Local);
                // Without a calculated format, falls back to HH:mm:ss plus precision fraction
                // digits.
                if (string.IsNullOrEmpty(timeFormatStr))
                {
                    string fullFormat = kTimeFormat;
                    if (precision > 0)
                        fullFormat = fullFormat + "." + new string('f', precision);
                    return ts.ToString(fullFormat);
                }

                // Month and year formats end in "yyyy"; a single timestamp on such an axis is
                // shown as a short date.
                if (timeFormatStr.EndsWith("yyyy"))
                    return ts.ToString(bTwoDigitYear ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Replace("yyyy", "yy") : "d");
                else if (timeFormatStr == "d") // used in horizontal scrollbar
                    return ts.ToString(bTwoDigitYear ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Replace("yyyy", "yy") : "d") + " " + ts.ToString(kTimeFormatNoSeconds);
                
                string customFormat;
                // For formats that already carry fraction digits, keeps the text up to and
                // including the dot and replaces the digits with precision 'f's. Example:
                // "HH:mm:ss.fff" at precision 1 becomes "HH:mm:ss.f".
                int ms = timeFormatStr.IndexOf(".f");
                if (ms >= 0)
                {
                    customFormat =
                        timeFormatStr.Substring(0, ms + 1) + new string('f', precision);
                }
                else if (timeFormatStr.EndsWith("ss"))
                {
                    // For seconds formats, a positive forced precision adds that many digits, the
                    // default -1 adds two, and an explicit 0 adds none.
                    if (forcedPrecision > 0)
                        customFormat = timeFormatStr + "." + new string('f',  precision);
                    else if (forcedPrecision < 0)
                        customFormat = timeFormatStr + ".ff";
                    else
                        customFormat = timeFormatStr;
                }
                else if (timeFormatStr.EndsWith("mm"))
                {
                    // Minute-only axis formats still show seconds for a single timestamp, plus
                    // fraction digits when a positive precision is forced.
                    if (forcedPrecision > 0)
                        customFormat = timeFormatStr + ":ss." + new string('f', precision);
                    else
                        customFormat = timeFormatStr + ":ss";
                }
                else
                    customFormat = timeFormatStr;

                string sTime = ts.ToString(customFormat);

                if (bAddDate)
                {
                    // Timestamps exactly at midnight show only the date; others get the date in
                    // front of the time.
                    if (ts.Ticks % TimeSpan.TicksPerDay == 0)//just date, no delta
                        sTime = ts.ToString(bTwoDigitYear ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Replace("yyyy", "yy") : "d");
                    else
                        sTime = ts.ToString(bTwoDigitYear ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Replace("yyyy", "yy") : "d") + " " + sTime;
                }
                return sTime;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Rounds the datetime to even divisions depending on the ticks calculated previously
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DateTime Round(DateTime dt)
        {
            // Only month- or year-tick axes need rounding, because only their tick durations are
            // mean lengths; other values pass through unchanged.
            if (bRoundToMonth) return RoundToMonth(dt);
            if (bRoundToYear) return RoundToYear(dt);
            return dt;
        }

        #region privates
        /// <summary>
        /// Rounds a datetime to a month
        /// </summary>
        /// <param name="dt">the date time</param>
        /// <returns>The rounded date time</returns>
        private DateTime RoundToMonth(DateTime dt)
        {
            // Day 15 or earlier rounds down to the 1st of the month, and later days round up to
            // the next month's 1st, rolling December into January. Example: stepping back one mean
            // month (30.436875 days) from the 1st lands on the 29th or later of the month before,
            // which rounds up to the intended 1st.
            if (dt.Day > 15)
            { // round up
                if (dt.Month == 12)
                    dt = new DateTime(dt.Year+1, 1, 1);
                else
                    dt = new DateTime(dt.Year, dt.Month + 1, 1);
            }
            else // round down
                dt = new DateTime(dt.Year, dt.Month, 1);
            return dt;
        }

        /// <summary>
        /// Rounds a datetime to a year
        /// </summary>
        /// <param name="dt">the date time</param>
        /// <returns>The rounded date time</returns>
        private DateTime RoundToYear(DateTime dt)
        {
            // Months up to June round down to the 1st of the year; later months round up to the
            // next year.
            if (dt.Month > 6)
            { // round up
                dt = new DateTime(dt.Year + 1, 1, 1);
            }
            else // round down
                dt = new DateTime(dt.Year, 1, 1);
            return dt;
        }

        #endregion privates

        #region consts
        const int kTicksPerMilliSecond = 10000;
        /// <summary>
        /// The raw per-tick amount in every branch is the span divided by this value.
        /// </summary>
        const int kLowestZoomTicksPerPixel = 12;
        /// <summary>
        /// In seconds. Below this span, ticks are sub-second.
        /// </summary>
        const int kMaxTimeBeforeCalendar = 12;
        /// <summary>
        /// In seconds: 12 * 30 = 360.
        /// </summary>
        const int kMaxTimeBeforeMinutes = kMaxTimeBeforeCalendar * 30;
        const int kMaxTimeBeforeHours = 6;
        const int kMaxTimeBeforeDays = 6;
        const int kMaxTimeBeforeMonths = 180;
        /// <summary>
        /// In days. Equals 6 * meanDaysPerYear; spans at or above it use year ticks.
        /// </summary>
        const double kMaxTimeBeforeYears = 2191.455;
        const string kTimeFormat = "HH:mm:ss";
        const string kTimeFormatNoSeconds = "HH:mm";
        /// <summary>
        /// Equals meanDaysPerYear / 12.
        /// </summary>
        const double meanDaysPerMonth = 30.436875;
        const double meanDaysPerYear = 365.2425;
        #endregion consts
    }

    /// <summary>
    /// Extension of Scale for time axis
    /// </summary>
    [Serializable]
    public class ScaleTime : Scale, IXScale, ITimeScale
    {
        /// <summary>
        /// Right end of the visible window in server ticks; the window extends spanIst to its left.
        /// </summary>
        protected long reference;
        /// <summary>
        /// Last requested reference before pixel snapping, kept exactly as passed in.
        /// </summary>
        protected long lastPos;
        /// <summary>
        /// Ticks per screen pixel, set by CreateDivisions. It starts at 1, and SetReference uses it
        /// to snap moves.
        /// </summary>
        protected long ticksPerPixel;
        /// <summary>
        /// Requested span, from the caller or from zooming.
        /// </summary>
        protected TimeSpan spanSoll;
        /// <summary>
        /// Actual span used for drawing: spanSoll rounded down to a whole number of pixels by
        /// CreateDivisions.
        /// </summary>
        protected TimeSpan spanIst;
        protected TimeTickCalculator tickCalc;

        #region IXScale Members
        public virtual long XTicks
        {
            // The left end of the window, from the drawn span.
            get { return (reference - spanIst.Ticks); }
        }
        
        public long YTicks
        {
            get { return reference; }
        }
        
        public TimeRange Range
        {
            get { return new TimeRange(this.XTicks, this.YTicks); }
        }
        
        public virtual int SetReference(long newRef)
        {
            lastPos = newRef;
            // Moves the reference only by whole pixels and returns the pixel count. Example: with
            // 1000 ticks per pixel, a move of 3500 ticks shifts the reference by 3000 and returns
            // 3. With ticksPerPixel 0 the reference stays put.
            long remain = newRef - reference;
            long change = ticksPerPixel != 0 ? remain / ticksPerPixel : 0;
            reference = reference + change * ticksPerPixel;
            return (int)change;
        }

        #endregion

        public long Reference
        {
            get { return reference; }
        }

        /// <summary>
        /// Converts the time from the server to a local time using the manager's timestamp
        /// </summary>
        /// <param name="manager">The manager to use</param>
        /// <param name="timestamp">the server timestamp</param>
        /// <returns>the local timestamp</returns>
        public static long ServerToLocal(GraphManager manager, long timestamp)
        {
            // Without a manager, the default host's synchronizer converts the value.
            if (manager == null)
                return ((IViewHost)GraphManViewPlugin.DefaultHost).TimeSynchronizer.SampleToSystem(timestamp);
            // An HdGraphManager's own synchronizer, when present, takes priority over host
            // services.
            if (manager is HdGraphManager)
            {
                var syncer = ((HdGraphManager)manager).TimeSynchronizer;
                if (syncer != null)
                    return syncer.ServerToLocal(timestamp);
            }
            // Next, an ITimeSynchronizer2 from the manager's view host is used with the manager's
            // provider id.
            ITimeSynchronizer2 syncerEx = null;
            if (manager.ViewHost != null)
            {
                syncerEx = manager.ViewHost.GetService(typeof(ITimeSynchronizer2)) as ITimeSynchronizer2;
                if (syncerEx != null)
                    return syncerEx.SampleToSystem(timestamp, manager.ProviderId);
            }
            // Then the default host's ITimeSynchronizer2 service, and last its plain synchronizer,
            // which takes no provider id.
            syncerEx = GraphManViewPlugin.DefaultHost.GetService(typeof(ITimeSynchronizer2)) as ITimeSynchronizer2;
            if (syncerEx != null)
                return syncerEx.SampleToSystem(timestamp, manager.ProviderId);
            return ((IViewHost)GraphManViewPlugin.DefaultHost).TimeSynchronizer.SampleToSystem(timestamp);
        }

        /// <summary>
        /// Converts the local datetime to server timestamp using the manager's timestamp
        /// </summary>
        /// <param name="manager">The manager obtain the timestamp from</param>
        /// <param name="timestamp">The local timestamp</param>
        /// <returns>the server timestamp</returns>
        public static long LocalToServer(GraphManager manager, long timestamp)
        {
            // Mirrors ServerToLocal, using the same fallback order in the opposite direction.
            if (manager == null)
                return ((IViewHost)GraphManViewPlugin.DefaultHost).TimeSynchronizer.SystemToSample(timestamp);
            if (manager is HdGraphManager && ((HdGraphManager)manager).TimeSynchronizer != null)
                return ((HdGraphManager)manager).TimeSynchronizer.LocalToServer(timestamp);
            ITimeSynchronizer2 syncerEx = null;
            if (manager.ViewHost != null)
            {
                syncerEx = manager.ViewHost.GetService(typeof(ITimeSynchronizer2)) as ITimeSynchronizer2;
                if (syncerEx != null)
                    return syncerEx.SystemToSample(timestamp, manager.ProviderId);
            }
            syncerEx = GraphManViewPlugin.DefaultHost.GetService(typeof(ITimeSynchronizer2)) as ITimeSynchronizer2;
            if (syncerEx != null)
                return syncerEx.SystemToSample(timestamp, manager.ProviderId);
            return ((IViewHost)GraphManViewPlugin.DefaultHost).TimeSynchronizer.SystemToSample(timestamp);
        }
        public long LastPosition
        {
            get { return lastPos; }
        }

        public virtual string FormatTime(GraphManager manager, long timestamp, bool asDelta)
        {
            // Formats with the calculator's own precision (forcedPrecision -1) and no extra
            // digits.
            return FormatValue(manager, timestamp, 0, 0, asDelta, -1);
        }
        public virtual string FormatValue(GraphManager manager, long timestamp, double scalePos, int extraPrecision, bool asDelta, int forcedPrecision)
        {
            // Only absolute timestamps are converted to local time; a delta is a duration and
            // stays as is.
            if (!asDelta)
                timestamp = ServerToLocal(manager, timestamp);

            return tickCalc.FormatValue(timestamp, extraPrecision, asDelta, forcedPrecision);
        }

        public DateTime GetReferenceLocalTime(GraphManager manager)
        {
            // The resulting DateTime is built from raw ticks, so its Kind is Unspecified.
            return new DateTime(ServerToLocal(manager, reference));
        }
        public void SetReferenceLocalTime(GraphManager manager, DateTime val)
        {
            // Goes through SetReference, so the stored reference is snapped to whole pixels and
            // may differ slightly from val.
            SetReference(LocalToServer(manager, val.Ticks));
        }

        public override string FormatValue(double value, int extraPrecision, int forcedPrecision = -1)
        {
            // Value is in seconds and uses the same precision rule as the calculator.
            int precision = Math.Min(6, forcedPrecision >= 0 ? forcedPrecision : tickCalc.BasePrecision + extraPrecision);
            // input is in seconds
            return value.ToString("f" + precision.ToString()) + " s";
        }

        #region properties
        public virtual TimeSpan SpanSoll
        {
            get { return spanSoll; }
            // Setting the requested span also resets the drawn span and clamps both to at least
            // MinimumRange. CreateDivisions later trims spanIst to whole pixels.
            set { spanSoll = spanIst = TimeSpan.FromTicks(Math.Max(MinimumRange.Ticks, value.Ticks)); }
        }
        public override double X
        {
            // Integer division of the tick count by 10, so the value is in microseconds, with the
            // fraction dropped before the conversion to double.
            get { return this.XTicks / 10; }
        }
        public override double Y
        {
            get { return this.YTicks / 10; }
        }
        #endregion properties
        public ScaleTime(TimeSpan span)
        {
            this.tickCalc = new TimeTickCalculator();

            // Starts with the window ending at the current time, converted to server time through
            // the default host.
            reference = ((IViewHost)GraphManViewPlugin.DefaultHost).TimeSynchronizer.SystemToSample(DateTime.Now.Ticks);
            lastPos = reference;
            spanSoll = spanIst = span;
            // Placeholder until CreateDivisions computes the real value from the pixel range.
            ticksPerPixel = 1;


        }
        public ScaleTime(TimeSpan span, GraphManager manager)
        {
            this.tickCalc = new TimeTickCalculator();

            // Same as above, but converts through the manager's synchronizer chain.
            reference = ScaleTime.LocalToServer(manager, DateTime.Now.Ticks);
            lastPos = reference;
            spanSoll = spanIst = span;
            ticksPerPixel = 1;
        }
        public override bool Equals(object o)
        {
            ScaleTime os = o as ScaleTime;
            // Two scales are equal only when span, direction and position all match. IsEqualRange
            // drops the position test.
            return (os != null) && os.spanSoll == spanSoll && os.bReverse == bReverse && os.reference == reference;
        }
        public override bool IsEqualRange(Scale scale)
        {
            ScaleTime ts = scale as ScaleTime;
            return (ts != null) && ts.spanSoll == spanSoll && ts.bReverse == bReverse;
        }
        public static bool operator ==(ScaleTime s1, ScaleTime s2)
        {
            if (ReferenceEquals(s1, s2))
                return true;
            if ((object)s1 == null || (object)s2 == null)
                return false;

            return s1.Equals(s2);
        }
        public static bool operator !=(ScaleTime s1, ScaleTime s2)
        {
            return !(s1 == s2);
        }

        public override int GetHashCode()
        {
            // Uses only reference, so scales that are Equal also share a hash code.
            return (int)reference;
        }
        public override Scale.Division[] CreateDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage)
        {
            // Takes the direction from the axis, so later Drag calls follow the last drawn axis.
            this.bReverse = axis.Reverse;

            if (pixelRange == 0)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }
            // Integer division. For example, a 10,000,005-tick span over 1000 pixels gives 10000
            // ticks per pixel, and spanIst becomes exactly 10,000,000.
            ticksPerPixel = spanSoll.Ticks / pixelRange;
            spanIst = new TimeSpan(ticksPerPixel * pixelRange);
            // A span smaller than the pixel count gives 0 ticks per pixel, so no divisions are
            // produced.
            if (ticksPerPixel == 0)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }

            List<Division> divisions = new List<Division>();

            //calculate beginning date/time
            long localTime = ScaleTime.ServerToLocal(axis.Manager, reference);
            // A reference that maps outside DateTime's range cannot be drawn, so no divisions are
            // returned.
            if (localTime > DateTime.MaxValue.Ticks || localTime < DateTime.MinValue.Ticks)
            {
                iStart = 0;
                tickPercentage = 0;
                return new Division[0];
            }
            DateTime refLocal = new DateTime(localTime);
            TimeAxis timeAxis = axis as TimeAxis;
            this.tickCalc.CalculateTicks(refLocal, spanIst, timeAxis != null && timeAxis.ShowDate, timeAxis != null && timeAxis.TwoDigitYears);

            TimeSpan tick = tickCalc.Tick;
            DateTime val = tickCalc.Val;
            // Fraction of the axis width covered by one tick.
            tickPercentage = (double)tick.Ticks / spanIst.Ticks;

            DateTime lowerAxisBound;
            try
            {
                // Subtracting past DateTime.MinValue throws; the fallback bound is the current
                // time.
                lowerAxisBound = refLocal - spanIst;
            }
            catch (Exception)
            {
                lowerAxisBound = DateTime.Now;
            }

            // beginning of axis is somewhere between two divisions, round down to last division before that
            try
            {
                // Index of the first division counted from tick zero; the out value is set before
                // the loop so the catch can reset it.
                iStart = (int)(val.Ticks / tick.Ticks);
                // Walks leftwards from the aligned start until it passes the left end of the
                // window.
                while (val >= lowerAxisBound)//val is the local timestamp of the outermost division to the left of the axi'
                {
                    // Rounding must happen before positioning, or month and year ticks would drift
                    // away from the 1st.
                    val = tickCalc.Round(val); // handle the different days of month

                    // Pixels from the right end. Example: 1000 pixels, a 10-minute span and val 2
                    // minutes before the reference give 200.
                    int iPosition = (int)((double)pixelRange * (refLocal - val).Ticks / spanIst.Ticks);
                    // Normal axes count from the left, so the value becomes 800; reversed axes
                    // keep the distance from the right end.
                    int pos = bReverse ? iPosition : pixelRange - iPosition;

                    // draw division line
                    string suffix = val.ToString(tickCalc.TimeFormatStr);
                    // The date prefix uses the same short-date choice as FormatValue.
                    if (tickCalc.AddDate)
                    {
                        suffix = val.ToString(tickCalc.TwoDigitYear ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Replace("yyyy", "yy") : "d") + 
                            " " + suffix;
                    }
                    divisions.Add( new Division(pos, suffix));

                    // Steps back by one tick duration; for month and year ticks, the next Round
                    // pulls the value back onto a boundary.
                    val = val - tick;
                }
            }
            catch (Exception)
            {
                // Any exception, such as a DateTime underflow while stepping, resets the start
                // index; the divisions already built are still returned.
                iStart = 0;
            }

            return divisions.ToArray();
        }

        public override bool Drag(int delta, int pixelRange)
        {
            if (bReverse)
                delta *= -1;

            // Converts a pixel delta into ticks of the drawn span. Example: 10 pixels over 600
            // pixels for a 60 s span moves 1 s, and positive deltas move the window back in time.
            long rest = delta * spanIst.Ticks / pixelRange;
            // Clamps so the left end stays at or after MinTimestamp and the reference stays at or
            // before MaxTimestamp.
            if (reference - rest - spanIst.Ticks < MinTimestamp)
                rest = reference - (MinTimestamp + spanIst.Ticks);
            else if (reference - rest > MaxTimestamp)
                rest = reference - MaxTimestamp;
            reference -= rest;
            lastPos -= rest;
            // False tells the caller that a clamp left the window where it was.
            return (rest != 0);
        }

        public override void Zoom(double delta, ZoomPosition position)
        {
            // where to zoom around:

            //little more than ctrl+w, ctrl+q
            long span_rest_sym = (long)(delta * 0.03 * spanSoll.Ticks);
            // Each unit of delta changes the span by 3%, growing for positive and shrinking for
            // negative: delta 1 on 100 s gives 103 s. The result is then clamped between
            // MinimumRange and the full timestamp range.
            TimeSpan span_new = TimeSpan.FromTicks(spanSoll.Ticks + span_rest_sym);
            if (span_new < MinimumRange)
                span_new = MinimumRange;
            else if (span_new.Ticks > MaxTimestamp - MinTimestamp)
                span_new = TimeSpan.FromTicks(MaxTimestamp - MinTimestamp);

            // End keeps reference minus spanSoll fixed, so the left edge stays; Center keeps the
            // midpoint; Start and other values keep the reference, so the right edge stays.
            long reference_new = reference;
            // calculate zoom part in top/center/bottom
            switch (position)
            {
                case ZoomPosition.End:
                    reference_new = reference + span_new.Ticks - spanSoll.Ticks;
                    break;
                case ZoomPosition.Center:
                    reference_new = reference - (spanSoll.Ticks - span_new.Ticks) / 2;
                    break;
                case ZoomPosition.Start: // bottom is default
                default:
                    break;
            }
            // After re-anchoring, the window is pushed back inside the MinTimestamp–MaxTimestamp
            // range.
            if (reference_new - span_new.Ticks < MinTimestamp)
                reference_new = MinTimestamp + span_new.Ticks;
            if (reference_new > MaxTimestamp)
                reference_new = MaxTimestamp;
            // assign new time_span/zoom:
            spanSoll = span_new;
            // The span is assigned through the property, so spanIst is reset and the minimum span
            // is enforced again.
            reference = reference_new;
            lastPos = reference;
        }

        public override Scale Zoom(double from, double to)
        {
            // from and to are fractions of the visible width from the left. Example: 0.25 to 0.75
            // on a 100 s span gives a 50 s span.
            TimeSpan span_new = TimeSpan.FromTicks((long)((to - from) * spanSoll.Ticks));
            if (span_new < MinimumRange)
                span_new = MinimumRange;
            else if (span_new.Ticks > MaxTimestamp - MinTimestamp)
                span_new = TimeSpan.FromTicks(MaxTimestamp - MinTimestamp);

            // Selecting a sub-range while already at the minimum span changes nothing, so the
            // scale returns unchanged.
            if (span_new == spanSoll && span_new == MinimumRange && Math.Abs(to - from) != 1.0)
                return this;

            // New right end is the left end plus to times the drawn span; in the example, the left
            // end plus 75 s.
            long reference_new = XTicks + (long)(to * spanIst.Ticks);
            if (reference_new - span_new.Ticks < MinTimestamp)
                reference_new = MinTimestamp + span_new.Ticks;
            if (reference_new > MaxTimestamp)
                reference_new = MaxTimestamp;
            spanSoll = span_new;
            reference = reference_new;
            lastPos = reference;
            return this;
        }

        public override Scale Clone()
        {
            // The clone gets a fresh tick calculator, ticksPerPixel of 1 and spanIst equal to
            // spanSoll, so it needs CreateDivisions before drag snapping or formatting matches the
            // original.
            return new ScaleTime(this.spanSoll) { reference = this.reference, bReverse = this.bReverse, lastPos = this.lastPos };
        }

        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            // Only the span is persisted; position and direction are not saved.
            IXMLHelper.AddElement(xmlOut, "Timespan", spanSoll.Ticks);
        }

        public static ScaleTime LoadFromXml(XmlNode axisNode)
        {
            // A loaded scale therefore starts at the current time with the saved span.
            return new ScaleTime(TimeSpan.FromTicks(IXMLHelper.LoadElementInt64(axisNode, "Timespan")));
        }

        public static ScaleTime LoadFromXml(XmlNode axisNode, GraphManager manager)
        {
            return new ScaleTime(TimeSpan.FromTicks(IXMLHelper.LoadElementInt64(axisNode, "Timespan")), manager);
        }

        /// <summary>
        /// Bounds used by Drag and Zoom to clamp the window, in DateTime ticks.
        /// </summary>
        protected static long MinTimestamp = new DateTime(1970, 1, 1).Ticks;
        protected static long MaxTimestamp = new DateTime(2200, 1, 1).Ticks;
        /// <summary>
        /// Smallest span allowed: 3000 ticks, which is 0.3 ms.
        /// </summary>
        protected static TimeSpan MinimumRange = TimeSpan.FromTicks(3000);
    }
}
