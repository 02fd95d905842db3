/*
 * Builds and shows modal dialogs made of Windows Forms controls instead of native task dialogs.
 * Each Show method constructs a private TaskForm with the texts and icon, adds command links and
 * standard buttons, and runs it with ShowDialog. Before the form is disposed, it copies the check
 * box and radio state into the static VerificationChecked and RadioButtonResult properties.
 * Commands arrive as one '|'-separated string, and a command click stores its index through a
 * closure and closes the form with OK. Because the results live in static properties, they
 * describe only the most recently shown dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.Utility.TaskDialog
{
    public enum eSysIcons
    {
        Information,
        Question,
        Warning,
        Error
    }

    public enum eTaskDialogButtons
    {
        YesNo,
        YesNoCancel,
        OKCancel,
        OK,
        Close,
        Cancel,
        None
    }

    /// <summary>
    /// Task dialogs built from Windows Forms controls: a main instruction, content, optional
    /// expanded information, command buttons and a verification check box.
    /// </summary>
    public static class cTaskDialog
    {
        /// <summary>State of the verification check box of the last dialog.</summary>
        public static bool VerificationChecked { get; private set; }

        /// <summary>Index of the radio button chosen in the last dialog, or -1.</summary>
        public static int RadioButtonResult { get; private set; } = -1;

        /// <summary>
        /// Shows the commands (separated by '|') as buttons and returns the index of the chosen one,
        /// or -1 when the dialog was cancelled.
        /// </summary>
        public static int ShowCommandBox(IWin32Window owner, string title, string mainInstruction, string content,
            string expandedInfo, string footer, string verificationText, string commandButtons, bool showCancelButton,
            eSysIcons mainIcon, eSysIcons footerIcon)
        {
            // Stays -1 unless a command is clicked, so closing with Cancel, Esc or the window's
            // close box returns -1 and lets the caller tell cancellation from a choice.
            int chosen = -1;
            using (var form = new TaskForm(title, mainInstruction, content, expandedInfo, footer, verificationText, mainIcon, null))
            {
                // A null or empty string yields no commands; "Save|Discard" yields two commands
                // with indexes 0 and 1.
                string[] commands = string.IsNullOrEmpty(commandButtons) ? new string[0] : commandButtons.Split('|');
                for (int i = 0; i < commands.Length; i++)
                {
                    // Copies the loop variable because a for loop shares one i across iterations,
                    // so a lambda capturing i directly would report commands.Length for every
                    // command.
                    int index = i;
                    // Setting the form's DialogResult ends the modal ShowDialog loop, so one click
                    // both records the index and closes the dialog.
                    form.AddCommand(commands[i], () => { chosen = index; form.DialogResult = DialogResult.OK; });
                }
                if (showCancelButton)
                    form.AddButton("Cancel", DialogResult.Cancel);
                form.ShowDialog(owner);
                // Read inside the using block, while the check box still exists.
                VerificationChecked = form.Verified;
            }
            return chosen;
        }

        /// <summary>The command box without expanded info, footer and verification check box, asking a question.</summary>
        public static int ShowCommandBox(IWin32Window owner, string title, string mainInstruction, string content,
            string commandButtons, bool showCancelButton)
        {
            // Empty expanded info, footer and verification text make TaskForm skip those parts, so
            // VerificationChecked is false after this overload.
            return ShowCommandBox(owner, title, mainInstruction, content, "", "", "", commandButtons, showCancelButton,
                eSysIcons.Question, eSysIcons.Question);
        }

        /// <summary>Shows the dialog with standard buttons and optional radio buttons (separated by '|').</summary>
        public static DialogResult ShowTaskDialogBox(IWin32Window owner, string title, string mainInstruction, string content,
            string expandedInfo, string footer, string verificationText, string radioButtons, string commandButtons,
            eTaskDialogButtons buttons, eSysIcons mainIcon, eSysIcons footerIcon, int width = 0, int defaultIndex = 0)
        {
            // Null when there are no radio texts, which tells TaskForm to create no radios and
            // later keeps RadioButtonResult from being read from the form.
            string[] radios = string.IsNullOrEmpty(radioButtons) ? null : radioButtons.Split('|');
            using (var form = new TaskForm(title, mainInstruction, content, expandedInfo, footer, verificationText, mainIcon, radios))
            {
                // Only widens the form: a width below the default 460 pixels is ignored.
                if (width > 0)
                    form.Width = Math.Max(form.Width, width);
                // An index outside the radio list, or any index when there are no radios, leaves
                // every radio unchecked.
                form.SelectRadio(defaultIndex);
                int commandIndex = 0;
                if (!string.IsNullOrEmpty(commandButtons))
                    foreach (string cmd in commandButtons.Split('|'))
                    {
                        // Post-increment gives each command its own index, starting at 0.
                        int index = commandIndex++;
                        // A command click writes its index into RadioButtonResult; when radios
                        // exist, that value is replaced by the selected radio after the dialog
                        // closes.
                        form.AddCommand(cmd, () => { RadioButtonResult = index; form.DialogResult = DialogResult.OK; });
                    }
                // None adds no standard button, and Close uses DialogResult.Cancel, so callers see
                // it as Cancel.
                switch (buttons)
                {
                    case eTaskDialogButtons.YesNo: form.AddButton("Yes", DialogResult.Yes); form.AddButton("No", DialogResult.No); break;
                    case eTaskDialogButtons.YesNoCancel: form.AddButton("Yes", DialogResult.Yes); form.AddButton("No", DialogResult.No); form.AddButton("Cancel", DialogResult.Cancel); break;
                    case eTaskDialogButtons.OKCancel: form.AddButton("OK", DialogResult.OK); form.AddButton("Cancel", DialogResult.Cancel); break;
                    case eTaskDialogButtons.OK: form.AddButton("OK", DialogResult.OK); break;
                    case eTaskDialogButtons.Close: form.AddButton("Close", DialogResult.Cancel); break;
                    case eTaskDialogButtons.Cancel: form.AddButton("Cancel", DialogResult.Cancel); break;
                }
                // Returns OK after a command click and the clicked button's result otherwise;
                // closing by the close box or Esc gives Cancel.
                DialogResult res = form.ShowDialog(owner);
                VerificationChecked = form.Verified;
                // Without radios, RadioButtonResult keeps whatever a command click or an earlier
                // dialog left there.
                if (radios != null)
                    RadioButtonResult = form.SelectedRadio;
                return res;
            }
        }

        /// <summary>
        /// Any value not listed, including Information, maps to the information icon.
        /// </summary>
        static Icon ToIcon(eSysIcons icon)
        {
            switch (icon)
            {
                case eSysIcons.Question: return SystemIcons.Question;
                case eSysIcons.Warning: return SystemIcons.Warning;
                case eSysIcons.Error: return SystemIcons.Error;
                default: return SystemIcons.Information;
            }
        }

        /// <summary>
        /// The dialog window. A scrolling top-down body panel holds the header, texts, radios,
        /// details and command links, and a bottom panel holds the verification check box and the
        /// standard buttons.
        /// </summary>
        sealed class TaskForm : Form
        {
            readonly FlowLayoutPanel body = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Padding = new Padding(8) };
            /// <summary>
            /// RightToLeft flow puts the first added control at the right edge. The check box,
            /// added in the constructor, therefore sits rightmost, and buttons added later line up
            /// to its left in the order added.
            /// </summary>
            readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
            readonly CheckBox verification;
            readonly RadioButton[] radios;

            public TaskForm(string title, string main, string content, string expanded, string footer, string verificationText, eSysIcons icon, string[] radioTexts)
            {
                Text = title;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MinimizeBox = MaximizeBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                // Fixed starting size, which ShowTaskDialogBox may widen.
                Size = new Size(460, 320);

                var header = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight };
                header.Controls.Add(new PictureBox { Image = ToIcon(icon).ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
                // Wraps the instruction at 380 pixels; a height of 0 in MaximumSize leaves the
                // height unbounded.
                header.Controls.Add(new Label { Text = main, AutoSize = true, MaximumSize = new Size(380, 0), Font = new Font(Font.FontFamily, Font.Size * 1.2f, FontStyle.Bold), ForeColor = Color.DarkBlue });
                body.Controls.Add(header);
                AddText(content);
                if (radioTexts != null)
                {
                    // All radios share the body panel as their container, so checking one unchecks
                    // the others; none starts checked.
                    radios = new RadioButton[radioTexts.Length];
                    for (int i = 0; i < radioTexts.Length; i++)
                        body.Controls.Add(radios[i] = new RadioButton { Text = radioTexts[i], AutoSize = true });
                }
                if (!string.IsNullOrEmpty(expanded))
                {
                    // The details label is appended to the body and stays hidden until the link
                    // toggles it.
                    Label details = AddText(expanded);
                    details.Visible = false;
                    var toggle = new LinkLabel { Text = "Details", AutoSize = true };
                    toggle.LinkClicked += (s, e) => details.Visible = !details.Visible;
                    body.Controls.SetChildIndex(toggle, body.Controls.GetChildIndex(details));
                    body.Controls.Add(toggle);
                    // After Add the link is the last control; moving it to the details label's
                    // index places it directly above the hidden details.
                    body.Controls.SetChildIndex(toggle, body.Controls.GetChildIndex(details));
                }
                if (!string.IsNullOrEmpty(verificationText))
                    buttons.Controls.Add(verification = new CheckBox { Text = verificationText, AutoSize = true });
                // The footer follows the details; command links added after construction therefore
                // appear below it.
                AddText(footer);
                // The Fill panel is added before the Bottom panel because WinForms docks the last
                // added control first, so the buttons take the bottom strip and the body fills
                // what remains.
                Controls.Add(body);
                Controls.Add(buttons);
            }

            Label AddText(string text)
            {
                // Returns a label that is not placed on the form, so callers still get a non-null
                // label for empty text.
                if (string.IsNullOrEmpty(text)) return new Label();
                // Text wraps at 410 pixels of width.
                var l = new Label { Text = text, AutoSize = true, MaximumSize = new Size(410, 0), Margin = new Padding(3, 6, 3, 6) };
                body.Controls.Add(l);
                return l;
            }

            /// <summary>
            /// False when no verification text was given, because no check box exists then.
            /// </summary>
            public bool Verified => verification != null && verification.Checked;

            /// <summary>
            /// -1 when there are no radios or none is checked.
            /// </summary>
            public int SelectedRadio => radios == null ? -1 : Array.FindIndex(radios, r => r.Checked);

            public void SelectRadio(int index)
            {
                if (radios != null && index >= 0 && index < radios.Length)
                    radios[index].Checked = true;
            }

            public void AddCommand(string text, Action onClick)
            {
                // The arrow prefix and the flat, borderless style make the command look like a
                // link; it is at least 400 pixels wide with left-aligned text.
                var b = new Button { Text = "\u2192 " + text, AutoSize = true, TextAlign = ContentAlignment.MiddleLeft, FlatStyle = FlatStyle.Flat, MinimumSize = new Size(400, 0) };
                b.FlatAppearance.BorderSize = 0;
                // The button has no DialogResult of its own, so closing the form is left to
                // onClick.
                b.Click += (s, e) => onClick();
                body.Controls.Add(b);
            }

            public void AddButton(string text, DialogResult result)
            {
                // A button with a DialogResult closes the modal form with that result when
                // clicked.
                var b = new Button { Text = text, DialogResult = result, AutoSize = true };
                buttons.Controls.Add(b);
                // Cancel and No become the Esc button, and the last one added wins, so in
                // YesNoCancel Cancel replaces No. Any other result becomes the Enter button only
                // if none is set yet, so in YesNo, Yes is the default.
                if (result == DialogResult.Cancel || result == DialogResult.No)
                    CancelButton = b;
                else if (AcceptButton == null)
                    AcceptButton = b;
            }
        }
    }
}
