using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace qualelia.Client.View.Plr.Utilities
{
    public class PictureHelper
    {
        /// <summary>
        /// Calculate the Bitmap that should be displayed if picture mode is "None"
        /// </summary>
        /// <param name="sourceImage">Original image</param>
        /// <param name="destinationRectangle">Panel size or PictureBox size</param>
        /// <param name="alignment">alignment</param>
        /// <returns>Calculated result</returns>
        public static Bitmap CalculateNoneImage(Bitmap sourceImage, Rectangle destinationRectangle,
            ContentAlignment alignment)
        {
            if (sourceImage == null) return null;
            // Only a source smaller in both directions is returned as is. A side equal to or
            // larger than the destination leads to a cropped copy.
            if ((sourceImage.Width < destinationRectangle.Width) &&
            (sourceImage.Height < destinationRectangle.Height))
            {
                // This is the caller's own instance, not a copy, so the caller must tell this case
                // apart before disposing the result.
                return sourceImage; // image does not need to be clipped
            }

            int width = Math.Min(sourceImage.Width, destinationRectangle.Width);
            int height = Math.Min(sourceImage.Height, destinationRectangle.Height);
            int srcX, srcY;

            // Horizontal
            switch (alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    srcX = 0;
                    break;

                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    // Example: source 300x200 into 100x100 with MiddleCenter gives srcX = 100 and
                    // srcY = 50, the middle 100x100 block.
                    srcX = (sourceImage.Width - width) / 2;
                    break;

                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    srcX = sourceImage.Width - width;
                    break;

                // Values outside the nine ContentAlignment members fall back to the left edge, and
                // below to the top edge.
                default:
                    srcX = 0;
                    break;
            }

            // Vertical
            switch (alignment)
            {

                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    srcY = 0;
                    break;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    srcY = (sourceImage.Height - height) / 2;
                    break;

                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    srcY = sourceImage.Height - height;
                    break;

                default:
                    srcY = 0;
                    break;
            }

            Rectangle srcRectangle = new Rectangle(srcX, srcY, width, height);
            // On this path the result is always a new bitmap owned by the caller.
            Bitmap destinationImage = new Bitmap(width, height);

            using (Graphics graphics = Graphics.FromImage(destinationImage))
            {
                graphics.DrawImage(
                    sourceImage,
                    0,
                    0,
                    srcRectangle,
                    GraphicsUnit.Pixel);
                return destinationImage;
            }
        }

        /// <summary>
        /// Calculate the Bitmap that should be displayed if picture mode is "Tile"
        /// </summary>
        /// <param name="sourceImage">Original image</param>
        /// <param name="destinationRectangle">Panel size or PictureBox size</param>
        /// <returns>Calculated result</returns>
        public static Bitmap CalculateTileImage(Bitmap sourceImage, Rectangle destinationRectangle)
        {
            if (sourceImage == null) return null;
            Bitmap finalImage = new Bitmap(destinationRectangle.Width, destinationRectangle.Height);

            using (Graphics graphics = Graphics.FromImage(finalImage))
            {
                // The brush tiles a copy that is disposed here. Tiling starts at the bitmap
                // origin, so the first tile sits in the top-left corner.
                using (Bitmap brushImage = new Bitmap(sourceImage))
                {
                    using (TextureBrush brush =
                        new TextureBrush(brushImage))
                    {
                        graphics.FillRectangle(brush, destinationRectangle);
                        return finalImage;
                    }
                }
            }
        }

        /// <summary>
        /// Calculate the Bitmap that should be displayed if picture mode is "Stretch"
        /// </summary>
        /// <param name="sourceImage">Original image</param>
        /// <param name="destinationRectangle">Panel size or PictureBox size</param>
        /// <returns>Calculated result</returns>
        public static Bitmap CalculateStretchImage(Bitmap sourceImage, Rectangle destinationRectangle)
        {
            if (sourceImage == null) return null;
            Bitmap finalImage = new Bitmap(destinationRectangle.Width, destinationRectangle.Height);

            using (Graphics g = Graphics.FromImage(finalImage))
            {
                // Ignores the aspect ratio; each axis is scaled on its own.
                g.DrawImage(sourceImage, 0, 0, destinationRectangle.Width, destinationRectangle.Height);
                return finalImage;
            }
        }

        /// <summary>
        /// Calculate the Bitmap that should be displayed if picture mode is "Fit"
        /// </summary>
        /// <param name="sourceImage">Original image</param>
        /// <param name="destinationRectangle">Panel size or PictureBox size</param>
        /// <returns>Calculated result</returns>
        public static Bitmap CalculateFitImage(Bitmap sourceImage, Rectangle destinationRectangle)
        {
            if (sourceImage == null) return null;
            int imageWidth = sourceImage.Width;
            int imageHeight = sourceImage.Height;

            // The smaller ratio scales both sides so the whole image fits. Example: 400x200 into
            // 100x100 gives 0.25 and 0.5, so 0.25 and a 100x50 result.
            float ratioX = (float)(destinationRectangle.Width) / (float)(imageWidth);
            float ratioY = (float)(destinationRectangle.Height) / (float)(imageHeight);
            float ratio = Math.Min(ratioX, ratioY);
            int newWidth = (int)(imageWidth * ratio);
            int newHeight = (int)(imageHeight * ratio);
            // The result has the scaled size, not the destination size, and is not positioned
            // within it. A side truncated to 0 makes this constructor throw.
            Bitmap finalImage = new Bitmap(newWidth, newHeight);
            using (Graphics g = Graphics.FromImage(finalImage))
            {
                g.DrawImage(sourceImage, 0, 0, newWidth, newHeight);
                return finalImage;
            }
        }

        /// <summary>
        /// Change the brightness of a bitmap by scaling its color channels with a color matrix.
        /// </summary>
        /// <param name="source">the image whose brightness is changed</param>
        /// <param name="brightnessPercent">scaling of the color channels in percent.
        /// 100 leaves the image unchanged, smaller values make it darker, 
        /// larger values make it brighter</param>
        /// <returns>a new bitmap which shows the input image but with changed
        /// brightness</returns>
        public static Bitmap ChangeBitmapBrightness(System.Drawing.Image source, int brightnessPercent)
        {
            // Example: 50 gives a factor of 0.5, halving each color channel.
            float brightnessFactor = brightnessPercent / 100.0f;
            return ChangeBitmapBrightness(source, brightnessFactor);
        }
        public static Bitmap ChangeBitmapBrightness(System.Drawing.Image source, float brightnessFactor)
        {
            // On any failure the source object itself is returned, cast to Bitmap, so the result
            // may be the caller's own image rather than a copy.
            try
            {
                // Draws the source onto a new blank bitmap through the matrix. The fourth row
                // leaves alpha as it is.
                Bitmap destination = new Bitmap(source.Width, source.Height);
                using (Graphics g = Graphics.FromImage(destination))
                using (ImageAttributes ia = new ImageAttributes())
                {
                    int width = source.Width;
                    int height = source.Height;
                    //create the color matrix to scale the brightness
                    ColorMatrix cm = new ColorMatrix(new float[][]{
                                new float[]{brightnessFactor,0,0,0,0},
                                new float[]{0,brightnessFactor,0,0,0},
                                new float[]{0,0,brightnessFactor,0,0},
                                new float[]{0,0,0,1,0},
                                new float[]{0,0,0,0,1}
                        });
                    ia.SetColorMatrix(cm,ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    g.DrawImage(source, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel, ia);
                    return destination;
                }
            }
            catch (Exception)
            {
                // we'll just return the source image
                return (Bitmap)source;
            }
        }
        public static Color ChangeColorBrightness(Color color, int brightnessPercent)
        {
            double brightnessFactor = brightnessPercent / 100.0;
            return ChangeColorBrightness(color, brightnessFactor);
        }
        public static Color ChangeColorBrightness(Color color, double brightnessFactor)
        {
            // A factor above 1 stops each channel at 255, e.g. R = 200 at 150 percent gives 255.
            // The cast truncates, so 0.5 on 255 gives 127.
            return Color.FromArgb(color.A, Math.Min(255, (int)(color.R * brightnessFactor)), Math.Min(255, (int)(color.G * brightnessFactor)), Math.Min(255, (int)(color.B * brightnessFactor)));
        }
    }
}
