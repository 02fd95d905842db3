using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;

namespace qualelia.View.Utility
{
    /// <summary>Checks an entered password: false (with message telling why) refuses it.</summary>
    public delegate bool ValidatePasswordDelegate(object sender, string password, out string message);

    /// <summary>A password box: the text is masked; Password is its content.</summary>
    public class PasswordEdit : TextBox
    {
        public PasswordEdit()
        {
            // Masks the text with the system password character.
            UseSystemPasswordChar = true;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Password { get => Text; set => Text = value ?? string.Empty; }

        /// <summary>Raised when the password changes (typed or set).</summary>
        public event EventHandler PasswordChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Runs after the base call, so TextChanged handlers see the change first; typing and
            // setting Password both raise it.
            PasswordChanged?.Invoke(this, e);
        }

        public static PasswordEdit ReplaceControl(Control placeholder) => placeholder.ReplaceControl(new PasswordEdit());
    }

    /// <summary>A password entered twice; Password is set only when both entries match and the validator accepts it.</summary>
    public class PasswordEditWithConfirmation : UserControl
    {
        private readonly PasswordEdit first = new PasswordEdit { Dock = DockStyle.Top };
        private readonly PasswordEdit second = new PasswordEdit { Dock = DockStyle.Top };
        private readonly ToolTip toolTip = new ToolTip();
        private readonly ErrorProvider error = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        /// <summary>
        /// The last accepted entry; it stays unchanged while the boxes differ or the validator
        /// refuses.
        /// </summary>
        private string password = string.Empty;

        public event ValidatePasswordDelegate ValidatePasswordEvent;

        public PasswordEditWithConfirmation()
        {
            Height = 46;
            Padding = new Padding(0, 0, 20, 0); // room for the error icon beside the boxes
            // With Dock Top the control added last is docked at the top, so the first box is on
            // top, then a 4-pixel gap, then the second box.
            Controls.Add(second);
            Controls.Add(new Panel { Dock = DockStyle.Top, Height = 4 });
            Controls.Add(first);
            // Every keystroke in either box checks the pair again.
            first.TextChanged += (s, e) => Check();
            second.TextChanged += (s, e) => Check();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Password
        {
            get => password;
            set
            {
                password = value ?? string.Empty;
                // second.Text is assigned first, so one Check sees a mismatch before first.Text
                // makes them equal. Because password was already set, that passing mismatch does
                // not change it.
                first.Text = second.Text = password;
            }
        }

        public string Tooltip
        {
            get => toolTip.GetToolTip(first);
            set { toolTip.SetToolTip(first, value); toolTip.SetToolTip(second, value); }
        }

        /// <summary>True when both entries match and are accepted.</summary>
        public bool IsValid { get; private set; } = true;

        void Check()
        {
            string message = null;
            bool accepted = true;
            if (first.Text != second.Text)
                message = "Passwords do not match";
            else if (ValidatePasswordEvent != null)
                accepted = ValidatePasswordEvent(this, first.Text, out message);
            IsValid = accepted && string.IsNullOrEmpty(message);
            // The error icon sits beside the second box, and an empty message clears it.
            error.SetError(second, message ?? string.Empty);
            if (IsValid) password = first.Text;
        }

        public static PasswordEditWithConfirmation ReplaceControl(Control placeholder)
        {
            var c = new PasswordEditWithConfirmation();
            Size size = placeholder.Size;
            placeholder.ReplaceControl(c);
            // Takes the placeholder's size before the swap, then widens it by the 20-pixel right
            // padding and makes it tall enough for both boxes and the gap.
            c.Size = new Size(size.Width + c.Padding.Right, Math.Max(size.Height, c.first.Height * 2 + 4));
            return c;
        }
    }

    /// <summary>Four number fields for an IPv4 address; '.' or a full field moves to the next.</summary>
    public class IPAddressControl : UserControl
    {
        private readonly TextBox[] parts = new TextBox[4];
        private bool readOnly;

        public event EventHandler IPAddressChanged;

