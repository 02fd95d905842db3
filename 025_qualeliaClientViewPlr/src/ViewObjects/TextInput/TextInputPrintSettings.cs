/*
 * Holds the two print colors of a text input view, background and text, and moves them between the
 * profile store and an XML Printing element. The constructor fills the list from the profile,
 * falling back to white and black. LoadFromXml then overwrites those colors in place, so it relies
 * on the list already existing. SaveToXml writes the same element names that LoadFromXml reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.TextInput
{
    class TextInputPrintSettings : PrintColorSettings
    {
        private const string section = "TextInputViewSettings\\Printing";

        public TextInputPrintSettings()
        {
            LoadFromRegistry();
        }

        public Color BackColor { get { return printColors[(int)ColorPurpose.Background].Color; } }
        public Color ForeColor { get { return printColors[(int)ColorPurpose.Text].Color; } }

        public void LoadFromRegistry()
        {
            defaults = true;
            // Items are added in Background, Text order and read back by casting ColorPurpose to
            // an index, so this add order must match those enum values.
            printColors = new List<PrintColor>(2);
            Profiler profiler = PlrViewPlugin.Profiler;
            printColors.Add(new PrintColor(Resources.Background, ColorPurpose.Background,
                profiler.ReadProfileColor(section, ColorPurpose.Background.ToString(), Color.White)));
            printColors.Add(new PrintColor(Resources.Foreground, ColorPurpose.Text,
                profiler.ReadProfileColor(section, ColorPurpose.Text.ToString(), Color.Black)));
        }

        public override void SaveToRegistry()
        {
            foreach (PrintColor color in printColors)
            {
                PlrViewPlugin.Profiler.WriteProfileColor(section, color.Purpose.ToString(), color.Color);
            }
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            // Cleared before parsing, so it stays false even when the Printing element cannot be
            // read.
            defaults = false;
            try
            {
                // A null input node throws here; the empty catch then keeps the colors already
                // loaded from the profile.
                xmlIn = xmlIn["Printing"];
                printColors[(int)ColorPurpose.Background].Color = XmlHelper.LoadElementColor(xmlIn, ColorPurpose.Background.ToString(), Color.White);
                printColors[(int)ColorPurpose.Text].Color = XmlHelper.LoadElementColor(xmlIn, ColorPurpose.Text.ToString(), Color.Black);
            }
            catch (NullReferenceException)
            {
            }
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Printing");
            XmlHelper.AddElement(xmlOut, ColorPurpose.Background.ToString(), this.BackColor);
            XmlHelper.AddElement(xmlOut, ColorPurpose.Text.ToString(), this.ForeColor);
            xmlOut.WriteEndElement();
        }
    }
}
