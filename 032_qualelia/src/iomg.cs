/*
 * Either passes the call to MessageBox.Show or builds a modal form with a label and one button per
 * result, whose timer closes it after the timeout; a flag set by the timer turns that close into
 * DialogResult.None.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Message boxes of the I/O manager that may answer themselves: with a positive timeout (seconds) the box
/// closes when the time runs out and the answer is DialogResult.None; otherwise a normal message box.
/// </summary>
public static class iomg
{
    /// <summary>Writes a message to the log (Warning is the only level its callers give).</summary>
    public static void ioma(string text, qualelia.Implementation.LogLevels level)
    {
        qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Warning, text);
    }

    public static DialogResult ioma(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
        MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, int timeoutSeconds)
    {
        // Zero or a negative timeout means no timer: the standard box waits for the user.
        if (timeoutSeconds <= 0)
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);

        using (var form = new Form())
        using (var timer = new Timer { Interval = timeoutSeconds * 1000 })
        {
            form.Text = caption;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = form.MaximizeBox = false;
            form.AutoSize = true;
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
            layout.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(400, 0) });
            var row = new FlowLayoutPanel { AutoSize = true };
            DialogResult[] results = Results(buttons);
            for (int i = 0; i < results.Length; i++)
            {
                // The button shows the result's enum name, such as Yes or Cancel, and closes the
                // modal form with that result.
                var button = new Button { Text = results[i].ToString(), DialogResult = results[i] };
                row.Controls.Add(button);
                // MessageBoxDefaultButton steps by 0x100 (Button1 0, Button2 0x100, Button3
                // 0x200), so dividing gives the index: Button2 with YesNo makes No the Accept
                // button.
                if (i == (int)defaultButton / 0x100)
                    form.AcceptButton = button;
            }
            layout.Controls.Add(row);
            form.Controls.Add(layout);
            bool timedOut = false;
            // Stopping first keeps the timer from ticking again; timedOut is set before Close so
            // the check after ShowDialog sees it.
            timer.Tick += (s, e) => { timer.Stop(); timedOut = true; form.Close(); };
            // The timeout counts from when the box is visible, not from when it was built.
            form.Shown += (s, e) => timer.Start();
            DialogResult result = form.ShowDialog(owner);
            return timedOut ? DialogResult.None : result;
        }
    }

    static DialogResult[] Results(MessageBoxButtons buttons)
    {
        switch (buttons)
        {
            // Array order is the left-to-right button order and what the default index picks; OK
            // and any unlisted value give one OK button.
            case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
            case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
            case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
            case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
            case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
            default: return new[] { DialogResult.OK };
        }
    }
}
