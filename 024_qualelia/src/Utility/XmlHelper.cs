/*
 * Turns typed settings into element text and back. Each AddElement overload formats its value into
 * a string and either writes it through an XmlWriter or appends a new element under a node, and
 * both paths share the private format helpers at the end, so they produce identical text. Each
 * Load method takes the first child element with the given name, parses its text and returns the
 * default when that element is missing. An empty element behaves differently per type: strings and
 * byte arrays read it as an empty value and the integer and double readers try to parse it, while
 * fonts, sizes, points, time spans, signal ids, images, enums and booleans fall back to the
 * default.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace qualelia.Utility
{
    /// <summary>
    /// Writes settings as simple elements (to an XmlWriter or under an XmlNode) and reads them back
    /// from a loaded document. Numbers use '.' and no grouping, booleans "1"/"0", colors 8 hex
    /// digits ARGB, so the files read the same under any culture. A missing element gives the default.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Shared by every writer and most numeric readers. Its negative sign and other settings
        /// keep the NumberFormatInfo defaults; only the decimal and group separators are set.
        /// </summary>
        public static readonly NumberFormatInfo numberFormat;

        static XmlHelper()
        {
            numberFormat = new NumberFormatInfo();
            numberFormat.NumberDecimalSeparator = ".";
            // With no group separator, 1234567 is written as "1234567" and never as "1,234,567".
            numberFormat.NumberGroupSeparator = string.Empty;
        }

        #region writing to an XmlWriter
        /// <summary>
        /// A null string is written as an empty element, and reading it back gives "" rather than
        /// null.
        /// </summary>
        public static void AddElement(this XmlWriter xmlOut, string name, string val) { xmlOut.WriteElementString(name, val ?? string.Empty); }
        /// <summary>
        /// ParseBool reads "1"/"0" and also "True"/"False".
        /// </summary>
        public static void AddElement(this XmlWriter xmlOut, string name, bool val) { xmlOut.WriteElementString(name, val ? "1" : "0"); }
        public static void AddElement(this XmlWriter xmlOut, string name, int val) { xmlOut.WriteElementString(name, val.ToString(numberFormat)); }
        public static void AddElement(this XmlWriter xmlOut, string name, uint val) { xmlOut.WriteElementString(name, val.ToString(numberFormat)); }
        public static void AddElement(this XmlWriter xmlOut, string name, long val) { xmlOut.WriteElementString(name, val.ToString(numberFormat)); }
        public static void AddElement(this XmlWriter xmlOut, string name, ulong val) { xmlOut.WriteElementString(name, val.ToString(numberFormat)); }
        /// <summary>
        /// "R" writes enough digits that parsing the text gives back the exact same value, e.g. 0.1
        /// stays "0.1" and 1/3 keeps all its digits.
        /// </summary>
        public static void AddElement(this XmlWriter xmlOut, string name, float val) { xmlOut.WriteElementString(name, val.ToString("R", numberFormat)); }
        public static void AddElement(this XmlWriter xmlOut, string name, double val) { xmlOut.WriteElementString(name, val.ToString("R", numberFormat)); }
        /// <summary>
        /// Example: opaque red has ARGB 0xFFFF0000 and is written as "FFFF0000".
        /// </summary>
        public static void AddElement(this XmlWriter xmlOut, string name, Color val) { xmlOut.WriteElementString(name, ColorToString(val)); }
        /// <summary>
        /// Text is "name;size;style", e.g. "Arial;9.75;1" for a bold 9.75 pt font; a null font is
        /// written as an empty element.
        /// </summary>
        public static void AddElement(this XmlWriter xmlOut, string name, Font val) { xmlOut.WriteElementString(name, FontToString(val)); }
        /// <summary>
        /// Text is "width;height", e.g. "640;480"; Point uses "x;y" in the same way.
        /// </summary>
        public static void AddElement(this XmlWriter xmlOut, string name, Size val) { xmlOut.WriteElementString(name, val.Width + ";" + val.Height); }
        public static void AddElement(this XmlWriter xmlOut, string name, Point val) { xmlOut.WriteElementString(name, val.X + ";" + val.Y); }
        /// <summary>
        /// Example: 1.5 seconds is 15000000 ticks and is written as "15000000".
        /// </summary>
        public static void AddElement(this XmlWriter xmlOut, string name, TimeSpan val) { xmlOut.WriteElementString(name, val.Ticks.ToString(numberFormat)); }
        public static void AddElement(this XmlWriter xmlOut, string name, SignalId val) { xmlOut.WriteElementString(name, val.ToString()); }
        public static void AddElement(this XmlWriter xmlOut, string name, Image val) { xmlOut.WriteElementString(name, ImageToString(val)); }
        /// <summary>
        /// A null array is written empty, and LoadElementByteArray returns an empty array for it,
        /// not the default.
        /// </summary>
        public static void AddElement(this XmlWriter xmlOut, string name, byte[] val) { xmlOut.WriteElementString(name, val == null ? string.Empty : Convert.ToBase64String(val)); }
        public static void AddElement(this XmlWriter xmlOut, string name, IEnumerable<string> val) { xmlOut.WriteElementString(name, Escaper.Merge(val)); }
        /// <summary>
        /// Values are joined with ';' and no trailing separator, e.g. {1.5, 2} becomes "1.5;2".
        /// </summary>
        public static void AddElement(this XmlWriter xmlOut, string name, IEnumerable<double> val) { xmlOut.WriteElementString(name, JoinNumbers(val)); }
        public static void AddElement(this XmlWriter xmlOut, string name, IEnumerable<SignalId> val) { xmlOut.WriteElementString(name, JoinIds(val)); }
        /// <summary>
        /// Writes the member name, e.g. "Blue", and combined flags as "A, B". LoadElementEnum reads
        /// both forms.
        /// </summary>
        public static void AddElementEnum<T>(this XmlWriter xmlOut, string name, T val) where T : struct { xmlOut.WriteElementString(name, val.ToString()); }
        #endregion

        #region writing under an XmlNode
        /// <summary>
        /// The parent may be the XmlDocument itself, whose OwnerDocument is null, so the document
        /// is then used directly. The new element is returned so callers can nest further elements
        /// under it.
        /// </summary>
        public static XmlNode AddElement(this XmlNode parent, string name, string val)
        {
            XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
            XmlElement e = doc.CreateElement(name);
            e.InnerText = val ?? string.Empty;
            parent.AppendChild(e);
            return e;
        }
        public static XmlNode AddElement(this XmlNode parent, string name, bool val) { return AddElement(parent, name, val ? "1" : "0"); }
        public static XmlNode AddElement(this XmlNode parent, string name, int val) { return AddElement(parent, name, val.ToString(numberFormat)); }
        public static XmlNode AddElement(this XmlNode parent, string name, uint val) { return AddElement(parent, name, val.ToString(numberFormat)); }
        public static XmlNode AddElement(this XmlNode parent, string name, long val) { return AddElement(parent, name, val.ToString(numberFormat)); }
        public static XmlNode AddElement(this XmlNode parent, string name, ulong val) { return AddElement(parent, name, val.ToString(numberFormat)); }
        public static XmlNode AddElement(this XmlNode parent, string name, float val) { return AddElement(parent, name, val.ToString("R", numberFormat)); }
        public static XmlNode AddElement(this XmlNode parent, string name, double val) { return AddElement(parent, name, val.ToString("R", numberFormat)); }
        public static XmlNode AddElement(this XmlNode parent, string name, Color val) { return AddElement(parent, name, ColorToString(val)); }
        public static XmlNode AddElement(this XmlNode parent, string name, Font val) { return AddElement(parent, name, FontToString(val)); }
        public static XmlNode AddElement(this XmlNode parent, string name, Size val) { return AddElement(parent, name, val.Width + ";" + val.Height); }
        public static XmlNode AddElement(this XmlNode parent, string name, Point val) { return AddElement(parent, name, val.X + ";" + val.Y); }
        public static XmlNode AddElement(this XmlNode parent, string name, TimeSpan val) { return AddElement(parent, name, val.Ticks.ToString(numberFormat)); }
        public static XmlNode AddElement(this XmlNode parent, string name, SignalId val) { return AddElement(parent, name, val.ToString()); }
        public static XmlNode AddElement(this XmlNode parent, string name, Image val) { return AddElement(parent, name, ImageToString(val)); }
        public static XmlNode AddElement(this XmlNode parent, string name, byte[] val) { return AddElement(parent, name, val == null ? string.Empty : Convert.ToBase64String(val)); }
        public static XmlNode AddElement(this XmlNode parent, string name, IEnumerable<string> val) { return AddElement(parent, name, Escaper.Merge(val)); }
        public static XmlNode AddElement(this XmlNode parent, string name, IEnumerable<double> val) { return AddElement(parent, name, JoinNumbers(val)); }
        public static XmlNode AddElement(this XmlNode parent, string name, IEnumerable<SignalId> val) { return AddElement(parent, name, JoinIds(val)); }
        public static XmlNode AddElementEnum<T>(this XmlNode parent, string name, T val) where T : struct { return AddElement(parent, name, val.ToString()); }

        /// <summary>
        /// Convert.ToString with numberFormat writes numbers with '.' and booleans as
        /// "True"/"False", which LoadAttributeBool accepts. Appending an attribute whose name
        /// already exists replaces the old one.
        /// </summary>
        public static void WriteAttribute(this XmlNode node, string name, object val)
        {
            XmlDocument doc = node as XmlDocument ?? node.OwnerDocument;
            XmlAttribute a = doc.CreateAttribute(name);
            a.Value = Convert.ToString(val, numberFormat) ?? string.Empty;
            node.Attributes.Append(a);
        }

        /// <summary>The node with its children as XML text.</summary>
        public static string Serialize(XmlNode node)
        {
            // A null node gives null instead of text.
            return node == null ? null : node.OuterXml;
        }
        #endregion

        #region reading
        /// <summary>
        /// Null means either no parent or no child element with that name; an empty element gives
        /// "". The loaders use this difference to decide between the default and parsing.
        /// </summary>
        static string Text(XmlNode parent, string name)
        {
            if (parent == null)
                return null;
            XmlNode n = parent[name];
            return n == null ? null : n.InnerText;
        }

        /// <summary>
        /// Both a missing element and an empty one give "".
        /// </summary>
        public static string LoadElementString(this XmlNode parent, string name) { return LoadElementString(parent, name, string.Empty); }
        public static string LoadElementString(this XmlNode parent, string name, string defaultValue) { return Text(parent, name) ?? defaultValue; }

        public static bool LoadElementBool(this XmlNode parent, string name) { return LoadElementBool(parent, name, false); }
        public static bool LoadElementBool(this XmlNode parent, string name, bool defaultValue) { return ParseBool(Text(parent, name), defaultValue); }

        public static int LoadElementInt(this XmlNode parent, string name) { return LoadElementInt(parent, name, 0); }
        public static int LoadElementInt(this XmlNode parent, string name, int defaultValue)
        {
            string s = Text(parent, name);
            // A missing element gives the default. Text that is present is parsed, so empty or
            // malformed text throws FormatException and a value beyond int range throws
            // OverflowException.
            return s == null ? defaultValue : int.Parse(s, NumberStyles.Integer, numberFormat);
        }
        public static int LoadElementHexInt(this XmlNode parent, string name, int defaultValue)
        {
            string s = Text(parent, name);
            // Hex digits only, with no "0x" and no sign: "FF" gives 255, and "FFFFFFFF" gives -1.
            return s == null ? defaultValue : int.Parse(s, NumberStyles.HexNumber);
        }
        public static uint LoadElementUInt(this XmlNode parent, string name, uint defaultValue)
        {
            string s = Text(parent, name);
            return s == null ? defaultValue : uint.Parse(s, NumberStyles.Integer, numberFormat);
        }
        public static uint LoadElementUInt32(this XmlNode parent, string name, uint defaultValue) { return LoadElementUInt(parent, name, defaultValue); }
        /// <summary>A number written as a double (e.g. "1E+07") is read as well.</summary>
        public static long LoadElementInt64(this XmlNode parent, string name, long defaultValue)
        {
            string s = Text(parent, name);
            if (s == null)
                return defaultValue;
            long val;
            if (long.TryParse(s, NumberStyles.Integer, numberFormat, out val))
                return val;
            // Example: "1E+07" fails the integer parse, reads as the double 10000000.0 and becomes
            // 10000000. A fraction is cut toward zero, so "2.9" gives 2.
            return (long)double.Parse(s, NumberStyles.Float, numberFormat);
        }
        public static ulong LoadElementUInt64(this XmlNode parent, string name, ulong defaultValue)
        {
            string s = Text(parent, name);
            return s == null ? defaultValue : ulong.Parse(s, NumberStyles.Integer, numberFormat);
        }

        public static double LoadElementDouble(this XmlNode parent, string name) { return LoadElementDouble(parent, name, 0.0); }
        public static double LoadElementDouble(this XmlNode parent, string name, double defaultValue)
        {
            string s = Text(parent, name);
            return s == null ? defaultValue : double.Parse(s, NumberStyles.Float, numberFormat);
        }

        public static Color LoadElementColor(this XmlNode parent, string name, Color defaultValue)
        {
            string s = Text(parent, name);
            // Reverses ColorToString: "FFFF0000" parses to the negative int -65536, which FromArgb
            // turns back into opaque red.
            return s == null ? defaultValue : Color.FromArgb(int.Parse(s, NumberStyles.HexNumber));
        }

        public static Font LoadElementFont(this XmlNode parent, string name, Font defaultValue)
        {
            string s = Text(parent, name);
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            // Too few parts, an unparsable size or style, or a Font constructor that throws all
            // land in the catch and return the default.
            string[] p = s.Split(';');
            try
            {
                return new Font(p[0], float.Parse(p[1], numberFormat), (FontStyle)int.Parse(p[2]));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static Size LoadElementSize(this XmlNode parent, string name, Size defaultValue)
        {
            string s = Text(parent, name);
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            string[] p = s.Split(';');
            // There is no fallback here: text without a ';' or with a non-integer part throws.
            return new Size(int.Parse(p[0]), int.Parse(p[1]));
        }

        public static Point LoadElementPoint(this XmlNode parent, string name, Point defaultValue)
        {
            string s = Text(parent, name);
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            string[] p = s.Split(';');
            return new Point(int.Parse(p[0]), int.Parse(p[1]));
        }

        /// <summary>Written as ticks; a "d.hh:mm:ss" text is read as well.</summary>
        public static TimeSpan LoadElementTimeSpan(this XmlNode parent, string name, TimeSpan defaultValue)
        {
            string s = Text(parent, name);
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            long ticks;
            // A plain integer is read as ticks, so "5" is 5 ticks, not the 5 days TimeSpan.Parse
            // would give it.
            if (long.TryParse(s, NumberStyles.Integer, numberFormat, out ticks))
                return TimeSpan.FromTicks(ticks);
            // Example: "1.02:03:04" is 1 day, 2 hours, 3 minutes and 4 seconds. Text that is
            // neither ticks nor a time span throws.
            return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
        }

        public static SignalId LoadElementSignalId(this XmlNode parent, string name, SignalId defaultValue)
        {
            string s = Text(parent, name);
            return string.IsNullOrEmpty(s) ? defaultValue : SignalId.Parse(s);
        }

        public static List<SignalId> LoadElementSignalIdList(this XmlNode parent, string name)
        {
            // Always returns a new list, which is empty for a missing or empty element.
            List<SignalId> list = new List<SignalId>();
            string s = Text(parent, name);
            if (!string.IsNullOrEmpty(s))
                foreach (string part in s.Split(';'))
                    list.Add(SignalId.Parse(part));
            return list;
        }

        public static List<double> LoadElementDoubleList(this XmlNode parent, string name)
        {
            List<double> list = new List<double>();
            string s = Text(parent, name);
            if (!string.IsNullOrEmpty(s))
                foreach (string part in s.Split(';'))
                    list.Add(double.Parse(part, NumberStyles.Float, numberFormat));
            return list;
        }

        public static List<string> LoadElementStringList(this XmlNode parent, string name)
        {
            string s = Text(parent, name);
            return string.IsNullOrEmpty(s) ? new List<string>() : Escaper.Unmerge(s);
        }

        public static byte[] LoadElementByteArray(this XmlNode parent, string name, byte[] defaultValue)
        {
            string s = Text(parent, name);
            // A missing element gives the default, while an empty one decodes to an empty array.
            return s == null ? defaultValue : Convert.FromBase64String(s);
        }

        public static Image LoadElementImage(this XmlNode parent, string name, Image defaultValue)
        {
            string s = Text(parent, name);
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            // The stream stays open because GDI+ needs it for as long as the image is used.
            return Image.FromStream(new MemoryStream(Convert.FromBase64String(s)));
        }

        /// <summary>Reads the enum by member name, or by its number for older files.</summary>
        public static T LoadElementEnum<T>(this XmlNode parent, string name, T defaultValue) where T : struct
        {
            string s = Text(parent, name);
            T val;
            // The true argument makes names case-insensitive, and numeric text parses too, even a
            // number with no defined member, e.g. "99" gives (T)99. Unknown names give the
            // default.
            if (string.IsNullOrEmpty(s) || !Enum.TryParse(s, true, out val))
                return defaultValue;
            return val;
        }

        public static string LoadAttributeString(this XmlNode node, string name, string defaultValue)
        {
            // A null node or one without an attribute collection counts as a missing attribute.
            XmlAttribute a = node == null || node.Attributes == null ? null : node.Attributes[name];
            return a == null ? defaultValue : a.Value;
        }
        public static string LoadAttributeString(this XmlNode node, string name) { return LoadAttributeString(node, name, string.Empty); }
        public static int LoadAttributeInt(this XmlNode node, string name, int defaultValue)
        {
            // Null is passed as the default so a missing attribute can be told apart from an empty
            // one.
            string s = LoadAttributeString(node, name, null);
            return s == null ? defaultValue : int.Parse(s, NumberStyles.Integer, numberFormat);
        }
        public static bool LoadAttributeBool(this XmlNode node, string name, bool defaultValue) { return ParseBool(LoadAttributeString(node, name, null), defaultValue); }
        public static double LoadAttributeDouble(this XmlNode node, string name, double defaultValue)
        {
            string s = LoadAttributeString(node, name, null);
            return s == null ? defaultValue : double.Parse(s, NumberStyles.Float, numberFormat);
        }
        #endregion

        #region formats
        static bool ParseBool(string s, bool defaultValue)
        {
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            bool b;
            // bool.TryParse accepts "True"/"false" in any case. Otherwise the text must be an
            // integer: "1" gives true, any other number such as "0" or "2" gives false, and
            // non-numeric text throws.
            if (bool.TryParse(s, out b))
                return b;
            return int.Parse(s, NumberStyles.Integer, numberFormat) == 1;
        }

        /// <summary>
        /// X8 always gives eight digits, so a fully transparent black is "00000000".
        /// </summary>
        static string ColorToString(Color c) { return c.ToArgb().ToString("X8"); }

        static string FontToString(Font f)
        {
            // Style is written as its integer, e.g. Bold | Italic is 3.
            return f == null ? string.Empty : f.Name + ";" + f.Size.ToString(numberFormat) + ";" + (int)f.Style;
        }

        static string ImageToString(Image img)
        {
            if (img == null)
                return string.Empty;
            using (MemoryStream ms = new MemoryStream())
            {
                // The image is always stored as PNG, whatever format it was loaded from.
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        static string JoinNumbers(IEnumerable<double> val)
        {
            StringBuilder sb = new StringBuilder();
            if (val != null)
                foreach (double d in val)
                    sb.Append(sb.Length > 0 ? ";" : "").Append(d.ToString("R", numberFormat));
            return sb.ToString();
        }

        static string JoinIds(IEnumerable<SignalId> val)
        {
            StringBuilder sb = new StringBuilder();
            if (val != null)
                foreach (SignalId id in val)
                    sb.Append(sb.Length > 0 ? ";" : "").Append(id.ToString());
            return sb.ToString();
        }
        #endregion
    }
}
