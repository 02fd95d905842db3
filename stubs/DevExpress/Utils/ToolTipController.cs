// Stand-in for the DevExpress tooltip controller: shows its own drawn tooltip window for the controls it serves; own code written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.ToolTip.ViewInfo;

namespace DevExpress.Utils
{
    /// <summary>What a control reports to show as tooltip for the object under the mouse.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public object Object { get; set; }
        public string Text { get; set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, object selectedObject, ToolTipControlInfo info, Point controlMousePosition)
        { SelectedControl = control; SelectedObject = selectedObject; Info = info; ControlMousePosition = controlMousePosition; }
        public Control SelectedControl { get; }
        public object SelectedObject { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Everything one shown tooltip needs.</summary>
    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs() { }
        public ToolTipControllerShowEventArgs(Control control, object obj) { SelectedControl = control; SelectedObject = obj; }
        public Control SelectedControl { get; set; }
        public object SelectedObject { get; set; }
        public string ToolTip { get; set; } = "";
        public string Title { get; set; } = "";
        public SuperToolTip SuperTip { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public Image ToolTipImage { get; set; }
        public bool AutoHide { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceTitle { get; } = new AppearanceObject();

        /// <summary>Text and title shown: the super tooltip's when the plain ones are empty.</summary>
        public string GetToolTipText() => string.IsNullOrEmpty(ToolTip) && SuperTip != null ? SuperTip.Text : ToolTip ?? "";
        public string GetTitleText() => string.IsNullOrEmpty(Title) && SuperTip != null ? SuperTip.Title : Title ?? "";

        public virtual void Assign(ToolTipControllerShowEventArgs s)
        {
            SelectedControl = s.SelectedControl; SelectedObject = s.SelectedObject; ToolTip = s.ToolTip; Title = s.Title;
            SuperTip = s.SuperTip; ToolTipType = s.ToolTipType; ToolTipLocation = s.ToolTipLocation; ToolTipImage = s.ToolTipImage; AutoHide = s.AutoHide;
            Appearance.Assign(s.Appearance); AppearanceTitle.Assign(s.AppearanceTitle);
        }

        public override bool Equals(object obj)
        {
            var o = obj as ToolTipControllerShowEventArgs;
            return o != null && o.ToolTip == ToolTip && o.Title == Title && o.SuperTip == SuperTip && o.ToolTipType == ToolTipType
                && o.ToolTipImage == ToolTipImage && Equals(o.SelectedObject, SelectedObject);
        }
        public override int GetHashCode() => (ToolTip ?? "").GetHashCode() ^ (Title ?? "").GetHashCode();
    }

    public class ToolTipControllerCustomDrawEventArgs : EventArgs
    {
        public ToolTipControllerCustomDrawEventArgs(GraphicsCache cache, ToolTipControllerShowEventArgs showInfo, Rectangle bounds)
        { Cache = cache; ShowInfo = showInfo; Bounds = bounds; }
        public GraphicsCache Cache { get; }
        public ToolTipControllerShowEventArgs ShowInfo { get; }
        public Rectangle Bounds { get; }
        public bool Handled { get; set; }
    }
    public delegate void ToolTipControllerCustomDrawEventHandler(object sender, ToolTipControllerCustomDrawEventArgs e);

    public class ToolTipControllerCalcSizeEventArgs : EventArgs
    {
        public ToolTipControllerCalcSizeEventArgs(ToolTipControllerShowEventArgs showInfo, Point position, Size size)
        { ShowInfo = showInfo; Position = position; Size = size; }
        public ToolTipControllerShowEventArgs ShowInfo { get; }
        public Point Position { get; set; }
        public Size Size { get; set; }
    }
    public delegate void ToolTipControllerCalcSizeEventHandler(object sender, ToolTipControllerCalcSizeEventArgs e);

    /// <summary>The image a tooltip shows left of its text.</summary>
    public class ToolTipControllerImage
    {
        readonly Image image;
        public ToolTipControllerImage(ToolTipControllerShowEventArgs args) { image = args?.ToolTipImage; }
        public bool HasImage => image != null;
        public Size Size => image?.Size ?? Size.Empty;
        public void Draw(GraphicsCache cache, int x, int y) { if (image != null) cache.Graphics.DrawImage(image, x, y, image.Width, image.Height); }
    }

    /// <summary>The borderless top-most window a tooltip is drawn in.</summary>
    public class ToolTipControllerBaseWindow : Form
    {
        readonly ToolTipController owner;
        public ToolTipControllerBaseWindow(ToolTipController owner)
        {
            this.owner = owner;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            SetStyle(ControlStyles.Selectable, false);
        }
        protected override bool ShowWithoutActivation => true;
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x08000000 | 0x80; // no activate, tool window
                if (owner != null && owner.ShowShadow) cp.ClassStyle |= 0x20000;
                return cp;
            }
        }
        public void DrawBackground(GraphicsCache cache, AppearanceObject appearance)
        {
            var r = ClientRectangle;
            appearance.FillRectangle(cache, r);
            cache.Graphics.DrawRectangle(cache.GetPen(appearance.Options.UseBorderColor ? appearance.BorderColor : SystemColors.InfoText), r.X, r.Y, r.Width - 1, r.Height - 1);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            using (var cache = new GraphicsCache(e)) owner.PaintToolWindow(cache);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (owner.CurrentShowArgsAutoHide) owner.HideHint();
        }
    }

