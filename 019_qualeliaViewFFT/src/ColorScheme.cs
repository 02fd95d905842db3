/*
 * A named color scheme: a color list plus flags for default, read-only and interpolation along
 * planes and frequencies. Built-in schemes come from the CLDefaultType constructor and are
 * read-only; user schemes come from the name constructor or from XML. Clone and CopyTo give the
 * target its own cloned color list, and EqualsNotOverride compares by value, which is how settings
 * code recognises a loaded scheme as a built-in one.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class ColorScheme
    {
        private ColorList colorList;
        private string name;
        private bool bDefault;
        private bool bReadOnly;
        private bool bInterpolatePlanes;
        private bool bInterpolateFrequencies;

        public ColorScheme(string name_)
        {
            colorList = new ColorList();
            Init(name_, false, false);
        }

        public ColorScheme(CLDefaultType defaultType)
        {
            colorList = new ColorList(defaultType);
            // Always read-only; marked default only for CLDefaultType.Default.
            Init(ColorList.GetName(defaultType), defaultType == CLDefaultType.Default, true);
        }

        private void Init(string name_, bool bDefault_, bool bReadOnly_)
        {
            // Every new scheme starts with intermediate colors and both interpolations on; XML
            // loading overrides these.
            colorList.UseIntermediateColors = true;
            bDefault = bDefault_;
            bReadOnly = bReadOnly_;
            name = name_;
            bInterpolatePlanes = true;
            bInterpolateFrequencies = true;
        }

        public static string CreateUniqueName(List<ColorScheme> list)
        {
            return CreateUniqueName(list, Properties.Resources.Scheme);
        }

        /// <summary>
        /// Tries the proposal itself, then the proposal plus 0, 1, … up to 9999, and returns the
        /// first candidate that no scheme in the list uses. E.g. with "Scheme" and "Scheme0" taken
        /// it returns "Scheme1"; if all are taken, the last candidate tried is returned.
        /// </summary>
        public static string CreateUniqueName(List<ColorScheme> list, string nameProposal)
        {
            string candidate = string.Empty;
            for (int nr = -1; nr < 10000; nr++)
            {
                bool found = false;
                candidate = (nr == -1) ? nameProposal : nameProposal + nr.ToString();
                for (int idx = 0; idx < list.Count; idx++)
                {
                    // Exact, case-sensitive string comparison.
                    if (list[idx].name == candidate)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    break;
            }
            return candidate;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool Default
        {
            get { return bDefault; }
            set { bDefault = value; }
        }

        public bool ReadOnly
        {
            get { return bReadOnly; }
            set { bReadOnly = value; }
        }

        public bool InterpolatePlanes
        {
            get { return bInterpolatePlanes; }
            set { bInterpolatePlanes = value; }
        }

        public bool InterpolateFrequencies
        {
            get { return bInterpolateFrequencies; }
            set { bInterpolateFrequencies = value; }
        }

        public ColorList ColorList
        {
            get { return colorList; }
        }

        public ColorScheme Clone()
        {
            // The name constructor resets the flags, so each one is copied afterwards, along with
            // a cloned color list.
            ColorScheme copy = new ColorScheme(name);
            copy.colorList = colorList.Clone();
            copy.bDefault = bDefault;
            copy.bReadOnly = bReadOnly;
            copy.bInterpolatePlanes = bInterpolatePlanes;
            copy.bInterpolateFrequencies = bInterpolateFrequencies;
            return copy;
        }

        /// <summary>
        /// Colors and positions are written as strings produced by the color list, next to the
        /// flags; LoadFromXml reads the same element names.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("ColorScheme");
            string colors, positions;
            colorList.SaveToStrings(out colors, out positions);
            XmlHelper.AddElement(xmlOut, "Colors", colors);
            XmlHelper.AddElement(xmlOut, "Positions", positions);
            XmlHelper.AddElement(xmlOut, "UseIntermediateColors", colorList.UseIntermediateColors);
            XmlHelper.AddElement(xmlOut, "name", name);
            XmlHelper.AddElement(xmlOut, "bInterpolatePlanes", bInterpolatePlanes);
            XmlHelper.AddElement(xmlOut, "bInterpolateFrequencies", bInterpolateFrequencies);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Writes each perspective setting in turn; no ColorScheme element is written around them.
        /// </summary>
        public static void SaveToXml(XmlTextWriter xmlOut, List<PerspectiveSettings> settings)
        {
            foreach (PerspectiveSettings setting in settings)
                setting.SaveToXml(xmlOut);
        }

        public static ColorScheme LoadFromXml(XmlNode colorNode)
        {
            // A null node yields an unnamed scheme with the constructor defaults.
            ColorScheme scheme = new ColorScheme(string.Empty);
            if (colorNode == null)
                return scheme;
            string colors = XmlHelper.LoadElementString(colorNode, "Colors", "");
            string positions = XmlHelper.LoadElementString(colorNode, "Positions", "");
            scheme.colorList.LoadFromStrings(colors, positions, 0.0, 100.0);
            // Unlike a new scheme, a missing element here means intermediate colors are off.
            scheme.colorList.UseIntermediateColors = XmlHelper.LoadElementBool(colorNode, "UseIntermediateColors", false);
            scheme.name = XmlHelper.LoadElementString(colorNode, "name", "");
            scheme.bInterpolatePlanes = XmlHelper.LoadElementBool(colorNode, "bInterpolatePlanes", true);
            scheme.bInterpolateFrequencies = XmlHelper.LoadElementBool(colorNode, "bInterpolateFrequencies", true);
            return scheme;
        }

        /// <summary>
        /// The target gets its own clone of the color list rather than sharing this scheme's list
        /// object.
        /// </summary>
        public void CopyTo(ColorScheme other)
        {
            other.bDefault = bDefault;
            other.colorList = colorList.Clone();
            other.name = name;
            other.bReadOnly = bReadOnly;
            other.bInterpolateFrequencies = bInterpolateFrequencies;
            other.bInterpolatePlanes = bInterpolatePlanes;
        }

        public override string ToString()
        {
            return name;
        }

        public bool EqualsNotOverride(ColorScheme other)
        {
            return EqualsNotOverride(other, false);
        }

        /// <summary>
        /// A field-by-field comparison used in place of an Equals override; passing true skips the
        /// default and read-only flags, so a loaded copy of a built-in scheme can still match it.
        /// </summary>
        public bool EqualsNotOverride(ColorScheme other, bool bIgnoreReadOnlyAndDefault)
        {
            if (other == null)
                return false;
            if (name != other.name)
                return false;
            if (!bIgnoreReadOnlyAndDefault)
            {
                if (bDefault != other.bDefault)
                    return false;
                if (bReadOnly != other.bReadOnly)
                    return false;
            }
            if (!ColorList.Equals(colorList, other.colorList))
                return false;
            if (bInterpolatePlanes != other.bInterpolatePlanes)
                return false;
            if (bInterpolateFrequencies != other.bInterpolateFrequencies)
                return false;
            return true;
        }
    }
}
