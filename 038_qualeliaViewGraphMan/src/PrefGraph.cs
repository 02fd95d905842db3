using System;
using System.Drawing;

using qualelia.View.GraphMan.Utility;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// Class to save the preferences of a graph
    /// </summary>
    [Serializable]
    public class PrefGraph
    {
        /// <summary>
        /// paint-pen-width for analog signals
        /// </summary>
        public int AnalogPenWidth;

        /// <summary>
        /// paint-style for analog-channels
        /// NoFill = only draw, Fill = draw and fill enclosed area with color, but without value under line
        /// or NoFill=No fill or draw, Fill=Draw+Fill
        /// </summary>
        public ChannelPaintStyle AnalogPaintStyle;

        /// <summary>
        /// paint-pen-width for digital signals
        /// </summary>
        public int DigitalPenWidth;

        /// <summary>
        /// paint-style for analog-channels
        /// NoFill,Fill
        /// </summary>
        public ChannelPaintStyle DigitalPaintStyle;

        /// <summary>
        /// paint-pen-width for text signals
        /// </summary>
        public int TextPenWidth;

        /// <summary>
        /// paint-style for text-channels
        /// NoFill,Fill or Outlined
        /// </summary>
        public ChannelPaintStyle TextPaintStyle;

        /// <summary>
        /// font & color for drawing the title of the graph
        /// </summary>
        public System.Drawing.Color Color;

        /// <summary>
        /// font and color of the graph
        /// </summary>
        public System.Drawing.Font Font;

        /// <summary>
        /// alignment of the graph title in the graph
        /// </summary>
        public ContentAlignment Alignment;

        /// <summary>
        /// Registry section for this graph's values.
        /// </summary>
        protected string section;

        //
        // Constructors
        //
        public PrefGraph(string section)
        {
            this.section = section;
        }

        //
        // Methods
        //

        /// <summary>
        /// Clone the preference object
        /// </summary>
        /// <returns>The cloned object</returns>
        public PrefGraph Clone()
        {
            return (PrefGraph)CloneHelper.Clone(this);
        }

        /// <summary>
        /// Load from registry
        /// </summary>
        public void LoadFromRegistry()
        {
            qualelia.View.Utility.Profiler profiler = Util.Profiler;

            // The pen widths are stored as they are read; no range is applied.
            AnalogPenWidth = profiler.ReadProfileInt(section, "AnalogPenWidth", 1);
            // The older bool key is read only to pick the default: the stored AnalogPaintStyle
            // wins whenever it exists.
            bool analogFilled = profiler.ReadProfileBool(section, "AnalogFilled", false);
            AnalogPaintStyle = (ChannelPaintStyle)profiler.ReadProfileInt(section, "AnalogPaintStyle",
                analogFilled ? (int)ChannelPaintStyle.Fill : (int)ChannelPaintStyle.NoFill);

            DigitalPenWidth = profiler.ReadProfileInt(section, "DigitalPenWidth", 1);
            // Digital channels default to filled when neither key is present.
            bool digitalFilled = profiler.ReadProfileBool(section, "DigitalFilled", true);
            DigitalPaintStyle = (ChannelPaintStyle)profiler.ReadProfileInt(section, "DigitalPaintStyle",
                digitalFilled ? (int)ChannelPaintStyle.Fill : (int)ChannelPaintStyle.NoFill);

            TextPenWidth = profiler.ReadProfileInt(section, "TextPenWidth", 1);
            TextPaintStyle = (ChannelPaintStyle)profiler.ReadProfileInt(section, "TextPaintStyle",
                (int)ChannelPaintStyle.Outlined);

            Color = profiler.ReadProfileColor(section, "TitleColor", System.Drawing.Color.Black);

            // Defaults to the Windows Forms control default font.
            Font = profiler.ReadProfileFont(section, "TitleFont", System.Windows.Forms.Control.DefaultFont);

            Alignment = (ContentAlignment)profiler.ReadProfileInt(section, "TitleAlignment",
                (int)(ContentAlignment.MiddleLeft));
        }

        /// <summary>
        /// Save to registry
        /// </summary>
        public void SaveToRegistry()
        {
            qualelia.View.Utility.Profiler profiler = Util.Profiler;

            profiler.WriteProfileInt(section, "AnalogPenWidth", AnalogPenWidth);
            // The bool key is still written for readers of the older format. Every style other
            // than NoFill counts as filled.
            profiler.WriteProfileBool(section, "AnalogFilled", (AnalogPaintStyle != ChannelPaintStyle.NoFill));
            profiler.WriteProfileInt(section, "AnalogPaintStyle", (int)AnalogPaintStyle);

            profiler.WriteProfileInt(section, "DigitalPenWidth", DigitalPenWidth);
            profiler.WriteProfileBool(section, "DigitalFilled", (DigitalPaintStyle != ChannelPaintStyle.NoFill));
            profiler.WriteProfileInt(section, "DigitalPaintStyle", (int)DigitalPaintStyle);

            profiler.WriteProfileInt(section, "TextPenWidth", TextPenWidth);
            profiler.WriteProfileInt(section, "TextPaintStyle", (int)TextPaintStyle);

            profiler.WriteProfileColor(section, "TitleColor", Color);

            profiler.WriteProfileFont(section, "TitleFont", Font);

            profiler.WriteProfileInt(section, "TitleAlignment", (int)Alignment);
        }

    }//class
}
