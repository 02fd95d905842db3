using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using qualelia;

namespace qualelia
{
	/// <summary>The host the main window hands to the client control: the form the client runs in.</summary>
	internal class ClientHost
	{
		private Form form;

		public Form Form { get { return form; } }

		public void Attach(Form form)
		{
			this.form = form;
		}
	}
}

/// <summary>
/// The client's main window (ibabz.Main runs it): the client window with its loader. The loader
/// window set through ibaa stays on screen while the client starts and is closed once the main
/// window is shown.
/// </summary>
public class ibabc : ClientForm
{
	private LoaderForm loader;

	public ibabc()
	{
		Host = new ClientHost();
	}

	public LoaderForm ibaa
	{
		get { return loader; }
		set
		{
			loader = value;
			if (loader != null && !loader.Visible && !Visible)
				loader.Show();
		}
	}

	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
		if (loader != null && !loader.IsDisposed)
			loader.Close();
	}
}

/// <summary>The loader window shown while the client starts: a small borderless box with the start text (Text).</summary>
public class LoaderForm : Form
{
	private readonly Label label;

	public LoaderForm()
	{
		FormBorderStyle = FormBorderStyle.FixedSingle;
		ControlBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		ClientSize = new Size(320, 80);
		label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
		Controls.Add(label);
	}

	protected override void OnTextChanged(EventArgs e)
	{
		base.OnTextChanged(e);
		label.Text = Text;
	}
}

/// <summary>
/// Shown when the client ran out of memory: says so and offers a restart; OK restarts the client
/// (ibabz), Cancel leaves it running. The loader window is closed first so it does not cover the dialog.
/// </summary>
public class OutOfMemoryRestartForm : Form
{
	public OutOfMemoryRestartForm(LoaderForm loader, OutOfMemoryException exception)
	{
		if (loader != null && !loader.IsDisposed)
			loader.Close();
		Text = "cytaRio";
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = MinimizeBox = false;
		StartPosition = FormStartPosition.CenterParent;
		ClientSize = new Size(420, 140);
		Label message = new Label
		{
			Dock = DockStyle.Top,
			Height = 90,
			Padding = new Padding(8),
			Text = "The client has run out of memory (" + exception.Message + ").\r\nRestart the client now?"
		};
		Button ok = new Button { Text = "Restart", DialogResult = DialogResult.OK, Left = 230, Top = 100 };
		Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 320, Top = 100 };
		Controls.AddRange(new Control[] { message, ok, cancel });
		AcceptButton = ok;
		CancelButton = cancel;
	}
}

/// <summary>Lists the command line options of the client (shown for /?).</summary>
public class CommandLineHelpForm : Form
{
	public CommandLineHelpForm()
	{
		Text = "cytaRio";
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = MinimizeBox = false;
		StartPosition = FormStartPosition.CenterScreen;
		ClientSize = new Size(480, 220);
		StringBuilder text = new StringBuilder();
		text.AppendLine("/?\t\tshows this list");
		text.AppendLine("/lang:<culture>\tlanguage of the user interface, e.g. /lang:de-DE");
		text.AppendLine("/config:<file>\tconfiguration file of the client");
		text.AppendLine("/reuse\t\tshows a running client instead of starting a new one");
		text.AppendLine("/displaystyle:<n>\tdisplay style of the client");
		text.AppendLine("/restart:<pid>\twaits for that client process to end before starting");
		TextBox box = new TextBox
		{
			Multiline = true,
			ReadOnly = true,
			Dock = DockStyle.Fill,
			Text = text.ToString(),
			Font = new Font(FontFamily.GenericMonospace, 9f)
		};
		Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
		Controls.Add(box);
		Controls.Add(ok);
		AcceptButton = ok;
		CancelButton = ok;
	}
}
