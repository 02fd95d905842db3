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
	internal class ConnectionLimitDialog : ClientDialogBase
	{
		public ConnectionLimitDialog(PdaClient client, CantHaveClientLicenseArgs args, IWin32Window owner)
		{
			Text = global::ibalm.ibaa("NoMoreClientLicense");
			message.Text = args != null ? args.ToString() : string.Empty;
			AddButton("OK", DialogResult.OK);
		}
	}

	/// <summary>
	/// Asks for the server to log on to (the servers used before are offered) and writes the choice into
	/// the configuration's ServerInfo; with showAdvanced (Shift held) the port can be changed too.
	/// </summary>
	public class Log4Server : ClientDialogBase
	{
		private readonly ComboBox cbServer = new ComboBox { Dock = DockStyle.Top };
		private readonly NumericUpDown spPort = new NumericUpDown { Dock = DockStyle.Top, Minimum = 1, Maximum = 65535 };
		private readonly ClientConfiguration config;

		public Log4Server(ClientConfiguration config, IEnumerable<string> serverHistory, bool showAdvanced)
		{
			this.config = config;
			Text = global::ibalm.ibaa("Menu.Connect");
			if (serverHistory != null)
				foreach (string s in serverHistory)
					cbServer.Items.Add(s);
			ServerInfo info = config?.ServerInfo;
			cbServer.Text = info?.Address;
			if (info != null && info.PortNr >= 1 && info.PortNr <= 65535)
				spPort.Value = info.PortNr;
			spPort.Visible = showAdvanced;
			Controls.Add(spPort);
			Controls.Add(cbServer);
			AddButton("Cancel", DialogResult.Cancel);
			AddButton("OK", DialogResult.OK);
		}

		/// <summary>The address chosen; empty when the user left the box empty.</summary>
		public string ServerAddress { get { return cbServer.Text.Trim(); } }

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK && config?.ServerInfo != null && ServerAddress.Length > 0)
			{
				config.ServerInfo.Address = ServerAddress;
				if (spPort.Visible)
					config.ServerInfo.PortNr = (int)spPort.Value;
			}
			base.OnFormClosing(e);
		}
	}

	/// <summary>
	/// Log-in of a client user (e.g. admin, fixed) on the cytaRio or the HD server: the common login form
	/// filled from and into a LoginInfo. OK logs the user on at the owner's server; a refused login is
	/// shown and the form stays open.
	/// </summary>
	internal class ClientLoginForm : qualelia.User.Forms.Controls.UserLoginForm
	{
		private readonly bool fixedUser;
		private readonly ClientInstanceControl owner;
		private readonly bool hd;

		public ClientLoginForm(ClientInstanceControl owner, string userName, bool hd, bool fixedUser)
			: this(new qualelia.Con.AD.LoginInfo { UserName = userName, AllowSavePassword = false }, hd, fixedUser)
		{
			this.owner = owner;
			this.hd = hd;
		}

		private ClientLoginForm(qualelia.Con.AD.LoginInfo info, bool hd, bool fixedUser)
			: base(info)
		{
			LoginInfo = info;
			this.fixedUser = fixedUser;
			Text = string.Format(Text, hd ? "qualeliaHD" : "cytaRio");
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (DialogResult != DialogResult.OK || owner == null)
				return;
			try
			{
				if (hd)
				{
					owner.HdReader.UserManager.LoginUser(LoginInfo.UserName, LoginInfo.Password);
					owner.Configuration.SetCurrentClientUser(owner.HdReader.UserManager.GetCurrentUser() as qualelia.HD.Common.PdaClientUser);
				}
				else
					owner.m_ipcClient.LoginUser(LoginInfo.UserName, LoginInfo.Password, false);
				owner.OnUserChanged();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
			}
		}

		/// <summary>The user and password entered (after OK).</summary>
		public qualelia.User.IUserLoginInfo LoginInfo { get; }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			cbUser.Enabled = !fixedUser;
		}
	}

	/// <summary>Shows the server the client is configured for and whether it is connected.</summary>
	public class ConnectionDialog : ClientDialogBase
	{
		public ConnectionDialog(ClientInstanceControl owner)
		{
			Text = global::ibalm.ibaa("Menu.Connection");
			ServerInfo info = owner?.Configuration?.ServerInfo;
			message.Text = info == null ? string.Empty : string.Format("{0}:{1}\r\n{2}", info.Address, info.PortNr,
				global::ibalm.ibaa(owner.ServerConnected ? "ConnectionOk" : "ConnectionFailed"));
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

	/// <summary>
	/// File → Open: the open-project dialog (OpenProjectForm) on the client's server, with the rights of
	/// the user logged on there; FileName is the layout the opened project brought (null when none).
	/// </summary>
	public class OpenFileForm : OpenProjectForm
	{
		public OpenFileForm(object provider)
			: base(new qualeliaAnalyzerProject((global::ibaau)provider, RightsOf((global::ibaau)provider)))
		{
		}

		public string FileName
		{
			get { return LayoutFileName; }
		}

		private static UserRight RightsOf(global::ibaau server)
		{
			UserRight rights = new UserRight();
			rights.SetPdaRights(server.GetLoggedOnUser());
			return rights;
		}
	}

	/// <summary>File → Save project: the save-project dialog ibabu on the client's server.</summary>
	public class SaveFileForm : global::ibabu
	{
		public SaveFileForm(object provider, IWin32Window owner)
			: base((global::ibaau)provider, (ClientInstanceControl)owner)
		{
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
	/// Writes the support files into the zip while showing the step: the client's configuration file and
	/// log folder, the connected server's support files (diagnose command ZipSupportFiles) and, when ms is
	/// given, the list of the multi-station slaves.
	/// </summary>
	public class ZipLoadingForm : ClientDialogBase
	{
		private readonly ZipOutputStream zip;
		private readonly string directory;
		private readonly ClientInstanceControl owner;
		private readonly MultiStationConfiguration ms;

		public ZipLoadingForm(ZipOutputStream zip, string directory, ClientInstanceControl owner, MultiStationConfiguration ms)
		{
			this.zip = zip;
			this.directory = directory;
			this.owner = owner;
			this.ms = ms;
			Text = "Zip";
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			try
			{
				if (File.Exists(ClientConfiguration.CfgFileName))
					Add(ClientConfiguration.CfgFileName, "Client/" + Path.GetFileName(ClientConfiguration.CfgFileName));
				// the client's log folder (Main writes log\cytaRio.log and its backups under the client's root)
				string logs = qualelia.Utility.ClientPath.GetAbsolutePath("log");
				if (Directory.Exists(logs))
				{
					Step(logs);
					ZipHelper.AddDirectory(zip, qualelia.Utility.ClientPath.GetAbsolutePath(""), "Client/", logs);
				}

				IDiagnoseProvider3 provider = owner?.DiagnoseProvider;
				byte[] serverZip = provider?.DoCommandEx(DiagCommandType.ZipSupportFiles, null) as byte[];
				if (serverZip != null)
				{
					Step("Server");
					using (var stream = new MemoryStream(serverZip, false))
						ZipHelper.AddEntry(stream, zip, "Server/SupportFiles.zip");
				}

				if (ms != null && ms.MasterInfos.Count > 0)
				{
					Step("MultiStation");
					using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, ms.MasterInfos))))
						ZipHelper.AddEntry(stream, zip, "Server/MultiStationSlaves.txt");
				}
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				DialogResult = DialogResult.Abort;
			}
		}

		private void Step(string text)
		{
			message.Text = text;
			Application.DoEvents();
		}

		private void Add(string file, string entryName)
		{
			Step(file);
			ZipHelper.AddFile(zip, file, ZipEntry.CleanName(entryName));
		}
	}

	/// <summary>
	/// A question whose countdown answers it with the default button (the client's auto close and auto
	/// disconnect warnings). Button numbers are indexes into the button texts; the callback gets the index
	/// of the button chosen, -1 when the window was closed without an answer. Shown by MessageBoxForm,
	/// whose button numbers start at 1.
	/// </summary>
	public class DialogQuestionWindow : qualelia.Client.View.MessageBoxForm
	{
		public DialogQuestionWindow(string text, string caption, Icon icon, string[] buttonTexts, int defaultButton, int seconds, Action<int> callback)
			: base(text, caption, icon, buttonTexts, defaultButton + 1, seconds, button => callback?.Invoke(button - 1))
		{
			TopMost = true;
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
