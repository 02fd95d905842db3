/*
 * Draws a Windows Forms bar chart of channel voltages on a fixed 0–10 V scale, with three
 * adjustable threshold lines (iomf, iomg, iomh) that set the colour bands of each bar. Callers
 * push a new channel list through ioma(List), which merges it into the kept list by the ascending
 * iomb key, recomputes layout when the count changes, and repaints. UpdateLayout derives every
 * pixel position from the font and the control size, and OnPaint, OnMouseMove and OnMouseDown all
 * read those cached values. Columns scroll one at a time through arrow areas at both edges, labels
 * show tooltips, and a context menu copies or saves the chart as an image.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;


class iomajz : Control {
    ToolTip toolTip;
    string toolTipText;
    ContextMenuStrip contextMenu;
    const float MinVoltage = 0;
    const float MaxVoltage = 10;
    /// <summary>
    /// Kept channel list, expected in ascending iomb order; the merge in ioma(List) depends on that
    /// ordering.
    /// </summary>
    List<iomajy> channels;
    const int InnerMargin = 10;
    const int ArrowWidth = 25;
    const int ArrowHeight = 75;
    const int BottomMargin = 5;
    /// <summary>
    /// Layout values below are recomputed only by UpdateLayout; paint and mouse code read them
    /// without re-measuring.
    /// </summary>
    int plotLeft;
    int plotRight;
    /// <summary>
    /// Number of whole columns that fit between the arrows; channels beyond it are reached by
    /// scrolling.
    /// </summary>
    int visibleCount;
    int labelTop;
    int labelHeight;
    int plotBottom;
    int plotTop;
    int barWidth;
    int columnWidth;
    int scaleLabelWidth;
    int scaleLabelHeight;
    Rectangle leftArrowBounds;
    Rectangle rightArrowBounds;
    StringFormat centerFormat;
    protected Pen arrowPen;
    protected Brush arrowBrush;
    protected Brush badBrush;
    protected Brush warningBrush;
    protected Brush goodBrush;
    protected Brush inactiveBrush;
    protected Brush textBrush;
    protected Pen thresholdPen;
    protected Pen borderPen;
    protected Pen rangePen;
    protected Brush gridBrush;
    protected Pen gridPen;
    /// <summary>
    /// Index in channels of the leftmost drawn column; changed only by the arrow clicks and clamped
    /// in UpdateLayout.
    /// </summary>
    int firstVisible;


    public float iomf = 2.5f; // Установка для подсветки уровня 2.5 вольта
    public float iomg = 4f; // Установка для подсветки уровня 4 вольта
    public float iomh = 7f; // Установка для подсветки уровня 7 вольт

    public iomajz()
    {
        channels = new List<iomajy>();

        toolTip = new ToolTip();
        contextMenu = new ContextMenuStrip();
        // The handlers render the control itself to a bitmap, so both actions export exactly what
        // is on screen.
        contextMenu.Items.Add(new ToolStripMenuItem(global::iomf.ioma("CopyToClipboard"), null, OnCopyToClipboard));
        contextMenu.Items.Add(new ToolStripMenuItem(global::iomf.ioma("SaveAsImage"), null, OnSaveAsImage));
        ContextMenuStrip = contextMenu;

        // Double buffering with all painting in WM_PAINT avoids flicker, and ResizeRedraw repaints
        // the whole area on every resize, since all layout depends on size.
        SetStyle(
            ControlStyles.UserPaint |
            ControlStyles.ResizeRedraw |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.DoubleBuffer,
            true);

        centerFormat = new StringFormat();
        centerFormat.Alignment = StringAlignment.Center;
        centerFormat.LineAlignment = StringAlignment.Center;

        // Pens and brushes must exist before UpdateLayout and any paint; UpdateLayout measures
        // text through CreateGraphics, so the font must already be set.
        CreateDrawingObjects();
        UpdateLayout();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) {
            // textBrush is a system brush and is not disposed here; only the objects created in
            // CreateDrawingObjects are.
            DisposeDrawingObjects();

            if (toolTip != null) {
                toolTip.Dispose();
                toolTip = null;
            }

            if (contextMenu != null) {
                contextMenu.Dispose();
                contextMenu = null;
            }
        }

        base.Dispose(disposing);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        // Tooltips appear only over the label strip below the bars.
        if (e.X < plotLeft || e.X > plotRight || e.Y < labelTop || e.Y > labelTop + labelHeight) {
            toolTipText = null;
            toolTip.Hide(this);
            return;
        }

        // Integer division maps the pointer to a visible column; e.X >= plotLeft at this point, so
        // the result is never negative.
        int column = (e.X - plotLeft) / columnWidth;
        if (column < 0 || column >= channels.Count || column >= visibleCount) {
            toolTipText = null;
            toolTip.Hide(this);
            return;
        }

        string text = channels[firstVisible + column].iomc;
        if (string.IsNullOrEmpty(text)) {
            toolTipText = null;
            toolTip.Hide(this);
            return;
        }

        // Showing only when the text changes keeps the tooltip from being re-shown on every pixel
        // of motion inside the same column.
        if (toolTipText != text) {
            toolTip.Show(text, this,
                plotLeft + column * columnWidth + columnWidth / 2,
                labelTop + labelHeight);
            toolTipText = text;
        }
    }

    /// <summary>
    /// Empties the chart; repaints only if something was removed, and leaves layout untouched until
    /// the next size change or list update.
    /// </summary>
    public void ioma()
    {
        if (channels.Count > 0) {
            channels.Clear();
            Invalidate();
        }
    }

    /// <summary>
    /// Calls the parameterless ioma on every kept channel, without repainting.
    /// </summary>
    public void iomb()
    {
        if (channels == null) {
            return;
        }

        foreach (iomajy item in channels) {
            item.ioma();
        }
    }

    /// <summary>
    /// Merges a sorted new list into the kept one by key so that unchanged channels keep their
    /// object. Example: kept keys [1,3,5], new keys [1,2,5]: index 0 matches; at index 1 kept 3
    /// &gt; new 2, so 2 is inserted, giving [1,2,3,5]; at index 2 kept 3 &lt; new 5, so 3 is
    /// removed and index 2 is tried again, now matching 5; the result is [1,2,5].
    /// </summary>
    public void ioma(List<iomajy> a)
    {
        // Nothing kept and nothing new means nothing to repaint.
        if (channels.Count == 0) {
            if (a == null || a.Count == 0) {
                return;
            }
        }

        int oldCount = channels.Count;
        if (a == null || a.Count == 0) {
            channels.Clear();
        }
        else {
            for (int index = 0; index < a.Count; index++) {
                iomajy newItem = a[index];

                if (index >= channels.Count) {
                    // Добавляем элемент в конец
                    channels.Add(newItem);

                }
                else {
                    iomajy oldItem = channels[index];

                    // Same key but a different cvy swaps in the new object; same key and same cvy
                    // only copies the new iomd into the kept object.
                    if (oldItem.iomb == newItem.iomb) {
                        // Идентификаторы совпадают
                        if (oldItem.cvy != newItem.cvy) {
                            // Заменяем элемент новым
                            channels[index] = newItem;

                        }
                        else {
                            // Обновляем данные
                            oldItem.ioma(newItem.iomd);
                        }

                    }
                    else if (oldItem.iomb < newItem.iomb) {
                        // Удаляем лишний элемент
                        channels.RemoveAt(index);
                        // Stepping back makes the same new item be compared again against whatever
                        // slid into this slot.
                        index--;

                    }
                    else {
                        // Вставляем элемент
                        channels.Insert(index, newItem);
                    }
                }
            }

            // Kept items whose keys are higher than every new key are left at the tail; trimming
            // makes the count equal a.Count.
            while (channels.Count > a.Count) {
                channels.RemoveAt(channels.Count - 1);
            }
        }

        // Layout depends on channels.Count only through the firstVisible clamp, so it is redone
        // just when the count changed.
        if (oldCount != channels.Count) {
            UpdateLayout();
        }
        Invalidate();
    }

    void UpdateLayout()
    {
        int plotWidth;
        using (Graphics graphics = this.CreateGraphics()) {
            // Sizes each column from a sample two-line label in the current font, so widths follow
            // font changes.
            SizeF labelSize = graphics.MeasureString("9,5 V\r\n" + string.Format(qualelia.Client.IOManagerResources.iompk, 126), Font);

            labelHeight = (int)Math.Ceiling(labelSize.Height);
            // Label strip sits 5 px above the bottom edge, the same value as BottomMargin.
            labelTop = Height - 5 - labelHeight;

            barWidth = (int)(labelSize.Width - 2);
            // The extra 20 px gives InnerMargin (10 px) of space on each side of the bar inside
            // its column.
            columnWidth = barWidth + 20;

            SizeF lowSize = graphics.MeasureString(iomf.ToString("f1") + " V", Font);
            SizeF midSize = graphics.MeasureString(iomg.ToString("f1") + " V", Font);
            SizeF highSize = graphics.MeasureString(iomh.ToString("f1") + " V", Font);

            // The scale gutter on each side is as wide as the widest of the three threshold
            // labels.
            scaleLabelWidth = (int)Math.Ceiling(Math.Max(lowSize.Width, Math.Max(midSize.Width, highSize.Width)));
            scaleLabelHeight = (int)Math.Ceiling(Math.Max(lowSize.Height, Math.Max(midSize.Height, highSize.Height))) + 1;
        }

        // The 50 px is the two ArrowWidth areas. Example: Width 600, scaleLabelWidth 40,
        // columnWidth 70 gives plotWidth 470 and visibleCount 6.
        plotWidth = Width - 50 - 2 * scaleLabelWidth;
        plotLeft = ArrowWidth + scaleLabelWidth;
        plotRight = Width - ArrowWidth - scaleLabelWidth;

        visibleCount = plotWidth / columnWidth;
        plotBottom = labelTop - InnerMargin;
        plotTop = InnerMargin;

        // Height / 2 - 37 centres the 75 px arrow box vertically, since 75 / 2 is 37 in integer
        // division.
        leftArrowBounds = new Rectangle(1, Height / 2 - 37, ArrowWidth, ArrowHeight);
        rightArrowBounds = new Rectangle(Width - ArrowWidth - 2, Height / 2 - 37, ArrowWidth, ArrowHeight);

        // Keeps the scroll position valid after a resize or a list change. Example: 10 channels,
        // firstVisible 7, visibleCount 6 gives Math.Min(7, 4) = 4.
        if (firstVisible != 0) {
            firstVisible = Math.Max(0, Math.Min(firstVisible, channels.Count - visibleCount));
        }
    }

    /// <summary>
    /// Clamps to 0–10 V, then maps linearly with 0 V at plotBottom and 10 V at plotTop. Example:
    /// plotBottom 200, plotTop 10, 2.5 V gives 200 - 190 * 0.25 = 152.5, truncated to 152.
    /// </summary>
    int VoltageToY(float voltage)
    {
        voltage = Math.Max(0, Math.Min(voltage, MaxVoltage));
        return (int)(plotBottom + (plotTop - plotBottom) * ((voltage - MinVoltage) / (MaxVoltage - MinVoltage)));
    }

    protected override void OnResize(EventArgs e)
    {
        // Layout must be current before the base raises Resize and before the ResizeRedraw repaint
        // reads it.
        UpdateLayout();
        base.OnResize(e);
    }

    protected void CreateDrawingObjects()
    {
        arrowPen = new Pen(Color.Black, 2);
        arrowBrush = new SolidBrush(Color.Gray);
        badBrush = new SolidBrush(Color.Red);
        warningBrush = new SolidBrush(Color.Orange);
        goodBrush = new SolidBrush(Color.LimeGreen);
        inactiveBrush = new SolidBrush(Color.Gray);
        textBrush = SystemBrushes.WindowText;
        thresholdPen = new Pen(Color.Black, 2);
        borderPen = new Pen(Color.Black, 1);
        rangePen = new Pen(Color.Black, 1);
        rangePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        gridBrush = new SolidBrush(ControlPaint.Light(Color.Gray));
        gridPen = new Pen(gridBrush, 2);
    }

    protected void DisposeDrawingObjects()
    {
        arrowPen.Dispose();
        arrowBrush.Dispose();
        badBrush.Dispose();
        warningBrush.Dispose();
        goodBrush.Dispose();
        inactiveBrush.Dispose();
        thresholdPen.Dispose();
        borderPen.Dispose();
        rangePen.Dispose();
        gridBrush.Dispose();
        gridPen.Dispose();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics graphics = e.Graphics;
        graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
        graphics.DrawRectangle(borderPen, new Rectangle(0, 0, Width - 1, Height - 1));

        // With no channels, only a centred resource message is drawn.
        if (channels.Count == 0)
        {
            RectangleF bounds = new RectangleF(0, 0, Width, Height);
            graphics.DrawString(qualelia.Client.IOManagerResources.iompj, Font, textBrush, bounds, centerFormat);
            return;
        }

        // Each arrow is drawn only when scrolling that way is possible, matching the click tests
        // in OnMouseDown.
        if (CanScrollLeft())
        {
            int penWidth = (int)arrowPen.Width;
            int middle = Height / 2;
            Point[] points = new Point[3];
            points[0] = new Point(penWidth, middle);
            points[1] = new Point(ArrowWidth - penWidth - 1, middle - 37);
            points[2] = new Point(ArrowWidth - penWidth - 1, middle + 37);

            // Antialiasing is turned on just for the triangle and restored afterwards, so bars and
            // lines keep sharp edges.
            System.Drawing.Drawing2D.SmoothingMode oldMode = graphics.SmoothingMode;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.FillPolygon(arrowBrush, points);
            graphics.DrawPolygon(arrowPen, points);
            graphics.SmoothingMode = oldMode;
        }
        if (CanScrollRight())
        {
            int penWidth = (int)arrowPen.Width;
            int middle = Height / 2;
            Point[] points = new Point[3];
            points[0] = new Point(Width - penWidth - 1, middle);
            points[1] = new Point(Width - ArrowWidth + penWidth, middle + 37);
            points[2] = new Point(Width - ArrowWidth + penWidth, middle - 37);

            System.Drawing.Drawing2D.SmoothingMode oldMode = graphics.SmoothingMode;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.FillPolygon(arrowBrush, points);
            graphics.DrawPolygon(arrowPen, points);
            graphics.SmoothingMode = oldMode;
        }

        int lowY = VoltageToY(iomf);
        int midY = VoltageToY(iomg);
        int highY = VoltageToY(iomh);
        // The threshold label boxes are 1 px wide at x = 0, so the overlap tests below compare
        // only their vertical spans.
        Rectangle lowLabel = new Rectangle(0, lowY - scaleLabelHeight, 1, scaleLabelHeight);
        Rectangle midLabel = new Rectangle(0, midY - scaleLabelHeight, 1, scaleLabelHeight);
        Rectangle highLabel = new Rectangle(0, highY - scaleLabelHeight, 1, scaleLabelHeight);
        // Higher voltage has a smaller Y, so the good band runs from the iomh line down to the
        // iomf line and the warning band from the iomg line down to the iomf line.
        Rectangle goodBand = new Rectangle(0, highY, Width, lowY - highY);
        Rectangle warningBand = new Rectangle(0, midY, Width, lowY - midY);

        // Grid labels are placed from 0 V upwards; lastLabelY tracks the top of the last drawn
        // label so that the next one must lie fully above it.
        int lastLabelY = VoltageToY(0);
        // InnerMargin (10) serves here as the top of the scale, giving grid lines at whole volts 1
        // to 9.
        for (int volts = 1; volts < InnerMargin; volts++)
        {
            // A whole-volt grid line that coincides with a threshold is skipped, since the
            // threshold line is drawn there instead.
            if (volts == iomf || volts == iomg || volts == iomh)
            {
                continue;
            }

            int y = VoltageToY(volts);
            if (y <= lastLabelY)
            {
                Rectangle labelBounds = new Rectangle(0, y - scaleLabelHeight, 1, scaleLabelHeight);
                // Grid labels that would overlap a threshold label are left out together with
                // their line.
                if (!labelBounds.IntersectsWith(lowLabel) &&
                    !labelBounds.IntersectsWith(midLabel) &&
                    !labelBounds.IntersectsWith(highLabel))
                {
                    graphics.DrawLine(gridPen, plotLeft - scaleLabelWidth, y - gridPen.Width / 2, plotRight + scaleLabelWidth, y - gridPen.Width / 2);

                    string text = ((float)volts).ToString("f1") + " V";
                    graphics.DrawString(text, Font, gridBrush, plotLeft - scaleLabelWidth, y - scaleLabelHeight);
                    graphics.DrawString(text, Font, gridBrush, plotRight, y - scaleLabelHeight);
                    lastLabelY = y - scaleLabelHeight;
                }
            }
        }

        for (int column = 0; column < visibleCount; column++)
        {
            int index = firstVisible + column;
            if (index >= channels.Count)
            {
                break;
            }

            iomajy channel = channels[index];

            string label;
            RectangleF labelBounds;
            // The bar is painted red first, then the part in the good band is overpainted green,
            // then the part of that also in the warning band turns orange. With the default
            // thresholds, a bar reaching 8 V is red below 2.5 V, orange from 2.5 to 4 V, green
            // from 4 to 7 V and red above 7 V.
            if (channel.cvy)
            {
                int valueY = VoltageToY(channel.iomd);
                Rectangle bar = new Rectangle(plotLeft + column * columnWidth + InnerMargin, valueY, barWidth, plotBottom - valueY);
                graphics.FillRectangle(badBrush, bar);

                bar.Intersect(goodBand);
                if (bar.Height > 0)
                {
                    graphics.FillRectangle(goodBrush, bar);
                }

                bar.Intersect(warningBand);
                if (bar.Height > 0)
                {
                    graphics.FillRectangle(warningBrush, bar);
                }

                // Intersect changed bar in place, so the full bar is rebuilt for the range
                // outline.
                bar = new Rectangle(plotLeft + column * columnWidth + InnerMargin, valueY, barWidth, plotBottom - valueY);

                // The range is drawn unless both iome and iomf still hold their extreme float
                // values.
                if (channel.iome != float.MaxValue || channel.iomf != float.MinValue)
                {
                    int minY = VoltageToY(channel.iome);
                    int maxY = VoltageToY(channel.iomf);
                    // Equal Y values would give a zero-height rectangle, so a single dashed line
                    // is drawn instead.
                    if (minY == maxY)
                    {
                        graphics.DrawLine(rangePen, bar.Left, minY, bar.Right - 1, maxY);
                    }
                    else
                    {
                        Rectangle range = new Rectangle(bar.Left, maxY, bar.Width - 1, minY - maxY);
                        graphics.DrawRectangle(rangePen, range);
                    }
                }

                label = channel.iomd.ToString("f1") + " V\r\n" + string.Format(qualelia.Client.IOManagerResources.iomkt, channel.iomb);

            }
            else
            {
                // When cvy is false, a gray bar is drawn up to the iomf threshold and no value is
                // shown.
                Rectangle bar = new Rectangle(plotLeft + column * columnWidth + InnerMargin, lowY, barWidth, plotBottom - lowY);
                graphics.FillRectangle(inactiveBrush, bar);
                // The empty first line keeps the second line at the same height as in the two-line
                // labels of the other columns.
                label = "\r\n" + string.Format(qualelia.Client.IOManagerResources.iomkt, channel.iomb);
            }

            labelBounds = new RectangleF(
                plotLeft + column * columnWidth,
                labelTop,
                columnWidth,
                labelHeight);
            graphics.DrawString(label, Font, textBrush, labelBounds, centerFormat);
        }

        // Threshold lines are drawn after the bars so they stay visible on top; the half-pen
        // offset shifts each 2 px line up by one pixel.
        graphics.DrawLine(thresholdPen, plotLeft - scaleLabelWidth, lowY - thresholdPen.Width / 2, plotRight + scaleLabelWidth, lowY - thresholdPen.Width / 2);
        graphics.DrawLine(thresholdPen, plotLeft - scaleLabelWidth, midY - thresholdPen.Width / 2, plotRight + scaleLabelWidth, midY - thresholdPen.Width / 2);
        graphics.DrawLine(thresholdPen, plotLeft - scaleLabelWidth, highY - thresholdPen.Width / 2, plotRight + scaleLabelWidth, highY - thresholdPen.Width / 2);

        string lowText = iomf.ToString("f1") + " V";
        graphics.DrawString(lowText, Font, textBrush, plotLeft - scaleLabelWidth, lowY - scaleLabelHeight);
        graphics.DrawString(lowText, Font, textBrush, plotRight, lowY - scaleLabelHeight);

        string midText = iomg.ToString("f1") + " V";
        graphics.DrawString(midText, Font, textBrush, plotLeft - scaleLabelWidth, midY - scaleLabelHeight);
        graphics.DrawString(midText, Font, textBrush, plotRight, midY - scaleLabelHeight);

        string highText = iomh.ToString("f1") + " V";
        graphics.DrawString(highText, Font, textBrush, plotLeft - scaleLabelWidth, highY - scaleLabelHeight);
        graphics.DrawString(highText, Font, textBrush, plotRight, highY - scaleLabelHeight);
    }

    /// <summary>Копирует диаграмму в буфер</summary>
    void OnCopyToClipboard(object sender, EventArgs e)
    {
        // Errors from rendering or from the clipboard are shown to the user, and the bitmap is
        // disposed in every case.
        Bitmap bitmap = null;
        try {
            bitmap = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
            DrawToBitmap(bitmap, ClientRectangle);
            Clipboard.SetImage(bitmap);
        }
        catch (Exception ex) {
            MessageBox.Show(ex.Message, global::iomf.ioma("CopyToClipboard"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally {
            if (null != bitmap) {
                // clean up
                bitmap.Dispose();
                bitmap = null;
            }
        }
    }

    /// <summary>Сохраняет диаграмму в файл</summary>
    void OnSaveAsImage(object sender, EventArgs e)
    {
        Bitmap bitmap = null;
        try {
            bitmap = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
            DrawToBitmap(bitmap, ClientRectangle);

            string fileName;
            using (SaveFileDialog dialog = new SaveFileDialog()) {
                dialog.Title = global::iomf.ioma("SaveAsImage");
                dialog.DefaultExt = "png";
                dialog.Filter = "PNG (*.png)|*.png|GIF (*.gif)|*.gif|JPEG (*.jpg)|*.jpg|TIFF (*.tif)|*.tif|BMP (*.bmp)|*.bmp";
                dialog.OverwritePrompt = true;
                // The default name joins a resource prefix and the current local time, with a png
                // extension.
                dialog.FileName = global::iomf.ioma("Voltages") +
                    "_" +
                    DateTime.Now.ToString("yyyy-MM-dd_HH.mm.ss") + "." + dialog.DefaultExt;
                if (dialog.ShowDialog(this) != DialogResult.OK) {
                    // Cancelling returns through finally, so the rendered bitmap is still
                    // disposed.
                    return;
                }
                fileName = dialog.FileName;
            }

            // A file name without a dot, or with an extension not listed below, is saved as PNG.
            ImageFormat format = ImageFormat.Png;
            string extension = "PNG";
            int dotIndex = fileName.LastIndexOf('.');
            if (dotIndex != -1) {
                extension = fileName.Substring(dotIndex + 1);
            }

            if (string.Compare(extension, "PNG", true) == 0)
                format = ImageFormat.Png;
            else if (string.Compare(extension, "GIF", true) == 0)
                format = ImageFormat.Gif;
            else if (string.Compare(extension, "JPEG", true) == 0 || string.Compare(extension, "JPG", true) == 0)
                format = ImageFormat.Jpeg;
            else if (string.Compare(extension, "TIFF", true) == 0 || string.Compare(extension, "TIF", true) == 0)
                format = ImageFormat.Tiff;
            else if (string.Compare(extension, "BMP", true) == 0)
                format = ImageFormat.Bmp;
            // The chosen format, not only the name, decides how the image is encoded.
            bitmap.Save(fileName, format);
        }
        catch (Exception ex) {
            MessageBox.Show(ex.Message, global::iomf.ioma("SaveAsImage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally {
            if (null != bitmap) {
                // clean up
                bitmap.Dispose();
                bitmap = null;
            }
        }
    }

    /// <summary>
    /// True whenever at least one column is hidden on the left.
    /// </summary>
    private bool CanScrollLeft()
    {
        return firstVisible > 0;
    }

    private bool CanScrollRight()
    {
        // True while channels remain past the last visible column.
        return firstVisible + visibleCount < channels.Count;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // Each click on an active arrow moves the view by one column; layout is unchanged, so a
        // repaint is enough.
        if (CanScrollLeft() && leftArrowBounds.Contains(e.Location))
        {
            firstVisible--;
            Invalidate();
        }
        else if (CanScrollRight() && rightArrowBounds.Contains(e.Location))
        {
            firstVisible++;
            Invalidate();
        }

        base.OnMouseDown(e);
    }
}
