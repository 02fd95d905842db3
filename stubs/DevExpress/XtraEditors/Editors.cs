// Stand-in for the DevExpress.XtraEditors editors: each editor is a control that hosts the nearest
// Windows Forms control (TextBox, CheckBox, NumericUpDown, ...) which shows and holds its value; EditValue
// maps to that value. Settings and handlers live in the editor's repository item (Properties).
// Own code written from the callers in this tree.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }
    public enum NavigatorButtonsTextLocation { None, Begin, Center, End }
    public enum PopupCloseMode { Normal, Cancel, Immediate, ButtonClick, CloseUpKey }

    /// <summary>Base of the editors: holds the repository item, the edit value and the painting of a closed editor.</summary>
    public class BaseEdit : Control
    {
        readonly RepositoryItem properties;
        object editValue, oldEditValue;
        BaseEditViewInfo viewInfo;
        bool isModified;
        string errorText = string.Empty;
        int lockEditValue;

        public BaseEdit()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
            properties = info?.CreateRepositoryItem() ?? CreateDefaultProperties();
            properties.SetOwnerEdit(this);
        }

        protected virtual RepositoryItem CreateDefaultProperties() => new RepositoryItemTextEdit();
        public virtual string EditorTypeName => "BaseEdit";
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties => properties;
        protected override Size DefaultSize => new Size(100, 20);

        /// <summary>The view info for drawing this editor, made by the registered kind.</summary>
        public BaseEditViewInfo ViewInfo
        {
            get
            {
                if (viewInfo == null) viewInfo = properties.CreateViewInfo();
                return viewInfo;
            }
        }
        protected BaseEditPainter Painter => properties.Painter;

        public virtual object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value) && (value == null || editValue == null || editValue.GetType() == value.GetType())) return;
                var e = new ChangingEventArgs(editValue, value);
                OnEditValueChanging(e);
                if (e.Cancel) { UpdateDisplay(); return; }
                editValue = e.NewValue;
                OnEditValueChanged();
            }
        }
        public object OldEditValue => oldEditValue;
        public bool IsModified { get => isModified; set => isModified = value; }
        public bool ReadOnly { get => properties.ReadOnly; set => properties.ReadOnly = value; }
        /// <summary>An error text shows a red frame and the text as the tooltip until cleared.</summary>
        public string ErrorText
        {
            get => errorText;
            // An error shows only as a red one-pixel frame drawn in OnPaint, with the text as a
            // plain tooltip over the whole editor. DevExpress shows an error icon inside the
            // editor, and its tooltip carries the text.
            set { errorText = value ?? string.Empty; errorTip.SetToolTip(this, errorText); Invalidate(); }
        }
        readonly ToolTip errorTip = new ToolTip();
        // The controller watches the mouse over the editor and asks its GetActiveObjectInfo handlers.
        public ToolTipController ToolTipController
        {
            get => toolTipController;
            set { if (toolTipController == value) return; toolTipController?.RemoveClientControl(this); toolTipController = value; value?.AddClientControl(this); }
        }
        ToolTipController toolTipController;
        public string ToolTip { get; set; }
        public bool ShowToolTips { get; set; } = true;
        public virtual string DisplayText => properties.GetDisplayText(EditValue);
        public override string Text { get => DisplayText; set => EditValue = value; }

        public event EventHandler EditValueChanged { add => properties.EditValueChanged += value; remove => properties.EditValueChanged -= value; }
        public event ChangingEventHandler EditValueChanging { add => properties.EditValueChanging += value; remove => properties.EditValueChanging -= value; }
        public event CustomDisplayTextEventHandler CustomDisplayText { add => properties.CustomDisplayText += value; remove => properties.CustomDisplayText -= value; }
        public event ConvertEditValueEventHandler ParseEditValue { add => properties.ParseEditValue += value; remove => properties.ParseEditValue -= value; }
        public event ConvertEditValueEventHandler FormatEditValue { add => properties.FormatEditValue += value; remove => properties.FormatEditValue -= value; }
        public event InvalidValueExceptionEventHandler InvalidValue { add => properties.InvalidValue += value; remove => properties.InvalidValue -= value; }

        protected virtual void OnEditValueChanging(ChangingEventArgs e) => properties.RaiseEditValueChanging(e);
        protected virtual void OnEditValueChanged()
        {
            isModified = true;
            if (lockEditValue == 0) UpdateDisplay();
            Invalidate();
            properties.RaiseEditValueChanged(EventArgs.Empty);
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>Sets the value from the hosted control without writing it back to that control.</summary>
        protected void SetEditValueFromInner(object value)
        {
            lockEditValue++;
            try { EditValue = value; } finally { lockEditValue--; }
        }

        /// <summary>The start value of the grid's in-place editor: the cell's value, which no one changed, so no change events.</summary>
        internal void SetStartValue(object value)
        {
            editValue = value;
            UpdateDisplay();
        }

        /// <summary>Shows the current value in the hosted control.</summary>
        protected virtual void UpdateDisplay() { }
        protected internal virtual void OnPropertiesChanged() { viewInfo = null; UpdateDisplay(); Invalidate(); }

        public virtual void SelectAll() { }
        public virtual void Reset() => EditValue = null;
        /// <summary>Shows the display text of the current value again (after what it depends on changed).</summary>
        protected virtual void UpdateDisplayText() { UpdateDisplay(); Invalidate(); }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (!e.Cancel) properties.RaiseValidating(e);
            if (!e.Cancel) oldEditValue = editValue;
        }
        protected override void OnEnter(EventArgs e) { base.OnEnter(e); properties.RaiseEnter(e); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); properties.RaiseLeave(e); }
        protected override void OnClick(EventArgs e) { base.OnClick(e); properties.RaiseClick(e); }
        protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); properties.RaiseDoubleClick(e); }
        protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); if (!e.Handled) properties.RaiseKeyDown(e); }
        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); if (!e.Handled) properties.RaiseKeyUp(e); }
        protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); if (!e.Handled) properties.RaiseKeyPress(e); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); properties.RaiseMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); properties.RaiseMouseUp(e); }
        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); properties.RaiseMouseWheel(e); }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); OnPropertiesChanged(); }

        /// <summary>Passes the key, mouse and click events of a hosted control on as this editor's events.</summary>
        protected void HookInner(Control inner)
        {
            inner.KeyDown += (s, e) => OnKeyDown(e);
            inner.KeyUp += (s, e) => OnKeyUp(e);
            inner.KeyPress += (s, e) => OnKeyPress(e);
            inner.Click += (s, e) => OnClick(e);
            inner.DoubleClick += (s, e) => OnDoubleClick(e);
            inner.MouseDown += (s, e) => OnMouseDown(Translate(inner, e));
            inner.MouseUp += (s, e) => OnMouseUp(Translate(inner, e));
            inner.MouseMove += (s, e) => OnMouseMove(Translate(inner, e));
            inner.MouseWheel += (s, e) => OnMouseWheel(Translate(inner, e));
        }
        MouseEventArgs Translate(Control inner, MouseEventArgs e)
            => new MouseEventArgs(e.Button, e.Clicks, e.X + inner.Left, e.Y + inner.Top, e.Delta);

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Control inner = InnerControl;
            if (inner != null && inner.Visible && inner.CanFocus) inner.Focus();
        }
        /// <summary>The hosted control that takes the focus and the input, if shown.</summary>
        protected virtual Control InnerControl => null;

        /// <summary>Paints the closed editor with the painter of its kind (text, buttons, check mark, ...).</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            BaseEditViewInfo vi = ViewInfo;
            vi.PaintAppearance.Assign(properties.Appearance);
            // Unless the appearance sets them, colours fall back to system colours: Control for a
            // read-only or disabled background and GrayText for disabled text. DevExpress takes
            // these from the active skin.
            if (!properties.Appearance.Options.UseBackColor) vi.PaintAppearance.BackColor = Enabled ? (ReadOnly ? SystemColors.Control : BackColor) : SystemColors.Control;
            if (!properties.Appearance.Options.UseForeColor) vi.PaintAppearance.ForeColor = Enabled ? ForeColor : SystemColors.GrayText;
            if (!properties.Appearance.Options.UseFont) vi.PaintAppearance.Font = Font;
            vi.EditValue = EditValue;
            vi.Focused = Focused;
            vi.CalcViewInfo(ClientRectangle);
            using (var cache = new GraphicsCache(e))
                Painter.Draw(new ControlGraphicsInfoArgs(vi, cache, ClientRectangle));
            if (errorText.Length > 0)
                using (var p = new Pen(Color.Red)) e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) errorTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The text box hosted by a TextEdit.</summary>
    public class TextBoxMaskBox : TextBox
    {
        public TextBoxMaskBox(TextEdit ownerEdit) { OwnerEdit = ownerEdit; BorderStyle = BorderStyle.None; }
        public TextEdit OwnerEdit { get; }
        public TextBox MaskBox => this;

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            var item = OwnerEdit.Properties;
            if (item != null && !item.Mask.IsCharAllowed(e.KeyChar)) { e.Handled = true; return; }
            base.OnKeyPress(e);
        }
    }

    public class TextEdit : BaseEdit
    {
        TextBoxMaskBox maskBox;
        bool updating;

        public TextEdit()
        {
            maskBox = CreateMaskBoxInstance();
            maskBox.TextChanged += (s, e) => OnMaskBox_ValueChanged(s, e);
            HookInner(maskBox);
            Controls.Add(maskBox);
            UpdateMaskBox();
        }

        public override string EditorTypeName => "TextEdit";
        public new RepositoryItemTextEdit Properties => base.Properties as RepositoryItemTextEdit;
        protected virtual TextBoxMaskBox CreateMaskBoxInstance() => new TextBoxMaskBox(this);
        /// <summary>The text box while the text is edited in place (null when the editor hides it).</summary>
        protected internal TextBoxMaskBox MaskBox => maskBox;
        protected override Control InnerControl => maskBox;

        /// <summary>Whether the text is typed in a text box (false: the painter draws it).</summary>
        protected virtual bool TextEditorVisible => true;
        protected virtual bool Multiline => false;

        public int SelectionStart { get => maskBox.SelectionStart; set => maskBox.SelectionStart = value; }
        public int SelectionLength { get => maskBox.SelectionLength; set => maskBox.SelectionLength = value; }
        public string SelectedText { get => maskBox.SelectedText; set => maskBox.SelectedText = value; }
        public override void SelectAll() => maskBox.SelectAll();
        public void DeselectAll() => maskBox.DeselectAll();
        public void Select(int start, int length) => maskBox.Select(start, length);
        public int MaxLength { get => Properties?.MaxLength ?? maskBox.MaxLength; set { if (Properties != null) Properties.MaxLength = value; } }
        public void ScrollToCaret() => maskBox.ScrollToCaret();
        public void Paste(string text) => maskBox.Paste(text);
        public void Paste() => maskBox.Paste();
        public void Copy() => maskBox.Copy();
        public void Cut() => maskBox.Cut();
        public void Undo() => maskBox.Undo();
        public string[] Lines { get => maskBox.Lines; set => maskBox.Lines = value; }

        /// <summary>The text being typed becomes the edit value (in the type of the value before, when it converts).</summary>
        protected virtual void OnMaskBox_ValueChanged(object sender, EventArgs e)
        {
            if (updating) return;
            ParseEditorValue();
        }

        /// <summary>Takes the typed text as the edit value.</summary>
        protected virtual void ParseEditorValue()
        {
            object value = ConvertText(maskBox.Text);
            var item = Properties;
            if (item != null) value = item.ParseValue(value);
            SetEditValueFromInner(value);
        }

        object ConvertText(string text)
        {
            object old = EditValue;
            var item = Properties;
            if (text.Length == 0 && item != null && item.Mask.IgnoreMaskBlank && (old == null || !(old is string))) return null;
            if (old == null || old is string || old is DBNull) return text;
            try { return Convert.ChangeType(text, old.GetType(), CultureInfo.CurrentCulture); }
            catch (Exception) { return text; }
        }

        protected override void UpdateDisplay()
        {
            if (maskBox == null) return;
            updating = true;
            try
            {
                var item = Properties;
                string text = item != null ? item.FormatValue(item.EditFormat, EditValue) : Convert.ToString(EditValue);
                if (maskBox.Text != text) maskBox.Text = text;
            }
            finally { updating = false; }
        }

        protected internal override void OnPropertiesChanged()
        {
            UpdateMaskBox();
            base.OnPropertiesChanged();
        }

        void UpdateMaskBox()
        {
            if (maskBox == null) return;
            var item = Properties;
            if (item != null)
            {
                maskBox.ReadOnly = item.ReadOnly;
                maskBox.MaxLength = item.MaxLength > 0 ? item.MaxLength : 32767;
                maskBox.CharacterCasing = item.CharacterCasing;
                if (item.PasswordChar != '\0') maskBox.PasswordChar = item.PasswordChar;
                maskBox.UseSystemPasswordChar = item.UseSystemPasswordChar;
                if (item.Appearance.Options.UseBackColor) maskBox.BackColor = item.Appearance.BackColor;
                if (item.Appearance.Options.UseForeColor) maskBox.ForeColor = item.Appearance.ForeColor;
                if (item.Appearance.Options.UseFont) maskBox.Font = item.Appearance.Font;
                HorzAlignment h = item.Appearance.TextOptions.HAlignment;
                maskBox.TextAlign = h == HorzAlignment.Far ? HorizontalAlignment.Right : h == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            }
            maskBox.Multiline = Multiline;
            maskBox.Visible = TextEditorVisible;
            LayoutMaskBox();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutMaskBox();
        }

        void LayoutMaskBox()
        {
            if (maskBox == null || !maskBox.Visible) return;
            BaseEditViewInfo vi = ViewInfo;
            vi.CalcViewInfo(ClientRectangle);
            Rectangle r = vi.ContentRect;
            if (!Multiline) r = new Rectangle(r.X, r.Y + Math.Max(0, (r.Height - maskBox.PreferredHeight) / 2), r.Width, Math.Min(r.Height, maskBox.PreferredHeight));
            maskBox.Bounds = r;
        }

        /// <summary>A text that does not fit the mask is refused (InvalidValue) and keeps the focus.</summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            var item = Properties;
            if (item != null && maskBox.Visible && !item.ReadOnly && !item.Mask.IsMatch(maskBox.Text))
            {
                var ie = new InvalidValueExceptionEventArgs(Localizer.Active.GetLocalizedString(StringId.InvalidValueText), null, maskBox.Text);
                item.RaiseInvalidValue(ie);
                if (ie.ExceptionMode != ExceptionMode.Ignore && ie.ExceptionMode != ExceptionMode.NoAction) { ErrorText = ie.ErrorText; e.Cancel = true; return; }
            }
            ErrorText = string.Empty;
            base.OnValidating(e);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Size = new Size(100, 96); }
        public override string EditorTypeName => "MemoEdit";
        public new RepositoryItemMemoEdit Properties => base.Properties as RepositoryItemMemoEdit;
        protected override bool Multiline => true;
        protected internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            var item = Properties;
            if (item != null && MaskBox != null)
            {
                MaskBox.ScrollBars = item.ScrollBars;
                MaskBox.WordWrap = item.WordWrap;
                MaskBox.AcceptsReturn = item.AcceptsReturn;
                MaskBox.AcceptsTab = item.AcceptsTab;
            }
        }
    }

    public class ButtonEdit : TextEdit
    {
        public override string EditorTypeName => "ButtonEdit";
        public new RepositoryItemButtonEdit Properties => base.Properties as RepositoryItemButtonEdit;
        protected override bool TextEditorVisible => Properties == null || Properties.TextEditStyle == TextEditStyles.Standard;

        public event ButtonPressedEventHandler ButtonClick { add => Properties.ButtonClick += value; remove => Properties.ButtonClick -= value; }
        public event ButtonPressedEventHandler ButtonPressed { add => Properties.ButtonPressed += value; remove => Properties.ButtonPressed -= value; }

        /// <summary>Raises ButtonPressed and ButtonClick for a button as if it was clicked.</summary>
        public void PerformClick(EditorButton button)
        {
            if (button == null || !button.Enabled || !Enabled) return;
            OnClickButton(new EditorButtonObjectInfoArgs(button, Properties.Appearance));
        }

        protected virtual void OnClickButton(EditorButtonObjectInfoArgs buttonInfo)
        {
            var e = new ButtonPressedEventArgs(buttonInfo.Button);
            Properties.RaiseButtonPressed(e);
            Properties.RaiseButtonClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || !Enabled) return;
            if (CanFocus && !ContainsFocus) Focus();
            var vi = ViewInfo as ButtonEditViewInfo;
            if (vi == null) return;
            vi.CalcViewInfo(ClientRectangle);
            EditorButtonObjectInfoArgs b = vi.ButtonInfoByPoint(e.Location);
            if (b != null) { if (b.Button.Enabled) OnClickButton(b); }
            else OnTextAreaMouseDown(e);
        }

        protected virtual void OnTextAreaMouseDown(MouseEventArgs e) { }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || Properties == null) return;
            foreach (EditorButton b in Properties.Buttons)
                if (b.Shortcut.IsExist && b.Shortcut.Key == e.KeyData) { PerformClick(b); e.Handled = true; return; }
        }
    }

    /// <summary>A button edit with a drop-down window (CreatePopupForm), opened by its combo button.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        PopupBaseForm popupForm;

        public override string EditorTypeName => "PopupBaseEdit";
        public new RepositoryItemPopupBase Properties => base.Properties as RepositoryItemPopupBase;
        protected PopupBaseForm PopupForm => popupForm;
        public bool IsPopupOpen => popupForm != null && !popupForm.IsDisposed && popupForm.Visible;

        public event CancelEventHandler QueryPopUp { add => Properties.QueryPopUp += value; remove => Properties.QueryPopUp -= value; }
        public event CancelEventHandler QueryCloseUp { add => Properties.QueryCloseUp += value; remove => Properties.QueryCloseUp -= value; }
        public event EventHandler BeforePopup { add => Properties.BeforePopup += value; remove => Properties.BeforePopup -= value; }
        public event EventHandler Popup { add => Properties.Popup += value; remove => Properties.Popup -= value; }
        public event ClosedEventHandler Closed { add => Properties.Closed += value; remove => Properties.Closed -= value; }
        public event CloseUpEventHandler CloseUp { add => Properties.CloseUp += value; remove => Properties.CloseUp -= value; }

        protected virtual PopupBaseForm CreatePopupForm() => null;

        public virtual void ShowPopup()
        {
            if (IsPopupOpen || ReadOnly || !Enabled) return;
            var q = new CancelEventArgs();
            Properties.RaiseQueryPopUp(q);
            if (q.Cancel) return;
            Properties.RaiseBeforePopup(EventArgs.Empty);
            if (popupForm == null || popupForm.IsDisposed) popupForm = CreatePopupForm();
            if (popupForm == null) return;
            popupForm.ShowPopupForm();
            OnPopupShown();
            Properties.RaisePopup(EventArgs.Empty);
        }

        public virtual void ClosePopup() => ClosePopup(PopupCloseMode.Normal);
        internal void ClosePopupCore(PopupCloseMode closeMode) => ClosePopup(closeMode);

        /// <summary>Hides the popup; unless cancelled, its result becomes the edit value (CloseUp may change or refuse it).</summary>
        protected virtual void ClosePopup(PopupCloseMode closeMode)
        {
            if (!IsPopupOpen) return;
            if (closeMode == PopupCloseMode.Normal)
            {
                var q = new CancelEventArgs();
                Properties.RaiseQueryCloseUp(q);
                if (q.Cancel) return;
            }
            object value = popupForm.ResultValue;
            popupForm.HidePopupForm();
            var cu = new CloseUpEventArgs(value, closeMode != PopupCloseMode.Cancel, closeMode);
            Properties.RaiseCloseUp(cu);
            if (cu.AcceptValue) AcceptPopupValue(cu.Value);
            OnPopupClosed(closeMode);
            Properties.RaiseClosed(new ClosedEventArgs(closeMode));
            if (CanFocus) Focus();
        }

        protected virtual void AcceptPopupValue(object value) => EditValue = value;
        protected virtual void OnPopupShown() { }
        protected virtual void OnPopupClosed(PopupCloseMode closeMode) { }

        protected override void OnClickButton(EditorButtonObjectInfoArgs buttonInfo)
        {
            ButtonPredefines k = buttonInfo.Button.Kind;
            if (k == ButtonPredefines.Combo || k == ButtonPredefines.DropDown)
            {
                if (IsPopupOpen) ClosePopup(PopupCloseMode.ButtonClick); else ShowPopup();
            }
            base.OnClickButton(buttonInfo);
        }

        protected override void OnTextAreaMouseDown(MouseEventArgs e)
        {
            if (Properties.TextEditStyle != TextEditStyles.Standard && Properties.ShowDropDown != ShowDropDown.Never
                && (Properties.ShowDropDown == ShowDropDown.SingleClick || e.Clicks > 1))
            {
                if (IsPopupOpen) ClosePopup(PopupCloseMode.Normal); else ShowPopup();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.F4 || e.KeyData == (Keys.Alt | Keys.Down)) { if (IsPopupOpen) ClosePopup(); else ShowPopup(); e.Handled = true; return; }
            if (IsPopupOpen && e.KeyCode == Keys.Escape) { ClosePopup(PopupCloseMode.Cancel); e.Handled = true; return; }
            if (IsPopupOpen && e.KeyCode == Keys.Enter) { ClosePopup(PopupCloseMode.Normal); e.Handled = true; return; }
            base.OnKeyDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && popupForm != null) { popupForm.Dispose(); popupForm = null; }
            base.Dispose(disposing);
        }
    }

    /// <summary>The panel a PopupContainerEdit shows in its drop-down window.</summary>
    public class PopupContainerControl : Panel
    {
        public PopupContainerControl() { BorderStyle = BorderStyle.None; Visible = false; }
        public PopupContainerEdit OwnerEdit { get; set; }
    }

    public class PopupContainerEdit : PopupBaseEdit
    {
        public override string EditorTypeName => "PopupContainerEdit";
        public new RepositoryItemPopupContainerEdit Properties => base.Properties as RepositoryItemPopupContainerEdit;
        public event QueryResultValueEventHandler QueryResultValue { add => Properties.QueryResultValue += value; remove => Properties.QueryResultValue -= value; }
        public event QueryDisplayTextEventHandler QueryDisplayText { add => Properties.QueryDisplayText += value; remove => Properties.QueryDisplayText -= value; }

        protected override PopupBaseForm CreatePopupForm() => Properties.PopupControl == null ? null : new Popup.PopupContainerForm(this);

        public override void ShowPopup()
        {
            if (Properties.PopupControl != null) Properties.PopupControl.OwnerEdit = this;
            base.ShowPopup();
        }
    }

    public class ComboBoxEdit : PopupBaseEdit
    {
        int selectedIndex = -1;

        public override string EditorTypeName => "ComboBoxEdit";
        public new RepositoryItemComboBox Properties => base.Properties as RepositoryItemComboBox;
        protected new Popup.PopupListBoxForm PopupForm => base.PopupForm as Popup.PopupListBoxForm;

        public event EventHandler SelectedIndexChanged { add => Properties.SelectedIndexChanged += value; remove => Properties.SelectedIndexChanged -= value; }
        public event EventHandler SelectedValueChanged { add => Properties.SelectedValueChanged += value; remove => Properties.SelectedValueChanged -= value; }

        protected override PopupBaseForm CreatePopupForm() => new Popup.PopupListBoxForm(this);

        /// <summary>The index of the edit value in the items, -1 when it is none of them.</summary>
        public virtual int SelectedIndex
        {
            get => Properties.Items.IndexOf(EditValue) >= 0 ? Properties.Items.IndexOf(EditValue) : ItemIndexOfValue(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? ItemValue(Properties.Items[value]) : null;
        }

        public virtual object SelectedItem
        {
            get { int i = SelectedIndex; return i >= 0 ? Properties.Items[i] : null; }
            set => EditValue = value == null ? null : ItemValue(value);
        }

        protected virtual object ItemValue(object item) => item;
        internal object SelectedItemValue(int index) => index >= 0 && index < Properties.Items.Count ? ItemValue(Properties.Items[index]) : null;
        protected virtual int ItemIndexOfValue(object value) => -1;

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            int i = SelectedIndex;
            if (i != selectedIndex)
            {
                selectedIndex = i;
                Properties.RaiseSelectedIndexChanged(EventArgs.Empty);
            }
            Properties.RaiseSelectedValueChanged(EventArgs.Empty);
        }

        /// <summary>Typed text selects the item of that text when there is one, else becomes the value where TakesUnlistedText.</summary>
        protected override void ParseEditorValue()
        {
            string text = MaskBox.Text;
            foreach (object item in Properties.Items)
                if (string.Equals(Properties.GetItemText(item), text, StringComparison.CurrentCultureIgnoreCase)) { SetEditValueFromInner(ItemValue(item)); return; }
            if (TakesUnlistedText) base.ParseEditorValue();
        }

        /// <summary>Typed text that names no item becomes the value.</summary>
        protected virtual bool TakesUnlistedText => true;

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (Properties.CycleOnDblClick && Properties.TextEditStyle != TextEditStyles.Standard && !IsPopupOpen && Properties.Items.Count > 0 && !ReadOnly)
                SelectedIndex = (SelectedIndex + 1) % Properties.Items.Count;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (IsPopupOpen || ReadOnly || Properties.Items.Count == 0 || !Focused && !ContainsFocus) return;
            int i = SelectedIndex + (e.Delta > 0 ? -1 : 1);
            if (i >= 0 && i < Properties.Items.Count) SelectedIndex = i;
        }
    }

    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public override string EditorTypeName => "ImageComboBoxEdit";
        public new RepositoryItemImageComboBox Properties => base.Properties as RepositoryItemImageComboBox;
        protected override object ItemValue(object item) => item is ImageComboBoxItem i ? i.Value : item;
        // an image combo's value is always one of its items
        protected override bool TakesUnlistedText => false;
        protected override int ItemIndexOfValue(object value)
        {
            ImageComboBoxItem i = Properties.Items.GetItem(value);
            return i == null ? -1 : Properties.Items.IndexOf(i);
        }
    }

    /// <summary>A drop-down list of check boxes; the edit value is the checked values joined by the separator.</summary>
    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        public override string EditorTypeName => "CheckedComboBoxEdit";
        public new RepositoryItemCheckedComboBoxEdit Properties => base.Properties as RepositoryItemCheckedComboBoxEdit;
        protected override PopupBaseForm CreatePopupForm() => new Popup.PopupCheckedListForm(this);

        internal string GetCheckedValue()
        {
            var list = new System.Collections.Generic.List<string>();
            foreach (CheckedListBoxItem i in Properties.Items) if (i.CheckState == CheckState.Checked) list.Add(Convert.ToString(i.Value));
            return string.Join(Properties.SeparatorChar + " ", list);
        }
    }

    public class DateEdit : PopupBaseEdit
    {
        public override string EditorTypeName => "DateEdit";
        public new RepositoryItemDateEdit Properties => base.Properties as RepositoryItemDateEdit;
        public DateTime DateTime { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }
        protected override PopupBaseForm CreatePopupForm() => new Popup.PopupDateForm(this);
    }

    public class ColorEdit : PopupBaseEdit
    {
        public override string EditorTypeName => "ColorEdit";
        public new RepositoryItemColorEdit Properties => base.Properties as RepositoryItemColorEdit;
        public Color Color { get => EditValue is Color c ? c : Color.Empty; set => EditValue = value; }

        /// <summary>Opens the colour dialog in place of a drop-down window.</summary>
        public override void ShowPopup()
        {
            // The colour is picked in a modal ColorDialog, where DevExpress opens a drop-down
            // colour palette. IsPopupOpen stays false throughout. Only QueryPopUp and Closed are
            // raised; BeforePopup, Popup, QueryCloseUp and CloseUp are not. Closed comes after
            // both OK and Cancel.
            if (ReadOnly || !Enabled) return;
            var q = new CancelEventArgs();
            Properties.RaiseQueryPopUp(q);
            if (q.Cancel) return;
            using (var d = new ColorDialog { Color = Color, FullOpen = true })
                if (d.ShowDialog(FindForm()) == DialogResult.OK) EditValue = d.Color;
            Properties.RaiseClosed(new ClosedEventArgs(PopupCloseMode.Normal));
        }
    }

    public class ImageEdit : PopupBaseEdit
    {
        public override string EditorTypeName => "ImageEdit";
        public new RepositoryItemImageEdit Properties => base.Properties as RepositoryItemImageEdit;
        public Image Image { get => EditValue as Image; set => EditValue = value; }
        protected override PopupBaseForm CreatePopupForm() => new Popup.PopupImageForm(this);
    }

    /// <summary>A number editor hosting a NumericUpDown.</summary>
    public class SpinEdit : BaseEdit
    {
        readonly NumericUpDown spin = new NumericUpDown { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };
        bool updating;

        public SpinEdit()
        {
            spin.ValueChanged += (s, e) => { if (!updating) SetEditValueFromInner(Properties.ParseValue(spin.Value)); };
            HookInner(spin);
            Controls.Add(spin);
            Padding = new Padding(1);
            base.EditValue = 0m;
            OnPropertiesChanged();
        }

        public override string EditorTypeName => "SpinEdit";
        public new RepositoryItemSpinEdit Properties => base.Properties as RepositoryItemSpinEdit;
        protected override Control InnerControl => spin;
        public decimal Value
        {
            get { try { return EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue); } catch (Exception) { return 0m; } }
            set => EditValue = Properties.CheckValue(value);
        }

        protected internal override void OnPropertiesChanged()
        {
            var p = Properties;
            if (p != null)
            {
                updating = true;
                try
                {
                    bool unlimited = p.MinValue == 0 && p.MaxValue == 0;
                    spin.Minimum = unlimited ? decimal.MinValue : p.MinValue;
                    spin.Maximum = unlimited ? decimal.MaxValue : p.MaxValue;
                    spin.Increment = p.Increment;
                    spin.DecimalPlaces = p.IsFloatValue ? DecimalPlacesOf(p) : 0;
                    spin.ReadOnly = p.ReadOnly;
                    spin.InterceptArrowKeys = !p.ReadOnly;
                }
                finally { updating = false; }
            }
            base.OnPropertiesChanged();
        }

        static int DecimalPlacesOf(RepositoryItemSpinEdit p)
        {
            string mask = p.Mask.EditMask ?? string.Empty;
            if (mask.Length > 1 && (mask[0] == 'n' || mask[0] == 'N' || mask[0] == 'f' || mask[0] == 'F' || mask[0] == 'g' || mask[0] == 'G') && int.TryParse(mask.Substring(1), out int n))
                return Math.Min(n, 10);
            int dot = mask.IndexOf('.');
            if (dot >= 0) return Math.Min(mask.Length - dot - 1, 10);
            int inc = (decimal.GetBits(p.Increment)[3] >> 16) & 0xFF;
            return Math.Max(2, inc);
        }

        protected override void UpdateDisplay()
        {
            updating = true;
            try { spin.Value = Math.Max(spin.Minimum, Math.Min(spin.Maximum, Value)); }
            finally { updating = false; }
        }

        public override void SelectAll() => spin.Select(0, spin.Text.Length);
    }

    /// <summary>A check box editor hosting a CheckBox; the edit value is ValueChecked, ValueUnchecked or ValueGrayed.</summary>
    public class CheckEdit : BaseEdit
    {
        readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill, AutoCheck = false };
        bool updating;

        public CheckEdit()
        {
            box.Click += (s, e) => { if (!ReadOnly && Enabled) Toggle(); };
            HookInner(box);
            Controls.Add(box);
            base.EditValue = false;
            UpdateDisplay();
        }

        public override string EditorTypeName => "CheckEdit";
        public new RepositoryItemCheckEdit Properties => base.Properties as RepositoryItemCheckEdit;
        protected override Control InnerControl => box;
        public event EventHandler CheckedChanged { add => Properties.CheckedChanged += value; remove => Properties.CheckedChanged -= value; }
        public event EventHandler CheckStateChanged;

        public CheckState CheckState
        {
            get => Properties.GetCheckState(EditValue);
            set => EditValue = Properties.GetValue(value);
        }
        public bool Checked { get => CheckState == CheckState.Checked; set => CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        public override string Text { get => Properties.Caption; set => Properties.Caption = value; }

        /// <summary>Unchecked → checked → (grayed when allowed) → unchecked.</summary>
        public void Toggle()
        {
            CheckState s = CheckState;
            CheckState = s == CheckState.Unchecked ? CheckState.Checked : s == CheckState.Checked && Properties.AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked;
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            Properties.RaiseCheckedChanged(EventArgs.Empty);
            CheckStateChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void UpdateDisplay()
        {
            if (updating) return;
            updating = true;
            try
            {
                box.ThreeState = Properties.AllowGrayed;
                box.CheckState = CheckState;
                box.Text = Properties.Caption;
                box.Enabled = Enabled;
                box.Appearance = Properties.CheckStyle == CheckStyles.Style4 ? System.Windows.Forms.Appearance.Button : System.Windows.Forms.Appearance.Normal;
            }
            finally { updating = false; }
        }
    }

    /// <summary>A group of radio buttons; the edit value is the checked item's value.</summary>
    public class RadioGroup : BaseEdit
    {
        public override string EditorTypeName => "RadioGroup";
        public new RepositoryItemRadioGroup Properties => base.Properties as RepositoryItemRadioGroup;
        public int SelectedIndex { get => Properties.Items.GetItemIndexByValue(EditValue); set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null; }

        protected override void UpdateDisplay()
        {
            // Each item becomes a real Windows Forms RadioButton, where DevExpress draws the radio
            // items itself. The buttons are rebuilt only when the item count differs from the
            // control count. A changed Description or Enabled on an existing item keeps the old
            // button until the count changes.
            if (Controls.Count != Properties.Items.Count)
            {
                Controls.Clear();
                for (int i = 0; i < Properties.Items.Count; i++)
                {
                    int index = i;
                    var rb = new RadioButton { Text = Properties.Items[i].Description, AutoCheck = false, Enabled = Properties.Items[i].Enabled };
                    rb.Click += (s, e) => { if (!ReadOnly) SelectedIndex = index; };
                    Controls.Add(rb);
                }
                PerformLayout();
            }
            int sel = SelectedIndex;
            for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == sel;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int n = Controls.Count;
            if (n == 0) return;
            int cols = Properties.Columns > 0 ? Properties.Columns : 1;
            int rows = (n + cols - 1) / cols;
            int w = ClientSize.Width / cols, h = Math.Max(1, ClientSize.Height / rows);
            for (int i = 0; i < n; i++) Controls[i].Bounds = new Rectangle(i % cols * w + 2, i / cols * h, w - 4, h);
        }
    }

    /// <summary>A progress bar; Position is the edit value.</summary>
    public class ProgressBarControl : BaseEdit
    {
        public override string EditorTypeName => "ProgressBarControl";
        public new RepositoryItemProgressBar Properties => base.Properties as RepositoryItemProgressBar;
        public int Position { get => Properties.GetPosition(EditValue); set => EditValue = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value)); }
        public void PerformStep() => Position += Properties.Step;
        public void Increment(int value) => Position += value;
    }

    /// <summary>A list box whose DrawItem handlers may draw the items (ListBoxDrawItemEventArgs).</summary>
    public class ListBoxControl : ListBox, System.ComponentModel.ISupportInitialize
    {
        SortOrder sortOrder;
        public ListBoxControl() { DrawMode = DrawMode.OwnerDrawFixed; IntegralHeight = false; }
        // a designer's initialization: the list is drawn once it is done
        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();
        public new event ListBoxDrawItemEventHandler DrawItem;
        public bool HotTrackItems { get; set; }
        public int ItemCount => Items.Count;
        public SortOrder SortOrder
        {
            get => sortOrder;
            // ListBox.Sorted sorts ascending only, so SortOrder.Descending gives an ascending list
            // here, unlike DevExpress, which sorts descending. With a DataSource set, Sorted is
            // left as it is.
            set { sortOrder = value; if (DataSource == null) Sorted = value != SortOrder.None; }
        }
        public BaseListBoxViewInfo GetViewInfo() => new BaseListBoxViewInfo(this);
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count) { e.DrawBackground(); return; }
            var a = new AppearanceObject(Appearance);
            if (!a.Options.UseFont) a.Font = Font;
            bool selected = (e.State & DrawItemState.Selected) != 0;
            if (!a.Options.UseForeColor || selected) a.ForeColor = selected ? SystemColors.HighlightText : ForeColor;
            if (!a.Options.UseBackColor || selected) a.BackColor = selected ? SystemColors.Highlight : BackColor;
            using (var cache = new GraphicsCache(e.Graphics))
            {
                var de = new ListBoxDrawItemEventArgs(cache, a, e.Bounds, Items[e.Index], e.Index, e.State);
                DrawItem?.Invoke(this, de);
                if (!de.Handled) DrawItemCore(de);
            }
        }

        protected internal virtual void DrawItemCore(ListBoxDrawItemEventArgs e)
        {
            e.Cache.FillRectangle(e.Appearance.GetBackBrush(e.Cache), e.Bounds);
            TextRenderer.DrawText(e.Graphics, GetItemText(e.Item), e.Appearance.GetFont(), e.Bounds, e.Appearance.GetForeColor(), TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>The state of a drawn list item, readable both as DrawItemState and as ObjectState.</summary>
    public struct ListBoxItemState
    {
        readonly DrawItemState state;
        public ListBoxItemState(DrawItemState state) { this.state = state; }
        public static implicit operator DrawItemState(ListBoxItemState s) => s.state;
        public static implicit operator ObjectState(ListBoxItemState s)
            => (s.state & DrawItemState.Selected) != 0 ? ObjectState.Selected : (s.state & DrawItemState.HotLight) != 0 ? ObjectState.Hot
                : (s.state & DrawItemState.Disabled) != 0 ? ObjectState.Disabled : ObjectState.Normal;
        public override string ToString() => state.ToString();
    }

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(GraphicsCache cache, AppearanceObject appearance, Rectangle bounds, object item, int index, DrawItemState state)
        {
            Cache = cache; Appearance = appearance; Bounds = bounds; Item = item; Index = index; State = new ListBoxItemState(state);
        }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public AppearanceObject Appearance { get; }
        public Rectangle Bounds { get; }
        public object Item { get; }
        public int Index { get; }
        public ListBoxItemState State { get; }
        public bool Handled { get; set; }
    }
    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    /// <summary>A button with an arrow part that opens its DropDownControl (a DXPopupMenu or a context menu).</summary>
    public class DropDownButton : Button
    {
        /// <summary>
        /// DevExpress builds DropDownButton on its SimpleButton. Here it is a plain Windows Forms
        /// Button with an arrow strip of this fixed width painted over its right edge. A
        /// left-button release inside that strip, or anywhere when ActAsDropDown is set, opens the
        /// drop-down instead of clicking.
        /// </summary>
        const int ArrowWidth = 16;
        public object DropDownControl { get; set; }
        public bool ActAsDropDown { get; set; }
        public event EventHandler ArrowButtonClick;

        public void ShowDropDown()
        {
            var p = new Point(0, Height);
            if (DropDownControl is Utils.Menu.DXPopupMenu m) m.ShowPopup(this, p);
            else if (DropDownControl is ContextMenuStrip c) c.Show(this, p);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && DropDownControl != null && (ActAsDropDown || e.X >= Width - ArrowWidth) && ClientRectangle.Contains(e.Location))
            {
                ArrowButtonClick?.Invoke(this, EventArgs.Empty);
                ShowDropDown();
                return;
            }
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (DropDownControl == null) return;
            int x = Width - ArrowWidth, y = Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
            e.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                new[] { new Point(x + 4, y - 2), new Point(x + 12, y - 2), new Point(x + 8, y + 2) });
        }
    }
}