        public IPAddressControl()
        {
            BorderStyle = BorderStyle.Fixed3D;
            BackColor = SystemColors.Window;
            Size = new Size(130, 20);
            // Fields are added from last to first. With Dock Left the control added last is docked
            // first at the left edge, so field 0 ends up leftmost with a dot label between each
            // pair.
            for (int i = 3; i >= 0; i--)
            {
                // A copy per pass, because the lambdas below would otherwise share the single loop
                // variable.
                int index = i;
                var tb = new TextBox { BorderStyle = BorderStyle.None, MaxLength = 3, TextAlign = HorizontalAlignment.Center, Dock = DockStyle.Left, Width = 26 };
                tb.KeyPress += (s, e) =>
                {
                    // '.' or a space jumps to the next field and is not typed. Other non-digits
                    // are blocked, while control keys such as Backspace pass.
                    if (e.KeyChar == '.' || e.KeyChar == ' ') { e.Handled = true; if (index < 3) parts[index + 1].Focus(); }
                    else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar)) e.Handled = true;
                };
                tb.TextChanged += (s, e) =>
                {
                    // Typing "300" becomes "255"; setting Text raises TextChanged again, and 255
                    // passes.
                    if (int.TryParse(tb.Text, out int v) && v > 255) tb.Text = "255";
                    // Moves on only from a focused field, so filling the fields through IPAddress
                    // does not shift focus.
                    if (tb.Text.Length == 3 && index < 3 && tb.Focused && AllowInternalTab) parts[index + 1].Focus();
                    IPAddressChanged?.Invoke(this, EventArgs.Empty);
                };
                parts[i] = tb;
                Controls.Add(tb);
                if (i > 0) Controls.Add(new Label { Text = ".", Dock = DockStyle.Left, Width = 6, TextAlign = ContentAlignment.MiddleCenter });
            }
        }

        /// <summary>Moves to the next field by itself when one is full.</summary>
        [DefaultValue(true)]
        public bool AllowInternalTab { get; set; } = true;

