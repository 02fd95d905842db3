/*
 * Draws a configurable marker on the chart: a cap at the top edge, a cap at the bottom edge and an
 * optional connecting line, each placed at an axis value that two DynValue objects track from data
 * channels. The constructor and ApplySettings turn the current ItemCursorSettings into cached
 * images, a brush and two pens. AdvanceTime feeds new channel data into the DynValues and
 * invalidates the chart, and the next Paint reads their CurrentValue, converts it to pixels
 * through the X axis scale and draws. BaseAlign decides orientation: in Trend mode the axis runs
 * horizontally and caps sit on the top and bottom edges; otherwise coordinates are swapped and
 * caps sit on the left and right edges. SaveToXml puts the cached images in the layout backup
 * storage under hash names before writing the settings, and Dispose releases the channel bindings
 * and the GDI objects.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using qualelia.Client.View;
using qualelia.View.Utility;
	
namespace FlexibleDiagram 
{
    class ItemCursor : IItem
    {
        #region stuff for handling channels

        /// <summary>
        /// Axis values of the top and bottom caps. Each is configured from a settings description
        /// against the view's provider, exposes the channel it follows and holds the latest value
        /// in CurrentValue.
        /// </summary>
        private qualelia.View.Utility.DynValue topCursorDynPos, botCursorDynPos;
        #endregion

        private Manager manager;
        /// <summary>
        /// Private clone of the settings. ApplySettings replaces it and compares against the old
        /// copy to decide what to rebuild, and the XAxis and YAxis setters write into it directly.
        /// </summary>
        private ItemCursorSettings settings;

        /// <summary>
        /// Default display name taken from the resource strings; static, so it is shared by all
        /// cursors.
        /// </summary>
        public static string InitialName = Properties.Resources.Marker; 

        /// <summary>
        /// Dash pattern assigned to dashedPen before each connection line is drawn; GDI+ reads the
        /// entries as alternating dash and gap lengths scaled by the pen width.
        /// </summary>
        private float[] dashValues = {8, 2, 8, 2};

        //drawing
        private Image topImage;
        /// <summary>
        /// topImage and bottomImage hold either the image loaded from the configured path or the
        /// settings' default bitmap; UpdateBitmaps rebuilds them.
        /// </summary>
        private Image bottomImage;
        /// <summary>
        /// cursorPen and dashedPen share the brush colour and PenWidth; only dashedPen gets the
        /// dash pattern.
        /// </summary>
        private Pen cursorPen;
        private Pen dashedPen;
        private SolidBrush brush;
        /// <summary>
        /// These points and the cap arrays are scratch storage for painting: each drawing method
        /// overwrites the ones it uses before drawing, so they only describe the last shape drawn.
        /// </summary>
        private Point triangleLeft;
        private Point triangleRight;
        private Point triangleBottom;
        private Point triangleTop;
        private Point rectangleTopLeft;
        private Point rectangleTopRight;
        private Point rectangleBottomLeft;
        private Point rectangleBottomRight;
        private Point top;
        private Point bottom;
        private Point[] topCap;
        private Point[] bottomCap;
        /// <summary>
        /// Pixel coordinate along the axis for the cap being drawn, set at the start of
        /// DrawTopCursor and DrawBottomCursor.
        /// </summary>
        private int xPos;

        public ItemCursor(Manager manager, ItemCursorSettings settings)
        {
            this.manager = manager;
            this.settings = settings;

            // Both flags are true so a new cursor always has both images, falling back to the
            // default bitmaps.
            UpdateBitmaps(true, true);
            
            topCursorDynPos = new qualelia.View.Utility.DynValue();
            botCursorDynPos = new qualelia.View.Utility.DynValue();
            // Binds each DynValue to its configured position source through the view's provider;
            // Dispose undoes this with Remove.
            topCursorDynPos.ApplyConfiguration(settings.TopCursorPosition, manager.View.Provider, null);
            botCursorDynPos.ApplyConfiguration(settings.BotCursorPosition, manager.View.Provider, null);
            
            // Both flags are true here because the brush must exist before the pens are built from
            // it.
            UpdateBrushesAndPens(true, true);
        }

        /// <summary>
        /// Reloads only the sides whose flag is set. A side falls back to the settings' default
        /// bitmap when its path is null or empty, when the file does not exist, or when
        /// Image.FromFile throws. The exception is discarded, so a bad file never stops the cursor
        /// from being built.
        /// </summary>
        private void UpdateBitmaps(bool bUpdateTop, bool bUpdateBottom)
        {
            if (bUpdateTop)
            {
                // Reset first so that a failed load ends in the default bitmap rather than the
                // previous image.
                topImage = null;
                if (!string.IsNullOrEmpty(settings.TopCursorBitmapPath) &&
                    File.Exists(settings.TopCursorBitmapPath))
                {
                    try
                    {
                        topImage = Image.FromFile(settings.TopCursorBitmapPath);
                    }
                    catch (Exception) {}
                }

                if (topImage == null)
                {
                    topImage = settings.DefaultTopBitmap;
                }
            }
            
            if (bUpdateBottom)
            {
                bottomImage = null;
                if (!string.IsNullOrEmpty(settings.BotCursorBitmapPath) &&
                    File.Exists(settings.BotCursorBitmapPath))
                {
                    try
                    {
                        bottomImage = Image.FromFile(settings.BotCursorBitmapPath);
                    }
                    catch (Exception) {}
                }

                if (bottomImage == null)
                {
                    bottomImage = settings.DefaultBottomBitmap;
                }
            }
        }

        /// <summary>
        /// The brush is rebuilt only on a colour change. The pens are rebuilt on either change
        /// because they take both the colour, through brush, and the width. The brush is replaced
        /// before the pens are created from it, so a colour change reaches the pens. A width-only
        /// change reuses the existing brush.
        /// </summary>
        private void UpdateBrushesAndPens(bool bColorChange, bool bPenWidthChange)
        {
            if (bColorChange)
            {
                if (brush != null)
                {
                    brush.Dispose();
                }
                brush = new SolidBrush(settings.Color);

            }
            
            if (bColorChange || bPenWidthChange)
            {
                if (cursorPen != null)
                {
                    cursorPen.Dispose();
                }

                if (dashedPen != null)
                {
                    dashedPen.Dispose();
                }

                // Both pens start identical; dashedPen becomes dashed only when DrawConnectionLine
                // sets its DashPattern.
                cursorPen = new Pen(brush, settings.PenWidth);
                dashedPen = new Pen(brush, settings.PenWidth);
            }
        }

        /// <summary>
        /// Stores a clone of newSettings, then compares each relevant value of the old copy with
        /// the new one and refreshes only what changed. Images are reloaded when a path changed,
        /// DynValue bindings when a position changed, and brush and pens when colour or width
        /// changed. actions.invalidateChart is only ever set to true here, never cleared, so flags
        /// raised by other items survive. Example: if only Color changes, images and bindings are
        /// kept, the brush and both pens are rebuilt, and the chart is invalidated.
        /// </summary>
        public void ApplySettings(ItemCursorSettings newSettings, SettingsActions actions)
        {
            ItemCursorSettings oldSettings = this.settings;
            
            // The clone is stored before UpdateBitmaps runs because that method reads the paths
            // from this.settings. Cloning also keeps later edits to the caller's object from
            // reaching this cursor.
            settings = (ItemCursorSettings) newSettings.Clone();

            bool bTopCursorBitmapPathChange = oldSettings.TopCursorBitmapPath != newSettings.TopCursorBitmapPath;
            bool bBotCursorBitmapPathChange = oldSettings.BotCursorBitmapPath != newSettings.BotCursorBitmapPath;

            UpdateBitmaps(bTopCursorBitmapPathChange, bBotCursorBitmapPathChange);

            // Positions are compared with EqualsNotOverride, and a binding is reapplied only when
            // it reports a difference.
            bool bTopPosChange = !oldSettings.TopCursorPosition.EqualsNotOverride(settings.TopCursorPosition);
            if (bTopPosChange)
            {
                topCursorDynPos.ApplyConfiguration(settings.TopCursorPosition, manager.View.Provider, null);
            }

            bool bBotPosChange = !oldSettings.BotCursorPosition.EqualsNotOverride(settings.BotCursorPosition);
            if (bBotPosChange)
            {
                botCursorDynPos.ApplyConfiguration(settings.BotCursorPosition, manager.View.Provider, null);
            }

            bool bColorChange = oldSettings.Color != settings.Color;
            bool bPenWidthChange = oldSettings.PenWidth != settings.PenWidth;
            UpdateBrushesAndPens(bColorChange, bPenWidthChange);

            if (bTopCursorBitmapPathChange
                || bBotCursorBitmapPathChange
                || bTopPosChange
                || bBotPosChange
                || bColorChange
                || bPenWidthChange)
            {
                actions.invalidateChart = true;
            }
        }

        /// <summary>
        /// Returns a clone so callers can edit it and pass it back to ApplySettings, which needs
        /// the untouched current copy to detect changes.
        /// </summary>
        public ItemCursorSettings CreateSettings()
        {
            return (ItemCursorSettings)settings.Clone();
        }
        
        #region IItem Members

        public Manager Manager
        {
            get { return manager; }
        }

        /// <summary>
        /// Always 0; assignments are discarded.
        /// </summary>
        public int ColorIndex
        {
            get { return 0; }
            set { }
        }

        public int DrawPosition
        {
            get { return settings.DrawPosition; }
        }

        public string Name
        {
            get { return settings.Name; }
        }

        public int XAxis
        {
            get { return settings.XAxis; }
            // Writes straight into the stored settings, so the new axis is used on the next paint
            // and in CreateSettings and SaveToXml.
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

        public bool IsInteractive
        {
            get { return settings.IsInteractive; }
        }

        /// <summary>
        /// Non-interactive cursors always draw. Interactive ones draw only when the manager has no
        /// MarkerManager or that manager is Enabled.
        /// </summary>
        public bool IsActive()
        {
            return !IsInteractive || Manager.MarkerManager == null || Manager.MarkerManager.Enabled;
        }
		
        /// <summary>
        /// Draws only on the topmost plane. With PlaneCount 3, zIndex 0 and 1 return and zIndex 2
        /// paints, so the cursor lies over everything drawn on lower planes.
        /// </summary>
        public void Paint(Graphics gfx, int zIndex)
        {
            if (zIndex < manager.LayoutManager.PlaneCount - 1)
            {
                return;
            }

            DoPaint(gfx);
        }

        /// <summary>
        /// The handle-based overload draws nothing; the cursor appears only through the Graphics
        /// overload.
        /// </summary>
        public void Paint(IntPtr hdc, int zIndex)
        {
            //do nothing
        }

        /// <summary>
        /// Images are written only when the host provides a backup storage service. Each image is
        /// stored as PNG under a hash name, and the element records that name. The settings follow
        /// inside the same Cursor element.
        /// </summary>
        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Cursor");

            ILayoutFileBackupStorage layoutFileBackupStorage = viewHost.GetService(typeof(ILayoutFileBackupStorage)) as ILayoutFileBackupStorage;
            ILayoutFileBackupSaving layoutFileBackupSaving = viewHost.GetService(typeof(ILayoutFileBackupSaving)) as ILayoutFileBackupSaving;
            if (layoutFileBackupStorage != null)
            {
                if (topImage != null)
                {
                    string name = SaveImage(layoutFileBackupSaving, layoutFileBackupStorage, topImage);
                    XmlHelper.AddElement(xmlOut, "TopImagePath", name);
                }

                if (bottomImage != null)
                {
                    string name = SaveImage(layoutFileBackupSaving, layoutFileBackupStorage, bottomImage);
                    XmlHelper.AddElement(xmlOut, "BottomImagePath", name);
                }
            }

            settings.SaveToXml(xmlOut);
            
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Encodes the image as PNG in memory, names it with the SHA-1 hash of those bytes, and
        /// hands the bytes to storage before marking the name for saving. BitConverter.ToString
        /// renders the hash as hyphen-separated hex pairs, so identical bytes always give the same
        /// name.
        /// </summary>
        private string SaveImage(ILayoutFileBackupSaving backupSaving, ILayoutFileBackupStorage backupStorage, Image image)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                // GetBuffer returns the stream's internal array without copying; the same array is
                // both hashed and stored.
                byte[] raw = ms.GetBuffer();
                string name = BitConverter.ToString(SHA1.Create().ComputeHash(raw));
                backupStorage.AddBackup(name, raw);
                backupSaving.BackupFile(name);

                return name;
            }
        }

        /// <summary>
        /// Every time tick pushes the new samples into both positions and invalidates the chart, so
        /// the cursor repaints even when neither value moved.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            topCursorDynPos.UpdateValue(advanceInfos);
            botCursorDynPos.UpdateValue(advanceInfos);
            manager.Chart.Invalidate();
        }
		
        /// <summary>
        /// Appends the id of each bound position; a position with a null or empty id is skipped. If
        /// both positions follow the same channel, the id is added twice.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if (!string.IsNullOrEmpty(topCursorDynPos.ChannelId))
            {
                channels.Add(topCursorDynPos.ChannelId);
            }

            if (!string.IsNullOrEmpty(botCursorDynPos.ChannelId))
            {
                channels.Add(botCursorDynPos.ChannelId);
            }
        }
        
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Releases the channel bindings from the provider first, then disposes the images,
            // brush and pens.
            topCursorDynPos.Remove(manager.View.Provider);
            botCursorDynPos.Remove(manager.View.Provider);

            if (topImage != null)
            {
                topImage.Dispose();
            }

            if (bottomImage != null)
            {
                bottomImage.Dispose();
            }

            if (brush != null)
            {
                brush.Dispose();
            }

            if (cursorPen != null)
            {
                cursorPen.Dispose();
            }

            if (dashedPen != null)
            {
                dashedPen.Dispose();
            }
        }

        #endregion

        //----------------------------------------------------------------------
        private void DoPaint(Graphics gfx)
        {
            // An inactive cursor paints nothing, not even the connection line.
            if (!IsActive())
            {
                return;
            }
            // The line is drawn before the caps so they paint over its ends. With both caps
            // disabled, DrawConnectionLine would match none of its branches, hence the inner
            // check.
            if ( settings.ConnectCursor)
            {
                if (settings.EnableBotCursor || settings.EnableTopCursor)
                {
                    DrawConnectionLine(gfx);
                }
            }
            if (settings.EnableTopCursor)
            {
                DrawTopCursor(gfx);
            }
            if (settings.EnableBotCursor)
            {
                DrawBottomCursor(gfx);
            }
        }

        /// <summary>
        /// Converts the top value to a pixel position on the X axis scale, then draws the cap
        /// chosen by TopCursorStyle. In Trend mode the cap starts TopCursorOffset pixels below the
        /// top edge and is centred on xPos. Otherwise x and y swap: the cap starts TopCursorOffset
        /// pixels from the left edge and is centred vertically on xPos. A style with no branch
        /// draws nothing.
        /// </summary>
        private void DrawTopCursor(Graphics gfx)
        {
            // Obtain the transformation of the x-Value into pixel values
            xPos = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue);

            if (manager.LayoutManager.BaseAlign == BaseAlign.Trend)
            {
                if (settings.TopCursorStyle == CursorStyle.Triangle)
                {
                    // Downward-pointing triangle whose width and height are TopCursorSize.
                    // Example: xPos 100, size 10 and offset 5 give corners (95,5) and (105,5) with
                    // the tip at (100,15). Integer division drops a pixel for odd sizes: size 9
                    // gives (96,5) to (104,5).
                    triangleLeft = new Point(xPos - settings.TopCursorSize / 2,
                                             settings.TopCursorOffset);
                    triangleRight = new Point(xPos + settings.TopCursorSize / 2,
                                              settings.TopCursorOffset);
                    triangleBottom = new Point(xPos, settings.TopCursorOffset + settings.TopCursorSize);
                    topCap = new[] {triangleLeft, triangleRight, triangleBottom};

                    gfx.FillPolygon(brush, topCap);
                }
                else if (settings.TopCursorStyle == CursorStyle.Rectangle)
                {
                    // Square with side TopCursorSize, sharing the triangle's top edge and centre.
                    // The corners are listed in order around the edge so that FillPolygon draws a
                    // plain quadrilateral.
                    rectangleTopLeft =
                        new Point(xPos - settings.TopCursorSize / 2,
                                  settings.TopCursorOffset);
                    rectangleTopRight = new Point(xPos + settings.TopCursorSize / 2,
                                                  settings.TopCursorOffset);
                    rectangleBottomLeft = new Point(xPos - settings.TopCursorSize / 2,
                                                    settings.TopCursorOffset + settings.TopCursorSize);
                    rectangleBottomRight = new Point(xPos + settings.TopCursorSize / 2,
                                                     settings.TopCursorOffset + settings.TopCursorSize);
                    topCap = new [] {rectangleTopLeft, rectangleTopRight,
                            rectangleBottomRight,
                            rectangleBottomLeft};

                    gfx.FillPolygon(brush, topCap);
                }
                else if (settings.TopCursorStyle == CursorStyle.Bitmap && topImage != null)
                {
                    // The image is centred on xPos by half its own width, and its top edge sits at
                    // the offset; the image's size is used, not TopCursorSize.
                    rectangleTopLeft = new Point(xPos - topImage.Width / 2, settings.TopCursorOffset);
                    gfx.DrawImage(topImage, rectangleTopLeft);
                }
            }
            else
            {
                if (settings.TopCursorStyle == CursorStyle.Triangle)
                {
                    // Same shape with coordinates swapped, so the triangle points right from x =
                    // TopCursorOffset. Example: xPos 100, size 10 and offset 5 give (5,95),
                    // (5,105) and the tip at (15,100).
                    triangleLeft = new Point(settings.TopCursorOffset, xPos - settings.TopCursorSize / 2);
                    triangleRight = new Point(settings.TopCursorOffset, xPos + settings.TopCursorSize / 2);
                    triangleBottom = new Point(settings.TopCursorOffset + settings.TopCursorSize, xPos);
                    topCap = new Point[] { triangleLeft, triangleRight, triangleBottom };

                    gfx.FillPolygon(brush, topCap);
                }
                else if (settings.TopCursorStyle == CursorStyle.Rectangle)
                {
                    rectangleTopLeft = new Point(settings.TopCursorOffset, xPos - settings.TopCursorSize / 2);
                    rectangleTopRight = new Point(settings.TopCursorOffset, xPos + settings.TopCursorSize / 2);
                    rectangleBottomLeft = new Point(settings.TopCursorOffset + settings.TopCursorSize, xPos - settings.TopCursorSize / 2);
                    rectangleBottomRight = new Point(settings.TopCursorOffset + settings.TopCursorSize, xPos + settings.TopCursorSize / 2);
                    topCap = new Point[] { rectangleTopLeft, rectangleTopRight,
                            rectangleBottomRight,
                            rectangleBottomLeft };

                    gfx.FillPolygon(brush, topCap);
                }
                else if (settings.TopCursorStyle == CursorStyle.Bitmap)
                {
                    // Without an image this branch draws nothing and returns.
                    if (topImage == null)
                    {
                        return;
                    }
                	// The image's left edge sits at the offset, and the image is shifted along the
                	// cursor axis by half its width.
                	rectangleTopLeft = new Point(settings.TopCursorOffset, xPos - topImage.Width / 2);
                    gfx.DrawImage(topImage, rectangleTopLeft);
                }
            }
        }
		
        /// <summary>
        /// Mirror of DrawTopCursor for the opposite edge. Positions are measured back from the clip
        /// bounds, using the height in Trend mode and the width otherwise, so the cap sits
        /// BotCursorOffset pixels inside that edge and points back into the chart.
        /// </summary>
        private void DrawBottomCursor(Graphics gfx)
        {
            // Obtain the transformation of the x-Value into pixel values
            xPos = manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue);

            if (manager.LayoutManager.BaseAlign == BaseAlign.Trend)
            {
                // The edge is taken from the current clip bounds, so the cap follows whatever
                // region the Graphics is clipped to. The cast truncates a fractional height.
                int yVal = (int) gfx.ClipBounds.Height;
                if (settings.BotCursorStyle == CursorStyle.Triangle)
                {
                    // Upward-pointing triangle. Example: clip height 200, xPos 100, size 10 and
                    // offset 5 give a base from (95,195) to (105,195) and the tip at (100,185).
                    triangleLeft = new Point(xPos - settings.BotCursorSize / 2,
                                             yVal - settings.BotCursorOffset);
                    triangleRight = new Point(xPos + settings.BotCursorSize / 2,
                                              yVal - settings.BotCursorOffset);
                    triangleTop = new Point(xPos,
                                            yVal - settings.BotCursorOffset - settings.BotCursorSize);
                    bottomCap = new[] {triangleLeft, triangleRight, triangleTop};
                    gfx.FillPolygon(brush, bottomCap);
                }
                else if (settings.BotCursorStyle == CursorStyle.Rectangle)
                {
                    rectangleTopLeft = new Point(xPos - settings.BotCursorSize / 2, yVal - settings.BotCursorOffset);
                    rectangleTopRight = new Point(xPos + settings.BotCursorSize / 2, yVal - settings.BotCursorOffset);
                    rectangleBottomLeft = new Point(xPos - settings.BotCursorSize / 2, yVal - settings.BotCursorOffset - settings.BotCursorSize);
                    rectangleBottomRight = new Point(xPos + settings.BotCursorSize / 2,
                                                     yVal - settings.BotCursorOffset - settings.BotCursorSize);
                    bottomCap = new [] {rectangleTopLeft, rectangleTopRight,
                            rectangleBottomRight,
                            rectangleBottomLeft};
                    gfx.FillPolygon(brush, bottomCap);
                }
                else if (settings.BotCursorStyle == CursorStyle.Bitmap)
                {
                    if (bottomImage == null)
                    {
                        return;
                    }

                    // The image is centred on xPos, and its own height is subtracted so that its
                    // bottom edge rests at yVal minus the offset.
                    rectangleTopLeft = new Point(xPos - bottomImage.Width / 2, yVal - settings.BotCursorOffset - bottomImage.Height);
                    gfx.DrawImage(bottomImage, rectangleTopLeft);
                }
            }
            else
            {
                // The right edge replaces the bottom edge when the layout is not Trend.
                int xVal = (int) gfx.ClipBounds.Width;
                if (settings.BotCursorStyle == CursorStyle.Triangle)
                {
                    // Left-pointing triangle. Example: clip width 300, xPos 100, size 10 and
                    // offset 5 give a base from (295,95) to (295,105) and the tip at (285,100).
                    triangleLeft = new Point(xVal - settings.BotCursorOffset,
                                             xPos - settings.BotCursorSize / 2);
                    triangleRight = new Point(xVal - settings.BotCursorOffset,
                                              xPos + settings.BotCursorSize / 2);
                    triangleTop = new Point(xVal - settings.BotCursorOffset - settings.BotCursorSize,
                                            xPos);
                    bottomCap = new[] {triangleLeft, triangleRight, triangleTop};
                    gfx.FillPolygon(brush, bottomCap);
                }
                else if (settings.BotCursorStyle == CursorStyle.Rectangle)
                {
                    rectangleTopLeft = new Point(xVal - settings.BotCursorOffset,
                                                 xPos - settings.BotCursorSize / 2);
                    rectangleTopRight = new Point(xVal - settings.BotCursorOffset,
                                                  xPos + settings.BotCursorSize / 2);
                    rectangleBottomLeft = new Point(xVal - settings.BotCursorOffset - settings.BotCursorSize,
                                                    xPos - settings.BotCursorSize / 2);
                    rectangleBottomRight = new Point(xVal - settings.BotCursorOffset - settings.BotCursorSize,
                                                     xPos + settings.BotCursorSize / 2);
                    bottomCap = new [] {rectangleTopLeft, rectangleTopRight,
                            rectangleBottomRight,
                            rectangleBottomLeft};
                    gfx.FillPolygon(brush, bottomCap);
                }
                else if (settings.BotCursorStyle == CursorStyle.Bitmap)
                {
                    if (bottomImage == null)
                    {
                        return;
                    }

                    // The image's height along x is subtracted so that its right edge rests at the
                    // offset from the right edge; it is shifted by half its width along the cursor
                    // axis.
                    rectangleTopLeft = new Point(xVal - settings.BotCursorOffset - bottomImage.Height, xPos - bottomImage.Width / 2);
                    gfx.DrawImage(bottomImage, rectangleTopLeft);
                }
            }
        }
		
        /// <summary>
        /// Draws a line between the inner tips of the enabled caps. With both enabled, it joins the
        /// top tip to the bottom tip, so it slants when the two values differ. With only one
        /// enabled, it runs from that tip straight across to the opposite edge at the same
        /// position. Only Solid and Dash draw; any other ConnectionlineStyle value draws nothing.
        /// </summary>
        private void DrawConnectionLine(Graphics gfx)
        {
            // Set on every call, so dashedPen has the pattern however recently
            // UpdateBrushesAndPens replaced it.
            dashedPen.DashPattern = dashValues;
            if (manager.LayoutManager.BaseAlign == BaseAlign.Trend)
            {
                if (settings.EnableTopCursor && settings.EnableBotCursor)
                {
                    // Example: top value at pixel 100, bottom value at 140, TopCursorOffset 5,
                    // TopCursorSize 10, clip height 200, BotCursorOffset 5 and BotCursorSize 10
                    // give a line from (100,15) to (140,185).
                    top = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue),
                                   settings.TopCursorOffset + settings.TopCursorSize);
                    bottom = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue),
                                   (int) gfx.ClipBounds.Height - settings.BotCursorOffset - settings.BotCursorSize);
                    switch (settings.ConnectionlineStyle)
                    {
                        case DashStyleExtended.Solid:
                            gfx.DrawLine(cursorPen, top, bottom);
                            break;
                        case DashStyleExtended.Dash:
                            gfx.DrawLine(dashedPen, top, bottom);
                            break;
                    }
                }
                else if (settings.EnableTopCursor && !settings.EnableBotCursor)
                {
                    top = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue),
                                   settings.TopCursorOffset + settings.TopCursorSize);
                    // The bottom end reuses the top value and reaches the full clip height, giving
                    // a vertical line below the top cap.
                    bottom = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue),
                                   (int) gfx.ClipBounds.Height);
                    switch (settings.ConnectionlineStyle)
                    {
                        case DashStyleExtended.Solid:
                            gfx.DrawLine(cursorPen, top, bottom);
                            break;
                        case DashStyleExtended.Dash:
                            gfx.DrawLine(dashedPen, top, bottom);
                            break;
                    }
                }
                else if (!settings.EnableTopCursor && settings.EnableBotCursor)
                {
                    // Starts at y 0 and ends at the tip of the bottom cap.
                    top = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue),
                                    0);
                    bottom = new Point(manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue),
                                   (int) gfx.ClipBounds.Height - settings.BotCursorOffset - settings.BotCursorSize);
                    switch (settings.ConnectionlineStyle)
                    {
                        case DashStyleExtended.Solid:
                            gfx.DrawLine(cursorPen, top, bottom);
                            break;
                        case DashStyleExtended.Dash:
                            gfx.DrawLine(dashedPen, top, bottom);
                            break;
                    }
                }
            }
            else
            {
                // Same three cases with coordinates swapped; the line runs horizontally from the
                // left cap's tip toward the right edge.
                if (settings.EnableTopCursor && settings.EnableBotCursor)
                {
                    top = new Point(settings.TopCursorOffset + settings.TopCursorSize,
                                    manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue));
                    bottom = new Point((int) gfx.ClipBounds.Width - settings.BotCursorOffset - settings.BotCursorSize,
                                       manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue));
                    switch (settings.ConnectionlineStyle)
                    {
                        case DashStyleExtended.Solid:
                            gfx.DrawLine(cursorPen, top, bottom);
                            break;
                        case DashStyleExtended.Dash:
                            gfx.DrawLine(dashedPen, top, bottom);
                            break;
                    }
                }
                else if (settings.EnableTopCursor && !settings.EnableBotCursor)
                {
                    top = new Point(settings.TopCursorOffset + settings.TopCursorSize,
                                    manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue));
                    bottom = new Point((int) gfx.ClipBounds.Width,
                                       manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(topCursorDynPos.CurrentValue));
                    switch (settings.ConnectionlineStyle)
                    {
                        case DashStyleExtended.Solid:
                            gfx.DrawLine(cursorPen, top, bottom);
                            break;
                        case DashStyleExtended.Dash:
                            gfx.DrawLine(dashedPen, top, bottom);
                            break;
                    }
                }
                else if (!settings.EnableTopCursor && settings.EnableBotCursor)
                {
                    // Starts at x 0 and ends at the tip of the right-hand cap.
                    top = new Point(0,
                                    manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue));
                    bottom = new Point((int) gfx.ClipBounds.Width - settings.BotCursorOffset - settings.BotCursorSize,
                                       manager.AbManager.Axes[settings.XAxis].CurrentScale.TransformToPixel(botCursorDynPos.CurrentValue));
                    switch (settings.ConnectionlineStyle)
                    {
                        case DashStyleExtended.Solid:
                            gfx.DrawLine(cursorPen, top, bottom);
                            break;
                        case DashStyleExtended.Dash:
                            gfx.DrawLine(dashedPen, top, bottom);
                            break;
                    }
                }
            }
        }
    }
}
