/*
 * Holds the shared default settings objects, one per mode and element kind, each bound to its own
 * key under a common root. On first use of the class, the static field initializers build every
 * object, then the static constructor builds the page image list and loads all sets.
 * LoadFromRegistry and SaveToRegistry walk the same sets in the same order. The difference is that
 * saving also includes Print, which loads on its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// The default settings new graph managers, graphs and axes start from, one set per mode
    /// (normal, Plr, Plr analyzer, HD, Plr HD). Read from the profile on first use; the property
    /// pages replace single entries and call SaveToRegistry.
    /// </summary>
    public static class Preferences
    {
        /// <summary>
        /// The trailing backslash makes each key "Preferences\GraphMan\" plus the set's name, e.g.
        /// "Preferences\GraphMan\PlrYAxis".
        /// </summary>
        const string Root = "Preferences\\GraphMan\\";

        /// <summary>
        /// The three flags follow the mode names: the first is set for the Plr modes, the second
        /// for the HD modes, and the third only for the Plr analyzer.
        /// </summary>
        public static PrefGraphMan GraphMan = new PrefGraphMan(Root + "GraphMan", false, false, false);
        public static PrefGraphMan PlrGraphMan = new PrefGraphMan(Root + "PlrGraphMan", true, false, false);
        public static PrefGraphMan PlrAnalyzerGraphMan = new PrefGraphMan(Root + "PlrAnalyzerGraphMan", true, false, true);
        public static PrefGraphMan HdGraphMan = new PrefGraphMan(Root + "HdGraphMan", false, true, false);
        public static PrefGraphMan PlrHdGraphMan = new PrefGraphMan(Root + "PlrHdGraphMan", true, true, false);

        public static PrefGraph Graph = new PrefGraph(Root + "Graph");
        public static PrefGraph PlrGraph = new PrefGraph(Root + "PlrGraph");
        public static PrefGraph PlrAnalyzerGraph = new PrefGraph(Root + "PlrAnalyzerGraph");
        public static PrefGraph HdGraph = new PrefGraph(Root + "HdGraph");
        public static PrefGraph PlrHdGraph = new PrefGraph(Root + "PlrHdGraph");
        public static PrefGraph2D Graph2D = new PrefGraph2D(Root + "Graph2D");

        public static PrefYAxis YAxis = new PrefYAxis(Root + "YAxis");
        public static PrefYAxis PlrYAxis = new PrefYAxis(Root + "PlrYAxis");
        public static PrefYAxis HdYAxis = new PrefYAxis(Root + "HdYAxis");
        public static PrefYAxis2D YAxis2D = new PrefYAxis2D(Root + "YAxis2D");
        public static PrefColorAxis ColorAxis = new PrefColorAxis(Root + "ColorAxis");

        public static PrefTimeAxis TimeAxis = new PrefTimeAxis(Root + "TimeAxis");
        public static PrefHdAxis HdAxis = new PrefHdAxis(Root + "HdAxis");
        public static PrefPlrXAxis PlrXAxis = new PrefPlrXAxis(Root + "PlrXAxis");

        public static PrefPrint Print = new PrefPrint(Root + "Print");
        public static PrefAdvanced Advanced = new PrefAdvanced(Root + "Advanced");

        /// <summary>Page images of the preference tree, from the 16x16 strip "preferences".</summary>
        public static ImageList ImageList;

        /// <summary>
        /// Static field initializers run before this body, so every settings object already exists
        /// when LoadFromRegistry is called below.
        /// </summary>
        static Preferences()
        {
            ImageList = new ImageList();
            ImageList.ColorDepth = ColorDepth.Depth24Bit;
            ImageList.ImageSize = new Size(16, 16);
            // Magenta pixels of the strip are drawn transparent.
            ImageList.TransparentColor = Color.Magenta;
            // ImageSize is set first because AddStrip cuts the strip into images of that width,
            // e.g. a 64-pixel-wide strip gives four 16x16 images.
            ImageList.Images.AddStrip(qualelia.View.Properties.Resources.preferences);
            LoadFromRegistry();
        }

        public static void LoadFromRegistry()
        {
            foreach (PrefGraphMan p in new[] { GraphMan, PlrGraphMan, PlrAnalyzerGraphMan, HdGraphMan, PlrHdGraphMan }) p.LoadFromRegistry();
            foreach (PrefGraph p in new[] { Graph, PlrGraph, PlrAnalyzerGraph, HdGraph, PlrHdGraph }) p.LoadFromRegistry();
            Graph2D.LoadFromRegistry();
            // YAxis2D and ColorAxis share the PrefYAxis load, since the array's element type
            // requires them to convert to PrefYAxis.
            foreach (PrefYAxis p in new PrefYAxis[] { YAxis, PlrYAxis, HdYAxis, YAxis2D, ColorAxis }) p.LoadFromRegistry();
            TimeAxis.LoadFromRegistry();
            HdAxis.LoadFromRegistry();
            PlrXAxis.LoadFromRegistry();
            Advanced.LoadFromRegistry();
            // Print loads itself in its constructor.
        }

        /// <summary>
        /// Writes every set, Print included, so edits made to single entries by the property pages
        /// persist only through this call.
        /// </summary>
        public static void SaveToRegistry()
        {
            foreach (PrefGraphMan p in new[] { GraphMan, PlrGraphMan, PlrAnalyzerGraphMan, HdGraphMan, PlrHdGraphMan }) p.SaveToRegistry();
            foreach (PrefGraph p in new[] { Graph, PlrGraph, PlrAnalyzerGraph, HdGraph, PlrHdGraph }) p.SaveToRegistry();
            Graph2D.SaveToRegistry();
            foreach (PrefYAxis p in new PrefYAxis[] { YAxis, PlrYAxis, HdYAxis, YAxis2D, ColorAxis }) p.SaveToRegistry();
            TimeAxis.SaveToRegistry();
            HdAxis.SaveToRegistry();
            PlrXAxis.SaveToRegistry();
            Print.SaveToRegistry();
            Advanced.SaveToRegistry();
        }
    }
}
