/*
 * Shows a message box with a "do not ask again" box and remembers the answer for the current user
 * in the registry. Unless force is set, ioma first looks for a stored integer under the key and
 * value name. Only when none is found, or when force is set, does Show build the dialog, with
 * buttons from Answers and the icon from IconOf. The result is written back only when the box was
 * ticked.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// Message box with a "do not ask me again" box. A ticked box stores the answer under the given
/// registry key of the current user; later calls return it without asking, unless forced
/// (a stored 0 gives the default answer).
/// </summary>
public static class iomh
{
    public static DialogResult ioma(string keyPath, string valueName, DialogResult defaultAnswer, string checkText,
        IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton, bool force)
    {
        if (!force)
        {
            // A missing key gives null, and the null-conditional read then falls through to the
            // dialog; a stored value of any type other than int is skipped the same way.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
            {
                object stored = key?.GetValue(valueName);
                // A stored 2 returns Cancel; 0 or a negative number returns defaultAnswer instead.
                if (stored is int answer)
                    return answer > 0 ? (DialogResult)answer : defaultAnswer;
            }
        }
        bool dontAsk;
        DialogResult result = Show(owner, text, caption, checkText, buttons, icon, defaultButton, out dontAsk);
        if (dontAsk)
        {
            // Whatever the dialog returned is stored, including Cancel from the title-bar close
            // button, so a ticked box can remember a cancel as well.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
                key.SetValue(valueName, (int)result, RegistryValueKind.DWord);
        }
        return result;
    }

    static DialogResult Show(IWin32Window owner, string text, string caption, string checkText, MessageBoxButtons buttons,
        MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, out bool dontAsk)
    {
        using (var form = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false,
            MaximizeBox = false, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false,
            AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(12) })
        {
            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            var row = new FlowLayoutPanel { AutoSize = true };
            Icon sys = IconOf(icon);
            if (sys != null) row.Controls.Add(new PictureBox { Image = sys.ToBitmap(), Size = sys.Size });
            row.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(420, 0) });
            var check = new CheckBox { Text = checkText, AutoSize = true };
            var bar = new FlowLayoutPanel { AutoSize = true };
            DialogResult[] answers = Answers(buttons);
            for (int i = 0; i < answers.Length; i++)
            {
                // Button captions are the enum names, such as "Yes" or "Retry".
                var b = new Button { Text = answers[i].ToString(), DialogResult = answers[i] };
                bar.Controls.Add(b);
                // MessageBoxDefaultButton values are 0, 256 and 512 for buttons one to three, so
                // shifting right by 8 gives index 0, 1 or 2; an index past the last button sets no
                // accept button.
                if (i == (int)defaultButton >> 8) form.AcceptButton = b;
                // With YesNoCancel both No and Cancel match, and the later Cancel wins, so Esc
                // answers Cancel.
                if (answers[i] == DialogResult.Cancel || answers[i] == DialogResult.No) form.CancelButton = b;
            }
            layout.Controls.Add(row);
            layout.Controls.Add(check);
            layout.Controls.Add(bar);
            form.Controls.Add(layout);
            DialogResult result = form.ShowDialog(owner);
            // Read before the using block disposes the form.
            dontAsk = check.Checked;
            return result;
        }
    }

    static DialogResult[] Answers(MessageBoxButtons buttons)
    {
        switch (buttons)
        {
            case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
            case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
            case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
            case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
            case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
            // MessageBoxButtons.OK and any unlisted value get a single OK button.
            default: return new[] { DialogResult.OK };
        }
    }

    static Icon IconOf(MessageBoxIcon icon)
    {
        switch (icon)
        {
            case MessageBoxIcon.Error: return SystemIcons.Error;
            case MessageBoxIcon.Warning: return SystemIcons.Warning;
            case MessageBoxIcon.Question: return SystemIcons.Question;
            case MessageBoxIcon.Information: return SystemIcons.Information;
            // The aliases share these values, so Hand and Stop show the error icon, Exclamation
            // the warning icon and Asterisk the information icon; None adds no picture.
            default: return null;
        }
    }
}
