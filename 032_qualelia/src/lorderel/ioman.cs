global using ioman = lorderel.iomaa;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.MMC;

namespace lorderel
{
/// <summary>
/// Status button panel (iomaa; callers name it ioman, the alias DpmsBusDiagControl.cs declares): a flow of tiles (one per CPU, slave or instance), each with a name, a
/// state colour and an overlay icon. The owner fills the tiles (ioma[i] / info[i]), shows the ones
/// in use (q.iomb = true) and redraws (iomf). A click selects a tile (ioma handlers), a double click
/// chooses it (iomb handlers). ioma is at once the tiles, the selected tile and the click event,
/// as the obfuscated class has it; Entries carries all three.
/// </summary>
public class iomaa : Panel
{
    /// <summary>The most tiles a panel holds: a DP line's 127 slaves and its own entry.</summary>
    public const int Tiles = 128;

    readonly int tileWidth;
    readonly int tileHeight;
    readonly int gap;
    readonly Entries entries;
    iomal clicked;
    q selected;

    /// <summary>The tiles (readable name of ioma's array).</summary>
    public q[] info;

    public iomaa(int tileWidth, int tileHeight, int gap)
    {
        this.tileWidth = tileWidth;
        this.tileHeight = tileHeight;
        this.gap = Math.Max(0, gap) + 2;
        this.info = new q[Tiles];
        for (int i = 0; i < Tiles; i++)
            this.info[i] = new q();
        this.entries = new Entries(this, null);
        this.AutoScroll = true;
        this.DoubleBuffered = true;
    }

    /// <summary>The tiles, the selected tile (null: none) and the click event (+=).</summary>
    public Entries ioma
    {
        get { return this.entries; }
        set
        {
            this.selected = ReferenceEquals(value, null) ? null : value.Selected;
            this.Invalidate();
        }
    }

    /// <summary>A tile was chosen (double click).</summary>
    public event iomal iomb;

    /// <summary>Shows the tiles as they are now set.</summary>
    public void iomf()
    {
        int shown = 0;
        foreach (q tile in this.info)
            if (tile.present)
                shown++;
        int perRow = Math.Max(1, (this.ClientSize.Width - this.gap) / (this.tileWidth + this.gap));
        int rows = (shown + perRow - 1) / perRow;
        this.AutoScrollMinSize = new Size(0, rows * (this.tileHeight + this.gap) + this.gap);
        this.Invalidate();
    }

    /// <summary>Where the tiles in use lie, in their order.</summary>
    IEnumerable<KeyValuePair<q, Rectangle>> Layout()
    {
        int perRow = Math.Max(1, (this.ClientSize.Width - this.gap) / (this.tileWidth + this.gap));
        int n = 0;
        foreach (q tile in this.info)
        {
            if (!tile.present)
                continue;
            int x = this.gap + (n % perRow) * (this.tileWidth + this.gap);
            int y = this.gap + (n / perRow) * (this.tileHeight + this.gap) + this.AutoScrollPosition.Y;
            n++;
            yield return new KeyValuePair<q, Rectangle>(tile, new Rectangle(x, y, this.tileWidth, this.tileHeight));
        }
    }