    public class ToolTipController : Component
    {
        // The names of these two fields are read by callers through reflection.
        ToolTipControllerShowEventArgs showArgs = new ToolTipControllerShowEventArgs();
        ToolTipControllerBaseWindow toolWindow;

        class ClientInfo { public string Text; public SuperToolTip SuperTip; }
        readonly Dictionary<Control, ClientInfo> clients = new Dictionary<Control, ClientInfo>();
        readonly Timer showTimer = new Timer(), hideTimer = new Timer();
        ToolTipViewInfoBase viewInfo;
        ToolTipType toolTipType = ToolTipType.Default, currentToolTipType = ToolTipType.Default;
        Control hoverControl;
        object shownObject, pendingObject;
        bool pendingHasObject;
        DateTime lastHidden = DateTime.MinValue;

        public ToolTipController()
        {
            showTimer.Tick += (s, e) => { showTimer.Stop(); ShowPending(); };
            hideTimer.Tick += (s, e) => { hideTimer.Stop(); HideHint(); };
        }
        public ToolTipController(IContainer container) : this() { container?.Add(this); }

        public int InitialDelay { get; set; } = 500;
        public int ReshowDelay { get; set; } = 100;
        public int AutoPopDelay { get; set; } = 5000;
        public bool ShowShadow { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>The appearance the tooltip text is laid out with.</summary>
        public AppearanceObject Style => Appearance;

        public ToolTipType ToolTipType
        {
            get => toolTipType;
            set { toolTipType = value; CurrentToolTipType = value; }
        }
        public ToolTipType CurrentToolTipType
        {
            get => currentToolTipType;
            protected set { if (currentToolTipType != value) { currentToolTipType = value; viewInfo = null; } }
        }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        public event ToolTipControllerCalcSizeEventHandler CalcSize;
        public event ToolTipControllerCustomDrawEventHandler CustomDraw;

        protected ToolTipControllerShowEventArgs CurrentShowArgs => showArgs;
        internal bool CurrentShowArgsAutoHide => showArgs.AutoHide;
        protected ToolTipControllerBaseWindow ToolWindow => toolWindow ?? (toolWindow = new ToolTipControllerBaseWindow(this));
        protected ToolTipViewInfoBase ViewInfo => viewInfo ?? (viewInfo = CreateViewInfo());
        public bool IsHintVisible => toolWindow != null && toolWindow.Visible;

        /// <summary>
        /// Unless a subclass overrides this, every tooltip type gets the same image, title and text
        /// layout in this stub, so a SuperToolTip shows only its Title and Text. DevExpress instead
        /// draws each item of a super tooltip separately.
        /// </summary>
        protected virtual ToolTipViewInfoBase CreateViewInfo() => new ToolTipViewInfo();
        protected virtual void OnCustomDraw(ToolTipControllerCustomDrawEventArgs e) => CustomDraw?.Invoke(this, e);

        // ---- per-control tooltips ----
        ClientInfo Client(Control c)
        {
            if (!clients.TryGetValue(c, out var info))
            {
                clients[c] = info = new ClientInfo();
                AddClientControl(c);
            }
            return info;
        }
        public void SetToolTip(Control control, string text) { if (control != null) Client(control).Text = text; }
        public void SetSuperTip(Control control, SuperToolTip superTip) { if (control != null) Client(control).SuperTip = superTip; }

        /// <summary>Makes the controller watch the mouse over a control (controls that take a ToolTipController call this).</summary>
        public void AddClientControl(Control control)
        {
            if (control == null) return;
            control.MouseMove -= OnClientMouseMove;
            control.MouseLeave -= OnClientMouseLeave;
            control.MouseDown -= OnClientMouseDown;
            control.MouseMove += OnClientMouseMove;
            control.MouseLeave += OnClientMouseLeave;
            control.MouseDown += OnClientMouseDown;
        }
        public void RemoveClientControl(Control control)
        {
            if (control == null) return;
            control.MouseMove -= OnClientMouseMove;
            control.MouseLeave -= OnClientMouseLeave;
            control.MouseDown -= OnClientMouseDown;
            clients.Remove(control);
            if (hoverControl == control) HideHint();
        }

        void OnClientMouseDown(object sender, MouseEventArgs e) { showTimer.Stop(); HideHint(); }
        void OnClientMouseLeave(object sender, EventArgs e)
        {
            showTimer.Stop();
            var c = sender as Control;
            if (c != null && toolWindow != null && toolWindow.Visible && toolWindow.Bounds.Contains(Control.MousePosition)) return;
            HideHint();
            hoverControl = null;
        }

        void OnClientMouseMove(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, null, null, e.Location);
            GetActiveObjectInfo?.Invoke(this, args);
            ToolTipControllerShowEventArgs next = null;
            object obj = null;
            if (args.Info != null)
            {
                obj = args.Info.Object;
                next = CreateShowArgs(control, args.Info);
            }
            else if (clients.TryGetValue(control, out var ci) && (!string.IsNullOrEmpty(ci.Text) || ci.SuperTip != null))
            {
                obj = control;
                next = new ToolTipControllerShowEventArgs(control, control) { ToolTip = ci.Text ?? "", SuperTip = ci.SuperTip, ToolTipType = toolTipType };
            }
            hoverControl = control;
            if (next == null || (string.IsNullOrEmpty(next.GetToolTipText()) && string.IsNullOrEmpty(next.GetTitleText())))
            {
                pendingHasObject = false;
                showTimer.Stop();
                if (IsHintVisible) HideHint();
                return;
            }
            if (IsHintVisible && Equals(obj, shownObject)) return;
            if (pendingHasObject && Equals(obj, pendingObject) && showTimer.Enabled) return;
            pendingObject = obj;
            pendingHasObject = true;
            pendingArgs = next;
            bool recent = IsHintVisible || (DateTime.Now - lastHidden).TotalMilliseconds < 500;
            int delay = recent ? ReshowDelay : InitialDelay;
            if (IsHintVisible) HideHint();
            showTimer.Stop();
            if (delay <= 0) ShowPending();
            else { showTimer.Interval = delay; showTimer.Start(); }
        }
        ToolTipControllerShowEventArgs pendingArgs;

