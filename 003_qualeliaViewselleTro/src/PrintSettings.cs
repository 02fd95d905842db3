/*
 * Holds the four print colors and the transparency flag. They are read from the profile on
 * construction and can be overridden from an XML node. The list order Background, Foreground,
 * Chart, Grid is fixed by LoadFromRegistry and relied on by the color properties, LoadFromXml and
 * both save methods. The defaults flag is true after a profile load and false after an XML load.
 */
using System;
using System.Collections.Generic;
using qualelia.View.Utility;
using qualelia.Client.View;
using System.Xml;
using System.Drawing;
using qualelia.Client;

namespace qualelia.View.selleTro
{
	public class PrintSettings : PrintColorSettings
	{
        private const string section = "Printing";
        
		public PrintSettings()
		{
			LoadFromRegistry();
		}
		
		/// <summary>
		/// The new instance first reads the profile in its constructor; its flags and colors are
		/// then replaced with copies of this instance's, so the clone shares no PrintColor objects.
		/// </summary>
		public PrintSettings Clone()
		{
            PrintSettings s = new PrintSettings();
            s.defaults = this.defaults;
            s.allowTransparent = this.allowTransparent;
            s.printColors.Clear();
            foreach (PrintColor pc in this.printColors)
			{
				s.printColors.Add(new PrintColor(pc.Description, pc.Purpose, pc.Color));
			}
			return s;
		}

		public void LoadFromRegistry()
        {
            defaults = true;
            printColors = new List<PrintColor>();

            Profiler profiler = ScopeViewPlugin.Profiler;
            printColors.Add(new PrintColor(qualelia.View.selleTro.Properties.Resources.Background, ColorPurpose.Background, profiler.ReadProfileColor(section, "Background", Color.White)));
            printColors.Add(new PrintColor(qualelia.View.selleTro.Properties.Resources.Foreground, ColorPurpose.Border, profiler.ReadProfileColor(section, "Foreground", Color.Black)));
            printColors.Add(new PrintColor(qualelia.View.selleTro.Properties.Resources.Chart, ColorPurpose.ChartPanel, profiler.ReadProfileColor(section, "Chart", Color.White)));
            printColors.Add(new PrintColor(qualelia.View.selleTro.Properties.Resources.Grid, ColorPurpose.Grid, profiler.ReadProfileColor(section, "Grid", Color.LightGray)));
            // The key spelling transparancy is shared by the load and save paths and must stay
            // identical for stored values to be read.
            AllowTransparent = profiler.ReadProfileBool(section, "transparancy", false);
        }
		
		public void LoadFromXml(XmlNode xmlIn)
		{
            defaults = false;
            // A NullReferenceException is swallowed, so colors assigned before it keep their XML
            // values and the rest keep what LoadFromRegistry set; defaults stays false either way.
            try
            {
                // xmlIn is replaced by the Printing child, which is null if that element is
                // absent.
                xmlIn = xmlIn[section];
                printColors[0].Color = XmlHelper.LoadElementColor(xmlIn, "Background", Color.White);
                printColors[1].Color = XmlHelper.LoadElementColor(xmlIn, "Foreground", Color.Black);
                printColors[2].Color = XmlHelper.LoadElementColor(xmlIn, "Chart", Color.White);
                printColors[3].Color = XmlHelper.LoadElementColor(xmlIn, "Grid", Color.LightGray);
                AllowTransparent = XmlHelper.LoadElementBool(xmlIn, "transparancy", AllowTransparent);
            }
            catch (NullReferenceException)
            {
                // Ignore: use default values
            }
        }
		
		public Color BackColor
		{
			get
			{
				return printColors[0].Color;
			}
		}
		
		public Color ForeColor
		{
			get
			{
				return printColors[1].Color;
			}
		}
		
		public Color ChartColor
		{
			get
			{
				return printColors[2].Color;
			}
		}
		
		public Color GridColor
		{
			get
			{
				return printColors[3].Color;
			}
		}

        public override bool SupportTransparency
        {
            get
            {
                // overrule PrintColorSettings
                return true;
            }
        }

		/// <summary>
		/// Writes under the same keys LoadFromRegistry reads, taking the colors from list positions
		/// 0 to 3.
		/// </summary>
		public override void SaveToRegistry()
		{
            Profiler profiler = ScopeViewPlugin.Profiler;
            profiler.WriteProfileColor(section, "Background", BackColor);
            profiler.WriteProfileColor(section, "Foreground", ForeColor);
            profiler.WriteProfileColor(section, "Chart", ChartColor);
            profiler.WriteProfileColor(section, "Grid", GridColor);
            profiler.WriteProfileBool(section, "transparancy", AllowTransparent);
		}
		
		public void SaveToXml(XmlTextWriter xmlOut)
		{
            // Element names match those LoadFromXml reads inside the Printing section.
            xmlOut.WriteStartElement(section);
            XmlHelper.AddElement(xmlOut, "Background", BackColor);
            XmlHelper.AddElement(xmlOut, "Foreground", ForeColor);
            XmlHelper.AddElement(xmlOut, "Chart", ChartColor);
            XmlHelper.AddElement(xmlOut, "Grid", GridColor);
            XmlHelper.AddElement(xmlOut, "transparancy", AllowTransparent);
            xmlOut.WriteEndElement();
		}
	}
}
