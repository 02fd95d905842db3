/*
 * Maps event definitions to rows of a text table and back. The column names are built once into a
 * fixed list of 74 names, and Row gives each name its index. Transfer moves one event in either
 * direction, handling plain values itself and leaving the columns that need conversion to SaveRest
 * and LoadRest. Saving and loading mirror each other, so values written as empty, such as the
 * default float format, are restored on load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using qualelia.HD.Client.ClientServices;
using qualelia.Server.Archiver;
using qualelia.Utility;

namespace qualelia.HD.Client.Dialogs
{
    /// <summary>
    /// Exports and imports local event definitions as lines of a tab-separated text file, one
    /// event a line under a header naming the columns.
    /// </summary>
    public static class HdEventsSerializer
    {
        /// <summary>
        /// The enum value is used as an index into this array, so the order must match the slope
        /// values.
        /// </summary>
        static readonly string[] Slopes = { "Rising", "Falling", "RisingFalling", "FallingRising" };
        /// <summary>
        /// Span units are stored by name; their index 0 to 2 is what PreSpanXUnit and PostSpanXUnit
        /// hold.
        /// </summary>
        static readonly string[] SpanUnits = { "Sec", "Min", "Hr" };
        /// <summary>
        /// Number of text, float and blob field columns; fields past the eighth are not written.
        /// </summary>
        const int MaxFields = 8;

        /// <summary>
        /// Built once after MaxFields; Row passes this array to its base, so the column order
        /// follows BuildNames.
        /// </summary>
        static readonly string[] Names = BuildNames();

        static string[] BuildNames()
        {
            List<string> n = new List<string> { "Id", "HdId", "Folder", "Name", "Active", "Comment1", "Comment2", "Priority", "Message",
                "TriggerSignal", "TriggerLevel", "TriggerSlope", "TriggerDeadTimeMs" };
            // Each numbered group adds its columns in turn: TextField1Name, TextField1Signal,
            // TextField2Name and so on.
            for (int i = 1; i <= MaxFields; i++) { n.Add("TextField" + i + "Name"); n.Add("TextField" + i + "Signal"); }
            for (int i = 1; i <= MaxFields; i++) { n.Add("FloatField" + i + "Name"); n.Add("FloatField" + i + "Signal"); n.Add("FloatField" + i + "Format"); }
            for (int i = 1; i <= MaxFields; i++) n.Add("Blob" + i + "Name");
            n.AddRange(new[] { "Stylize", "StyleBold", "StyleItalic", "StyleForeColor", "StyleBackColor",
                "UseSpanX", "PreSpanXSec", "PostSpanXSec", "PreSpanXUnit", "PostSpanXUnit", "UseTrendSignals", "TrendSignals", "FolderPos" });
            return n.ToArray();
        }

        public class Row : ConfigFileDescription
        {
            public Row() : base(Names) { }

            /// <summary>
            /// Column index of a name, or -1 for a name not in the list.
            /// </summary>
            internal int this[string name] { get { return Array.IndexOf(Names, name); } }
        }

        /// <summary>
        /// Strings have "" as their default and no length limit.
        /// </summary>
        static void Str(Row r, bool load, string col, ref string v) { r.Transfer(load, r[col], ref v, "", int.MaxValue); }

        static string Get(Row r, string col) { string s = ""; Str(r, true, col, ref s); return s; }

        static void Set(Row r, string col, string s) { Str(r, false, col, ref s); }

        /// <summary>Moves one event between the row and ev (load: row to ev).</summary>
        public static void Transfer(Row r, bool load, EventSignalConfig ev)
        {
            // Numbers pass a default and a range; Id takes -1 and the full int range.
            r.Transfer(load, r["Id"], ref ev.Id, -1, int.MinValue, int.MaxValue);
            Str(r, load, "HdId", ref ev.HdId);
            Str(r, load, "Name", ref ev.Name);
            r.Transfer(load, r["Active"], ref ev.Active, true);
            Str(r, load, "Comment1", ref ev.Comment1);
            Str(r, load, "Comment2", ref ev.Comment2);
            Str(r, load, "Priority", ref ev.Priority);
            r.Transfer(load, r["FolderPos"], ref ev.GroupIndex, -1, int.MinValue, int.MaxValue);
            r.Transfer(load, r["TriggerLevel"], ref ev.Level, 0.5f, float.MinValue, float.MaxValue);
            r.Transfer(load, r["TriggerDeadTimeMs"], ref ev.HoldoffMs, 1000, int.MinValue, int.MaxValue);
            r.Transfer(load, r["Stylize"], ref ev.Stylize, false);
            r.Transfer(load, r["StyleBold"], ref ev.StyleBold, false);
            r.Transfer(load, r["StyleItalic"], ref ev.StyleItalic, false);
            r.Transfer(load, r["UseSpanX"], ref ev.UseSpanX, false);
            r.Transfer(load, r["UseTrendSignals"], ref ev.UseTrendSignals, false);
            // The remaining columns need conversion in each direction and are handled separately.
            if (load) LoadRest(r, ev);
            else SaveRest(r, ev);
        }

        static void SaveRest(Row r, EventSignalConfig ev)
        {
            // The folder path is merged into one cell by Escaper and split again on load.
            Set(r, "Folder", Escaper.Merge(ev.Groups));
            // Line breaks become "<br>" so an event stays on one line; on load every "<br>"
            // becomes a line break.
            Set(r, "Message", (ev.Format ?? "").Replace("\n", "<br>"));
            Set(r, "TriggerSignal", ev.TriggerSignalId.ToString());
            // Clamped to 0..3, so an out-of-range slope is written as Rising or FallingRising.
            Set(r, "TriggerSlope", Slopes[Math.Max(0, Math.Min(Slopes.Length - 1, (int)ev.Slope))]);
            for (int i = 0; i < MaxFields; i++)
            {
                EventSignalField t = i < ev.TextFields.Count ? ev.TextFields[i] : null;
                Set(r, "TextField" + (i + 1) + "Name", t == null ? "" : t.Name);
                // The invalid channel is written as an empty cell.
                Set(r, "TextField" + (i + 1) + "Signal", t == null || t.Channel == EventSignalField.InvalidChannelId ? "" : t.Channel);
                EventSignalField f = i < ev.FloatFields.Count ? ev.FloatFields[i] : null;
                string format = f == null ? "" : f.Format.ToString();
                Set(r, "FloatField" + (i + 1) + "Name", f == null ? "" : f.Name);
                Set(r, "FloatField" + (i + 1) + "Signal", f == null || f.Channel == EventSignalField.InvalidChannelId ? "" : f.Channel);
                // The default format 1.00 is written empty; LoadRest puts 1.00 back for an empty
                // cell.
                Set(r, "FloatField" + (i + 1) + "Format", format == "1.00" ? "" : format);
                Set(r, "Blob" + (i + 1) + "Name", i < ev.BlobFields.Count ? ev.BlobFields[i].Name : "");
            }
            // ARGB is written as hex, so opaque red is FFFF0000; LoadRest parses it back to the
            // same int.
            Set(r, "StyleForeColor", ev.StyleForeColor.ToArgb().ToString("X"));
            Set(r, "StyleBackColor", ev.StyleBackColor.ToArgb().ToString("X"));
            double d = ev.PreSpanX.TotalSeconds;
            // Spans are written in seconds, with 10 as the default.
            r.Transfer(false, r["PreSpanXSec"], ref d, 10, double.MinValue, double.MaxValue);
            d = ev.PostSpanX.TotalSeconds;
            r.Transfer(false, r["PostSpanXSec"], ref d, 10, double.MinValue, double.MaxValue);
            // Unit indexes above 2 are written as Hr.
            Set(r, "PreSpanXUnit", SpanUnits[Math.Min(SpanUnits.Length - 1, ev.PreSpanXUnit)]);
            Set(r, "PostSpanXUnit", SpanUnits[Math.Min(SpanUnits.Length - 1, ev.PostSpanXUnit)]);
            List<string> trends = new List<string>();
            foreach (EventSignalConfig.TrendSignal t in ev.TrendSignals)
                trends.AddRange(new[] { "id=" + t.SignalId, "graph=" + t.GraphIndex, "yaxis=" + t.YAxisIndex });
            Set(r, "TrendSignals", Escaper.Merge(trends));
        }

        static void LoadRest(Row r, EventSignalConfig ev)
        {
            ev.Groups = Escaper.Unmerge(Get(r, "Folder"));
            ev.Format = Get(r, "Message").Replace("<br>", "\n");
            string s = Get(r, "TriggerSignal");
            // An empty cell loads as an unassigned trigger.
            ev.TriggerSignalId = string.IsNullOrEmpty(s) ? SignalId.Unassigned : SignalId.Parse(s);
            s = Get(r, "TriggerSlope");
            // An empty slope keeps the event's current slope; an unknown name stops the load with
            // a FormatException.
            if (s.Length > 0)
            {
                int i = Array.IndexOf(Slopes, s);
                if (i < 0) throw new FormatException("TriggerSlope: unknown slope '" + s + "'.");
                ev.Slope = (EventSignalConfig.TriggerSlope)i;
            }
            // Fields are rebuilt from the numbered columns and empty names are skipped, so gaps
            // close up: if only TextField2 has a name, it becomes the single text field at
            // position 0.
            ev.TextFields.Clear(); ev.FloatFields.Clear(); ev.BlobFields.Clear();
            for (int i = 1; i <= MaxFields; i++)
            {
                string name = Get(r, "TextField" + i + "Name");
                if (name.Length > 0) ev.TextFields.Add(new EventSignalField(name, Get(r, "TextField" + i + "Signal"), "1.00"));
                name = Get(r, "FloatField" + i + "Name");
                if (name.Length > 0)
                {
                    string format = Get(r, "FloatField" + i + "Format");
                    ev.FloatFields.Add(new EventSignalField(name, Get(r, "FloatField" + i + "Signal"), format.Length > 0 ? format : "1.00"));
                }
                name = Get(r, "Blob" + i + "Name");
                // Blob fields have no channel.
                if (name.Length > 0) ev.BlobFields.Add(new EventSignalField(name, "", "1.00"));
            }
            s = Get(r, "StyleForeColor");
            // Hex parsing yields the signed ARGB int, for example FFFF0000 gives -65536, which
            // FromArgb accepts.
            if (s.Length > 0) ev.StyleForeColor = Color.FromArgb(int.Parse(s, NumberStyles.AllowHexSpecifier));
            s = Get(r, "StyleBackColor");
            if (s.Length > 0) ev.StyleBackColor = Color.FromArgb(int.Parse(s, NumberStyles.AllowHexSpecifier));
            // d starts at the default 10 and is reused for the post span.
            double d = 10;
            r.Transfer(true, r["PreSpanXSec"], ref d, 10, double.MinValue, double.MaxValue);
            ev.PreSpanX = TimeSpan.FromSeconds(d);
            r.Transfer(true, r["PostSpanXSec"], ref d, 10, double.MinValue, double.MaxValue);
            ev.PostSpanX = TimeSpan.FromSeconds(d);
            // An unknown or empty unit gives -1 from IndexOf, which becomes 0, that is Sec.
            ev.PreSpanXUnit = (byte)Math.Max(0, Array.IndexOf(SpanUnits, Get(r, "PreSpanXUnit")));
            ev.PostSpanXUnit = (byte)Math.Max(0, Array.IndexOf(SpanUnits, Get(r, "PostSpanXUnit")));
            List<string> a = Escaper.Unmerge(Get(r, "TrendSignals"));
            ev.TrendSignals.Clear();
            // Read in steps of three, and an incomplete last group is dropped: 7 cells give two
            // trend signals.
            for (int i = 0; i + 2 < a.Count; i += 3)
            {
                EventSignalConfig.TrendSignal t = new EventSignalConfig.TrendSignal { SignalId = a[i].Replace("id=", "") };
                int n;
                // An unparsable number leaves 0 in n.
                int.TryParse(a[i + 1].Replace("graph=", ""), out n);
                t.GraphIndex = n;
                int.TryParse(a[i + 2].Replace("yaxis=", ""), out n);
                t.YAxisIndex = n;
                ev.TrendSignals.Add(t);
            }
        }
    }
}
