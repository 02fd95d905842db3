/*
 * Holds the settings of a cursor item: a top marker and a bottom marker, each with enable flag,
 * style, size, bitmap path, offset, a position taken from a channel or a default value, and a
 * default bitmap, plus a connecting line. Init assigns defaults for every field, and the two
 * constructors differ only in how the name is chosen. LoadFromXml starts from a defaulted instance
 * and overwrites each field whose element is present, reading the same element names that
 * SaveToXml writes. Bitmaps can also come from embedded images or, asynchronously, from the host's
 * layout backup storage. Clone copies values and duplicates the positions and bitmaps, so a copy
 * can be edited without touching the original.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;

using qualelia.Client.View;
using qualelia.Data;
using qualelia.View.Utility;
using System.Windows.Forms;

namespace FlexibleDiagram
{
    class ItemCursorSettings : IItemSettings
    {
        public Color Color { get { return color; } set { color = value; } }
        public bool EnableTopCursor { get { return bEnableTop; } set { bEnableTop = value; } }
        public CursorStyle TopCursorStyle { get { return topCursorStyle; } set { topCursorStyle = value; } }
        public int TopCursorSize { get { return topCursorSize; } set { topCursorSize = value; } }
        public string TopCursorBitmapPath { get { return topCursorBitmapPath; } set { topCursorBitmapPath = value; } }
        public int TopCursorOffset { get { return topCursorOffset; } set { topCursorOffset = value; } }
        public DynValueSettings TopCursorPosition { get { return topCursorPosition; } set { topCursorPosition = value; } }
        public bool EnableBotCursor { get { return bEnableBot; } set { bEnableBot = value; } }
        public CursorStyle BotCursorStyle { get { return botCursorStyle; } set { botCursorStyle = value; } }
        public int BotCursorSize { get { return botCursorSize; } set { botCursorSize = value; } }
        public string BotCursorBitmapPath { get { return botCursorBitmapPath; } set { botCursorBitmapPath = value; } }
        public int BotCursorOffset { get { return botCursorOffset; } set { botCursorOffset = value; } }
        public DynValueSettings BotCursorPosition { get { return botCursorPosition; } set { botCursorPosition = value; } }
        public Bitmap DefaultTopBitmap { get { return defTopBitmap; } set { defTopBitmap = value; } }
        public Bitmap DefaultBottomBitmap { get { return defBotBitmap; } set { defBotBitmap = value; } }
        public int PenWidth { get { return penWidth; } set { penWidth = value; } }
        public DashStyleExtended ConnectionlineStyle { get { return connectionlineStyle; } set { connectionlineStyle = value; } }
        public bool ConnectCursor { get { return bConnectCursor; } set { bConnectCursor = value; } }
        public int XAxis { get { return xAxis; } set { xAxis = value; } }
        /// <summary>
        /// Always returns -1, and the setter drops the assigned value.
        /// </summary>
        public int YAxis { get { return -1; } set { } }
        public string Name { get { return name; } set { name = value; } }
        public int DrawPosition { get { return drawPosition; } set { drawPosition = value; } }
        public bool IsInteractive { get { return bIsInteractive; } set { bIsInteractive = value; } }

        /// <summary>
        /// Position objects and default bitmaps are duplicated, so editing the clone leaves this
        /// instance unchanged. Both positions and both bitmaps must be non-null, or the Clone calls
        /// throw NullReferenceException. The name is copied as it is, so the clone does not receive
        /// a new unique name.
        /// </summary>
        public IItemSettings Clone()
        {
            // The number passed here only affects the default name, which is overwritten below.
            var clone = new ItemCursorSettings(0, bIsInteractive);
            clone.Color = Color;
            clone.name = name;
            clone.xAxis = xAxis;
            clone.drawPosition = drawPosition;
            clone.penWidth = penWidth;
            clone.connectionlineStyle = connectionlineStyle;
            clone.bConnectCursor = bConnectCursor;

            clone.bEnableTop = bEnableTop;
            clone.topCursorStyle = topCursorStyle;
            clone.topCursorSize = topCursorSize;
            clone.topCursorBitmapPath = topCursorBitmapPath;
            clone.topCursorOffset = topCursorOffset;
            clone.topCursorPosition = topCursorPosition.Clone();
            clone.DefaultTopBitmap = DefaultTopBitmap.Clone() as Bitmap;

            clone.bEnableBot = bEnableBot;
            clone.botCursorStyle = botCursorStyle;
            clone.botCursorSize = botCursorSize;
            clone.botCursorBitmapPath = botCursorBitmapPath;
            clone.botCursorOffset = botCursorOffset;
            clone.botCursorPosition = botCursorPosition.Clone();
            clone.DefaultBottomBitmap = DefaultBottomBitmap.Clone() as Bitmap;
            clone.IsInteractive = this.IsInteractive;
            return clone;
        }


        /// <summary>
        /// Init sets a numbered default name first; it is then replaced by a name AcManager finds
        /// still available within acSettings for this item type and PQU flag.
        /// </summary>
        public ItemCursorSettings(AcSettings acSettings, bool bPQU)
        {
            Init(0, bPQU);

            name = AcManager.GetAvailableName(acSettings, typeof(ItemCursor), bPQU);
        }

        public ItemCursorSettings(int number, bool bPQU)
        {
            Init(number, bPQU);
        }

        /// <summary>
        /// Defaults: red, draw position 200, x axis 0, solid connecting line of width 1, and both
        /// cursors enabled as size-10 triangles with offset 0 and position default 0.0. Each
        /// instance gets its own copy of Manager.DefaultImage for each bitmap.
        /// </summary>
        private void Init(int number, bool bPQU)
        {
            IsInteractive = bPQU;

            // The last argument is fixed to false here, whatever bPQU is.
            name = AcManager.GetInitialName(typeof(ItemCursor), number, false);
            Color = Color.Red;
            drawPosition = 200;
            xAxis = 0;

            penWidth = 1;
            connectionlineStyle = DashStyleExtended.Solid;
            bConnectCursor = true;

            bEnableTop = true;
            topCursorStyle = CursorStyle.Triangle;
            topCursorSize = 10;
            topCursorBitmapPath = string.Empty;
            topCursorOffset = 0;
            topCursorPosition = new DynValueSettings(0.0);
            defTopBitmap = Manager.DefaultImage.Clone() as Bitmap;

            bEnableBot = true;
            botCursorStyle = CursorStyle.Triangle;
            botCursorSize = 10;
            botCursorBitmapPath = string.Empty;
            botCursorOffset = 0;
            botCursorPosition = new DynValueSettings(0.0);
            defBotBitmap = Manager.DefaultImage.Clone() as Bitmap;
        }

        /// <summary>
        /// The control receives this instance itself, so edits on the page change these settings
        /// directly.
        /// </summary>
        public DynamicViewPropertiesNode CreatePropertiesNode(IViewHost3 host, ManagerSettings managerSettings, bool bLicensed, bool bPQUView, bool bPQUItem)
        {
            return new DynamicViewPropertiesNode(
                FDPropertiesForm.GetItemName(this),
                Properties.Resources.cursor_1,
                () => new FlexibleDiagram.Settings.ControlCursor(managerSettings, this, host, bPQUView), false);
        }

        /// <summary>
        /// Enums are written as ints, and the line style goes under "connlineStyle". Only bitmap
        /// paths are written here; the default bitmaps themselves are not.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // IsInteractive is stored under the element name "IsPQU"; LoadFromXml reads it back
            // from the same element.
            XmlHelper.AddElement(xmlOut, "IsPQU", IsInteractive);

            XmlHelper.AddElement(xmlOut, "Color", Color);
            XmlHelper.AddElement(xmlOut, "drawPosition", drawPosition);
            XmlHelper.AddElement(xmlOut, "name", name);
            XmlHelper.AddElement(xmlOut, "xAxis", xAxis);

            XmlHelper.AddElement(xmlOut, "enableTop", bEnableTop);
            XmlHelper.AddElement(xmlOut, "topCursorStyle", (int)topCursorStyle);
            XmlHelper.AddElement(xmlOut, "topCursorSize", topCursorSize);
            XmlHelper.AddElement(xmlOut, "topCursorBitmapPath", topCursorBitmapPath);
            XmlHelper.AddElement(xmlOut, "topCursorOffset", topCursorOffset);
            // Each position is saved as two elements, its channel id and its default value.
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
        /// Missing elements keep the values Init gave for the number and PQU flag. The viewhost
        /// must be non-null, because GetService is called on it.
        /// </summary>
        public static ItemCursorSettings LoadFromXml(IViewHost3 viewhost, XmlNode node, int number)
        {
            bool pqu = XmlHelper.LoadElementBool(node, "IsPQU", false);

            ItemCursorSettings item = new ItemCursorSettings(number, pqu);
            item.IsInteractive = pqu;
            // An absent color gives Color.Empty rather than Init's red.
            item.Color = XmlHelper.LoadElementColor(node, "Color", Color.Empty);
            item.drawPosition = XmlHelper.LoadElementInt(node, "drawPosition", item.drawPosition);
            item.name = XmlHelper.LoadElementString(node, "name", item.name);
            item.xAxis = XmlHelper.LoadElementInt(node, "xAxis", item.xAxis);

            item.bEnableTop = XmlHelper.LoadElementBool(node, "enableTop", item.bEnableTop);
            // The int is cast without a range check, so an unknown number stays as an undefined
            // CursorStyle value.
            item.topCursorStyle = (CursorStyle)XmlHelper.LoadElementInt(node, "topCursorStyle", (int)item.topCursorStyle);
            item.topCursorSize = XmlHelper.LoadElementInt(node, "topCursorSize", item.topCursorSize);
            item.topCursorBitmapPath = XmlHelper.LoadElementString(node, "topCursorBitmapPath", item.topCursorBitmapPath);
            item.topCursorOffset = XmlHelper.LoadElementInt(node, "topCursorOffset", item.topCursorOffset);
            // These set fields on the position object Init created, not on a new one.
            item.topCursorPosition.ChannelId = XmlHelper.LoadElementString(node, "topCursorPositionID", item.topCursorPosition.ChannelId);
            item.topCursorPosition.DefaultValue = XmlHelper.LoadElementDouble(node, "topCursorPositionDefaultValue", item.topCursorPosition.DefaultValue);
            
            item.bEnableBot = XmlHelper.LoadElementBool(node, "enableBot", item.bEnableBot);
            item.botCursorStyle = (CursorStyle)XmlHelper.LoadElementInt(node, "botCursorStyle", (int)item.botCursorStyle);
            item.botCursorSize = XmlHelper.LoadElementInt(node, "botCursorSize", item.botCursorSize);
            item.botCursorBitmapPath = XmlHelper.LoadElementString(node, "botCursorBitmapPath", item.botCursorBitmapPath);
            item.botCursorOffset = XmlHelper.LoadElementInt(node, "botCursorOffset", item.botCursorOffset);
            item.botCursorPosition.ChannelId = XmlHelper.LoadElementString(node, "botCursorPositionID", item.botCursorPosition.ChannelId);
            item.botCursorPosition.DefaultValue = XmlHelper.LoadElementDouble(node, "botCursorPositionDefaultValue", item.botCursorPosition.DefaultValue);

            item.penWidth = XmlHelper.LoadElementInt(node, "penWidth", item.penWidth);

            // The "connectionlineStyle" element takes priority when it holds 0 or 1: 1 gives Dash
            // even if "connlineStyle" says otherwise. When it is absent (-1) or holds any other
            // value, "connlineStyle" is read instead, with 0 as its default.
            int connectionlineStyle = XmlHelper.LoadElementInt(node, "connectionlineStyle", -1);
            if (connectionlineStyle == 0)
                item.connectionlineStyle = DashStyleExtended.Solid;
            else if (connectionlineStyle == 1)
                item.connectionlineStyle = DashStyleExtended.Dash;
            else
                item.connectionlineStyle = (DashStyleExtended)XmlHelper.LoadElementInt(node, "connlineStyle", 0);

            item.bConnectCursor = XmlHelper.LoadElementBool(node, "bConnectCursor", item.bConnectCursor);

            // This reads the same element as the first line, so the value does not change.
            item.IsInteractive = XmlHelper.LoadElementBool(node, "IsPQU", false);

            // If the cursor bitmaps are embedded, load them from the XML
            var bmp = XmlHelper.LoadElementImage(node, "TopCursorBmp", null) as Bitmap;
            // An embedded image replaces the default copy from Init, which is disposed first.
            if (bmp != null)
            {
                if (item.DefaultTopBitmap != null)
                    item.DefaultTopBitmap.Dispose();
                item.DefaultTopBitmap = bmp;
            }

            
            bmp = XmlHelper.LoadElementImage(node, "BottomCursorBmp", null) as Bitmap;
            if (bmp != null)
            {
                if (item.DefaultBottomBitmap != null)
                    item.DefaultBottomBitmap.Dispose();
                item.DefaultBottomBitmap = bmp;
            }

            //try to load image via provider
            var backupStorage = viewhost.GetService(typeof(ILayoutFileBackupStorage)) as ILayoutFileBackupStorage;
            // Without the backup storage service, the item keeps its embedded or default bitmaps.
            if (backupStorage == null) return item;

            string imagePath = XmlHelper.LoadElementString(node, "TopImagePath", null);
            if (imagePath != null)
            {
                // The callback may run after this method has returned, so a caller can see the
                // bitmap change later. Decoding errors are swallowed, and the current bitmap then
                // stays in place.
                backupStorage.LoadAsync(imagePath, (stream, isFromFile) =>
                {
                    try
                    {
                        item.DefaultTopBitmap = new Bitmap(Image.FromStream(stream));
                    }
                    catch (Exception){}
                });
            }
            
            // Same lookup for the bottom cursor; the element name is set again before the second
            // request.
            imagePath = XmlHelper.LoadElementString(node, "BottomImagePath", null);
            if (imagePath != null)
            {
                backupStorage.LoadAsync(imagePath, (stream, isFromFile) =>
                {
                    try
                    {
                        item.DefaultBottomBitmap = new Bitmap(Image.FromStream(stream));
                    }
                    catch (Exception){}
                });
            }

            return item;
        }

        /// <summary>
        /// Sets Color from a pool index stored in "colorIndex", defaulting to 0. For example, index
        /// 2 with a pool of five colors takes colorPool[2]. With an index of 5 or more, or an empty
        /// pool, the current color is kept.
        /// </summary>
        public void EnsureCompatibility(XmlNode node, Color[] colorPool)
        {
            int index = XmlHelper.LoadElementInt(node, "colorIndex", 0);
            if (index < colorPool.Length)
                Color = colorPool[index];
        }

        #region Members       

        Color color;
        bool bEnableTop;
        CursorStyle topCursorStyle;
        int topCursorSize;
        string topCursorBitmapPath;
        int topCursorOffset;
        /// <summary>
        /// Holds a channel id and a fallback default value, which SaveToXml and LoadFromXml handle
        /// as two separate elements.
        /// </summary>
        DynValueSettings topCursorPosition;
        /// <summary>
        /// Each instance owns its own bitmap copies; LoadFromXml disposes the old one before
        /// replacing it with an embedded image.
        /// </summary>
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

        bool bIsInteractive;

        #endregion
    }


}
