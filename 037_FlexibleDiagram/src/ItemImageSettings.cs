/*
 * Holds the options of an image item and carries them through cloning, XML storage and the
 * property editor. Init fills every field with defaults and gives each instance its own copy of
 * Manager.DefaultImage; both constructors go through it. Clone starts from a default instance,
 * overwrites every field and copies the image again. LoadFromXml starts from defaults and
 * overwrites whatever elements are present. It can also store an embedded image in the layout
 * backup storage and registers a callback that swaps in the image read back from storage.
 * SaveToXml writes the scalar fields as elements, and the default image is not among them.
 */
using System;
using System.Linq;
using System.Drawing;
using qualelia.View.Utility;
using qualelia.Client.View;
using System.IO;
using System.Xml;

namespace FlexibleDiagram
{
    /// <summary>
    /// Holds all settings of an item image.
    /// </summary>
    class ItemImageSettings : IItemSettingsWithColorIndex
    {
        private int colorIndex;
        private int drawPosition;
        private string name;
        private bool useItmImage;
        private string pathItmImg;
        private FillStyle fillStyle;
        private int intensity;
        private SizeMode sizeMode;
        private int imageWidth;
        private int imageHeight;
        private int positionX;
        private int positionY;
        private bool saveInLayout;
        private Image defaultImage;

        #region IItemSettingsWithColorIndex Members

        public int ColorIndex
        {
            get { return colorIndex; }
            set { colorIndex = value; }
        }

        #endregion

        #region IItemSettings Members

