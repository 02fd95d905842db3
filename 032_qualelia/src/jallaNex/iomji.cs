/*
 * Supplies a board picture and its LED layout to the base view. GetBoardImage sets the LED row and
 * column positions, the segment offsets and an LED image list before returning the board image.
 */
namespace jallaNex
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class iomji : iomiy
    {
        private System.ComponentModel.IContainer components;

        public iomji()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        protected override System.Drawing.Image GetBoardImage()
        {
            // These layout fields are set as a side effect of fetching the image, so they are in
            // place whenever the image is requested.
            ledRows = new int[1] { 65 };
            ledColumns = new int[3] { 1, 12, 23 };
            segmentTop = 34;
            segmentLeft = 12;
            System.Drawing.Image image = iomf.dye("leds.bmp");
            ledImages = new System.Windows.Forms.ImageList();
            ledImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            ledImages.ImageSize = new System.Drawing.Size(10, 10);
            // AddStrip cuts leds.bmp into 10x10 images, so a strip 40 pixels wide yields four LED
            // images.
            ledImages.Images.AddStrip(image);
            return global::iomf.iomb("FOBTDC-PCI.png");
        }
    }
}
