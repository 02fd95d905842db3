/*
 * Describes which time range an event query covers and stores it as XML. GetRange turns the
 * settings into concrete UTC ticks, choosing infinite first, then the fixed Range, then the last
 * Span ending at the given now. SaveToXml writes one "Range" element and LoadFromXml reads it back
 * through XmlAttr, whose parsers return a default for missing or unparseable attributes.
 */
using System;
using System.Globalization;
using System.Xml;

namespace qualelia.HD.Common
{
    /// <summary>
    /// The time range of an event query: a fixed from/to range, everything (Infinite), or the last
    /// Span before now. A "last" range whose Range is not valid asks the user for the range (variable).
    /// </summary>
    [Serializable]
    public class QueryRange
    {
        /// <summary>
        /// Singular and plural names share one value, so either spelling gives the same unit.
        /// </summary>
        public enum RangeUnit
        {
            Minute = 0, Minutes = 0,
            Hour = 1, Hours = 1,
            Day = 2, Days = 2,
            Week = 3, Weeks = 3,
            Month = 4, Months = 4,
            Scans = 5
        }

        public bool FromTo;
        public bool Infinite;
        public TimeRangeUtc Range;
        public RangeUnit Unit;
        public TimeSpan Span;

        /// <summary>
        /// Defaults: an infinite query, with the last mode preset to 14 days should the user switch
        /// to it.
        /// </summary>
        public QueryRange()
        {
            Infinite = true;
            Range = TimeRangeUtc.Infinite;
            Unit = RangeUnit.Days;
            Span = TimeSpan.FromDays(14);
        }

        /// <summary>fromTo selects Range; last selects Span; neither is an infinite range.</summary>
        public QueryRange(bool fromTo, bool last, TimeRangeUtc range, RangeUnit unit, TimeSpan span)
        {
            FromTo = fromTo;
            // If both fromTo and last are true, FromTo wins, because GetRange checks FromTo before
            // falling back to Span.
            Infinite = !fromTo && !last;
            Range = range;
            Unit = unit;
            Span = span;
        }

        public bool IsVariable()
        {
            // Only the last mode can be variable; a Range with start after stop marks that the
            // user must supply it.
            return !FromTo && !Infinite && !Range.IsValid();
        }

        /// <summary>The range to query at time nowUtcTicks.</summary>
        public TimeRangeUtc GetRange(long nowUtcTicks)
        {
            if (Infinite) return TimeRangeUtc.Infinite;
            if (FromTo) return Range;
            // Math.Max clamps at tick 0: with now at 1000 ticks and a 14-day Span, the result is
            // 0..1000 instead of a negative start.
            return new TimeRangeUtc(Math.Max(DateTime.MinValue.Ticks, nowUtcTicks - Span.Ticks), nowUtcTicks);
        }

        public QueryRange Clone()
        {
            return (QueryRange)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            QueryRange o = obj as QueryRange;
            return o != null && o.FromTo == FromTo && o.Infinite == Infinite && o.Unit == Unit && o.Span == Span
                && o.Range.StartTicks == Range.StartTicks && o.Range.StopTicks == Range.StopTicks;
        }

        public override int GetHashCode()
        {
            // Hashes only fields that Equals also compares, so equal ranges hash alike.
            return Range.StartTicks.GetHashCode() ^ Span.GetHashCode() ^ (int)Unit;
        }

        public void SaveToXml(XmlWriter w)
        {
            w.WriteStartElement("Range");
            // bool.ToString writes "True"/"False", which bool.TryParse in LoadFromXml reads back.
            w.WriteAttributeString("FromTo", FromTo.ToString());
            w.WriteAttributeString("Infinite", Infinite.ToString());
            w.WriteAttributeString("Start", Range.StartTicks.ToString(CultureInfo.InvariantCulture));
            w.WriteAttributeString("Stop", Range.StopTicks.ToString(CultureInfo.InvariantCulture));
            w.WriteAttributeString("Unit", ((int)Unit).ToString(CultureInfo.InvariantCulture));
            w.WriteAttributeString("Span", Span.Ticks.ToString(CultureInfo.InvariantCulture));
            w.WriteEndElement();
        }

        public static QueryRange LoadFromXml(XmlNode node)
        {
            QueryRange r = new QueryRange();
            // A null node yields the same defaults as the parameterless constructor.
            if (node == null) return r;
            r.FromTo = XmlAttr.Bool(node, "FromTo", false);
            r.Infinite = XmlAttr.Bool(node, "Infinite", true);
            r.Range = new TimeRangeUtc(XmlAttr.Long(node, "Start", DateTime.MinValue.Ticks), XmlAttr.Long(node, "Stop", DateTime.MaxValue.Ticks));
            // The stored integer is cast back to RangeUnit as is.
            r.Unit = (RangeUnit)XmlAttr.Long(node, "Unit", (int)RangeUnit.Days);
            r.Span = new TimeSpan(XmlAttr.Long(node, "Span", TimeSpan.FromDays(14).Ticks));
            return r;
        }
    }

    static class XmlAttr
    {
        public static string Str(XmlNode node, string name, string def)
        {
            // Returns def when the node has no attribute collection or lacks the attribute.
            XmlAttribute a = node.Attributes == null ? null : node.Attributes[name];
            return a == null ? def : a.Value;
        }

        public static bool Bool(XmlNode node, string name, bool def)
        {
            bool b;
            // A missing attribute passes null, which TryParse rejects, so def is returned.
            return bool.TryParse(Str(node, name, null), out b) ? b : def;
        }

        public static long Long(XmlNode node, string name, long def)
        {
            long l;
            return long.TryParse(Str(node, name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? l : def;
        }

        public static float Float(XmlNode node, string name, float def)
        {
            float f;
            return float.TryParse(Str(node, name, null), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : def;
        }
    }
}
