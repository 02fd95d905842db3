/*
 * Turns a value between 0 and 1 into an int color by indexing a lookup table sampled from the
 * current scheme's color list. The table is null until UpdateColorRange builds it, so before that
 * call GetColor returns -1 and GetNrColors returns 1. ApplySettings swaps in new settings only
 * when they differ and flags repaint and layout; it does not rebuild the table itself.
 */
using System;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class ColorManager
    {
        private Manager manager;
        private ColorSettings colorSettings;
        private int[] colorRange;

        public ColorManager(Manager manager)
        {
            this.manager = manager;
            colorSettings = new ColorSettings(manager.View.Mode);
            colorRange = null;
        }

        public Manager Manager
        {
            get { return manager; }
        }

        public ColorList ColorList
        {
            get { return colorSettings.CurrentColorScheme.ColorList; }
        }

        public ColorSettings Settings
        {
            get { return colorSettings; }
        }

        public ColorSettings CreateSettings()
        {
            return colorSettings.Clone();
        }

        /// <summary>
        /// Equal settings leave everything untouched; otherwise the caller's SettingsActions is
        /// marked so paint data and the full layout are recomputed.
        /// </summary>
        public void ApplySettings(ColorSettings newColorSettings, SettingsActions actions)
        {
            if (colorSettings.EqualsNotOverride(newColorSettings))
                return;
            colorSettings = newColorSettings;
            actions.calcPaintData = true;
            actions.FullLayout = true;
        }

        public static ColorSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            return ColorSettings.LoadFromXml(mode, node);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            colorSettings.SaveToXml(xmlOut);
        }

        public int GetColor(double percentage)
        {
            if (colorRange == null)
                return -1;
            int color;
            // The cast truncates: with 1000 entries, 0.5 gives index 500, 1.0 gives 1000 and is
            // clamped to 999, and negative values clamp to 0.
            int index = (int)(percentage * colorRange.Length);
            if (index < 0)
                color = colorRange[0];
            else if (index >= colorRange.Length)
                color = colorRange[colorRange.Length - 1];
            else
                color = colorRange[index];
            return color;
        }

        public int GetNrColors()
        {
            if (colorRange == null)
                return 1;
            return colorRange.Length;
        }

        public void UpdateColorRange()
        {
            // The table has at least 1000 entries; a 1920x1080 chart gives 1920, one entry per
            // pixel along the longer side.
            int nrColors = Math.Max(GetPixelMaxRangeForColors(), 1000);
            colorRange = new int[nrColors];
            ColorList list = colorSettings.CurrentColorScheme.ColorList;
            // Samples positions idx/nrColors, from 0 up to just below 1.
            for (int idx = 0; idx < colorRange.Length; idx++)
                colorRange[idx] = list.GetColor((double)idx / nrColors);
        }

        private int GetPixelMaxRangeForColors()
        {
            return Math.Max(manager.Chart.Height, manager.Chart.Width);
        }
    }
}
