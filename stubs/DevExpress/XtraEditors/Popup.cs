// Stand-in for DevExpress.XtraEditors.Popup: the drop-down windows of the popup editors (a borderless
// form under the editor with a size bar holding a close button and a size grip); own code written from
// the callers in this tree.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Popup
{
    public class PopupBaseFormViewInfo
    {
        protected const int BarHeight = 18;
        internal PopupBaseFormViewInfo(PopupBaseForm form) { Form = form; }
        protected PopupBaseForm Form { get; }
        public Rectangle Bounds => new Rectangle(Point.Empty, Form.ClientSize);
        public virtual bool ShowSizeBar => Form.OwnerEdit.Properties.ShowPopupCloseButton;
        public Rectangle SizeBarRect => ShowSizeBar ? new Rectangle(1, Bounds.Bottom - BarHeight - 1, Math.Max(0, Bounds.Width - 2), BarHeight) : Rectangle.Empty;
        public Rectangle CloseButtonRect => ShowSizeBar && Form.OwnerEdit.Properties.ShowPopupCloseButton
            ? new Rectangle(SizeBarRect.X + 1, SizeBarRect.Y + 1, BarHeight - 2, BarHeight - 2) : new Rectangle(1, Bounds.Bottom - 1, 0, 0);
        /// <summary>The room left for the popup's content.</summary>
        public Rectangle ContentRect => new Rectangle(1, 1, Math.Max(0, Bounds.Width - 2), Math.Max(0, Bounds.Height - 2 - (ShowSizeBar ? BarHeight : 0)));
    }

    public class SizeGripObjectInfoArgs : ObjectInfoArgs
    {
        public SizeGripPosition GripPosition { get; set; } = SizeGripPosition.RightBottom;
    }

    public class SimplePopupBaseSizeableFormViewInfo : PopupBaseFormViewInfo
    {
        internal SimplePopupBaseSizeableFormViewInfo(PopupBaseForm form) : base(form) { }
        public override bool ShowSizeBar => base.ShowSizeBar || Form.OwnerEdit.Properties.PopupSizeable;
        public SizeGripObjectInfoArgs GripObjectInfo { get; } = new SizeGripObjectInfoArgs();
        public Rectangle SizeGripRect => ShowSizeBar && Form.OwnerEdit.Properties.PopupSizeable
            ? new Rectangle(SizeBarRect.Right - BarHeight, SizeBarRect.Y, BarHeight, BarHeight) : Rectangle.Empty;
    }

    /// <summary>The drop-down window of a popup editor.</summary>
    public class PopupBaseForm : Form
    {
        PopupBaseFormViewInfo viewInfo;

        public PopupBaseForm(PopupBaseEdit ownerEdit)
        {
            OwnerEdit = ownerEdit;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
            ControlBox = false;
            BackColor = SystemColors.Window;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public PopupBaseEdit OwnerEdit { get; }
        public RepositoryItemPopupBase Properties => OwnerEdit.Properties;
        public PopupBaseFormViewInfo ViewInfo => viewInfo ?? (viewInfo = CreateViewInfo());
        protected virtual PopupBaseFormViewInfo CreateViewInfo() => new PopupBaseFormViewInfo(this);
        /// <summary>The value the editor takes when the popup closes with acceptance.</summary>
        public virtual object ResultValue => OwnerEdit.EditValue;

        protected virtual void OnBeforeShowPopup() => LayoutContent();
        protected virtual Size CalcFormSizeCore()
        {
            Size s = Properties.PopupFormSize;
            return CalcFormSize(s.IsEmpty ? new Size(Math.Max(OwnerEdit.Width, 150), 200) : s);
        }
        /// <summary>The form size for a content size: the frame and the size bar added.</summary>
        protected Size CalcFormSize(Size contentSize)
        {
            int bar = ViewInfo.ShowSizeBar ? 18 : 0;
            Size s = new Size(contentSize.Width + 2, contentSize.Height + 2 + bar);
            Size min = Properties.PopupFormMinSize;
            return new Size(Math.Max(s.Width, min.Width), Math.Max(s.Height, min.Height));
        }

        public virtual void ShowPopupForm()
        {
            OnBeforeShowPopup();
            Size = CalcFormSizeCore();
            Rectangle edit = OwnerEdit.RectangleToScreen(OwnerEdit.ClientRectangle);
            Rectangle screen = Screen.FromControl(OwnerEdit).WorkingArea;
            int x = Math.Max(screen.Left, Math.Min(edit.Left, screen.Right - Width));
            int y = edit.Bottom + Height <= screen.Bottom ? edit.Bottom : Math.Max(screen.Top, edit.Top - Height);
            Location = new Point(x, y);
            LayoutContent();
            Form owner = OwnerEdit.FindForm();
            if (owner != null && Owner == null && owner != this) Owner = owner;
            Show();
            Activate();
        }

        public virtual void HidePopupForm() => Hide();
        public void ClosePopup(PopupCloseMode closeMode) => OwnerEdit.ClosePopupCore(closeMode);
        public void ClosePopup() => ClosePopup(PopupCloseMode.Normal);

        /// <summary>Places the content controls in ContentRect.</summary>
        protected virtual void LayoutContent() { }
        protected override void OnResize(EventArgs e) { base.OnResize(e); LayoutContent(); }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (Visible && Properties.CloseOnOuterMouseClick && Properties.CloseOnLostFocus) BeginInvoke((Action)(() => ClosePopup(PopupCloseMode.Immediate)));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) { ClosePopup(PopupCloseMode.Cancel); e.Handled = true; return; }
            if (e.KeyCode == Keys.Enter && !(ActiveControl is TextBoxBase tb && tb.Multiline)) { ClosePopup(PopupCloseMode.Normal); e.Handled = true; return; }
            base.OnKeyDown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (ViewInfo.CloseButtonRect.Contains(e.Location)) ClosePopup(PopupCloseMode.ButtonClick);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            PopupBaseFormViewInfo vi = ViewInfo;
            if (!vi.ShowSizeBar) return;
            e.Graphics.FillRectangle(SystemBrushes.Control, vi.SizeBarRect);
            Rectangle c = vi.CloseButtonRect;
            if (c.Width > 0)
            {
                ControlPaint.DrawCaptionButton(e.Graphics, c, CaptionButton.Close, ButtonState.Flat);
            }
        }
    }

    /// <summary>A popup window the user can resize with the grip in its size bar.</summary>
    public class PopupBaseSizeableForm : PopupBaseForm
    {
        Point dragStart;
        Size sizeAtDrag;
        bool dragging;

        public PopupBaseSizeableForm(PopupBaseEdit ownerEdit) : base(ownerEdit) { }
        protected override PopupBaseFormViewInfo CreateViewInfo() => new SimplePopupBaseSizeableFormViewInfo(this);
        SimplePopupBaseSizeableFormViewInfo SizeableInfo => (SimplePopupBaseSizeableFormViewInfo)ViewInfo;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (SizeableInfo.SizeGripRect.Contains(e.Location)) { dragging = true; dragStart = PointToScreen(e.Location); sizeAtDrag = Size; Capture = true; return; }
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = dragging || SizeableInfo.SizeGripRect.Contains(e.Location) ? Cursors.SizeNWSE : Cursors.Default;
            if (!dragging) return;
            Point p = PointToScreen(e.Location);
            Size min = Properties.PopupFormMinSize;
            Size = new Size(Math.Max(Math.Max(40, min.Width), sizeAtDrag.Width + p.X - dragStart.X), Math.Max(Math.Max(40, min.Height), sizeAtDrag.Height + p.Y - dragStart.Y));
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragging) { dragging = false; Capture = false; Properties.PopupFormSize = new Size(Width - 2, Height - 20); }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle g = SizeableInfo.SizeGripRect;
            if (g.Width > 0) ControlPaint.DrawSizeGrip(e.Graphics, SystemColors.Control, g);
        }
    }

    /// <summary>Shows the editor's PopupContainerControl.</summary>
    public class PopupContainerForm : PopupBaseSizeableForm
    {
        public PopupContainerForm(PopupContainerEdit ownerEdit) : base(ownerEdit) { }
        public new PopupContainerEdit OwnerEdit => (PopupContainerEdit)base.OwnerEdit;
        PopupContainerControl Content => OwnerEdit.Properties.PopupControl;

        public override object ResultValue
        {
            get
            {
                var e = new QueryResultValueEventArgs(OwnerEdit.EditValue);
                OwnerEdit.Properties.RaiseQueryResultValue(e);
                return e.Value;
            }
        }

        protected override Size CalcFormSizeCore()
        {
            Size s = Properties.PopupFormSize;
            return CalcFormSize(s.IsEmpty && Content != null ? Content.Size : s.IsEmpty ? new Size(OwnerEdit.Width, 200) : s);
        }

        public override void ShowPopupForm()
        {
            PopupContainerControl c = Content;
            if (c != null && c.Parent != this) { c.Parent?.Controls.Remove(c); Controls.Add(c); }
            if (c != null) c.Visible = true;
            base.ShowPopupForm();
            c?.Focus();
        }

        public override void HidePopupForm()
        {
            base.HidePopupForm();
            PopupContainerControl c = Content;
            if (c != null && c.Parent == this) { c.Visible = false; Controls.Remove(c); }
        }

        protected override void LayoutContent()
        {
            PopupContainerControl c = Content;
            if (c != null && c.Parent == this) c.Bounds = ViewInfo.ContentRect;
        }
    }

    /// <summary>The list of a combo box's drop-down window.</summary>
    public class PopupListBox : ListBoxControl
    {
        public PopupListBox(PopupListBoxForm form) { OwnerForm = form; BorderStyle = BorderStyle.None; }
        public PopupListBoxForm OwnerForm { get; }
        protected internal override void DrawItemCore(ListBoxDrawItemEventArgs e)
        {
            var item = OwnerForm.OwnerEdit.Properties;
            item.RaiseDropDownCustomDrawItem(e);
            if (e.Handled) return;
            e.Cache.FillRectangle(e.Appearance.GetBackBrush(e.Cache), e.Bounds);
            Rectangle r = e.Bounds;
            if (e.Item is ImageComboBoxItem ii && item is RepositoryItemImageComboBox ic)
            {
                Image img = ic.GetItemImage(ii);
                if (img != null) { e.Graphics.DrawImage(img, r.X + 1, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height); r.X += img.Width + 3; r.Width -= img.Width + 3; }
            }
            TextRenderer.DrawText(e.Graphics, item.GetItemText(e.Item), e.Appearance.GetFont(), r, e.Appearance.GetForeColor(), TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    public class PopupListBoxForm : PopupBaseSizeableForm
    {
        readonly PopupListBox listBox;

        public PopupListBoxForm(ComboBoxEdit ownerEdit) : base(ownerEdit)
        {
            listBox = new PopupListBox(this);
            listBox.MouseClick += (s, e) => { int i = listBox.IndexFromPoint(e.Location); if (i >= 0) { listBox.SelectedIndex = i; ClosePopup(PopupCloseMode.Normal); } };
            listBox.MouseMove += (s, e) => { int i = listBox.IndexFromPoint(e.Location); if (OwnerEdit.Properties.HotTrackItems && i >= 0 && i != listBox.SelectedIndex) listBox.SelectedIndex = i; };
            Controls.Add(listBox);
        }

        public new ComboBoxEdit OwnerEdit => (ComboBoxEdit)base.OwnerEdit;
        public PopupListBox ListBox => listBox;
        public override object ResultValue => listBox.SelectedIndex >= 0 ? OwnerEdit.SelectedItemValue(listBox.SelectedIndex) : OwnerEdit.EditValue;

        protected override void OnBeforeShowPopup()
        {
            listBox.BeginUpdate();
            listBox.Items.Clear();
            foreach (object o in OwnerEdit.Properties.Items) listBox.Items.Add(o);
            listBox.EndUpdate();
            listBox.SelectedIndex = OwnerEdit.SelectedIndex < listBox.Items.Count ? OwnerEdit.SelectedIndex : -1;
            base.OnBeforeShowPopup();
        }

        protected override Size CalcFormSizeCore()
        {
            int rows = Math.Max(1, Math.Min(OwnerEdit.Properties.DropDownRows, Math.Max(1, OwnerEdit.Properties.Items.Count)));
            int h = OwnerEdit.Properties.DropDownItemHeight > 0 ? OwnerEdit.Properties.DropDownItemHeight : listBox.ItemHeight;
            Size s = Properties.PopupFormSize;
            return CalcFormSize(new Size(s.IsEmpty ? OwnerEdit.Width - 2 : s.Width, rows * h));
        }

        protected override void LayoutContent() => listBox.Bounds = ViewInfo.ContentRect;
        public override void ShowPopupForm() { base.ShowPopupForm(); listBox.Focus(); }
    }

    public class PopupCheckedListForm : PopupBaseSizeableForm
    {
        /// <summary>
        /// The list holds only the editor's items. DevExpress's checked combo popup by default also
        /// shows a Select All item and OK and Cancel buttons, which this form lacks.
        /// </summary>
        readonly CheckedListBox list = new CheckedListBox { BorderStyle = BorderStyle.None, CheckOnClick = true, IntegralHeight = false };
        public PopupCheckedListForm(CheckedComboBoxEdit ownerEdit) : base(ownerEdit) { Controls.Add(list); }
        public new CheckedComboBoxEdit OwnerEdit => (CheckedComboBoxEdit)base.OwnerEdit;

        protected override void OnBeforeShowPopup()
        {
            list.Items.Clear();
            foreach (CheckedListBoxItem i in OwnerEdit.Properties.Items) list.Items.Add(i, i.CheckState);
            base.OnBeforeShowPopup();
        }
        public override object ResultValue
        {
            get
            {
                for (int n = 0; n < list.Items.Count; n++) ((CheckedListBoxItem)list.Items[n]).CheckState = list.GetItemCheckState(n);
                return OwnerEdit.GetCheckedValue();
            }
        }
        protected override void LayoutContent() => list.Bounds = ViewInfo.ContentRect;
    }

    public class PopupDateForm : PopupBaseForm
    {
        readonly MonthCalendar calendar = new MonthCalendar { MaxSelectionCount = 1 };
        /// <summary>
        /// Picking a date in the MonthCalendar closes the popup at once. The DevExpress DateEdit
        /// calendar also offers Today and Clear buttons, which this form lacks.
        /// </summary>
        public PopupDateForm(DateEdit ownerEdit) : base(ownerEdit)
        {
            calendar.DateSelected += (s, e) => ClosePopup(PopupCloseMode.Normal);
            Controls.Add(calendar);
        }
        public new DateEdit OwnerEdit => (DateEdit)base.OwnerEdit;
        public override object ResultValue
        {
            get
            {
                DateTime old = OwnerEdit.EditValue is DateTime d ? d : DateTime.Today;
                return calendar.SelectionStart.Date + old.TimeOfDay;
            }
        }
        protected override void OnBeforeShowPopup()
        {
            DateTime d = OwnerEdit.EditValue is DateTime v ? v : DateTime.Today;
            if (d >= calendar.MinDate && d <= calendar.MaxDate) calendar.SetDate(d);
            base.OnBeforeShowPopup();
        }
        protected override Size CalcFormSizeCore() => CalcFormSize(calendar.Size);
        protected override void LayoutContent() => calendar.Location = ViewInfo.ContentRect.Location;
    }

    public class PopupImageForm : PopupBaseSizeableForm
    {
        readonly PictureBox picture = new PictureBox();
        public PopupImageForm(ImageEdit ownerEdit) : base(ownerEdit) { Controls.Add(picture); }
        public new ImageEdit OwnerEdit => (ImageEdit)base.OwnerEdit;
        protected override void OnBeforeShowPopup()
        {
            picture.Image = OwnerEdit.Image;
            picture.SizeMode = OwnerEdit.Properties.SizeMode;
            base.OnBeforeShowPopup();
        }
        protected override void LayoutContent() => picture.Bounds = ViewInfo.ContentRect;
    }

    /// <summary>The colours of a colour editor's lists.</summary>
    public class ColorListBoxViewInfo
    {
        static Color[] webColors;
        /// <summary>The named web colours (no system colours), in the order of their names' enumeration.</summary>
        public static Color[] WebColors
        {
            get
            {
                if (webColors == null)
                {
                    var list = new List<Color>();
                    foreach (PropertyInfo p in typeof(Color).GetProperties(BindingFlags.Public | BindingFlags.Static))
                        if (p.PropertyType == typeof(Color) && p.Name != "Transparent" && p.Name != "Empty") list.Add((Color)p.GetValue(null));
                    webColors = list.ToArray();
                }
                return (Color[])webColors.Clone();
            }
        }
    }
}
