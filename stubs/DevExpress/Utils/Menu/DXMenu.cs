// Stand-in for DevExpress.Utils.Menu: menu items shown through a Windows Forms context menu; own code written from the callers.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem : IDisposable
    {
        public DXMenuItem() : this("") { }
        public DXMenuItem(string caption) : this(caption, null) { }
        public DXMenuItem(string caption, EventHandler click) : this(caption, click, null) { }
        public DXMenuItem(string caption, EventHandler click, Image image)
        {
            Caption = caption;
            Image = image;
            if (click != null) Click += click;
        }

        public string Caption { get; set; }
        public Image Image { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        internal DXPopupMenu Owner;
        public event EventHandler Click;

        public void Dispose()
        {
            Owner?.Items.Remove(this);
            Click = null;
        }

        internal ToolStripItem CreateStripItem()
        {
            var i = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Tag = this };
            i.Click += (s, e) => Click?.Invoke(this, EventArgs.Empty);
            return i;
        }
    }

    public class DXMenuItemCollection : Collection<DXMenuItem>
    {
        readonly DXPopupMenu owner;
        internal DXMenuItemCollection(DXPopupMenu owner) { this.owner = owner; }
        protected override void InsertItem(int index, DXMenuItem item) { item.Owner = owner; base.InsertItem(index, item); }
        public new DXMenuItem Add(DXMenuItem item) { base.Add(item); return item; }
    }

    /// <summary>A pop-up menu; shown as a context menu strip at a point of a control.</summary>
    public class DXPopupMenu
    {
        public DXPopupMenu() { Items = new DXMenuItemCollection(this); }
        public DXMenuItemCollection Items { get; }

        public void ShowPopup(Control control, Point pos)
        {
            var strip = new ContextMenuStrip();
            bool first = true;
            foreach (var item in Items)
            {
                if (!item.Visible) continue;
                if (item.BeginGroup && !first) strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(item.CreateStripItem());
                first = false;
            }
            if (strip.Items.Count == 0) { strip.Dispose(); return; }
            strip.Closed += (s, e) => strip.BeginInvoke(new Action(strip.Dispose));
            strip.Show(control, pos);
        }
    }
}
