/*
 * Holds a value axis's range, auto-scale mode, number notation, position and color index, and
 * moves them to and from the profile and XML. The profile stores range, mode and notation under
 * its own section, keeps the position in the shared layout settings and has no color index; XML
 * stores all six.
 */
using System.Xml;
using System.Drawing.Printing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Class that represents settings for a value axis
	/// </summary>
	internal class AxisValueSettings
	{
		#region Local constants

		private const string section = "AxisValue";
		/// <summary>
		/// Default range used whenever the profile or XML has no stored min or max.
		/// </summary>
		public const double DEF_MIN = -10;
		public const double DEF_MAX = 10;

		#endregion

		public int colorIndex;
		public double min;
		public double max;
        public Position position;
        public AxisValueMode mode;
        public AxisLayout.Notation notation;

        /// <summary>
        /// Used only by the load methods, which fill the fields through initializers.
        /// </summary>
        private AxisValueSettings()
        {
        }

        public AxisValueSettings(double min, double max, AxisValueMode mode,
            AxisLayout.Notation notation, Position position, int colorIndex)
        {
            this.min = min;
            this.max = max;
            this.mode = mode;
            this.notation = notation;
            this.position = position;
            this.colorIndex = colorIndex;
        }

        /// <summary>
        /// The color index is not in the profile, so it stays 0 after a registry load.
        /// </summary>
        public static AxisValueSettings LoadFromRegistry()
        {
            Profiler profiler = ScopeViewPlugin.Profiler;
            return new AxisValueSettings()
            {
                min = profiler.ReadProfileDouble(section, "min", DEF_MIN),
                max = profiler.ReadProfileDouble(section, "max", DEF_MAX),
                mode = (AxisValueMode)profiler.ReadProfileInt(section, "mode", (int)AxisValueMode.Manual),
                notation = (AxisLayout.Notation)profiler.ReadProfileInt(section, "notation", (int)AxisLayout.Notation.Auto),
                position = ScopeLayoutSettings.LoadFromRegistry().valueAxisPosition
            };
        }

        public void SaveToRegistry()
        {
            Profiler profiler = ScopeViewPlugin.Profiler;
            profiler.WriteProfileDouble(section, "min", min);
            profiler.WriteProfileDouble(section, "max", max);
            profiler.WriteProfileInt(section, "mode", (int)mode);
            profiler.WriteProfileInt(section, "notation", (int)notation);
            // Loads the whole layout settings first so that only the value axis position changes
            // when they are written back.
            ScopeLayoutSettings settings = ScopeLayoutSettings.LoadFromRegistry();
            settings.valueAxisPosition = position;
            settings.SaveToRegistry();
        }

        /// <summary>
        /// Expects the node that contains an AxisValueSettings element; each missing child falls
        /// back to its default.
        /// </summary>
        public static AxisValueSettings LoadFromXml(System.Xml.XmlNode node)
        {
            node = node["AxisValueSettings"];
			return new AxisValueSettings()
			{
                max = XmlHelper.LoadElementDouble(node, "max", DEF_MAX),
                min = XmlHelper.LoadElementDouble(node, "min", DEF_MIN),
                colorIndex = XmlHelper.LoadElementInt(node, "colorIndex", 0),
                position = (Position)XmlHelper.LoadElementInt(node, "position", (int)Position.BottomRight),
                mode = (AxisValueMode)XmlHelper.LoadElementInt(node, "mode", (int)AxisValueMode.Manual),
                notation = (AxisLayout.Notation)XmlHelper.LoadElementInt(node, "notation", (int)AxisLayout.Notation.Auto)
			};
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("AxisValueSettings");
            XmlHelper.AddElement(xmlOut, "min", min);
            XmlHelper.AddElement(xmlOut, "max", max);
            XmlHelper.AddElement(xmlOut, "mode", (int)mode);
            XmlHelper.AddElement(xmlOut, "colorIndex", colorIndex);
            XmlHelper.AddElement(xmlOut, "position", (int)position);
            XmlHelper.AddElement(xmlOut, "notation", (int)notation);
            xmlOut.WriteEndElement();
        }
    }
}
