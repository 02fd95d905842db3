/*
 * Holds a gauge style choice as an index plus a print background color. ApplyTo gives a gauge
 * container the chosen look by loading a predefined XML template through its serializer in
 * template mode.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Dundas.Gauges.WinControl;

using qualelia.Views.Gauges.Properties;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.Views.Gauges
{
	class GaugeStyle
	{
		private int index;

		public Color PrintBack;

		public GaugeStyle()
		{
			index = 0;
			PrintBack = Color.White;
		}


		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		/// <summary>
		/// Copies both fields, so the dialog edits its own copy and the panel's style changes only
		/// on Apply.
		/// </summary>
		public GaugeStyle Clone()
		{
			GaugeStyle result = new GaugeStyle();
			result.PrintBack = PrintBack;
			result.index = index;
			return result;
		}

		public void ApplyTo(GaugeContainer gc)
		{
			GaugeSerializer ser = gc.Serializer;
			ser.Format = SerializationFormat.Xml;
			ser.Content = SerializationContent.Template;
			ser.TemplateMode = true;


            string style;

			// Indexes 2 to 9 select a named template. Index 0, index 1 and any other value fall
			// back to the modern template, so 0 and 1 look the same.
			switch (index)
			{
				case 2: style = Resources.StyleGray; break;
				case 3: style = Resources.StyleGolden; break;
				case 4: style = Resources.StyleBlue; break;
				case 5: style = Resources.StylePaleBlue; break;
				case 6: style = Resources.StyleSteelBlue; break;
				case 7: style = Resources.StyleDark; break;
                case 8: style = Resources.StyleBlackOnWhite; break;
                case 9: style = Resources.StyleWhiteOnBlack; break;
                default: style = Resources.StyleModern; break;
			}
			try
			{
                ser.Load(new StringReader(style));
			}
			catch
			{
			}
		}
	}
}