        /// <summary>Keeps the height of one text line.</summary>
        [DefaultValue(true)]
        public bool AutoHeight { get; set; } = true;

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get => readOnly;
            set { readOnly = value; foreach (TextBox tb in parts) tb.ReadOnly = value; }
        }

        public IPAddress IPAddress
        {
            get
            {
                var b = new byte[4];
                for (int i = 0; i < 4; i++)
                    b[i] = byte.TryParse(parts[i].Text, out byte v) ? v : (byte)0;
                return new IPAddress(b);
            }
            set
            {
                byte[] b = value?.GetAddressBytes() ?? new byte[4];
                for (int i = 0; i < 4; i++)
                    parts[i].Text = i < b.Length ? b[i].ToString(CultureInfo.InvariantCulture) : "0";
            }
        }

        /// <summary>
        /// Text that does not parse as an address sets IPAddress.Any, which is 0.0.0.0.
        /// </summary>
        public override string Text { get => IPAddress.ToString(); set => IPAddress = IPAddress.TryParse(value ?? string.Empty, out IPAddress a) ? a : IPAddress.Any; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            if (AutoHeight && parts[0] != null)
                Height = parts[0].PreferredHeight + (Height - ClientSize.Height);
            base.OnLayout(e);
        }
    }

    /// <summary>Edits a value of any type (e.g. a Font) as text with a "..." button that opens the type's dialog.</summary>
    public class GenericValueEditor : UserControl
    {
        private readonly TextBox text = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
        private readonly Button button = new Button { Text = "...", Dock = DockStyle.Right, Width = 24 };
        private object value;

        public event EventHandler ValueChanged;

        public GenericValueEditor() : this(typeof(string)) { }

        public GenericValueEditor(Type editedType)
        {
            EditedType = editedType;
            Height = text.PreferredHeight;
            Controls.Add(text);
            Controls.Add(button);
            button.Click += (s, e) => EditValue();
        }

        public Type EditedType { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get => value;
            set
            {
                this.value = value;
                // Shows the value as its type converter writes it; null shows empty.
                text.Text = value == null ? string.Empty : TypeDescriptor.GetConverter(value.GetType()).ConvertToString(value);
                // Previews a font in its own face but caps its size at 1.5 times the control's
                // font; with an 8-point control font, a 24-point font shows at 12 points.
                if (value is Font f) text.Font = new Font(f.FontFamily, Math.Min(f.Size, Font.Size * 1.5f), f.Style);
            }
        }

        void EditValue()
        {
            object result = null;
            // Starts from the current font, or the control's font when the value is not a Font;
            // Cancel leaves the value and raises nothing.
            if (EditedType == typeof(Font))
                using (var dlg = new FontDialog { Font = value as Font ?? Font })
                    result = dlg.ShowDialog(FindForm()) == DialogResult.OK ? dlg.Font : null;
            else if (EditedType == typeof(Color))
            {
                ColorDialog dlg = StandardColorDialog.GetInstance();
                // A value that is not a Color opens the dialog on black.
                dlg.Color = value is Color c ? c : Color.Black;
                result = dlg.ShowDialog(FindForm()) == DialogResult.OK ? (object)dlg.Color : null;
            }
            else
            {
                // Any other type is typed in the box and converted when the box loses focus;
                // CommitText detaches the handler, so each edit attaches it once.
                text.ReadOnly = false;
                text.Focus();
                text.Leave += CommitText;
                return;
            }
            if (result != null)
            {
                Value = result;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        void CommitText(object sender, EventArgs e)
        {
            text.Leave -= CommitText;
            text.ReadOnly = true;
            try
            {
                // The string is converted with EditedType's converter; when conversion throws, the
                // old value is set again, which restores its text and raises no event.
                Value = TypeDescriptor.GetConverter(EditedType).ConvertFromString(text.Text);
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception) { Value = value; }
        }
    }

    /// <summary>Stands in for a view that could not be created or loaded: shows the error and keeps the configuration so it is saved again unchanged.</summary>
    public class ErrorView : UserControl, IView
    {
        private readonly string configuration;
        private readonly TextBox details = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Visible = false };

        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;

        public ErrorView(string message, string detailText, string viewType, string configuration)
        {
            ViewType = viewType;
            this.configuration = configuration ?? string.Empty;
            BackColor = SystemColors.Info;
            var label = new LinkLabel { Text = message, Dock = DockStyle.Top, AutoSize = false, Height = 40, ForeColor = Color.DarkRed };
            // An empty link area, so the label has no link part; a click only toggles the details.
            label.LinkArea = new LinkArea(0, 0);
            details.Text = detailText ?? string.Empty;
            // Shows the details only when there is detail text, and hides them on the next click.
            label.Click += (s, e) => details.Visible = details.Text.Length > 0 && !details.Visible;
            Controls.Add(details);
            Controls.Add(label);
        }

        public Control MainControl => this;
        public string ViewType { get; }
        public string ViewName { get; set; }
        public bool Locked { get; set; }
        public bool Hidden { get; set; }
        public bool Realtime { get; set; }
        /// <summary>
        /// The failed view asks to be advanced once a second and does nothing when advanced.
        /// </summary>
        public TimeSpan UpdateTime => TimeSpan.FromSeconds(1);
        public void AdvanceTime(long timeRef, bool resynchronize) { }
        public void HandleBeginDrag() => BeginDrag?.Invoke(this, EventArgs.Empty);
        public void HandleEndDrag() => EndDrag?.Invoke(this, EventArgs.Empty);
        public void OnChannelsUpdated() { }

        /// <summary>Writes the configuration of the failed view back as it was read.</summary>
        public void SaveToXml(XmlTextWriter xmlOut) => xmlOut.WriteRaw(configuration);

        public void LoadFromXml(XmlNode xmlIn) { }
        public void AddChannel(string id) { }
        public void GetChannels(List<string> channels) { }
    }

    /// <summary>A date/time picker whose value steps with the mouse wheel in the field under the caret.</summary>
    public class RippleDateTimePicker : DateTimePicker
    {
        /// <summary>Set by the client's ActiveX start-up: the pickers then run inside another program's window.</summary>
        public static bool IsActiveX { get; set; }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Sends Up or Down as a keystroke, so the field under the caret steps once per wheel
            // event: Up for a forward roll, Down for a backward one.
            SendKeys.Send(e.Delta > 0 ? "{UP}" : "{DOWN}");
        }
    }

    /// <summary>
    /// The stop watch of qualelia.Utility under this namespace: code inside qualelia.View.* that
    /// writes "Utility.HiResTimer" reaches this one (032's SDSymbolBrowser).
    /// </summary>
    public class HiResTimer : qualelia.Utility.HiResTimer
    {
    }

    /// <summary>A small window that explains the time format placeholders next to a text box.</summary>
    public class LabelTimeTooltip : Form
    {
        public LabelTimeTooltip()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = SystemColors.Info;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(new Label
            {
                AutoSize = true,
                Padding = new Padding(4),
                Text = "yyyy year   MM month   dd day\r\nHH hour   mm minute   ss second\r\nfff milliseconds   tt AM/PM"
            });
        }

        protected override bool ShowWithoutActivation => true;

        public void Show(Control owner)
        {
            Location = Location;
            // Shown only when hidden, owned by the owner's form; ShowWithoutActivation keeps focus
            // in the text box being typed in.
            if (!Visible) Show(owner?.FindForm());
        }
    }
}
