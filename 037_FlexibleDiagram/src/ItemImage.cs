/*
 * Draws one bitmap onto the diagram, loaded from a file path in a private copy of its settings or,
 * if that load fails, taken from the settings' default image. The constructor loads the image and
 * builds a GDI+ alpha matrix from the intensity. Each paint recomputes the position from the clip
 * bounds plus the configured offset, then the rectangle from the size mode, and draws either
 * plainly or through that matrix. As an item it has no axes, channels or time behaviour, paints
 * only on plane zero or below, and can back up its image file when the layout is saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Xml;
using qualelia.Client.Manager;
using qualelia.View.Utility;
using qualelia.Client.View;


namespace FlexibleDiagram
{
	/// <summary>
	/// Summary description for ItemImage.
	/// </summary>
	internal class ItemImage : IItem
	{
        //_________________________________________________________
        //                          Field

        Manager manager;
        /// <summary>
        /// Private clone made in the constructor, so later edits to the caller's settings object do
        /// not reach this item; CreateSettings hands out clones in turn.
        /// </summary>
        ItemImageSettings settings;

        Image image;
        /// <summary>
        /// Matrix33 scales the alpha channel; it is built once in the constructor from Intensity
        /// and is used only by the Trans fill style.
        /// </summary>
        ColorMatrix cm;
        ImageAttributes ia;
        /// <summary>
        /// Keeps its previous value when SizeMode is Undefined, because both update methods return
        /// early for that mode; until a defined mode is painted it is the empty rectangle.
        /// </summary>
        Rectangle imageRectangle;
        Point imagePosition;

        //_________________________________________________________
        //                          Constructor
		public ItemImage( Manager manager, ItemImageSettings settings)
		{
			this.manager = manager;
			this.settings = (ItemImageSettings)settings.Clone();
            cm = new ColorMatrix();
            // Intensity is a percentage: 100 draws fully opaque, while 40 gives an alpha factor of
            // 0.4, so the image shows at 40% over the background.
            cm.Matrix33 = settings.Intensity / 100.0f; ;

            ia = new ImageAttributes();
            ia.SetColorMatrix(cm);

            UpdateImage();

		}

		public static string InitialName = Properties.Resources.Image;


		//_________________________________________________________
		//                          Functions

        public ItemImageSettings CreateSettings()
        {
            // Returns a copy so callers can edit it without changing this item.
            return (ItemImageSettings)settings.Clone();
        }

        /// <summary>
        /// Falls back to DefaultImage when the path is empty, the file is missing, the fill style
        /// is Notusable or the bitmap constructor throws; load errors are swallowed, so callers
        /// cannot tell which source was used.
        /// </summary>
        private void UpdateImage()
        {
            image = null;
            if (!String.IsNullOrEmpty(settings.PathItemImage) && System.IO.File.Exists(settings.PathItemImage) && settings.FillStyle != FillStyle.Notusable)
            {
                try
                {
                    image = new Bitmap(settings.PathItemImage);
                }
                catch (Exception)
                {
                }
            }
            if (image == null)
            {
                image = settings.DefaultImage;
            }
        }

        private void UpdateImagePosition(Graphics gfx)
        {
            if (settings.SizeMode == SizeMode.Undefined)
                return;
            
            imagePosition = new Point();
            // Position is the clip origin plus the configured offset: a clip starting at (10, 20)
            // with X_Position 5 and Y_Position 0 gives (15, 20).
            imagePosition.X = (int)gfx.Clip.GetBounds(gfx).Location.X + settings.X_Position;
            imagePosition.Y = (int)gfx.Clip.GetBounds(gfx).Location.Y + settings.Y_Position;
        }

        private void UpdateImageRectangle(Graphics gfx)
        {
            switch (settings.SizeMode)
            { 
                case SizeMode.Enlarge:
                    // Enlarge uses the full clip width and height, measured from the offset
                    // position rather than from the clip origin.
                    imageRectangle = new Rectangle(imagePosition.X, imagePosition.Y, (int)gfx.Clip.GetBounds(gfx).Width, (int)gfx.Clip.GetBounds(gfx).Height);
                    break;

                case SizeMode.Original:
                    // Original draws the bitmap at its own pixel size.
                    imageRectangle = new Rectangle(imagePosition, image.Size);
                    break;

                case SizeMode.Manual:
                    imageRectangle = new Rectangle(imagePosition.X, imagePosition.Y, settings.Width, settings.Height);
                    break;

                default:      
                    return;
            }


        }

        private void DoPaint(Graphics gfx)
        {
            try
            {
               if (image == null) return;
               if (settings.FillStyle == FillStyle.Notusable) return;

               // Order matters here: the rectangle is built from the position, so the position
               // must be updated first.
               UpdateImagePosition(gfx);
               UpdateImageRectangle(gfx);

               switch (settings.FillStyle)
               {
                   case FillStyle.Opaque:
                       gfx.DrawImage(image, imageRectangle);
                       break;

                   case FillStyle.Trans:
                       // Trans draws the whole source bitmap through the alpha matrix; any fill
                       // style other than Opaque or Trans draws nothing.
                       gfx.DrawImage(image, imageRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
                       break;
               }

            }
            catch (Exception e)
            {
                // Drawing errors are only logged at debug level with their stack trace, so the
                // rest of the paint continues.
                qualelia.Logging.qualeliaLogger.DebugFormat("In ItemImage --> Exception: {0}", e.StackTrace);
            }
        }




//_________________________________________________________
//                          IItem implementation

        public Manager Manager
		{
			get
			{
				return manager;
			}
		}

		public int ColorIndex
		{
			get
			{
				return settings.ColorIndex;
			}
			set
			{
				settings.ColorIndex = value;
			}
		}

        public int DrawPosition
        {
            get
            {
                return settings.DrawPosition;
            }
        }

        public string Name
        {
            get
            {
                return settings.Name;
            }
        }

        public void Paint(Graphics gfx, int zIndex)
        {
            // Only a zIndex of 0 or below paints; higher planes return at once.
            if (zIndex > 0)
                return;

            DoPaint(gfx);
        }

        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            var layoutSaving = viewHost.GetService(typeof(ILayoutFileBackupSaving)) as ILayoutFileBackupSaving;

            xmlOut.WriteStartElement("Image");

            // The image file is backed up only when SaveInLayout is set and the host provides the
            // backup-saving service; the settings, including the path, are written either way.
            if(settings.SaveInLayout && layoutSaving != null)//backup the file in the laytout
                layoutSaving.BackupFile(settings.PathItemImage);

            settings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// True after construction unless DefaultImage is also null, since UpdateImage falls back
        /// to it.
        /// </summary>
        public bool IsActive() { return (image != null); }

        public int XAxis
        {
            // Returns -1 for both axes and ignores assignments; the image is placed from the clip
            // bounds, not from axis scales.
            get { return -1; }
            set { }
        }

        public int YAxis
        {
            get { return -1; }
            set { }
        }

        public bool LicenseRequired
        {
            get { return false; }
        }

        //_________________________________________________________
        //                          IDisposable implementation

        public void Dispose()
        {
            // Disposes the image whether it came from the file or from DefaultImage.
            if (image != null) image.Dispose();
            if (ia != null) ia.Dispose();
        }

        public void Paint(IntPtr hdc, int zIndex)
        {
        
        }

        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
        }

        public void GetChannels(List<string> channels)
        {
        }

    }
}
