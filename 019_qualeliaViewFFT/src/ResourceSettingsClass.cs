/*
 * Holds a view's colours, fonts and three colour pools and moves them between the registry, XML
 * and copies. LoadFromRegistry reads each value from the main profile of the view mode, falling
 * back to built-in defaults, and remembers mode and section so SaveToRegistry writes back to the
 * same place. LoadFromXml clones a current instance and overrides only the elements present;
 * SaveToXml writes the same element names. ColorsEqual and EqualsNotOverride compare by value,
 * ApplyPrintSettings swaps in printer colours, and Dispose frees the four fonts, which each Clone
 * owns separately.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Colours and fonts of a view. The colour pool gives the curves their colours by index, the band
    /// and marker pools do the same for bands and markers. Kept per view mode in the main profile;
    /// a plr host uses its own section ("Resources_plr").
    /// </summary>
    public class ResourceSettings : IDisposable
    {
        const string Section = "Resources";
        /// <summary>
        /// Shared by all instances, built on first access and never disposed by this class.
        /// </summary>
        static ImageList toolbarImages;

        public Color backColor, foreColor, chartColor, gridColor, markerColor;
        public Color[] colorPool, colorPoolBands, colorPoolMarkers;
        public Font fontAxis, fontLabel, fontLegend, fontTimeParameters;
        /// <summary>
        /// Neither loader reads it; ApplyPrintSettings is the only place here that changes it, and
        /// EqualsNotOverride compares it.
        /// </summary>
        public bool allowTransparant = true;
        /// <summary>
        /// Set by LoadFromRegistry; SaveToRegistry uses mode and section to write back to the same
        /// profile section.
        /// </summary>
        FFTView.ViewMode mode;
        string section;

        /// <summary>
        /// The length of each default pool fixes how many entries are read, saved and loaded: 16
        /// curve colours here, 8 band and 8 marker colours below.
        /// </summary>
        static readonly Color[] DefaultPool =
        {
            Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Magenta, Color.DarkCyan,
            Color.Brown, Color.DarkViolet, Color.Olive, Color.Navy, Color.Maroon, Color.Teal,
            Color.DeepPink, Color.SteelBlue, Color.SeaGreen, Color.Chocolate
        };
        /// <summary>
        /// Partly transparent band colours, alpha 96 of 255.
        /// </summary>
        static readonly Color[] DefaultBandPool =
        {
            Color.FromArgb(96, Color.LightGreen), Color.FromArgb(96, Color.LightBlue), Color.FromArgb(96, Color.Khaki),
            Color.FromArgb(96, Color.LightPink), Color.FromArgb(96, Color.Plum), Color.FromArgb(96, Color.PaleTurquoise),
            Color.FromArgb(96, Color.PeachPuff), Color.FromArgb(96, Color.Thistle)
        };
        static readonly Color[] DefaultMarkerPool =
        {
            Color.Red, Color.Blue, Color.Green, Color.DarkOrange, Color.Magenta, Color.DarkCyan, Color.Brown, Color.Black
        };

        /// <summary>The toolbar strip cut in 16x16 images; the views address them by index.</summary>
        public static ImageList ToolbarImages
        {
            get
            {
                if (toolbarImages == null)
                {
                    // Magenta pixels of the strip count as transparent; if the resource is missing
                    // the list stays empty but is still cached.
                    toolbarImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16), TransparentColor = Color.Magenta };
                    Bitmap strip = Properties.Resources.toolbar_large;
                    if (strip != null)
                        toolbarImages.Images.AddStrip(strip);
                }
                return toolbarImages;
            }
        }

        /// <summary>
        /// Builds a new Font on every access instead of sharing one instance.
        /// </summary>
        static Font DefaultFont => new Font("Microsoft Sans Serif", 8.25f);

        public static ResourceSettings LoadFromRegistry(FFTView.ViewMode mode, bool plrHost)
        {
            // plrHost picks the section Resources_plr for both registry read and write, while the
            // XML element is always named Resources.
            var s = new ResourceSettings { mode = mode, section = plrHost ? Section + "_plr" : Section };
            Profiler p = ViewPlugin.GetMainProfile(mode);
            s.backColor = p.ReadProfileColor(s.section, "backColor", SystemColors.Control);
            s.foreColor = p.ReadProfileColor(s.section, "foreColor", Color.Black);
            s.chartColor = p.ReadProfileColor(s.section, "chartColor", Color.White);
            s.gridColor = p.ReadProfileColor(s.section, "gridColor", Color.LightGray);
            s.markerColor = p.ReadProfileColor(s.section, "markerColor", Color.Red);
            s.fontAxis = p.ReadProfileFont(s.section, "fontAxis", DefaultFont);
            s.fontLabel = p.ReadProfileFont(s.section, "fontLabel", DefaultFont);
            s.fontLegend = p.ReadProfileFont(s.section, "fontLegend", DefaultFont);
            s.fontTimeParameters = p.ReadProfileFont(s.section, "fontTimeParameters", DefaultFont);
            s.colorPool = ReadPool(p, s.section, "color", DefaultPool);
            s.colorPoolBands = ReadPool(p, s.section, "colorBand", DefaultBandPool);
            s.colorPoolMarkers = ReadPool(p, s.section, "colorMarker", DefaultMarkerPool);
            return s;
        }

        static Color[] ReadPool(Profiler p, string section, string key, Color[] defaults)
        {
            // Keys are the prefix plus the index, e.g. color0 to color15; the pool always has the
            // length of the defaults, whatever the profile holds.
            var pool = new Color[defaults.Length];
            for (int i = 0; i < pool.Length; i++)
                pool[i] = p.ReadProfileColor(section, key + i, defaults[i]);
            return pool;
        }

        public void SaveToRegistry()
        {
            Profiler p = ViewPlugin.GetMainProfile(mode);
            p.WriteProfileColor(section, "backColor", backColor);
            p.WriteProfileColor(section, "foreColor", foreColor);
            p.WriteProfileColor(section, "chartColor", chartColor);
            p.WriteProfileColor(section, "gridColor", gridColor);
            p.WriteProfileColor(section, "markerColor", markerColor);
            p.WriteProfileFont(section, "fontAxis", fontAxis);
            p.WriteProfileFont(section, "fontLabel", fontLabel);
            p.WriteProfileFont(section, "fontLegend", fontLegend);
            p.WriteProfileFont(section, "fontTimeParameters", fontTimeParameters);
            // Writes as many entries per pool as ReadPool reads, under the same prefix-plus-index
            // keys.
            for (int i = 0; i < colorPool.Length; i++) p.WriteProfileColor(section, "color" + i, colorPool[i]);
            for (int i = 0; i < colorPoolBands.Length; i++) p.WriteProfileColor(section, "colorBand" + i, colorPoolBands[i]);
            for (int i = 0; i < colorPoolMarkers.Length; i++) p.WriteProfileColor(section, "colorMarker" + i, colorPoolMarkers[i]);
        }

        /// <summary>Starts from the current settings, so values missing in the file stay as they are.</summary>
        public static ResourceSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node, ResourceSettings current)
        {
            // Working on a clone leaves the fonts and pools of current untouched; the clone also
            // keeps current's section, so it saves to the registry where current did.
            ResourceSettings s = current.Clone();
            s.mode = mode;
            // No node or no Resources element: the clone comes back unchanged apart from mode.
            node = node?[Section];
            if (node != null)
            {
                s.backColor = XmlHelper.LoadElementColor(node, "backColor", s.backColor);
                s.foreColor = XmlHelper.LoadElementColor(node, "foreColor", s.foreColor);
                s.chartColor = XmlHelper.LoadElementColor(node, "chartColor", s.chartColor);
                s.gridColor = XmlHelper.LoadElementColor(node, "gridColor", s.gridColor);
                s.markerColor = XmlHelper.LoadElementColor(node, "markerColor", s.markerColor);
                s.fontAxis = XmlHelper.LoadElementFont(node, "fontAxis", s.fontAxis);
                s.fontLabel = XmlHelper.LoadElementFont(node, "fontLabel", s.fontLabel);
                s.fontLegend = XmlHelper.LoadElementFont(node, "fontLegend", s.fontLegend);
                s.fontTimeParameters = XmlHelper.LoadElementFont(node, "fontTimeParameters", s.fontTimeParameters);
                // Pool sizes come from the clone, so extra colorN elements in the file are ignored
                // and missing ones keep the current colour.
                for (int i = 0; i < s.colorPool.Length; i++) s.colorPool[i] = XmlHelper.LoadElementColor(node, "color" + i, s.colorPool[i]);
                for (int i = 0; i < s.colorPoolBands.Length; i++) s.colorPoolBands[i] = XmlHelper.LoadElementColor(node, "colorBand" + i, s.colorPoolBands[i]);
                for (int i = 0; i < s.colorPoolMarkers.Length; i++) s.colorPoolMarkers[i] = XmlHelper.LoadElementColor(node, "colorMarker" + i, s.colorPoolMarkers[i]);
            }
            return s;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(Section);
            XmlHelper.AddElement(xmlOut, "backColor", backColor);
            XmlHelper.AddElement(xmlOut, "foreColor", foreColor);
            XmlHelper.AddElement(xmlOut, "chartColor", chartColor);
            XmlHelper.AddElement(xmlOut, "gridColor", gridColor);
            XmlHelper.AddElement(xmlOut, "markerColor", markerColor);
            XmlHelper.AddElement(xmlOut, "fontAxis", fontAxis);
            XmlHelper.AddElement(xmlOut, "fontLabel", fontLabel);
            XmlHelper.AddElement(xmlOut, "fontLegend", fontLegend);
            XmlHelper.AddElement(xmlOut, "fontTimeParameters", fontTimeParameters);
            for (int i = 0; i < colorPool.Length; i++) XmlHelper.AddElement(xmlOut, "color" + i, colorPool[i]);
            for (int i = 0; i < colorPoolBands.Length; i++) XmlHelper.AddElement(xmlOut, "colorBand" + i, colorPoolBands[i]);
            for (int i = 0; i < colorPoolMarkers.Length; i++) XmlHelper.AddElement(xmlOut, "colorMarker" + i, colorPoolMarkers[i]);
            xmlOut.WriteEndElement();
        }

        /// <summary>Deep copy: pools and fonts are copied, so disposing one copy leaves the other intact.</summary>
        public ResourceSettings Clone()
        {
            // MemberwiseClone shares the arrays and fonts; the lines below replace them with
            // copies so Dispose on one instance leaves the other usable. All four fonts must be
            // non-null here.
            var s = (ResourceSettings)MemberwiseClone();
            s.colorPool = (Color[])colorPool.Clone();
            s.colorPoolBands = (Color[])colorPoolBands.Clone();
            s.colorPoolMarkers = (Color[])colorPoolMarkers.Clone();
            s.fontAxis = (Font)fontAxis.Clone();
            s.fontLabel = (Font)fontLabel.Clone();
            s.fontLegend = (Font)fontLegend.Clone();
            s.fontTimeParameters = (Font)fontTimeParameters.Clone();
            return s;
        }

        static bool PoolEqual(Color[] a, Color[] b)
        {
            // Pools of different length are never equal; otherwise colours are compared pairwise,
            // alpha included.
            if (a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i]) return false;
            return true;
        }

        public bool ColorsEqual(ResourceSettings other)
        {
            // Fonts and allowTransparant are left out here; Color equality includes alpha.
            return backColor == other.backColor && foreColor == other.foreColor && chartColor == other.chartColor
                && gridColor == other.gridColor && markerColor == other.markerColor
                && PoolEqual(colorPool, other.colorPool) && PoolEqual(colorPoolBands, other.colorPoolBands)
                && PoolEqual(colorPoolMarkers, other.colorPoolMarkers);
        }

        /// <summary>Value comparison of all colours and fonts (no override of Equals).</summary>
        public bool EqualsNotOverride(ResourceSettings other)
        {
            // Font.Equals compares the font's attributes, so a clone counts as equal to its
            // source.
            return other != null && ColorsEqual(other) && allowTransparant == other.allowTransparant
                && fontAxis.Equals(other.fontAxis) && fontLabel.Equals(other.fontLabel)
                && fontLegend.Equals(other.fontLegend) && fontTimeParameters.Equals(other.fontTimeParameters);
        }

        /// <summary>Takes the printer colours; the curve, band and marker colours stay.</summary>
        public void ApplyPrintSettings(PrintColorSettings ps)
        {
            // Only the four screen colours and the transparency flag change; markerColor and all
            // three pools keep their values.
            backColor = ps.GetColor(ColorPurpose.Background, backColor);
            foreColor = ps.GetColor(ColorPurpose.Foreground, foreColor);
            chartColor = ps.GetColor(ColorPurpose.Chart, chartColor);
            gridColor = ps.GetColor(ColorPurpose.Grid, gridColor);
            allowTransparant = ps.AllowTransparent;
        }

        public void Dispose()
        {
            // The null checks let Dispose run on an instance whose fonts were never loaded; Color
            // arrays need no disposal.
            fontAxis?.Dispose();
            fontLabel?.Dispose();
            fontLegend?.Dispose();
            fontTimeParameters?.Dispose();
        }
    }
}
