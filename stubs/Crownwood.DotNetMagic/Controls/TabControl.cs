// Stand-in for the Crownwood.DotNetMagic TabControl and TabPage: a drawn tab strip above (or below) the pages,
// one page shown at a time. Own code written from the callers in this tree.
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Collections;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls
{
    public enum VisualAppearance { MultiDocument, MultiForm, MultiBox }
    public enum HideTabsModes { ShowAlways, HideAlways, HideUsingLogic, HideWithoutMouse }

    public delegate void SelectTabHandler(TabControl sender, TabPage oldPage, TabPage newPage);
    public delegate void PageDragStartHandler(TabControl sender, TabPage page, MouseEventArgs e);
    public delegate void DoubleClickTabHandler(TabControl sender, TabPage page);

    /// <summary>One page of a TabControl; shows its Control (or its own child controls) when selected.</summary>
    public class TabPage : Panel
    {
        private Control _control;
        private Image _image;
        private int _imageIndex = -1;

        public TabPage() { }
        public TabPage(string title) { Title = title; }
        public TabPage(string title, Control control) : this(title) { Control = control; }
        public TabPage(string title, Control control, int imageIndex) : this(title, control) { _imageIndex = imageIndex; }
        public TabPage(string title, Control control, ImageList imageList, int imageIndex) : this(title, control, imageIndex) { ImageList = imageList; }
        public TabPage(string title, Control control, Image image) : this(title, control) { _image = image; }

        public string Title { get { return Text; } set { Text = value; OwnerChanged(); } }
        public string ToolTip { get; set; }
        public ImageList ImageList { get; set; }
        public Image Image { get { return _image; } set { _image = value; OwnerChanged(); } }
        public int ImageIndex { get { return _imageIndex; } set { _imageIndex = value; OwnerChanged(); } }
        public Color InactiveBackColor { get; set; } = Color.Empty;
        public Color InactiveTextBackColor { get; set; } = Color.Empty;
        public Color InactiveTextColor { get; set; } = Color.Empty;
        public Color SelectBackColor { get; set; } = Color.Empty;
        public Color SelectTextBackColor { get; set; } = Color.Empty;
        public Color SelectTextColor { get; set; } = Color.Empty;

        /// <summary>The control the page shows, docked to fill it.</summary>
        public Control Control
        {
            get { return _control; }
            set
            {
                if (_control == value) return;
                if (_control != null && _control.Parent == this) Controls.Remove(_control);
                _control = value;
                if (value != null) { value.Dock = DockStyle.Fill; Controls.Add(value); }
            }
        }

        internal TabControl Owner { get; set; }

        public bool Selected
        {
            get { return Owner != null && Owner.SelectedTab == this; }
            set { if (value && Owner != null) Owner.SelectedTab = this; }
        }

        private void OwnerChanged() { Owner?.PagesChanged(); }

        internal Image HeaderImage
        {
            get
            {
                if (_image != null) return _image;
                ImageList list = ImageList ?? Owner?.ImageList;
                return list != null && _imageIndex >= 0 && _imageIndex < list.Images.Count ? list.Images[_imageIndex] : null;
            }
        }
    }

    /// <summary>A list of tab pages; the one of a TabControl adds and removes its pages there.</summary>
    public class TabPageCollection : CollectionWithEvents<TabPage>
    {
        private readonly TabControl _owner;

        public TabPageCollection() { }
        internal TabPageCollection(TabControl owner) { _owner = owner; }

        protected override void Inserted(TabPage item) { _owner?.PageAdded(item); }
        protected override void Removed(TabPage item, int index) { _owner?.PageRemoved(item, index); }
    }

    public class TabControl : Control
    {
        private TabPage _selected;
        private TabPage _dragPage;
        private Point _dragStart;
        private HideTabsModes _hideTabsMode;
        private bool _positionTop = true;
        private readonly ToolTip _tips = new ToolTip();

        public TabControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            TabPages = new TabPageCollection(this);
        }

        public TabPageCollection TabPages { get; }
        public ImageList ImageList { get { return _imageList; } set { _imageList = value; PagesChanged(); } }
        private ImageList _imageList;
        /// <summary>
        /// Appearance and Style are only stored in this stub, and OnPaint never reads them, whereas
        /// the library draws its tab strip differently for each appearance and style.
        /// </summary>
        public VisualAppearance Appearance { get; set; } = VisualAppearance.MultiForm;
        public VisualStyle Style { get; set; } = VisualStyle.IDE;
        public bool BoldSelectedPage { get { return _bold; } set { _bold = value; Invalidate(); } }
        private bool _bold;
        /// <summary>
        /// HotTrack is ignored here, so the tab under the mouse is never highlighted as it is in
        /// the library.
        /// </summary>
        public bool HotTrack { get; set; }
        public bool IDEPixelBorder { get; set; }
        public bool IDE2005PixelBorder { get; set; }
        public bool IDE2005HeaderBorder { get; set; }
        public bool OfficePixelBorder { get; set; }
        public bool MediaPlayerDockSides { get; set; }
        public bool OfficeDockSides { get; set; }
        /// <summary>
        /// ShowArrows, ShowClose and ShowDropSelect are only stored in this stub: no arrow, close
        /// or drop-down buttons are drawn or handled, unlike the library, which adds them to the
        /// tab strip.
        /// </summary>
        public bool ShowArrows { get; set; }
        public bool ShowClose { get; set; }
        public bool ShowDropSelect { get; set; }
        /// <summary>
        /// AllowDragReorder is ignored here: dragging a header only raises PageDragStart and never
        /// reorders TabPages, unlike the library, which moves the dragged tab along the strip.
        /// </summary>
        public bool AllowDragReorder { get; set; }
        public bool TextTips { get; set; }
        public bool ToolTips { get; set; }
        public Color TextInactiveColor { get { return _inactive; } set { _inactive = value; Invalidate(); } }
        private Color _inactive = SystemColors.ControlText;
        public bool PositionTop { get { return _positionTop; } set { _positionTop = value; PagesChanged(); } }
        public HideTabsModes HideTabsMode { get { return _hideTabsMode; } set { _hideTabsMode = value; PagesChanged(); } }

        public event SelectTabHandler SelectionChanging, SelectionChanged;
        public event DoubleClickTabHandler DoubleClickTab;
        public event PageDragStartHandler PageDragStart;
        public event EventHandler PageGotFocus;

        public TabPage SelectedTab
        {
            get { return _selected; }
            set
            {
                if (value == _selected || (value != null && !TabPages.Contains(value))) return;
                TabPage old = _selected;
                SelectionChanging?.Invoke(this, old, value);
                _selected = value;
                foreach (TabPage p in TabPages) p.Visible = p == value;
                PagesChanged();
                SelectionChanged?.Invoke(this, old, value);
            }
        }

        public int SelectedIndex
        {
            get { return _selected == null ? -1 : TabPages.IndexOf(_selected); }
            set { SelectedTab = value >= 0 && value < TabPages.Count ? TabPages[value] : null; }
        }

        /// <summary>The page that holds the control, directly or further down.</summary>
        public TabPage TabPageFromControl(Control control)
        {
            for (Control c = control; c != null; c = c.Parent)
                if (c is TabPage p && TabPages.Contains(p)) return p;
            return null;
        }

        internal void PageAdded(TabPage page)
        {
            page.Owner = this;
            page.Visible = false;
            page.Enter += PageEnter;
            Controls.Add(page);
            if (_selected == null) SelectedTab = page; else PagesChanged();
        }

        internal void PageRemoved(TabPage page, int index)
        {
            page.Enter -= PageEnter;
            page.Owner = null;
            Controls.Remove(page);
            if (page == _selected)
            {
                _selected = null;
                SelectedTab = TabPages.Count == 0 ? null : TabPages[Math.Min(index, TabPages.Count - 1)];
                if (_selected == null) SelectionChanged?.Invoke(this, page, null);
            }
            PagesChanged();
        }

        private void PageEnter(object sender, EventArgs e) { PageGotFocus?.Invoke(sender, e); }

        internal void PagesChanged()
        {
            PerformLayout();
            Invalidate();
        }

        private bool HeaderShown { get { return _hideTabsMode != HideTabsModes.HideAlways && TabPages.Count > 0; } }
        private int HeaderHeight { get { return HeaderShown ? Math.Max(Font.Height + 8, _imageList == null ? 0 : _imageList.ImageSize.Height + 6) : 0; } }

        private Rectangle PageArea
        {
            get
            {
                Rectangle r = ClientRectangle;
                int h = HeaderHeight;
                return new Rectangle(r.X, _positionTop ? r.Y + h : r.Y, r.Width, Math.Max(0, r.Height - h));
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            Rectangle a = PageArea;
            foreach (TabPage p in TabPages) p.Bounds = a;
            base.OnLayout(levent);
        }

        private Rectangle[] HeaderRects()
        {
            Rectangle[] rects = new Rectangle[TabPages.Count];
            int x = 2, h = HeaderHeight, y = _positionTop ? 0 : ClientSize.Height - h;
            for (int i = 0; i < rects.Length; i++)
            {
                TabPage p = TabPages[i];
                using (Font f = new Font(Font, _bold && p == _selected ? FontStyle.Bold : FontStyle.Regular))
                {
                    Image img = p.HeaderImage;
                    int w = TextRenderer.MeasureText(p.Title ?? "", f).Width + 12 + (img != null ? img.Width + 4 : 0);
                    rects[i] = new Rectangle(x, y, w, h);
                    x += w;
                }
            }
            return rects;
        }

        private int HeaderAt(Point pt)
        {
            if (!HeaderShown) return -1;
            Rectangle[] rects = HeaderRects();
            for (int i = 0; i < rects.Length; i++) if (rects[i].Contains(pt)) return i;
            return -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!HeaderShown) return;
            Graphics g = e.Graphics;
            Rectangle[] rects = HeaderRects();
            int h = HeaderHeight, lineY = _positionTop ? h - 1 : ClientSize.Height - h;
            g.DrawLine(SystemPens.ControlDark, 0, lineY, Width, lineY);
            for (int i = 0; i < rects.Length; i++)
            {
                TabPage p = TabPages[i];
                bool sel = p == _selected;
                Rectangle r = rects[i];
                Color back = sel ? (p.SelectBackColor.IsEmpty ? SystemColors.Window : p.SelectBackColor) : p.InactiveBackColor.IsEmpty ? BackColor : p.InactiveBackColor;
                Color fore = sel ? (p.SelectTextColor.IsEmpty ? ForeColor : p.SelectTextColor) : p.InactiveTextColor.IsEmpty ? _inactive : p.InactiveTextColor;
                using (SolidBrush b = new SolidBrush(back)) g.FillRectangle(b, r);
                if (sel) g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                int x = r.X + 6;
                Image img = p.HeaderImage;
                if (img != null) { g.DrawImage(img, x, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height); x += img.Width + 4; }
                using (Font f = new Font(Font, _bold && sel ? FontStyle.Bold : FontStyle.Regular))
                    TextRenderer.DrawText(g, p.Title ?? "", f, new Rectangle(x, r.Y, r.Right - x, r.Height), fore,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int i = HeaderAt(e.Location);
            if (i < 0) return;
            SelectedTab = TabPages[i];
            _dragPage = TabPages[i];
            _dragStart = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int i = HeaderAt(e.Location);
            string tip = i >= 0 && (ToolTips || TextTips) ? TabPages[i].ToolTip : null;
            if (_tips.GetToolTip(this) != (tip ?? "")) _tips.SetToolTip(this, tip);
            if (_dragPage == null || e.Button != MouseButtons.Left) return;
            Size ds = SystemInformation.DragSize;
            if (Math.Abs(e.X - _dragStart.X) < ds.Width && Math.Abs(e.Y - _dragStart.Y) < ds.Height) return;
            TabPage page = _dragPage;
            _dragPage = null;
            PageDragStart?.Invoke(this, page, e);
        }

        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _dragPage = null; }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int i = HeaderAt(e.Location);
            if (i >= 0) DoubleClickTab?.Invoke(this, TabPages[i]);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _tips.Dispose();
            base.Dispose(disposing);
        }
    }
}
