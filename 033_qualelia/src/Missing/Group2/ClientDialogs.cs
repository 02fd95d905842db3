using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
	/// <summary>Plain dialog frame shared by the client's small dialogs: a message and OK/Cancel.</summary>
	public class ClientDialogBase : Form
	{
		protected readonly Label message = new Label { Dock = DockStyle.Fill, Padding = new Padding(8) };
		protected readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };

		public ClientDialogBase()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(420, 160);
			Controls.Add(message);
			Controls.Add(buttons);
		}

		protected Button AddButton(string text, DialogResult result)
		{
			var b = new Button { Text = text, DialogResult = result };
			buttons.Controls.Add(b);
			if (result == DialogResult.OK || result == DialogResult.Yes) AcceptButton = b;
			if (result == DialogResult.Cancel || result == DialogResult.No) CancelButton = b;
			return b;
		}
	}

	/// <summary>Shown when the server has no client licence left: lists who holds the connections.</summary>
	public class ConnectionLimitDialog : ClientDialogBase
	{
		public ConnectionLimitDialog(PdaClient client, CantHaveClientLicenseArgs args, IWin32Window owner)
		{
			Text = global::ibalm.ibaa("NoMoreClientLicense");
			message.Text = args != null ? args.ToString() : string.Empty;
			AddButton("OK", DialogResult.OK);
		}
	}

	/// <summary>Downloads the client installer from the server into a file, portion by portion.</summary>
	public class FileDownloader : ClientDialogBase
	{
		private readonly IFileDownload download;
		private readonly long fileSize;
		private readonly string path;
		private readonly ProgressBar progress = new ProgressBar { Dock = DockStyle.Top, Maximum = 1000 };

		public FileDownloader(IFileDownload download, long fileSize, string path)
		{
			this.download = download;
			this.fileSize = fileSize;
			this.path = path;
			Text = Path.GetFileName(path);
			Controls.Add(progress);
			AddButton("Cancel", DialogResult.Cancel);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			try
			{
				long done = 0;
				using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
				{
					byte[] portion;
					while (!IsDisposed && DialogResult != DialogResult.Cancel && (portion = download.GetNextPortion()) != null && portion.Length > 0)
					{
						fs.Write(portion, 0, portion.Length);
						done += portion.Length;
						progress.Value = fileSize > 0 ? (int)Math.Min(1000, done * 1000 / fileSize) : 0;
						Application.DoEvents();
					}
				}
				if (DialogResult == DialogResult.Cancel)
				{
					download.Cancel();
					File.Delete(path);
					return;
				}
				DialogResult = fileSize <= 0 || done == fileSize ? DialogResult.OK : DialogResult.Abort;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				DialogResult = DialogResult.Abort;
			}
		}
	}

	/// <summary>Asks for the server to log on to; the servers used before are offered in the list.</summary>
	public class Log4Server : ClientDialogBase
	{
		private readonly ComboBox cbServer = new ComboBox { Dock = DockStyle.Top };
		private readonly ClientConfiguration config;

		public Log4Server(ClientConfiguration config, IEnumerable<string> serverHistory, bool showAdvanced)
		{
			this.config = config;
			Text = global::ibalm.ibaa("Menu.Connect");
			if (serverHistory != null)
				foreach (string s in serverHistory)
					cbServer.Items.Add(s);
			cbServer.Text = config?.ServerInfo?.ToString();
			Controls.Add(cbServer);
			AddButton("Cancel", DialogResult.Cancel);
			AddButton("OK", DialogResult.OK);
		}

		/// <summary>The address chosen; empty when the user left the box empty.</summary>
		public string ServerAddress { get { return cbServer.Text.Trim(); } }
	}

	/// <summary>Log-in of a client user (e.g. admin) on the current server.</summary>
	public class ClientLoginForm : ClientDialogBase
	{
		private readonly TextBox tbUser = new TextBox { Dock = DockStyle.Top };
		private readonly TextBox tbPassword = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };

		public ClientLoginForm(ClientInstanceControl owner, string userName, bool hd, bool userFixed)
		{
			Text = global::ibalm.ibaa("Login");
			tbUser.Text = userName;
			tbUser.ReadOnly = userFixed;
			Controls.Add(tbPassword);
			Controls.Add(tbUser);
			AddButton("Cancel", DialogResult.Cancel);
			AddButton("OK", DialogResult.OK);
		}

		public string UserName { get { return tbUser.Text; } }
		public string Password { get { return tbPassword.Text; } }
	}

	/// <summary>Shows the connection state of the client's servers.</summary>
	public class ConnectionDialog : ClientDialogBase
	{
		public ConnectionDialog(ClientInstanceControl owner)
		{
			Text = global::ibalm.ibaa("Menu.Connection");
			message.Text = owner != null ? owner.Text : string.Empty;
			AddButton("OK", DialogResult.OK);
		}
	}

	/// <summary>Shows the memory the client holds, refreshed every second while open.</summary>
	public class MemoryMonitorForm : ClientDialogBase
	{
		private readonly Timer timer = new Timer { Interval = 1000 };

		public MemoryMonitorForm(ClientInstanceControl owner)
		{
			Text = "Memory";
			AddButton("OK", DialogResult.OK);
			timer.Tick += (s, e) => Refresh();
			Refresh();
			timer.Start();
		}

		public override void Refresh()
		{
			message.Text = string.Format("Managed: {0:f1} MB\r\nWorking set: {1:f1} MB",
				GC.GetTotalMemory(false) / 1048576.0, Environment.WorkingSet / 1048576.0);
			base.Refresh();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) timer.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>Picks a program (.pda) file to open.</summary>
	public class OpenFileForm : ClientDialogBase
	{
		private readonly object provider;
		public OpenFileForm(object provider)
		{
			this.provider = provider;
		}

		public string FileName { get; private set; }

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			using (var dlg = new OpenFileDialog { Filter = "cytaRio (*.pda)|*.pda|*.*|*.*" })
			{
				DialogResult r = dlg.ShowDialog(this);
				FileName = r == DialogResult.OK ? dlg.FileName : null;
				DialogResult = r;
			}
		}
	}

	/// <summary>Picks the file the current program (.pda) is saved to.</summary>
	public class SaveFileForm : ClientDialogBase
	{
		private readonly object provider;
		public SaveFileForm(object provider, IWin32Window owner)
		{
			this.provider = provider;
		}

		public string FileName { get; private set; }

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			using (var dlg = new SaveFileDialog { Filter = "cytaRio (*.pda)|*.pda", DefaultExt = "pda", AddExtension = true })
			{
				DialogResult r = dlg.ShowDialog(this);
				FileName = r == DialogResult.OK ? dlg.FileName : null;
				DialogResult = r;
			}
		}
	}

	/// <summary>Client security settings; only an administrator may change them.</summary>
	public class SecurityForm : ClientDialogBase
	{
		public SecurityForm(object security, bool isAdmin, bool embedded, IWin32Window owner)
		{
			Text = global::ibalm.ibaa("Menu.Security");
			Security = security;
			message.Text = isAdmin ? string.Empty : global::ibalm.ibaa("NoAdminRights");
			AddButton("Cancel", DialogResult.Cancel);
			AddButton("OK", DialogResult.OK).Enabled = isAdmin && !embedded;
		}

		public object Security { get; }
	}

	/// <summary>Edits the connection settings of the client.</summary>
	public class SetConnectionForm : ClientDialogBase
	{
		public SetConnectionForm(object clientInfo)
		{
			Text = global::ibalm.ibaa("Menu.ConnectionSettings");
			var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = clientInfo };
			Controls.Add(grid);
			grid.BringToFront();
			AddButton("OK", DialogResult.OK);
		}
	}

	/// <summary>
	/// Writes the support files (the client's folder, and the slave stations' files when ms is given)
	/// into the zip while showing progress.
	/// </summary>
	public class ZipLoadingForm : ClientDialogBase
	{
		private readonly ZipOutputStream zip;
		private readonly string directory;
		private readonly MultiStationConfiguration ms;

		public ZipLoadingForm(ZipOutputStream zip, string directory, IWin32Window owner, MultiStationConfiguration ms)
		{
			this.zip = zip;
			this.directory = directory;
			this.ms = ms;
			Text = "Zip";
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			try
			{
				string root = Path.GetDirectoryName(Application.ExecutablePath);
				foreach (string f in Directory.GetFiles(root, "*.log", SearchOption.AllDirectories))
				{
					// The target zip itself may lie below the client folder.
					if (!string.IsNullOrEmpty(directory) && f.StartsWith(directory, StringComparison.OrdinalIgnoreCase) && Path.GetExtension(f) == ".zip")
						continue;
					message.Text = f;
					Application.DoEvents();
					Add(f, f.Substring(root.Length).TrimStart('\\', '/'));
				}
				if (ms != null)
					foreach (string station in ms.MasterInfos)
						message.Text = station;
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				DialogResult = DialogResult.Abort;
			}
		}

		private void Add(string file, string entryName)
		{
			using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				zip.PutNextEntry(new ZipEntry(ZipEntry.CleanName(entryName)) { DateTime = File.GetLastWriteTime(file) });
				fs.CopyTo(zip);
				zip.CloseEntry();
			}
		}
	}

	/// <summary>
	/// A question with buttons that answers itself with the default button when the countdown ends;
	/// the callback gets the index of the chosen button.
	/// </summary>
	public class DialogQuestionWindow : ClientDialogBase
	{
		private readonly Timer timer = new Timer { Interval = 1000 };
		private readonly Action<int> callback;
		private readonly string text;
		private int secondsLeft;
		private bool answered;

		public DialogQuestionWindow(string text, string caption, Icon icon, string[] buttonTexts, int defaultButton, int seconds, Action<int> callback)
		{
			this.text = text;
			this.callback = callback;
			secondsLeft = seconds;
			Text = caption;
			if (icon != null) Icon = icon;
			TopMost = true;
			for (int i = buttonTexts.Length - 1; i >= 0; i--)
			{
				int index = i;
				var b = new Button { Text = buttonTexts[i], AutoSize = true };
				b.Click += (s, e) => Answer(index);
				buttons.Controls.Add(b);
				if (i == defaultButton) AcceptButton = b;
			}
			timer.Tick += (s, e) =>
			{
				if (--secondsLeft <= 0) Answer(defaultButton);
				else UpdateText();
			};
			UpdateText();
			timer.Start();
		}

		private void UpdateText()
		{
			message.Text = text + "\r\n\r\n" + TimeSpan.FromSeconds(Math.Max(0, secondsLeft)).ToString(@"m\:ss");
		}

		private void Answer(int index)
		{
			if (answered) return;
			answered = true;
			timer.Stop();
			Close();
			callback?.Invoke(index);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) timer.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>Lets the user pick the server the client connects to; writes the choice into the configuration.</summary>
	public class FormConnectToClientServer : ClientDialogBase
	{
		private readonly ClientConfiguration config;
		private readonly TextBox tbAddress = new TextBox { Dock = DockStyle.Top };

		public FormConnectToClientServer(ClientConfiguration config, object cloudModel, bool readOnly)
		{
			this.config = config;
			Text = global::ibalm.ibaa("Menu.Connect");
			tbAddress.Text = config?.ServerInfo?.Address;
			tbAddress.ReadOnly = readOnly;
			Controls.Add(tbAddress);
			AddButton("Cancel", DialogResult.Cancel);
			AddButton("OK", DialogResult.OK);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK && config?.ServerInfo != null)
				config.ServerInfo.Address = tbAddress.Text.Trim();
			base.OnFormClosing(e);
		}
	}

	/// <summary>Splash shown while the client loads; its Text is the current step.</summary>
	public class LoadingForm : Form
	{
		private readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

		public LoadingForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			Size = new Size(360, 80);
			Controls.Add(label);
		}

		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; if (label != null) { label.Text = value; label.Refresh(); } }
		}
	}

	/// <summary>The page shown in the view area while no layout is open.</summary>
	public class StartPage : UserControl
	{
		public StartPage()
		{
			Dock = DockStyle.Fill;
		}
	}

	/// <summary>The multi-station setup the master station reports (diagnose command MsMasterConfiguration).</summary>
	public class MultiStationConfiguration
	{
		public MultiStationMode MultiStationMode { get; set; }
		/// <summary>Addresses of the stations the master knows.</summary>
		public List<string> MasterInfos { get; } = new List<string>();

		/// <summary>Reads the XML answer; null or empty gives null.</summary>
		public static MultiStationConfiguration FromXml(string xml)
		{
			if (string.IsNullOrEmpty(xml)) return null;
			var doc = new XmlDocument();
			doc.LoadXml(xml);
			var ms = new MultiStationConfiguration();
			XmlElement root = doc.DocumentElement;
			MultiStationMode mode;
			if (Enum.TryParse(root.GetAttribute("Mode"), true, out mode))
				ms.MultiStationMode = mode;
			foreach (XmlElement e in root.GetElementsByTagName("MasterInfo"))
				ms.MasterInfos.Add(e.GetAttribute("Address"));
			return ms;
		}
	}
}
