using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.IoManager.Controls
{
    /// <summary>
    /// The cells of the Modbus slave addresses (1..247) on the COM port page, laid out in rows: each
    /// shows its number, coloured by its State (0 ok, 2 error, else unknown), hidden when not Visible.
    /// </summary>
    public class ModbusSpyPanel : Panel
    {
        public class SlaveItem
        {
            public string Text = "";
            public int State = 3;
            public bool Visible = true;
        }

        readonly int cellWidth, cellHeight;

        public SlaveItem[] Items { get; }

        /// <summary>Cells of the given size; firstState is the state each cell starts with.</summary>
        public ModbusSpyPanel(int cellWidth, int cellHeight, int firstState)
        {
            this.cellWidth = cellWidth;
            this.cellHeight = cellHeight;
            Items = new SlaveItem[247];
            for (int i = 0; i < Items.Length; i++)
                Items[i] = new SlaveItem { Text = (i + 1).ToString(), State = firstState };
            DoubleBuffered = true;
            AutoScroll = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int perRow = System.Math.Max(1, ClientSize.Width / cellWidth);
            int n = 0;
            foreach (SlaveItem item in Items)
            {
                if (!item.Visible)
                    continue;
                Rectangle r = new Rectangle((n % perRow) * cellWidth + AutoScrollPosition.X, (n / perRow) * cellHeight + AutoScrollPosition.Y, cellWidth - 1, cellHeight - 1);
                Color back = item.State == 0 ? Color.Lime : item.State == 2 ? Color.Red : SystemColors.Control;
                using (Brush b = new SolidBrush(back))
                    e.Graphics.FillRectangle(b, r);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
                TextRenderer.DrawText(e.Graphics, item.Text, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                n++;
            }
            AutoScrollMinSize = new Size(cellWidth, ((n + perRow - 1) / perRow) * cellHeight);
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
    }
}
