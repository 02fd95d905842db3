using System;
using System.Windows.Forms;
using qualelia.Server.Archiver;

namespace qualelia.Plugins
{
	/// <summary>Output settings page of a data store: loads a level configuration, writes it back, follows its lock.</summary>
	public interface IOutputConfigControl
	{
		void LoadData(object outputConfig);
		void SaveData();
		void UpdateEnabledState();
	}

	/// <summary>A page that sends requests to the archiver's diagnose provider.</summary>
	public interface IDiagnoseProviderClient
	{
		void SetDiagnoseProvider(IArchiverDiagnoseProvider prov);
	}

	/// <summary>A page that receives commands of the data store dialog (name, action, arguments).</summary>
	public interface ICommandReceiver
	{
		void OnCommand(string name, int action, object[] data);
	}

	/// <summary>
	/// Connection part of the PostgreSQL level page: server, port, database (with the names the
	/// server reported), user, password or OS login, and a test button. SettingsChanged is raised
	/// when the server or the login changed, so the page can discover the databases again.
	/// </summary>
	public class PostgresServerConfigCtrl : UserControl
	{
		private readonly TextBox tbServer = new TextBox();
		private readonly NumericUpDown spPort = new NumericUpDown();
		private readonly ComboBox cbDatabase = new ComboBox();
		private readonly TextBox tbUser = new TextBox();
		private readonly TextBox tbPassword = new TextBox();
		private readonly CheckBox ckOsAuth = new CheckBox();
		private readonly Button btTest = new Button();
		private readonly GroupBox box = new GroupBox();

		public event EventHandler TestConnectionClick;
		public event EventHandler SettingsChanged;

		public PostgresServerConfigCtrl()
		{
			box.Text = "PostgreSQL";
			box.Dock = DockStyle.Fill;
			spPort.Minimum = 1;
			spPort.Maximum = 65535;
			spPort.Value = 5432;
			tbPassword.UseSystemPasswordChar = true;
			ckOsAuth.Text = "OS authentication";
			btTest.Text = "Test connection";
			btTest.AutoSize = true;
			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
			AddRow(table, "Server", tbServer);
			AddRow(table, "Port", spPort);
			AddRow(table, "Database", cbDatabase);
			AddRow(table, "User", tbUser);
			AddRow(table, "Password", tbPassword);
			AddRow(table, "", ckOsAuth);
			AddRow(table, "", btTest);
			box.Controls.Add(table);
			Controls.Add(box);
			Height = 230;

			btTest.Click += (s, e) => TestConnectionClick?.Invoke(this, e);
			tbServer.Leave += OnSettingsChanged;
			spPort.Leave += OnSettingsChanged;
			tbUser.Leave += OnSettingsChanged;
			tbPassword.Leave += OnSettingsChanged;
			ckOsAuth.CheckedChanged += (s, e) =>
			{
				tbUser.Enabled = tbPassword.Enabled = !ckOsAuth.Checked;
				OnSettingsChanged(s, e);
			};
		}

		private static void AddRow(TableLayoutPanel table, string label, Control control)
		{
			control.Dock = DockStyle.Fill;
			table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
			table.Controls.Add(control);
		}

		private void OnSettingsChanged(object sender, EventArgs e)
		{
			SettingsChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Title of the messages of the connection test.</summary>
		public string Caption { get { return btTest.Text; } }

		public string ServerAddress { get { return tbServer.Text; } set { tbServer.Text = value ?? ""; } }
		public string DatabaseName { get { return cbDatabase.Text; } set { cbDatabase.Text = value ?? ""; } }
		public string UserName { get { return tbUser.Text; } set { tbUser.Text = value ?? ""; } }
		public string Password { get { return tbPassword.Text; } set { tbPassword.Text = value ?? ""; } }

		public int Port
		{
			get { return (int)spPort.Value; }
			set { spPort.Value = Math.Min(spPort.Maximum, Math.Max(spPort.Minimum, value)); }
		}

		public bool UseOsAuthentication { get { return ckOsAuth.Checked; } set { ckOsAuth.Checked = value; } }

		/// <summary>Offers the databases the server reported; the typed name stays.</summary>
		public void SetDatabaseNames(string[] names)
		{
			string current = cbDatabase.Text;
			cbDatabase.Items.Clear();
			cbDatabase.Items.AddRange(names);
			cbDatabase.Text = current;
		}
	}

	/// <summary>
	/// Table part of the PostgreSQL level page: the time table editor (qualelia.UI.DbTimeTableCtrl)
	/// with the option to log every sample and an upload button.
	/// </summary>
	public class TimeTableCtrl : qualelia.UI.DbTimeTableCtrl
	{
		private readonly CheckBox ckLogEverySample = new CheckBox();
		private readonly Button btUpload = new Button();

		public event EventHandler UploadClick;

		public TimeTableCtrl()
		{
			ckLogEverySample.Text = "Log every sample";
			ckLogEverySample.AutoSize = true;
			ckLogEverySample.Dock = DockStyle.Bottom;
			btUpload.Text = "Upload";
			btUpload.AutoSize = true;
			btUpload.Dock = DockStyle.Bottom;
			btUpload.Click += (s, e) => UploadClick?.Invoke(this, e);
			Controls.Add(ckLogEverySample);
			Controls.Add(btUpload);
		}

		public string TableName { get { return DbTableName; } set { DbTableName = value; } }
		public ComboBox.ObjectCollection TableNameItems { get { return TableList; } }
		public int BatchSize { get { return BulkSize; } set { BulkSize = value; } }
		public bool LogEverySample { get { return ckLogEverySample.Checked; } set { ckLogEverySample.Checked = value; } }

		/// <summary>The extended range allows time bases below one millisecond.</summary>
		public void SetExtendedRange(bool extended)
		{
			EnableSubsecondTimebase(extended);
		}
	}
}