        ToolTipControllerShowEventArgs CreateShowArgs(Control control, ToolTipControlInfo info)
            => new ToolTipControllerShowEventArgs(control, info.Object) { ToolTip = info.Text ?? "", ToolTipType = toolTipType };

        void ShowPending()
        {
            if (!pendingHasObject || pendingArgs == null || hoverControl == null || hoverControl.IsDisposed) return;
            var a = pendingArgs;
            showArgs.Assign(a);
            shownObject = pendingObject;
            var pos = Control.MousePosition;
            pos.Offset(0, Cursor.Current != null ? Cursor.Current.Size.Height / 2 + 4 : 20);
            ShowWindow(pos);
        }

        // ---- explicit hints ----
        public void ShowHint(string toolTip, ToolTipLocation location)
            => ShowHint(new ToolTipControllerShowEventArgs { ToolTip = toolTip, ToolTipLocation = location, ToolTipType = toolTipType }, Control.MousePosition);
        public void ShowHint(ToolTipControllerShowEventArgs args, Point screenPosition)
        {
            if (args == null) return;
            showTimer.Stop();
            showArgs = args;
            shownObject = args.SelectedObject;
            ShowWindow(screenPosition);
        }

        void ShowWindow(Point position)
        {
            var vi = ViewInfo;
            vi.Calculate(showArgs, position);
            var size = vi.Bounds.Size;
            var ce = new ToolTipControllerCalcSizeEventArgs(showArgs, position, size);
            CalcSize?.Invoke(this, ce);
            if (ce.Size != size)
            {
                vi.SetSize(ce.Size);
                size = ce.Size;
            }
            var r = PlaceWindow(ce.Position, size, showArgs.ToolTipLocation == ToolTipLocation.Default ? ToolTipLocation.BottomRight : showArgs.ToolTipLocation);
            var w = ToolWindow;
            w.Bounds = r;
            if (!w.Visible) w.Show();
            w.Invalidate();
            hideTimer.Stop();
            if (showArgs.AutoHide && AutoPopDelay > 0) { hideTimer.Interval = AutoPopDelay; hideTimer.Start(); }
        }

