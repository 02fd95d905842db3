/*
 * Holds the options for reading a delimited text data file: the delimiter, which rows hold names,
 * units and info fields, the row where data starts, the decimal separator, and how the X base is
 * chosen. The constructor sets defaults. LoadFromXml and LoadFromRegistry overwrite each field
 * with a stored value, passing the field's current value as the fallback, so any entry that is
 * missing keeps what was already there. SaveToXml and SaveToRegistry write the same fields under
 * the same names. IsSame compares two instances and skips the row and unit fields that their flags
 * mark as unused.
 */
using System;
using System.Xml;
using qualelia.View.Utility;
using System.Globalization;

namespace qualelia.View.GraphMan
{
    [Serializable]
    class TextFileSettings
    {
        /// <summary>
        /// Stored as its integer character code in both XML and the profile, and cast back to char
        /// on load.
        /// </summary>
        public char Delimiter;
        public bool Gather;
        public bool HasNames;
        /// <summary>
        /// Row number for the names line; IsSame only compares it when HasNames is set, and the
        /// same holds for RowUnits and RowInfoFields with their flags.
        /// </summary>
        public Int32 RowNames;
        public bool HasUnits;
        public Int32 RowUnits;
        public bool HasInfoFields;
        public Int32 RowInfoFields;
        public Int32 RowData;
        /// <summary>
        /// Kept as a string rather than a char; the default comes from the current culture, so a
        /// fresh instance differs between machines with different regional settings.
        /// </summary>
        public string DecimalPoint;
        public bool Lengthbased;
        
        /// <summary>
        /// Stored as the enum's integer value; when it is None, ManualXBase becomes part of the
        /// equality check in IsSame.
        /// </summary>
        public TextFileXBaseColumn XBaseColumn;

        //LengthGating
        public Int32 ManualXBase;
        /// <summary>
        /// Only compared in IsSame when Lengthbased is true.
        /// </summary>
        public string LengthUnit;
        
        public TextFileSettings()
        {
            Delimiter = '\t';
            Gather = false;
            HasNames = false;
            RowNames = 1;
            HasUnits = false;
            RowUnits = 2;
            HasInfoFields = false;
            RowInfoFields = 4;
            RowData = 5;
            // On a culture that uses a comma as the separator this default is ",", otherwise for
            // example ".".
            DecimalPoint = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            XBaseColumn = TextFileXBaseColumn.None;
            ManualXBase = 10000;
            LengthUnit = "m";
            Lengthbased = false;
        }

        public void SaveToXml(XmlWriter xmlOut)
        {
            // LoadFromXml looks up this same element name as a direct child of the node it is
            // given, so the two names must stay identical.
            xmlOut.WriteStartElement("TextFileSettings");
            XmlHelper.AddElement(xmlOut, "Delimiter", (int)Delimiter);
            XmlHelper.AddElement(xmlOut, "Gather", Gather);
            XmlHelper.AddElement(xmlOut, "HasNames", HasNames);
            XmlHelper.AddElement(xmlOut, "RowNames", RowNames);
            XmlHelper.AddElement(xmlOut, "HasUnits", HasUnits);
            XmlHelper.AddElement(xmlOut, "RowUnits", RowUnits);
            XmlHelper.AddElement(xmlOut, "HasInfoFields", HasInfoFields);
            XmlHelper.AddElement(xmlOut, "RowInfoFields", RowInfoFields);
            XmlHelper.AddElement(xmlOut, "RowData", RowData);
            XmlHelper.AddElement(xmlOut, "DecimalPoint", DecimalPoint);
            XmlHelper.AddElement(xmlOut, "Lengthbased", Lengthbased);
            XmlHelper.AddElement(xmlOut, "XBaseColumn", (int)XBaseColumn);
            XmlHelper.AddElement(xmlOut, "ManualXBase", ManualXBase);
            XmlHelper.AddElement(xmlOut, "LengthUnit", LengthUnit);
            xmlOut.WriteEndElement();

        }

        public void LoadFromXml(XmlNode parentNode)
        {
            // Looks only at a direct child named TextFileSettings; if it is absent the method
            // returns and every field keeps its default or earlier value.
            XmlNode node = parentNode["TextFileSettings"];
            if (node == null)
                return;
            // The stored integer is cast back to char, and the current delimiter is passed as the
            // fallback.
            Delimiter = (char)XmlHelper.LoadElementInt(node, "Delimiter", Delimiter);
            Gather = XmlHelper.LoadElementBool(node, "Gather", Gather);
            HasNames = XmlHelper.LoadElementBool(node, "HasNames", HasNames);
            RowNames = XmlHelper.LoadElementInt(node, "RowNames", RowNames);
            HasUnits = XmlHelper.LoadElementBool(node, "HasUnits", HasUnits);
            RowUnits = XmlHelper.LoadElementInt(node, "RowUnits", RowUnits);
            HasInfoFields = XmlHelper.LoadElementBool(node, "HasInfoFields", HasInfoFields);
            RowInfoFields = XmlHelper.LoadElementInt(node, "RowInfoFields", RowInfoFields);
            RowData = XmlHelper.LoadElementInt(node, "RowData", RowData);
            DecimalPoint = XmlHelper.LoadElementString(node, "DecimalPoint", DecimalPoint);
            Lengthbased = XmlHelper.LoadElementBool(node, "Lengthbased", Lengthbased);
            // The stored integer is cast directly to the enum, and the current value is passed as
            // the fallback.
            XBaseColumn = (TextFileXBaseColumn)XmlHelper.LoadElementInt(node, "XBaseColumn", (int)XBaseColumn);
            ManualXBase = XmlHelper.LoadElementInt(node, "ManualXBase", ManualXBase);
            LengthUnit = XmlHelper.LoadElementString(node, "LengthUnit", LengthUnit);
        }

