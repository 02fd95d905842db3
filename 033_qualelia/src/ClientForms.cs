using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.User;
using qualelia.User.Forms;

namespace qualelia.Client
{
	/// <summary>Asks for users (e.g. whose layouts a project loads): SelectUsersForm with one list of names.</summary>
	public class UserSelectionForm : SelectUsersForm
	{
		public UserSelectionForm(string formTitle, string prompt, string operation)
			: base(formTitle, prompt, operation)
		{
		}

		/// <summary>The action needs at least one checked name (and may be cancelled).</summary>
		public bool CheckOne
		{
			get { return !HasPda; }
			set { HasPda = !value; }
		}

		/// <summary>Shows the names; after OK the list holds the checked ones (SelectUsersForm fills it back).</summary>
		public void SetNames(List<string> names, string select)
		{
			SetUserPda(names, select);
		}
	}

	/// <summary>The address books of a project to load: LoadAddressBooksForm under the name the project dialog uses.</summary>
	public class ProjectAddressBooks : LoadAddressBooksForm
	{
		public ProjectAddressBooks(PdaProjectInformation projectInfo, bool missingFiles)
			: base(projectInfo, missingFiles)
		{
		}

		public IEnumerable<string> SelectedBooks => AddressBooksToImport;
	}

	/// <summary>
	/// Lists the server plug-ins of a project with the version and size in the project and on the
	/// server; Yes loads them, No opens the project without them, Cancel stops opening.
	/// </summary>
	public class ProjectPlugins : ClientDialogBase
	{
		public ProjectPlugins(PdaProjectInformation projectInfo, bool needWarning)
		{
			Text = ClientResources.LoadProjectServerPluginConflict;
			ClientSize = new Size(520, 260);
			ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
			list.Columns.Add("Name", 160);
			list.Columns.Add("Project", 160);
			list.Columns.Add("Server", 160);
			foreach (ProjectServerPluginInfo info in projectInfo.ServerPlugins)
			{
				ListViewItem item = new ListViewItem(new[] { info.Name, Describe(info.ProjectFile), Describe(info.LoadedFile) });
				if (info.LoadedFile == null || info.LoadedFile.Version != info.ProjectFile.Version || info.LoadedFile.Size != info.ProjectFile.Size)
					item.ForeColor = Color.Red;
				list.Items.Add(item);
			}
			Controls.Remove(message);
			Controls.Add(list);
			list.BringToFront();
			if (needWarning)
				Icon = SystemIcons.Warning;
			AddButton("Cancel", DialogResult.Cancel);
			AddButton("No", DialogResult.No);
			AddButton("Yes", DialogResult.Yes);
		}

		private static string Describe(PluginFileInfo file)
		{
			return file == null ? "-" : $"{file.Version} ({file.Size / 1024.0:f1} KB)";
		}
	}

	/// <summary>Asks for a new name of a view tab.</summary>
	public class RecorderRenameForm : ClientDialogBase
	{
		private readonly TextBox name = new TextBox { Dock = DockStyle.Top };

		public RecorderRenameForm()
		{
			Text = ClientResources.Rename;
			ClientSize = new Size(320, 80);
			Controls.Remove(message);
			Controls.Add(name);
			AddButton("Cancel", DialogResult.Cancel);
			AddButton("OK", DialogResult.OK);
		}

		public string ViewName
		{
			get { return name.Text; }
			set { name.Text = value; }
		}
	}

	/// <summary>
	/// Copies files when shown, with a progress bar: OK when all arrived, Cancel (after a message)
	/// when one failed.
	/// </summary>
	public abstract class FileCopyForm : ClientDialogBase
	{
		private readonly ProgressBar progress = new ProgressBar { Dock = DockStyle.Top };

		protected FileCopyForm()
		{
			Controls.Add(progress);
			AddButton("Cancel", DialogResult.Cancel);
		}

