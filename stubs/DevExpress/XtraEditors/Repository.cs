// Stand-in for DevExpress.XtraEditors.Repository: the repository items, i.e. the settings and events of an
// editor kind, shared by every editor (and grid cell) made from them; own code written from the callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings and events of one editor kind. CreateEditor makes the editor registered under
    /// EditorTypeName and gives it a copy of these settings and handlers (Assign); the editor raises the
    /// handlers with itself as sender.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        static readonly object editValueChanged = new object(), editValueChanging = new object(), validating = new object(),
            customDisplayText = new object(), formatEditValue = new object(), parseEditValue = new object(), enter = new object(),
            leave = new object(), click = new object(), doubleClick = new object(), keyDown = new object(), keyPress = new object(),
            keyUp = new object(), mouseDown = new object(), mouseUp = new object(), mouseWheel = new object(), invalidValue = new object(), propertiesChanged = new object();

        bool readOnly;
        int lockUpdate;

        public RepositoryItem()
        {
            Appearance.Changed += (s, e) => OnPropertiesChanged();
        }

        public virtual string EditorTypeName => "TextEdit";
        /// <summary>The editor that owns these settings, null for a repository's shared item.</summary>
        public BaseEdit OwnerEdit { get; private set; }
        internal void SetOwnerEdit(BaseEdit edit) => OwnerEdit = edit;

        /// <summary>
        /// Name, NullText, Enabled, AutoHeight and the other auto-properties in this stub only
        /// store their value. DevExpress setters call OnPropertiesChanged, so editors made from the
        /// item refresh. This stub raises PropertiesChanged only from ReadOnly, Appearance,
        /// EndUpdate, and in subclasses from MaxLength, CharacterCasing, TextEditStyle, the mask,
        /// the buttons and the combo and checked combo item collections.
        /// </summary>
        public string Name { get; set; } = string.Empty;
        public object Tag { get; set; }
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        public virtual bool ReadOnly { get => readOnly; set { readOnly = value; OnPropertiesChanged(); } }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool AutoHeight { get; set; } = true;
        public bool AllowFocused { get; set; } = true;
        public string NullText { get; set; } = string.Empty;
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
        public virtual ExportMode ExportMode { get; set; }

        public event EventHandler EditValueChanged { add => Events.AddHandler(editValueChanged, value); remove => Events.RemoveHandler(editValueChanged, value); }
        public event ChangingEventHandler EditValueChanging { add => Events.AddHandler(editValueChanging, value); remove => Events.RemoveHandler(editValueChanging, value); }
        public event CancelEventHandler Validating { add => Events.AddHandler(validating, value); remove => Events.RemoveHandler(validating, value); }
        public event CustomDisplayTextEventHandler CustomDisplayText { add => Events.AddHandler(customDisplayText, value); remove => Events.RemoveHandler(customDisplayText, value); }
        public event ConvertEditValueEventHandler FormatEditValue { add => Events.AddHandler(formatEditValue, value); remove => Events.RemoveHandler(formatEditValue, value); }
        public event ConvertEditValueEventHandler ParseEditValue { add => Events.AddHandler(parseEditValue, value); remove => Events.RemoveHandler(parseEditValue, value); }
        public event InvalidValueExceptionEventHandler InvalidValue { add => Events.AddHandler(invalidValue, value); remove => Events.RemoveHandler(invalidValue, value); }
        public event EventHandler Enter { add => Events.AddHandler(enter, value); remove => Events.RemoveHandler(enter, value); }
        public event EventHandler Leave { add => Events.AddHandler(leave, value); remove => Events.RemoveHandler(leave, value); }
        public event EventHandler Click { add => Events.AddHandler(click, value); remove => Events.RemoveHandler(click, value); }
        public event EventHandler DoubleClick { add => Events.AddHandler(doubleClick, value); remove => Events.RemoveHandler(doubleClick, value); }
        public event KeyEventHandler KeyDown { add => Events.AddHandler(keyDown, value); remove => Events.RemoveHandler(keyDown, value); }
        public event KeyEventHandler KeyUp { add => Events.AddHandler(keyUp, value); remove => Events.RemoveHandler(keyUp, value); }
        public event KeyPressEventHandler KeyPress { add => Events.AddHandler(keyPress, value); remove => Events.RemoveHandler(keyPress, value); }
        public event MouseEventHandler MouseDown { add => Events.AddHandler(mouseDown, value); remove => Events.RemoveHandler(mouseDown, value); }
        public event MouseEventHandler MouseWheel { add => Events.AddHandler(mouseWheel, value); remove => Events.RemoveHandler(mouseWheel, value); }
        public event MouseEventHandler MouseUp { add => Events.AddHandler(mouseUp, value); remove => Events.RemoveHandler(mouseUp, value); }
        public event EventHandler PropertiesChanged { add => Events.AddHandler(propertiesChanged, value); remove => Events.RemoveHandler(propertiesChanged, value); }

        /// <summary>The handlers stored for a key, for the editors and subclasses that raise them.</summary>
        protected internal new EventHandlerList Events => base.Events;
        protected internal object Sender => (object)OwnerEdit ?? this;

        protected internal virtual void RaiseEditValueChanged(EventArgs e) => (Events[editValueChanged] as EventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseEditValueChanging(ChangingEventArgs e) => (Events[editValueChanging] as ChangingEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseValidating(CancelEventArgs e) => (Events[validating] as CancelEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseCustomDisplayText(CustomDisplayTextEventArgs e) => (Events[customDisplayText] as CustomDisplayTextEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseFormatEditValue(ConvertEditValueEventArgs e) => (Events[formatEditValue] as ConvertEditValueEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseParseEditValue(ConvertEditValueEventArgs e) => (Events[parseEditValue] as ConvertEditValueEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseInvalidValue(InvalidValueExceptionEventArgs e) => (Events[invalidValue] as InvalidValueExceptionEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseEnter(EventArgs e) => (Events[enter] as EventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseLeave(EventArgs e) => (Events[leave] as EventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseClick(EventArgs e) => (Events[click] as EventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseDoubleClick(EventArgs e) => (Events[doubleClick] as EventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseKeyDown(KeyEventArgs e) => (Events[keyDown] as KeyEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseKeyUp(KeyEventArgs e) => (Events[keyUp] as KeyEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseKeyPress(KeyPressEventArgs e) => (Events[keyPress] as KeyPressEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseMouseDown(MouseEventArgs e) => (Events[mouseDown] as MouseEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseMouseWheel(MouseEventArgs e) => (Events[mouseWheel] as MouseEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseMouseUp(MouseEventArgs e) => (Events[mouseUp] as MouseEventHandler)?.Invoke(Sender, e);

        protected internal void OnPropertiesChanged()
        {
            if (lockUpdate > 0) return;
            (Events[propertiesChanged] as EventHandler)?.Invoke(this, EventArgs.Empty);
            OwnerEdit?.OnPropertiesChanged();
        }

        public virtual void BeginUpdate() => lockUpdate++;
        public virtual void EndUpdate() { if (--lockUpdate == 0) OnPropertiesChanged(); }
        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();

        /// <summary>
        /// Copies the settings and event handlers of another item: every public settable property, the
        /// appearances, formats and the mask; collections are copied by the subclasses that hold them.
        /// </summary>
        public virtual void Assign(RepositoryItem item)
        {
            if (item == null || item == this) return;
            BeginUpdate();
            try
            {
                foreach (PropertyInfo p in item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0 || p.Name == "Site" || p.Name == "Name") continue;
                    if (!p.DeclaringType.IsAssignableFrom(GetType())) continue;
                    if (p.GetSetMethod() == null) continue;
                    try { p.SetValue(this, p.GetValue(item)); } catch (TargetInvocationException) { }
                }
                Name = item.Name;
                Appearance.Assign(item.Appearance);
                AppearanceReadOnly.Assign(item.AppearanceReadOnly);
                AppearanceDisabled.Assign(item.AppearanceDisabled);
                AppearanceFocused.Assign(item.AppearanceFocused);
                DisplayFormat.Assign(item.DisplayFormat);
                EditFormat.Assign(item.EditFormat);
                Events.AddHandlers(item.Events);
            }
            finally { EndUpdate(); }
        }

        /// <summary>Makes the editor of this kind, holding a copy of these settings and handlers.</summary>
        public virtual BaseEdit CreateEditor()
        {
            EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
            BaseEdit edit = info != null ? info.CreateEditor() : new TextEdit();
            edit.Properties.Assign(this);
            return edit;
        }

        /// <summary>The view info of this kind (for drawing a value without an editor, e.g. in a grid cell).</summary>
        public virtual BaseEditViewInfo CreateViewInfo()
        {
            EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
            return info != null ? info.CreateViewInfo(this) : new BaseEditViewInfo(this);
        }

        /// <summary>The registration of this kind (editor, view info and painter types).</summary>
        public EditorClassInfo EditorClassInfo => EditorRegistrationInfo.Default.Editors[EditorTypeName];
        /// <summary>The painter of this kind (the registered instance, which also draws the editors).</summary>
        public BaseEditPainter Painter => EditorClassInfo?.Painter ?? defaultPainter;
        static readonly BaseEditPainter defaultPainter = new TextEditPainter();
        public bool IsDisposed { get; private set; }
        protected override void Dispose(bool disposing) { IsDisposed = true; base.Dispose(disposing); }
        /// <summary>Removes every event handler.</summary>
        public void ResetEvents() => base.Events.Dispose();

        public string GetDisplayText(object editValue) => GetDisplayText(DisplayFormat, editValue);

        public virtual string GetDisplayText(FormatInfo format, object editValue)
        {
            string text = FormatValue(format, editValue);
            var e = new CustomDisplayTextEventArgs(editValue, text);
            RaiseCustomDisplayText(e);
            return e.DisplayText;
        }

        /// <summary>The text of a value with a format; the null text for null.</summary>
        protected internal virtual string FormatValue(FormatInfo format, object editValue)
        {
            if (editValue == null || editValue is DBNull) return NullText;
            var c = new ConvertEditValueEventArgs(editValue);
            RaiseFormatEditValue(c);
            if (c.Handled) editValue = c.Value;
            if (format != null && format.FormatType != FormatType.None && !string.IsNullOrEmpty(format.FormatString) && editValue is IFormattable f)
            {
                try
                {
                    string fs = format.FormatString;
                    return fs.Contains("{") ? string.Format(fs, editValue) : f.ToString(fs, null);
                }
                catch (FormatException) { }
            }
            return Convert.ToString(editValue);
        }

        /// <summary>Turns what the user entered into the edit value (ParseEditValue may replace it).</summary>
        protected internal virtual object ParseValue(object value)
        {
            var e = new ConvertEditValueEventArgs(value);
            RaiseParseEditValue(e);
            return e.Value;
        }

        public virtual RepositoryItem Clone()
        {
            var r = (RepositoryItem)Activator.CreateInstance(GetType());
            r.Assign(this);
            return r;
        }
    }

    public enum ExportMode { Default, Value, DisplayText }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength;
        CharacterCasing casing;
        public RepositoryItemTextEdit() { Mask.Changed += (s, e) => OnPropertiesChanged(); }
        public override string EditorTypeName => "TextEdit";
        public MaskProperties Mask { get; } = new MaskProperties();
        public int MaxLength { get => maxLength; set { maxLength = value; OnPropertiesChanged(); } }
        public CharacterCasing CharacterCasing { get => casing; set { casing = value; OnPropertiesChanged(); } }
        public char PasswordChar { get; set; }
        public bool UseSystemPasswordChar { get; set; }
        public bool ValidateOnEnterKey { get; set; }
        public bool HideSelection { get; set; } = true;

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemTextEdit t) Mask.Assign(t.Mask);
        }

        protected internal override string FormatValue(FormatInfo format, object editValue)
        {
            if (Mask.UseMaskAsDisplayFormat && format == DisplayFormat && editValue is IFormattable f && Mask.IsNumeric)
                return Mask.FormatNumber(f);
            return base.FormatValue(format, editValue);
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public override string EditorTypeName => "MemoEdit";
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
        public bool WordWrap { get; set; } = true;
        public bool AcceptsReturn { get; set; } = true;
        public bool AcceptsTab { get; set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        static readonly object buttonClick = new object(), buttonPressed = new object();
        TextEditStyles textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            Buttons.CollectionChanged += (s, e) => OnPropertiesChanged();
        }
        public override string EditorTypeName => "ButtonEdit";
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public BorderStyles ButtonsStyle { get; set; }
        public virtual TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnPropertiesChanged(); } }

        public event ButtonPressedEventHandler ButtonClick { add => Events.AddHandler(buttonClick, value); remove => Events.RemoveHandler(buttonClick, value); }
        public event ButtonPressedEventHandler ButtonPressed { add => Events.AddHandler(buttonPressed, value); remove => Events.RemoveHandler(buttonPressed, value); }
        protected internal virtual void RaiseButtonClick(ButtonPressedEventArgs e) => (Events[buttonClick] as ButtonPressedEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseButtonPressed(ButtonPressedEventArgs e) => (Events[buttonPressed] as ButtonPressedEventHandler)?.Invoke(Sender, e);

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemButtonEdit b) Buttons.Assign(b.Buttons);
        }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        static readonly object queryPopUp = new object(), beforePopup = new object(), popup = new object(), closed = new object(),
            closeUp = new object(), queryCloseUp = new object();

        public RepositoryItemPopupBase() { Buttons[0].Kind = ButtonPredefines.Combo; }
        public override string EditorTypeName => "PopupBaseEdit";
        public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;
        /// <summary>Index of the button that opens the popup.</summary>
        public int ActionButtonIndex { get; set; }
        public bool PopupSizeable { get; set; } = true;
        public bool CloseOnOuterMouseClick { get; set; } = true;
        /// <summary>The popup closes when it loses the focus to another window.</summary>
        public bool CloseOnLostFocus { get; set; } = true;
        public bool ShowPopupCloseButton { get; set; } = true;
        public virtual bool ImmediatePopup { get; set; }
        public Size PopupFormSize { get; set; }
        public Size PopupFormMinSize { get; set; }

        public event CancelEventHandler QueryPopUp { add => Events.AddHandler(queryPopUp, value); remove => Events.RemoveHandler(queryPopUp, value); }
        public event CancelEventHandler QueryCloseUp { add => Events.AddHandler(queryCloseUp, value); remove => Events.RemoveHandler(queryCloseUp, value); }
        public event EventHandler BeforePopup { add => Events.AddHandler(beforePopup, value); remove => Events.RemoveHandler(beforePopup, value); }
        public event EventHandler Popup { add => Events.AddHandler(popup, value); remove => Events.RemoveHandler(popup, value); }
        public event ClosedEventHandler Closed { add => Events.AddHandler(closed, value); remove => Events.RemoveHandler(closed, value); }
        public event CloseUpEventHandler CloseUp { add => Events.AddHandler(closeUp, value); remove => Events.RemoveHandler(closeUp, value); }
        protected internal virtual void RaiseQueryPopUp(CancelEventArgs e) => (Events[queryPopUp] as CancelEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseQueryCloseUp(CancelEventArgs e) => (Events[queryCloseUp] as CancelEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseBeforePopup(EventArgs e) => (Events[beforePopup] as EventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaisePopup(EventArgs e) => (Events[popup] as EventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseClosed(ClosedEventArgs e) => (Events[closed] as ClosedEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseCloseUp(CloseUpEventArgs e) => (Events[closeUp] as CloseUpEventHandler)?.Invoke(Sender, e);
    }


    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        static readonly object queryResultValue = new object(), queryDisplayText = new object();
        public override string EditorTypeName => "PopupContainerEdit";
        public PopupContainerControl PopupControl { get; set; }

        public event QueryResultValueEventHandler QueryResultValue { add => Events.AddHandler(queryResultValue, value); remove => Events.RemoveHandler(queryResultValue, value); }
        public event QueryDisplayTextEventHandler QueryDisplayText { add => Events.AddHandler(queryDisplayText, value); remove => Events.RemoveHandler(queryDisplayText, value); }
        protected internal virtual void RaiseQueryResultValue(QueryResultValueEventArgs e) => (Events[queryResultValue] as QueryResultValueEventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseQueryDisplayText(QueryDisplayTextEventArgs e) => (Events[queryDisplayText] as QueryDisplayTextEventHandler)?.Invoke(Sender, e);

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            var e = new QueryDisplayTextEventArgs(editValue, base.GetDisplayText(format, editValue));
            RaiseQueryDisplayText(e);
            return e.DisplayText;
        }
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        static readonly object selectedIndexChanged = new object(), selectedValueChanged = new object(), drawItem = new object();
        readonly ComboBoxItemCollection items;
        public RepositoryItemComboBox()
        {
            items = CreateItemCollection();
            items.CollectionChanged += (s, e) => OnPropertiesChanged();
        }
        public override string EditorTypeName => "ComboBoxEdit";
        protected virtual ComboBoxItemCollection CreateItemCollection() => new ComboBoxItemCollection();
        public ComboBoxItemCollection Items => items;
        public int DropDownRows { get; set; } = 7;
        public int DropDownItemHeight { get; set; }
        public bool AutoComplete { get; set; } = true;
        public bool Sorted { get; set; }
        public bool CycleOnDblClick { get; set; } = true;
        public bool HotTrackItems { get; set; } = true;

        public event EventHandler SelectedIndexChanged { add => Events.AddHandler(selectedIndexChanged, value); remove => Events.RemoveHandler(selectedIndexChanged, value); }
        public event EventHandler SelectedValueChanged { add => Events.AddHandler(selectedValueChanged, value); remove => Events.RemoveHandler(selectedValueChanged, value); }
        public event ListBoxDrawItemEventHandler DrawItem { add => Events.AddHandler(drawItem, value); remove => Events.RemoveHandler(drawItem, value); }
        protected internal virtual void RaiseSelectedIndexChanged(EventArgs e) => (Events[selectedIndexChanged] as EventHandler)?.Invoke(Sender, e);
        protected internal virtual void RaiseSelectedValueChanged(EventArgs e) => (Events[selectedValueChanged] as EventHandler)?.Invoke(Sender, e);
        /// <summary>Lets the item draw one entry of the drop-down list; e.Handled skips the plain drawing.</summary>
        protected internal virtual void RaiseDropDownCustomDrawItem(ListBoxDrawItemEventArgs e) => (Events[drawItem] as ListBoxDrawItemEventHandler)?.Invoke(Sender, e);

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemComboBox c) Items.Assign(c.Items);
        }

        /// <summary>The item text shown for a value.</summary>
        protected internal virtual string GetItemText(object item) => item is ImageComboBoxItem i ? i.Description : Convert.ToString(item);
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public override string EditorTypeName => "ImageComboBoxEdit";
        protected override ComboBoxItemCollection CreateItemCollection() => new ImageComboBoxItemCollection();
        public new ImageComboBoxItemCollection Items => (ImageComboBoxItemCollection)base.Items;
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }

        protected internal override string FormatValue(FormatInfo format, object editValue)
        {
            ImageComboBoxItem i = Items.GetItem(editValue);
            return i != null ? i.Description : base.FormatValue(format, editValue);
        }

        public Image GetItemImage(ImageComboBoxItem item)
        {
            if (item == null || item.ImageIndex < 0) return null;
            if (SmallImages is ImageCollection c) return item.ImageIndex < c.Images.Count ? c.Images[item.ImageIndex] : null;
            var list = SmallImages as ImageList;
            return list != null && item.ImageIndex < list.Images.Count ? list.Images[item.ImageIndex] : null;
        }
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public RepositoryItemCheckedComboBoxEdit() { Items.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public override string EditorTypeName => "CheckedComboBoxEdit";
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public bool SelectAllItemVisible { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public char SeparatorChar { get; set; } = ',';

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemCheckedComboBoxEdit c) Items.Assign(c.Items);
        }

        /// <summary>The descriptions of the checked items, joined by the separator.</summary>
        protected internal override string FormatValue(FormatInfo format, object editValue)
        {
            if (editValue == null) return NullText;
            string[] parts = Convert.ToString(editValue).Split(SeparatorChar);
            for (int p = 0; p < parts.Length; p++)
                foreach (CheckedListBoxItem i in Items)
                    if (Convert.ToString(i.Value) == parts[p].Trim() && i.Description != null) parts[p] = i.Description;
            return string.Join(SeparatorChar + " ", parts);
        }
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public override string EditorTypeName => "DateEdit";
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
    }

    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        public override string EditorTypeName => "ColorEdit";
        protected internal override string FormatValue(FormatInfo format, object editValue)
            => editValue is Color c ? (c.IsNamedColor ? c.Name : string.Format("{0}, {1}, {2}", c.R, c.G, c.B)) : base.FormatValue(format, editValue);
    }

    public class RepositoryItemImageEdit : RepositoryItemPopupBase
    {
        public override string EditorTypeName => "ImageEdit";
        public PictureBoxSizeMode SizeMode { get; set; } = PictureBoxSizeMode.Zoom;
        protected internal override string FormatValue(FormatInfo format, object editValue) => editValue is Image ? string.Empty : base.FormatValue(format, editValue);
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemSpinEdit() { Buttons[0].Kind = ButtonPredefines.SpinUp; }
        public override string EditorTypeName => "SpinEdit";
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1m;
        public bool IsFloatValue { get; set; } = true;

        /// <summary>Keeps a value within MinValue..MaxValue (no limit while both are 0).</summary>
        public decimal CheckValue(decimal value)
        {
            if (MinValue == 0 && MaxValue == 0) return value;
            return Math.Max(MinValue, Math.Min(MaxValue, value));
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        static readonly object checkedChanged = new object();
        public override string EditorTypeName => "CheckEdit";
        public string Caption { get; set; } = string.Empty;
        public bool AllowGrayed { get; set; }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public CheckStyles CheckStyle { get; set; }
        public StyleIndeterminate NullStyle { get; set; } = StyleIndeterminate.Grayed;
        public bool FullFocusRect { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }

        public event EventHandler CheckedChanged { add => Events.AddHandler(checkedChanged, value); remove => Events.RemoveHandler(checkedChanged, value); }
        protected internal virtual void RaiseCheckedChanged(EventArgs e) => (Events[checkedChanged] as EventHandler)?.Invoke(Sender, e);

        /// <summary>The check state an edit value stands for.</summary>
        public CheckState GetCheckState(object value)
        {
            if (Equals(value, ValueChecked) || (value is bool b && b && ValueChecked is bool)) return CheckState.Checked;
            if (Equals(value, ValueUnchecked) || (value is bool u && !u && ValueUnchecked is bool)) return CheckState.Unchecked;
            if (value == null || value is DBNull || Equals(value, ValueGrayed))
                return NullStyle == StyleIndeterminate.Unchecked ? CheckState.Unchecked : NullStyle == StyleIndeterminate.Checked ? CheckState.Checked : CheckState.Indeterminate;
            return CheckState.Indeterminate;
        }

        public object GetValue(CheckState state)
            => state == CheckState.Checked ? ValueChecked : state == CheckState.Unchecked ? ValueUnchecked : ValueGrayed;

        protected internal override string FormatValue(FormatInfo format, object editValue)
        {
            CheckState s = GetCheckState(editValue);
            return Localizer.Active.GetLocalizedString(s == CheckState.Checked ? StringId.CheckChecked : s == CheckState.Unchecked ? StringId.CheckUnchecked : StringId.CheckIndeterminate);
        }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public override string EditorTypeName => "RadioGroup";
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public HorzAlignment GlyphAlignment { get; set; }
        public int Columns { get; set; }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemRadioGroup r) { Items.Clear(); foreach (RadioGroupItem i in r.Items) Items.Add(i); }
        }

        protected internal override string FormatValue(FormatInfo format, object editValue)
        {
            int i = Items.GetItemIndexByValue(editValue);
            return i >= 0 ? Items[i].Description : base.FormatValue(format, editValue);
        }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public override string EditorTypeName => "ProgressBarControl";
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public int Step { get; set; } = 10;
        public bool PercentView { get; set; } = true;
        public bool ShowTitle { get; set; }
        public Color StartColor { get; set; } = Color.Empty;
        public Color EndColor { get; set; } = Color.Empty;
        public ProgressViewStyle ProgressViewStyle { get; set; }

        /// <summary>The position of a value within Minimum..Maximum.</summary>
        public int GetPosition(object value)
        {
            int v;
            try { v = value == null || value is DBNull ? Minimum : Convert.ToInt32(value); } catch (Exception) { v = Minimum; }
            return Math.Max(Minimum, Math.Min(Maximum, v));
        }

        protected internal override string FormatValue(FormatInfo format, object editValue)
        {
            int p = GetPosition(editValue);
            if (!PercentView) return p.ToString();
            int range = Maximum - Minimum;
            return (range <= 0 ? 0 : (p - Minimum) * 100 / range) + "%";
        }
    }

    /// <summary>The repository items of a grid or a persistent repository.</summary>
    public class RepositoryItemCollection : CollectionBase
    {
        public RepositoryItem this[int index] => (RepositoryItem)List[index];
        public RepositoryItem this[string name]
        {
            get { foreach (RepositoryItem i in List) if (i.Name == name) return i; return null; }
        }
        public int Add(RepositoryItem item) => List.Contains(item) ? List.IndexOf(item) : List.Add(item);
        public RepositoryItem Add(string editorTypeName)
        {
            EditorClassInfo info = EditorRegistrationInfo.Default.Editors[editorTypeName];
            RepositoryItem item = info != null ? info.CreateRepositoryItem() : new RepositoryItemTextEdit();
            Add(item);
            return item;
        }
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(RepositoryItem item) => List.Remove(item);
        public bool Contains(RepositoryItem item) => List.Contains(item);
        public int IndexOf(RepositoryItem item) => List.IndexOf(item);
    }

    /// <summary>Shows an image value; a grid column with it shows each row's image.</summary>
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public override string EditorTypeName => "PictureEdit";
        public bool ShowMenu { get; set; } = true;
        public double ZoomAccelerationFactor { get; set; } = 1;
    }

    public class PersistentRepository : Component
    {
        public PersistentRepository() { }
        public PersistentRepository(IContainer container) { container?.Add(this); }
        public RepositoryItemCollection Items { get; } = new RepositoryItemCollection();
    }
}
