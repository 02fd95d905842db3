/*
 * Builds and owns the pens, brushes and fonts that graph painting reads from public fields, and
 * holds static cursors and image lists shared by all instances. CreateResources first releases the
 * previous set through CleanupResources and then rebuilds every drawing object from a PrefGraphMan
 * config. It also measures the axis font with the Graphics it is given. The static members are
 * built once, when the type is first used, and are never released here.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;

using qualelia.View.GraphMan;
using qualelia.View.GraphMan.Common;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    public class GdiResources
    {
        public GdiResources()
        {}
        
        /// <summary>
        /// Disposes each pen and brush this instance created, skipping null slots such as
        /// brushInnerRect for a gradient back color or BrushLegendDigitalText when no fixed color
        /// is set. Fields are not reset to null afterwards.
        /// </summary>
        public void CleanupResources()
        {
            if (brushBackground != null)
                brushBackground.Dispose();
            if (brushInnerRect != null)
                brushInnerRect.Dispose();
            if (brushText != null)
                brushText.Dispose();
            if (penAxis != null)
                penAxis.Dispose();
            if (penGrid != null)
                penGrid.Dispose();
            if (penGridMinor != null)
                penGridMinor.Dispose();
            if (penDragImage != null)
                penDragImage.Dispose();
            if (brushLegendBack != null)
                brushLegendBack.Dispose();
            if (GripperDarkDark != null)
                GripperDarkDark.Dispose();
            if (GripperLightLight != null)
                GripperLightLight.Dispose();
            if (BrushLegendDigitalText != null)
                BrushLegendDigitalText.Dispose();

            for (int i = 0; i < penChannel.Length; ++i)
                if (penChannel[i] != null)
                    penChannel[i].Dispose();
            for (int i = 0; i < brushChannel.Length; ++i)
                if (brushChannel[i] != null)
                    brushChannel[i].Dispose();
            for (int i = 0; i < fillBrush.Length; ++i)
                if (fillBrush[i] != null)
                    fillBrush[i].Dispose();
        }
        
        public void CreateResources(PrefGraphMan config, Graphics g, bool bAllowTransparent)
        {
            // Releasing the previous set first lets CreateResources be called again without
            // leaving the old GDI objects undisposed.
            CleanupResources();

            brushBackground = new SolidBrush(config.BackgroundColor);
            colorInnerRect = config.BackColor;
            // Equal colors throughout the blend mean one solid brush can fill the inner rectangle.
            // For Colors {Blue, Blue} the result is a Blue SolidBrush, while {Blue, White} leaves
            // brushInnerRect null with only colorInnerRect describing the fill. A one-color blend
            // skips the loop and counts as solid.
            bool bLinear = true;
			for (int i = 1; i < colorInnerRect.Colors.Length; ++i)
			{
				if (colorInnerRect.Colors[i - 1] != colorInnerRect.Colors[i])
				{
					bLinear = false;
					break;
				}
			}
            if (bLinear)
                brushInnerRect = new SolidBrush(colorInnerRect.Colors[0]);
            else
                brushInnerRect = null;
            brushText = new SolidBrush(config.AxisColor);

            penAxis = new Pen(config.AxisColor);
            penGrid = new Pen(config.GridColor);
            penGridMinor = new Pen(config.MinorGridColor);
            penDragImage = new Pen(Color.Black);
            brushLegendBack = new SolidBrush(Color.Lavender);

            BrushLegendDigitalText = config.UseFixedLegendColorForDigitals ? new SolidBrush(config.LegendColorForDigitals) : null;
            // SignalColors must hold exactly 16 colors, because the first loop writes one pen per
            // color into the 16-slot array and the loops after it read aColor at every index below
            // 16.
            Color[] aColor = config.SignalColors;
            for (int i = 0; i < aColor.Length; i++)
                penChannel[i] = new Pen(aColor[i]);
            for (int i = 0; i < penChannel.Length; ++i)
                brushChannel[i] = new SolidBrush(aColor[i]);
            // With transparency each fill is the channel color at alpha 164 of 255, about 64
            // percent opaque. Otherwise the fill comes from PrintHelper.Lighten, and no alpha is
            // set here.
            if (bAllowTransparent)
                for (int i = 0; i < penChannel.Length; ++i)
                    fillBrush[i] = new SolidBrush(
                        Color.FromArgb(164, aColor[i])
                        );
            else
                for (int i = 0; i < penChannel.Length; ++i)
                    fillBrush[i] = new SolidBrush(PrintHelper.Lighten(aColor[i]));
            GripperDarkDark = new SolidBrush(System.Drawing.SystemColors.ControlDarkDark);
            GripperLightLight = new SolidBrush(System.Drawing.SystemColors.ControlLightLight);

            // Fonts are only referenced from the config and not created here, so CleanupResources
            // never disposes them.
            fontAxis = config.AxisFont;
            fontLegend = config.LegendFont;
            fontText = config.TextFont;
            // Size of one "0" in the axis font, measured on g, which is used for nothing else.
            axisFontSize = g.MeasureString("0", fontAxis);
        }
        public Brush brushBackground;
        public Brush brushInnerRect;
        public ColorBlend colorInnerRect;
        public Brush brushText;
        public Pen[] penChannel = new Pen[16];
        public Brush[] brushChannel = new Brush[16];
        public Brush[] fillBrush = new Brush[16];
        public Font fontAxis;
        public SizeF axisFontSize;
        public Font fontLegend;
        public Font fontText;

        public Pen penAxis;
        public Pen penGrid;
        public Pen penGridMinor;
        public Pen penDragImage;

        public Brush brushLegendBack;
        public Brush GripperDarkDark;
        public Brush GripperLightLight;
        public Brush BrushLegendDigitalText;
        
        /// <summary>
        /// Shared by all instances. Entries 4, 7 and 8 are built from cursor data embedded as
        /// resources, and the rest come from QualeliaCursors.
        /// </summary>
        public static Cursor[] cursors = new Cursor[9]
        {
            QualeliaCursors.DragAnalog,  //0
            QualeliaCursors.DragDigital, 
            QualeliaCursors.DragAxisHorz,
            QualeliaCursors.DragAxisVert,
            new Cursor(new System.IO.MemoryStream(qualelia.View.Properties.Resources.drag_Y)),
            QualeliaCursors.Axis,
            QualeliaCursors.DragCopy,
            new Cursor(new System.IO.MemoryStream(qualelia.View.Properties.Resources.drag_mx1)),
            new Cursor(new System.IO.MemoryStream(qualelia.View.Properties.Resources.drag_mx2))
        };

        public static ImageList arrows;
        public static ImageList zoom;
        public static ImageList zoomVertical;
        public static ImageList close;
        public static ImageList error;

        public static ImageList LargeToolbar;
        public static ImageList SmallToolbar;

        /// <summary>
        /// Each list cuts its resource bitmap into equal images with AddStrip, so a strip 36 pixels
        /// wide cut at 12 by 10 for arrows yields three images. Pixels of TransparentColor, white
        /// or magenta, draw as transparent.
        /// </summary>
        static GdiResources()
        {
            arrows = new ImageList();
            arrows.ColorDepth = ColorDepth.Depth32Bit;
            arrows.ImageSize = new Size(12, 10);
            arrows.TransparentColor = Color.White;
            arrows.Images.AddStrip(qualelia.View.Properties.Resources.arrows);

            zoom = new ImageList();
            zoom.ColorDepth = ColorDepth.Depth32Bit;
            zoom.ImageSize = new Size(35, 17);
            zoom.TransparentColor = Color.White;
            zoom.Images.AddStrip(qualelia.View.Properties.Resources.zoom);

            zoomVertical = new ImageList();
            zoomVertical.ColorDepth = ColorDepth.Depth32Bit;
            zoomVertical.ImageSize = new Size(17, 35);
            zoomVertical.TransparentColor = Color.White;
            zoomVertical.Images.AddStrip(qualelia.View.Properties.Resources.zoomVertical);

            close = new ImageList();
            close.ColorDepth = ColorDepth.Depth8Bit;
            close.ImageSize = new Size(7, 5);
            close.TransparentColor = Color.White;
            close.Images.AddStrip(qualelia.View.Properties.Resources.close);

            error = new ImageList();
            error.ColorDepth = ColorDepth.Depth24Bit;
            error.ImageSize = new Size(11, 13);
            error.TransparentColor = Color.Magenta;
            error.Images.AddStrip(qualelia.View.Properties.Resources.error);

            LargeToolbar = new ImageList();
            LargeToolbar.ColorDepth = ColorDepth.Depth24Bit;
            LargeToolbar.ImageSize = new Size(24, 24);
            LargeToolbar.TransparentColor = Color.Magenta;
            LargeToolbar.Images.AddStrip(qualelia.View.Properties.Resources.LargeToolbar);

            SmallToolbar = new ImageList();
            SmallToolbar.ColorDepth = ColorDepth.Depth24Bit;
            SmallToolbar.ImageSize = new Size(16, 16);
            SmallToolbar.TransparentColor = Color.Magenta;
            SmallToolbar.Images.AddStrip(qualelia.View.Properties.Resources.SmallToolbar);
        }

    }
}
