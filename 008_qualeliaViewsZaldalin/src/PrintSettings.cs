/*
 * Keeps the print colours of the peak view (background, foreground and text) plus a transparency
 * flag, loading and saving them through the profile section PeakView\Printing and a Printing XML
 * element. The colour list is built in that fixed order, and BackColor, ForeColor, TextColor and
 * LoadFromXml reach the entries by index 0, 1 and 2, so LoadFromRegistry and Clone must keep that
 * order.
 */
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.Views.Zaldalin
{
    class PrintSettings : PrintColorSettings
    {
        const string section = @"PeakView\Printing";

        public PrintSettings()
        {
            LoadFromRegistry();
        }

        public void LoadFromRegistry()
        {
            // Marks the values as coming from the profile; LoadFromXml sets this flag to false.
            this.defaults = true;

            Profiler prof = ViewPlugin.Profiler;
            this.printColors = new List<PrintColor>();
            // The key is spelled transparancy in both profile and XML, and reads and writes must
            // keep that spelling to find stored values.
            this.AllowTransparent = prof.ReadProfileBool(section, "transparancy", false);
            this.printColors.Add(new PrintColor(Properties.Resources.Background, ColorPurpose.Background, prof.ReadProfileColor(section, "Background", Color.White)));
            this.printColors.Add(new PrintColor(Properties.Resources.Foreground, ColorPurpose.Foreground, prof.ReadProfileColor(section, "Foreground", Color.Black)));
            this.printColors.Add(new PrintColor(Properties.Resources.Text, ColorPurpose.Text, prof.ReadProfileColor(section, "Text", Color.Black)));
        }

        public static PrintSettings LoadFromXml(XmlNode xmlIn)
        {
            PrintSettings res = new PrintSettings();
            // Any exception in the block is swallowed, leaving the colours assigned before it and
            // profile values for the rest; defaults stays false either way.
            res.defaults = false;
            try
            {
                xmlIn = xmlIn["Printing"];
                res.printColors[0].Color = XmlHelper.LoadElementColor(xmlIn, "Background", res.printColors[0].Color);
                res.printColors[1].Color = XmlHelper.LoadElementColor(xmlIn, "Foreground", res.printColors[1].Color);
                res.printColors[2].Color = XmlHelper.LoadElementColor(xmlIn, "Text", res.printColors[2].Color);
                res.AllowTransparent = XmlHelper.LoadElementBool(xmlIn, "transparancy", res.AllowTransparent);

            }
            catch { }
            return res;
        }

        public override void SaveToRegistry()
        {
            Profiler prof = ViewPlugin.Profiler;
            prof.WriteProfileColor(section, "Background", this.BackColor);
            prof.WriteProfileColor(section, "Foreground", this.ForeColor);
            prof.WriteProfileColor(section, "Text", this.TextColor);
            prof.WriteProfileBool(section, "transparancy", this.AllowTransparent);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // The Printing wrapper is the element LoadFromXml selects before reading the colours.
            xmlOut.WriteStartElement("Printing");
            XmlHelper.AddElement(xmlOut, "Background", this.BackColor);
            XmlHelper.AddElement(xmlOut, "Foreground", this.ForeColor);
            XmlHelper.AddElement(xmlOut, "Text", this.TextColor);
            XmlHelper.AddElement(xmlOut, "transparancy", this.AllowTransparent);
            xmlOut.WriteEndElement();
        }

        public Color BackColor { get { return this.printColors[0].Color; } }
        public Color ForeColor { get { return this.printColors[1].Color; } }
        public Color TextColor { get { return this.printColors[2].Color; } }
        public override bool SupportTransparency
        {
            get { return true; }
        }

        public PrintSettings Clone()
        {
            // The constructor rebuilds the list from the profile, so it is cleared and refilled
            // with new PrintColor objects holding this instance's description, purpose and colour.
            PrintSettings res = new PrintSettings();
            res.defaults = this.defaults;
            res.allowTransparent = this.allowTransparent;
            res.printColors.Clear();
            foreach (PrintColor c in printColors)
                res.printColors.Add(new PrintColor(c.Description, c.Purpose, c.Color));
            return res;
        }
    }
}
