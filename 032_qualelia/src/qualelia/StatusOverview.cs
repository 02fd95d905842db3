using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia
{
    /// <summary>An item of the status overview was double-clicked.</summary>
    public delegate void StatusOverviewItemHandler(StatusOverview sender, StatusOverview.Item item);

    /// <summary>
    /// An overview of numbered stations (the drops of a PcLink card): one box per item, laid out in rows that
    /// fill the control's width, coloured by the item's state and labelled with its text; hidden items leave
    /// no box. A double click on a box reports its item (ItemDoubleClick).
    /// </summary>
    public class StatusOverview : Control
    {
        public enum E_STATE
        {
            UKNOWN,
            ONLINE,
            KO,
        }

        /// <summary>One box: its text, state and whether it is shown.</summary>
        public class Item
        {
            private readonly StatusOverview owner;
            private string text = "";
            private E_STATE state;
            private bool visible = true;

            internal Item(StatusOverview owner)
            {
                this.owner = owner;
            }

            public string Text
            {
                get { return text; }
                set { text = value ?? ""; owner.Invalidate(); }
            }

            public E_STATE State
            {
                get { return state; }
                set { state = value; owner.Invalidate(); }
            }

            public bool Visible
            {
                get { return visible; }
                set { visible = value; owner.Invalidate(); }
            }
        }

        /// <summary>The number of items (a PcLink network has up to 64 drops).</summary>
        public const int ItemCount = 64;

        private readonly int itemWidth;
        private readonly int itemHeight;
        private readonly int gap;

        public event StatusOverviewItemHandler ItemDoubleClick;

        /// <summary>Boxes of the given size with gap pixels between them.</summary>
        public StatusOverview(int itemWidth, int itemHeight, int gap)
        {
            this.itemWidth = itemWidth;
            this.itemHeight = itemHeight;
            this.gap = gap;
            Items = new Item[ItemCount];
            for (int i = 0; i < Items.Length; i++)
                Items[i] = new Item(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Item[] Items { get; }

        /// <summary>The box of the n-th shown item.</summary>
        private Rectangle Box(int shown)
        {
            int perRow = Math.Max(1, (ClientSize.Width - gap) / (itemWidth + gap));
            return new Rectangle(gap + (shown % perRow) * (itemWidth + gap), gap + (shown / perRow) * (itemHeight + gap), itemWidth, itemHeight);
        }

        private Color ColorOf(E_STATE state) => state == E_STATE.ONLINE ? Color.LimeGreen : state == E_STATE.KO ? Color.Red : SystemColors.Control;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            int shown = 0;
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                foreach (Item item in Items)
                {
                    if (!item.Visible)
                        continue;
                    Rectangle box = Box(shown++);
                    using (var brush = new SolidBrush(ColorOf(item.State)))
                        e.Graphics.FillRectangle(brush, box);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
                    e.Graphics.DrawString(item.Text, Font, SystemBrushes.ControlText, box, format);
                }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int shown = 0;
            foreach (Item item in Items)
            {
                if (!item.Visible)
                    continue;
                if (Box(shown++).Contains(e.Location))
                {
                    ItemDoubleClick?.Invoke(this, item);
                    return;
                }
            }
        }
    }
}
