/*
 * A dialog that asks for an address, prefilled with a starting one. When closed with OK, it leaves
 * the parsed value in ioma. Parse reads hexadecimal when the text has a 0x prefix or an h suffix,
 * and decimal otherwise, all in the invariant culture. OnFormClosing keeps the dialog open until
 * the text parses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;

/// <summary>
/// "Go to address" dialog of the hex viewer: starts at the given address and returns the entered one
/// (ioma); hexadecimal with a 0x prefix or an h suffix, else decimal.
/// </summary>
public class iomad : Form
{
    readonly TextBox address = new TextBox { Width = 160 };

    public iomad(int startAddress)
    {
        this.Text = iomf.ioma("hexGoto");
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.AutoSize = true;
        this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.ioma = startAddress;
        // The start address is shown in the 0x form so that Parse reads it back unchanged; for
        // example, 255 shows as "0xFF".
        this.address.Text = "0x" + startAddress.ToString("X");
        var ok = new Button { Text = iomf.ioma("OK"), DialogResult = DialogResult.OK };
        var cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel };
        var layout = new FlowLayoutPanel { AutoSize = true, Padding = new Padding(8) };
        layout.Controls.Add(new Label { Text = iomf.ioma("Address"), AutoSize = true, Anchor = AnchorStyles.Left });
        layout.Controls.AddRange(new Control[] { this.address, ok, cancel });
        this.Controls.Add(layout);
        this.AcceptButton = ok;
        this.CancelButton = cancel;
    }

    /// <summary>The address entered.</summary>
    public int ioma { get; private set; }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Only OK closes are checked, so Cancel or the close box leave ioma at the start address.
        if (this.DialogResult == DialogResult.OK)
        {
            int value;
            if (Parse(this.address.Text, out value))
                this.ioma = value;
            else
            {
                // Cancelling the close keeps the dialog up and selects the text for correction.
                e.Cancel = true;
                this.address.SelectAll();
                this.address.Focus();
            }
        }
        base.OnFormClosing(e);
    }

    static bool Parse(string text, out int value)
    {
        // Null becomes empty, which every TryParse branch rejects.
        text = (text ?? "").Trim();
        if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            return int.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
        // With a suffix, "1Ah" becomes "1A", which is 26; a lone "h" leaves nothing and fails.
        if (text.EndsWith("h", StringComparison.OrdinalIgnoreCase))
            return int.TryParse(text.Substring(0, text.Length - 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
        // Decimal input may carry a sign, so "-5" parses.
        return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }
}
