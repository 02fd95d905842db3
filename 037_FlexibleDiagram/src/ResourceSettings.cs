/*
 * Holds the chart's screen colors, color pool and fonts, and moves them to and from the user
 * profile, XML and copies. Instances come only from LoadFromRegistry, LoadFromXml and Clone,
 * because the constructor is private. The profile section name comes from the two host flags, so
 * each host kind keeps its own stored settings. ApplyPrintSettings swaps in the print colors and
 * adjusts the pool against the new background. The static constructor also loads the shared
 * toolbar image list once per process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.View.Utility;

namespace FlexibleDiagram {
    class ResourceSettings : IDisposable {
        /// <summary>
        /// Shared by all instances; filled once by the static constructor.
        /// </summary>
        public static ImageList ToolbarImages;
        const string SECTION = "Resources";
        private string section; //SECTION+PLR or SECTION+Client

        private bool plrHost, bPQUView;
        /// <summary>
        /// Sets the image and transparency fields to their defaults; callers fill in colors, fonts
        /// and pool afterwards.
        /// </summary>
        private ResourceSettings( bool plrHost, bool bPQUView ) {
            this.allowTransparant = true;
            this.backgroundImage = null;
            this.pathBackgroundImage = "";
            this.useBackgroundimage = false;
            this.plrHost = plrHost;
            this.bPQUView = bPQUView;
            section = Manager.GetRegistrySection( SECTION, plrHost, bPQUView );
        }

        /// <summary>
        /// The pool array is copied and each font is rebuilt, so the copy owns its own fonts and
        /// can be disposed separately. The background image fields and allowTransparant are not
        /// copied; the copy keeps the constructor defaults.
        /// </summary>
        public ResourceSettings Clone() {
            ResourceSettings n = new ResourceSettings( plrHost, bPQUView );
            n.section = this.section;
            n.backColor = this.backColor;
            n.foreColor = this.foreColor;
            n.chartColor = this.chartColor;
            n.gridColor = this.gridColor;
            n.markerColor = this.markerColor;
            n.colorPool = (Color[])this.colorPool.Clone();
            n.fontAxis = new Font( this.fontAxis, this.fontAxis.Style );
            n.fontLegend = new Font( this.fontLegend, this.fontLegend.Style );
            return n;
        }

        /// <summary>
        /// Changes this instance in place, pool included, so apply it to a Clone when the screen
        /// settings must survive. Each pool color is passed to EnsureVisibility against the new
        /// background color.
        /// </summary>
        public void ApplyPrintSettings( PrintSettings s ) {
            this.backColor = s.BackColor;
            this.foreColor = s.ForeColor;
            this.chartColor = s.ChartColor;
            this.gridColor = s.GridColor;
            this.markerColor = s.MarkerColor;
            for ( int i = 0; i < this.colorPool.Length; i++ ) {
                this.colorPool[i] = PrintHelper.EnsureVisibility( this.colorPool[i], this.backColor );
            }
            this.allowTransparant = s.AllowTransparent;
        }
        #region IDisposable Members

        /// <summary>
        /// Disposes the two fonts this instance holds.
        /// </summary>
        public void Dispose() {
            fontAxis.Dispose();
            fontLegend.Dispose();
        }

        #endregion

        /// <summary>
        /// Compares the five main colors and the pool by index, ignoring fonts and transparency.
        /// The loop runs over this pool's length, so s.colorPool must be at least as long, or
        /// indexing throws.
        /// </summary>
        public bool ColorsEqual( ResourceSettings s ) {
            bool equal = true;
            equal = equal && this.backColor == s.backColor;
            equal = equal && this.foreColor == s.foreColor;
            equal = equal && this.chartColor == s.chartColor;
            equal = equal && this.gridColor == s.gridColor;
            equal = equal && this.markerColor == s.markerColor;
            for ( int i = 0; i < this.colorPool.Length; i++ ) {
                equal = equal && this.colorPool[i] == s.colorPool[i];
            }
            return equal;
        }
        public Color backColor;
        public Color foreColor;
        public Color chartColor;
        public Color gridColor;
        public Color markerColor;
        public Image backgroundImage;
        public bool useBackgroundimage;
        public string pathBackgroundImage;
        public Color[] colorPool;
        public Font fontAxis;
        public Font fontLegend;
        public bool allowTransparant;

        /// <summary>
        /// Sixteen built-in pool colors, used when the profile or XML supplies none.
        /// </summary>
        static Color[] DefaultColorPool;
        static ResourceSettings() {
            DefaultColorPool = new Color[]{
                                Color.FromArgb(-11184641), Color.FromArgb(-43691), Color.FromArgb(-11141291), Color.FromArgb(-5614336),
				Color.FromArgb(-16777046), Color.FromArgb(-16733696), Color.FromArgb(-16733526), Color.FromArgb(-5636096),
				Color.FromArgb(-5635926), Color.FromArgb(-9404272), Color.FromArgb(-11141121), Color.FromArgb(-43521),
				Color.FromArgb(-18751), Color.FromArgb(-2450656), Color.FromArgb(-7667573), Color.FromArgb(-171)
            };

            //TF 75699 65976
            ResourceSettings.ToolbarImages = new ImageList();
            ResourceSettings.ToolbarImages.TransparentColor = Color.Magenta;
            ResourceSettings.ToolbarImages.ColorDepth = ColorDepth.Depth24Bit;
            // Square images as tall as the strip, so AddStrip cuts the strip into equal square
            // icons; magenta pixels become transparent.
            ResourceSettings.ToolbarImages.ImageSize = new Size( Properties.Resources.toolbar_large.Height, Properties.Resources.toolbar_large.Height );

            ResourceSettings.ToolbarImages.Images.AddStrip( Properties.Resources.toolbar_large );
        }

        public static ResourceSettings LoadFromRegistry( bool plrHost, bool bPQUView ) {
            Profiler profiler = FlexibleDiagramViewPlugin.Profiler;
            ResourceSettings resSettings = new ResourceSettings( plrHost, bPQUView );

            // Hosts with plrHost set get a dark default scheme; others get system and light
            // colors. Stored profile values override both.
            resSettings.backColor = profiler.ReadProfileColor( resSettings.section, "backColor", plrHost ? Color.Black : SystemColors.Control );
            resSettings.foreColor = profiler.ReadProfileColor( resSettings.section, "foreColor", plrHost ? Color.White : Color.Black );
            resSettings.chartColor = profiler.ReadProfileColor( resSettings.section, "chartColor", plrHost ? Color.FromArgb( 38, 38, 38 ) : Color.White );
            resSettings.gridColor = profiler.ReadProfileColor( resSettings.section, "gridColor", plrHost ? Color.DarkGray : Color.LightGray );
            resSettings.markerColor = profiler.ReadProfileColor( resSettings.section, "markerColor", Color.FromArgb( 235, 0, 0 ) );
            resSettings.fontAxis = profiler.ReadProfileFont( resSettings.section, "font", new Font( "Arial", 8.0f ) );
            resSettings.fontLegend = profiler.ReadProfileFont( resSettings.section, "fontLegend", new Font( "Arial", 9.0f ) );
            resSettings.colorPool = new Color[DefaultColorPool.Length];
            for ( int i = 0; i < resSettings.colorPool.Length; i++ ) {
                // Keys are color_00, color_01 and so on, the index padded to two digits by the
                // "00" format.
                resSettings.colorPool[i] = profiler.ReadProfileColor( resSettings.section, "color_" + i.ToString( "00" ), DefaultColorPool[i] );
            }
            return resSettings;
        }

        public void SaveToRegistry() {
            Profiler profiler = FlexibleDiagramViewPlugin.Profiler;
            // Writes a version key first, then the same keys LoadFromRegistry reads.
            profiler.WriteProfileInt( this.section, "version", 1 );
            profiler.WriteProfileColor( this.section, "backColor", this.backColor );
            profiler.WriteProfileColor( this.section, "foreColor", this.foreColor );
            profiler.WriteProfileColor( this.section, "chartColor", this.chartColor );
            profiler.WriteProfileColor( this.section, "gridColor", this.gridColor );
            profiler.WriteProfileColor( this.section, "markerColor", this.markerColor );
            profiler.WriteProfileFont( this.section, "font", this.fontAxis );
            profiler.WriteProfileFont( this.section, "fontLegend", this.fontLegend );
            for ( int i = 0; i < colorPool.Length; i++ )
                profiler.WriteProfileColor( section, "color_" + i.ToString( "00" ), colorPool[i] );
        }

        /// <summary>
        /// If the Resources element is missing, sOld itself is returned, not a copy. Otherwise
        /// colors and fonts fall back to sOld's values where absent, and a ColorPool child must
        /// then exist, or the SelectNodes call fails on null.
        /// </summary>
        public static ResourceSettings LoadFromXml( XmlNode xmlIn, ResourceSettings sOld ) {
            xmlIn = xmlIn[SECTION];
            ResourceSettings res;
            if ( xmlIn != null ) {
                res = new ResourceSettings( sOld.plrHost, sOld.bPQUView );
                res.backColor = XmlHelper.LoadElementColor( xmlIn, "backColor", sOld.backColor );
                res.foreColor = XmlHelper.LoadElementColor( xmlIn, "foreColor", sOld.foreColor );
                res.chartColor = XmlHelper.LoadElementColor( xmlIn, "chartColor", sOld.chartColor );
                res.gridColor = XmlHelper.LoadElementColor( xmlIn, "gridColor", sOld.gridColor );
                res.markerColor = XmlHelper.LoadElementColor( xmlIn, "markerColor", sOld.markerColor );
                res.fontAxis = XmlHelper.LoadElementFont( xmlIn, "font", sOld.fontAxis );
                res.fontLegend = XmlHelper.LoadElementFont( xmlIn, "fontLegend", sOld.fontLegend );
                List<Color> pool = new List<Color>();
                XmlNodeList xnl = xmlIn["ColorPool"].SelectNodes( "child::Color" );
                foreach ( XmlNode node in xnl ) {
                    // Each entry is hex ARGB; a value with the top bit set, such as FF in the
                    // alpha byte, parses to a negative int, which FromArgb still reads as alpha in
                    // the top byte. Text that is not hex makes int.Parse throw.
                    pool.Add( Color.FromArgb( int.Parse( node.InnerText, System.Globalization.NumberStyles.HexNumber ) ) );
                }
                // The pool is forced to sOld's length: with 16 old entries, 10 in the XML are
                // padded with defaults 10..15, and 20 are cut to the first 16. Padding reads
                // DefaultColorPool[i], so sOld's pool must not be longer than the default pool.
                for ( int i = pool.Count; i < sOld.colorPool.Length; i++ ) {
                    pool.Add( DefaultColorPool[i] );
                }
                if ( pool.Count > sOld.colorPool.Length ) {
                    pool = pool.GetRange( 0, sOld.colorPool.Length );
                }
                res.colorPool = pool.ToArray();
            } else {
                res = sOld;
            }
            return res;
        }

        /// <summary>
        /// Writes colors, fonts and the pool under one Resources element, with the pool nested as
        /// ColorPool; the transparency flag and background image are not written.
        /// </summary>
        public void SaveToXml( XmlTextWriter xmlOut ) {
            xmlOut.WriteStartElement( SECTION );
            XmlHelper.AddElement( xmlOut, "backColor", this.backColor );
            XmlHelper.AddElement( xmlOut, "foreColor", this.foreColor );
            XmlHelper.AddElement( xmlOut, "chartColor", this.chartColor );
            XmlHelper.AddElement( xmlOut, "gridColor", this.gridColor );
            XmlHelper.AddElement( xmlOut, "markerColor", this.markerColor );
            XmlHelper.AddElement( xmlOut, "font", this.fontAxis );
            XmlHelper.AddElement( xmlOut, "fontLegend", this.fontLegend );
            xmlOut.WriteStartElement( "ColorPool" );
            for ( int i = 0; i < colorPool.Length; i++ )
                XmlHelper.AddElement( xmlOut, "Color", colorPool[i] );
            xmlOut.WriteEndElement();
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Steps to the next pool index and wraps to 0 at the end: with 16 colors, 3 gives 4 and 15
        /// gives 0. An index past the end also gives 0, and -1 gives 0.
        /// </summary>
        public int GetNextColorIndex( int colorIndex ) {
            int newIndex = colorIndex + 1;
            if ( newIndex >= colorPool.Length ) {
                newIndex = 0;
            }
            return newIndex;
        }
    }
}