    q TileAt(Point p)
    {
        foreach (KeyValuePair<q, Rectangle> tile in this.Layout())
            if (tile.Value.Contains(p))
                return tile.Key;
        return null;
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        this.iomf();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        foreach (KeyValuePair<q, Rectangle> pair in this.Layout())
        {
            q tile = pair.Key;
            Rectangle r = pair.Value;
            using (Brush back = new SolidBrush(tile.Colour))
                e.Graphics.FillRectangle(back, r);
            e.Graphics.DrawRectangle(tile == this.selected ? Pens.Blue : tile.status ? Pens.DarkGreen : Pens.Gray, r);
            Rectangle text = r;
            if (tile.extra != null)
            {
                int size = Math.Min(r.Height - 4, tile.extra.Height);
                e.Graphics.DrawImage(tile.extra, r.Right - size - 2, r.Top + 2, size, size);
                text.Width -= size + 2;
            }
            TextRenderer.DrawText(e.Graphics, tile.name ?? "", this.Font, text, Color.Black,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        q tile = this.TileAt(e.Location);
        if (tile == null)
            return;
        this.selected = tile;
        this.Invalidate();
        this.clicked?.Invoke(this, tile);
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        q tile = this.TileAt(e.Location);
        if (tile != null)
            this.iomb?.Invoke(this, tile);
    }

    /// <summary>The tiles of a panel, its selected tile and its click handlers.</summary>
    public class Entries : IEnumerable<q>
    {
        readonly iomaa owner;

        internal Entries(iomaa owner, q selected)
        {
            this.owner = owner;
            this.selection = selected;
        }

        readonly q selection;

        internal q Selected { get { return this.owner != null ? this.owner.selected : this.selection; } }

        public q this[int index] { get { return this.owner.info[index]; } }

        public int Length { get { return this.owner.info.Length; } }

        /// <summary>Name of the selected tile (null: none selected).</summary>
        public Value ioma { get { return this.Selected == null ? null : this.Selected.ioma; } }

        /// <summary>Whether the selected tile is in use.</summary>
        public bool iomb { get { return this.Selected != null && this.Selected.present; } }

        public static implicit operator q(Entries entries)
        {
            return ReferenceEquals(entries, null) ? null : entries.Selected;
        }

        public static implicit operator Entries(q tile)
        {
            return new Entries(null, tile);
        }

        public static Entries operator +(Entries entries, iomal handler)
        {
            entries.owner.clicked += handler;
            return entries;
        }

        public static Entries operator -(Entries entries, iomal handler)
        {
            entries.owner.clicked -= handler;
            return entries;
        }

        /// <summary>Compared with null: whether no tile is selected.</summary>
        public static bool operator ==(Entries a, Entries b)
        {
            q left = a, right = b;
            return left == right;
        }

        public static bool operator !=(Entries a, Entries b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Entries other && this == other;
        }

        public override int GetHashCode()
        {
            return this.Selected == null ? 0 : this.Selected.GetHashCode();
        }

        public IEnumerator<q> GetEnumerator()
        {
            return ((IEnumerable<q>)this.owner.info).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// A tile: its name, whether it runs (status), its state (mode: 0 none, 1 stand-by, 2 active,
    /// 3 offline; or the MMC state ioml), its overlay icon (extra) and whether it is in use
    /// (present). ioma and iomb take the values of several of these, by type.
    /// </summary>
    public class q
    {
        public string name;
        public bool status;
        public int mode;
        public Image extra;
        public bool present;

        /// <summary>The tile is flagged (e.g. a slave with a diagnosis).</summary>
        public bool iomc;

        /// <summary>The tile is marked (e.g. a slave in configuration but not on the line).</summary>
        public bool iomd;

        /// <summary>Name (string), status (bool), mode (int), MMC state (ioml) or overlay icon (Image, null).</summary>
        public Value ioma
        {
            get { return new Value(this.name); }
            set
            {
                if (ReferenceEquals(value, null)) this.extra = null;
                else if (value.Content is string text) this.name = text;
                else if (value.Content is bool run) this.status = run;
                else if (value.Content is int state) this.mode = state;
                else if (value.Content is ioml tile) this.mode = tile == ioml.iombh ? 1 : tile == ioml.iombg ? 2 : 0;
                else this.extra = value.Content as Image;
            }
        }

        /// <summary>In use (bool); null clears the overlay icon.</summary>
        public Value iomb
        {
            get { return new Value(this.present); }
            set
            {
                if (ReferenceEquals(value, null)) this.extra = null;
                else if (value.Content is bool used) this.present = used;
            }
        }

        internal Color Colour
        {
            get
            {
                switch (this.mode)
                {
                    case 1: return Color.Khaki;
                    case 2: return this.status ? Color.LightGreen : Color.Gold;
                    case 3: return Color.DarkGray;
                    default: return this.status ? Color.PaleGreen : Color.Gainsboro;
                }
            }
        }
    }

    /// <summary>A value of one of the types q.ioma / q.iomb take.</summary>
    public class Value
    {
        internal readonly object Content;

        Value(object content)
        {
            this.Content = content;
        }

        internal Value(string text) : this((object)text) { }

        internal Value(bool flag) : this((object)flag) { }

        public static implicit operator Value(string text) { return new Value((object)text); }
        public static implicit operator Value(bool flag) { return new Value((object)flag); }
        public static implicit operator Value(int state) { return new Value((object)state); }
        public static implicit operator Value(ioml state) { return new Value((object)state); }
        public static implicit operator Value(Image icon) { return new Value((object)icon); }
        public static implicit operator string(Value value) { return value == null ? null : value.Content as string; }
        public static implicit operator bool(Value value) { return value != null && value.Content is bool flag && flag; }
    }
}
}
