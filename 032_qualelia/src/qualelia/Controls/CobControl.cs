/*
 * Paints only the labels marked in use, packed one after another in array order into a grid of
 * fixed-size cells, so a label's place on screen depends on how many used labels come before it.
 * Each label keeps a reference to the control: text, state and highlight changes repaint it, while
 * InUse changes and resizes also recompute the scroll height through LayoutCells.
 */
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// Cells of the COBs of a CAN bus (m_labels, one per COB ID a bus can carry): the cells in use are
    /// drawn in order, cellWidth x cellHeight each with spacing between them, as many per row as fit,
    /// scrolling down. State 0: a COB in use, 2: one in error (red); a highlighted cell gets a thick frame.
    /// </summary>
    public class CobControl : ScrollableControl
    {
        /// <summary>A cell; changing it redraws the control.</summary>
        public class Label
        {
            private readonly CobControl m_owner;
            private string m_text = "";
            private int m_state;
            private bool m_highlighted;
            private bool m_inUse;

            internal Label(CobControl owner)
            {
                m_owner = owner;
            }

            public string Text
            {
                get { return m_text; }
                set { m_text = value; m_owner.Invalidate(); }
            }

            public int State
            {
                get { return m_state; }
                set { m_state = value; m_owner.Invalidate(); }
            }

            public bool Highlighted
            {
                get { return m_highlighted; }
                set { m_highlighted = value; m_owner.Invalidate(); }
            }

            public bool InUse
            {
                get { return m_inUse; }
                set
                {
                    // An unchanged value returns early, sparing a recount of every label and a
                    // repaint.
                    if (m_inUse == value)
                        return;
                    m_inUse = value;
                    m_owner.LayoutCells();
                }
            }
        }

        public Label[] m_labels;
        private readonly int m_cellWidth;
        private readonly int m_cellHeight;
        private readonly int m_spacing;

        public CobControl(int cellWidth, int cellHeight, int spacing)
        {
            m_cellWidth = cellWidth;
            m_cellHeight = cellHeight;
            m_spacing = spacing;
            m_labels = new Label[2048];
            for (int i = 0; i < m_labels.Length; i++)
                m_labels[i] = new Label(this);
            AutoScroll = true;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        private int CellsPerRow
        {
            // Spacing is added to the width because the last cell in a row needs no gap after it:
            // width 100, cells 20, spacing 5 gives (100 + 5) / 25 = 4 cells using 95 pixels; a
            // control narrower than one cell still gets one per row.
            get { return System.Math.Max(1, (ClientSize.Width + m_spacing) / (m_cellWidth + m_spacing)); }
        }

        private void LayoutCells()
        {
            int used = 0;
            foreach (Label label in m_labels)
                if (label.InUse)
                    used++;
            // Rows round up: 10 used cells at 4 per row give (10 + 3) / 4 = 3 rows; only the
            // height is set, so no horizontal scroll bar appears.
            int rows = (used + CellsPerRow - 1) / CellsPerRow;
            AutoScrollMinSize = new Size(0, rows * (m_cellHeight + m_spacing));
            Invalidate();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            LayoutCells();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int perRow = CellsPerRow;
            int index = 0;
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                foreach (Label label in m_labels)
                {
                    if (!label.InUse)
                        continue;
                    // AutoScrollPosition is zero or negative, shifting cells up and left as the
                    // view scrolls; with 4 per row the sixth used cell (index 5) sits in column 1,
                    // row 1. One pixel is taken off each size so the frame stays inside the cell.
                    Rectangle cell = new Rectangle(
                        AutoScrollPosition.X + index % perRow * (m_cellWidth + m_spacing),
                        AutoScrollPosition.Y + index / perRow * (m_cellHeight + m_spacing),
                        m_cellWidth - 1, m_cellHeight - 1);
                    index++;
                    // The index advances before the clip test, so cells outside the area being
                    // repainted still keep their slots.
                    if (!e.ClipRectangle.IntersectsWith(cell))
                        continue;
                    e.Graphics.FillRectangle(label.State == 2 ? Brushes.Red : SystemBrushes.Window, cell);
                    using (Pen pen = new Pen(SystemColors.ControlDark, label.Highlighted ? 3 : 1))
                        e.Graphics.DrawRectangle(pen, cell);
                    e.Graphics.DrawString(label.Text, Font, SystemBrushes.ControlText, cell, format);
                }
            }
        }
    }
}
