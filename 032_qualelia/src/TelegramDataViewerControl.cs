using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;

/// <summary>A selected range of a telegram was taken as a signal definition (offset and length in bytes).</summary>
public delegate void TelegramDataChangedHandler(object sender, int offset, int length, DataType dataType);

/// <summary>
/// Shows the bytes of a telegram in hex, 16 per row, with coloured ranges (AddHighlight). A range
/// is selected with the mouse (ViewBegin/ViewLength; 1, 2 or 4 bytes give a byte, word or double
/// word in the set byte order). When Editable, Enter or a double click takes the selection as a
/// signal definition (DataChanged). Zoom scales the text (Ctrl+wheel); TelegramIndex is the first
/// byte shown, so two viewers can be kept aligned.
/// </summary>
public class TelegramDataViewerControl : Control
{
    private const int BytesPerRow = 16;

    private struct Highlight
    {
        public int Offset;
        public int Length;
        public Color Color;
    }

    private readonly VScrollBar scrollBar = new VScrollBar();
    private readonly List<Highlight> highlights = new List<Highlight>();
    private byte[] data = new byte[0];
    private Font font;
    private int zoom = 100;
    private int firstRow;
    private int selectionStart = -1;
    private int selectionLength;
    private int anchor = -1;

    public TelegramDataViewerControl()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        BackColor = SystemColors.Window;
        font = new Font("Courier New", 8.25f);
        scrollBar.Dock = DockStyle.Right;
        scrollBar.ValueChanged += delegate { SetFirstRow(scrollBar.Value); };
        Controls.Add(scrollBar);
        UpdateLayout();
    }

    public event TelegramDataChangedHandler DataChanged;
    public event EventHandler ZoomChanged;
    public event EventHandler TelegramIndexChanged;

    public bool Editable { get; set; }
    public bool LittleEndian { get; set; } = true;
    public int DataLength { get { return data.Length; } }

    /// <summary>Text size in percent (50..400).</summary>
    public int Zoom
    {
        get { return zoom; }
        set
        {
            value = Math.Max(50, Math.Min(400, value));
            if (value == zoom)
                return;
            zoom = value;
            Font old = font;
            font = new Font("Courier New", 8.25f * zoom / 100f);
            old.Dispose();
            UpdateLayout();
            ZoomChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Offset of the first byte shown (a multiple of 16).</summary>
    public int TelegramIndex
    {
        get { return firstRow * BytesPerRow; }
        set { SetFirstRow(value / BytesPerRow); }
    }

    /// <summary>Start of the selection, -1 when nothing is selected.</summary>
    public int ViewBegin { get { return selectionStart; } }
    public int ViewLength { get { return selectionStart < 0 ? 0 : selectionLength; } }

    /// <summary>Data type of the selection: byte, word or double word in the viewer's byte order.</summary>
    public DataType DataType
    {
        get
        {
            switch (ViewLength)
            {
                case 2: return LittleEndian ? DataType.dtUInt16 : DataType.dtUInt16Big;
                case 4: return LittleEndian ? DataType.dtUInt32 : DataType.dtUInt32Big;
                default: return DataType.dtByte;
            }
        }
    }

    /// <summary>Shows a new telegram; selection and highlights stay.</summary>
    public void ShowData(byte[] telegram)
    {
        data = telegram != null ? (byte[])telegram.Clone() : new byte[0];
        UpdateLayout();
    }

    /// <summary>Copies <paramref name="count"/> bytes of <paramref name="source"/> into the shown data.</summary>
    public void UpdateData(byte[] source, int sourceOffset, int count, int targetOffset)
    {
        if (source == null)
            return;
        count = Math.Min(count, Math.Min(source.Length - sourceOffset, data.Length - targetOffset));
        if (count > 0)
            Array.Copy(source, sourceOffset, data, targetOffset, count);
        Invalidate();
    }

    public void AddHighlight(int offset, int length, Color color)
    {
        highlights.Add(new Highlight { Offset = offset, Length = length, Color = color });
        Invalidate();
    }

    public void ClearHighlight()
    {
        highlights.Clear();
        Invalidate();
    }

    public void ClearSelection()
    {
        selectionStart = -1;
        selectionLength = 0;
        anchor = -1;
        Invalidate();
    }

    private Size CellSize
    {
        get { return TextRenderer.MeasureText("00", font, Size.Empty, TextFormatFlags.NoPadding) + new Size(4, 2); }
    }

    private int AddressWidth
    {
        get { return TextRenderer.MeasureText("0000", font, Size.Empty, TextFormatFlags.NoPadding).Width + 8; }
    }

    private int RowCount { get { return (data.Length + BytesPerRow - 1) / BytesPerRow; } }

    private int VisibleRows { get { return Math.Max(1, ClientSize.Height / CellSize.Height); } }

    private void SetFirstRow(int row)
    {
        row = Math.Max(0, Math.Min(row, Math.Max(0, RowCount - VisibleRows)));
        if (scrollBar.Enabled && scrollBar.Value != row && row <= scrollBar.Maximum)
            scrollBar.Value = row;
        if (row == firstRow)
            return;
        firstRow = row;
        Invalidate();
        TelegramIndexChanged?.Invoke(this, EventArgs.Empty);
    }

    private void UpdateLayout()
    {
        int maxFirst = Math.Max(0, RowCount - VisibleRows);
        scrollBar.Enabled = maxFirst > 0;
        scrollBar.Minimum = 0;
        scrollBar.LargeChange = VisibleRows;
        scrollBar.SmallChange = 1;
        scrollBar.Maximum = maxFirst + VisibleRows - 1;
        Width = AddressWidth + BytesPerRow * CellSize.Width + scrollBar.Width + 4;
        if (firstRow > maxFirst)
            SetFirstRow(maxFirst);
        Invalidate();
    }

    private int OffsetAt(Point p)
    {
        Size cell = CellSize;
        int column = (p.X - AddressWidth) / cell.Width;
        int row = firstRow + p.Y / cell.Height;
        if (p.X < AddressWidth || column >= BytesPerRow)
            return -1;
        int offset = row * BytesPerRow + column;
        return offset < data.Length ? offset : -1;
    }

    private void Select(int from, int to)
    {
        int start = Math.Min(from, to);
        int length = Math.Abs(to - from) + 1;
        // A value is a byte, word or double word.
        length = length >= 4 ? 4 : length == 3 ? 2 : length;
        selectionStart = start;
        selectionLength = Math.Min(length, data.Length - start);
        Invalidate();
    }

    private void TakeSelection()
    {
        if (Editable && ViewBegin >= 0)
            DataChanged?.Invoke(this, ViewBegin, ViewLength, DataType);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        Focus();
        int offset = OffsetAt(e.Location);
        if (e.Button == MouseButtons.Left && offset >= 0)
        {
            anchor = offset;
            Select(offset, offset);
        }
        base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        int offset = OffsetAt(e.Location);
        if (e.Button == MouseButtons.Left && anchor >= 0 && offset >= 0)
            Select(anchor, offset);
        base.OnMouseMove(e);
    }

    protected override void OnDoubleClick(EventArgs e)
    {
        TakeSelection();
        base.OnDoubleClick(e);
    }

    protected override bool IsInputKey(Keys keyData)
    {
        return keyData == Keys.Enter || base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
            TakeSelection();
        else if (e.KeyCode == Keys.Escape)
            ClearSelection();
        base.OnKeyDown(e);
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        if ((ModifierKeys & Keys.Control) != 0)
            Zoom += e.Delta > 0 ? 10 : -10;
        else
            SetFirstRow(firstRow - e.Delta / 40);
        base.OnMouseWheel(e);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        UpdateLayout();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        Size cell = CellSize;
        int left = AddressWidth;
        int lastRow = Math.Min(RowCount, firstRow + VisibleRows + 1);
        for (int row = firstRow; row < lastRow; row++)
        {
            int y = (row - firstRow) * cell.Height;
            TextRenderer.DrawText(g, (row * BytesPerRow).ToString("X4"), font, new Point(2, y), SystemColors.GrayText, TextFormatFlags.NoPadding);
            for (int column = 0; column < BytesPerRow; column++)
            {
                int offset = row * BytesPerRow + column;
                if (offset >= data.Length)
                    break;
                Rectangle bounds = new Rectangle(left + column * cell.Width, y, cell.Width, cell.Height);
                Color back = Color.Empty;
                foreach (Highlight h in highlights)
                {
                    if (offset >= h.Offset && offset < h.Offset + h.Length)
                        back = h.Color;
                }
                bool selected = selectionStart >= 0 && offset >= selectionStart && offset < selectionStart + selectionLength;
                if (selected)
                    back = SystemColors.Highlight;
                if (back != Color.Empty)
                {
                    using (SolidBrush brush = new SolidBrush(back))
                        g.FillRectangle(brush, bounds);
                }
                TextRenderer.DrawText(g, data[offset].ToString("X2"), font, bounds,
                    selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPadding);
            }
        }
        if (Focused)
            ControlPaint.DrawFocusRectangle(g, new Rectangle(0, 0, ClientSize.Width - scrollBar.Width, ClientSize.Height));
        base.OnPaint(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        Invalidate();
        base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        Invalidate();
        base.OnLostFocus(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            font.Dispose();
        base.Dispose(disposing);
    }
}
