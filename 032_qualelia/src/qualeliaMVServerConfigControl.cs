/*
 * Edits a machine-vision module config's host, port, program and exchange module through a text
 * box, a port spinner, a grid of found servers and two combo boxes. Server lists and per-server
 * details come from the diagnose provider on thread-pool threads and are applied on the UI thread
 * through Invoke. Fetched servers are kept in a cache that is searched by name or IP plus port.
 * The _settingControls flag is raised while code fills controls, so the change events this causes
 * do not write back into the config. InitControl must run before the other members, because they
 * read _moduleConfig.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using qualelia;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Capture.MachineVision;

#endregion

internal class qualeliaMVServerConfigControl : UserControl
{
	private qualeliaMachineVisionModuleControl _moduleControl;
	private qualeliaMachineVisionModuleConfig _moduleConfig;

	/// <summary>
	/// Placeholder program shown as the only entry while server details load; handlers compare
	/// selections against it by reference and ignore it.
	/// </summary>
	private CPdaMVProgramInfo _prevProgram;
	/// <summary>
	/// Cache of servers from searches and info lookups; null until the first search or lookup
	/// completes.
	/// </summary>
	private List<CMVServerInfo> _foundServers;

	/// <summary>
	/// Keeps a second search from starting while one is running.
	/// </summary>
	private bool _isSearching;

	/// <summary>
	/// URIs of servers whose info lookup is still pending, so the same server is not queried twice
	/// at once.
	/// </summary>
	private List<string> _tasks;

	/// <summary>
	/// True while code fills controls; the change handlers return early while it is set.
	/// </summary>
	private bool _settingControls;

	private System.ComponentModel.IContainer components;
	private Button btSearch;
	private DataGridView searchGrid;
	private Button btUpdate;
	private NumericUpDown udPortNr;
	private Label label2;
	private TextBox textBoxAddress;
	private Label label1;
	private Label label3;
	private GroupBox groupBox1;
	private ComboBox cbProc;
	private ComboBox cbExch;
	private Label label4;
	private DataGridViewTextBoxColumn colComputer;
	private DataGridViewTextBoxColumn colIp;
	private DataGridViewTextBoxColumn colPortNr;
	private DataGridViewTextBoxColumn colVersion;
	private DataGridViewTextBoxColumn colStatus;

	public qualeliaMVServerConfigControl(qualeliaMachineVisionModuleControl moduleControl)
	{
		_tasks = new List<string>();
		InitializeComponent();
		_moduleControl = moduleControl;
		// The placeholder gets id UInt32.MaxValue and one module on the input or output side
		// chosen by IsInModel, so index 0 of that side always exists for the later lookups.
		_prevProgram = new CPdaMVProgramInfo(null, Localizer.GetString("Loading"), UInt32.MaxValue);
		if (moduleControl.IsInModel)
			_prevProgram.InputModules = new [] { new CMVModuleInfo(_prevProgram.Name, UInt16.MaxValue, 0, false) };
		else
			_prevProgram.OutputModules = new [] { new CMVModuleInfo(_prevProgram.Name, UInt16.MaxValue, 0, false) };
	}

	/// <summary>
	/// Loads host and port from the config and shows cached or fetched program info without
	/// auto-selecting. A server search starts only when no program is configured and no search
	/// result exists yet.
	/// </summary>
	public void InitControl(qualeliaMachineVisionModuleConfig module)
	{
		_moduleConfig = module;

		textBoxAddress.Text = module.HostAddress;
		NumericUpDownHelper.SetIntValue(udPortNr, module.HostPortNr);

		UpdateServerInfo(false);
		searchGrid.ClearSelection();

		if (module.ProgramName == "" && _foundServers == null)
		{
			ClearComboBox(cbProc);
			ClearComboBox(cbExch);
			StartFindServers();
		}
	}

	/// <summary>
	/// A real program selection writes both name and id. For the placeholder or typed text, only
	/// the name is stored and the old id stays.
	/// </summary>
	public void UpdateModule(qualeliaMachineVisionModuleConfig module)
	{
		module.HostAddress = textBoxAddress.Text;
		module.HostPortNr = (UInt16) NumericUpDownHelper.GetIntValue(udPortNr);

		var selectedProgram = cbProc.SelectedItem as CPdaMVProgramInfo;
		if (selectedProgram != null && selectedProgram != _prevProgram)
		{
			module.ProgramName = selectedProgram.Name;
			module.ProgramId = selectedProgram.Id;
		}
		else
		{
			module.ProgramName = cbProc.Text;
		}
		var selectedModule = cbExch.SelectedItem as CMVModuleInfo;

		var prevModule = _moduleControl.IsInModel ? _prevProgram.InputModules[0] : _prevProgram.OutputModules[0];
		if (selectedModule != null && selectedModule != prevModule)
		{
			_moduleConfig.ModuleName = selectedModule.Name;
			_moduleConfig.ModuleId = selectedModule.Id;
		}
		else
		{
			_moduleConfig.ModuleName = cbExch.Text;
		}
	}

	/// <summary>
	/// On a cache miss, the combo boxes show the placeholder with the configured names as text
	/// while the details are fetched in the background. On a hit, they are filled at once.
	/// </summary>
	private void UpdateServerInfo(bool selected)
	{
		_moduleConfig.HostAddress = textBoxAddress.Text;
		_moduleConfig.HostPortNr = (UInt16)NumericUpDownHelper.GetIntValue(udPortNr);

		var host = GetCachedServer(_moduleConfig.HostAddress, _moduleConfig.HostPortNr);
		if (host == null)
		{
			_settingControls = true;

			ClearComboBox(cbProc);
			cbProc.Items.Add(_prevProgram);
			cbProc.Text = _moduleConfig.ProgramName;

			ClearComboBox(cbExch);
			cbExch.Items.Add(_moduleControl.IsInModel ? _prevProgram.InputModules[0] : _prevProgram.OutputModules[0]);
			cbExch.Text = _moduleConfig.ModuleName;

			_settingControls = false;

			StartGetServerInfo(new CMVConnectArgs(_moduleConfig), selected);
		}
		else
		{
			SetServerInfoControls(host, selected);
		}
	}

	/// <summary>
	/// Fills the program combo and selects the entry whose id matches the config. If none matches
	/// and selectPrograms is set, the first program is selected and written to the config;
	/// otherwise the configured name stays as text. The module combo is filled the same way.
	/// Example: programs with ids 3 and 5, config id 7, selectPrograms true: program 3 is chosen
	/// and ProgramId becomes 3.
	/// </summary>
	private void SetServerInfoControls(CMVServerInfo serverInfo, bool selectPrograms)
	{
		_settingControls = true;

		ClearComboBox(cbProc);

		// A failed lookup blanks the combos when auto-selecting, and otherwise keeps the
		// configured names.
		if (serverInfo == null)
		{
			cbProc.Text = selectPrograms ? "" : _moduleConfig.ProgramName;

			ClearComboBox(cbExch);
			cbExch.Text = selectPrograms ? "" : _moduleConfig.ModuleName;
		}
		else
		{
			foreach (var program in serverInfo.Programs)
			{
				cbProc.Items.Add(program);
				if (program.Id == _moduleConfig.ProgramId)
					cbProc.SelectedItem = program;
			}
			if (cbProc.SelectedItem == null)
			{
				if (selectPrograms && cbProc.Items.Count > 0)
				{
					cbProc.SelectedIndex = 0;
					var program = cbProc.SelectedItem as CPdaMVProgramInfo;
					_moduleConfig.ProgramId = program.Id;
					_moduleConfig.ProgramName = program.Name;
				}
				else
				{
					cbProc.Text = _moduleConfig.ProgramName;
				}
			}

			var info = cbProc.SelectedItem as CPdaMVProgramInfo;
			if (info == null)
			{
				ClearComboBox(cbExch);
				cbExch.Text = _moduleConfig.ModuleName;
			}
			else
			{
				ClearComboBox(cbExch);
				foreach (var module in _moduleControl.IsInModel ? info.InputModules : info.OutputModules)
				{
					cbExch.Items.Add(module);
					if (module.Id == _moduleConfig.ModuleId)
						cbExch.SelectedItem = module;
				}
				if (cbExch.SelectedItem == null)
				{
					if (selectPrograms && cbExch.Items.Count > 0)
					{
						cbExch.SelectedIndex = 0;
						var module = cbExch.SelectedItem as CMVModuleInfo;
						_moduleConfig.ModuleId = module.Id;
						_moduleConfig.ModuleName = module.Name;
					}
					else
					{
						cbExch.Text = _moduleConfig.ModuleName;
					}
				}
			}
		}

		_settingControls = false;
	}

	/// <summary>
	/// Saves the selections, fetches the program's details and checks that the configured module is
	/// among them. It then applies the configurations and refreshes the signal table. A null reply
	/// ends silently; a missing module or a provider error is logged and shown in a message box.
	/// </summary>
	private void OnUpdateSignals(object sender, EventArgs e)
	{
		UpdateModule(_moduleConfig);

		var sdk = Program.mainForm.EnsureSDK(false) as IDiagnoseProvider3;
		if (sdk == null)
			return;

		using (new WaitCursor())
		{
			try
			{
				var args = new CMVConnectArgs(_moduleConfig);
				var info = sdk.DoCommandEx(DiagCommandType.MVGetProgramInfo, args) as MVProgramInfo;
				if (info == null)
					return;

				// A null result means the configured module is not part of the fetched program.
				var modConfig = _moduleConfig.GetMVConfigurations(info);
				if (modConfig == null)
					throw new Exception(Localizer.GetString("MVUnknownPDAModule", _moduleConfig.ModuleName));

				_moduleConfig.SetMVConfigurations(info, true, null);

				_moduleControl.UpdateSignalTable();

				MessageBox.Show(Localizer.GetString("UpdateSignalsOk"));
			}
			catch (Exception exc)
			{
				qualeliaLogger.DebugFormat("Error updating signals for module {0}: {1}", _moduleConfig.Name, exc.ToString());
				MessageBox.Show(this, exc.Message, Program.mainForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}

	private void OnSearchClick(object sender, EventArgs e)
	{
		StartFindServers();
	}

	/// <summary>
	/// The buttons stay disabled and the wait cursor stays shown until EndFindServers resets them
	/// on the UI thread.
	/// </summary>
	private void StartFindServers()
	{
		if (_isSearching)
			return;
		_isSearching = true;

		btSearch.Enabled = false;
		btUpdate.Enabled = false;

		searchGrid.ClearSelection();
		searchGrid.Rows.Clear();

		this.Cursor = Cursors.WaitCursor;
		searchGrid.Cursor = Cursors.WaitCursor;

		ThreadPool.QueueUserWorkItem(FindServers);
	}

	/// <summary>
	/// Runs on a pool thread and hands the result to EndFindServers on the UI thread, unless the
	/// control is already disposed.
	/// </summary>
	private void FindServers(object state)
	{
		try
		{
			List<CMVServerInfo> servers = FindServersOnMachine();
			if (!IsDisposed)
				Invoke(new Action<List<CMVServerInfo>>(EndFindServers), servers);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Replaces the cache with the search result (null clears it), sorts it by name and lists each
	/// server with host and port parsed from its URL. A server whose URL fails to parse is logged
	/// and left out of the grid but stays cached. The first row whose name or IP matches the
	/// address text, ignoring case, is selected after _settingControls is cleared, so that
	/// selection fills the combo boxes.
	/// </summary>
	private void EndFindServers(List<CMVServerInfo> servers)
	{
		_settingControls = true;

		_foundServers = servers;

		if (_foundServers != null)
		{
			_foundServers.Sort((a, b) => a.Name.CompareTo(b.Name));

			foreach (var info in _foundServers)
			{
				try
				{
					var name = info.Name;
					var parsedUri = new Uri(info.Url);
					var address = parsedUri.DnsSafeHost;
					var port = parsedUri.Port.ToString();
					var version = info.Version;
					var status = info.Status.ToString();
					var row = new DataGridViewRow();
					row.CreateCells(searchGrid, name, address, port, version, status);
					row.Tag = info;
					searchGrid.Rows.Add(row);
				}
				catch (Exception exc)
				{
					qualeliaLogger.DebugFormat("Failed to add server with URL {0}: {1}", info.Url, exc.Message);
				}
			}

			searchGrid.ClearSelection();
		}

		_settingControls = false;

		var text = textBoxAddress.Text;
		foreach (DataGridViewRow row in searchGrid.Rows)
		{
			if (String.Compare(row.Cells[0].Value.ToString(), text, true) == 0 || String.Compare(row.Cells[1].Value.ToString(), text, true) == 0)
			{
				row.Selected = true;
				break;
			}
		}

		this.Cursor = Cursors.Default;
		searchGrid.Cursor = Cursors.Default;

		_isSearching = false;

		btSearch.Enabled = true;
		btUpdate.Enabled = true;
	}

	private List<CMVServerInfo> FindServersOnMachine()
	{
		IDiagnoseProvider3 provider = Program.mainForm.EnsureSDK(false) as IDiagnoseProvider3;
		if (provider == null)
			return null;
		try
		{
			return provider.DoCommandEx(DiagCommandType.MVGetServers, null) as List<CMVServerInfo>;
		}
		catch (Exception)
		{
		}
		return null;
	}

	/// <summary>
	/// Key for the current address, port, module name and number, for example "host", 5000, "MV"
	/// and 2 give "host5000MV2". A finished lookup updates the combos only if the key still
	/// matches, so results for an address the user has since changed are cached but not shown.
	/// </summary>
	private string GetTaskId()
	{
		return textBoxAddress.Text + udPortNr.Value.ToString() + _moduleConfig.Name + _moduleConfig.ModuleNr.ToString();
	}

	private void StartGetServerInfo(CMVConnectArgs args, bool selectPrograms)
	{
		if (_tasks.Contains(args.Uri))
			return; // we are already waiting for this server
		_tasks.Add(args.Uri);

		// Taken on the UI thread before queueing, so the key records the address in effect when
		// the lookup started.
		var id = GetTaskId();

		ThreadPool.QueueUserWorkItem((state) =>
		{
			try
			{
				CMVServerInfo serverInfo = GetServerInfo(args);
				if (!IsDisposed)
					Invoke(new Action<CMVServerInfo, string, bool, CMVConnectArgs>(EndGetServerInfo), serverInfo, id, selectPrograms, args);
			}
			catch (Exception)
			{
			}
		});
	}

	private CMVServerInfo GetServerInfo(CMVConnectArgs args)
	{
		IDiagnoseProvider3 provider = Program.mainForm.EnsureSDK(false) as IDiagnoseProvider3;
		if (provider == null)
			return null;
		try
		{
			return provider.DoCommandEx(DiagCommandType.MVGetServerInfo, args) as CMVServerInfo;
		}
		catch (Exception)
		{
		}
		return null;
	}

	/// <summary>
	/// Clears the pending URI, then caches the result: an entry with the same name, IP and port is
	/// replaced, otherwise the result is appended. A null result leaves the cache unchanged but
	/// still reaches SetServerInfoControls, which then shows blanks or the configured names.
	/// </summary>
	private void EndGetServerInfo(CMVServerInfo serverInfo, string taskId, bool selectPrograms, CMVConnectArgs args)
	{
		_tasks.Remove(args.Uri);
		if (_foundServers == null)
			_foundServers = new List<CMVServerInfo>();
		if (serverInfo != null)
		{
			int i;
			for (i = 0; i < _foundServers.Count; i++)
			{
				var info = _foundServers[i];
				if (info.Name == serverInfo.Name && info.IpAddress == serverInfo.IpAddress && info.PortNr == serverInfo.PortNr)
				{
					_foundServers[i] = serverInfo;
					break;
				}
			}
			// The loop ran to the end without a break, so no cached entry matched.
			if (i >= _foundServers.Count)
				_foundServers.Add(serverInfo);
		}
		if (taskId == GetTaskId())
			SetServerInfoControls(serverInfo, selectPrograms);
	}

	private CMVServerInfo GetCachedServer(string hostAddress, int portnr)
	{
		if (_foundServers == null || _foundServers.Count == 0)
			return null;
		// Matches by name or IP address together with the port; returns null when nothing matches.
		return _foundServers.Find(info => (info.Name == hostAddress || info.IpAddress == hostAddress) && info.PortNr == portnr);
	}

	/// <summary>
	/// Selecting the row fills address, port and combos through the selection handler before the
	/// signals are updated.
	/// </summary>
	private void OnSearchDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
	{
		if (e.RowIndex < 0 || e.RowIndex >= searchGrid.RowCount)
			return;
		if (!searchGrid.Rows[e.RowIndex].Selected)
		{
			searchGrid.Rows[e.RowIndex].Selected = true;
		}
		OnUpdateSignals(sender, e);
	}

	/// <summary>
	/// Copies the selected server's name and port into the controls and the config, then fills the
	/// combos with auto-selection. The text box's later Validated event finds the address equal to
	/// the config and does nothing.
	/// </summary>
	private void OnSearchSelectionChanged(object sender, EventArgs e)
	{
		if (_settingControls || searchGrid.SelectedRows.Count == 0)
			return;
		try
		{
			var info = searchGrid.SelectedRows[0].Tag as CMVServerInfo;
			if (info == null)
				return;

			textBoxAddress.Text = info.Name;
			NumericUpDownHelper.SetIntValue(udPortNr, info.PortNr);

			_moduleConfig.HostAddress = textBoxAddress.Text;
			_moduleConfig.HostPortNr = (UInt16)NumericUpDownHelper.GetIntValue(udPortNr);

			SetServerInfoControls(info, true);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Wired to the Validated events, so this runs when focus leaves the text box or spinner. It
	/// refetches server info with auto-selection only when the value differs from the config.
	/// </summary>
	private void OnTextChanged(object sender, EventArgs e)
	{
		if (_settingControls)
			return;

		if (sender == textBoxAddress)
		{
			if (textBoxAddress.Text == _moduleConfig.HostAddress)
				return;
		}
		else if (sender == udPortNr)
		{
			if (NumericUpDownHelper.GetIntValue(udPortNr) == _moduleConfig.HostPortNr)
				return;
		}
		else
		{
			return;
		}

		UpdateServerInfo(true);
	}

	/// <summary>
	/// Typed text without an item stores only the name and empties the module list. A real program
	/// stores its name and id and refills the module combo, preferring the configured module, else
	/// the first one. The module handler is then called directly, because the selection made under
	/// _settingControls was ignored.
	/// </summary>
	private void OnProcSelectedIndexChanged(object sender, EventArgs e)
	{
		if (_settingControls)
			return;

		var info = cbProc.SelectedItem as CPdaMVProgramInfo;
		if (info == _prevProgram)
			return;

		if (info == null)
		{
			_moduleConfig.ProgramName = cbProc.Text;
			ClearComboBox(cbExch);
			OnExchSelectedIndexChanged(sender, e);
			return;
		}

		_moduleConfig.ProgramName = info.Name;
		_moduleConfig.ProgramId = info.Id;

		_settingControls = true;
		ClearComboBox(cbExch);
		foreach (var module in _moduleControl.IsInModel ? info.InputModules : info.OutputModules)
		{
			cbExch.Items.Add(module);
			// A match on id or name selects the module; when several match, the last one wins.
			if (module.Id == _moduleConfig.ModuleId || module.Name == _moduleConfig.ModuleName)
				cbExch.SelectedItem = module;
		}
		if (cbExch.SelectedItem == null)
		{
			if (cbExch.Items.Count > 0)
				cbExch.SelectedIndex = 0;
			else
				cbExch.Text = "";
		}
		_settingControls = false;

		OnExchSelectedIndexChanged(sender, e);
	}

	private void OnExchSelectedIndexChanged(object sender, EventArgs e)
	{
		if (_settingControls)
			return;

		var info = cbExch.SelectedItem as CMVModuleInfo;
		var prevModule = _moduleControl.IsInModel ? _prevProgram.InputModules[0] : _prevProgram.OutputModules[0];
		if (info != null && info != prevModule)
		{
			_moduleConfig.ModuleName = info.Name;
			_moduleConfig.ModuleId = info.Id;
		}
		else
		{
			_moduleConfig.ModuleName = cbExch.Text;
		}
	}

	private void ClearComboBox(ComboBox comboBox)
	{
		// Closes an open drop-down before its items are removed.
		comboBox.DroppedDown = false;
		comboBox.Items.Clear();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
				components.Dispose();
		}

		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualeliaMVServerConfigControl));
		this.btSearch = new Button();
		this.searchGrid = new DataGridView();
		this.colComputer = new DataGridViewTextBoxColumn();
		this.colIp = new DataGridViewTextBoxColumn();
		this.colPortNr = new DataGridViewTextBoxColumn();
		this.colVersion = new DataGridViewTextBoxColumn();
		this.colStatus = new DataGridViewTextBoxColumn();
		this.btUpdate = new Button();
		this.udPortNr = new NumericUpDown();
		this.label2 = new Label();
		this.textBoxAddress = new TextBox();
		this.label1 = new Label();
		this.label3 = new Label();
		this.groupBox1 = new GroupBox();
		this.cbProc = new ComboBox();
		this.cbExch = new ComboBox();
		this.label4 = new Label();
		((System.ComponentModel.ISupportInitialize)(this.searchGrid)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.udPortNr)).BeginInit();
		this.groupBox1.SuspendLayout();
		this.SuspendLayout();
		// 
		// btSearch
		// 
		resources.ApplyResources(this.btSearch, "btSearch");
		this.btSearch.Name = "btSearch";
		this.btSearch.UseVisualStyleBackColor = true;
		this.btSearch.Click += new EventHandler(this.OnSearchClick);
		// 
		// searchGrid
		// 
		this.searchGrid.AllowUserToAddRows = false;
		this.searchGrid.AllowUserToDeleteRows = false;
		resources.ApplyResources(this.searchGrid, "searchGrid");
		this.searchGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		this.searchGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.searchGrid.Columns.AddRange(new DataGridViewColumn[] {
			this.colComputer,
			this.colIp,
			this.colPortNr,
			this.colVersion,
			this.colStatus});
		this.searchGrid.Name = "searchGrid";
		this.searchGrid.ReadOnly = true;
		this.searchGrid.RowHeadersVisible = false;
		this.searchGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		this.searchGrid.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.OnSearchDoubleClick);
		this.searchGrid.SelectionChanged += new EventHandler(this.OnSearchSelectionChanged);
		// 
		// colComputer
		// 
		this.colComputer.FillWeight = 30F;
		resources.ApplyResources(this.colComputer, "colComputer");
		this.colComputer.Name = "colComputer";
		this.colComputer.ReadOnly = true;
		// 
		// colIp
		// 
		this.colIp.FillWeight = 20F;
		resources.ApplyResources(this.colIp, "colIp");
		this.colIp.Name = "colIp";
		this.colIp.ReadOnly = true;
		// 
		// colPortNr
		// 
		this.colPortNr.FillWeight = 15F;
		resources.ApplyResources(this.colPortNr, "colPortNr");
		this.colPortNr.Name = "colPortNr";
		this.colPortNr.ReadOnly = true;
		// 
		// colVersion
		// 
		this.colVersion.FillWeight = 15F;
		resources.ApplyResources(this.colVersion, "colVersion");
		this.colVersion.Name = "colVersion";
		this.colVersion.ReadOnly = true;
		// 
		// colStatus
		// 
		this.colStatus.FillWeight = 20F;
		resources.ApplyResources(this.colStatus, "colStatus");
		this.colStatus.Name = "colStatus";
		this.colStatus.ReadOnly = true;
		// 
		// btUpdate
		// 
		resources.ApplyResources(this.btUpdate, "btUpdate");
		this.btUpdate.Name = "btUpdate";
		this.btUpdate.UseVisualStyleBackColor = true;
		this.btUpdate.Click += new EventHandler(this.OnUpdateSignals);
		// 
		// udPortNr
		// 
		resources.ApplyResources(this.udPortNr, "spPortNr");
		this.udPortNr.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
		this.udPortNr.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
		this.udPortNr.Name = "spPortNr";
		this.udPortNr.Value = new decimal(new int[] { 1, 0, 0, 0 });
		this.udPortNr.Validated += new EventHandler(this.OnTextChanged);
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// textBoxAddress
		// 
		resources.ApplyResources(this.textBoxAddress, "tbAddress");
		this.textBoxAddress.Name = "tbAddress";
		this.textBoxAddress.Validated += new EventHandler(this.OnTextChanged);
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		// 
		// groupBox1
		// 
		resources.ApplyResources(this.groupBox1, "groupBox1");
		this.groupBox1.Controls.Add(this.cbProc);
		this.groupBox1.Controls.Add(this.cbExch);
		this.groupBox1.Controls.Add(this.label4);
		this.groupBox1.Controls.Add(this.textBoxAddress);
		this.groupBox1.Controls.Add(this.udPortNr);
		this.groupBox1.Controls.Add(this.label2);
		this.groupBox1.Controls.Add(this.label3);
		this.groupBox1.Controls.Add(this.btUpdate);
		this.groupBox1.Controls.Add(this.searchGrid);
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Controls.Add(this.btSearch);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.TabStop = false;
		// 
		// cbProc
		// 
		this.cbProc.FormattingEnabled = true;
		resources.ApplyResources(this.cbProc, "cbProc");
		this.cbProc.Name = "cbProc";
		this.cbProc.SelectedIndexChanged += new EventHandler(this.OnProcSelectedIndexChanged);
		// 
		// cbExch
		// 
		this.cbExch.FormattingEnabled = true;
		resources.ApplyResources(this.cbExch, "cbExch");
		this.cbExch.Name = "cbExch";
		this.cbExch.SelectedIndexChanged += new EventHandler(this.OnExchSelectedIndexChanged);
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// qualeliaMachineVisionConfigControl
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Controls.Add(this.groupBox1);
		this.MinimumSize = new Size(610, 0);
		this.Name = "qualeliaMachineVisionConfigControl";
		((System.ComponentModel.ISupportInitialize)(this.searchGrid)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.udPortNr)).EndInit();
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.ResumeLayout(false);
	}
}
