/*
 * Holds the four print colours (background, foreground, chart, grid) and the transparency flag of
 * a view mode, read from the Print section of its main profile. The constructor adds the colours
 * to printColors in the order of keys, and SaveToRegistry and Clone depend on that index match.
 * LoadFromXml starts from the registry values and overrides them from a Print element, naming each
 * colour by its purpose; SaveToXml writes those same names.
 */
using System.Drawing;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>The colours used instead of the screen ones when the view is printed (registry section Print).</summary>
    public class PrintSettings : PrintColorSettings
    {
        const string Section = "Print";
        /// <summary>
        /// Registry key names, index-aligned with the entries the constructor adds to printColors.
        /// </summary>
        static readonly string[] keys = { "back", "fore", "chart", "grid" };
        readonly FFTView.ViewMode mode;

        public PrintSettings(FFTView.ViewMode mode)
        {
            this.mode = mode;
            Profiler p = ViewPlugin.GetMainProfile(mode);
            printColors.Add(new PrintColor(Properties.Resources.Background, ColorPurpose.Background, p.ReadProfileColor(Section, keys[0], Color.White)));
            printColors.Add(new PrintColor(Properties.Resources.Foreground, ColorPurpose.Foreground, p.ReadProfileColor(Section, keys[1], Color.Black)));
            printColors.Add(new PrintColor(Properties.Resources.Chart, ColorPurpose.Chart, p.ReadProfileColor(Section, keys[2], Color.White)));
            printColors.Add(new PrintColor(Properties.Resources.Grid, ColorPurpose.Grid, p.ReadProfileColor(Section, keys[3], Color.Gray)));
            allowTransparent = p.ReadProfileBool(Section, "allowTransparent", false);
        }

        /// <summary>
        /// Declares transparency supported for this view, so the allowTransparent flag applies to
        /// it.
        /// </summary>
        public override bool SupportTransparency => true;

        public override void SaveToRegistry()
        {
            Profiler p = ViewPlugin.GetMainProfile(mode);
            // Writes by index, so keys[i] must name the colour held at printColors[i].
            for (int i = 0; i < keys.Length; i++)
                p.WriteProfileColor(Section, keys[i], printColors[i].Color);
            p.WriteProfileBool(Section, "allowTransparent", allowTransparent);
        }

        public PrintSettings Clone()
        {
            // The new instance first reads the registry; the flags set here and the colours copied
            // below then replace those values.
            var s = new PrintSettings(mode) { defaults = defaults, allowTransparent = allowTransparent };
            for (int i = 0; i < printColors.Count; i++)
                s.printColors[i].Color = printColors[i].Color;
            return s;
        }

        /// <summary>Without a Print node the registry colours stay.</summary>
        public static PrintSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            var s = new PrintSettings(mode);
            node = node?[Section];
            // A Print node clears defaults; without one the instance keeps what the constructor
            // left.
            if (node != null)
            {
                s.defaults = false;
                s.allowTransparent = XmlHelper.LoadElementBool(node, "allowTransparent", false);
                // Elements are named after ColorPurpose (e.g. Background), not after the registry
                // keys; a missing element keeps the registry colour.
                foreach (PrintColor pc in s.printColors)
                    pc.Color = XmlHelper.LoadElementColor(node, pc.Purpose.ToString(), pc.Color);
            }
            return s;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // Writes the element names LoadFromXml reads, so a saved Print node loads back to the
            // same colours.
            xmlOut.WriteStartElement(Section);
            XmlHelper.AddElement(xmlOut, "allowTransparent", allowTransparent);
            foreach (PrintColor pc in printColors)
                XmlHelper.AddElement(xmlOut, pc.Purpose.ToString(), pc.Color);
            xmlOut.WriteEndElement();
        }
    }
}
