/*
 * Reads and writes typed values as text in named child elements of XML nodes: booleans as 1 or 0,
 * numbers with a fixed format, colors as ARGB hex. Each loader returns its default when the
 * element is missing and otherwise parses the text, throwing on malformed text.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Globalization;

namespace qualelia.S7Adb
{
    class XmlHelper
    {
        public static XmlNode AddElement(XmlNode pParent, string name, bool val)
        {
            return AddElement(pParent, name, val ? "1" : "0");
        }

        /// <summary>
        /// Fixes '.' as decimal separator and no grouping so doubles read back the same under any
        /// current culture, e.g. 1234.5 is written "1234.5", never "1.234,5".
        /// </summary>
        static XmlHelper()
        {
            numberFormat = new NumberFormatInfo();
            numberFormat.NumberDecimalSeparator = ".";
            numberFormat.NumberGroupSeparator = string.Empty;
        }

        public static XmlNode AddElement(XmlNode pParent, string name, int val)
        {
            return AddElement(pParent, name, val.ToString());
        }

        public static XmlNode AddElement(XmlNode pParent, string name, double val)
        {
            return AddElement(pParent, name, val.ToString(numberFormat));
        }

        public static XmlNode AddElement(XmlNode pParent, string name, Color val)
        {
            // Eight hex digits, alpha first, e.g. opaque red is "FFFF0000".
            return AddElement(pParent, name, val.ToArgb().ToString("X8"));
        }

        public static XmlNode AddElement(XmlNode pParent, string name, string val)
        {
            // pParent must be a node inside a document, not the XmlDocument itself, whose
            // OwnerDocument is null.
            XmlElement xe = pParent.OwnerDocument.CreateElement(name);
            xe.InnerText = val;
            pParent.AppendChild(xe);
            return xe;
        }

        public static bool LoadElementBool(XmlNode pParent, string name)
        {
            return LoadElementBool(pParent, name, false);
        }

        /// <summary>
        /// Only text parsing to 1 gives true; other integers give false and non-numeric text throws
        /// a FormatException.
        /// </summary>
        public static bool LoadElementBool(XmlNode pParent, string name, bool defaultValue)
        {
            bool val = defaultValue;
            // The indexer yields the first child element with this name, or null.
            XmlNode xPtr = pParent[name];
            if (xPtr != null)
                val = (Int32.Parse(xPtr.InnerText) == 1);
            return val;
        }

        public static int LoadElementInt(XmlNode pParent, string name)
        {
            return LoadElementInt(pParent, name, 0);
        }

        public static int LoadElementInt(XmlNode pParent, string name, int defaultValue)
        {
            int val = defaultValue;
            XmlNode xPtr = pParent[name];
            if (xPtr != null)
                val = Int32.Parse(xPtr.InnerText);
            return val;
        }

        public static int LoadElementHexInt(XmlNode pParent, string name)
        {
            return LoadElementHexInt(pParent, name, 0);
        }

        /// <summary>
        /// HexNumber takes digits without a 0x prefix; values above 7FFFFFFF wrap into negative
        /// ints.
        /// </summary>
        public static int LoadElementHexInt(XmlNode pParent, string name, int defaultValue)
        {
            int val = defaultValue;
            XmlNode xPtr = pParent[name];
            if (xPtr != null)
                val = Int32.Parse(xPtr.InnerText, NumberStyles.HexNumber);
            return val;
        }

        public static double LoadElementDouble(XmlNode pParent, string name)
        {
            return LoadElementDouble(pParent, name, 0.0);
        }

        public static double LoadElementDouble(XmlNode pParent, string name, double defaultValue)
        {
            double val = defaultValue;
            XmlNode xPtr = pParent[name];
            if (xPtr != null)
                val = Double.Parse(xPtr.InnerText, numberFormat);
            return val;
        }

        /// <summary>
        /// Reads the format AddElement writes, so "FFFF0000" parses to -65536 and back to opaque
        /// red.
        /// </summary>
        public static Color LoadElementColor(XmlNode pParent, string name, Color defColor)
        {
            Color val = defColor;
            XmlNode xPtr = pParent[name];
            if (xPtr != null)
                val = Color.FromArgb(Int32.Parse(xPtr.InnerText, NumberStyles.HexNumber));
            return val;
        }

        public static string LoadElementString(XmlNode pParent, string name)
        {
            return LoadElementString(pParent, name, String.Empty);
        }

        public static string LoadElementString(XmlNode pParent, string name, string defaultValue)
        {
            string val = defaultValue;
            XmlNode xPtr = pParent[name];
            if (xPtr != null)
                val = xPtr.InnerText;
            return val;
        }    

      

        private static NumberFormatInfo numberFormat;        
    }
}
