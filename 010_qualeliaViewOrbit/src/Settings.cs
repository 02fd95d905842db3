/*
 * Holds the orbit view's configurable state and the drawing resources built from it. Each settings
 * class reads its defaults from the profiler chosen by view mode and can write them back. Each
 * also loads from or saves to its own XML section; a missing element keeps the value passed in as
 * fallback. ManagerSettings bundles one of each so dialogs can edit copies. ColorManager shows the
 * apply step: it compares the new settings with the current ones, records follow-up work in a
 * SettingsActions, and stores a clone. ResourceManager caches pens and brushes, and ColorFading
 * lightens a colour in HSL space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Settings that keep their defaults in the registry; the profiler follows the view mode
    /// (orbit or circle preferences).
    /// </summary>
    internal class RegistrySettings
    {
        public RegistrySettings(OrbitView.ViewMode mode)
        {
            Mode = mode;
        }

        public OrbitView.ViewMode Mode { get; }

        /// <summary>
        /// Looked up on every access, so a settings object always reads and writes the profiler of
        /// the mode it was created with.
        /// </summary>
        protected Profiler Profiler => OrbitViewPlugin.GetProfiler(Mode);
    }

    /// <summary>Follow-up work collected while settings are applied; Manager.PerformActions runs it once.</summary>
    internal class SettingsActions
    {
        /// <summary>
        /// ColorManager.ApplySettings only raises these flags and never clears them, so several
        /// apply steps can add to the same instance before the work runs.
        /// </summary>
        public bool calcPaintData, fireUpdateTimeChanged, invalidateAxes, invalidateChart, invalidateMarkers, layout;

        public SettingsActions(bool all)
        {
            // new SettingsActions(true) requests every follow-up step; false requests none.
            calcPaintData = fireUpdateTimeChanged = invalidateAxes = invalidateChart = invalidateMarkers = layout = all;
        }

        /// <summary>Setting true asks for a new layout and a repaint of everything.</summary>
        public bool FullLayout
        {
            get => layout;
            // Assigning false does nothing, so a full layout requested by one step cannot be
            // cancelled by a later one.
            set { if (value) { layout = true; InvalidateAll = true; } }
        }

        public bool InvalidateAll
        {
            // True only when all three invalidation flags are set.
            get => invalidateAxes && invalidateChart && invalidateMarkers;
            // As with FullLayout, assigning false leaves the flags unchanged.
            set { if (value) invalidateAxes = invalidateChart = invalidateMarkers = true; }
        }
    }

    /// <summary>A copy of every manager's settings; edited by the dialogs and applied in one step.</summary>
    internal class ManagerSettings
    {
        public PrintSettings printSettings;
        public ResourceSettings resourceSettings;
        public GeneralSettings generalSettings;
        public LayoutSettings layoutSettings;
        public AbSettings abSettings;
        public AcSettings acSettings;
        public MarkerSettings markerSettings;
        public AdditionalLegendSettings additionalLegendSettings;
        public ColorSettings colorSettings;

        /// <summary>The registry defaults of a new view of the mode (used by the preferences pages).</summary>
        public static ManagerSettings LoadFromRegistry(bool plrHost, OrbitView.ViewMode mode)
        {
            var s = new ManagerSettings
            {
                printSettings = new PrintSettings(mode),
                resourceSettings = ResourceSettings.LoadFromRegistry(mode, plrHost),
                generalSettings = new GeneralSettings(mode, plrHost),
                layoutSettings = new LayoutSettings(mode, plrHost),
                abSettings = new AbSettings(),
                acSettings = new AcSettings(mode),
                markerSettings = new MarkerSettings(mode),
                additionalLegendSettings = new AdditionalLegendSettings(mode),
                colorSettings = new ColorSettings(mode)
            };
            // The default view starts with one base axis and one value axis added to the axis
            // lists.
            s.abSettings.AxisSettingsList.Add(new AxisBaseSettings(1, mode, true));
            s.acSettings.AxisSettingsList.Add(new AxisValueSettings(1, true, mode));
            return s;
        }
    }

    internal class GeneralSettings : RegistrySettings
    {
        /// <summary>
        /// Section names the XML element. The registry section is derived from it by
        /// Manager.GetRegistrySection, which also takes the host flag.
        /// </summary>
        const string Section = "General";
        readonly string section;
        readonly bool plrHost;
        public bool showToolbar, showLegend, showAllCircles, adaptPlaneCount;
        public TimeSpan UpdateTime;

        public GeneralSettings(OrbitView.ViewMode mode, bool plrHost) : base(mode)
        {
            this.plrHost = plrHost;
            section = Manager.GetRegistrySection(Section, plrHost);
            showToolbar = Profiler.ReadProfileBool(section, "showToolbar", true);
            showLegend = Profiler.ReadProfileBool(section, "showLegend", true);
            showAllCircles = Profiler.ReadProfileBool(section, "showAllCircles", false);
            adaptPlaneCount = Profiler.ReadProfileBool(section, "adaptPlaneCount", true);
            // An update time below 1 ms is raised to 1 ms, so a zero or negative stored value
            // never reaches UpdateTime.
            UpdateTime = TimeSpan.FromMilliseconds(Math.Max(1, Profiler.ReadProfileInt(section, "updateTime", 100)));
        }

        /// <summary>
        /// The constructor reads the registry defaults first, then every field is overwritten, so
        /// the copy matches this object rather than the registry.
        /// </summary>
        public GeneralSettings Clone() => new GeneralSettings(Mode, plrHost)
        {
            showToolbar = showToolbar, showLegend = showLegend, showAllCircles = showAllCircles,
            adaptPlaneCount = adaptPlaneCount, UpdateTime = UpdateTime
        };

        public void SaveToRegistry()
        {
            Profiler.WriteProfileBool(section, "showToolbar", showToolbar);
            Profiler.WriteProfileBool(section, "showLegend", showLegend);
            Profiler.WriteProfileBool(section, "showAllCircles", showAllCircles);
            Profiler.WriteProfileBool(section, "adaptPlaneCount", adaptPlaneCount);
            // Stored as whole milliseconds; any fraction is truncated.
            Profiler.WriteProfileInt(section, "updateTime", (int)UpdateTime.TotalMilliseconds);
        }

        public static GeneralSettings LoadFromXml(XmlNode node, OrbitView.ViewMode mode, bool plrHost)
        {
            var s = new GeneralSettings(mode, plrHost);
            // A null node or a missing section leaves the registry defaults; otherwise each
            // element falls back to the value read before it on its own.
            node = node?[Section];
            if (node != null)
            {
                s.showToolbar = XmlHelper.LoadElementBool(node, "showToolbar", s.showToolbar);
                s.showLegend = XmlHelper.LoadElementBool(node, "showLegend", s.showLegend);
                s.showAllCircles = XmlHelper.LoadElementBool(node, "showAllCircles", s.showAllCircles);
                s.adaptPlaneCount = XmlHelper.LoadElementBool(node, "adaptPlaneCount", s.adaptPlaneCount);
                s.UpdateTime = TimeSpan.FromMilliseconds(Math.Max(1, XmlHelper.LoadElementInt(node, "updateTime", (int)s.UpdateTime.TotalMilliseconds)));
            }
            return s;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(Section);
            XmlHelper.AddElement(xmlOut, "showToolbar", showToolbar);
            XmlHelper.AddElement(xmlOut, "showLegend", showLegend);
            XmlHelper.AddElement(xmlOut, "showAllCircles", showAllCircles);
            XmlHelper.AddElement(xmlOut, "adaptPlaneCount", adaptPlaneCount);
            XmlHelper.AddElement(xmlOut, "updateTime", (int)UpdateTime.TotalMilliseconds);
            xmlOut.WriteEndElement();
        }
    }

    /// <summary>The colours used instead of the screen ones when the view is printed.</summary>
    internal class PrintSettings : PrintColorSettings
    {
        const string Section = "Print";
        readonly OrbitView.ViewMode mode;

        public PrintSettings(OrbitView.ViewMode mode)
        {
            this.mode = mode;
            Profiler p = OrbitViewPlugin.GetProfiler(mode);
            // Order matters: SaveToRegistry writes printColors by index with the keys back, fore,
            // chart and grid, so these four Add calls must keep this sequence.
            printColors.Add(new PrintColor(Properties.Resources.Background, ColorPurpose.Background, p.ReadProfileColor(Section, "back", Color.White)));
            printColors.Add(new PrintColor(Properties.Resources.Foreground, ColorPurpose.Foreground, p.ReadProfileColor(Section, "fore", Color.Black)));
            printColors.Add(new PrintColor(Properties.Resources.ChartColor, ColorPurpose.Chart, p.ReadProfileColor(Section, "chart", Color.White)));
            printColors.Add(new PrintColor(Properties.Resources.GridColor, ColorPurpose.Grid, p.ReadProfileColor(Section, "grid", Color.Gray)));
        }

        public override void SaveToRegistry()
        {
            Profiler p = OrbitViewPlugin.GetProfiler(mode);
            string[] keys = { "back", "fore", "chart", "grid" };
            for (int i = 0; i < keys.Length; i++)
                p.WriteProfileColor(Section, keys[i], printColors[i].Color);
        }

        public PrintSettings Clone()
        {
            // The constructor rebuilds the colour list from the registry, then the loop copies the
            // colours by index. defaults and allowTransparent are copied in the initializer, since
            // the constructor does not set them.
            var s = new PrintSettings(mode) { defaults = defaults, allowTransparent = allowTransparent };
            for (int i = 0; i < printColors.Count; i++)
                s.printColors[i].Color = printColors[i].Color;
            return s;
        }

        public static PrintSettings LoadFromXml(XmlNode node, OrbitView.ViewMode mode)
        {
            var s = new PrintSettings(mode);
            node = node?[Section];
            if (node != null)
            {
                // A Print section in the file marks the settings as not default. In XML the
                // colours are stored under their purpose names, which differ from the registry
                // keys.
                s.defaults = false;
                s.allowTransparent = XmlHelper.LoadElementBool(node, "allowTransparent", false);
                foreach (PrintColor pc in s.printColors)
                    pc.Color = XmlHelper.LoadElementColor(node, pc.Purpose.ToString(), pc.Color);
            }
            return s;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(Section);
            XmlHelper.AddElement(xmlOut, "allowTransparent", allowTransparent);
            foreach (PrintColor pc in printColors)
                XmlHelper.AddElement(xmlOut, pc.Purpose.ToString(), pc.Color);
            xmlOut.WriteEndElement();
        }
    }

    /// <summary>Colours and font of the view; the colour pool gives the curves their colours by index.</summary>
    internal class ResourceSettings : IDisposable
    {
        const string Section = "Resources";
        /// <summary>
        /// Shared by every instance and built once, on first access.
        /// </summary>
        static ImageList toolbarImages;

        public Color backColor, foreColor, chartColor, gridColor;
        public Color[] colorPool;
        public Font fontAxis;
        /// <summary>
        /// Set from the print settings by ApplyPrintSettings.
        /// </summary>
        public bool allowTransparant;
        OrbitView.ViewMode mode;
        string section;

        /// <summary>
        /// Twelve default curve colours. A pool loaded from the registry has this length, and the
        /// keys color0 to color11 map to it by index.
        /// </summary>
        static readonly Color[] DefaultPool =
        {
            Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Magenta, Color.DarkCyan,
            Color.Brown, Color.DarkViolet, Color.Olive, Color.Navy, Color.Maroon, Color.Teal
        };

        /// <summary>The toolbar buttons in InitToolbar's order: auto colour, autoscale, manual scale, zoom undo, zoom clear, play, pause, isometry, markers.</summary>
        public static ImageList ToolbarImages
        {
            get
            {
                // Images are added under their resource names, so the toolbar can find them by key
                // or by the position listed in the summary.
                if (toolbarImages == null)
                {
                    toolbarImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
                    var r = Properties.Resources.ResourceManager;
                    foreach (string name in new[] { "tb_autocolor", "autoscale_small", "tb_manualscale", "tb_zoomundo", "tb_zoomclear", "tb_play", "tb_pause", "tb_isometry", "tb_markers" })
                        toolbarImages.Images.Add(name, (Image)r.GetObject(name, Properties.Resources.Culture));
                }
                return toolbarImages;
            }
        }

        public static ResourceSettings LoadFromRegistry(OrbitView.ViewMode mode, bool plrHost)
        {
            // mode and section are stored so that SaveToRegistry writes back to the same place.
            var s = new ResourceSettings { mode = mode, section = Manager.GetRegistrySection(Section, plrHost) };
            Profiler p = OrbitViewPlugin.GetProfiler(mode);
            s.backColor = p.ReadProfileColor(s.section, "backColor", SystemColors.Control);
            s.foreColor = p.ReadProfileColor(s.section, "foreColor", Color.Black);
            s.chartColor = p.ReadProfileColor(s.section, "chartColor", Color.White);
            s.gridColor = p.ReadProfileColor(s.section, "gridColor", Color.LightGray);
            // The fallback font is created on every load; the instance owns the resulting font,
            // and Dispose releases it.
            s.fontAxis = p.ReadProfileFont(s.section, "fontAxis", new Font("Microsoft Sans Serif", 8.25f));
            s.colorPool = new Color[DefaultPool.Length];
            for (int i = 0; i < DefaultPool.Length; i++)
                s.colorPool[i] = p.ReadProfileColor(s.section, "color" + i, DefaultPool[i]);
            return s;
        }

        public void SaveToRegistry()
        {
            Profiler p = OrbitViewPlugin.GetProfiler(mode);
            p.WriteProfileColor(section, "backColor", backColor);
            p.WriteProfileColor(section, "foreColor", foreColor);
            p.WriteProfileColor(section, "chartColor", chartColor);
            p.WriteProfileColor(section, "gridColor", gridColor);
            p.WriteProfileFont(section, "fontAxis", fontAxis);
            for (int i = 0; i < colorPool.Length; i++)
                p.WriteProfileColor(section, "color" + i, colorPool[i]);
        }

        /// <summary>Starts from the current settings, so values missing in the file stay as they are.</summary>
        public static ResourceSettings LoadFromXml(XmlNode node, OrbitView.ViewMode mode, ResourceSettings current)
        {
            // Cloning copies the pool and the font, so the loaded settings can be changed or
            // disposed without touching current. A null current makes this call throw.
            ResourceSettings s = current.Clone();
            node = node?[Section];
            if (node != null)
            {
                s.backColor = XmlHelper.LoadElementColor(node, "backColor", s.backColor);
                s.foreColor = XmlHelper.LoadElementColor(node, "foreColor", s.foreColor);
                s.chartColor = XmlHelper.LoadElementColor(node, "chartColor", s.chartColor);
                s.gridColor = XmlHelper.LoadElementColor(node, "gridColor", s.gridColor);
                s.fontAxis = XmlHelper.LoadElementFont(node, "fontAxis", s.fontAxis);
                // The pool length comes from current, so a file can only fill entries that already
                // exist; extra colour elements are ignored.
                for (int i = 0; i < s.colorPool.Length; i++)
                    s.colorPool[i] = XmlHelper.LoadElementColor(node, "color" + i, s.colorPool[i]);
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
            XmlHelper.AddElement(xmlOut, "fontAxis", fontAxis);
            for (int i = 0; i < colorPool.Length; i++)
                XmlHelper.AddElement(xmlOut, "color" + i, colorPool[i]);
            xmlOut.WriteEndElement();
        }

        public ResourceSettings Clone()
        {
            // MemberwiseClone shares reference fields, so the pool array and the font are copied
            // separately. Otherwise disposing one instance would dispose the other's font.
            var s = (ResourceSettings)MemberwiseClone();
            s.colorPool = (Color[])colorPool.Clone();
            s.fontAxis = (Font)fontAxis.Clone();
            return s;
        }

        public bool ColorsEqual(ResourceSettings other)
        {
            // The font and the transparency flag are not compared.
            if (backColor != other.backColor || foreColor != other.foreColor || chartColor != other.chartColor || gridColor != other.gridColor)
                return false;
            // Entries of other beyond this pool's length are not checked, so a longer pool with
            // the same leading colours counts as equal.
            for (int i = 0; i < colorPool.Length; i++)
                if (i >= other.colorPool.Length || colorPool[i] != other.colorPool[i]) return false;
            return true;
        }

        /// <summary>Takes the printer colours; the curve colours stay.</summary>
        public void ApplyPrintSettings(PrintSettings ps)
        {
            backColor = ps.GetColor(ColorPurpose.Background, backColor);
            foreColor = ps.GetColor(ColorPurpose.Foreground, foreColor);
            chartColor = ps.GetColor(ColorPurpose.Chart, chartColor);
            gridColor = ps.GetColor(ColorPurpose.Grid, gridColor);
            allowTransparant = ps.AllowTransparent;
        }

        public void Dispose() => fontAxis?.Dispose();
    }

    /// <summary>Caches the pens and brushes of the view by colour and width.</summary>
    internal class ResourceManager : IDisposable
    {
        readonly Dictionary<(int, float), Pen> pens = new Dictionary<(int, float), Pen>();
        readonly Dictionary<(int, int), Brush> brushes = new Dictionary<(int, int), Brush>();

        public static Cursor CursorX1 => Cursors.SizeWE;
        public static Cursor CursorX2 => Cursors.SizeNS;

        /// <summary>Without transparency (e.g. on a printer) colours are made opaque.</summary>
        public bool AllowTransParant { get; set; } = true;

        /// <summary>
        /// Transparency is removed by forcing alpha to 255 while the RGB values are kept.
        /// </summary>
        Color Fix(Color c) => AllowTransParant || c.A == 255 ? c : Color.FromArgb(255, c);

        public Pen ManagedPen(Color c) => ManagedPen(c, 1f);

        public Pen ManagedPen(Color c, float width)
        {
            // Keys use ToArgb, so colours with equal ARGB values share one object even when one of
            // them is a named colour; pens also differ by width.
            var key = (c.ToArgb(), width);
            // A cached pen keeps the transparency handling that was in effect when it was created,
            // until Clear empties the cache.
            if (!pens.TryGetValue(key, out Pen p))
                pens[key] = p = new Pen(Fix(c), width);
            // The returned pen belongs to the cache, which disposes it in Clear, so callers must
            // not dispose it themselves.
            return p;
        }

        /// <summary>hatch selects a half-transparent hatched brush; alpha other than 0 replaces the colour's alpha.</summary>
        public Brush ManagedBrush(Color c, bool hatch, int alpha = 0)
        {
            // Alpha is capped at 255, so 300 gives 255; 0 or a negative value keeps the colour's
            // own alpha.
            if (alpha > 0) c = Color.FromArgb(Math.Min(255, alpha), c);
            // The hatch flag is part of the key, so a solid brush and a hatched brush of the same
            // colour are cached separately.
            var key = (c.ToArgb(), hatch ? 1 : 0);
            if (!brushes.TryGetValue(key, out Brush b))
                brushes[key] = b = hatch
                    ? new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, Fix(c), Color.Transparent)
                    : new SolidBrush(Fix(c));
            return b;
        }

        public void Clear()
        {
            // Every cached object is disposed, so pens or brushes taken earlier must not be used
            // after Clear.
            foreach (Pen p in pens.Values) p.Dispose();
            foreach (Brush b in brushes.Values) b.Dispose();
            pens.Clear();
            brushes.Clear();
        }

        public void Dispose() => Clear();
    }

    internal class ColorSettings : RegistrySettings
    {
        const string Section = "Colors";
        public bool FadeOutColorsForOldPlanes;

        public ColorSettings(OrbitView.ViewMode mode) : base(mode)
        {
            // Uses the fixed section Colors, without the host-dependent naming of the other
            // sections.
            FadeOutColorsForOldPlanes = Profiler.ReadProfileBool(Section, "fadeOut", true);
        }

        public ColorSettings Clone() => new ColorSettings(Mode) { FadeOutColorsForOldPlanes = FadeOutColorsForOldPlanes };

        public void SaveToRegistry() => Profiler.WriteProfileBool(Section, "fadeOut", FadeOutColorsForOldPlanes);

        public static ColorSettings LoadFromXml(OrbitView.ViewMode mode, XmlNode node)
        {
            var s = new ColorSettings(mode);
            node = node?[Section];
            if (node != null)
                s.FadeOutColorsForOldPlanes = XmlHelper.LoadElementBool(node, "fadeOut", s.FadeOutColorsForOldPlanes);
            return s;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(Section);
            XmlHelper.AddElement(xmlOut, "fadeOut", FadeOutColorsForOldPlanes);
            xmlOut.WriteEndElement();
        }
    }

    internal class ColorManager
    {
        readonly Manager manager;

        public ColorManager(Manager manager)
        {
            this.manager = manager;
            // Starts from the registry defaults of the view's mode.
            Settings = new ColorSettings(manager.View.Mode);
        }

        public ColorSettings Settings { get; private set; }

        /// <summary>
        /// Hands out a copy for editing; Settings changes only through ApplySettings.
        /// </summary>
        public ColorSettings CreateSettings() => Settings.Clone();

        public void ApplySettings(ColorSettings newSettings, SettingsActions actions)
        {
            // Only a change of the fade flag asks for new paint data and a chart repaint; equal
            // settings add no work.
            if (newSettings.FadeOutColorsForOldPlanes != Settings.FadeOutColorsForOldPlanes)
            {
                actions.calcPaintData = true;
                actions.invalidateChart = true;
            }
            // Stored as a clone so that later edits to the caller's object do not change the
            // applied settings.
            Settings = newSettings.Clone();
        }

        public void SaveToXml(XmlTextWriter xmlOut) => Settings.SaveToXml(xmlOut);
    }

    public static class ColorFading
    {
        /// <summary>
        /// Moves brightness toward 1 by the fraction of the remaining headroom: brightness 0.4 and
        /// fraction 0.5 give 0.7. Hue, saturation and alpha are kept.
        /// </summary>
        public static Color Lighten(this Color c, float fraction = 0.5f)
        {
            float brightness = c.GetBrightness();
            // fraction 1 gives full lightness (white), and 0 returns the same colour rebuilt from
            // its HSL values.
            brightness = Math.Min(1f, brightness + (1f - brightness) * fraction);
            return FromHsb(c.A, c.GetHue(), c.GetSaturation(), brightness);
        }

        static Color FromHsb(int a, float h, float s, float l)
        {
            // Color.GetBrightness is the HSL lightness, so the inverse is the HSL conversion.
            if (s == 0)
            {
                // Grey: all three channels equal the lightness.
                int v = (int)Math.Round(l * 255);
                return Color.FromArgb(a, v, v, v);
            }
            // Standard HSL-to-RGB conversion: q and p bound the channel values, and each channel
            // samples the hue shifted by a third of the circle. Example: hue 0, saturation 1 and
            // lightness 0.5 give q 1, p 0 and pure red.
            float q = l < 0.5f ? l * (1 + s) : l + s - l * s;
            float p = 2 * l - q;
            float hk = h / 360f;
            int Channel(float t)
            {
                // Wraps t into 0..1 once; offsets of a third never need more than one wrap.
                if (t < 0) t += 1;
                if (t > 1) t -= 1;
                float v = t < 1f / 6 ? p + (q - p) * 6 * t : t < 0.5f ? q : t < 2f / 3 ? p + (q - p) * (2f / 3 - t) * 6 : p;
                // Clamped before scaling so that rounding error cannot produce a channel outside
                // 0..255.
                return (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
            }
            return Color.FromArgb(a, Channel(hk + 1f / 3), Channel(hk), Channel(hk - 1f / 3));
        }
    }
}
