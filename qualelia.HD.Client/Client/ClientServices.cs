/*
 * Reads and writes tab-separated configuration rows. ConfigFileDescription holds the column names
 * and one row of string values; GetHeader and GetLine write them out, and ParseHeader followed by
 * ParseLine fills the row from a file. The typed Transfer overloads then move each value between a
 * field and its column: they write when load is false, and when it is true they read, applying a
 * default, truncation or range check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace qualelia.HD.Client.ClientServices
{
    public static class ClientConstants
    {
        /// <summary>Name of the placeholder event that keeps an otherwise empty folder.</summary>
        public const string EmptyFolderEventName = "<EmptyFolder>";
    }

    /// <summary>
    /// One row of a tab-separated configuration file: the column names (the header) and the values
    /// of the current line. Transfer moves one value between a field and its column, in either
    /// direction; a column that a read file lacks gives the default.
    /// </summary>
    public class ConfigFileDescription
    {
        const char Sep = '\t';
        readonly string[] names;
        readonly string[] values;
        /// <summary>
        /// For each known column, its index in the read file, or -1 when the file lacks it; it is
        /// the identity until ParseHeader runs.
        /// </summary>
        int[] fileColumns;

        public ConfigFileDescription(string[] names)
        {
            this.names = names;
            values = new string[names.Length];
            fileColumns = Enumerable.Range(0, names.Length).ToArray();
        }

        public string GetHeader() { return string.Join(Sep.ToString(), names); }

        /// <summary>
        /// Null values are written as empty cells, which read back as defaults.
        /// </summary>
        public string GetLine() { return string.Join(Sep.ToString(), values.Select(v => Escape(v ?? ""))); }

        /// <summary>Maps the columns of a file by name; false when no column is known.</summary>
        public bool ParseHeader(string header)
        {
            List<string> cols = (header ?? "").Split(Sep).Select(c => c.Trim()).ToList();
            // Names match after trimming and case-sensitively; for a duplicate header name the
            // first match wins.
            fileColumns = names.Select(n => cols.IndexOf(n)).ToArray();
            return fileColumns.Any(i => i >= 0);
        }

        /// <summary>Reads a line; strict: a line with more cells than the header is an error.</summary>
        public void ParseLine(string line, bool strict)
        {
            string[] cells = (line ?? "").Split(Sep);
            // The allowed width is the highest mapped file column plus one, and at least one:
            // header columns 0 and 3 mapped allow 4 cells.
            if (strict && cells.Length > Math.Max(1, fileColumns.Max() + 1))
                throw new FormatException("The line has " + cells.Length + " columns, the header " + (fileColumns.Max() + 1) + ".");
            // Unmapped columns and cells missing from a short line become null, so Transfer falls
            // back to its default.
            for (int i = 0; i < names.Length; i++)
                values[i] = fileColumns[i] >= 0 && fileColumns[i] < cells.Length ? Unescape(cells[fileColumns[i]]) : null;
        }

        /// <summary>
        /// Backslashes are doubled first so an escaped tab cannot be confused with an escaped
        /// backslash: a tab becomes \t and a backslash becomes \\.
        /// </summary>
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t"); }

        static string Unescape(string s)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                // A backslash followed by t gives a tab, a backslash before any other character
                // gives that character, and a trailing lone backslash is kept.
                if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 't' ? '\t' : s[i]); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Column name for error messages, or the bare index when it is out of range.
        /// </summary>
        string Name(int index) { return index >= 0 && index < names.Length ? names[index] : index.ToString(); }

        public void Transfer(bool load, int index, ref string value, string def, int maxLength)
        {
            if (!load) { values[index] = value ?? ""; return; }
            string v = values[index];
            // Null reads the default; longer text is cut to maxLength characters.
            value = v == null ? def : v.Length > maxLength ? v.Substring(0, maxLength) : v;
        }

        public void Transfer(bool load, int index, ref bool value, bool def)
        {
            if (!load) { values[index] = value ? "1" : "0"; return; }
            string v = values[index];
            if (string.IsNullOrEmpty(v)) { value = def; return; }
            bool b;
            // Reads 1/0 as written, and otherwise true/false through bool.TryParse, which ignores
            // case.
            if (v == "1" || v == "0") value = v == "1";
            else if (bool.TryParse(v, out b)) value = b;
            else throw new FormatException(Name(index) + ": '" + v + "' is no boolean.");
        }

        public void Transfer(bool load, int index, ref int value, int def, int min, int max)
        {
            if (!load) { values[index] = value.ToString(CultureInfo.InvariantCulture); return; }
            double d = 0;
            TransferNumber(index, ref d, def, min, max);
            // Read as a double and range-checked, then truncated: '2.7' gives 2.
            value = (int)d;
        }

        public void Transfer(bool load, int index, ref float value, float def, float min, float max)
        {
            // The round-trip format R writes floats and doubles so that they read back to the same
            // value.
            if (!load) { values[index] = value.ToString("R", CultureInfo.InvariantCulture); return; }
            double d = 0;
            TransferNumber(index, ref d, def, min, max);
            value = (float)d;
        }

        public void Transfer(bool load, int index, ref double value, double def, double min, double max)
        {
            if (!load) { values[index] = value.ToString("R", CultureInfo.InvariantCulture); return; }
            TransferNumber(index, ref value, def, min, max);
        }

        void TransferNumber(int index, ref double value, double def, double min, double max)
        {
            string v = values[index];
            // An empty or missing cell gives the default, which is not range-checked.
            if (string.IsNullOrEmpty(v)) { value = def; return; }
            double d;
            // Parsing uses the invariant culture: '1.5' reads, while '1,5' fails.
            if (!double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                throw new FormatException(Name(index) + ": '" + v + "' is no number.");
            if (d < min || d > max)
                throw new FormatException(Name(index) + ": " + v + " is outside " + min + " .. " + max + ".");
            value = d;
        }
    }
}
