/*
 * Shows the scanner as a 32×32 picture of its icon; MinimumSize and MaximumSize both report 32×32
 * and ignore assignments, which pins the size.
 */
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.FileScanner
{
    internal class FileScannerControl : NonDockingPictureBox
    {
        public FileScannerControl()
        {
            this.Image = (Image) Properties.Resources.fileScannerBody;
            this.SizeMode = PictureBoxSizeMode.StretchImage;
        }

        /// <summary>
        /// The empty setter discards any assigned minimum, so layout code always reads 32×32.
        /// </summary>
        public override Size MinimumSize
        {
            get => new Size(32, 32);
            set
            {
            }
        }

        public override Size MaximumSize
        {
            get => new Size(32, 32);
            set
            {
            }
        }

        protected override void Dispose(bool disposing) => base.Dispose(disposing);
    }
}