        static Rectangle PlaceWindow(Point p, Size size, ToolTipLocation location)
        {
            var r = new Rectangle(p, size);
            switch (location)
            {
                case ToolTipLocation.TopLeft: r.Offset(-size.Width, -size.Height); break;
                case ToolTipLocation.TopCenter: r.Offset(-size.Width / 2, -size.Height); break;
                case ToolTipLocation.TopRight: r.Offset(0, -size.Height); break;
                case ToolTipLocation.BottomLeft: r.Offset(-size.Width, 0); break;
                case ToolTipLocation.BottomCenter: r.Offset(-size.Width / 2, 0); break;
                case ToolTipLocation.LeftTop: case ToolTipLocation.LeftCenter: case ToolTipLocation.LeftBottom: r.Offset(-size.Width, 0); break;
            }
            var wa = Screen.GetWorkingArea(p);
            if (r.Right > wa.Right) r.X = wa.Right - r.Width;
            if (r.Bottom > wa.Bottom) r.Y = wa.Bottom - r.Height;
            if (r.X < wa.X) r.X = wa.X;
            if (r.Y < wa.Y) r.Y = wa.Y;
            return r;
        }

        public void HideHint()
        {
            showTimer.Stop();
            hideTimer.Stop();
            if (toolWindow != null && toolWindow.Visible)
            {
                toolWindow.Hide();
                lastHidden = DateTime.Now;
            }
            shownObject = null;
        }

        internal void PaintToolWindow(GraphicsCache cache) => DrawToolWindow(cache);

        /// <summary>Draws background, image, title and text of the current tooltip.</summary>
        protected virtual void DrawToolWindow(GraphicsCache cache)
        {
            var vi = ViewInfo as ToolTipViewInfo;
            if (vi == null) return;
            ToolWindow.DrawBackground(cache, vi.PaintAppearance);
            var args = new ToolTipControllerCustomDrawEventArgs(cache, showArgs, vi.ContentBounds);
            OnCustomDraw(args);
            if (args.Handled) return;
            var image = new ToolTipControllerImage(showArgs);
            if (image.HasImage) image.Draw(cache, vi.ImageBounds.X, vi.ImageBounds.Y);
            string title = showArgs.GetTitleText();
            if (title.Length > 0)
                cache.DrawString(title, vi.PaintAppearanceTitle.Font, vi.PaintAppearanceTitle.GetForeBrush(cache), vi.TitleBounds, vi.PaintAppearanceTitle.GetStringFormat(TextOptions.DefaultOptionsMultiLine));
            string text = showArgs.GetToolTipText();
            if (text.Length > 0)
                cache.DrawString(text, vi.PaintAppearance.Font, vi.PaintAppearance.GetForeBrush(cache), vi.TextBounds, vi.PaintAppearance.GetStringFormat(TextOptions.DefaultOptionsMultiLine));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                showTimer.Dispose();
                hideTimer.Dispose();
                foreach (var c in new List<Control>(clients.Keys)) RemoveClientControl(c);
                toolWindow?.Dispose();
                toolWindow = null;
            }
            base.Dispose(disposing);
        }
    }
}
