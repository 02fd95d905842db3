/*
 * Draws read-only text in a monospace cell grid, with mouse selection, colored highlights, a
 * clickable corner label and copy commands. In text mode the single Text string wraps every
 * `columns` characters, and positions are character indices. In line mode each entry of Lines
 * fills one row, cut at the column count, and positions are stored as row times columns, so
 * selection and highlights cover whole rows. Setters and SetHighlights store state and invalidate;
 * OnPaint then derives each cell's background, glyph and border from the selection, overlaps and
 * highlights. UpdateMetrics runs on font change and resize and recomputes the cell size and column
 * count that painting, hit testing and line-mode positions all depend on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using System.ComponentModel;
using System.Text.RegularExpressions;

/// <summary>
/// Positions used by selection, highlights and HitTest are cell indices, row * columns + col, and
/// columns follows the control width.
/// </summary>
public class iomfi : UserControl
{
    /// <summary>
    /// Chooses the store and position scheme: Text with character positions, or Lines with one row
    /// per entry. Changing it repaints nothing and leaves existing selection and highlight
    /// positions as they are.
    /// </summary>
    private bool lineMode = false;
    public bool LineMode { get => lineMode; set => lineMode = value; }

    private string text = "";
    public override string Text {
        get { return text; }
        set
        {
            if (text != value)
            {
                // Both the old and the new extent are measured, so the union repaints cells the
                // old text covered that the new text no longer does.
                Rectangle ctrlRect = MeasureText(text);
                Rectangle newRect = MeasureText(value);
                text = value;
                Rectangle toInv = Rectangle.Union(ctrlRect, newRect);
                Invalidate(toInv);
                // Only the height matters for scrolling; it grows with the wrapped row count so
                // the vertical scrollbar reaches the last row.
                AutoScrollMinSize = new Size(0, newRect.Height);
            }
        }
    }

    private string[] lines = new string[]{""};
    public string[] Lines
    {
        get { return lines; }
        set
        {
            // A null array becomes one empty line, the same state Clear produces and that
            // ContextMenuOpening treats as empty.
            if (value == null)
            {
                value = new string[]{""};
            }
            // SequenceEqual compares element by element, so assigning a different array with the
            // same strings keeps the stored array and skips the repaint.
            if (!lines.SequenceEqual(value))
            {
                Rectangle ctrlRect = MeasureLines(lines);
                Rectangle newRect = MeasureLines(value);
                lines = value;
                Rectangle toInv = Rectangle.Union(ctrlRect, newRect);
                Invalidate(toInv);
                AutoScrollMinSize = new Size(0, newRect.Height);
            }
        }
    }

    /// <summary>
    /// Only the store of the current mode is emptied; the other keeps its content.
    /// </summary>
    public void Clear()
    {
        if (LineMode)
        {
            Lines = null;
        }
        else
        {
            Text = "";
        }
    }

    private ContextMenuStrip contextMenuStrip;
    private System.ComponentModel.IContainer components;
    private ToolStripMenuItem copySelectedMenuItem;
    private ToolStripMenuItem copyAllTextMenuItem;

    /// <summary>
    /// Inclusive cell range of the selection; -1 for both means none. In line mode it spans one
    /// full row, from row*columns to row*columns+columns-1.
    /// </summary>
    private int selectionStart;
    private int selectionEnd;
    /// <summary>
    /// Highlights sorted by Start, and the extra ranges where they overlap, which GetBackBrush
    /// checks first.
    /// </summary>
    private List<Highlight> highlights;
    private List<Highlight> overlaps;
    /// <summary>
    /// Cell where a text-mode mouse drag began; the drag selects from here to the cell under the
    /// mouse.
    /// </summary>
    private int selectionAnchor;
    /// <summary>
    /// Rows and columns that fit in the client area, and the cell size they come from; all are set
    /// by UpdateMetrics.
    /// </summary>
    private int visibleLines;
    private int columns;
    private SizeF charSize;
    private SolidBrush backBrush;
    private SolidBrush foreBrush;
    private SolidBrush selectionBackBrush;
    private SolidBrush selectionForeBrush;
    private Pen selectionBorderPen;
    private SolidBrush cornerBackBrush;
    private SolidBrush cornerForeBrush;
    private Pen cornerBorderPen;
    private ToolTip cornerToolTip;
    private bool cornerToolTipShown;

    public iomfi()
    {
        InitializeComponent();
        Text = string.Empty;
        selectionStart = selectionEnd = -1;
        columns = 80;
        visibleLines = 15;
        // Setting Font normally goes through OnFontChanged and UpdateMetrics, which set charSize
        // and columns. LineMode is still false here, so UpdateMetrics does not reach the highlight
        // lists created on the next lines.
        Font = new Font(FontFamily.GenericMonospace, Font.Size);
        highlights = new List<Highlight>();
        overlaps = new List<Highlight>();
        ForeColor = Color.Black;
        BackColor = Color.White;
        // The selection and corner color getters read from their brush or pen, so these setters
        // have to run before any of those getters.
        SelectionBackColor = Color.Yellow;
        SelectionForeColor = Color.Black;
        SelectionBorderColor = Color.Black;
        CornerBackColor = Color.LightSkyBlue;
        CornerForeColor = Color.Blue;
        CornerBorderColor = Color.Blue;
        // UserPaint with AllPaintingInWmPaint and DoubleBuffer hands all drawing to OnPaint;
        // ResizeRedraw repaints the whole control on resize.
        SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        AutoScroll = true;
        VScroll = true;
        copySelectedMenuItem.ShortcutKeys = Keys.C | Keys.Control;
        copyAllTextMenuItem.ShortcutKeys = Keys.C | Keys.Shift | Keys.Control;
    }

    private int SelectedLine
    {
        get
        {
            // Line mode stores the row as a cell offset, so dividing by columns gives the row
            // back; Math.Max avoids division by zero when no column fits.
            return selectionStart / Math.Max(1, columns);
        }
    }

    /// <summary>
    /// In line mode start is a row index and end is ignored; the row is turned into a cell range.
    /// In text mode start and end are character positions in either order. Example with 80 columns:
    /// in line mode Select(3, x) gives cells 240 to 319 and reports (3, 3).
    /// </summary>
    public void Select(int start, int end)
    {
        if (LineMode)
        {
            int step = Math.Max(1, columns);
            start *= step;
            // Reselecting the same row, or in text mode the same range, returns without repainting
            // or raising SelectionChanged.
            if (start == selectionStart)
            {
                return;
            }
            selectionStart = start;
            selectionEnd = start + step - 1;
            Invalidate();
            if (SelectionChanged != null)
            {
                SelectionChanged(start / step, start / step);
            }
        }
        else
        {
            // A backward drag arrives with start after end; swapping keeps selectionStart <=
            // selectionEnd, which painting and GetSelectionBorders assume.
            if (start > end)
            {
                int temp = end;
                end = start;
                start = temp;
            }
            if (start == selectionStart && end == selectionEnd)
            {
                return;
            }
            selectionStart = start;
            selectionEnd = end;
            Invalidate();
            if (SelectionChanged != null)
            {
                SelectionChanged(selectionStart, selectionEnd);
            }
        }
    }

    private string SelectedText
    {
        get
        {
            if (LineMode)
            {
                int line = this.SelectedLine;
                return (line >= 0 && line < this.lines.Length ? this.lines[line] : string.Empty);
            }
            else
            {
                string str = Text;
                // Cuts the range at the end of the text: with 100 characters and a selection of 90
                // to 120, the length is min(31, 10) = 10, giving characters 90 to 99. A negative
                // start yields an empty string.
                if (selectionStart >= str.Length)
                {
                    return string.Empty;
                }
                else
                {
                    int length = Math.Min(selectionEnd - selectionStart + 1, str.Length - selectionStart);
                    return (length > 0 && selectionStart >= 0 ? str.Substring(selectionStart, length) : string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Raised after each change made through Select: with the start and end positions in text mode,
    /// or with the row index twice in line mode.
    /// </summary>
    public event iomfh SelectionChanged;

    /// <summary>
    /// Copies the list, sorts it by Start, then sweeps it once while tracking the furthest end
    /// reached so far. Any highlight starting at or before that end overlaps an earlier one and
    /// adds an overlap range in a derived color. The sweep relies on the sort.
    /// </summary>
    public void SetHighlights(List<iomfi.Highlight> items)
    {
        overlaps.Clear();
        highlights = new List<iomfi.Highlight>(items);
        highlights.Sort();
        // In line mode each Start is a row index. It becomes the row's first cell, and End is
        // replaced by the row's last cell, so any original End is dropped. Example with 80
        // columns: two highlights on row 2 both become 160..239, and the second adds an overlap of
        // 160..239.
        if (LineMode)
        {
            int step = Math.Max(1, columns);
            int lastEnd = -1;
            for (int i = 0; i < highlights.Count; i++)
            {
                Highlight highlight = highlights[i];
                highlight.Start *= step;
                highlight.End = highlight.Start + step - 1;
                highlights[i] = highlight;
                if (highlight.Start <= lastEnd)
                {
                    overlaps.Add(new iomfi.Highlight(GetOverlapColor(highlight.Color), highlight.Start, highlight.Start + step - 1));
                }
                if (highlight.Start + step - 1 > lastEnd)
                {
                    lastEnd = highlight.Start + step - 1;
                }
            }
        }
        else
        {
            // Text mode keeps the given ranges. Example: 10..20 and 15..30 sort in that order.
            // After the first, the furthest end is 20, so the second adds an overlap of
            // 15..min(30, 20) = 15..20, and the furthest end becomes 30.
            int num = -1;
            foreach (Highlight highlight in highlights)
            {
                if (highlight.Start <= num)
                {
                    overlaps.Add(new iomfi.Highlight(GetOverlapColor(highlight.Color), highlight.Start, Math.Min(highlight.End, num)));
                }
                if (highlight.End > num)
                {
                    num = highlight.End;
                }
            }
        }
        Invalidate();
    }

    private string cornerText;
    /// <summary>
    /// Text drawn in a box at the bottom right of the client area; null or empty hides the box and
    /// turns off its click area.
    /// </summary>
    public string CornerText { get => cornerText; set
        {
            if (cornerText != value)
            {
                cornerText = value;
                Invalidate();
            }
        }
    }

    private string cornerToolTipText;
    /// <summary>
    /// A non-empty value creates the tooltip on first use; null or empty disposes it, and
    /// OnMouseMove shows tooltips only while one exists.
    /// </summary>
    public string CornerToolTipText { get => cornerToolTipText; set
        {
            if (cornerToolTipText != value)
            {
                cornerToolTipText = value;
                if (!string.IsNullOrEmpty(cornerToolTipText))
                {
                    if (cornerToolTip == null)
                    {
                        cornerToolTip = new ToolTip();
                    }
                }
                else if (cornerToolTip != null)
                {
                    cornerToolTipShown = false;
                    cornerToolTip.Dispose();
                    cornerToolTip = null;
                }
            }
        }
    }

    public event EventHandler CornerTextClicked;
    
    /// <summary>
    /// Tests the area where OnPaint draws the corner text, using the same offsets: one row tall,
    /// its bottom half a cell above the control's bottom edge, and right-aligned half a cell left
    /// of the scrollbar width, min(text length, columns) cells wide.
    /// </summary>
    protected bool IsOverCornerText(int x, int y)
    {
        if (string.IsNullOrEmpty(cornerText))
        {
            return false;
        }
        if (y < Height - charSize.Height - charSize.Width/2 ||
            y > Height - charSize.Width/2)
        {
            return false;
        }
        float right = Width - SystemInformation.VerticalScrollBarWidth - charSize.Width/2;
        int length = Math.Min(cornerText.Length, columns);
        if (x < right - length * charSize.Width || x > right)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// One brush and one pen per color, created on first request and kept until Dispose, so
    /// painting does not allocate per cell.
    /// </summary>
    private System.Collections.Generic.Dictionary<Color, Brush> brushCache = new Dictionary<Color, Brush>();
    private System.Collections.Generic.Dictionary<Color, Pen> penCache = new Dictionary<Color, Pen>();

    /// <summary>
    /// Keeps a matching brush for painting and disposes the previous one each time the color
    /// changes.
    /// </summary>
    public override Color ForeColor { 
      get { return base.ForeColor; } 
      set { 
        base.ForeColor = value; 
        if (foreBrush != null) foreBrush.Dispose();
        foreBrush = new SolidBrush(value);
      } 
    }

    public override Color BackColor {
        get { return base.BackColor; }
        set
        {
            base.BackColor = value;
            if (backBrush != null) backBrush.Dispose();
            backBrush = new SolidBrush(value);
        }
    }

    private Color SelectionForeColor
    {
        get { return selectionForeBrush.Color; }
        set
        {
            if (selectionForeBrush != null) selectionForeBrush.Dispose();
            selectionForeBrush = new SolidBrush(value);
        }
    }

    private Color SelectionBackColor
    {
        get { return selectionBackBrush.Color; }
        set
        {
            if (selectionBackBrush != null) selectionBackBrush.Dispose();
            selectionBackBrush = new SolidBrush(value);
        }
    }

    private Color SelectionBorderColor
    {
        get { return selectionBorderPen.Color; }
        set
        {
            if (selectionBorderPen != null) selectionBorderPen.Dispose();
            selectionBorderPen = new Pen(value);
        }
    }

    private Color CornerBackColor
    {
        get { return cornerBackBrush.Color; }
        set
        {
            cornerBackBrush?.Dispose();
            cornerBackBrush = new SolidBrush(value);
        }
    }

    private Color CornerForeColor
    {
        get { return cornerForeBrush.Color; }
        set
        {
            cornerForeBrush?.Dispose();
            cornerForeBrush = new SolidBrush(value);
        }
    }

    private Color CornerBorderColor
    {
        get { return cornerBorderPen.Color; }
        set
        {
            cornerBorderPen?.Dispose();
            cornerBorderPen = new Pen(value);
        }
    }

    /// <summary>
    /// Paints in three passes: each visible cell's background and character, then the selection
    /// outline, then the corner box fixed to the bottom of the client area. Cells are placed half a
    /// cell width in from the left and top and shifted by the scroll offset.
    /// </summary>
    protected override void OnPaint(PaintEventArgs a)
    {
        a.Graphics.FillRectangle(backBrush, a.ClipRectangle);

        // Zero columns occur when the control is too narrow for one cell beside the scrollbar;
        // returning here keeps later code from dividing by columns.
        if (columns == 0 || visibleLines == 0)
            return;

        int y = this.AutoScrollPosition.Y;

        // Cells are tested by their top-left corner. Growing the clip rectangle and moving it up
        // makes it start two rows above the clip, so a row whose top lies above the damaged area
        // but reaches into it is still drawn.
        Rectangle rect = a.ClipRectangle;
        rect.Inflate(0, (int)charSize.Height);
        rect.Offset(0, (int)-charSize.Height);

        // AutoScrollPosition.Y is zero or negative, so -y is the scrolled distance. Example:
        // scrolled 100 px with 8 by 15 cells gives (100 - 4) / 15 = 6.4, so drawing starts at row
        // 6.
        int first = Math.Max(0, (int)Math.Floor((-y - charSize.Width/2) / charSize.Height));

        // The loop is inclusive, so one row past the visible count is drawn to fill a partly
        // visible last row.
        int vcount = (int)Math.Ceiling(Height / charSize.Height);
        int last = Math.Min(first + visibleLines, first + vcount);

        string text = Text ?? string.Empty;
        for (int line = first; line <= last; line++)
        {
            if (LineMode)
            {
                // In line mode each row reads its own string and idx is the column, so characters
                // beyond the column count are not drawn; rows past the array draw only
                // backgrounds.
                text = line < lines.Length ? (lines[line] ?? string.Empty) : string.Empty;
            }
            for (int col = 0; col < columns; col++)
            {
                int pos = col + line * columns;
                float left = charSize.Width / 2 + col * charSize.Width;
                float top = charSize.Width / 2 + line * charSize.Height + y;
                if (!rect.Contains((int)left, (int)top))
                    continue;

                // The background is filled before the text-length check, so highlights and
                // selection also show on cells past the end of the text.
                Brush brush = GetBackBrush(pos);
                if (brush != null)
                {
                    a.Graphics.FillRectangle(brush, left, top, charSize.Width, charSize.Height);
                }

                int idx = LineMode ? col : pos;
                if (idx >= text.Length)
                    continue;

                Brush brush2 = (pos < selectionStart || pos > selectionEnd) ? foreBrush : selectionForeBrush;
                a.Graphics.DrawString(text[idx].ToString(), Font, brush2, left, top);
            }
        }

        // Each selected cell draws only the edges GetSelectionBorders picks, so a range is
        // outlined as one band: a left edge on its first cell, a right edge on its last, and top
        // and bottom on every cell.
        for (int i = selectionStart; i <= selectionEnd; i++)
        {
            Border borders = GetSelectionBorders(i);
            if (borders == Border.None)
                continue;

            int row = i / columns;
            int col = i % columns;
            float left = charSize.Width / 2 + col * charSize.Width;
            float top = charSize.Width / 2 + row * charSize.Height + y;
            if (!rect.Contains((int)left, (int)top))
                continue;

            // Rounding to whole pixels gives neighbouring cells the same edge coordinates, so the
            // segments join without gaps.
            int il = (int)Math.Round(left);
            int ir = (int)Math.Round(left + charSize.Width);
            int it = (int)Math.Round(top);
            int ib = (int)Math.Round(top + charSize.Height);

            if (borders.HasFlag(Border.Left))
            {
                a.Graphics.DrawLine(selectionBorderPen, il, it, il, ib);
            }
            if (borders.HasFlag(Border.Top))
            {
                a.Graphics.DrawLine(selectionBorderPen, il, it, ir, it);
            }
            if (borders.HasFlag(Border.Right))
            {
                a.Graphics.DrawLine(selectionBorderPen, ir, it, ir, ib);
            }
            if (borders.HasFlag(Border.Bottom))
            {
                a.Graphics.DrawLine(selectionBorderPen, il, ib, ir, ib);
            }
        }

        if (!string.IsNullOrEmpty(cornerText))
        {
            // At most `columns` characters are shown, taken from the start of the corner text.
            int firstCol = columns - Math.Min(columns, cornerText.Length);
            int lastCol = columns - 1;
            // Left edge of the box: right-aligned against the scrollbar area, but never left of
            // the half-cell margin. Example: width 500, scrollbar 17, cell width 8 and three
            // characters give 500 - 17 - 4 - 24 = 455.
            float xtra = Math.Max(charSize.Width / 2, Width - SystemInformation.VerticalScrollBarWidth - charSize.Width / 2 - Math.Min(columns, cornerText.Length) * charSize.Width);
            float top = Height - charSize.Width / 2 - charSize.Height;
            RectangleF cornerRect = new RectangleF(xtra, top, (lastCol - firstCol + 1) * charSize.Width, charSize.Height);
            a.Graphics.FillRectangle(cornerBackBrush, cornerRect);
            for (int col = firstCol; col <= lastCol; col++)
            {
                a.Graphics.DrawString(cornerText[col - firstCol].ToString(), Font, cornerForeBrush, xtra, top);
                xtra += charSize.Width;
            }
            a.Graphics.DrawRectangle(cornerBorderPen,
                (int)Math.Round(cornerRect.Left),
                (int)Math.Round(cornerRect.Top),
                (int)Math.Round(cornerRect.Width),
                (int)Math.Round(cornerRect.Height));
        }
    }

    /// <summary>
    /// Pixel extent of the wrapped text: min(length, columns) cells wide and length/columns rows
    /// rounded up, plus one cell for the half-cell margin on each side and one pixel. Example with
    /// 80 columns: 200 characters give 80 cells and 2 rows, plus one row for the 40 left over, so 3
    /// rows; zero columns give zero rows.
    /// </summary>
    private Rectangle MeasureText(string a)
    {
        int length = a.Length;
        int w = Math.Min(length, columns);
        int h = 0;
        if (columns != 0)
        {
            h = length / columns;
            if ((length % columns) != 0)
            {
                h++;
            }
        }
        return new Rectangle(0, 0,
            (int)(charSize.Width + w * charSize.Width + 1),
            (int)(charSize.Width + h * charSize.Height + 1)
        );
    }

    /// <summary>
    /// Line-mode extent: always the full column width, one row per array entry, with the same
    /// margins as MeasureText.
    /// </summary>
    private Rectangle MeasureLines(string[] a)
    {
        int h = a.Length;
        return new Rectangle(0, 0,
            (int)(charSize.Width + columns * charSize.Width + 1),
            (int)(charSize.Width + h * charSize.Height + 1)
        );
    }
    
    private Brush GetBrush(Color a)
    {
        if (!brushCache.TryGetValue(a, out Brush brush))
        {
            brushCache[a] = (brush = new SolidBrush(a));
        }
        return brush;
    }

    private Pen GetPen(Color a)
    {
        if (!penCache.TryGetValue(a, out Pen pen))
        {
            penCache[a] = (pen = new Pen(a));
        }
        return pen;
    }

    /// <summary>
    /// Precedence is the selection, then overlap ranges, then highlights in Start order; the first
    /// match wins. Null means the plain background that OnPaint has already filled.
    /// </summary>
    private Brush GetBackBrush(int a)
    {
        if (a >= selectionStart && a <= selectionEnd)
        {
            return selectionBackBrush;
        }
        foreach (Highlight val in overlaps)
        {
            if (a >= val.Start && a <= val.End)
            {
                return GetBrush(val.Color);
            }
        }
        foreach (Highlight val in highlights)
        {
            if (a >= val.Start && a <= val.End)
            {
                return GetBrush(val.Color);
            }
        }
        return null;
    }

    /// <summary>
    /// Maps a position to the edges it adds to the selection outline; positions outside the range
    /// get none. Example: a range of 5..7 gives First at 5, Middle at 6 and Last at 7; a one-cell
    /// range gives All.
    /// </summary>
    private Border GetSelectionBorders(int pos)
    {
        Border result = Border.None;
        if (pos == selectionStart)
        {
            if (pos == selectionEnd)
            {
                return Border.All;
            }
            return Border.First;
        }
        else if (pos > selectionStart)
        {
            if (pos < selectionEnd)
            {
                return Border.Middle;
            }
            else if (pos == selectionEnd)
            {
                return Border.Last;
            }
        }
        return result;
    }

    /// <summary>
    /// An inclusive position range with a background color. Positions are characters in text mode,
    /// and rows until SetHighlights converts them in line mode. Ordering compares Start only, and
    /// List.Sort is not stable, so highlights with equal Start may come out in any order.
    /// </summary>
    public class Highlight : IComparable<Highlight>
    {
        #region Interne Variablen
        private int start;
        private int end;
        private Color color;
        #endregion

        #region Konstruktor
        /// <summary>
        /// The default color is LightGreen, which GetOverlapColor maps to LightCoral.
        /// </summary>
        public Highlight(int start, int end)
            : this(Color.LightGreen, start, end)
        {
        }
        public Highlight(Color color, int start, int end)
        {
            Start = start;
            End = end;
            Color = color;
        }
        #endregion

        #region Schnittstelle
        public int Start
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }
        public int End
        {
            get
            {
                return end;
            }
            set
            {
                end = value;
            }
        }
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }
        public int CompareTo(Highlight a)
        {
            return Start.CompareTo(a.Start);
        }
        #endregion
    }

    /// <summary>
    /// When false, mouse presses and drags leave the selection unchanged; Select can still be
    /// called directly.
    /// </summary>
    private bool selectionEnabled = true;
    public bool SelectionEnabled { get => selectionEnabled; set => selectionEnabled = value;
    }

    /// <summary>
    /// Edge flags for selection cells; the combined values are sums: First = Left+Top+Bottom =
    /// 1+2+4 = 7, Middle = Top+Bottom = 6, Last = Top+Bottom+Right = 2+4+8 = 14, All = 15.
    /// </summary>
    [Flags]
    private enum Border
    {
        None = 0,
        Left = 1,
        Top = 2,
        Bottom = 4,
        Right = 8,
        All = 15,
        First = 7,
        Middle = 6,
        Last = 14
    }

    /// <summary>
    /// A left press on the corner box releases capture and raises CornerTextClicked with the mouse
    /// arguments. Elsewhere, with selection enabled, it takes focus and capture, selects the cell
    /// or row under the mouse and keeps it as the drag anchor.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs a)
    {
        if (a.Button == MouseButtons.Left)
        {
            if (IsOverCornerText(a.X, a.Y))
            {
                Capture = false;
                CornerTextClicked?.Invoke(this, a);
            }
            else if (SelectionEnabled)
            {
                Focus();
                Capture = true;
                int pos = HitTest(a.X, a.Y);
                selectionAnchor = pos;
                Select(selectionAnchor, pos);
            }
        }
        base.OnMouseDown(a);
    }

    /// <summary>
    /// Runs the move handler once more so the release point joins the selection, then ends the drag
    /// by releasing capture. The button reported here is the released one, so the move handler's
    /// check still passes.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs a)
    {
        if (SelectionEnabled && Capture && a.Button == MouseButtons.Left)
        {
            OnMouseMove(a);
            Capture = false;
        }
        base.OnMouseUp(a);
    }

    /// <summary>
    /// While dragging with capture, text mode extends the selection from the anchor to the mouse,
    /// and line mode selects the row under the mouse. Otherwise, when a corner tooltip exists, the
    /// handler tracks hover over the corner box.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs a)
    {
        if (SelectionEnabled && Capture && a.Button == MouseButtons.Left)
        {
            int pos = HitTest(a.X, a.Y);
            Select(LineMode ? pos : selectionAnchor, pos);
        }
        else if (cornerToolTip != null)
        {
            if (IsOverCornerText(a.X, a.Y))
            {
                // The flag keeps the tooltip from being shown again on every move while the mouse
                // stays over the box.
                if (!cornerToolTipShown)
                {
                    float x = Width - SystemInformation.VerticalScrollBarWidth - charSize.Width / 2;
                    int length = Math.Min(cornerText.Length, columns);
                    // Placed at the left edge of the corner box, at y = Height, just below the
                    // control.
                    cornerToolTip.Show(cornerToolTipText, this, (int)(x - length * charSize.Width), Height);
                    cornerToolTipShown = true;
                }
            }
            else
            {
                if (cornerToolTipShown)
                {
                    cornerToolTipShown = false;
                    cornerToolTip.Hide(this);
                }
            }
        }
        base.OnMouseMove(a);
    }

    /// <summary>
    /// Turns a client point into a position. The scroll offset and the half-cell margin are taken
    /// out, the column is clamped to 0..columns-1 and the row to at least 0; rows below the content
    /// are not clamped. Example with 8 by 15 cells and no scroll: (30, 50) gives column (30-4)/8 =
    /// 3 and row (50-4)/15 = 3, so text-mode position 3*80+3 = 243. Line mode returns the row,
    /// which is what Select takes there.
    /// </summary>
    private int HitTest(int x, int y)
    {
        y -= AutoScrollPosition.Y;
        int col = (int)((x - charSize.Width / 2) / charSize.Width);
        int row = (int)((y - charSize.Width / 2) / charSize.Height);
        col = Math.Max(0, Math.Min(columns - 1, col));
        row = Math.Max(0, row);
        if (!LineMode)
        {
            return row * columns + col;
        }
        return row;
    }

    public event KeyEventHandler CommandKey;

    /// <summary>
    /// Each command key goes to CommandKey subscribers first; a subscriber that sets Handled stops
    /// the base processing.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message a, Keys keyData)
    {
        if (CommandKey != null)
        {
            KeyEventArgs keyEventArgs = new KeyEventArgs(keyData);
            CommandKey(this, keyEventArgs);
            if (keyEventArgs.Handled)
            {
                return true;
            }
        }
        return base.ProcessCmdKey(ref a, keyData);
    }

    protected override void OnFontChanged(EventArgs e)
    {
        UpdateMetrics();
        base.OnFontChanged(e);
    }

    protected override void OnResize(EventArgs e)
    {
        UpdateMetrics();
        base.OnResize(e);
    }

    /// <summary>
    /// Uses the measured size of one character for every cell and derives the grid from the client
    /// size. Example: width 700, scrollbar 17 and cell width 8 give (700 - 17 - 4) / 8 = 84.9, so
    /// 84 columns.
    /// </summary>
    private void UpdateMetrics()
    {
        Rectangle rectangle;
        int p = columns;
        using (Graphics graphics = CreateGraphics())
        {
            charSize = graphics.MeasureString("A", Font);
            columns = (int)((Width - SystemInformation.VerticalScrollBarWidth - charSize.Width/2) / charSize.Width);
            visibleLines = (int)Math.Floor(Height / charSize.Height);
            rectangle = LineMode ? MeasureLines(lines) : MeasureText(text);
        }
        AutoScrollMinSize = new Size(0, rectangle.Height);
        // A scroll step of one row makes arrow scrolling move line by line.
        VerticalScroll.SmallChange = (int)Math.Ceiling(charSize.Height);
        // Line-mode positions are row times the old column count; when that count changes they are
        // rescaled so each still covers its row. Example: going from 80 to 84 columns turns a
        // selection at 240 (row 3) into 252..335. Max(1, p) covers an old count of zero.
        if (LineMode && p != columns)
        {
            p = Math.Max(1, p);
            if (selectionStart >= 0)
            {
                selectionStart = (selectionStart / p) * columns;
                selectionEnd = selectionStart + columns - 1;
            }
            for (int i = 0; i < highlights.Count; i++)
            {
                Highlight highlight = highlights[i];
                highlight.Start = (highlight.Start / p) * columns;
                highlights[i] = new Highlight(highlight.Color, highlight.Start, highlight.Start + columns - 1);
            }
            for (int i = 0; i < overlaps.Count; i++)
            {
                Highlight overlap = overlaps[i];
                overlap.Start = (overlap.Start / p) * columns;
                overlaps[i] = new Highlight(overlap.Color, overlap.Start, overlap.Start + columns - 1);
            }
        }
    }

    /// <summary>
    /// Painting places every cell by the scroll offset, so the whole control is repainted after
    /// scrolling.
    /// </summary>
    protected override void OnScroll(ScrollEventArgs a)
    {
        base.OnScroll(a);
        Invalidate();
    }

    // Context menu
    private void ContextMenuOpening(object sender, CancelEventArgs e)
    {
        // Copy Selected is enabled only when the selection yields text.
        copySelectedMenuItem.Enabled = !string.IsNullOrEmpty(SelectedText);
        // Copy All is disabled for empty text, or in line mode for no lines or a single empty
        // line, which is what Clear and a null Lines leave.
        bool flag = string.IsNullOrEmpty(text);
        if (LineMode)
        {
            if (lines.Length == 0)
            {
                flag = true;
            }
            else if (lines.Length == 1 && string.IsNullOrEmpty(lines[0]))
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
        }
        copyAllTextMenuItem.Enabled = !flag;
    }

    private void CopySelectedClick(object sender, EventArgs e)
    {
        string str = SelectedText;
        // Clipboard.SetText rejects null or empty text, so nothing is copied without a selection.
        if (!string.IsNullOrEmpty(str))
        {
            Clipboard.SetText(str);
        }
    }

    private void CopyAllClick(object sender, EventArgs e)
    {
        string str = text;
        if (LineMode)
        {
            // Joining with AppendLine ends each line, the last one included, with a newline.
            StringBuilder stringBuilder = new StringBuilder();
            string[] all = lines;
            for (int i = 0; i < all.Length; i++)
            {
                stringBuilder.AppendLine(all[i]);
            }
            str = stringBuilder.ToString();
        }
        if (!string.IsNullOrEmpty(str))
        {
            Clipboard.SetText(str);
        }
    }

    /// <summary>
    /// Disposes the base first. On explicit disposal it then disposes the main and selection
    /// brushes, the selection pen, and every cached brush and pen.
    /// </summary>
    protected override void Dispose(bool a)
    {
        base.Dispose(a);
        if (a)
        {
            if (backBrush != null) backBrush.Dispose();
            if (selectionBackBrush != null) selectionBackBrush.Dispose();
            if (foreBrush != null) foreBrush.Dispose();
            if (selectionForeBrush != null) selectionForeBrush.Dispose();
            if (selectionBorderPen != null) selectionBorderPen.Dispose();
            foreach (var sb in brushCache)
            {
                sb.Value?.Dispose();
            }
            foreach (var p in penCache)
            {
                p.Value?.Dispose();
            }
        }
    }

    /// <summary>
    /// Builds the context menu with its two copy items, applies their texts and other properties
    /// from the control's resources, wires the Opening and Click handlers and attaches the menu to
    /// the control.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomfi));
        contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
        copySelectedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        copyAllTextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        contextMenuStrip.SuspendLayout();
        SuspendLayout();
        // 
        // contextMenuStrip1
        // 
        this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { copySelectedMenuItem, copyAllTextMenuItem});
        this.contextMenuStrip.Name = "contextMenuStrip1";
        resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip1");
        this.contextMenuStrip.Opening += new CancelEventHandler(ContextMenuOpening);
        // 
        // copySelectedMenuItem
        // 
        this.copySelectedMenuItem.Name = "copySelectedMenuItem";
        resources.ApplyResources(this.copySelectedMenuItem, "copySelectedMenuItem");
        this.copySelectedMenuItem.Click += new EventHandler(CopySelectedClick);
        // 
        // copyAllTextMenuItem
        // 
        this.copyAllTextMenuItem.Name = "copyAllTextMenuItem";
        resources.ApplyResources(this.copyAllTextMenuItem, "copyAllTextMenuItem");
        this.copyAllTextMenuItem.Click += new EventHandler(CopyAllClick);
        // 
        // CTechnoControl
        // 
        this.ContextMenuStrip = this.contextMenuStrip;
        Name = "CTechnoControl";
        this.contextMenuStrip.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// Derives a color for overlap ranges. The default LightGreen becomes LightCoral; Color
    /// equality also compares the named-color state, so only a Color created as the named
    /// LightGreen takes that branch. Other colors map each channel to 255 - c/2, giving an opaque
    /// lighter tone: (0, 128, 255) becomes (255, 191, 128).
    /// </summary>
    internal static Color GetOverlapColor(Color color)
    {
        if (color == Color.LightGreen)
        {
            return Color.LightCoral;
        }
        return Color.FromArgb((int)(255 - color.R / 2),
                              (int)(255 - color.G / 2),
                              (int)(255 - color.B / 2));
    }
}