		/// <summary>(source, destination) pairs; null when the destination cannot be reached.</summary>
		protected abstract List<KeyValuePair<string, string>> GetCopies(out string error);

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			List<KeyValuePair<string, string>> copies = GetCopies(out string error);
			if (copies != null)
			{
				progress.Maximum = Math.Max(1, copies.Count);
				try
				{
					foreach (var copy in copies)
					{
						message.Text = Path.GetFileName(copy.Key);
						Refresh();
						Directory.CreateDirectory(Path.GetDirectoryName(copy.Value));
						File.Copy(copy.Key, copy.Value, true);
						progress.Value++;
					}
					DialogResult = DialogResult.OK;
					return;
				}
				catch (Exception exc)
				{
					error = exc.Message;
				}
			}
			MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			DialogResult = DialogResult.Cancel;
		}
	}

	/// <summary>Copies server files (e.g. the layouts of a project) through their UNC names into a local folder.</summary>
	public class LayoutCopyForm : FileCopyForm
	{
		private readonly ServerFileInfo[] files;
		private readonly string localPath;

		public LayoutCopyForm(ServerFileInfo[] files, string localPath, IPdaServerFiles serverFiles)
		{
			this.files = files;
			this.localPath = localPath;
		}

		protected override List<KeyValuePair<string, string>> GetCopies(out string error)
		{
			error = null;
			return files.Select(f => new KeyValuePair<string, string>(f.UNCFileName, Path.Combine(localPath, Path.GetFileName(f.LocalFileName)))).ToList();
		}
	}

	/// <summary>The project side of the connected server as the open-project dialog uses it, with the user's rights.</summary>
	public class qualeliaAnalyzerProject
	{
		private readonly ibaau server;

		public qualeliaAnalyzerProject(ibaau server, UserRight rights)
		{
			this.server = server;
			Rights = rights;
		}

		public UserRight Rights { get; }

		public string ServerName => server.ServerName;

		public bool IsRunning() => server.IsRunning();

		public IPdaServerFiles GetServerSideFileHandler() => server.GetServerSideFileHandler();

		public PdaProjectInformation GetProjectInformation(string projectName) => server.GetProjectInformation(projectName);

		public void OpenProject(string projectName, PdaProjectOptions options) => server.OpenProject(projectName, options);
	}

	/// <summary>A checked list box that keeps its vertical scroll bar (right side) shown when a second list sits beside it.</summary>
	public class CheckListBoxEx : CheckedListBox
	{
		public bool HasRightSide
		{
			get { return ScrollAlwaysVisible; }
			set { ScrollAlwaysVisible = value; }
		}
	}

	/// <summary>The view manager side of a recorder container: views opened outside its tabs.</summary>
	public interface IExternalViewManager
	{
		IView AddExternalView(string viewType);
		void RemoveExternalViews(IView[] views);
	}

	/// <summary>
	/// A data source the recorder container polls each refresh tick: the sample time to show for the
	/// local time of the tick (interval in ms); success is false when the source has no time yet.
	/// </summary>
	public interface IMultiSource
	{
		long ibaa(DateTime localTime, int interval, out bool success, out bool discontinuous);
	}

	/// <summary>Through which interface licences of views are requested: the server's licence manager or the HD reader.</summary>
	public enum LicenseRequest
	{
		Default,
		Driver,
		HdAccess
	}

	/// <summary>The playback server a player connection reads its time counter from; disconnected once reading fails.</summary>
	public class PlayerServer
	{
		private readonly Func<long> readTimeCounter;
		private bool connected;

		public PlayerServer(Func<long> readTimeCounter)
		{
			this.readTimeCounter = readTimeCounter;
			connected = readTimeCounter != null;
		}

		public bool IsConnected()
		{
			return connected;
		}

		/// <summary>The playback position; 0 when not connected.</summary>
		public long TimeCounter
		{
			get
			{
				if (!connected)
					return 0;
				try
				{
					return readTimeCounter();
				}
				catch (Exception)
				{
					connected = false;
					return 0;
				}
			}
		}
	}

	/// <summary>Shows the users currently logged in on the acquisition server and on the HD server.</summary>
	internal class CurrentUserControl : UserControl
	{
		private readonly IUserProvider[] providers;
		private readonly Label text = new Label { Dock = DockStyle.Fill, Padding = new Padding(8) };

		public CurrentUserControl(PdaUserProvider pdaUserProvider, HdUserProvider hdUserProvider)
		{
			providers = new IUserProvider[] { pdaUserProvider, hdUserProvider };
			Controls.Add(text);
			foreach (IUserProvider provider in providers)
				provider.UserTreeChanged += (s, e) => UpdateText();
			UpdateText();
		}

		private void UpdateText()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(UpdateText));
				return;
			}
			text.Text = string.Join(Environment.NewLine, providers
				.Where(p => p.IsConnected())
				.Select(p => p.Name + ": " + (p.GetLoggedInUser()?.Name ?? "-")));
		}
	}

	/// <summary>
	/// The users of the acquisition server the client is connected to (PdaUserManagementProvider on the
	/// client's server manager). ProvidersChanged follows the user tree.
	/// </summary>
	public class PdaUserProvider : PdaUserManagementProvider
	{
		public event EventHandler ProvidersChanged;

		private readonly ClientInstanceControl icc;

		public PdaUserProvider(ClientInstanceControl icc)
			: base(() => { ibaau server = icc.ibaa; return server; })
		{
			this.icc = icc;
			// a login (or a change of the users) also changes the main window's user: rights and status bar follow
			UserTreeChanged += (s, e) => { icc.OnUserChanged(); ProvidersChanged?.Invoke(this, e); };
		}

		/// <summary>A server connection is configured (it answers for the users while connected).</summary>
		public bool HasProvider => icc.m_ipcClient != null;

		/// <summary>The rights page of a user is the client's own rights grid (PdaUserRightsControl).</summary>
		protected override Control CreateControl(string tag)
		{
			return tag == "UserRights" ? new PdaUserRightsControl(this) : base.CreateControl(tag);
		}
	}

	/// <summary>The users of the HD server the client uses (PdaClientUserManager); ProvidersChanged follows the user tree.</summary>
	internal class HdUserProvider : PdaClientUserManager
	{
		public event EventHandler ProvidersChanged;

		public HdUserProvider(ClientInstanceControl icc)
			: base(icc)
		{
			UserTreeChanged += (s, e) => ProvidersChanged?.Invoke(this, e);
		}

		/// <summary>The client works with an HD server.</summary>
		public bool HasProvider => HdAllowed;
	}

	/// <summary>
	/// The view of a tab whose licence is missing but which may still be shown (the player view): the
	/// view with a note on top that the licence is limited.
	/// </summary>
	internal class ibabj : Panel
	{
		private readonly Label note = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleCenter, BackColor = SystemColors.Info, ForeColor = SystemColors.InfoText };

		public ibabj()
		{
			note.Text = "Limited use without licence: one PLR view with at most two signals";
		}

		public void ibaa(Control view)
		{
			Controls.Clear();
			if (view != null)
			{
				view.Dock = DockStyle.Fill;
				Controls.Add(view);
			}
			Controls.Add(note);
		}
	}

	/// <summary>
	/// What the certificate checks of the server settings ask from their host: the server, the certifiable
	/// settings, the diagnose provider that tests certificates, and where to show a finding.
	/// </summary>
	internal interface IConfigDiagnoseManager2
	{
		IDiagnoseProvider3 CertificateProvider();
		Form OwnerForm { get; }
		bool IsServerConnected { get; }
		IPdaServerManager2 ServerManager { get; }
		string ServerName { get; }
		void RuleEvaluatedEvent();
		qualelia.Certificates.ICertifiable GetCertifiable();
		void ShowAlertPage();
		void ShowAdvancedSettingsFullHandle(string query);
		ContextMenuStrip ContextMenuStrip { get; }
		bool CertifiableDataChanged { get; }
		bool CertificateChanged { get; }
		bool IsLicenseMaster { get; }
	}
}

/// <summary>
/// The tree check helper of the archiver trigger control: the 032 TreeCheckHelper (the same helper as
/// 017/018's TreeCheckBoxProcessor) under the client's obfuscated names: ibaa suspends single-check
/// propagation, ibab() sets every parent from its children.
/// </summary>
internal class ibalh : TreeCheckHelper
{
	public ibalh(TreeControl tree)
		: base(tree)
	{
	}

	public bool ibaa
	{
		get { return Suspended; }
		set { Suspended = value; }
	}

	public void ibab()
	{
		iomb();
	}
}

namespace openLAComponents
{
	/// <summary>Renewal of the access token of the client's IPC connection (succeeded or failed).</summary>
	public class TokenEventArgs : EventArgs
	{
	}

	public delegate void TokenEventHandler(object sender, TokenEventArgs e);
}
