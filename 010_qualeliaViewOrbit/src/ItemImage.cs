/*
 * ItemImageSettings holds the options of a background image item and round-trips them through XML.
 * Loading can also take an embedded default image, hand it to a backup storage service as PNG, and
 * let that service replace the default from the stored path through a callback. ItemImage clones
 * the settings and loads the image file from the path, falling back to the default image. It draws
 * only at z-index 0 or below, sizing the target from the clip bounds and the size mode, either
 * opaque or with alpha scaled by Intensity. Axis, time and channel members are fixed values or
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using cytaRioOrbitDLL;
using qualelia.Logging;
using System.Windows.Forms;
using qualelia.View.Utility;
using System.Drawing.Imaging;
using System.Xml;
using System.IO;
using qualelia.View.Orbit.Settings;
using qualelia.Client.View;

namespace qualelia.View.Orbit
{
	/// <summary>
	/// Plain option holder; XAxis and YAxis are pinned to -1 and their setters ignore writes, so an
	/// image never binds to an axis.
	/// </summary>
	class ItemImageSettings : IItemSettingsWithColorIndex
	{
        private int colorIndex;
		private int drawPosition;
		private string name;
		private bool useItmImage=false;
		private string pathItmImg;
		private FillStyle fillStyle;
		private int intensity;
		private SizeMode sizeMode;
		private int imageWidth;
		private int imageHeight;
		private int positionX;
		private int positionY;
		private bool saveInLayout;
		/// <summary>
		/// Image used when the path image can't be loaded; Init, Clone and LoadFromXml each give
		/// the instance its own copy.
		/// </summary>
		private Image defaultImage;

		public int ColorIndex
		{
			get { return this.colorIndex; }
			set { this.colorIndex = value; }
		}

		public int DrawPosition
		{
			get { return this.drawPosition; }
			set { this.drawPosition = value; }
		}

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public bool UseItmImage
		{
			get { return this.useItmImage; }
			set { this.useItmImage = value; }
		}

		public string PathItemImage
		{
			get { return this.pathItmImg; }
			set { this.pathItmImg = value; }
		}

        public int XAxis
		{
			get { return -1; }
			set {}
		}

        public int YAxis
		{
			get { return -1; }
			set {}
		}

		public FillStyle FillStyle
		{
			get { return this.fillStyle;}
			set {this.fillStyle = value;}
		}

		public int Intensity
		{
			get {return this.intensity;}
			set {this.intensity = value;}
		}
				
		public SizeMode SizeMode
		{
			get {return this.sizeMode;}
			set {this.sizeMode = value;}
		}

		public int Width
		{
			get {return this.imageWidth;}
			set {this.imageWidth = value;}
		}

		public int Height
		{
			get {return this.imageHeight;}
			set {this.imageHeight = value;}
		}

		public int X_Position
		{
			get { return this.positionX; }
			set { this.positionX = value; }
		}

		public int Y_Position
		{
			get { return this.positionY; }
			set { this.positionY = value; }
		}

		public bool SaveInLayout
		{
			get { return saveInLayout; }
			set { saveInLayout = value; }
		}

		public Image DefaultImage
		{
			get { return defaultImage; }
			set { defaultImage = value; }
		}

		public ItemImageSettings(AcSettings acSettings)
		{
			Init(0);
            name = AcManager.GetAvailableName(acSettings, typeof(ItemImage));
		}

		public ItemImageSettings(int number)
		{
			Init(number);
		}

		/// <summary>
		/// Defaults are drawPosition -100 and intensity 40, which ItemImage turns into 40% opacity
		/// in Trans mode. The default image is cloned from Manager.DefaultImage, so this copy can
		/// be disposed without touching the shared one.
		/// </summary>
		private void Init(int number)
		{
			colorIndex = 0;
			drawPosition = -100;
			name = AcManager.GetInitialName(typeof(ItemImage), number);
			useItmImage=false;
			pathItmImg=string.Empty;
			fillStyle=FillStyle.Trans;
			sizeMode=SizeMode.Enlarge;
			imageHeight=10;
			imageWidth=10;
			positionX=0;
			positionY=0;
			intensity = 40;
			saveInLayout = false;
			defaultImage = Manager.DefaultImage.Clone() as Bitmap;
		}

		public IItemSettings Clone()
		{
			// Starting from a fresh instance runs Init, and then every field is overwritten. The
			// image is cloned again so the copy and the original don't share one Image object.
			ItemImageSettings cloneItem = new ItemImageSettings(0);

			cloneItem.colorIndex=colorIndex;
			cloneItem.drawPosition = drawPosition;
			cloneItem.name=name;
			cloneItem.useItmImage=useItmImage;
			cloneItem.pathItmImg=pathItmImg;
			cloneItem.fillStyle=fillStyle;
			cloneItem.sizeMode=sizeMode;
			cloneItem.imageWidth=imageWidth;
			cloneItem.imageHeight=imageHeight;
			cloneItem.positionX=positionX;
			cloneItem.positionY=positionY;
			cloneItem.intensity=intensity;
			cloneItem.saveInLayout = saveInLayout;
			cloneItem.defaultImage = (Image)defaultImage.Clone();
		
			return cloneItem;
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			// DefaultImage is not written here; LoadFromXml reads a DefaultImage element only when
			// the node has one.
			Utility.XmlHelper.AddElement(xmlOut, "SaveInLayout", SaveInLayout);
			Utility.XmlHelper.AddElement(xmlOut, "colorIndex", this.colorIndex);
			Utility.XmlHelper.AddElement(xmlOut, "drawPosition", this.drawPosition);
			Utility.XmlHelper.AddElement(xmlOut, "name", this.name);
			Utility.XmlHelper.AddElement(xmlOut, "useItmImage", this.useItmImage);
			Utility.XmlHelper.AddElement(xmlOut, "pathItmImg", this.pathItmImg);
			Utility.XmlHelper.AddElement(xmlOut, "fillStyle", (int)this.fillStyle);
			Utility.XmlHelper.AddElement(xmlOut, "sizeMode", (int)this.sizeMode);
			Utility.XmlHelper.AddElement(xmlOut, "imageWidth", this.imageWidth);
			Utility.XmlHelper.AddElement(xmlOut, "imageHeight", this.imageHeight);
			Utility.XmlHelper.AddElement(xmlOut, "positionX", this.positionX);
			Utility.XmlHelper.AddElement(xmlOut, "positionY", this.positionY);
			Utility.XmlHelper.AddElement(xmlOut, "Intensity", this.intensity);
		}

		/// <summary>
		/// Starts from Init's defaults for the given number and replaces each value found in the
		/// node. drawPosition falls back to 0 and name to a fixed text rather than to Init's
		/// values. An exception skips the remaining elements, but the partly loaded settings are
		/// still returned.
		/// </summary>
		public static ItemImageSettings LoadFromXml(IViewHost3 viewHost, XmlNode node, int number)
		{
			var loaderBackup = viewHost.GetService(typeof(ILayoutFileBackupStorage)) as ILayoutFileBackupStorage;
			ItemImageSettings s = new ItemImageSettings(number);
			try
			{
				s.SaveInLayout = Utility.XmlHelper.LoadElementBool(node, "SaveInLayout", s.SaveInLayout);
#pragma warning disable CS0612 // Type or member is obsolete
				s.colorIndex = Utility.XmlHelper.LoadElementInt(node, "colorIndex", s.colorIndex);
#pragma warning restore CS0612 // Type or member is obsolete
				s.drawPosition = Utility.XmlHelper.LoadElementInt(node, "drawPosition", 0);
				s.name = Utility.XmlHelper.LoadElementString(node, "name", "No name found");
				s.useItmImage = Utility.XmlHelper.LoadElementBool(node, "useItmImage", s.useItmImage);
				s.pathItmImg = Utility.XmlHelper.LoadElementString(node, "pathItmImg", s.pathItmImg);
				s.fillStyle = (FillStyle)Utility.XmlHelper.LoadElementInt(node, "fillStyle", (int)s.fillStyle);
				s.sizeMode = (SizeMode)Utility.XmlHelper.LoadElementInt(node, "sizeMode", (int)s.sizeMode);
				s.imageWidth = Utility.XmlHelper.LoadElementInt(node, "imageWidth", s.imageWidth);
				s.imageHeight = Utility.XmlHelper.LoadElementInt(node, "imageHeight", s.imageHeight);
				s.positionX = Utility.XmlHelper.LoadElementInt(node, "positionX", s.positionX);
				s.positionY = Utility.XmlHelper.LoadElementInt(node, "positionY", s.positionY);
				s.intensity = Utility.XmlHelper.LoadElementInt(node, "Intensity", s.intensity);

				// An embedded image becomes the default. When a backup storage service exists, the
				// image is also stored as PNG under the image path.
				var defaultImg = Utility.XmlHelper.LoadElementImage(node, "DefaultImage", null);
				if (defaultImg != null)
				{
					s.defaultImage = defaultImg.Clone() as Image;
					if (loaderBackup != null)
					{
						using (var backupStream = new MemoryStream())
						{
							//add old default image as backup
							defaultImg.Save(backupStream, ImageFormat.Png);
							loaderBackup.AddBackup(s.PathItemImage, backupStream.GetBuffer());
						}
					}
				}

				//set default image as new default if we can load the new image file.
				if (loaderBackup != null)
				{
					// If the storage delivers a stream for the path, its image replaces
					// DefaultImage. A stream that isn't a readable image leaves the previous
					// default in place.
					loaderBackup.LoadAsync(s.PathItemImage, (stream, isFromFile) =>
					{
						try
						{
							s.DefaultImage = Image.FromStream(stream);
						}
						catch (Exception)
						{
						}
					});
				}
            }
			catch (Exception)
			{
			}
			return s;
		}

		public Utility.DynamicViewPropertiesNode CreatePropertiesNode(ControlDialogInfo info, ManagerSettings managerSettings, cytaRio.Shared.ProfileBaseType profileType)
        {
            // The ControlImage is built by the delegate and bound to this very settings instance,
            // rather than created here.
            return new Utility.DynamicViewPropertiesNode(FDPropertiesForm.GetItemName(this), Properties.Resources.newImage,
                () => new ControlImage(info, managerSettings, this), false);
        }
	}


	class ItemImage : IItem
    {

        Manager manager;
        ItemImageSettings settings;
        Image image;
        /// <summary>
        /// Built once in the constructor from Intensity and reused on every Trans draw.
        /// </summary>
        ColorMatrix cm;
        ImageAttributes ia;
        /// <summary>
        /// Both are recomputed on each paint from the current clip bounds.
        /// </summary>
        Rectangle imageRectangle;
        Point imagePosition;		
	
		
        public ItemImage(Manager manager, ItemImageSettings settings)
        {
            this.manager = manager;
            // Works on a clone, so later edits of the caller's settings don't reach this item.
            this.settings = (ItemImageSettings)settings.Clone();
			cm = new ColorMatrix();
			// Intensity becomes the alpha factor: 40 gives Matrix33 = 0.4. UpdateImage runs last
			// because it reads the cloned settings.
			cm.Matrix33 = settings.Intensity/100F;
			ia=new ImageAttributes();
			ia.SetColorMatrix(cm);
			UpdateImage();
        }

        public ItemImageSettings CreateSettings()
        {
            return (ItemImageSettings)settings.Clone();
        }

		
        private void UpdateImage()
        {			
			//use the image specified at the settings
			image=null;           
			// The file is read only when a path is set, the file exists and the fill style draws
			// something. Any failure leaves image null, so the fallback below applies.
			if((!String.IsNullOrEmpty(settings.PathItemImage))&&((File.Exists(settings.PathItemImage)))&&(settings.FillStyle!=FillStyle.Empty))
            {
				try
				{
					image = new Bitmap(settings.PathItemImage);
                }
				catch(Exception)
				{
				}
            }
			
			//use default image if something went wrong loading the image
			if( image == null)
			{
				// Same object as the cloned settings' DefaultImage, not a copy.
				image = settings.DefaultImage;				
            }
        }

		private void UpdateImagePosition(Graphics gfx)
		{
			// In Enlarge mode the position is not updated, because the rectangle is taken
			// directly from the clip bounds.
			if(settings.SizeMode == SizeMode.Enlarge)			
				return;
            
			imagePosition = new Point();
			// Offsets are relative to the clip's top-left corner: a clip at (100, 50) with
			// X_Position 10 and Y_Position 20 gives (110, 70).
			imagePosition.X = (int)gfx.Clip.GetBounds(gfx).Location.X + settings.X_Position; //X_Axis
			imagePosition.Y = (int)gfx.Clip.GetBounds(gfx).Location.Y + settings.Y_Position; //Y_Axis
		} 

		private void UpdateImageRectangle(Graphics gfx)
		{
			// Enlarge stretches over the whole clip bounds, Original keeps the image's pixel size
			// and Manual uses Width and Height. A mode matching none of these leaves the rectangle
			// from the previous paint.
			if (settings.SizeMode == SizeMode.Enlarge)
			{
				imageRectangle = new Rectangle(
					(int)gfx.Clip.GetBounds(gfx).X,
					(int)gfx.Clip.GetBounds(gfx).Y,
					(int)gfx.Clip.GetBounds(gfx).Width,
					(int)gfx.Clip.GetBounds(gfx).Height
				);
			}
			else if (settings.SizeMode == SizeMode.Original)
			{
				imageRectangle = new Rectangle(imagePosition, image.Size);
			}
			else if (settings.SizeMode == SizeMode.Manual)
			{
				imageRectangle = new Rectangle(imagePosition.X, imagePosition.Y, settings.Width, settings.Height);
			}
		}

		private void DoPaint(Graphics gfx)
		{
			try
			{
				if (image == null || settings.FillStyle == FillStyle.Empty)
					return;
				// Position comes first because the Original and Manual rectangles are built from
				// imagePosition.
				UpdateImagePosition(gfx);
				UpdateImageRectangle(gfx);
				if (settings.FillStyle == FillStyle.Trans)
				{
					// The full source rectangle plus the attributes, so the color matrix scales
					// the alpha.
					gfx.DrawImage(image, imageRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
				}
				else if (settings.FillStyle == FillStyle.Opaque)
				{
					gfx.DrawImage(image, imageRectangle);
				}
			}
			catch (Exception xx)
			{
				// A failed draw is only logged; no exception leaves this method.
				qualeliaLogger.DebugFormat("In ItemImage --> Exception: {0}", xx.StackTrace);
			}
		}

		public Manager Manager
		{
			get { return manager; }
		}
		public int ColorIndex
		{
			get { return this.settings.ColorIndex; }
			set { this.settings.ColorIndex = value; }
		}

		public int DrawPosition
		{
			get { return this.settings.DrawPosition; }
		}

		public string Name
		{
			get { return this.settings.Name; }
		}

		public static string InitialName = Properties.Resources.Image;


		public Bitmap Bitmap
		{
			get { return Properties.Resources.newImage; }        
		}

        public cytaRio.Shared.ProfileBaseType ProfileType
        {
            get { return cytaRio.Shared.ProfileBaseType.INVALID; }
        }

		public void Paint(Graphics gfx, int zIndex)
		{
			// Positive z-indexes draw nothing.
			if (zIndex > 0)
			{
				return;
			}
			DoPaint(gfx);
		}


		public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
		{
			var loaderBackup = viewHost.GetService(typeof(ILayoutFileBackupSaving)) as ILayoutFileBackupSaving;
			xmlOut.WriteStartElement("Image");
			// With SaveInLayout set and a saving service available, the image file is handed to
			// that service for backup before the settings are written inside the Image element.
			if (settings.SaveInLayout && loaderBackup != null)
			{
				loaderBackup.BackupFile(settings.PathItemImage);
			}
			settings.SaveToXml(xmlOut);
			xmlOut.WriteEndElement();
		}

        public bool IsActive()
        {
            // True after construction whenever the file loaded or the settings carried a default
            // image.
            return image != null;
        }

        #region IItem Members


        public int XAxis
        {
            get
            {
                return -1;
            }
            set
            {
              
            }
        }

        public int YAxis
        {
            get
            {
                return -1;
            }
            set
            {
               
            }
        }

        public bool LicenseRequired
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The image is static, so time, channel and data-trimming calls have nothing to do.
        /// </summary>
        public void AdvanceTime(long x)
        {

        }

        public void GetChannels(List<string> channels)
        {

        }

        public void ThrowAwayUnnecessaryData(int nrPlanes)
        {

        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (image != null)
            {
                image.Dispose();
            }
            if (ia != null)
            {
                ia.Dispose();
            }
        }

        #endregion
    }
}
