/*
 * Holds the info bar settings: visibility, back and fore colours, font, text alignment and whether
 * the full path is shown. The constructor sets defaults and then overlays the values stored
 * through Profiler. LoadFromXml overlays values from an "InfoBarConfig" XML element and SaveToXml
 * writes that element, while SaveToRegistry writes the current values back through Profiler.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    [Serializable]
    class InfoBarConfig
    {
		/// <summary>
		/// All profile values are stored under this one section name, read and written with the
		/// same keys.
		/// </summary>
		private const string RegistrySection = "InfoBar";

        public InfoBarConfig()
        {
			InfoBarVisibility = false;
			InfoBarBackColor = Preferences.Graph.Color;
			InfoBarTextAlignment = HorizontalAlignment.Left;
			InfoBarFont = Preferences.Graph.Font;
			InfoBarForeColor = Color.White;
			ShowFullPath = false;
			// Stored values override the defaults just set; each read passes the current value as
			// its fallback.
			LoadFromRegistry();	
        }

		public void LoadFromRegistry()
		{
            Profiler p = new Profiler("Software\\qualelia\\cytaRio\\Preferences\\OfflineGraphManager");

			InfoBarVisibility = p.ReadProfileBool(RegistrySection, "InfoBarVisibility", InfoBarVisibility);
            InfoBarBackColor = p.ReadProfileColor(RegistrySection, "InfoBarBackColor", InfoBarBackColor);
			InfoBarForeColor = p.ReadProfileColor(RegistrySection, "InfoBarForeColor", InfoBarForeColor);
			// The alignment is stored as an int and cast back; the cast does not check that the
			// number is a defined HorizontalAlignment value.
			InfoBarTextAlignment = (HorizontalAlignment)p.ReadProfileInt(RegistrySection, "InfoBarTextAlignment", (int) InfoBarTextAlignment);
			InfoBarFont = p.ReadProfileFont(RegistrySection, "InfoBarFont", InfoBarFont);
            ShowFullPath = p.ReadProfileBool(RegistrySection, "ShowFullPath", ShowFullPath);
        }

		/// <summary>
		/// Writes every field, so the next LoadFromRegistry returns exactly these values.
		/// </summary>
		public void SaveToRegistry()
		{
            Profiler p = new Profiler("Software\\qualelia\\cytaRio\\Preferences\\OfflineGraphManager");
			p.WriteProfileBool(RegistrySection, "InfoBarVisibility", InfoBarVisibility);
			p.WriteProfileColor(RegistrySection, "InfoBarBackColor", InfoBarBackColor);
			p.WriteProfileColor(RegistrySection, "InfoBarForeColor", InfoBarForeColor);
			p.WriteProfileInt(RegistrySection, "InfoBarTextAlignment", (int) InfoBarTextAlignment);
			p.WriteProfileFont(RegistrySection, "InfoBarFont", InfoBarFont);
            p.WriteProfileBool(RegistrySection, "ShowFullPath", ShowFullPath);
		}

		public void LoadFromXml(XmlNode parentNode)
		{
			// Without an InfoBarConfig child, every current value is kept.
			XmlNode node = parentNode["InfoBarConfig"];
			if (node == null)
				return;

            // Each element read passes the current value as its fallback, so a partial element
            // changes only the fields it has.
            InfoBarVisibility = XmlHelper.LoadElementBool(node, "InfoBarVisibility", InfoBarVisibility);
            InfoBarBackColor = XmlHelper.LoadElementColor(node, "InfoBarBackColor", InfoBarBackColor);
            InfoBarFont = XmlHelper.LoadElementFont(node, "InfoBarFont", InfoBarFont);
            InfoBarForeColor = XmlHelper.LoadElementColor(node, "InfoBarForeColor", InfoBarForeColor);
            InfoBarTextAlignment = (HorizontalAlignment)XmlHelper.LoadElementInt(node, "InfoBarTextAlignment", (int)InfoBarTextAlignment);
            ShowFullPath = XmlHelper.LoadElementBool(node, "ShowFullPath", ShowFullPath);
		}

		public void SaveToXml(XmlWriter xmlOut)
		{
			// Element names match those read in LoadFromXml, so a saved element loads back into
			// the same fields.
			xmlOut.WriteStartElement("InfoBarConfig");	
			XmlHelper.AddElement(xmlOut, "InfoBarVisibility", InfoBarVisibility);
			XmlHelper.AddElement(xmlOut, "InfoBarBackColor", InfoBarBackColor);
			XmlHelper.AddElement(xmlOut, "InfoBarTextAlignment", (int) InfoBarTextAlignment);
			XmlHelper.AddElement(xmlOut, "InfoBarFont", InfoBarFont);
			XmlHelper.AddElement(xmlOut, "InfoBarForeColor", InfoBarForeColor);
            XmlHelper.AddElement(xmlOut, "ShowFullPath", ShowFullPath);
			xmlOut.WriteEndElement();
		}

        public bool InfoBarVisibility;
		public Color InfoBarBackColor;
		public HorizontalAlignment InfoBarTextAlignment;
		public Font InfoBarFont;
		public Color InfoBarForeColor;
        public bool ShowFullPath;
	}
}
