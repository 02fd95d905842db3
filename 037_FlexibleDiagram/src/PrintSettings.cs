/*
 * Keeps the five print colors and the transparency flag used when printing, and moves them between
 * the user profile, an XML element and copies. The constructor always reads the profile first, so
 * anything missing from the XML falls back to the profile values. The five colors sit in a list in
 * fixed order (background, foreground, chart, grid, marker); every accessor and loader indexes
 * that order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using qualelia.View.Utility;
using qualelia.Client.View;

namespace FlexibleDiagram {
    class PrintSettings : PrintColorSettings {
        /// <summary>
        /// Name of the profile section, also used as the XML element name.
        /// </summary>
        const string section = "Printing";
        public PrintSettings() {
            LoadFromRegistry();
        }

        /// <summary>
        /// Rebuilds the list from scratch in the fixed order 0..4 that the color properties rely
        /// on, with built-in defaults for keys not yet in the profile. It sets defaults to true,
        /// marking that the values did not come from a document.
        /// </summary>
        public void LoadFromRegistry() {
            defaults = true;
            printColors = new List<PrintColor>();
            Profiler profiler = FlexibleDiagramViewPlugin.Profiler;
            printColors.Add( new PrintColor( Properties.Resources.Background, ColorPurpose.Background, profiler.ReadProfileColor( section, "Background", Color.White ) ) );
            printColors.Add( new PrintColor( Properties.Resources.Foreground, ColorPurpose.Foreground, profiler.ReadProfileColor( section, "Foreground", Color.Black ) ) );
            printColors.Add( new PrintColor( Properties.Resources.Chart, ColorPurpose.Chart, profiler.ReadProfileColor( section, "Chart", Color.White ) ) );
            printColors.Add( new PrintColor( Properties.Resources.Grid, ColorPurpose.Grid, profiler.ReadProfileColor( section, "Grid", Color.LightGray ) ) );
            printColors.Add( new PrintColor( Properties.Resources.Marker, ColorPurpose.Marker, profiler.ReadProfileColor( section, "Marker", Color.FromArgb( 200, 0, 0 ) ) ) );
            // The key is spelled "transparancy" here, in LoadFromXml and in both save methods; all
            // four must keep the same spelling, or stored values stop being found.
            this.AllowTransparent = profiler.ReadProfileBool( section, "transparancy", false );
        }

        /// <summary>
        /// Starts from the profile values and overwrites each one found under the Printing child of
        /// xmlIn. Any exception while reading is swallowed: entries read before it keep their XML
        /// values, later ones keep the profile values, and defaults is false either way.
        /// </summary>
        public static PrintSettings LoadFromXml( XmlNode xmlIn ) {
            PrintSettings poly = new PrintSettings();
            poly.defaults = false;
            try {
                xmlIn = xmlIn[section];
                poly.printColors[0].Color = XmlHelper.LoadElementColor( xmlIn, "Background", poly.printColors[0].Color );
                poly.printColors[1].Color = XmlHelper.LoadElementColor( xmlIn, "Foreground", poly.printColors[1].Color );
                poly.printColors[2].Color = XmlHelper.LoadElementColor( xmlIn, "Chart", poly.printColors[2].Color );
                poly.printColors[3].Color = XmlHelper.LoadElementColor( xmlIn, "Grid", poly.printColors[3].Color );
                poly.printColors[4].Color = XmlHelper.LoadElementColor( xmlIn, "Marker", poly.printColors[4].Color );
                poly.AllowTransparent = XmlHelper.LoadElementBool( xmlIn, "transparancy", poly.AllowTransparent );
            } catch {
            }
            return poly;
        }

        /// <summary>
        /// Writes the same keys that LoadFromRegistry reads, so a later load returns these values.
        /// </summary>
        public override void SaveToRegistry() {
            Profiler profiler = FlexibleDiagramViewPlugin.Profiler;
            profiler.WriteProfileColor( section, "Background", BackColor );
            profiler.WriteProfileColor( section, "Foreground", ForeColor );
            profiler.WriteProfileColor( section, "Chart", ChartColor );
            profiler.WriteProfileColor( section, "Grid", GridColor );
            profiler.WriteProfileColor( section, "Marker", MarkerColor );
            profiler.WriteProfileBool( section, "transparancy", this.AllowTransparent );
        }

        /// <summary>
        /// Mirror of LoadFromXml: one Printing element with the same child names.
        /// </summary>
        public void SaveToXml( XmlTextWriter xmlOut ) {
            xmlOut.WriteStartElement( section );
            XmlHelper.AddElement( xmlOut, "Background", BackColor );
            XmlHelper.AddElement( xmlOut, "Foreground", ForeColor );
            XmlHelper.AddElement( xmlOut, "Chart", ChartColor );
            XmlHelper.AddElement( xmlOut, "Grid", GridColor );
            XmlHelper.AddElement( xmlOut, "Marker", MarkerColor );
            XmlHelper.AddElement( xmlOut, "transparancy", this.AllowTransparent );
            xmlOut.WriteEndElement();
        }

        public Color BackColor {
            get { return printColors[0].Color; }
        }

        public Color ForeColor {
            get { return printColors[1].Color; }
        }

        public Color ChartColor {
            get { return printColors[2].Color; }
        }

        public Color GridColor {
            get { return printColors[3].Color; }
        }

        public Color MarkerColor {
            get { return printColors[4].Color; }
        }

        public override bool SupportTransparency {
            get {
                return true;
            }
        }

        /// <summary>
        /// The constructor first reads the profile; the list is then cleared and refilled with new
        /// PrintColor objects, so the copy shares no entries with this instance and the profile
        /// values it read are discarded.
        /// </summary>
        public PrintSettings Clone() {
            PrintSettings s = new PrintSettings();
            s.defaults = this.defaults;
            s.allowTransparent = this.allowTransparent;
            s.printColors.Clear();
            foreach ( PrintColor c in this.printColors ) {
                s.printColors.Add( new PrintColor( c.Description, c.Purpose, c.Color ) );
            }
            return s;
        }
    }
}
