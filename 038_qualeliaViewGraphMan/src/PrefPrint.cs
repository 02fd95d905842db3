/*
 * Supplies the print colors for a graph as five PrintColor entries in a fixed order (background,
 * chart, grid lines, minor grid lines, axis), which the color properties read by list index. The
 * constructor loads them from the profile, and that must happen before LoadFromXml, which only
 * updates colors in entries already present. Saving writes the same five colors and the
 * transparency flag to the profile or to a Printing XML element. Clone builds a separate copy
 * through the protected copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using qualelia.View.Utility;
using qualelia.View.Properties;

namespace qualelia.View.GraphMan
{
	using Client = qualelia.Client.View;
	public class PrefPrint : PrintColorSettings
	{
		#region private data member + constructor

        protected string section;

		public PrefPrint(string section)
		{
			this.section = section;
			// Builds printColors, which the color properties and LoadFromXml index into.
			LoadFromRegistry();
		}

        #endregion

		public Color BackColor
		{
			get { return printColors[0].Color; }
		}
		public Color ChartColor
		{
			get { return printColors[1].Color; }
		}
		public Color GridLinesColor
		{
			get { return printColors[2].Color; }
		}
		public Color MinorGridLinesColor
		{
			get { return printColors[3].Color; }
		}
		public Color AxisColor
		{
			get { return printColors[4].Color; }
		}

		public override bool SupportTransparency
		{
			get { return true; }
		}


		#region registry i/o
		public void LoadFromRegistry()
		{
            // defaults is set to true after a profile load and to false at the start of an XML
            // load.
            this.defaults = true;
            // The list is rebuilt on each call, so earlier entries are replaced. Adding the
            // entries in this order keeps indices 0 to 4 matching the color properties. Minor grid
            // lines share the GridLines purpose with the major ones.
            printColors = new List<qualelia.Client.View.PrintColor>(5);
            Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;
            printColors.Add(new Client.PrintColor(Resources.Background, Client.ColorPurpose.Background, profiler.ReadProfileColor(section, "Background", Color.White)));
            printColors.Add(new Client.PrintColor(Resources.Chart, Client.ColorPurpose.Chart, profiler.ReadProfileColor(section, "Chart", Color.White)));
            printColors.Add(new Client.PrintColor(Resources.GridLines, Client.ColorPurpose.GridLines, profiler.ReadProfileColor(section, "GridLines", Color.LightGray)));
            printColors.Add(new Client.PrintColor(Resources.MinorGridLines, Client.ColorPurpose.GridLines, profiler.ReadProfileColor(section, "MinorGridLines", Color.LightGray)));
            printColors.Add(new Client.PrintColor(Resources.Axis, Client.ColorPurpose.Axis, profiler.ReadProfileColor(section, "Axis", Color.Black)));
            // AllowTransparent keeps its current value when the key is missing.
            this.AllowTransparent = profiler.ReadProfileBool(section, "AllowTransparent", this.AllowTransparent);
		}

		public void LoadFromXml(XmlNode xmlIn)
		{
            // Cleared before the element check, so it is false even when no Printing element
            // exists.
            defaults = false;
			XmlNode inNode = xmlIn["Printing"];
			if(inNode == null)
				return;
			// Colors are set on the existing entries. An absent child falls back to the fixed
			// default color, not the current one, while AllowTransparent keeps its current value.
			printColors[0].Color = XmlHelper.LoadElementColor(inNode, "Background", Color.White);
			printColors[1].Color = XmlHelper.LoadElementColor(inNode, "Chart", Color.White);
			printColors[2].Color = XmlHelper.LoadElementColor(inNode, "GridLines", Color.LightGray);
			printColors[3].Color = XmlHelper.LoadElementColor(inNode, "MinorGridLines", Color.LightGray);
			printColors[4].Color = XmlHelper.LoadElementColor(inNode, "Axis", Color.Black);
            this.AllowTransparent = XmlHelper.LoadElementBool(inNode, "AllowTransparent", this.AllowTransparent);
		}
        
        public override void SaveToRegistry()
		{
			Profiler profiler = qualelia.View.GraphMan.Utility.Util.Profiler;
			profiler.WriteProfileColor(section, "Background", BackColor);
			profiler.WriteProfileColor(section, "Chart", ChartColor);
			profiler.WriteProfileColor(section, "GridLines", GridLinesColor);
			profiler.WriteProfileColor(section, "MinorGridLines", MinorGridLinesColor);
			profiler.WriteProfileColor(section, "Axis", AxisColor);
            profiler.WriteProfileBool(section, "AllowTransparent", this.AllowTransparent);
		}
		#endregion

		#region xml i/o
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("Printing");

			XmlHelper.AddElement(xmlOut, "Background", BackColor);
			XmlHelper.AddElement(xmlOut, "Chart", ChartColor);
			XmlHelper.AddElement(xmlOut, "GridLines", GridLinesColor);
			XmlHelper.AddElement(xmlOut, "MinorGridLines", MinorGridLinesColor);
			XmlHelper.AddElement(xmlOut, "Axis", AxisColor);
            XmlHelper.AddElement(xmlOut, "AllowTransparent", this.AllowTransparent);
			
            xmlOut.WriteEndElement();
		}
		#endregion

		/// <summary>
		/// Creates new PrintColor objects from each entry's description, purpose and color, so
		/// changing a clone's colors leaves the original alone. It skips the profile load and does
		/// not copy defaults.
		/// </summary>
		protected PrefPrint(PrefPrint org)
		{
			this.section = org.section;
			this.printColors = new List<Client.PrintColor>(org.printColors.Count);
            foreach (Client.PrintColor printColor in org.printColors)
            {
                printColors.Add(new Client.PrintColor(printColor.Description, printColor.Purpose, printColor.Color));
            }

            this.AllowTransparent = org.AllowTransparent;
		}

		public PrefPrint Clone()
		{
			return new PrefPrint(this);
		}
	}
}
