/*
 * Registers the phasor view with the view host and supplies view creation, channel discovery and
 * the preference page, plus the colour and font settings the view draws with. The plugin keeps the
 * host from SetHost in a static field. A static Profiler is shared with PrintSettings and
 * ResourceSettings for registry reads and writes under one key. PrintSettings holds four print
 * colours and a transparency flag. ResourceSettings holds screen colours, fonts and three colour
 * pools; it can be loaded from the registry, overlaid from a view's XML, cloned, and recoloured
 * for printing with ApplyPrintSettings. A host named PLR switches the view, the preferences and
 * the resource defaults to a separate variant.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using qualelia.Client.View;
using qualelia.Logging;
using qualelia.View.Utility;


namespace PhasorDiagram
{
	public class PhasorViewPlugin : IViewPlugin2
	{
		#region Construction

        /// <summary>
        /// Set only by the named-host constructor and passed to every PhasorView,
        /// GridDisplaySettings and preference control this plugin creates.
        /// </summary>
        private bool PLRHost = false;
        /// <summary>
        /// Static, so every plugin instance shares the host from the most recent SetHost;
        /// CreateView(string) and GetPreferences() read it and see null before SetHost has run.
        /// </summary>
        private static IViewHost3 defaultHost = null;
        private ViewInfo[] views;
        /// <summary>
        /// Single profiler used by every settings class in this file; its key path is fixed when
        /// the type is initialised.
        /// </summary>
        private static Profiler profiler = new Profiler("Software\\qualelia\\cytaRio\\Preferences\\PhasorView");
        static public Profiler Profiler { get { return profiler; } }
		public PhasorViewPlugin()
		{
            // One view type per plugin. GetViews hands out this same array on each call, so a
            // caller that modifies it changes the plugin's list.
            views = new ViewInfo[]
            {
                new ViewInfo( PhasorView.PluginViewType, Properties.Resources.PhasorView, Properties.Resources.small, Properties.Resources.large)
            };
		}
        public PhasorViewPlugin(string hostName) : this()
        {
            // Exact, case-sensitive comparison: only the string PLR switches the variant, and the
            // parameterless constructor leaves it false.
            this.PLRHost = (hostName == "PLR"); 
        }
		#endregion

		#region IViewPlugin methods

        /// <summary>
        /// This method is called by the host after the plugin is loaded. The plugin should do all 
        /// initialization work and call any methods on the host to facilitate the view creation 
        /// process. 
        /// </summary>
        /// <param name="host">The host object to which the plugin can communicate.</param>
        public void SetHost(IViewHost host)
        {
            //hanged proces happens quite often to PDA console modula when you try to create c# object within.
            //so we avoid creating any c# objects at this stage;
            defaultHost = host as IViewHost3;
            // A host lacking IViewHost3 is rejected at once, but defaultHost has already been set
            // to null by the cast.
            if (defaultHost == null)
            {
                throw new NotSupportedException("The view host does not implement the IViewHost3 interface");
            }
        }

		/// <summary>
		/// This method returns a set of arbitrary objects, each object containing all 
		/// information related to one view managed by this plugin.
		/// </summary>
		/// <returns>An array of ViewInfo objects describing the views.</returns>
		public ViewInfo[] GetViews()
		{	
			return views;
		}

		/// <summary>
		/// This method is called by the host when the user wants to create a new view from this plugin. 
		/// The plugin may return null if the viewType was invalid.
		/// </summary>
		/// <param name="viewType">The type of view the user wants to create</param>
		/// <returns>An instance implementing IView</returns>
		public IView CreateView(string viewType)
		{
            // Unlike the two-argument overload, an unknown type throws here rather than returning
            // null.
            if (viewType == PhasorView.PluginViewType)
            {
                // Uses the static host, so this overload depends on SetHost having run first.
                return new PhasorView(PLRHost, defaultHost);
            }
            else
            {
                throw new Exception("Unknown view type!");
            }
		}

		/// <summary>
		/// This method returns the channels needed for a view configuration. 
		/// This channels will be added to the channellist of cytaRio.
		/// </summary>
		/// <param name="parentNode">A XmlNode containing the configuration of the view (as returned by IView.GetXmlCreationData).</param>
		/// <param name="channels">A list of channels where the plugin can add channel names.</param>
		public void GetChannels(XmlNode parentNode, List<string> channels)
		{
			// Collects the inner text of every channelId, phaseId, amplitudeId and freqId element
			// anywhere below the node. The kinds are added in that order, and duplicates are not
			// removed. A node with none of them adds nothing.
			XmlNodeList xmlList = parentNode.SelectNodes("descendant::channelId");
            foreach (XmlNode node in xmlList)
                channels.Add(node.InnerText);

            xmlList = parentNode.SelectNodes("descendant::phaseId");
            foreach (XmlNode node in xmlList)
                channels.Add(node.InnerText);

            xmlList = parentNode.SelectNodes("descendant::amplitudeId");
            foreach (XmlNode node in xmlList)
                channels.Add(node.InnerText);

            xmlList = parentNode.SelectNodes("descendant::freqId");
            foreach (XmlNode node in xmlList)
                channels.Add(node.InnerText);
		}
		#endregion

		#region IViewPlugin2 members
		/// <summary>
		/// This method returns the preference page for the view. 
		/// The plugin *must* return dats the plugin implements the view.
		/// </summary>
		public IViewPreferences GetPreferences()
		{
			// Forwards the static host; the overload it calls does not use its host argument.
			return GetPreferences(defaultHost);
		}
		#endregion

		#region IViewPlugin3 members

		/// <summary>
		/// This method is called by the host when the user wants to create a new view from this plugin. 
		/// The plugin may return null if the viewType was invalid.
		/// </summary>
		/// <param name="viewType">The type of view the user wants to create</param>
		/// <param name="host">An instance of the host controlling the plugin.</param>
		/// <returns>An instance implementing IView</returns>
		public IView CreateView(string viewType, IViewHost host)
		{
            if (viewType == PhasorView.PluginViewType)
            {
                // Builds the view with the host passed here rather than the static one.
                return new PhasorView(PLRHost, host);
            }
            else
            {
                return null;
            }
		}

		/// <summary>
		/// This method returns the preference page for the view. 
		/// The plugin *must* return dats the plugin implements the view.
		/// </summary>
		/// <param name="host">The view host instance</param>
		public IViewPreferences GetPreferences(IViewHost host)
		{
            // The page gets one node. The settings object is created now and captured by the
            // delegate, so every control the delegate builds shares the same GridDisplaySettings
            // instance.
            GenericViewProperties props = new GenericViewProperties();
            var prefSettings = new GridDisplaySettings(PLRHost);
            props.AddNode(Properties.Resources.PhasorView, Properties.Resources.small, null, delegate()
            {
                return new ControlVisualProperties(prefSettings, true, PLRHost);
            }, false);
            
			return props;
		}
		#endregion
	}

    #region general settings

    /// <summary>
    /// Print colours sit at fixed list positions: 0 Background, 1 Foreground, 2 Chart, 3 Grid. The
    /// colour properties and LoadFromXml index by these positions, so the order of the Add calls in
    /// LoadFromRegistry must not change.
    /// </summary>
    class PrintSettings : PrintColorSettings
    {
        private const string section = "Printing";
        public PrintSettings()
        {
            LoadFromRegistry();
        }
        public void LoadFromRegistry()
        {
            // Marks the values as coming from the registry; LoadFromXml clears the flag and Clone
            // copies it.
            defaults = true;    //from registry

            // Standard colors for printing
            printColors = new List<PrintColor>();

            Profiler p = PhasorViewPlugin.Profiler;
            printColors.Add(new PrintColor(
                Properties.Resources.Background,
                ColorPurpose.View,
                p.ReadProfileColor(section, "Background", Color.White)));
            printColors.Add(new PrintColor(
                Properties.Resources.Foreground,
                ColorPurpose.Axis,
                p.ReadProfileColor(section, "Foreground", Color.Black)));
            printColors.Add(new PrintColor(
                Properties.Resources.Chart,
                ColorPurpose.Chart,
                p.ReadProfileColor(section, "Chart", Color.White)));
            printColors.Add(new PrintColor(
                Properties.Resources.Grid,
                ColorPurpose.Grid,
                p.ReadProfileColor(section, "Grid", Color.LightGray)));

            // The key spelling transparancy is shared with SaveToRegistry and both XML methods,
            // and a stored value is found only under that exact name.
            AllowTransparent = p.ReadProfileBool(section, "transparancy", false);
        }
        public static PrintSettings LoadFromXml(XmlNode xmlIn)
        {
            // Starting from the registry values gives every field missing from the XML a usable
            // fallback.
            PrintSettings s = new PrintSettings();  //all defaults
            s.defaults = false;
            // If an exception is thrown while reading, colours read before it keep their XML
            // values and the rest keep the registry values; the instance is returned either way.
            try
            {
                xmlIn = xmlIn[section];

                s.printColors[0].Color = XmlHelper.LoadElementColor(xmlIn, "Background", s.printColors[0].Color);
                s.printColors[1].Color = XmlHelper.LoadElementColor(xmlIn, "Foreground", s.printColors[1].Color);
                s.printColors[2].Color = XmlHelper.LoadElementColor(xmlIn, "Chart", s.printColors[2].Color);
                s.printColors[3].Color = XmlHelper.LoadElementColor(xmlIn, "Grid", s.printColors[3].Color);

                s.AllowTransparent = XmlHelper.LoadElementBool(xmlIn, "transparancy", s.AllowTransparent);
            }
            catch (Exception ex) //old signature or it is first run of program
            {
                qualeliaLogger.DebugFormat(ex.StackTrace);
            }   
            return s;
        }
        /// <summary>
        /// Writes under the same keys LoadFromRegistry reads, so the next PrintSettings constructed
        /// picks these values up.
        /// </summary>
        public override void SaveToRegistry()
        {
            Profiler p = PhasorViewPlugin.Profiler;
            p.WriteProfileColor(section, "Background", this.BackColor);
            p.WriteProfileColor(section, "Foreground", this.ForeColor);
            p.WriteProfileColor(section, "Chart", this.ChartColor);
            p.WriteProfileColor(section, "Grid", this.GridColor);
            p.WriteProfileBool(section, "transparancy", AllowTransparent);
        }
        /// <summary>
        /// Writes a Printing element with the same child names that LoadFromXml reads.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(section);
            XmlHelper.AddElement(xmlOut, "Background", this.BackColor);
            XmlHelper.AddElement(xmlOut, "Foreground", this.ForeColor);
            XmlHelper.AddElement(xmlOut, "Chart", this.ChartColor);
            XmlHelper.AddElement(xmlOut, "Grid", this.GridColor);
            XmlHelper.AddElement(xmlOut, "transparancy", AllowTransparent);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// These read fixed list positions and depend on the list always holding the four entries
        /// in load order.
        /// </summary>
        public Color BackColor => printColors[0].Color;
        public Color ForeColor => printColors[1].Color;
        public Color ChartColor => printColors[2].Color;
        public Color GridColor => printColors[3].Color;
        public override bool SupportTransparency => true;

        public PrintSettings Clone()
        {
            // The constructor reads the registry, so those colours are cleared and replaced with
            // copies of this instance's entries. The new PrintColor objects let the clone's
            // colours change without touching the original.
            PrintSettings s = new PrintSettings();
            s.defaults = this.defaults;
            s.allowTransparent = this.allowTransparent;
            s.printColors.Clear();

            foreach (PrintColor pc in this.printColors)
                s.printColors.Add(new PrintColor(pc.Description, pc.Purpose, pc.Color));

            return s;
        }
    }

    /// <summary>
    /// Screen drawing resources for the view. The private constructor means instances come only
    /// from LoadFromRegistry, LoadFromXml or Clone. Each instance owns its Font objects.
    /// </summary>
    class ResourceSettings : IDisposable
    {
        private const string SECTION = "Resources";
        private string section;
        public static ImageList ToolbarImages;
        /// <summary>
        /// Sixteen default pool colours. The main pool takes them in order, the marker and band
        /// pools take them in reverse, and LoadFromXml pads short lists from the same table.
        /// </summary>
        private static readonly Color[] DefaultColorPool = 
            new[] 
            {
                Color.FromArgb(255,85,85,255), 
                Color.FromArgb(255,255,85,85), 
                Color.FromArgb(255,85,255,85), 
                Color.FromArgb(255,170,85,0), 
                Color.FromArgb(255,0,0,170),
                Color.FromArgb(255,0,170,0), 
                Color.FromArgb(255,0,170,170), 
                Color.FromArgb(255,170,0,0), 
                Color.FromArgb(255,170,0,170), 
                Color.FromArgb(255,112,128,144), 
                Color.FromArgb(255,85,255,255), 
                Color.FromArgb(255,255,85,255), 
                Color.FromArgb(255,255,182,193), 
                Color.FromArgb(255,218,155,32), 
                Color.FromArgb(255,139,0,139), 
                Color.FromArgb(255,128,128,0)
            };

        /// <summary>
        /// Splits the toolbar strip into square images whose side is the strip's height; for
        /// example, a strip 16 pixels high and 160 wide yields ten 16x16 images. Magenta pixels
        /// become transparent.
        /// </summary>
        static ResourceSettings()
        {
            ToolbarImages = new ImageList();
            ToolbarImages.TransparentColor = Color.Magenta;
            ToolbarImages.ColorDepth = ColorDepth.Depth24Bit;
            ToolbarImages.ImageSize = new Size(Properties.Resources.toolbar_large.Height,
                   Properties.Resources.toolbar_large.Height);
            ToolbarImages.Images.AddStrip(Properties.Resources.toolbar_large);
        }

        #region Members

        public Color backColor;
        public Color foreColor;
        public Color chartColor;
        public Color gridColor;
        public Color markerColor;

        public Color[] colorPool;
        public Color[] colorPoolMarkers;
        public Color[] colorPoolBands;

        public Font fontAxis;
        public Font fontLegend;
        public Font fontLabel;
        public Font fontTimeParameters;

        /// <summary>
        /// Starts true. Neither LoadFromRegistry nor LoadFromXml sets it, so it changes only
        /// through ApplyPrintSettings or direct assignment.
        /// </summary>
        public bool allowTransparant = true;

        #endregion

        private ResourceSettings()
        {
        }
        public ResourceSettings Clone()
        {
            ResourceSettings o = new ResourceSettings();
            o.section = section;
            o.backColor = this.backColor;
            o.foreColor = this.foreColor;
            o.chartColor = this.chartColor;
            o.gridColor = this.gridColor;
            o.markerColor = this.markerColor;

            // The arrays are copied so that pool edits on the clone, including those from
            // ApplyPrintSettings, do not reach the original.
            o.colorPool = (Color[])this.colorPool.Clone();
            o.colorPoolMarkers = (Color[])this.colorPoolMarkers.Clone();
            o.colorPoolBands = (Color[])this.colorPoolBands.Clone();

            // Fonts are recreated so that disposing one instance leaves the other's fonts usable.
            o.fontAxis = new Font(this.fontAxis, this.fontAxis.Style);
            o.fontLegend = new Font(this.fontLegend, this.fontLegend.Style);
            o.fontLabel = new Font(this.fontLabel, this.fontLabel.Style);
            o.fontTimeParameters = new Font(this.fontTimeParameters, this.fontTimeParameters.Style);

            return o;
        }
        /// <summary>
        /// Overwrites the four base colours and rewrites every pool entry in place through
        /// PrintHelper.EnsureVisibility against the new background; markerColor is left as is.
        /// Because the pools change in place, apply this to a Clone when the screen settings must
        /// survive.
        /// </summary>
        public void ApplyPrintSettings(PrintSettings s)
        {
            // colors
            backColor = s.BackColor;
            foreColor = s.ForeColor;
            chartColor = s.ChartColor;
            gridColor = s.GridColor;

            for (int i = 0; i < colorPool.Length; i++)
            {
                colorPool[i] = PrintHelper.EnsureVisibility(colorPool[i],this.backColor);
            }
            for (int i = 0; i < colorPoolMarkers.Length; i++)
            {
                colorPoolMarkers[i] = PrintHelper.EnsureVisibility(colorPoolMarkers[i], this.backColor);
            }
            for (int i = 0; i < colorPoolBands.Length; i++)
            {
                colorPoolBands[i] = PrintHelper.EnsureVisibility(colorPoolBands[i], this.backColor);
            }
            this.allowTransparant = s.AllowTransparent;
        }
        public void Dispose()
        {
            fontAxis.Dispose();
            fontLegend.Dispose();
            fontLabel.Dispose();
        }
        /// <summary>
        /// Compares the five base colours and each pool entry by index. The loops run over this
        /// instance's pool lengths, so the pools of s must be at least as long. Fonts and the
        /// transparency flag are not part of this check.
        /// </summary>
        public bool ColorsEqual(ResourceSettings s)
        {
            bool ret = true;
            ret = ret && this.backColor == s.backColor;
            ret = ret && this.foreColor == s.foreColor;
            ret = ret && this.chartColor == s.chartColor;
            ret = ret && this.gridColor == s.gridColor;
            ret = ret && this.markerColor == s.markerColor;

            for (int i = 0; i < colorPool.Length; i++)
            {
                ret = ret && this.colorPool[i] == s.colorPool[i];
            }
            for (int i = 0; i < colorPoolMarkers.Length; i++)
            {
                ret = ret && this.colorPoolMarkers[i] == s.colorPoolMarkers[i];
            }
            for (int i = 0; i < colorPoolBands.Length; i++)
            {
                ret = ret && this.colorPoolBands[i] == s.colorPoolBands[i];
            }
            return ret;
        }
        /// <summary>
        /// Full value comparison: null gives false, then colours, the transparency flag and the
        /// four fonts are checked, with Font.Equals comparing font attributes rather than
        /// references.
        /// </summary>
        public bool EqualsNotOverride(ResourceSettings s)
        {
            if (s == null) return false;
            if (!this.ColorsEqual(s)) return false;
            if (this.allowTransparant != s.allowTransparant) return false;

            if (!this.fontAxis.Equals(s.fontAxis) 
                || !this.fontLegend.Equals(s.fontLegend) 
                || !this.fontLabel.Equals(s.fontLabel)
                || !this.fontTimeParameters.Equals(s.fontTimeParameters))
            {
                return false;
            }
            return true;
        }
        
        #region storing / loading

        /// <summary>
        /// Reads every value from the profiler, with defaults that depend on the host. A PLR host
        /// reads section Resources_plr with a black background, white foreground and dark chart.
        /// Other hosts read Resources with the system control colour, black text and a white chart.
        /// </summary>
        public static ResourceSettings LoadFromRegistry(bool plrHost)
        {
            Profiler p = PhasorViewPlugin.Profiler;
            ResourceSettings s = new ResourceSettings();
            s.section = plrHost ? "Resources_plr" : ResourceSettings.SECTION;

            s.backColor        = p.ReadProfileColor(s.section, "backColor", plrHost ? Color.Black : SystemColors.Control);
            s.foreColor        = p.ReadProfileColor(s.section, "foreColor", plrHost ? Color.White : Color.Black);
            s.chartColor       = p.ReadProfileColor(s.section, "chartColor", plrHost ? Color.FromArgb(38,38,38) : Color.White);
            s.gridColor        = p.ReadProfileColor(s.section, "gridColor", plrHost ? Color.DarkGray: Color.LightGray);
            s.markerColor      = p.ReadProfileColor(s.section, "markerColor", Color.FromArgb(235, 000, 000));
            // The axis font is stored under the key font, matching SaveToRegistry and both XML
            // methods.
            s.fontAxis         = p.ReadProfileFont(s.section, "font", new Font("Arial", 8));
            s.fontTimeParameters = p.ReadProfileFont(s.section, "fontTimeParameters", new Font("Arial", 8));
            s.fontLegend       = p.ReadProfileFont(s.section, "fontLegend", new Font("Arial", 8));
            s.fontLabel        = p.ReadProfileFont(s.section, "fontLabel", new Font("Arial", 8, FontStyle.Regular));

            // colors
            s.colorPool = new Color[DefaultColorPool.Length];
            for (int i = 0; i < s.colorPool.Length; i++)
            {
                // Keys carry a two-digit index, from color_00 to color_15.
                s.colorPool[i] = p.ReadProfileColor(s.section, "color_" + i.ToString("00"), DefaultColorPool[i]);
            }
            s.colorPoolMarkers = new Color[DefaultColorPool.Length];
            for (int i = 0; i < s.colorPoolMarkers.Length; i++)
            {
                // Reverse default order: entry i falls back to DefaultColorPool[15 - i], so marker
                // 0 defaults to the last pool colour.
                s.colorPoolMarkers[i] = p.ReadProfileColor(s.section, "colorMarkers_" + i.ToString("00"), DefaultColorPool[s.colorPoolMarkers.Length - i - 1]);
            }
            s.colorPoolBands = new Color[DefaultColorPool.Length];
            for (int i = 0; i < s.colorPoolBands.Length; i++)
            {
                s.colorPoolBands[i] = p.ReadProfileColor(s.section, "colorBands_" + i.ToString("00"), DefaultColorPool[s.colorPoolBands.Length - i - 1]);
            }


            return s;
        }
        /// <summary>
        /// Writes to the section chosen when the instance was loaded, which keeps PLR and standard
        /// settings apart.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler p = PhasorViewPlugin.Profiler;
            // The version key is written, but LoadFromRegistry does not read it.
            p.WriteProfileInt(section, "version", 1);  //not neeed but let's keep it
            p.WriteProfileColor(section, "backColor", this.backColor);
            p.WriteProfileColor(section, "foreColor", this.foreColor);
            p.WriteProfileColor(section, "chartColor", this.chartColor);
            p.WriteProfileColor(section, "gridColor", this.gridColor);
            p.WriteProfileColor(section, "markerColor", this.markerColor);
            p.WriteProfileFont(section, "font", this.fontAxis);
            p.WriteProfileFont(section, "fontTimeParameters", this.fontTimeParameters);
            p.WriteProfileFont(section, "fontLegend", this.fontLegend);
            p.WriteProfileFont(section, "fontLabel", this.fontLabel);

            // colors
            for (int i = 0; i < colorPool.Length; i++)
            {
                p.WriteProfileColor(section, "color_" + i.ToString("00"), colorPool[i]);
            }
            for (int i = 0; i < colorPoolMarkers.Length; i++)
            {
                p.WriteProfileColor(section, "colorMarkers_" + i.ToString("00"), colorPoolMarkers[i]);
            }
            for (int i = 0; i < colorPoolBands.Length; i++)
            {
                p.WriteProfileColor(section, "colorBands_" + i.ToString("00"), colorPoolBands[i]);
            }
        }
        /// <summary>
        /// Overlays the view's own Resources element onto sOld, and each value missing from the XML
        /// falls back to sOld's. When the element is absent, sOld itself is returned rather than a
        /// copy, so the caller then holds the same object.
        /// </summary>
        public static ResourceSettings LoadFromXml(XmlNode xmlIn, ResourceSettings sOld)
        {
            // Always reads the Resources element, whatever section the registry load used.
            xmlIn = xmlIn[ResourceSettings.SECTION];

            ResourceSettings s;
            if (xmlIn != null)
            {
                s = new ResourceSettings();

                s.backColor     = XmlHelper.LoadElementColor(xmlIn, "backColor", sOld.backColor);
                s.foreColor     = XmlHelper.LoadElementColor(xmlIn, "foreColor", sOld.foreColor);
                s.chartColor    = XmlHelper.LoadElementColor(xmlIn, "chartColor", sOld.chartColor);
                s.gridColor     = XmlHelper.LoadElementColor(xmlIn, "gridColor", sOld.gridColor);
                s.markerColor   = XmlHelper.LoadElementColor(xmlIn, "markerColor", sOld.markerColor);
                s.fontAxis      = XmlHelper.LoadElementFont(xmlIn, "font", sOld.fontAxis);
                s.fontLegend    = XmlHelper.LoadElementFont(xmlIn, "fontLegend", sOld.fontLegend);
                s.fontTimeParameters   = XmlHelper.LoadElementFont(xmlIn, "fontTimeParameters", sOld.fontTimeParameters);
                s.fontLabel     = XmlHelper.LoadElementFont(xmlIn, "fontLabel", sOld.fontLabel);

                // colors
                List<Color> colors = new List<Color>();
                
                var codesNode = xmlIn["ColorPool"];
                foreach (XmlNode node in codesNode.SelectNodes("child::Color"))
                {
                    // Each Color element's text is parsed as a hexadecimal 32-bit ARGB value; for
                    // example, FF5555FF gives alpha 255, red 85, green 85 and blue 255.
                    colors.Add(Color.FromArgb(int.Parse(node.InnerText, System.Globalization.NumberStyles.HexNumber)));
                }

                // Pads up to sOld's pool length with default colours by index and truncates longer
                // lists, so the result always has sOld's length. For example, ten stored colours
                // against a sixteen-entry sOld take defaults 10 to 15.
                for (int i = colors.Count; i < sOld.colorPool.Length; i++)
                {
                    colors.Add(DefaultColorPool[i]);
                }
                if (colors.Count > sOld.colorPool.Length)
                {
                    colors = colors.GetRange(0, sOld.colorPool.Length);
                }
                s.colorPool = colors.ToArray();

                colors.Clear();
                var colorPoolMarkersNode = xmlIn.SelectSingleNode("child::ColorPoolMarkers");
                if (colorPoolMarkersNode != null)
                {
                    foreach (XmlNode node in colorPoolMarkersNode.SelectNodes("child::Color"))
                    {
                        colors.Add(Color.FromArgb(int.Parse(node.InnerText, System.Globalization.NumberStyles.HexNumber)));
                    }
                }
                for (int i = colors.Count; i < sOld.colorPoolMarkers.Length; i++)
                {
                    // Padding uses the reverse default order, matching LoadFromRegistry, so a
                    // missing ColorPoolMarkers element yields the default marker pool.
                    colors.Add(DefaultColorPool[DefaultColorPool.Length - i - 1]);
                }
                if (colors.Count > sOld.colorPoolMarkers.Length)
                {
                    colors = colors.GetRange(0, sOld.colorPoolMarkers.Length);
                }
                s.colorPoolMarkers = colors.ToArray();

                colors.Clear();
                var colorPoolBandsNode = xmlIn.SelectSingleNode("child::ColorPoolBands");
                if (colorPoolBandsNode != null)
                {
                    foreach (XmlNode node in colorPoolBandsNode.SelectNodes("child::Color"))
                    {
                        colors.Add(Color.FromArgb(int.Parse(node.InnerText, System.Globalization.NumberStyles.HexNumber)));
                    }
                }
                // Same padding and truncation as the marker pool, also in reverse default order.
                for (int i = colors.Count; i < sOld.colorPoolBands.Length; i++)
                {
                    colors.Add(DefaultColorPool[DefaultColorPool.Length - i - 1]);
                }
                if (colors.Count > sOld.colorPoolBands.Length)
                {
                    colors = colors.GetRange(0, sOld.colorPoolBands.Length);
                }
                s.colorPoolBands = colors.ToArray();
            }

            else
            {
                s = sOld;
            }
            return s;
        }
        /// <summary>
        /// Element names match what LoadFromXml reads, and each pool is written as a list of Color
        /// children in index order.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(ResourceSettings.SECTION);

            XmlHelper.AddElement(xmlOut, "backColor", this.backColor);
            XmlHelper.AddElement(xmlOut, "foreColor", this.foreColor);
            XmlHelper.AddElement(xmlOut, "chartColor", this.chartColor);
            XmlHelper.AddElement(xmlOut, "gridColor", this.gridColor);
            XmlHelper.AddElement(xmlOut, "markerColor", this.markerColor);
            XmlHelper.AddElement(xmlOut, "font", this.fontAxis);
            XmlHelper.AddElement(xmlOut, "fontLegend", this.fontLegend);
            XmlHelper.AddElement(xmlOut, "fontLabel", this.fontLabel);
            XmlHelper.AddElement(xmlOut, "fontTimeParameters", this.fontTimeParameters);

            int i;

            xmlOut.WriteStartElement("ColorPool");  // Pool
            for (i = 0; i < colorPool.Length; i++)
            {
                XmlHelper.AddElement(xmlOut, "Color", colorPool[i]);
            }
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("ColorPoolMarkers");  // Pool
            for (i = 0; i < colorPoolMarkers.Length; i++)
            {
                XmlHelper.AddElement(xmlOut, "Color", colorPoolMarkers[i]);
            }
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("ColorPoolBands");  // Pool
            for (i = 0; i < colorPoolBands.Length; i++)
            {
                XmlHelper.AddElement(xmlOut, "Color", colorPoolBands[i]);
            }
            xmlOut.WriteEndElement();

            xmlOut.WriteEndElement();
        }
		
        #endregion

        /// <summary>
        /// Returns the index of the pool colour nearest to color, using the squared distance over
        /// alpha, red, green and blue. The strict comparison keeps the first index on ties, and an
        /// empty pool returns 0. For example, (255,84,85,255) against a pool starting with
        /// (255,85,85,255) gives distance 1 at index 0.
        /// </summary>
        public static int GetColorIndex(Color color, Color[] colorPool)
        {
            double dDistanceMin = Double.MaxValue;
            int iMin = 0;
            for (int i = 0; i < colorPool.Length; i++)
            {
                Color c = colorPool[i];
                double dDistance =
                    Math.Pow(c.A - color.A, 2) +
                    Math.Pow(c.R - color.R, 2) +
                    Math.Pow(c.G - color.G, 2) +
                    Math.Pow(c.B - color.B, 2);
                if (dDistance < dDistanceMin)
                {
                    dDistanceMin = dDistance;
                    iMin = i;
                }
            }
            return iMin;
        }
    }


    #endregion

}
