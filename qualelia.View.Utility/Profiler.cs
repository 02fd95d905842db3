/*
 * Keeps typed preferences as values under HKEY_CURRENT_USER. Writers open or create the section's
 * key through KeyPath. Readers go through ReadProfileObject, which returns the caller's default
 * when the key, the value or the read itself fails. Most writers store invariant text that the
 * matching reader parses back, so unparsable text also yields the default. Ints go in as registry
 * numbers, which Read turns back into text for parsing.
 */
using System;
using System.Drawing;
using System.Globalization;
using Microsoft.Win32;

namespace qualelia.View.Utility
{
    /// <summary>
    /// Stores settings in the current user's registry below a root key given at construction
    /// (e.g. Software\qualelia\cytaRio\Preferences\ScopeView); each section is a sub key.
    /// </summary>
    public class Profiler
    {
        readonly string root;

        public Profiler(string rootKey)
        {
            // Cutting trailing backslashes keeps KeyPath from doubling the separator: root "A\B\"
            // with section "S" gives "A\B\S".
            root = rootKey.TrimEnd('\\');
        }

        string KeyPath(string section) => string.IsNullOrEmpty(section) ? root : root + "\\" + section;

        public void WriteProfileObject(string section, string entry, object val)
        {
            // Unlike reads, write errors are not caught here; a null value is stored as an empty
            // string.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath(section)))
                key.SetValue(entry, val ?? string.Empty);
        }

        public object ReadProfileObject(string section, string entry, object def)
        {
            try
            {
                // A missing key yields null and so the default; the trailing ?? also covers a
                // value that comes back null.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(section)))
                    return key?.GetValue(entry, def) ?? def;
            }
            catch (Exception)
            {
                return def;
            }
        }

        /// <summary>
        /// Non-string values, such as the number WriteProfileInt stores, come back through
        /// ToString, so 42 reads as "42"; null means the entry is missing.
        /// </summary>
        string Read(string section, string entry) => ReadProfileObject(section, entry, null) as string
            ?? ReadProfileObject(section, entry, null)?.ToString();

        public void WriteProfileString(string section, string entry, string val) => WriteProfileObject(section, entry, val);
        public string ReadProfileString(string section, string entry, string def) => Read(section, entry) ?? def;

        public void WriteProfileInt(string section, string entry, int val) => WriteProfileObject(section, entry, val);
        public int ReadProfileInt(string section, string entry, int def)
            => int.TryParse(Read(section, entry), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : def;

        public void WriteProfileBool(string section, string entry, bool val) => WriteProfileObject(section, entry, val ? "1" : "0");
        public bool ReadProfileBool(string section, string entry, bool def)
        {
            string s = Read(section, entry);
            // Only a missing entry gives the default; "1" or "true" in any case reads as true, and
            // any other text, e.g. "yes", reads as false.
            return s == null ? def : s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// "R" with the invariant culture keeps every digit and a '.' separator, so the value reads
        /// back unchanged on any locale.
        /// </summary>
        public void WriteProfileDouble(string section, string entry, double val)
            => WriteProfileObject(section, entry, val.ToString("R", CultureInfo.InvariantCulture));
        public double ReadProfileDouble(string section, string entry, double def)
            => double.TryParse(Read(section, entry), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : def;

        /// <summary>
        /// Opaque red is stored as FFFF0000; hex parsing gives back the same int (negative here),
        /// which Color.FromArgb turns into the colour again.
        /// </summary>
        public void WriteProfileColor(string section, string entry, Color val) => WriteProfileObject(section, entry, val.ToArgb().ToString("X8"));
        public Color ReadProfileColor(string section, string entry, Color def)
            => int.TryParse(Read(section, entry), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int v) ? Color.FromArgb(v) : def;

        public void WriteProfileFont(string section, string entry, Font val)
            => WriteProfileObject(section, entry, new FontConverter().ConvertToInvariantString(val));
        public Font ReadProfileFont(string section, string entry, Font def)
        {
            string s = Read(section, entry);
            if (string.IsNullOrEmpty(s)) return def;
            try { return (Font)new FontConverter().ConvertFromInvariantString(s); }
            catch (Exception) { return def; }
        }

        public void WriteProfileSize(string section, string entry, Size val) => WriteProfileObject(section, entry, val.Width + ";" + val.Height);
        public Size ReadProfileSize(string section, string entry, Size def)
        {
            string[] p = Read(section, entry)?.Split(';');
            // Needs exactly two integer parts: "640;480" gives 640 x 480, while "640" or "1;2;3"
            // gives the default.
            return p != null && p.Length == 2 && int.TryParse(p[0], out int w) && int.TryParse(p[1], out int h) ? new Size(w, h) : def;
        }

        public void WriteProfileMultiString(string section, string entry, string[] val)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath(section)))
                key.SetValue(entry, val ?? new string[0], RegistryValueKind.MultiString);
        }

        public string[] ReadProfileMultiString(string section, string entry, string[] def)
            => ReadProfileObject(section, entry, def) as string[] ?? def;

        /// <summary>Deletes a section (sub key) with everything below it.</summary>
        public void Delete(string section)
        {
            // A missing key is no error; a null or empty section deletes the root key with all its
            // sections.
            Registry.CurrentUser.DeleteSubKeyTree(KeyPath(section), false);
        }

        public void DeleteValue(string section, string entry)
        {
            // Opened writable; a missing key or value is skipped without error.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(section), true))
                key?.DeleteValue(entry, false);
        }
    }
}