        public void LoadFromRegistry(Profiler profiler)
        {

            // All reads use the same key path that SaveToRegistry writes to, and each passes the
            // current field as the default, so a first run with no stored profile keeps the
            // constructor's values.
            Delimiter = (char)profiler.ReadProfileInt("DataSource\\TextFileSettings", "Delimiter", Delimiter);
            Gather = profiler.ReadProfileBool("DataSource\\TextFileSettings", "Gather", Gather);
            HasNames = profiler.ReadProfileBool("DataSource\\TextFileSettings", "HasNames", HasNames);
            RowNames = profiler.ReadProfileInt("DataSource\\TextFileSettings", "RowNames", RowNames);
            HasUnits = profiler.ReadProfileBool("DataSource\\TextFileSettings", "HasUnits", HasUnits);
            RowUnits = profiler.ReadProfileInt("DataSource\\TextFileSettings", "RowUnits", RowUnits);
            HasInfoFields = profiler.ReadProfileBool("DataSource\\TextFileSettings", "HasInfoFields", HasInfoFields);
            RowInfoFields = profiler.ReadProfileInt("DataSource\\TextFileSettings", "RowInfoFields", RowInfoFields);
            RowData = profiler.ReadProfileInt("DataSource\\TextFileSettings", "RowData", RowData);
            DecimalPoint = profiler.ReadProfileString("DataSource\\TextFileSettings", "DecimalPoint", DecimalPoint);
            Lengthbased = profiler.ReadProfileBool("DataSource\\TextFileSettings", "Lengthbased", Lengthbased);
            XBaseColumn = (TextFileXBaseColumn)profiler.ReadProfileInt("DataSource\\TextFileSettings", "XBaseColumn", (int)XBaseColumn);
            ManualXBase = profiler.ReadProfileInt("DataSource\\TextFileSettings", "ManualXBase", ManualXBase);
            LengthUnit = profiler.ReadProfileString("DataSource\\TextFileSettings", "LengthUnit", LengthUnit);
        }

        public void SaveToRegistry(Profiler profiler)
        {
            // The value names here must match those read in LoadFromRegistry, or a saved setting
            // would not be picked up again.
            profiler.WriteProfileInt("DataSource\\TextFileSettings", "Delimiter", (int)Delimiter);
            profiler.WriteProfileBool("DataSource\\TextFileSettings", "Gather", Gather);
            profiler.WriteProfileBool("DataSource\\TextFileSettings", "HasNames", HasNames);
            profiler.WriteProfileInt("DataSource\\TextFileSettings", "RowNames", RowNames);
            profiler.WriteProfileBool("DataSource\\TextFileSettings", "HasUnits", HasUnits);
            profiler.WriteProfileInt("DataSource\\TextFileSettings", "RowUnits", RowUnits);
            profiler.WriteProfileBool("DataSource\\TextFileSettings", "HasInfoFields", HasInfoFields);
            profiler.WriteProfileInt("DataSource\\TextFileSettings", "RowInfoFields", RowInfoFields);
            profiler.WriteProfileInt("DataSource\\TextFileSettings", "RowData", RowData);
            profiler.WriteProfileString("DataSource\\TextFileSettings", "DecimalPoint", DecimalPoint);
            profiler.WriteProfileBool("DataSource\\TextFileSettings", "Lengthbased", Lengthbased);
            profiler.WriteProfileInt("DataSource\\TextFileSettings", "XBaseColumn", (int)XBaseColumn);
            profiler.WriteProfileDouble("DataSource\\TextFileSettings", "ManualXBase", ManualXBase);
            profiler.WriteProfileString("DataSource\\TextFileSettings", "LengthUnit", LengthUnit);
        }

        /// <summary>
        /// Dereferences the argument without a check, so settings must not be null. Unused values
        /// do not count: two instances with HasNames false and RowNames 1 and 3 compare as the
        /// same.
        /// </summary>
        public bool IsSame(TextFileSettings settings)
        {
            if (Delimiter != settings.Delimiter)
                return false;
            if (Gather != settings.Gather)
                return false;
            if (HasNames != settings.HasNames)
                return false;
            if (HasNames && RowNames != settings.RowNames)
                return false;
            if (HasUnits != settings.HasUnits)
                return false;
            if (HasUnits && RowUnits != settings.RowUnits)
                return false;
            if (HasInfoFields != settings.HasInfoFields)
                return false;
            if (HasInfoFields && RowInfoFields != settings.RowInfoFields)
                return false;
            // The data start row is always compared, whatever the flags say.
            if (RowData != settings.RowData)
                return false;
            if (DecimalPoint != settings.DecimalPoint)
                return false;
            if (Lengthbased != settings.Lengthbased)
                return false;
            if (XBaseColumn != settings.XBaseColumn)
                return false;
            // ManualXBase only matters when no X base column is chosen: if both share a value
            // other than None, ManualXBase 10000 against 500 still counts as the same.
            if (XBaseColumn == TextFileXBaseColumn.None && ManualXBase != settings.ManualXBase)
                return false;
            // The unit only matters in length-based mode; if Lengthbased is false, "m" against
            // "km" still counts as the same.
            if (Lengthbased && LengthUnit != settings.LengthUnit)
                return false;
            return true;
        }
    }
}
