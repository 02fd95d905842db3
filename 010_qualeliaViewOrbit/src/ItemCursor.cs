/*
 * Draws a chart marker made of a top cap and a bottom cap, each placed along an X axis by a value
 * that can be bound to a channel, optionally joined by a solid or dashed line. The constructor
 * loads the cap bitmaps, binds both positions through the view's provider and builds the brush and
 * pens; ApplySettings later rebuilds only the pieces whose settings changed and asks for a chart
 * redraw. AdvanceTime updates both positions and invalidates the chart, and Paint then draws on
 * the last plane only, connection line first so the caps are drawn over it. SaveToXml writes the
 * cap images as backup attachments named by their SHA-1 hash, followed by the settings, and
 * Dispose unbinds the positions and releases the drawing objects.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Security.Cryptography;

using qualelia.View.Utility;
using qualelia.Client.View;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// The brush and both pens are owned by this item and are replaced only through
    /// UpdateBrushesAndPens, which disposes the old ones first.
    /// </summary>
    class ItemCursor : IItem, IDisposable
    {
        #region Member Variables
        /// <summary>
        /// Owner that supplies the view provider, the axes, the layout and the chart; every binding
        /// and drawing step goes through it.
        /// </summary>
        Manager manager;
            ItemCursorSettings settings;
            /// <summary>
            /// Cap positions in X-axis units; bound in the constructor and rebound in ApplySettings
            /// only when their configuration changes.
            /// </summary>
            DynValue topCursorDynPos = null;
            DynValue botCursorDynPos = null;
            /// <summary>
            /// Cap images, loaded from the configured file or taken from the settings' default
            /// bitmaps when that fails.
            /// </summary>
            Image topImage = null;
            Image bottomImage = null;
            Pen cursorPen = null;
            Pen dashedPen = null;
            /// <summary>
            /// The dash pattern is assigned to dashedPen before each connection line is drawn; GDI+
            /// reads the values as multiples of the pen width.
            /// </summary>
            float[] dashValues = { 8, 2, 8, 2 };
            SolidBrush brush = null;

            //provide triangles & rectangles
            Point triangleLeft;
            Point triangleRight;
            Point triangleBottom;
            Point triangleTop;
            Point rectangleTopLeft;
            Point rectangleTopRight;
            Point rectangleBottomLeft;
            Point rectangleBottomRight;
            /// <summary>
            /// End points of the connection line, recomputed on every DrawConnectionLine call.
            /// </summary>
            Point top;
            Point bottom;
            //caps for top & bottom position of cursor
            Point[] topCap;
            Point[] bottomCap;
            /// <summary>
            /// Pixel coordinate of the cap being drawn, set at the start of each Draw*Cursor call;
            /// when BaseAlign is not Bottom it is used as the vertical coordinate.
            /// </summary>
            int xPos;
        #endregion

        #region Constructor
        /// <summary>
        /// settings must be assigned before UpdateBitmaps, which reads the bitmap paths;
        /// UpdateBrushesAndPens with both flags true creates the brush before the pens that are
        /// built from it.
        /// </summary>
        public ItemCursor(Manager manager, ItemCursorSettings settings)
        {
            this.manager = manager;
            this.settings = settings;
            UpdateBitmaps(true, true);
            topCursorDynPos = new DynValue();
            botCursorDynPos = new DynValue();
            topCursorDynPos.ApplyConfiguration(settings.TopCursorPosition, manager.View.Provider, null);							
            botCursorDynPos.ApplyConfiguration(settings.BotCursorPosition, manager.View.Provider, null);
            UpdateBrushesAndPens(true, true);
        }

        /// <summary>
        /// Each flag reloads one cap: the image is cleared, read from the configured path if that
        /// names an existing file, and otherwise set to the settings' default bitmap. An exception
        /// from Image.FromFile is caught and also leads to the default, so an unreadable file never
        /// stops construction or ApplySettings.
        /// </summary>
        void UpdateBitmaps(bool bUpdateTop, bool bUpdateBottom)
        {
            if (bUpdateTop)
            {
                topImage = null;
                if (!string.IsNullOrEmpty(settings.TopCursorBitmapPath) && System.IO.File.Exists(settings.TopCursorBitmapPath))
                {
                    try
                    {
                        topImage = Image.FromFile(settings.TopCursorBitmapPath);
                    }
                    catch (Exception) { }                    
                }
                if (topImage == null)
                {
                    topImage = settings.DefaultTopBitmap;
                }
            }
            if (bUpdateBottom)
            {
                bottomImage = null;
                if (!string.IsNullOrEmpty(settings.BotCursorBitmapPath) && System.IO.File.Exists(settings.BotCursorBitmapPath))
                {
                    try
                    {
                        bottomImage = Image.FromFile(settings.BotCursorBitmapPath);
                    }
                    catch (Exception) { }
                }
                if (bottomImage == null)
                {
                    bottomImage = settings.DefaultBottomBitmap;
                }
            }
        }
        /// <summary>
        /// The brush is rebuilt only on a color change, but both pens are rebuilt on either change
        /// because they take their color from the brush; so the brush must already exist when a
        /// width change alone rebuilds the pens.
        /// </summary>
        void UpdateBrushesAndPens(bool bColorChange, bool bPenWidthChange)
        {
            if (bColorChange)
            {
                if (brush != null)
                    brush.Dispose();
                brush = new SolidBrush(settings.Color);
            }
			if(bColorChange || bPenWidthChange)
            {
                if (cursorPen != null)
                    cursorPen.Dispose();
                if (dashedPen != null)
                    dashedPen.Dispose();
                cursorPen = new Pen(brush, settings.PenWidth);
                dashedPen = new Pen(brush, settings.PenWidth);
            }
        }
        #endregion

        #region IItem
        /// <summary>
        /// Static field, read from the project resources when the class is first used.
        /// </summary>
        static public string InitialName = Properties.Resources.Marker;
        
        /// <summary>
        /// Keeps a clone of newSettings and refreshes each resource only when its own setting
        /// differs from the previous one. For example, changing only PenWidth from 1 to 2 rebuilds
        /// both pens, keeps the brush, bitmaps and bindings, and still sets invalidateChart.
        /// </summary>
        public void ApplySettings(ItemCursorSettings newSettings, SettingsActions actions)
        {
            // The previous settings are held only to compare each field against the new ones.
            ItemCursorSettings old = settings;
            settings = (ItemCursorSettings)newSettings.Clone();

            bool bTopImageChanged = old.TopCursorBitmapPath != newSettings.TopCursorBitmapPath;
            bool bBotImageChanged = old.BotCursorBitmapPath != newSettings.BotCursorBitmapPath;
            // UpdateBitmaps reads from settings, which already holds the new paths at this point.
            UpdateBitmaps(bTopImageChanged, bBotImageChanged);

            // An unchanged binding is left in place; only a binding whose configuration differs
            // according to EqualsNotOverride is applied again.
            bool bTopChannelChanged = !old.TopCursorPosition.EqualsNotOverride(settings.TopCursorPosition);
            bool bBotChannelChanged = !old.BotCursorPosition.EqualsNotOverride(settings.BotCursorPosition);
            if (bTopChannelChanged)
                topCursorDynPos.ApplyConfiguration(settings.TopCursorPosition, manager.View.Provider, null);
            if (bBotChannelChanged)
                botCursorDynPos.ApplyConfiguration(settings.BotCursorPosition, manager.View.Provider, null);
			
			bool bColorChanged = old.Color != settings.Color;
            bool bPenWidthChanged = old.PenWidth != settings.PenWidth;
            UpdateBrushesAndPens(bColorChanged, bPenWidthChanged);

            // Any change sets invalidateChart; with no change the flag is left as the caller set
            // it.
            if (bTopImageChanged || bBotImageChanged || bTopChannelChanged || bBotChannelChanged || bColorChanged || bPenWidthChanged)
                actions.invalidateChart = true;
        }

        /// <summary>
        /// Returns a clone of the current settings rather than the instance this item draws with.
        /// </summary>
        public ItemCursorSettings CreateSettings()
        {
            return (ItemCursorSettings)settings.Clone();
        }

        public Manager Manager
        {
            get { return manager; }
        }

        /// <summary>
        /// Fixed at 0; values passed to the setter are ignored.
        /// </summary>
        public int ColorIndex
        {
            get{ return 0; }
            set{}
        }

        public int DrawPosition
        {
            get { return settings.DrawPosition; }
        }

        public string Name
        {
            get { return settings.Name; }
        }

        /// <summary>
        /// XAxis and YAxis write straight into the held settings, without rebuilding anything or
        /// invalidating the chart.
        /// </summary>
        public int XAxis
        {
            get { return settings.XAxis; }
            set { settings.XAxis = value; }
        }

        public int YAxis
        {
            get { return settings.YAxis; }
            set { settings.YAxis = value; }
        }

        public bool LicenseRequired
        {
            get { return false; }
        }

        /// <summary>
        /// Every instance returns the same resource icon.
        /// </summary>
        public Bitmap Bitmap
        {
            get { return Properties.Resources.cursor_1; }
        }

        public cytaRio.Shared.ProfileBaseType ProfileType
        {
            get { return cytaRio.Shared.ProfileBaseType.Analyzed; }
        }

        /// <summary>
        /// Always true, so the check at the start of DoPaint never returns early.
        /// </summary>
        public bool IsActive()
        {
            return true;
        }

        /// <summary>
        /// Draws only when zIndex is PlaneCount - 1 or higher; with PlaneCount 3, calls with zIndex
        /// 0 and 1 return and zIndex 2 draws.
        /// </summary>
        public void Paint(Graphics gfx, int zIndex)
        {
            if (zIndex < manager.LayoutManager.PlaneCount - 1)
                return;
            DoPaint(gfx);
        }
        /// <summary>
        /// Writes a Cursor element; the image path elements appear only when the host offers
        /// ILayoutFileBackupStorage, and the settings follow them inside the same element. Both
        /// services are looked up with "as", so a service the host lacks is null.
        /// </summary>
        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Cursor");

            ILayoutFileBackupStorage backupStorage = viewHost.GetService(typeof(ILayoutFileBackupStorage)) as ILayoutFileBackupStorage;
            ILayoutFileBackupSaving backupSaving = viewHost.GetService(typeof(ILayoutFileBackupSaving)) as ILayoutFileBackupSaving;
            if (backupStorage != null)
            {
                if (topImage != null)
                {
                    //add topImage as attachment
                    string fileName = SaveImage(backupSaving, backupStorage, topImage);
                    XmlHelper.AddElement(xmlOut, "TopImagePath", fileName);
                }
                if (bottomImage != null)
                {
                    //add bottomImage as attachment
                    string fileName = SaveImage(backupSaving, backupStorage, bottomImage);
                    XmlHelper.AddElement(xmlOut, "BottomImagePath", fileName);
                }
            }
            settings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Encodes the image as PNG in memory, names the bytes by their SHA-1 hash, stores them
        /// under that name, registers the name for backup and returns it so SaveToXml can write it
        /// as the image path.
        /// </summary>
        private string SaveImage(ILayoutFileBackupSaving backupSaving, ILayoutFileBackupStorage backupStorage, Image image)
        {
            // the image could change when the document is changed, so we save it as an attachment
            using (System.IO.MemoryStream str = new System.IO.MemoryStream())
            {
                image.Save(str, ImageFormat.Png);
                byte[] backupBuffer = str.GetBuffer();
                var sha1 = System.Security.Cryptography.SHA1.Create();
                // SHA-1 yields 20 bytes, so the name is 59 characters: 40 hex digits joined by 19
                // hyphens.
                string fileName = BitConverter.ToString(sha1.ComputeHash(backupBuffer));
                backupStorage.AddBackup(fileName, backupBuffer);
                backupSaving.BackupFile(fileName);
                return fileName;
            }
        }

        /// <summary>
        /// Both positions are updated for x before the chart is invalidated, so the next Paint uses
        /// the new values.
        /// </summary>
        public void AdvanceTime(long x)
        {
            topCursorDynPos.UpdateValue(x);
            botCursorDynPos.UpdateValue(x);
            manager.Chart.Invalidate();
        }

        /// <summary>
        /// Appends only non-empty channel ids; the list is not cleared first and nothing is
        /// deduplicated, so a channel used by both caps is added twice.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if(!string.IsNullOrEmpty(topCursorDynPos.ChannelId))
                channels.Add(topCursorDynPos.ChannelId);
            if(!string.IsNullOrEmpty(botCursorDynPos.ChannelId))
                channels.Add(botCursorDynPos.ChannelId);
        }
		
		/// <summary>
		/// This item does nothing for this call.
		/// </summary>
		public void ThrowAwayUnnecessaryData(int nrPlanes)
        { }

        /// <summary>
        /// Unbinds both positions from the view provider, then disposes every image, brush and pen
        /// that is not null.
        /// </summary>
        public void Dispose()
        {
            topCursorDynPos.Remove(manager.View.Provider);
            botCursorDynPos.Remove(manager.View.Provider);
            if (topImage != null)
                topImage.Dispose();
            if (bottomImage != null)
                bottomImage.Dispose();
            if (brush != null)
                brush.Dispose();
            if (cursorPen != null)
                cursorPen.Dispose();
            if (dashedPen != null)
                dashedPen.Dispose();
        }
        #endregion

        #region Private functions
        private void DoPaint(Graphics gfx)
        {
            if (!IsActive())
                return;

            if (settings.ConnectCursor) //draw connection line first so cursors are in front
            {
                if (settings.EnableBotCursor || settings.EnableTopCursor)
                    //only draw connection line if at least one cursor should be drawn
                    DrawConnectionLine(gfx);
            }
            // The top cap is drawn before the bottom cap; each depends only on its own enable
            // flag.
            if (settings.EnableTopCursor)
                DrawTopCursor(gfx);
            if (settings.EnableBotCursor)
                DrawBottomCursor(gfx);
        }

        /// <summary>
        /// Maps the top position to a pixel on the selected X axis. With BaseAlign Bottom the cap
        /// sits TopCursorOffset pixels below the top edge and extends TopCursorSize further down;
        /// otherwise X and Y are swapped. Example: xPos 100, size 10, offset 4 gives the triangle
        /// (95,4), (105,4), (100,14) pointing down.
        /// </summary>
        private void DrawTopCursor(Graphics gfx)
        {
            xPos = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue);

            if (manager.LayoutManager.BaseAlign == LayoutBaseAlign.Bottom)
            {
                //draw style triangle
                if (settings.TopCursorStyle == CursorStyle.Triangle)
                {
                    // TopCursorSize / 2 is integer division, so an odd size 11 gives a base 10
                    // pixels wide.
                    triangleLeft = new Point(xPos - settings.TopCursorSize / 2, settings.TopCursorOffset);
                    triangleRight = new Point(xPos + settings.TopCursorSize / 2, settings.TopCursorOffset);
                    triangleBottom = new Point(xPos, settings.TopCursorOffset + settings.TopCursorSize);

                    topCap= new Point[] {triangleLeft, triangleRight, triangleBottom};
                    gfx.FillPolygon(brush, topCap);

                }

                //draw style rectangle
                else if (settings.TopCursorStyle == CursorStyle.Rectangle)
                {
                    rectangleTopLeft = new Point(xPos - settings.TopCursorSize / 2, settings.TopCursorOffset);
                    rectangleTopRight = new Point(xPos + settings.TopCursorSize / 2, settings.TopCursorOffset);
                    rectangleBottomLeft = new Point(xPos - settings.TopCursorSize / 2, settings.TopCursorOffset + settings.TopCursorSize);
                    rectangleBottomRight = new Point(xPos + settings.TopCursorSize / 2, settings.TopCursorOffset + settings.TopCursorSize);
                    
                    topCap = new Point[] { rectangleTopLeft, rectangleTopRight, rectangleBottomRight, rectangleBottomLeft};
                    gfx.FillPolygon(brush, topCap);
                }

                //draw style image: (if valid)
                else if (settings.TopCursorStyle == CursorStyle.Bitmap && topImage != null)
                {
                    // The bitmap is centered on xPos with its top edge at the offset, drawn at its
                    // own size.
                    rectangleTopLeft = new Point(xPos - topImage.Width / 2, settings.TopCursorOffset);
                    gfx.DrawImage(topImage, rectangleTopLeft);
                }
            }
            else
            {
                //draw style triangle
                if (settings.TopCursorStyle == CursorStyle.Triangle)
                {
                    // Same shapes with X and Y swapped: the cap sits TopCursorOffset pixels from
                    // the left edge and points right, and the axis position is the vertical
                    // coordinate.
                    triangleLeft = new Point(settings.TopCursorOffset, xPos - settings.TopCursorSize / 2);
                    triangleRight = new Point(settings.TopCursorOffset, xPos + settings.TopCursorSize / 2);
                    triangleBottom = new Point(settings.TopCursorOffset + settings.TopCursorSize, xPos);

                    topCap= new Point[] {triangleLeft, triangleRight, triangleBottom};
                    gfx.FillPolygon(brush, topCap);
                }

                //draw style rectangle
                else if (settings.TopCursorStyle == CursorStyle.Rectangle)
                {
                    rectangleTopLeft = new Point(settings.TopCursorOffset, xPos - settings.TopCursorSize / 2);
                    rectangleTopRight = new Point(settings.TopCursorOffset, xPos + settings.TopCursorSize / 2);
                    rectangleBottomLeft = new Point(settings.TopCursorOffset + settings.TopCursorSize, xPos - settings.TopCursorSize / 2);
                    rectangleBottomRight = new Point(settings.TopCursorOffset + settings.TopCursorSize, xPos + settings.TopCursorSize / 2);
                    
                    topCap = new Point[] { rectangleTopLeft, rectangleTopRight, rectangleBottomRight, rectangleBottomLeft};
                    gfx.FillPolygon(brush, topCap);
                }

                //draw style image: (if valid)
                else if (settings.TopCursorStyle == CursorStyle.Bitmap && topImage != null)
                {
                    rectangleTopLeft = new Point(settings.TopCursorOffset, xPos - topImage.Width / 2);
                    gfx.DrawImage(topImage, rectangleTopLeft);
                }
            }
        }

        /// <summary>
        /// Mirror of DrawTopCursor, measured back from the far edge of the clip region: its height
        /// for BaseAlign Bottom, its width otherwise. Example with height 300, offset 4, size 10,
        /// xPos 100: the triangle has base points (95,296) and (105,296) and tip (100,286),
        /// pointing up.
        /// </summary>
        private void DrawBottomCursor(Graphics gfx)
        {
            xPos = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue);

            if (manager.LayoutManager.BaseAlign == LayoutBaseAlign.Bottom)
            {
                // The far edge is taken from the current clip region of gfx, truncated to whole
                // pixels.
                int plotHeight = (int)gfx.ClipBounds.Height;

                //draw style triangle
                if (settings.BotCursorStyle == CursorStyle.Triangle)
                {
                    triangleLeft = new Point(xPos - settings.BotCursorSize / 2, plotHeight - settings.BotCursorOffset);
                    triangleRight = new Point(xPos + settings.BotCursorSize / 2, plotHeight - settings.BotCursorOffset);
                    triangleTop = new Point(xPos, plotHeight - settings.BotCursorOffset - settings.BotCursorSize);

                    bottomCap = new Point[] { triangleLeft, triangleRight, triangleTop };
                    gfx.FillPolygon(brush, bottomCap);

                }

                //draw style rectangle
                else if (settings.BotCursorStyle == CursorStyle.Rectangle)
                {
                    rectangleTopLeft = new Point(xPos - settings.BotCursorSize / 2, plotHeight - settings.BotCursorOffset);
                    rectangleTopRight = new Point(xPos + settings.BotCursorSize / 2, plotHeight - settings.BotCursorOffset);
                    rectangleBottomLeft = new Point(xPos - settings.BotCursorSize / 2, plotHeight - settings.BotCursorOffset - settings.BotCursorSize);
                    rectangleBottomRight = new Point(xPos + settings.BotCursorSize / 2, plotHeight - settings.BotCursorOffset - settings.BotCursorSize);
                    
                    bottomCap = new Point[] { rectangleTopLeft, rectangleTopRight, rectangleBottomRight, rectangleBottomLeft};
                    gfx.FillPolygon(brush, bottomCap);
                }

                //draw style image: (if valid)
                else if (settings.BotCursorStyle == CursorStyle.Bitmap && bottomImage != null)
                {
                    // The image's bottom edge lands on the offset line: its top is plotHeight -
                    // offset - image height, e.g. 300 - 4 - 16 = 280.
                    rectangleTopLeft = new Point(xPos - bottomImage.Width / 2, (plotHeight - settings.BotCursorOffset - bottomImage.Height));
                    gfx.DrawImage(bottomImage, rectangleTopLeft);
                }
            }
            else
            {
                int plotWidth = (int)gfx.ClipBounds.Width;
                //draw triangle
                if (settings.BotCursorStyle == CursorStyle.Triangle)
                {
                    triangleLeft = new Point(plotWidth - settings.BotCursorOffset, xPos - settings.BotCursorSize / 2);
                    triangleRight = new Point(plotWidth - settings.BotCursorOffset, xPos + settings.BotCursorSize / 2);
                    triangleTop = new Point(plotWidth - settings.BotCursorOffset - settings.BotCursorSize, xPos);

                    bottomCap = new Point[] { triangleLeft, triangleRight, triangleTop };
                    gfx.FillPolygon(brush, bottomCap);

                }

                //draw rectangle
                else if (settings.BotCursorStyle == CursorStyle.Rectangle)
                {
                    rectangleTopLeft = new Point(plotWidth - settings.BotCursorOffset, xPos - settings.BotCursorSize / 2);
                    rectangleTopRight = new Point(plotWidth - settings.BotCursorOffset, xPos + settings.BotCursorSize / 2);
                    rectangleBottomLeft = new Point(plotWidth - settings.BotCursorOffset - settings.BotCursorSize, xPos - settings.BotCursorSize / 2);
                    rectangleBottomRight = new Point(plotWidth - settings.BotCursorOffset- settings.BotCursorSize, xPos + settings.BotCursorSize / 2);
                    
                    bottomCap = new Point[] { rectangleTopLeft, rectangleTopRight, rectangleBottomRight, rectangleBottomLeft};
                    gfx.FillPolygon(brush, bottomCap);
                }

                //draw image: (if valid)
                else if (settings.BotCursorStyle == CursorStyle.Bitmap && bottomImage != null)
                {
                    // Height steps back from the right edge and Width centers on xPos, so the
                    // bitmap is drawn unrotated even though the layout is turned.
                    rectangleTopLeft = new Point(plotWidth - settings.BotCursorOffset - bottomImage.Height, xPos - bottomImage.Width / 2);
                    gfx.DrawImage(bottomImage, rectangleTopLeft);
                }
            }
        }
        /// <summary>
        /// Draws one line between the inner tips of the caps; if the two positions differ the line
        /// is diagonal. When only one cap is enabled, the line runs from that cap to the opposite
        /// edge of the clip region. Only Solid and Dash draw; any other ConnectionlineStyle leaves
        /// the line out. Positions are transformed again here, so the line matches the caps drawn
        /// after it.
        /// </summary>
        private void DrawConnectionLine(Graphics gfx)
        {
            // Assigned on every call because UpdateBrushesAndPens may have replaced dashedPen with
            // a new pen that has no pattern.
            dashedPen.DashPattern = dashValues;
            if (manager.LayoutManager.BaseAlign == LayoutBaseAlign.Bottom) {
                //both cursors:
                if (settings.EnableTopCursor && settings.EnableBotCursor) {
                    // Runs from the top cap's tip (offset + size) to the bottom cap's tip; with
                    // offsets 4, sizes 10 and height 300 that is y 14 to y 286.
                    top = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue),settings.TopCursorOffset + settings.TopCursorSize);
                    bottom = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue), (int)gfx.ClipBounds.Height - settings.BotCursorOffset - settings.BotCursorSize);
                    if (settings.ConnectionlineStyle == DashStyleExtended.Solid)
                        gfx.DrawLine(cursorPen, top, bottom);
                    else
                        if (settings.ConnectionlineStyle == DashStyleExtended.Dash)
                            gfx.DrawLine(dashedPen, top, bottom);
                }
                //only top cursor
                else if (settings.EnableTopCursor && (!settings.EnableBotCursor)) {
                    // With only the top cap, both ends use the top position and the line reaches
                    // the bottom of the clip region.
                    top = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue), settings.TopCursorOffset + settings.TopCursorSize);
                    bottom = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue), (int)gfx.ClipBounds.Height);
                    if (settings.ConnectionlineStyle == DashStyleExtended.Solid)
                        gfx.DrawLine(cursorPen, top, bottom);
                    else
                        if (settings.ConnectionlineStyle == DashStyleExtended.Dash)
                            gfx.DrawLine(dashedPen, top, bottom);
                }
                //Only bottom cursor:
                else if (!settings.EnableTopCursor && settings.EnableBotCursor) {
                    // With only the bottom cap, the line starts at y 0 and both ends use the
                    // bottom position.
                    top = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue), 0);
                    bottom = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue), (int)gfx.ClipBounds.Height - settings.BotCursorOffset - settings.BotCursorSize);
                    if (settings.ConnectionlineStyle == DashStyleExtended.Solid)
                        gfx.DrawLine(cursorPen, top, bottom);
                    else
                        if (settings.ConnectionlineStyle == DashStyleExtended.Dash)
                            gfx.DrawLine(dashedPen, top, bottom);
                }
            }
            else  {
                //both cursors:
                if (settings.EnableTopCursor && settings.EnableBotCursor) {
                    // Coordinates are swapped as in the caps: the line runs horizontally from the
                    // left cap's tip to the right cap's tip.
                    top = new Point(settings.TopCursorOffset + settings.TopCursorSize, manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue));
                    bottom = new Point((int)gfx.ClipBounds.Width - settings.BotCursorOffset - settings.BotCursorSize, manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue));
                    if (settings.ConnectionlineStyle == DashStyleExtended.Solid)
                        gfx.DrawLine(cursorPen, top, bottom);
                    else
                        if (settings.ConnectionlineStyle == DashStyleExtended.Dash)
                            gfx.DrawLine(dashedPen, top, bottom);
                }
                //only top cursor
                else if (settings.EnableTopCursor && (!settings.EnableBotCursor)) {
                    top = new Point(settings.TopCursorOffset + settings.TopCursorSize, manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue));
                    // The line reaches the right edge of the clip region because there is no
                    // bottom cap to stop at.
                    bottom = new Point((int)gfx.ClipBounds.Width, manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue));
                    if (settings.ConnectionlineStyle == DashStyleExtended.Solid)
                        gfx.DrawLine(cursorPen, top, bottom);
                    else
                        if (settings.ConnectionlineStyle == DashStyleExtended.Dash)
                            gfx.DrawLine(dashedPen, top, bottom);
                }
                // Only bottom cursor
                else if (!settings.EnableTopCursor && settings.EnableBotCursor) {
                    // With only the bottom cap, the line starts at the left edge, x 0.
                    top = new Point(0, manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue));
                    bottom = new Point((int)gfx.ClipBounds.Width - settings.BotCursorOffset - settings.BotCursorSize, manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue));
                    if (settings.ConnectionlineStyle == DashStyleExtended.Solid)
                        gfx.DrawLine(cursorPen, top, bottom);
                    else
                        if (settings.ConnectionlineStyle == DashStyleExtended.Dash)
                            gfx.DrawLine(dashedPen, top, bottom);
                }
            }
        }
        #endregion
    }
}
