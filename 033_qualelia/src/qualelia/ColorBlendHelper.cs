/*
 * Converts a ColorBlend to a flat string of position and ARGB hex pairs, each followed by ';', and
 * parses that string back, so FromString reads what FromColorBlend writes.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace qualelia
{
	internal class ColorBlendHelper
	{
		public static string FromColorBlend(ColorBlend blend)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < blend.Positions.Length; i++)
			{
				Color col = blend.Colors[i];
				sb.AppendFormat("{0};{1};", blend.Positions[i], col.ToArgb().ToString("X8"));
			}
			return sb.ToString();
		}

		public static ColorBlend FromString(string str)
		{
			if (str == string.Empty) return new ColorBlend();
			string[] tokens = str.Split(';');
			// The trailing ';' leaves an empty last token that integer division drops, e.g. two
			// stops give 5 tokens and a count of 2.
			int count = tokens.Length / 2;
			ColorBlend blend = new ColorBlend(count);
			for (int i = 0; i < count; i++)
			{
				float position = float.Parse(tokens[i * 2]);
				int col = int.Parse(tokens[i * 2 + 1], NumberStyles.HexNumber);
				Color color = Color.FromArgb(col);
				blend.Positions[i] = position;
				blend.Colors[i] = color;
			}
			return blend;
		}
	}
}
