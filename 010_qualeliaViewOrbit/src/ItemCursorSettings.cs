/*
 * Holds the settings of one cursor item: a top and a bottom cursor marker, each with its own
 * style, size, bitmap, offset and dynamic position, plus an optional line joining the two markers.
 * Init sets the defaults, and both constructors and LoadFromXml start from those defaults.
 * LoadFromXml then overwrites only the values whose XML elements are present, so a missing element
 * keeps its default. SaveToXml writes the element names that LoadFromXml and
 * OrbitViewPlugin.GetChannels read back, so a renamed element must be changed in all of them.
 * Bitmaps are not written by SaveToXml; LoadFromXml can still read them from embedded elements or
 * from a layout backup storage.
 */
using System;
using System.Linq;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Orbit.Settings;
using qualelia.View.Orbit.Properties;
using qualelia.View.Utility;
using qualelia.Client.View;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Each setting is a plain field behind a pass-through property, except YAxis, and the fields
    /// are listed at the end of the class.
    /// </summary>
    class ItemCursorSettings : IItemSettings
    {
        public Color Color { get { return color; } set { color = value; } }
        public bool EnableTopCursor { get { return bEnableTop; } set { bEnableTop = value; } }
        public CursorStyle TopCursorStyle { get { return topCursorStyle; } set { topCursorStyle = value; } }
        public int TopCursorSize { get { return topCursorSize; } set { topCursorSize = value; } }
        public string TopCursorBitmapPath { get { return topCursorBitmapPath; } set { topCursorBitmapPath = value; } }
        public int TopCursorOffset { get { return topCursorOffset; } set { topCursorOffset = value; } }
        public DynValueSettings TopCursorPosition { get { return topCursorPosition; } set { topCursorPosition = value; } }
        public Bitmap DefaultTopBitmap { get { return defTopBitmap; } set { defTopBitmap = value; } }
        public bool EnableBotCursor { get { return bEnableBot; } set { bEnableBot = value; } }
        public CursorStyle BotCursorStyle { get { return botCursorStyle; } set { botCursorStyle = value; } }
        public int BotCursorSize { get { return botCursorSize; } set { botCursorSize = value; } }
        public string BotCursorBitmapPath { get { return botCursorBitmapPath; } set { botCursorBitmapPath = value; } }
        public int BotCursorOffset { get { return botCursorOffset; } set { botCursorOffset = value; } }
        public DynValueSettings BotCursorPosition { get { return botCursorPosition; } set { botCursorPosition = value; } }
        public Bitmap DefaultBottomBitmap { get { return defBotBitmap; } set { defBotBitmap = value; } }
        public int PenWidth { get { return penWidth; } set { penWidth = value; } }
        public DashStyleExtended ConnectionlineStyle { get { return connectionlineStyle; } set { connectionlineStyle = value; } }
        public bool ConnectCursor { get { return bConnectCursor; } set { bConnectCursor = value; } }
        public int XAxis { get { return xAxis; } set { xAxis = value; } }
        /// <summary>
        /// A cursor is bound only to an x axis, so YAxis always reads -1 and assigning to it has no
        /// effect.
        /// </summary>
        public int YAxis { get { return -1; } set { } }
        public string Name { get { return name; } set { name = value; } }
        public int DrawPosition { get { return drawPosition; } set { drawPosition = value; } }

        /// <summary>
        /// Starts from the number-0 defaults and replaces every field. The two DynValueSettings and
        /// both bitmaps are cloned, so the copy can be edited or disposed without touching the
        /// source. The strings are immutable, so sharing them is harmless.
        /// </summary>
        public IItemSettings Clone()
        {
            // deep clone
            return new ItemCursorSettings(0)
            {
                Color = this.Color,
                name = this.name,
                xAxis = this.xAxis,
                drawPosition = this.drawPosition,
                penWidth = this.penWidth,
                connectionlineStyle = this.connectionlineStyle,
                bConnectCursor = this.bConnectCursor,
                bEnableTop = this.bEnableTop,
                topCursorStyle = this.topCursorStyle,
                topCursorSize = this.topCursorSize,
                topCursorBitmapPath = this.topCursorBitmapPath,
                topCursorOffset = this.topCursorOffset,
                topCursorPosition = this.topCursorPosition.Clone(),
                DefaultTopBitmap = this.DefaultTopBitmap.Clone() as Bitmap,
                bEnableBot = this.bEnableBot,
                botCursorStyle = this.botCursorStyle,
                botCursorSize = this.botCursorSize,
                botCursorBitmapPath = this.botCursorBitmapPath,
                botCursorOffset = this.botCursorOffset,
                botCursorPosition = this.botCursorPosition.Clone(),
                DefaultBottomBitmap = this.DefaultBottomBitmap.Clone() as Bitmap,
            };
        }

        /// <summary>
        /// Builds the defaults with number 0, then replaces the initial name with one taken from
        /// AcManager.GetAvailableName for this AcSettings.
        /// </summary>
        public ItemCursorSettings(AcSettings acSettings)
        {
            this.Init(0);
            this.name = AcManager.GetAvailableName(acSettings, typeof(ItemCursor));
        }
        /// <summary>
        /// The number only feeds the initial name produced by AcManager.GetInitialName; all other
        /// defaults do not depend on it.
        /// </summary>
        public ItemCursorSettings(int number)
        {
            this.Init(number);
        }

        /// <summary>
        /// Sets every field, so each constructor starts from a complete default state. Both cursors
        /// start enabled, use triangle markers of size 10 and offset 0, and have a dynamic position
        /// whose default value is 0.0. Each default bitmap is a separate clone of
        /// Manager.DefaultImage, so this instance owns it and may dispose it.
        /// </summary>
        void Init(int number)
        {
            this.name = AcManager.GetInitialName(typeof(ItemCursor), number);
            this.Color = Control.DefaultForeColor;
            this.drawPosition = 200;
            this.xAxis = 0;
            this.penWidth = 1;
            this.connectionlineStyle = DashStyleExtended.Solid;
            this.bConnectCursor = true;
            this.bEnableTop = true;
            this.topCursorStyle = CursorStyle.Triangle;
            this.topCursorSize = 10;
            this.topCursorBitmapPath = String.Empty;
            this.topCursorOffset = 0;
            this.topCursorPosition = new DynValueSettings(0d);
            this.defTopBitmap = Manager.DefaultImage.Clone() as Bitmap;
            this.bEnableBot = true;
            this.botCursorStyle = CursorStyle.Triangle;
            this.botCursorSize = 10;
            this.botCursorBitmapPath = String.Empty;
            this.botCursorOffset = 0;
            this.botCursorPosition = new DynValueSettings(0d);
            this.defBotBitmap = Manager.DefaultImage.Clone() as Bitmap;
        }

        /// <summary>
        /// The node receives a factory delegate rather than a control, so the ControlCursor editor
        /// is built from this same settings object and from info.Host only when the delegate is
        /// invoked. The profileType argument is not used here.
        /// </summary>
        public DynamicViewPropertiesNode CreatePropertiesNode(ControlDialogInfo info, ManagerSettings managerSettings, ProfileBaseType profileType)
        {
            var nd = new DynamicViewPropertiesNode(FDPropertiesForm.GetItemName(this), Resources.cursor_1, () => new ControlCursor(managerSettings, this, info.Host), false);
            
            return nd;
        }

        /// <summary>
        /// Enums are written as their integer values and each dynamic position as two elements, a
        /// channel id and a default value. The connection line style is written only under the name
        /// "connlineStyle".
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Color", Color);
            XmlHelper.AddElement(xmlOut, "drawPosition", drawPosition);
            XmlHelper.AddElement(xmlOut, "name", name);
            XmlHelper.AddElement(xmlOut, "xAxis", xAxis);
            XmlHelper.AddElement(xmlOut, "enableTop", bEnableTop);
            XmlHelper.AddElement(xmlOut, "topCursorStyle", (int)topCursorStyle);
            XmlHelper.AddElement(xmlOut, "topCursorSize", topCursorSize);
            XmlHelper.AddElement(xmlOut, "topCursorBitmapPath", topCursorBitmapPath);
            XmlHelper.AddElement(xmlOut, "topCursorOffset", topCursorOffset);
            XmlHelper.AddElement(xmlOut, "topCursorPositionID", topCursorPosition.ChannelId);
            XmlHelper.AddElement(xmlOut, "topCursorPositionDefaultValue", topCursorPosition.DefaultValue);
            XmlHelper.AddElement(xmlOut, "enableBot", bEnableBot);
            XmlHelper.AddElement(xmlOut, "botCursorStyle", (int)botCursorStyle);
            XmlHelper.AddElement(xmlOut, "botCursorSize", botCursorSize);
            XmlHelper.AddElement(xmlOut, "botCursorBitmapPath", botCursorBitmapPath);
            XmlHelper.AddElement(xmlOut, "botCursorOffset", botCursorOffset);
            XmlHelper.AddElement(xmlOut, "botCursorPositionID", botCursorPosition.ChannelId);
            XmlHelper.AddElement(xmlOut, "botCursorPositionDefaultValue", botCursorPosition.DefaultValue);
            XmlHelper.AddElement(xmlOut, "penWidth", penWidth);
            XmlHelper.AddElement(xmlOut, "connlineStyle", (int)connectionlineStyle);
            XmlHelper.AddElement(xmlOut, "bConnectCursor", bConnectCursor);
        }

        /// <summary>
        /// Starts from the defaults for this number and overwrites each value only when its element
        /// is present. The order is: plain values, then embedded bitmaps, then bitmaps from the
        /// layout backup storage.
        /// </summary>
        public static ItemCursorSettings LoadFromXml(IViewHost3 viewhost, XmlNode node, int number)
        {
            ItemCursorSettings settings = new ItemCursorSettings(number);
            
            // Unlike the other values, a missing Color element yields Color.Empty rather than the
            // Init default; EnsureCompatibility may still set the color afterwards.
            settings.Color = XmlHelper.LoadElementColor(node, "Color", Color.Empty);
            settings.drawPosition = XmlHelper.LoadElementInt(node, "drawPosition", settings.drawPosition);
            settings.name = XmlHelper.LoadElementString(node, "name", settings.name);
            settings.xAxis = XmlHelper.LoadElementInt(node, "xAxis", settings.xAxis);
            settings.bEnableTop = XmlHelper.LoadElementBool(node, "enableTop", settings.bEnableTop);
            // The stored integer is cast without a range check, so any number becomes a
            // CursorStyle value, including numbers that match no named member.
            settings.topCursorStyle = (CursorStyle)XmlHelper.LoadElementInt(node, "topCursorStyle", (int)settings.topCursorStyle);
            settings.topCursorSize = XmlHelper.LoadElementInt(node, "topCursorSize", settings.topCursorSize);
            settings.topCursorBitmapPath = XmlHelper.LoadElementString(node, "topCursorBitmapPath", settings.topCursorBitmapPath);
            settings.topCursorOffset = XmlHelper.LoadElementInt(node, "topCursorOffset", settings.topCursorOffset);
            // Only the channel id and the default value are restored; the rest of the
            // DynValueSettings keeps what the constructor created.
            settings.topCursorPosition.ChannelId = XmlHelper.LoadElementString(node, "topCursorPositionID", settings.topCursorPosition.ChannelId);
            settings.topCursorPosition.DefaultValue = XmlHelper.LoadElementDouble(node, "topCursorPositionDefaultValue", settings.topCursorPosition.DefaultValue);
            settings.bEnableBot = XmlHelper.LoadElementBool(node, "enableBot", settings.bEnableBot);
            settings.botCursorStyle = (CursorStyle)XmlHelper.LoadElementInt(node, "botCursorStyle", (int)settings.botCursorStyle);
            settings.botCursorSize = XmlHelper.LoadElementInt(node, "botCursorSize", settings.botCursorSize);
            settings.botCursorBitmapPath = XmlHelper.LoadElementString(node, "botCursorBitmapPath", settings.botCursorBitmapPath);
            settings.botCursorOffset = XmlHelper.LoadElementInt(node, "botCursorOffset", settings.botCursorOffset);
            settings.botCursorPosition.ChannelId = XmlHelper.LoadElementString(node, "botCursorPositionID", settings.botCursorPosition.ChannelId);
            settings.botCursorPosition.DefaultValue = XmlHelper.LoadElementDouble(node, "botCursorPositionDefaultValue", settings.botCursorPosition.DefaultValue);
            settings.penWidth = XmlHelper.LoadElementInt(node, "penWidth", settings.penWidth);
            // A "connectionlineStyle" element holding 0 maps to Solid and 1 maps to Dash. Any
            // other value, or no element (read as -1), falls through to the integer in
            // "connlineStyle", the name SaveToXml writes, which is cast unchecked and defaults to
            // 0.
            int connectionlineStyle = XmlHelper.LoadElementInt(node, "connectionlineStyle", -1);
            if (connectionlineStyle == 0)
                settings.connectionlineStyle = DashStyleExtended.Solid;
            else if (connectionlineStyle == 1)
                settings.connectionlineStyle = DashStyleExtended.Dash;
            else
                settings.connectionlineStyle = (DashStyleExtended)XmlHelper.LoadElementInt(node, "connlineStyle", 0);
            settings.bConnectCursor = XmlHelper.LoadElementBool(node, "bConnectCursor", settings.bConnectCursor);

            {
            // The extra braces give each image its own scope, so the name image can be reused for
            // the bottom bitmap. The default bitmap created by Init is disposed before it is
            // replaced, because the settings object owns it.
            var image = XmlHelper.LoadElementImage(node, "TopCursorBmp", null) as Bitmap;
            if (image != null)
            {
                if (settings.DefaultTopBitmap != null)
                    settings.DefaultTopBitmap.Dispose();
                settings.DefaultTopBitmap = image; // this will take ownership of this image, no need to free it here.
            }
            }

            {
            var image = XmlHelper.LoadElementImage(node, "BottomCursorBmp", null) as Bitmap;
            if (image != null)
            {
                if (settings.DefaultBottomBitmap != null)
                    settings.DefaultBottomBitmap.Dispose();
                settings.DefaultBottomBitmap = image; // this will take ownership of this image, no need to free it here.
            }
            }


            // load from storages with maximum priority.
            ILayoutFileBackupStorage layoutBackupStorage = viewhost.GetService(typeof(ILayoutFileBackupStorage)) as ILayoutFileBackupStorage;
            // If the host offers no ILayoutFileBackupStorage service, the bitmaps stay as loaded
            // from the XML or the defaults.
            if (layoutBackupStorage != null)
            {
                {
                    string id = XmlHelper.LoadElementString(node, "TopImagePath", null);
                    if (id != null)
                    {
                        // The callback may run after this method has returned, so the bitmap can
                        // change on a settings object that callers already hold. An image that
                        // cannot be decoded is ignored, which leaves the previous bitmap in place.
                        layoutBackupStorage.LoadAsync(id, (stream, isFromFile) =>
                            {
                                try
                                {
                                    // The decoded image is copied into a new Bitmap, and the new
                                    // Bitmap is assigned directly, without disposing the bitmap it
                                    // replaces.
                                    settings.DefaultTopBitmap = new System.Drawing.Bitmap(System.Drawing.Image.FromStream(stream));
                                }
                                catch (Exception) { }
                            });
                    }
                }

                {
                    string id = XmlHelper.LoadElementString(node, "BottomImagePath", null);
                    if (id != null)
                    {
                        layoutBackupStorage.LoadAsync(id, (stream, isFromFile) =>
                            {
                                try
                                {
                                    settings.DefaultBottomBitmap = new System.Drawing.Bitmap(System.Drawing.Image.FromStream(stream));
                                }
                                catch (Exception) { }
                            });
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// Applies a color given as an index into a shared palette. A missing colorIndex reads as
        /// 0, so with a non-empty pool the item takes the first pool color. An index at or past the
        /// end of the pool, or an empty pool, leaves the color unchanged.
        /// </summary>
        public void EnsureCompatibility(XmlNode node, Color[] colorPool)
        {
            int colorI = XmlHelper.LoadElementInt(node, "colorIndex", 0);

            if (colorI < colorPool.Length)
                this.Color = colorPool[colorI];
        }

        /// <summary>
        /// Backing fields for the properties above; Init assigns every one of them.
        /// </summary>
        Color color;
        bool bEnableTop;
        CursorStyle topCursorStyle;
        int topCursorSize;
        string topCursorBitmapPath;
        int topCursorOffset;
        DynValueSettings topCursorPosition;
        Bitmap defTopBitmap;
        bool bEnableBot;
        CursorStyle botCursorStyle;
        int botCursorSize;
        string botCursorBitmapPath;
        int botCursorOffset;
        DynValueSettings botCursorPosition;
        Bitmap defBotBitmap;
        int penWidth;
        DashStyleExtended connectionlineStyle;
        bool bConnectCursor;
        int xAxis;
        string name;
        int drawPosition;
    }
}