        public int DrawPosition
        {
            get { return drawPosition; }
            set { drawPosition = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool UseItmImage
        {
            get { return useItmImage; }
            set {useItmImage = value; }
        }
        public string PathItemImage
        {
            get { return pathItmImg; }
            set { pathItmImg = value; }
        }

        /// <summary>
        /// The item is not tied to any axis: both axis properties always return -1 and ignore
        /// assignments.
        /// </summary>
        public int XAxis
        {
            get { return -1; }
            set { /* ignore */ }
        }

        public int YAxis
        {
            get { return -1; }
            set { /* ignore */ }
        }
        #endregion

        public FillStyle FillStyle
        {
            get { return fillStyle; }
            set { fillStyle = value; }
        }

        public int Intensity
        {
            get { return intensity; }
            set { intensity = value; }
        }

        public SizeMode SizeMode
        {
            get { return sizeMode; }
            set { sizeMode = value; }
        }

        public int Width
        {
            get { return imageWidth; }
            set { imageWidth = value;}
        }
        public int Height
        {
            get { return imageHeight; }
            set { imageHeight = value;}
        }
        public int X_Position
        {
            get { return positionX; }
            set { positionX = value; }
        }

        public int Y_Position
        {
            get { return positionY; }
            set { positionY = value; }
        }

        public bool SaveInLayout
        {
            get { return saveInLayout; }
            set { saveInLayout = value; }
        }

        /// <summary>
        /// Init and Clone each store a copy made with Image.Clone, so every settings object holds
        /// its own image instance.
        /// </summary>
        public Image DefaultImage
        {
            get { return defaultImage; }
            set { defaultImage = value; }
        }


        /// <summary>
        /// Starts from the defaults for number 0, then replaces the name with one that AcManager
        /// reports as available within acSettings.
        /// </summary>
        public ItemImageSettings(AcSettings acSettings)
        {
            Init(0);

            name = AcManager.GetAvailableName(acSettings, typeof(ItemImage), false);
        }

        public ItemImageSettings(int number)
        {
            Init(number);
        }

        /// <summary>
        /// Defaults for a new image item; number only affects the initial name. The shared default
        /// image is cloned so this instance can be disposed without touching Manager.DefaultImage.
        /// </summary>
        private void Init(int number)
        {
            colorIndex = 0;
            // The default draw position is -100, whereas LoadFromXml uses 0 when the element is
            // missing.
            drawPosition = -100;
            name = AcManager.GetInitialName(typeof( ItemImage), number, false);
            useItmImage = false;
            pathItmImg = string.Empty;
            fillStyle = FillStyle.Trans;
            sizeMode = SizeMode.Enlarge;
            imageHeight = 10;
            imageWidth = 10;
            positionX = 0;
            positionY = 0;
            intensity = 40;
            saveInLayout = false;
            defaultImage = Manager.DefaultImage.Clone() as Bitmap;
        }

        /// <summary>
        /// Builds a default instance with number 0, then overwrites every field in the object
        /// initializer, including the generated name. The image is cloned again so the copy and
        /// this object do not share a bitmap.
        /// </summary>
        public IItemSettings Clone()
        {
            return new ItemImageSettings(0)
                       {
                           colorIndex = colorIndex,
                           drawPosition = drawPosition,
                           name = name,
                	       useItmImage = useItmImage,
                           pathItmImg = pathItmImg,
                	       fillStyle = fillStyle,
                	       sizeMode = sizeMode,
                	       imageWidth = imageWidth,
                	       imageHeight = imageHeight,
                           positionX = positionX,
                           positionY = positionY,
                	       intensity = intensity,
                	       saveInLayout = saveInLayout,
                            defaultImage = defaultImage.Clone() as Image
                       };
        }

        /// <summary>
        /// The element names match those read by LoadFromXml, and the enums are written as their
        /// integer values.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
            {
            XmlHelper.AddElement(xmlOut, "SaveInLayout", SaveInLayout);
            XmlHelper.AddElement(xmlOut, "colorIndex", colorIndex);
            XmlHelper.AddElement(xmlOut, "drawPosition", drawPosition);
            XmlHelper.AddElement(xmlOut, "name", name);
            XmlHelper.AddElement(xmlOut, "useItmImage", useItmImage);
            XmlHelper.AddElement(xmlOut, "pathItmImg", pathItmImg);
            XmlHelper.AddElement(xmlOut, "fillStyle", (int) fillStyle);
            XmlHelper.AddElement(xmlOut, "sizeMode", (int) sizeMode);
            XmlHelper.AddElement(xmlOut, "imageWidth", imageWidth);
            XmlHelper.AddElement(xmlOut, "imageHeight", imageHeight);
            XmlHelper.AddElement(xmlOut, "positionX", positionX);
            XmlHelper.AddElement(xmlOut, "positionY", positionY);
            XmlHelper.AddElement(xmlOut, "Intensity", intensity);
        }

        /// <summary>
        /// Each element falls back to the current default when missing, except drawPosition, which
        /// falls back to 0, and name, which falls back to "No name found". An exception in the try
        /// block stops loading at that point and returns s with the remaining fields still at their
        /// defaults.
        /// </summary>
        public static ItemImageSettings LoadFromXml(IViewHost3 viewHost, XmlNode node, int number)
        {
            ILayoutFileBackupStorage layoutFileBackupStorage = viewHost.GetService(typeof(ILayoutFileBackupStorage)) as ILayoutFileBackupStorage;

            ItemImageSettings s = new ItemImageSettings(number);
            try
            {
                s.SaveInLayout = XmlHelper.LoadElementBool(node, "SaveInLayout", s.SaveInLayout);
                s.colorIndex = XmlHelper.LoadElementInt(node, "colorIndex", s.colorIndex);
                s.drawPosition = XmlHelper.LoadElementInt(node, "drawPosition", 0);
                s.name = XmlHelper.LoadElementString(node, "name", "No name found");
                s.useItmImage = XmlHelper.LoadElementBool(node, "useItmImage", s.useItmImage);
                s.pathItmImg = XmlHelper.LoadElementString(node, "pathItmImg", s.pathItmImg);
                // Integers are cast back to the enums without a range check, so an unknown number
                // gives an enum value with no named member.
                s.fillStyle = (FillStyle)XmlHelper.LoadElementInt(node, "fillStyle", (int)s.fillStyle);
                s.sizeMode = (SizeMode)XmlHelper.LoadElementInt(node, "sizeMode", (int)s.sizeMode);
                s.imageWidth = XmlHelper.LoadElementInt(node, "imageWidth", s.imageWidth);
                s.imageHeight = XmlHelper.LoadElementInt(node, "imageHeight", s.imageHeight);
                s.positionX = XmlHelper.LoadElementInt(node, "positionX", s.positionX);
                s.positionY = XmlHelper.LoadElementInt(node, "positionY", s.positionY);
                s.intensity = XmlHelper.LoadElementInt(node, "Intensity", s.intensity);
                // An image embedded in the node replaces the default image as a copy. Its PNG
                // bytes are added to the backup storage under PathItemImage, the same key that
                // LoadAsync is asked for below.
                Image image = XmlHelper.LoadElementImage(node, "DefaultImage", null);
                if (image != null)
                {
                    s.defaultImage = image.Clone() as Image;
                    if (layoutFileBackupStorage != null)
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                            layoutFileBackupStorage.AddBackup(s.PathItemImage, memoryStream.GetBuffer());
                        }
                    }
                }

                // Load image from file if download was succesful
                // If not, image will stay the same as it was from the backup
                if (layoutFileBackupStorage != null)
                {
                    layoutFileBackupStorage.LoadAsync(s.PathItemImage, (stream, isFromFile) =>
                        {
                            // When the callback receives a stream it decodes it into DefaultImage;
                            // if decoding throws, the previous image stays.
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

        #region IItemSettings Members
        /// <summary>
        /// The node's factory delegate builds a ControlImage editor bound to this instance, so
        /// edits made there land directly in these settings.
        /// </summary>
        public DynamicViewPropertiesNode CreatePropertiesNode(IViewHost3 host, ManagerSettings managerSettings, bool bLicensed, bool bPQUView, bool bPQUItem)
        {
            return new DynamicViewPropertiesNode(FDPropertiesForm.GetItemName(this),
                                      Properties.Resources.newImage,
                                      delegate
                                          {
                                              return new Settings.ControlImage(managerSettings, this, false);
                                          }, false);
        }

        #endregion
    }
}
