/*
 * Overlays drawn on top of docked content. StampPanel centres a control shaped to a bitmap,
 * DemoPanel pins a rendered text image to the top-right corner, and BitmapRegion turns a bitmap's
 * pixels into the Region that shapes the stamp. In both panels the overlay is added to Controls
 * before the content, and earlier controls sit higher in the z-order, so the overlay stays on top.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace cytaRio
{
    // A panel that shows a stamp image centered over its content
    internal class StampPanel : Panel
    {
        private StampControl stamp;

        public StampPanel()
        {
            this.stamp = new StampControl(global::qualelia.Client.Properties.Resources.ibabh);
            this.Controls.Add(this.stamp);
        }

        public void AddContent(Control control)
        {
            control.Dock = DockStyle.Fill;
            this.Controls.Add(control);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Centres with integer division. For example, a width of 301 with a stamp width of 100
            // gives x = 150 - 50 = 100.
            this.stamp.Location = new Point((this.Width / 2) - (this.stamp.Width / 2), (this.Height / 2) - (this.stamp.Height / 2));
        }

        // This class uses Region to partially hide the control, making it appear transparent if the image is transparent
        private class StampControl : Control
        {
            private Bitmap bitmap;

            public StampControl(Bitmap bitmap)
            {
                this.bitmap = bitmap;
                this.Size = bitmap.Size;

                // Clipping the control to its pixel region stops it painting outside that region,
                // so the content beneath shows through there.
                this.Region = BitmapRegion.Create(bitmap, Color.FromArgb(0, 0, 0, 0), ibabh.ibaa);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.DrawImageUnscaled(this.bitmap, 0, 0);
            }
        }
    }

    // Utility class to generate a region from an image
    internal class BitmapRegion
    {
        public static unsafe Region Create(Bitmap bitmap, Color transparentColor, ibabh mode)
        {
            if (bitmap == null)
                throw new ArgumentNullException("Bitmap", "Bitmap cannot be null!");

            // With ibabh.ibab the test flips: the region covers the pixels that match the key
            // colour instead of those that differ.
            bool inverted = mode == ibabh.ibab;

            GraphicsUnit gu = GraphicsUnit.Pixel;
            RectangleF rectf = bitmap.GetBounds(ref gu);
            Rectangle rect = new Rectangle((int)rectf.Left, (int)rectf.Top, (int)rectf.Width, (int)rectf.Height);

            // Packs the key colour as 0xAARRGGBB. A 32bpp ARGB pixel read as a uint has the same
            // layout, so each pixel is compared with one integer test.
            uint ut = ((uint)transparentColor.A << 24) | ((uint)transparentColor.R << 16) | ((uint)transparentColor.G << 8) | transparentColor.B;
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            uint* pPixel = (uint*)bitmapData.Scan0.ToPointer();

            int bmHeight = (int)rectf.Height;
            int bmWidth = (int)rectf.Width;

            GraphicsPath gp = new GraphicsPath();

            for (int y = 0; y < bmHeight; y++)
            {
                // Row start is saved because Stride may exceed width×4; the next row is reached
                // from this start plus Stride.
                byte* pPixelRow = (byte*)pPixel;
                int x = 0;

                while (x < bmWidth)
                {
                    if (inverted ^ *pPixel != ut)
                    {
                        int x0 = x;

                        // Extends the run over consecutive included pixels and adds it as a
                        // 1-pixel-tall rectangle. For example, the row key,X,X,key yields
                        // Rectangle(1,y,2,1).
                        for (; x < bmWidth && (inverted ^ *pPixel != ut); x++, pPixel++) ;

                        gp.AddRectangle(new Rectangle(x0, y, x - x0, 1));
                    }

                    // Skips the pixel that ended the run, which is known to be excluded, or steps
                    // past the row end.
                    ++x;
                    ++pPixel;
                }

                pPixel = (uint*)(pPixelRow + bitmapData.Stride);
            }

            Region rgn = new Region(gp);
            gp.Dispose();

            bitmap.UnlockBits(bitmapData);

            return rgn;
        }
    }

    // Panel showing a "Demo" stamp
    internal class DemoPanel : Panel
    {
        private PictureBox pictureBox;

        public DemoPanel()
        {
            Bitmap bm = this.CreateDemoBitmap();

            this.pictureBox = new PictureBox();
            this.pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox.Image = bm;
            this.Controls.Add(this.pictureBox);
        }

        public void AddContent(Control control)
        {
            control.Dock = DockStyle.Fill;
            this.Controls.Add(control);
        }

        private Bitmap CreateDemoBitmap()
        {
            string sText = ibalm.ibaa("DemoMode");
            Font f = new Font(FontFamily.GenericSansSerif, 18.0f, FontStyle.Regular);

            SizeF sz;
            using (Graphics g = this.CreateGraphics())
            {
                sz = g.MeasureString(sText, f);
            }

            // Sized to the measured text plus 10, leaving a 5-pixel margin on each side around
            // text drawn at (5,5).
            Bitmap bm = new Bitmap((int)sz.Width + 10, (int)sz.Height + 10, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            using (Graphics g2 = Graphics.FromImage(bm))
            {
                g2.FillRectangle(Brushes.Black, 0, 0, bm.Width, bm.Height);
                g2.DrawString(sText, f, Brushes.Yellow, 5.0f, 5.0f);
            }

            return bm;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Keeps the image 5 pixels from the top and right edges. For example, a panel width of
            // 400 and an image width of 120 give x = 275.
            this.pictureBox.Location = new Point(this.Width - this.pictureBox.Width - 5, 5);
        }
    }
}
