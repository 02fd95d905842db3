/*
 * Holds the available color schemes, the selected one, and the automatic color band and fade-out
 * options for a view mode. Five built-in read-only schemes are created once in the static
 * constructor and shared by every instance; a new instance starts with those same objects, then
 * reads the selection and options from the registry. The registry keeps only an index among the
 * built-ins, while XML keeps the full list, user schemes included, plus the selected index. Clone
 * builds a copy whose schemes are all cloned, so the copy can be edited and later compared with
 * EqualsNotOverride before being applied.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class ColorSettings : MainRegistrySettings
    {
        public const string Section = "Colors";
        public const int NrAutomaticColorBandsDefault = 10;

        protected ColorScheme currentColorScheme;
        protected List<ColorScheme> colorSchemeList;
        protected bool bEnableAutomaticColorsBands;
        protected bool bFadeOutColorsForOldPlanes;
        protected int nrAutomaticColorBands = NrAutomaticColorBandsDefault;

        /// <summary>
        /// Always the first built-in, the CLDefaultType.Default scheme; used whenever no valid
        /// selection exists.
        /// </summary>
        private static ColorScheme DefaultColorScheme;
        private static List<ColorScheme> readOnlySchemes;

        public ColorSettings(FFTView.ViewMode mode) : base(mode)
        {
            colorSchemeList = new List<ColorScheme>();
            // Adds the shared read-only instances themselves, not copies, so they sit at the front
            // in built-in order.
            colorSchemeList.AddRange(readOnlySchemes);
            currentColorScheme = DefaultColorScheme;
            // Runs last, so the registry selection and options replace the defaults just set.
            LoadFromRegistry();
        }

        static ColorSettings()
        {
            readOnlySchemes = new List<ColorScheme>();
            readOnlySchemes.Add(new ColorScheme(CLDefaultType.Default));
            readOnlySchemes.Add(new ColorScheme(CLDefaultType.Rainbow));
            readOnlySchemes.Add(new ColorScheme(CLDefaultType.Gray));
            readOnlySchemes.Add(new ColorScheme(CLDefaultType.Thermal));
            readOnlySchemes.Add(new ColorScheme(CLDefaultType.BlueRed));
            DefaultColorScheme = readOnlySchemes[0];
        }

        public bool FadeOutColorsForOldPlanes
        {
            get { return bFadeOutColorsForOldPlanes; }
            set { bFadeOutColorsForOldPlanes = value; }
        }

        public int NrAutomaticColorBands
        {
            get { return nrAutomaticColorBands; }
            set { nrAutomaticColorBands = value; }
        }

        public bool EnableAutomaticColorBands
        {
            get { return bEnableAutomaticColorsBands; }
            set { bEnableAutomaticColorsBands = value; }
        }

        public ColorScheme CurrentColorScheme
        {
            get { return currentColorScheme; }
        }

        public List<ColorScheme> ColorSchemes
        {
            get { return colorSchemeList; }
        }

        public List<ColorScheme> ReadOnlySchemes
        {
            get { return readOnlySchemes; }
        }

        /// <summary>
        /// ColorScheme has no Equals override, so Contains matches by reference; a scheme not in
        /// this list, such as one from another ColorSettings, resets the selection to the default.
        /// </summary>
        public void UpdateCurrentColorScheme(ColorScheme colorScheme)
        {
            if (colorSchemeList.Contains(colorScheme))
                currentColorScheme = colorScheme;
            else
                currentColorScheme = DefaultColorScheme;
        }

        public ColorSettings Clone()
        {
            // The constructor also reads the registry; the list is then replaced, and the
            // selection is remapped to the clone of the current scheme, matched by reference.
            ColorSettings copy = new ColorSettings(Mode);
            copy.colorSchemeList.Clear();
            foreach (ColorScheme scheme in colorSchemeList)
            {
                ColorScheme schemeCopy = scheme.Clone();
                copy.colorSchemeList.Add(schemeCopy);
                if (scheme == currentColorScheme)
                    copy.currentColorScheme = schemeCopy;
            }
            copy.nrAutomaticColorBands = nrAutomaticColorBands;
            copy.bEnableAutomaticColorsBands = bEnableAutomaticColorsBands;
            copy.bFadeOutColorsForOldPlanes = bFadeOutColorsForOldPlanes;
            return copy;
        }

        public static ColorSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            ColorSettings settings = new ColorSettings(mode);
            // Without a ColorSettings element, the scheme list and selection stay as the registry
            // set them.
            XmlNode colorNode = node["ColorSettings"];
            if (colorNode != null)
                LoadSchemes(settings, colorNode);
            settings.nrAutomaticColorBands = XmlHelper.LoadElementInt(colorNode, "NrColorBands", NrAutomaticColorBandsDefault);
            settings.bEnableAutomaticColorsBands = XmlHelper.LoadElementBool(colorNode, "EnableColorBands", false);
            settings.bFadeOutColorsForOldPlanes = XmlHelper.LoadElementBool(colorNode, "FadeOutColorsForOldPlanes", false);
            return settings;
        }

        private static void LoadSchemes(ColorSettings settings, XmlNode node)
        {
            XmlNode schemesNode = node["ColorSchemes"];
            if (schemesNode == null)
                return;
            // CurrentColorScheme is a sibling of ColorSchemes, as SaveColorSchemes writes it; -1
            // when absent.
            int savedIndex = XmlHelper.LoadElementInt(node, "CurrentColorScheme", -1);
            int currentIndex = LoadListFromXml(schemesNode, savedIndex, settings.colorSchemeList);
            bool validIndex = currentIndex >= 0 && currentIndex < settings.colorSchemeList.Count;
            // An index outside the list falls back to the first scheme, the default built-in.
            settings.UpdateCurrentColorScheme(validIndex ? settings.colorSchemeList[currentIndex] : settings.colorSchemeList[0]);
        }

        public static int LoadListFromXml(XmlNode node, int currentIndex, List<ColorScheme> colorSchemes)
        {
            int newIndex = currentIndex;
            // Keeps only the read-only built-ins, so reloading does not duplicate user schemes.
            colorSchemes.RemoveAll(x => !x.ReadOnly);
            XmlNodeList schemeNodes = node.SelectNodes("child::ColorScheme");
            for (int idx = 0; idx < schemeNodes.Count; idx++)
            {
                ColorScheme scheme = ColorScheme.LoadFromXml(schemeNodes[idx]);
                bool isCurrent = idx == currentIndex;
                // Matches ignore the default and read-only flags, since a scheme read from XML has
                // both set to false.
                ColorScheme readOnlyScheme = readOnlySchemes.Find(x => x.EqualsNotOverride(scheme, true));
                // A saved copy of a built-in is never added again; it only moves the selection to
                // that built-in. Its position in readOnlySchemes is also its position in the list,
                // because the built-ins lead the list.
                if (readOnlyScheme != null && isCurrent)
                {
                    newIndex = readOnlySchemes.IndexOf(readOnlyScheme);
                }
                else
                {
                    if (readOnlyScheme == null)
                    {
                        // A user scheme named like an existing one gets a numeric suffix, e.g.
                        // "Gray" with different colors becomes "Gray0".
                        scheme.Name = ColorScheme.CreateUniqueName(colorSchemes, scheme.Name);
                        colorSchemes.Add(scheme);
                    }
                    // E.g. saved [the five built-ins, "Mine"] with index 5: the built-ins are
                    // skipped and "Mine" is appended at position 5, so 5 is returned.
                    if (isCurrent)
                        newIndex = colorSchemes.Count - 1;
                }
            }
            return newIndex;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("ColorSettings");
            SaveColorSchemes(xmlOut);
            XmlHelper.AddElement(xmlOut, "NrColorBands", nrAutomaticColorBands);
            XmlHelper.AddElement(xmlOut, "EnableColorBands", bEnableAutomaticColorsBands);
            XmlHelper.AddElement(xmlOut, "FadeOutColorsForOldPlanes", bFadeOutColorsForOldPlanes);
            xmlOut.WriteEndElement();
        }

        private void SaveColorSchemes(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("ColorSchemes");
            foreach (ColorScheme scheme in colorSchemeList)
                scheme.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            // Written after the ColorSchemes element; -1 if the current scheme is not in the list.
            XmlHelper.AddElement(xmlOut, "CurrentColorScheme", colorSchemeList.IndexOf(currentColorScheme));
        }

        public bool EqualsNotOverride(ColorSettings colorSettings)
        {
            if (!colorSettings.currentColorScheme.EqualsNotOverride(CurrentColorScheme))
                return false;
            if (colorSchemeList.Count != colorSettings.colorSchemeList.Count)
                return false;
            // Order matters: lists holding the same schemes in another order compare unequal. Each
            // scheme's flags are included here, unlike in the XML matching.
            for (int idx = 0; idx < colorSchemeList.Count; idx++)
            {
                if (!colorSchemeList[idx].EqualsNotOverride(colorSettings.colorSchemeList[idx]))
                    return false;
            }
            if (bEnableAutomaticColorsBands != colorSettings.bEnableAutomaticColorsBands)
                return false;
            if (nrAutomaticColorBands != colorSettings.nrAutomaticColorBands)
                return false;
            if (bFadeOutColorsForOldPlanes != colorSettings.bFadeOutColorsForOldPlanes)
                return false;
            return true;
        }

        private void LoadFromRegistry()
        {
            // Only a built-in can be selected from the registry; any out-of-range index selects
            // the first one.
            int schemeIndex = Profiler.ReadProfileInt(Section, "colors", 0);
            if (schemeIndex >= 0 && schemeIndex < readOnlySchemes.Count)
                currentColorScheme = readOnlySchemes[schemeIndex];
            else
                currentColorScheme = readOnlySchemes[0];
            nrAutomaticColorBands = Profiler.ReadProfileInt(Section, "NrColorBands", NrAutomaticColorBandsDefault);
            bEnableAutomaticColorsBands = Profiler.ReadProfileBool(Section, "EnableColorBands", false);
            bFadeOutColorsForOldPlanes = Profiler.ReadProfileBool(Section, "FadeOutColorsForOldPlanes", false);
        }

        public void SaveToRegistry()
        {
            // A user scheme finds no built-in match and stores -1, which LoadFromRegistry turns
            // back into the default built-in.
            int schemeIndex = readOnlySchemes.FindIndex(x => x.EqualsNotOverride(currentColorScheme));
            Profiler.WriteProfileInt(Section, "colors", schemeIndex);
            Profiler.WriteProfileInt(Section, "NrColorBands", nrAutomaticColorBands);
            Profiler.WriteProfileBool(Section, "EnableColorBands", bEnableAutomaticColorsBands);
            SaveFadeOutToRegistry();
        }

        /// <summary>
        /// Writes only the fade-out flag; SaveToRegistry also calls it.
        /// </summary>
        public void SaveFadeOutToRegistry()
        {
            Profiler.WriteProfileBool(Section, "FadeOutColorsForOldPlanes", bFadeOutColorsForOldPlanes);
        }
    }
}
