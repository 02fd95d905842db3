/*
 * Holds the display resources of a view: colors, a font, a per-index curve color table, an
 * optional chart background image and the static move cursors. Instances come only from
 * LoadFromRegistry, which picks a separate profile section and defaults for a Plr host, or from
 * Clone. They can then be overwritten by LoadFromXml, or by ApplyPrintSettings for printing. Each
 * instance owns its Font, which Dispose releases; Clone gives each copy its own font and curve
 * array, but the chart image object is shared.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using qualelia.View.Utility;
using qualelia.Utility;
using System.IO;
using System.Reflection;
using qualelia.Client;

namespace qualelia.View.selleTro
{
	//class for user defined resources
	public class ResourcesSettings : IDisposable
	{
		private const string section = "Resources";
		#region param
		public Font font;
		public Color backColor;
		public Color foreColor;
		public Color chartColor;
		public Color gridColor;
		public Color[] curveColors;
        public bool allowTransparant = true;
		public Image chartImg = null;
		public string pathChartImg = "";
		public bool useChartImg = false;
		public bool useChartImgRect = false;
		public PointF chartImgPoint1 = new PointF(-1, -1);
		public PointF chartImgPoint2 = new PointF(1, 1);
        #endregion

        #region static
        /// <summary>
        /// NrSupportedColors is the length of this 16-entry table, which fixes how many curve
        /// colors are read from the profile, loaded from XML or padded.
        /// </summary>
        static Color[] DefaultCurveColors = new Color[]{
									Color.FromArgb(0x55, 0x55, 0xFF),
									Color.FromArgb(0xFF, 0x55, 0x55),
									Color.FromArgb(0x55, 0xFF, 0x55),
									Color.FromArgb(0xAA, 0x55, 0x00),
									Color.FromArgb(0x00, 0x00, 0xAA),
									Color.FromArgb(0x00, 0xAA, 0x00),
									Color.FromArgb(0x00, 0xAA, 0xAA),
									Color.FromArgb(0xAA, 0x00, 0x00),
									Color.FromArgb(0xAA, 0x00, 0xAA),
									Color.FromArgb(0x70, 0x80, 0x90),
									Color.FromArgb(0x55, 0xFF, 0xFF),
									Color.FromArgb(0xFF, 0x55, 0xFF),
									Color.FromArgb(0xFF, 0xB6, 0xC1),
									Color.FromArgb(0xDA, 0x9B, 0x20),
									Color.FromArgb(0x8B, 0x00, 0x8B),
									Color.FromArgb(0xFF, 0xFF, 0x55)};

		public static int NrSupportedColors
		{
			get
			{
				return DefaultCurveColors.Length;
			}
		}
		public static Cursor MoveHorX1;
		public static Cursor MoveHorX2;
		public static Cursor MoveHorY1;
		public static Cursor MoveHorY2;
		public static Cursor MoveVertX1;
		public static Cursor MoveVertX2;
		public static Cursor MoveVertY1;
		public static Cursor MoveVertY2;
		#endregion

		#region protected
		private bool plrHost;
		#endregion

        #region static methods
        /// <summary>
        /// If any cursor fails to load, the catch replaces all eight with the standard SizeNS and
        /// SizeWE cursors.
        /// </summary>
        static ResourcesSettings()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            try
            {
                MoveVertX1 = new Cursor(a.GetManifestResourceStream("qualelia.View.selleTro.Resources.move_NS_X1.cur"));
                MoveVertX2 = new Cursor(a.GetManifestResourceStream("qualelia.View.selleTro.Resources.move_NS_X2.cur"));
                MoveVertY1 = new Cursor(a.GetManifestResourceStream("qualelia.View.selleTro.Resources.move_NS_Y1.cur"));
                MoveVertY2 = new Cursor(a.GetManifestResourceStream("qualelia.View.selleTro.Resources.move_NS_Y2.cur"));
                MoveHorX1 = new Cursor(a.GetManifestResourceStream("qualelia.View.selleTro.Resources.move_WE_X1.cur"));
                MoveHorX2 = new Cursor(a.GetManifestResourceStream("qualelia.View.selleTro.Resources.move_WE_X2.cur"));
                MoveHorY1 = new Cursor(a.GetManifestResourceStream("qualelia.View.selleTro.Resources.move_WE_Y1.cur"));
                MoveHorY2 = new Cursor(a.GetManifestResourceStream("qualelia.View.selleTro.Resources.move_WE_Y2.cur"));
            }
            catch
            {
                MoveVertX1 = Cursors.SizeNS;
                MoveVertX2 = Cursors.SizeNS;
                MoveVertY1 = Cursors.SizeNS;
                MoveVertY2 = Cursors.SizeNS;
                MoveHorX1 = Cursors.SizeWE;
                MoveHorX2 = Cursors.SizeWE;
                MoveHorY1 = Cursors.SizeWE;
                MoveHorY2 = Cursors.SizeWE;
            }
        }
        #endregion
		
		/// <summary>
		/// Private, so callers obtain instances only through LoadFromRegistry or Clone.
		/// </summary>
		private ResourcesSettings()
		{
		}
		
		public ResourcesSettings Clone()
		{
            // Font and curve colors are copied, so disposing or editing the clone leaves this
            // instance intact; chartImg is the same object in both.
            return new ResourcesSettings()
            {
				plrHost = this.plrHost,				
				backColor = this.backColor,
				foreColor = this.foreColor,
				chartColor = this.chartColor,
				gridColor = this.gridColor,
                font = new Font(this.font, this.font.Style),
				curveColors = (Color[])this.curveColors.Clone(),
				chartImg = this.chartImg,
				useChartImg = this.useChartImg,
				pathChartImg = this.pathChartImg,
				chartImgPoint1 = this.chartImgPoint1,
				chartImgPoint2 = this.chartImgPoint2,
				useChartImgRect = this.useChartImgRect
			};
		}
		
		/// <summary>
		/// Curve arrays are compared by length and then element by element up to the shorter
		/// length. s must not be null. plrHost, allowTransparant and the image object take no part
		/// in the comparison.
		/// </summary>
		public bool Equals(ResourcesSettings s)
		{
            bool retval = true;
			retval = retval && (s.backColor == this.backColor);
			retval = retval && (s.chartColor == this.chartColor);
			retval = retval && (s.foreColor == this.foreColor);
			retval = retval && (s.gridColor == this.gridColor);
			retval = retval && (s.font.Equals(this.font));
			retval = retval && (s.curveColors.Length == this.curveColors.Length);
			retval = retval && (s.useChartImg == this.useChartImg);
			retval = retval && (s.pathChartImg == this.pathChartImg);
			retval = retval && (s.chartImgPoint1 == this.chartImgPoint1);
			retval = retval && (s.chartImgPoint2 == this.chartImgPoint2);
			retval = retval && (s.useChartImgRect == this.useChartImgRect);
			for (int i = 0; i < s.curveColors.Length && i < this.curveColors.Length; ++i)
			{ 
				retval = retval && (s.curveColors[i] == this.curveColors[i]);
			}            
            return retval;
		}

        public void ApplyPrintSettings(PrintSettings s)
        {
            this.backColor = s.BackColor;
            this.foreColor = s.ForeColor;
            this.chartColor = s.ChartColor;
            this.gridColor = s.GridColor;
            // Curve colors are adjusted in place against the new background. Because Clone gives
            // each copy its own array, calling this on a clone leaves the original's colors
            // unchanged.
            for (int i = 0; i < curveColors.Length; i++)
            {
                curveColors[i] = PrintHelper.EnsureVisibility(curveColors[i], this.backColor);
            }
            this.allowTransparant = s.AllowTransparent;
        }
		
		public void Dispose()
		{
			this.font.Dispose();
		}
		
		public static ResourcesSettings LoadFromRegistry(bool plrHost)
		{
            // A Plr host uses the Plr profile section and its own defaults; otherwise the
            // Resources section is used.
            string section = plrHost ? "Plr" : ResourcesSettings.section;
            Profiler profiler = ScopeViewPlugin.Profiler;
            ResourcesSettings set = new ResourcesSettings();
			set.plrHost = plrHost;
			set.backColor = profiler.ReadProfileColor(section, "backColor", plrHost ? Color.Black : SystemColors.Control);
			set.foreColor = profiler.ReadProfileColor(section, "foreColor", plrHost ? Color.White : Color.Black);
			set.chartColor = profiler.ReadProfileColor(section, "chartColor", plrHost ? Color.FromArgb(38, 38, 38) : Color.White);
			set.gridColor = profiler.ReadProfileColor(section, "gridColor", plrHost ? Color.DarkGray : Color.LightGray);
			set.font = profiler.ReadProfileFont(section, "font", new Font("Arial", 9f));
			set.curveColors = new Color[NrSupportedColors];
			for (int i = 0; i < NrSupportedColors; ++i)
			{
				// Keys are zero-padded, so index 3 reads curveColor_03; a missing key falls back
				// to the table entry with the same index.
				set.curveColors[i] = profiler.ReadProfileColor(section, "curveColor_" + i.ToString("00"), DefaultCurveColors[i]);
			}
			return set;
		}

		/// <summary>
		/// Writes only colors and font; the image settings are saved only by SaveToXml.
		/// </summary>
		public void SaveToRegistry()
		{
			Profiler profiler = ScopeViewPlugin.Profiler;
			string section = plrHost ? "Plr" : ResourcesSettings.section;
			profiler.WriteProfileColor(section, "backColor", backColor);
			profiler.WriteProfileColor(section, "foreColor", foreColor);
			profiler.WriteProfileColor(section, "chartColor", chartColor);
			profiler.WriteProfileColor(section, "gridColor", gridColor);
			profiler.WriteProfileFont(section, "font", font);
			for (int i = 0; i < curveColors.Length; ++i)
			{
				profiler.WriteProfileColor(section, "curveColor_" + i.ToString("00"), curveColors[i]);
			}
		}

		public void UpdateImage()
		{
			// Cleared first, so a missing file or an unreadable image leaves chartImg null, and
			// any exception is swallowed.
			chartImg = null;
			if (!String.IsNullOrEmpty(pathChartImg) && File.Exists(pathChartImg))
			{
				try
				{
					chartImg = new Bitmap(pathChartImg); // may give exception if no valid graphics
				}
				catch (Exception)
				{
					//do nothing
				}
			}
		}

		public void LoadFromXml(XmlNode xmlIn)
		{
			// Expects a ResourcesSettings child. The image flag, path and points pass their
			// current values as defaults for absent elements.
			xmlIn = xmlIn["ResourcesSettings"];
			this.backColor = XmlHelper.LoadElementColor(xmlIn, "backColor", Color.White);
			this.foreColor = XmlHelper.LoadElementColor(xmlIn, "foreColor", Color.Black);
			this.chartColor = XmlHelper.LoadElementColor(xmlIn, "chartColor", Color.White);
			this.gridColor = XmlHelper.LoadElementColor(xmlIn, "gridColor", Color.LightGray);
			this.font = XmlHelper.LoadElementFont(xmlIn, "font", new Font("Arial", 9f));
			this.useChartImg = XmlHelper.LoadElementBool(xmlIn, "useChartImage", useChartImg);
			this.pathChartImg = XmlHelper.LoadElementString(xmlIn, "pathChartImage", pathChartImg);
			this.useChartImgRect = XmlHelper.LoadElementBool(xmlIn, "useChartImageRect", useChartImgRect);
			this.chartImgPoint1.X = (float)XmlHelper.LoadElementDouble(xmlIn, "chartImageX1", chartImgPoint1.X);
			this.chartImgPoint1.Y = (float)XmlHelper.LoadElementDouble(xmlIn, "chartImageY1", chartImgPoint1.Y);
			this.chartImgPoint2.X = (float)XmlHelper.LoadElementDouble(xmlIn, "chartImageX2", chartImgPoint2.X);
			this.chartImgPoint2.Y = (float)XmlHelper.LoadElementDouble(xmlIn, "chartImageY2", chartImgPoint2.Y);
			// The file at pathChartImg takes precedence; the image embedded in the XML is used
			// only when the file gives no image.
			UpdateImage();
			if (chartImg == null)
			{
				chartImg = XmlHelper.LoadElementImage(xmlIn, "chartImage", null);
			}

			List<Color> cc = new List<Color>();
			// Every descendant Color element is parsed as hex ARGB in document order; non-hex text
			// makes Int32.Parse throw.
			foreach (XmlNode xmln in xmlIn.SelectNodes("descendant::Color"))
			{
				cc.Add(Color.FromArgb(Int32.Parse(xmln.InnerText, System.Globalization.NumberStyles.HexNumber)));
			}
			//extend if necessary with defaultcolors
			for (int i = cc.Count; i < NrSupportedColors; ++i)
			{
				// Padding starts at the first missing index. With 3 stored colors, indices 3 to 15
				// come from the default table; with 20, the range below keeps only the first 16.
				cc.Add(DefaultCurveColors[i]);
			}
			//limit if to many
			if (cc.Count > NrSupportedColors)
			{
				cc = cc.GetRange(0, NrSupportedColors);
			}
			curveColors = cc.ToArray();
		}
		
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("ResourcesSettings");
			XmlHelper.AddElement(xmlOut, "backColor", backColor);
			XmlHelper.AddElement(xmlOut, "foreColor", foreColor);
			XmlHelper.AddElement(xmlOut, "chartColor", chartColor);
			XmlHelper.AddElement(xmlOut, "gridColor", gridColor);
			XmlHelper.AddElement(xmlOut, "font", font);
			XmlHelper.AddElement(xmlOut, "useChartImage", useChartImg);
			XmlHelper.AddElement(xmlOut, "pathChartImage", pathChartImg);
			XmlHelper.AddElement(xmlOut, "chartImageX1", (double)chartImgPoint1.X);
			XmlHelper.AddElement(xmlOut, "chartImageY1", (double)chartImgPoint1.Y);
			XmlHelper.AddElement(xmlOut, "chartImageX2", (double)chartImgPoint2.X);
			XmlHelper.AddElement(xmlOut, "chartImageY2", (double)chartImgPoint2.Y);
			XmlHelper.AddElement(xmlOut, "useChartImageRect", useChartImgRect);
			// The image is embedded only when useChartImg is set; otherwise null is written.
			XmlHelper.AddElement(xmlOut, "chartImage", useChartImg ? chartImg : null);
			// Colors are written under CurveColors in index order, which LoadFromXml reads back by
			// document order.
			xmlOut.WriteStartElement("CurveColors");
			for (int i = 0; i < curveColors.Length; ++i)
			{
				XmlHelper.AddElement(xmlOut, "Color", curveColors[i]);
			}
			xmlOut.WriteEndElement();
			xmlOut.WriteEndElement();
		}
	}
}
