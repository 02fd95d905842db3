/*
 * Writes setting values as one XML element each and reads them back, so a value written by an
 * AddElement overload can be read by the matching loader. Writing goes through an XmlWriter.
 * Reading finds a direct child by name through Text, parses it with the invariant culture, and
 * falls back to the caller's default when the parent is null, the element is missing or the text
 * does not parse. Elements and attributes share ParseBool for booleans. The string list is the
 * only value that writes child elements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace qualelia.CaptureCAM.Utility
{
    /// <summary>
    /// Writes camera settings as simple elements and reads them back. Numbers are written
    /// culture-invariant, booleans as "1"/"0" (read also as true/false), a point as "X;Y", a string
    /// list as one element with an "Item" child per string. A missing element gives the default.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Used for every number written and parsed, so a file reads the same on a machine whose
        /// culture writes 1.5 as "1,5".
        /// </summary>
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// A null string is written as an empty element, so it reads back as the empty string
        /// rather than null or the default, because the element then exists.
        /// </summary>
        public static void AddElement(XmlWriter writer, string name, string val) { writer.WriteElementString(name, val ?? string.Empty); }
        public static void AddElement(XmlWriter writer, string name, bool val) { writer.WriteElementString(name, val ? "1" : "0"); }
        public static void AddElement(XmlWriter writer, string name, int val) { writer.WriteElementString(name, val.ToString(inv)); }
        public static void AddElement(XmlWriter writer, string name, uint val) { writer.WriteElementString(name, val.ToString(inv)); }
        public static void AddElement(XmlWriter writer, string name, long val) { writer.WriteElementString(name, val.ToString(inv)); }
        public static void AddElement(XmlWriter writer, string name, ulong val) { writer.WriteElementString(name, val.ToString(inv)); }
        /// <summary>
        /// The "R" round-trip format writes enough digits for parsing to give back the same value,
        /// and may use an exponent such as "1E-05".
        /// </summary>
        public static void AddElement(XmlWriter writer, string name, float val) { writer.WriteElementString(name, val.ToString("R", inv)); }
        public static void AddElement(XmlWriter writer, string name, double val) { writer.WriteElementString(name, val.ToString("R", inv)); }
        /// <summary>
        /// The point (10,-3) is written as "10;-3", the form LoadElementPoint splits at the
        /// semicolon.
        /// </summary>
        public static void AddElement(XmlWriter writer, string name, Point val) { writer.WriteElementString(name, val.X.ToString(inv) + ";" + val.Y.ToString(inv)); }

        public static void AddElement(XmlWriter writer, string name, IEnumerable<string> val)
        {
            // The element is written even for a null or empty sequence, so reading it back gives
            // an empty list; a null string in the sequence becomes an empty Item.
            writer.WriteStartElement(name);
            if (val != null)
                foreach (string s in val)
                    writer.WriteElementString("Item", s ?? string.Empty);
            writer.WriteEndElement();
        }

        /// <summary>The node with its children as XML text, as written back by read-only configs.</summary>
        public static string Serialize(XmlNode node)
        {
            // A null node gives the empty string.
            return node == null ? string.Empty : node.OuterXml;
        }

        static string Text(XmlNode parent, string name)
        {
            // The indexer finds only the first direct child element with that name, not deeper
            // ones; a null parent or a missing child gives null, which every loader takes as "use
            // the default".
            XmlNode n = parent == null ? null : parent[name];
            return n == null ? null : n.InnerText;
        }

        public static string LoadElementString(XmlNode parent, string name) { return LoadElementString(parent, name, string.Empty); }
        /// <summary>
        /// An element that exists but is empty gives the empty string, not defaultValue; only a
        /// missing element gives the default.
        /// </summary>
        public static string LoadElementString(XmlNode parent, string name, string defaultValue) { return Text(parent, name) ?? defaultValue; }

        public static bool LoadElementBool(XmlNode parent, string name) { return LoadElementBool(parent, name, false); }
        public static bool LoadElementBool(XmlNode parent, string name, bool defaultValue) { return ParseBool(Text(parent, name), defaultValue); }

        public static int LoadElementInt(XmlNode parent, string name) { return LoadElementInt(parent, name, 0); }
        public static int LoadElementInt(XmlNode parent, string name, int defaultValue)
        {
            int v;
            // TryParse fails on null, so a missing element, text such as "12a" and a value out of
            // the int range all give defaultValue.
            return int.TryParse(Text(parent, name), NumberStyles.Integer, inv, out v) ? v : defaultValue;
        }

        public static short LoadElementInt16(XmlNode parent, string name, short defaultValue)
        {
            short v;
            // The Int16, Int64, UInt32 and UInt64 loaders follow the same pattern with their own
            // range: "70000" as Int16 or "-1" as UInt32 fails and gives the default.
            return short.TryParse(Text(parent, name), NumberStyles.Integer, inv, out v) ? v : defaultValue;
        }

        public static long LoadElementInt64(XmlNode parent, string name, long defaultValue)
        {
            long v;
            return long.TryParse(Text(parent, name), NumberStyles.Integer, inv, out v) ? v : defaultValue;
        }

        public static uint LoadElementUInt32(XmlNode parent, string name, uint defaultValue)
        {
            uint v;
            return uint.TryParse(Text(parent, name), NumberStyles.Integer, inv, out v) ? v : defaultValue;
        }

        public static ulong LoadElementUInt64(XmlNode parent, string name, ulong defaultValue)
        {
            ulong v;
            return ulong.TryParse(Text(parent, name), NumberStyles.Integer, inv, out v) ? v : defaultValue;
        }

        public static double LoadElementDouble(XmlNode parent, string name) { return LoadElementDouble(parent, name, 0.0); }
        public static double LoadElementDouble(XmlNode parent, string name, double defaultValue)
        {
            double v;
            // NumberStyles.Float accepts a sign, a decimal point and an exponent, so the "R"
            // output with "E-05" parses, but thousands separators do not.
            return double.TryParse(Text(parent, name), NumberStyles.Float, inv, out v) ? v : defaultValue;
        }

        public static Point LoadElementPoint(XmlNode parent, string name, Point defaultValue)
        {
            string s = Text(parent, name);
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            string[] p = s.Split(';');
            int x, y;
            // Exactly two integer parts are needed: "5;6;7" has three parts and "5;" has an empty
            // second part, so both give the default rather than a partial point.
            if (p.Length != 2 || !int.TryParse(p[0], NumberStyles.Integer, inv, out x) || !int.TryParse(p[1], NumberStyles.Integer, inv, out y))
                return defaultValue;
            return new Point(x, y);
        }

        /// <summary>The "Item" children of the element; an empty list when it is missing.</summary>
        public static List<string> LoadElementStringList(XmlNode parent, string name)
        {
            var list = new List<string>();
            XmlNode n = parent == null ? null : parent[name];
            // Only children named Item are taken, in document order; other children are skipped. A
            // missing element or one without Item children gives an empty list, never null.
            if (n != null)
                foreach (XmlNode item in n.ChildNodes)
                    if (item.Name == "Item")
                        list.Add(item.InnerText);
            return list;
        }

        public static string LoadAttributeString(XmlNode node, string name, string defaultValue)
        {
            // Attributes is null on nodes that are not elements, so this check keeps the lookup
            // from failing on such a node.
            XmlAttribute a = node == null || node.Attributes == null ? null : node.Attributes[name];
            return a == null ? defaultValue : a.Value;
        }

        public static int LoadAttributeInt(XmlNode node, string name, int defaultValue)
        {
            int v;
            // The null default makes a missing attribute fail TryParse and so give defaultValue.
            return int.TryParse(LoadAttributeString(node, name, null), NumberStyles.Integer, inv, out v) ? v : defaultValue;
        }

        public static bool LoadAttributeBool(XmlNode node, string name, bool defaultValue)
        {
            return ParseBool(LoadAttributeString(node, name, null), defaultValue);
        }

        static bool ParseBool(string s, bool defaultValue)
        {
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            bool b;
            // bool.TryParse takes "True" or "false" in any letter case.
            if (bool.TryParse(s, out b))
                return b;
            int i;
            // Failing that, any integer counts, zero as false and any other as true: "1", "0" and
            // "2" parse, while "yes" gives the default.
            return int.TryParse(s, NumberStyles.Integer, inv, out i) ? i != 0 : defaultValue;
        }
    }
}
