using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.QualeliaIOGui
{
    /// <summary>
    /// A bit view of a byte buffer (the process data of PNDiagARControl): one row per byte with its offset, its hex
    /// value and its eight bits (bit 7 left, set bits filled); an area of bytes may be marked in a colour and scrolled
    /// to. bitCount is the number of bytes held.
    /// </summary>
    public class DigitalView : Panel
    {
        private const int RowHeight = 16;
        private const int BitWidth = 14;
        private const int TextWidth = 80;
        private byte[] data = new byte[0];
        private int markOffset;
        private int markLength;
        private Color markColor;

        /// <summary>The bits are drawn right aligned, so a wider view grows to the left.</summary>
        public bool enlargeLeft;

        public DigitalView()
        {
            DoubleBuffered = true;
            AutoScroll = true;
            BackColor = SystemColors.Window;
            Width = TextWidth + 8 * BitWidth + SystemInformation.VerticalScrollBarWidth + 8;
        }

        public int bitCount => data.Length;

        public void SetData(byte[] buffer)
        {
            data = (byte[])(buffer ?? new byte[0]).Clone();
            Relayout();
        }

        /// <summary>Copies length bytes of buffer from start to the view's position destination (the view keeps its size).</summary>
        public void SetData(byte[] buffer, int start, int length, int destination)
        {
            int count = Math.Min(length, Math.Min(buffer.Length - start, data.Length - destination));
            if (count > 0)
                Array.Copy(buffer, start, data, destination, count);
            Invalidate();
        }

        public void SetAreaMark(int offset, int length, Color color)
        {
            markOffset = offset;
            markLength = length;
            markColor = color;
            Invalidate();
        }

        public void ClearAreaMark()
        {
            markLength = 0;
            Invalidate();
        }

        private bool IsMarked(int index) => index >= markOffset && index < markOffset + markLength;

        public void ScrollToArea(int offset)
        {
            AutoScrollPosition = new Point(0, Math.Max(0, offset) * RowHeight);
        }

        private void Relayout()
        {
            AutoScrollMinSize = new Size(0, data.Length * RowHeight);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int left = enlargeLeft ? Math.Max(0, ClientSize.Width - TextWidth - 8 * BitWidth - 4) : 0;
            int first = Math.Max(0, -AutoScrollPosition.Y / RowHeight);
            for (int i = first; i < data.Length; i++)
            {
                int y = i * RowHeight + AutoScrollPosition.Y;
                if (y > ClientSize.Height)
                    break;
                if (IsMarked(i))
                    using (Brush mark = new SolidBrush(markColor))
                        e.Graphics.FillRectangle(mark, left, y, TextWidth + 8 * BitWidth, RowHeight);
                e.Graphics.DrawString(i.ToString() + ": 0x" + data[i].ToString("X2"), Font, SystemBrushes.WindowText, left, y + 1);
                for (int bit = 0; bit < 8; bit++)
                {
                    Rectangle box = new Rectangle(left + TextWidth + (7 - bit) * BitWidth + 2, y + 3, BitWidth - 4, RowHeight - 6);
                    if ((data[i] & (1 << bit)) != 0)
                        e.Graphics.FillRectangle(Brushes.LimeGreen, box);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
                }
            }
        }
    }
}
