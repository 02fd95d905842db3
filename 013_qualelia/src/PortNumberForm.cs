/*
 * A small fixed dialog with a port spinner and OK and Cancel buttons, which Enter and Escape
 * trigger.
 */
using System;
using System.Windows.Forms;

/// <summary>Asks for the server's port number; Port is 0 when the text is no valid port.</summary>
internal class PortNumberForm : Form
{
	readonly NumericUpDown numPort = new NumericUpDown();

	public PortNumberForm()
	{
		Text = "Port";
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = MinimizeBox = ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		ClientSize = new System.Drawing.Size(220, 80);
		numPort.Minimum = 1;
		numPort.Maximum = 65535;
		numPort.SetBounds(12, 12, 196, 20);
		Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
		ok.SetBounds(52, 45, 75, 23);
		Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
		cancel.SetBounds(133, 45, 75, 23);
		Controls.AddRange(new Control[] { numPort, ok, cancel });
		AcceptButton = ok;
		CancelButton = cancel;
	}

	public int Port
	{
		// Reads the spinner's text rather than its Value, so a typed entry that is not yet
		// committed still counts; text such as "70000" or an empty box gives 0.
		get { int p; return int.TryParse(numPort.Text, out p) && p > 0 && p <= 65535 ? p : 0; }
		// Clamps into 1..65535, so setting 0 shows 1 and setting 70000 shows 65535.
		set { numPort.Value = Math.Max(numPort.Minimum, Math.Min(numPort.Maximum, value)); }
	}
}
