/*
 * Serializes typed settings values as the text of child elements, either into an XmlNode tree or
 * through an XmlWriter, and reads them back from a node. Each type has one text form shared by
 * writer and reader: numbers in invariant culture, booleans as 1 or 0, colors as eight hex digits,
 * points and sizes as two integers joined by ';', and binary data and images as Base64. Every
 * loader takes a default and returns it when the node, the element or a parsable value is absent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace qualelia.View.Utility
{
    /// <summary>
    /// Reads and writes typed values as child elements of an xml node, in invariant culture.
    /// Load methods return the default when the element is missing or cannot be parsed.
    /// </summary>
    public static class XmlHelper
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static XmlElement AddElement(this XmlNode parent, string name)
        {
            // A document has no OwnerDocument, so the parent itself is used when it is the
            // document.
            XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
            XmlElement el = doc.CreateElement(name);
            parent.AppendChild(el);
            return el;
        }

        public static XmlElement AddElement(this XmlNode parent, string name, string value)
        {
            XmlElement el = AddElement(parent, name);
            // Null becomes an empty element rather than a missing one.
            el.InnerText = value ?? string.Empty;
            return el;
        }

        public static XmlElement AddElement(this XmlNode parent, string name, int value) => AddElement(parent, name, value.ToString(Inv));
        public static XmlElement AddElement(this XmlNode parent, string name, uint value) => AddElement(parent, name, value.ToString(Inv));
        public static XmlElement AddElement(this XmlNode parent, string name, long value) => AddElement(parent, name, value.ToString(Inv));
        public static XmlElement AddElement(this XmlNode parent, string name, ulong value) => AddElement(parent, name, value.ToString(Inv));
        public static XmlElement AddElement(this XmlNode parent, string name, short value) => AddElement(parent, name, value.ToString(Inv));
        public static XmlElement AddElement(this XmlNode parent, string name, bool value) => AddElement(parent, name, value ? "1" : "0");
        /// <summary>
        /// "R" writes enough digits for the text to parse back to the same double.
        /// </summary>
        public static XmlElement AddElement(this XmlNode parent, string name, double value) => AddElement(parent, name, value.ToString("R", Inv));
        public static XmlElement AddElement(this XmlNode parent, string name, float value) => AddElement(parent, name, value.ToString("R", Inv));
        public static XmlElement AddElement(this XmlNode parent, string name, Guid value) => AddElement(parent, name, value.ToString());
        /// <summary>
        /// Stored as a tick count, which LoadElementTimeSpan reads back through LoadElementInt64.
        /// </summary>
        public static XmlElement AddElement(this XmlNode parent, string name, TimeSpan value) => AddElement(parent, name, value.Ticks);
        public static XmlElement AddElement(this XmlNode parent, string name, DateTime value) => AddElement(parent, name, value.Ticks);
        /// <summary>
        /// Opaque red is written as FFFF0000; LoadElementColor parses that hex text into the int
        /// -65536 and gets the same color back.
        /// </summary>
        public static XmlElement AddElement(this XmlNode parent, string name, Color value) => AddElement(parent, name, value.ToArgb().ToString("X8"));
        /// <summary>
        /// Example: Point(10, -5) is written as "10;-5", which Pair reads back.
        /// </summary>
        public static XmlElement AddElement(this XmlNode parent, string name, Point value) => AddElement(parent, name, value.X + ";" + value.Y);
        public static XmlElement AddElement(this XmlNode parent, string name, Size value) => AddElement(parent, name, value.Width + ";" + value.Height);
        /// <summary>
        /// Written as the numeric value; LoadElementEnum accepts both this form and the name form
        /// of AddElementEnum.
        /// </summary>
        public static XmlElement AddElement(this XmlNode parent, string name, Enum value) => AddElement(parent, name, Convert.ToInt64(value).ToString(Inv));
        /// <summary>
        /// Null is written as an empty element, which LoadElementByteArray turns back into its
        /// default.
        /// </summary>
        public static XmlElement AddElement(this XmlNode parent, string name, byte[] value) => AddElement(parent, name, value == null ? string.Empty : Convert.ToBase64String(value));

        // The same values written as elements of a layout being saved.
        public static void AddElement(this XmlWriter xmlOut, string name, string value) => xmlOut.WriteElementString(name, value ?? string.Empty);
        public static void AddElement(this XmlWriter xmlOut, string name, int value) => AddElement(xmlOut, name, value.ToString(Inv));
        public static void AddElement(this XmlWriter xmlOut, string name, long value) => AddElement(xmlOut, name, value.ToString(Inv));
        public static void AddElement(this XmlWriter xmlOut, string name, bool value) => AddElement(xmlOut, name, value ? "1" : "0");
        public static void AddElement(this XmlWriter xmlOut, string name, double value) => AddElement(xmlOut, name, value.ToString("R", Inv));
        public static void AddElement(this XmlWriter xmlOut, string name, float value) => AddElement(xmlOut, name, value.ToString("R", Inv));
        public static void AddElement(this XmlWriter xmlOut, string name, Color value) => AddElement(xmlOut, name, value.ToArgb().ToString("X8"));
        public static void AddElement(this XmlWriter xmlOut, string name, Point value) => AddElement(xmlOut, name, value.X + ";" + value.Y);
        public static void AddElement(this XmlWriter xmlOut, string name, Size value) => AddElement(xmlOut, name, value.Width + ";" + value.Height);
        public static void AddElement(this XmlWriter xmlOut, string name, Font value) => AddElement(xmlOut, name, value == null ? string.Empty : new FontConverter().ConvertToInvariantString(value));
        /// <summary>
        /// Images are encoded as PNG and then as Base64 text.
        /// </summary>
        public static void AddElement(this XmlWriter xmlOut, string name, Image value)
        {
            if (value == null) { AddElement(xmlOut, name, string.Empty); return; }
            using (var ms = new MemoryStream())
            {
                value.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                AddElement(xmlOut, name, Convert.ToBase64String(ms.ToArray()));
            }
        }

        public static XmlElement AddElement(this XmlNode parent, string name, Font value)
        {
            return AddElement(parent, name, value == null ? string.Empty : new FontConverter().ConvertToInvariantString(value));
        }

        public static XmlElement AddElement(this XmlNode parent, string name, Image value)
        {
            if (value == null)
                return AddElement(parent, name, string.Empty);
            using (var ms = new MemoryStream())
            {
                value.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                // Passes the PNG bytes to the byte[] overload, which Base64-encodes them.
                return AddElement(parent, name, ms.ToArray());
            }
        }

        /// <summary>
        /// Writes one item child per string; LoadElementStringList reads all element children back
        /// in order, whatever their names.
        /// </summary>
        public static XmlElement AddElement(this XmlNode parent, string name, IEnumerable<string> values)
        {
            XmlElement el = AddElement(parent, name);
            foreach (string s in values)
                AddElement(el, "item", s);
            return el;
        }

        public static XmlElement AddElement(this XmlNode parent, string name, IEnumerable<double> values)
        {
            // Example: the values 1 and 2.5 become "1;2.5".
            return AddElement(parent, name, string.Join(";", values.Select(v => v.ToString("R", Inv))));
        }

        /// <summary>
        /// Writes the member name instead of the number.
        /// </summary>
        public static XmlElement AddElementEnum(this XmlNode parent, string name, Enum value) => AddElement(parent, name, value.ToString());

        public static void WriteAttribute(this XmlNode node, string name, object value)
        {
            XmlAttribute a = node.OwnerDocument.CreateAttribute(name);
            // Booleans become 1 or 0, matching LoadAttributeBool; other values use invariant
            // formatting.
            a.Value = Convert.ToString(value is bool b ? (b ? 1 : 0) : value, Inv);
            node.Attributes.Append(a);
        }

        static string Text(XmlNode node, string name)
        {
            // The indexer returns the first child element with that name. A null node or a missing
            // element gives null, which every loader turns into its default.
            XmlNode el = node?[name];
            return el?.InnerText;
        }

        public static string LoadElementString(this XmlNode node, string name, string def = "") => Text(node, name) ?? def;

        /// <summary>
        /// Null, empty, non-numeric or out-of-range text fails TryParse and returns def.
        /// </summary>
        public static int LoadElementInt(this XmlNode node, string name, int def = 0)
            => int.TryParse(Text(node, name), NumberStyles.Integer, Inv, out int v) ? v : def;
        public static short LoadElementInt16(this XmlNode node, string name, short def = 0)
            => short.TryParse(Text(node, name), NumberStyles.Integer, Inv, out short v) ? v : def;
        public static long LoadElementInt64(this XmlNode node, string name, long def = 0)
            => long.TryParse(Text(node, name), NumberStyles.Integer, Inv, out long v) ? v : def;
        public static uint LoadElementUInt32(this XmlNode node, string name, uint def = 0)
            => uint.TryParse(Text(node, name), NumberStyles.Integer, Inv, out uint v) ? v : def;
        public static ulong LoadElementUInt64(this XmlNode node, string name, ulong def = 0)
            => ulong.TryParse(Text(node, name), NumberStyles.Integer, Inv, out ulong v) ? v : def;
        /// <summary>
        /// Accepts plain hex digits only, because NumberStyles.HexNumber does not allow a 0x
        /// prefix.
        /// </summary>
        public static int LoadElementHexInt(this XmlNode node, string name, int def = 0)
            => int.TryParse(Text(node, name), NumberStyles.HexNumber, Inv, out int v) ? v : def;
        public static double LoadElementDouble(this XmlNode node, string name, double def = 0)
            => double.TryParse(Text(node, name), NumberStyles.Float, Inv, out double v) ? v : def;
        public static TimeSpan LoadElementTimeSpan(this XmlNode node, string name, TimeSpan def)
            => TimeSpan.FromTicks(LoadElementInt64(node, name, def.Ticks));

        /// <summary>
        /// Accepts 1 and 0 as written by this class, and true or false in any letter case; any
        /// other text gives def.
        /// </summary>
        public static bool LoadElementBool(this XmlNode node, string name, bool def = false)
        {
            string s = Text(node, name);
            if (s == null) return def;
            if (s == "1") return true;
            if (s == "0") return false;
            return bool.TryParse(s, out bool b) ? b : def;
        }

        public static Color LoadElementColor(this XmlNode node, string name, Color def)
        {
            string s = Text(node, name);
            return int.TryParse(s, NumberStyles.HexNumber, Inv, out int argb) ? Color.FromArgb(argb) : def;
        }

        public static Font LoadElementFont(this XmlNode node, string name, Font def)
        {
            string s = Text(node, name);
            if (string.IsNullOrEmpty(s)) return def;
            // Any converter failure falls back to def.
            try { return (Font)new FontConverter().ConvertFromInvariantString(s); }
            catch (Exception) { return def; }
        }

        /// <summary>
        /// Needs exactly two integer parts: "10;-5" gives {10, -5}, while "10", "10;5;1" or "a;5"
        /// give null.
        /// </summary>
        static int[] Pair(string s)
        {
            string[] parts = s?.Split(';');
            if (parts == null || parts.Length != 2) return null;
            return int.TryParse(parts[0], out int a) && int.TryParse(parts[1], out int b) ? new[] { a, b } : null;
        }

        public static Point LoadElementPoint(this XmlNode node, string name, Point def)
        {
            int[] p = Pair(Text(node, name));
            return p == null ? def : new Point(p[0], p[1]);
        }

        public static Size LoadElementSize(this XmlNode node, string name, Size def)
        {
            int[] p = Pair(Text(node, name));
            return p == null ? def : new Size(p[0], p[1]);
        }

        public static byte[] LoadElementByteArray(this XmlNode node, string name, byte[] def = null)
        {
            string s = Text(node, name);
            if (string.IsNullOrEmpty(s)) return def;
            try { return Convert.FromBase64String(s); }
            catch (FormatException) { return def; }
        }

        public static Image LoadElementImage(this XmlNode node, string name, Image def)
        {
            byte[] data = LoadElementByteArray(node, name);
            if (data == null) return def;
            // The stream is not disposed because an image made by Image.FromStream needs its
            // stream for as long as it lives. Data that cannot be decoded raises ArgumentException
            // and returns def.
            try { return Image.FromStream(new MemoryStream(data)); }
            catch (ArgumentException) { return def; }
        }

        public static T LoadElementEnum<T>(this XmlNode node, string name, T def) where T : struct
        {
            string s = Text(node, name);
            // Case-sensitive; both a member name and a number parse, and a missing element gives
            // def.
            return Enum.TryParse(s, out T v) ? v : def;
        }

        public static List<string> LoadElementStringList(this XmlNode node, string name)
        {
            var list = new List<string>();
            XmlNode el = node?[name];
            if (el != null)
                foreach (XmlNode c in el.ChildNodes)
                    if (c is XmlElement) list.Add(c.InnerText);
            return list;
        }

        public static List<double> LoadElementDoubleList(this XmlNode node, string name)
        {
            string s = Text(node, name);
            var list = new List<double>();
            if (!string.IsNullOrEmpty(s))
                foreach (string p in s.Split(';'))
                    if (double.TryParse(p, NumberStyles.Float, Inv, out double d)) list.Add(d);
            return list;
        }

        /// <summary>
        /// Signal ids are plain strings and are read like any other element text.
        /// </summary>
        public static string LoadElementSignalId(this XmlNode node, string name, string def = "") => LoadElementString(node, name, def);
        public static List<string> LoadElementSignalIdList(this XmlNode node, string name) => LoadElementStringList(node, name);

        static string Attr(XmlNode node, string name) => node?.Attributes?[name]?.Value;

        public static string LoadAttributeString(this XmlNode node, string name, string def = "") => Attr(node, name) ?? def;
        public static int LoadAttributeInt(this XmlNode node, string name, int def = 0)
            => int.TryParse(Attr(node, name), NumberStyles.Integer, Inv, out int v) ? v : def;
        public static double LoadAttributeDouble(this XmlNode node, string name, double def = 0)
            => double.TryParse(Attr(node, name), NumberStyles.Float, Inv, out double v) ? v : def;
        public static bool LoadAttributeBool(this XmlNode node, string name, bool def = false)
        {
            string s = Attr(node, name);
            if (s == null) return def;
            // Trace: "1" gives true, "true" or "False" parse normally, "0" gives false whatever
            // def is, and any other text gives def.
            return s == "1" || (bool.TryParse(s, out bool b) ? b : def && s != "0");
        }

        /// <summary>The node as indented xml text (used to compare configurations).</summary>
        public static string Serialize(XmlNode node)
        {
            // The writer is disposed before ToString, which flushes its output into the
            // StringWriter.
            var sw = new StringWriter(Inv);
            using (var w = new XmlTextWriter(sw) { Formatting = Formatting.Indented })
                node.WriteTo(w);
            return sw.ToString();
        }
    }
}
