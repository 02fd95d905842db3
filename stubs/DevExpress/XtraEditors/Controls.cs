// Stand-in for DevExpress.XtraEditors.Controls: editor buttons, item collections, enumerations, event
// arguments and delegates of the editors; own code written from the callers in this tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Ellipsis, Combo, DropDown, Plus, Minus, Close, Delete, OK, Up, Down, Left, Right, SpinUp, SpinDown, SpinLeft, SpinRight, Search, Clear, Undo, Redo }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }
    public enum ExceptionMode { Default, DisplayError, ThrowException, NoAction, Ignore, CatchException }
    public enum CheckStyles { Standard, Radio, Style4, UserDefined }
    public enum StyleIndeterminate { Unchecked, Checked, Grayed, Inactive, InactiveChecked }
    public enum ProgressViewStyle { Broken, Solid }

    /// <summary>One button shown at the side of a ButtonEdit.</summary>
    public class EditorButton
    {
        ButtonPredefines kind;
        string caption = string.Empty;
        bool enabled = true, visible = true, isLeft;
        Image image;
        int width = -1;

        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { this.kind = kind; }
        /// <summary>
        /// The imageAlignment argument is ignored in this stub. The DevExpress constructor applies
        /// it to the button's image alignment.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, HorzAlignment imageAlignment, Image image)
            : this(kind) { Init(caption, width, enabled, visible, isLeft, image); }
        /// <summary>
        /// The enableImageTransparency argument is ignored in this stub. The DevExpress constructor
        /// applies it to the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
            : this(kind)
        {
            Init(caption, width, enabled, visible, isLeft, image);
            ImageLocation = imageLocation; Shortcut = shortcut; ToolTip = toolTip; Tag = tag; SuperTip = superTip;
            if (appearance != null) Appearance.Assign(appearance);
        }

        void Init(string caption, int width, bool enabled, bool visible, bool isLeft, Image image)
        {
            this.caption = caption ?? string.Empty; this.width = width; this.enabled = enabled; this.visible = visible; this.isLeft = isLeft; this.image = image;
        }

        internal EditorButtonCollection Collection { get; set; }
        void Changed() => Collection?.OnChanged();

        public ButtonPredefines Kind { get => kind; set { kind = value; Changed(); } }
        public string Caption { get => caption; set { caption = value ?? string.Empty; Changed(); } }
        public bool Enabled { get => enabled; set { enabled = value; Changed(); } }
        public bool Visible { get => visible; set { visible = value; Changed(); } }
        public bool IsLeft { get => isLeft; set { isLeft = value; Changed(); } }
        public Image Image { get => image; set { image = value; Changed(); } }
        public int Width { get => width; set { width = value; Changed(); } }
        public ImageLocation ImageLocation { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public string ToolTip { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public object Tag { get; set; }
        public int Index => Collection == null ? -1 : Collection.IndexOf(this);

        /// <summary>The text a button shows for its kind: its caption for a glyph button, a symbol otherwise.</summary>
        public string GetDisplayText()
        {
            switch (kind)
            {
                case ButtonPredefines.Glyph: return caption;
                case ButtonPredefines.Ellipsis: return "...";
                case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: case ButtonPredefines.SpinDown: return "\u25BE";
                case ButtonPredefines.Up: case ButtonPredefines.SpinUp: return "\u25B4";
                case ButtonPredefines.Left: case ButtonPredefines.SpinLeft: return "\u25C2";
                case ButtonPredefines.Right: case ButtonPredefines.SpinRight: return "\u25B8";
                case ButtonPredefines.Plus: return "+";
                case ButtonPredefines.Minus: return "-";
                case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "\u00D7";
                case ButtonPredefines.OK: return "OK";
                case ButtonPredefines.Search: return "?";
                default: return kind.ToString();
            }
        }

        public EditorButton Clone()
        {
            var b = (EditorButton)MemberwiseClone();
            b.Collection = null;
            return b;
        }
    }

    public class EditorButtonCollection : CollectionBase
    {
        public event EventHandler CollectionChanged;
        internal void OnChanged() => CollectionChanged?.Invoke(this, EventArgs.Empty);

        public EditorButton this[int index] => (EditorButton)List[index];
        public int Add(EditorButton button) => List.Add(button);
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
        public void Insert(int index, EditorButton button) => List.Insert(index, button);
        public void Remove(EditorButton button) => List.Remove(button);
        public int IndexOf(EditorButton button) => List.IndexOf(button);
        public bool Contains(EditorButton button) => List.Contains(button);
        public int VisibleCount { get { int n = 0; foreach (EditorButton b in List) if (b.Visible) n++; return n; } }

        public void Assign(EditorButtonCollection source)
        {
            Clear();
            foreach (EditorButton b in source) Add(b.Clone());
        }

        protected override void OnInsertComplete(int index, object value) { ((EditorButton)value).Collection = this; OnChanged(); }
        protected override void OnRemoveComplete(int index, object value) { ((EditorButton)value).Collection = null; OnChanged(); }
        protected override void OnClearComplete() => OnChanged();
    }

    /// <summary>The item list of a combo box.</summary>
    public class ComboBoxItemCollection : CollectionBase
    {
        int lockUpdate;
        public event EventHandler CollectionChanged;
        protected void OnChanged() { if (lockUpdate == 0) CollectionChanged?.Invoke(this, EventArgs.Empty); }

        public object this[int index] { get => List[index]; set => List[index] = value; }
        public virtual int Add(object item) => List.Add(item);
        public void AddRange(object[] items) { BeginUpdate(); try { foreach (var i in items) Add(i); } finally { EndUpdate(); } }
        public void AddRange(ICollection items) { BeginUpdate(); try { foreach (var i in items) Add(i); } finally { EndUpdate(); } }
        public void Insert(int index, object item) => List.Insert(index, item);
        public void Remove(object item) => List.Remove(item);
        public int IndexOf(object item) => List.IndexOf(item);
        public bool Contains(object item) => List.Contains(item);
        public void BeginUpdate() => lockUpdate++;
        public void EndUpdate() { if (--lockUpdate == 0) OnChanged(); }

        public virtual void Assign(ComboBoxItemCollection source)
        {
            BeginUpdate();
            try { Clear(); foreach (var i in source) List.Add(i); } finally { EndUpdate(); }
        }

        protected override void OnInsertComplete(int index, object value) => OnChanged();
        protected override void OnRemoveComplete(int index, object value) => OnChanged();
        protected override void OnSetComplete(int index, object oldValue, object newValue) => OnChanged();
        protected override void OnClearComplete() => OnChanged();
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(object value) { Value = value; }
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        public ImageComboBoxItem(string description, object value, int imageIndex) : this(description, value) { ImageIndex = imageIndex; }
        public ImageComboBoxItem(string description, int imageIndex) : this(description, (object)description, imageIndex) { }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() => Description ?? Convert.ToString(Value);
    }

    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public new ImageComboBoxItem this[int index] { get => (ImageComboBoxItem)List[index]; set => List[index] = value; }
        public override int Add(object item) => base.Add(item as ImageComboBoxItem ?? new ImageComboBoxItem(Convert.ToString(item), item));
        public void AddRange(ImageComboBoxItem[] items) => base.AddRange(items);
        public int Add(string description, object value, int imageIndex) => Add(new ImageComboBoxItem(description, value, imageIndex));
        /// <summary>The item whose Value equals the given value, or null.</summary>
        public ImageComboBoxItem GetItem(object value)
        {
            foreach (ImageComboBoxItem i in List) if (Equals(i.Value, value)) return i;
            return null;
        }
    }

    public class CheckedListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) { Value = value; }
        public CheckedListBoxItem(object value, string description) { Value = value; Description = description; }
        public CheckedListBoxItem(object value, bool isChecked) { Value = value; CheckState = isChecked ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description, System.Windows.Forms.CheckState state) : this(value, description) { CheckState = state; }
        public object Value { get; set; }
        public string Description { get; set; }
        public System.Windows.Forms.CheckState CheckState { get; set; }
        public bool Enabled { get; set; } = true;
        public override string ToString() => Description ?? Convert.ToString(Value);
    }

    public class CheckedListBoxItemCollection : ComboBoxItemCollection
    {
        public new CheckedListBoxItem this[int index] { get => (CheckedListBoxItem)List[index]; set => List[index] = value; }
        public override int Add(object item) => base.Add(item as CheckedListBoxItem ?? new CheckedListBoxItem(item));
        public int Add(object value, bool isChecked) => base.Add(new CheckedListBoxItem(value, isChecked));
        public int Add(object value, string description) => base.Add(new CheckedListBoxItem(value, description));
        public void AddRange(CheckedListBoxItem[] items) => base.AddRange(items);
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public override string ToString() => Description;
    }

    public class RadioGroupItemCollection : CollectionBase
    {
        public RadioGroupItem this[int index] => (RadioGroupItem)List[index];
        public int Add(RadioGroupItem item) => List.Add(item);
        public void AddRange(RadioGroupItem[] items) { foreach (var i in items) Add(i); }
        public int GetItemIndexByValue(object value)
        {
            for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i;
            return -1;
        }
    }

    /// <summary>Editor texts that a program may localize.</summary>
    public class Localizer
    {
        static Localizer active = new Localizer();
        public static Localizer Active { get => active; set => active = value ?? new Localizer(); }
        /// <summary>
        /// Only the five IDs listed have a text in this stub, and any other ID gives its enum name.
        /// The DevExpress editor localizer returns an English text for each string ID.
        /// </summary>
        public virtual string GetLocalizedString(StringId id)
        {
            switch (id)
            {
                case StringId.OK: return "OK";
                case StringId.Cancel: return "Cancel";
                case StringId.InvalidValueText: return "Invalid value";
                case StringId.CheckChecked: return "Checked";
                case StringId.CheckUnchecked: return "Unchecked";
                default: return id.ToString();
            }
        }
    }
    public enum StringId { OK, Cancel, InvalidValueText, CheckChecked, CheckUnchecked, CheckIndeterminate, None }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public ChangingEventArgs(object oldValue, object newValue, bool cancel) : this(oldValue, newValue) { Cancel = cancel; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(string errorText, Exception exception) { ErrorText = errorText; Exception = exception; }
        public string ErrorText { get; set; }
        public Exception Exception { get; }
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }

    public class InvalidValueExceptionEventArgs : ExceptionEventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, Exception exception, object value) : base(errorText, exception) { Value = value; }
        public object Value { get; }
    }
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class QueryResultValueEventArgs : EventArgs
    {
        public QueryResultValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
    }
    public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);

    public class QueryDisplayTextEventArgs : EventArgs
    {
        public QueryDisplayTextEventArgs(object editValue, string displayText) { EditValue = editValue; DisplayText = displayText; }
        public object EditValue { get; }
        public string DisplayText { get; set; }
    }
    public delegate void QueryDisplayTextEventHandler(object sender, QueryDisplayTextEventArgs e);

    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
        public PopupCloseMode CloseMode { get; }
    }
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(object value, bool acceptValue, PopupCloseMode closeMode) { Value = value; AcceptValue = acceptValue; CloseMode = closeMode; }
        public object Value { get; set; }
        public bool AcceptValue { get; set; }
        public PopupCloseMode CloseMode { get; }
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);
}
