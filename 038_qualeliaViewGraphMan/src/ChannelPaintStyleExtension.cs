/*
 * Maps each ChannelPaintStyle to its localized description, taken from the project resources, so a
 * style can be shown by name.
 */
namespace qualelia.View.GraphMan
{
	static class ChannelPaintStyleExtension
	{
		public static string GetDescription(this ChannelPaintStyle style)
		{
			switch (style)
			{
				case ChannelPaintStyle.Line:
					return Properties.Resources.ChannelPaintStyleLine;
				case ChannelPaintStyle.FilledLine:
					return Properties.Resources.ChannelPaintStyleFilled;
				case ChannelPaintStyle.Text:
					return Properties.Resources.ChannelPaintStyleText;
				case ChannelPaintStyle.FilledLineBottom:
					return Properties.Resources.ChannelPaintStyleFilledBottom;
				case ChannelPaintStyle.FilledLineTop:
					return Properties.Resources.ChannelPaintStyleFilledTop;
				case ChannelPaintStyle.TextBold:
					return Properties.Resources.ChannelPaintStyleTextBold;
				case ChannelPaintStyle.TextItalic:
					return Properties.Resources.ChannelPaintStyleTextItalic;
				case ChannelPaintStyle.TextBoldItalic:
					return Properties.Resources.ChannelPaintStyleTextBoldItalic;
				// Any value not listed above gets the symbol description.
				default:
					return Properties.Resources.ChannelPaintStyleSymbol;
			}
		}
	}
}
