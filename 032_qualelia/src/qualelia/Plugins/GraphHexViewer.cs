/*
 * Draws a byte array as hex, 16 bytes a line, each line led by its four-digit hex offset, and lets
 * the user pick a byte and a data type to lay on it. setPages takes the array by reference and
 * resets scrolling and selection. setDiffPage copies a slice into the held array and marks which
 * bytes changed value, and OnPaint draws those in red. The page buttons and the mouse wheel move
 * firstLine. A click sets byteIndex, and the context menu, which opens only with allowEdit and a
 * selected byte, sets nameIndex and type and raises ByteChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Plugins
{
    /// <summary>
    /// Hex view of a byte page (16 bytes a line, offsets on the left). setDiffPage copies new data
    /// in and marks the bytes that changed. With allowEdit a click selects a byte and the context
    /// menu picks the data type laid on it; the choice is kept in byteIndex / nameIndex / type and
    /// reported by ByteChanged. hideButtons hides the page buttons of multi-page data.
    /// </summary>
    public class GraphHexViewer : Control
    {
        public delegate void ByteChangedHandler(object sender, int byteIndex, int nameIndex, DataType type);
        public event ByteChangedHandler ByteChanged;

        /// <summary>
        /// Menu items are built in this order, and nameIndex is a position in this array, so
        /// reordering it changes what a reported index means.
        /// </summary>
        private static readonly DataType[] EditTypes = { DataType.dtBool, DataType.dtByte, DataType.dtInt16, DataType.dtUInt16, DataType.dtInt32, DataType.dtUInt32, DataType.dtFloat };
        private const int BytesPerLine = 16;

        private byte[] page = new byte[0];
        private bool[] changed = new bool[0];
        private readonly Button prevButton = new Button { Text = "<", Width = 24, Height = 20 };
        private readonly Button nextButton = new Button { Text = ">", Width = 24, Height = 20 };
        private int firstLine;

        public int byteIndex = -1;
        public int nameIndex = -1;
        public DataType type = DataType.dtByte;
        public bool allowEdit;

        public GraphHexViewer()
        {
            DoubleBuffered = true;
            Font = new Font(FontFamily.GenericMonospace, 8.25f);
            BackColor = SystemColors.Window;
            Width = 80 + BytesPerLine * 22;
            prevButton.Click += (s, e) => Scroll(-VisibleLines);
            nextButton.Click += (s, e) => Scroll(VisibleLines);
            Controls.Add(prevButton);
            Controls.Add(nextButton);
            ContextMenuStrip = new ContextMenuStrip();
            for (int i = 0; i < EditTypes.Length; i++)
            {
                // A fresh copy per pass, so each menu handler captures its own index rather than
                // the shared loop variable.
                int index = i;
                ContextMenuStrip.Items.Add(EditTypes[i].ToString(), null, (s, e) => OnTypeChosen(index));
            }
            ContextMenuStrip.Opening += (s, e) => e.Cancel = !allowEdit || byteIndex < 0;
        }

        public bool hideButtons
        {
            get { return !prevButton.Visible; }
            set { prevButton.Visible = nextButton.Visible = !value; }
        }

        private int LineHeight { get { return Font.Height + 2; } }
        /// <summary>
        /// Keeps 24 pixels at the bottom for the page buttons, with at least one line: Height 100
        /// and LineHeight 15 give 76 / 15 = 5 lines.
        /// </summary>
        private int VisibleLines { get { return Math.Max(1, (Height - 24) / LineHeight); } }

        /// <summary>Shows the given bytes (kept by reference: refreshData shows their current values).</summary>
        public void setPages(byte[] data)
        {
            page = data ?? new byte[0];
            changed = new bool[page.Length];
            firstLine = 0;
            byteIndex = -1;
            Invalidate();
        }

        /// <summary>Copies length bytes of source from sourceOffset to pageOffset of the page (grown to pageLength), marking changed bytes.</summary>
        public void setDiffPage(byte[] source, int sourceOffset, int length, int pageOffset, int pageLength)
        {
            // After a resize every change mark starts cleared, so only bytes copied by this call
            // can show as changed; without a resize, marks outside the copied range stay as they
            // were.
            if (page.Length != pageLength)
            {
                Array.Resize(ref page, pageLength);
                changed = new bool[pageLength];
            }
            // Stops at whichever ends first: length, the source or the page, so an oversized count
            // copies only what fits.
            for (int i = 0; i < length && sourceOffset + i < source.Length && pageOffset + i < page.Length; i++)
            {
                byte b = source[sourceOffset + i];
                // A byte copied with an equal value loses its mark, so the marks reflect only the
                // latest copy.
                changed[pageOffset + i] = page[pageOffset + i] != b;
                page[pageOffset + i] = b;
            }
            Invalidate();
        }

        public void refreshData()
        {
            Invalidate();
        }

        private void Scroll(int lines)
        {
            // Lines needed, rounded up, minus the lines shown: 100 bytes need 7 lines, and with 5
            // visible the top line can go no lower than 2.
            int maxLine = Math.Max(0, (page.Length + BytesPerLine - 1) / BytesPerLine - VisibleLines);
            firstLine = Math.Max(0, Math.Min(maxLine, firstLine + lines));
            Invalidate();
        }

        private void OnTypeChosen(int index)
        {
            // The menu opens only with a byte selected, so byteIndex here is a valid index.
            nameIndex = index;
            type = EditTypes[index];
            ByteChanged?.Invoke(this, byteIndex, nameIndex, type);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            prevButton.Location = new Point(Width - 52, Height - 22);
            nextButton.Location = new Point(Width - 26, Height - 22);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            // Byte cells start at x = 60 and are 22 wide: a click at x = 104 gives column (104 -
            // 60) / 22 = 2.
            int column = (e.X - 60) / 22;
            // The row on screen plus the scroll position gives the line in the data.
            int line = e.Y / LineHeight + firstLine;
            int index = line * BytesPerLine + column;
            if (column < 0 || column >= BytesPerLine || index >= page.Length)
                return;
            byteIndex = index;
            // A new selection clears the earlier type choice until one is picked again from the
            // menu.
            nameIndex = -1;
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Moves three lines per wheel event in the direction of the delta, whatever its size.
            Scroll(e.Delta > 0 ? -3 : 3);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            for (int line = 0; line < VisibleLines; line++)
            {
                int start = (firstLine + line) * BytesPerLine;
                // Stops at the last partial line, so rows past the data stay blank.
                if (start >= page.Length)
                    break;
                int y = line * LineHeight;
                TextRenderer.DrawText(g, start.ToString("X4"), Font, new Point(2, y), SystemColors.GrayText);
                for (int i = 0; i < BytesPerLine && start + i < page.Length; i++)
                {
                    int index = start + i;
                    Rectangle cell = new Rectangle(60 + i * 22, y, 20, LineHeight);
                    if (index == byteIndex)
                        g.FillRectangle(SystemBrushes.Highlight, cell);
                    // The selection colour takes precedence over the change mark, so a selected
                    // changed byte is not drawn red.
                    Color color = index == byteIndex ? SystemColors.HighlightText : changed[index] ? Color.Red : ForeColor;
                    TextRenderer.DrawText(g, page[index].ToString("X2"), Font, cell, color, TextFormatFlags.HorizontalCenter);
                }
            }
        }
    }
}
