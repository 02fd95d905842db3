/*
 * Lets the user pick a CoDeSys PLC configuration type for a module, shows an editor panel for that
 * type, and runs diagnose commands whose messages go to a log box. LoadData chooses the V2 or V3
 * type list from the module's config, selects the matching entry and then runs the selection
 * handler. The handler saves the old panel, then creates or reuses a cached panel keyed by type
 * and version and loads the config into it. ExecuteCommand hands a callBackHelper to the diagnose
 * provider, which reports back through ReportMessage and CommandFinished; both marshal onto the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using qualelia.IoConfiguration;
namespace qualelia.Driver.Controls
{
	internal partial class CodesysConnControl : UserControl, IDriverConnectionControl
	{
		public CodesysConnControl()
		{
			InitializeComponent();

			// The LogTextBox takes over the designer placeholder pnlStatus by copying its dock,
			// location and size, after which the placeholder is removed and disposed.
			this.Dock = DockStyle.Fill;
			this.m_log = new LogTextBox();
			this.m_log.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.m_log.Dock = this.pnlStatus.Dock;
			this.m_log.ReadOnly = true;
			m_log.BackColor = Color.White;
			this.m_log.Location = this.pnlStatus.Location;
			this.m_log.Size = this.pnlStatus.Size;
			this.m_log.LinkClicked += LinkClicked;
			this.Controls.Remove(this.pnlStatus);
			this.Controls.Add(this.m_log);
			this.m_log.BringToFront();
			this.pnlStatus.Dispose();

			// Every entry is flagged for V2, but only the standard type and the INI-file type are
			// flagged for V3, so the V3 list holds two entries.
			m_typesV2 = new PlcTypeItem[]{
				new PlcTypeItem(CodesysConfigType.GenericV2, ResourceText.GetString("CodesysTypeStandard"), true, true),
				new PlcTypeItem(CodesysConfigType.GenericV2NoLogin, ResourceText.GetString("CodesysTypeStandardNoLogin"), true, false),
				new PlcTypeItem(CodesysConfigType.AbbV2, "ABB AC500", true, false),
				new PlcTypeItem(CodesysConfigType.ElauV2, ResourceText.GetString("CodesysTypeElauStandard"), true, false),
				new PlcTypeItem(CodesysConfigType.EsaMax4, "ELAU PacDrive MAX-4", true, false),
				new PlcTypeItem(CodesysConfigType.Custom, ResourceText.GetString("CodesysTypeIniFile"), true, true)
			};

			List<PlcTypeItem> v2Types = new List<PlcTypeItem>();
			List<PlcTypeItem> v3Types = new List<PlcTypeItem>();
			foreach (var item in m_typesV2)
			{
				if (item.v2) v2Types.Add(item);
				if (item.v3) v3Types.Add(item);
			}
			m_typesV2V2 = v2Types.ToArray();
			m_typesV3V3 = v3Types.ToArray();

			// The combo starts with the V2 list, so LoadData only rebuilds it when it gets a V3
			// config.
			m_isV2 = true;
			cbType.Items.AddRange(m_typesV2V2);

			m_configPanels = new Dictionary<string, ICodesysConfigPanel>();
		}

		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// Only the panel currently shown sits inside pnlConfig and is disposed with it;
				// cached panels without a parent are disposed here.
				foreach (Control cntrl in m_configPanels.Values)
				{
					if (cntrl.Parent == null)
						cntrl.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CodesysConnControl));
			this.pnlStatus = new Panel();
			this.label8 = new Label();
			this.cbType = new ComboBox();
			this.groupBox2 = new GroupBox();
			this.btOpenLogFile = new Button();
			this.pnlConfig = new Panel();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStatus
			// 
			resources.ApplyResources(this.pnlStatus, "pnlStatus");
			this.pnlStatus.Name = "pnlStatus";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// cbPlcType
			// 
			this.cbType.DropDownStyle = ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbType, "cbPlcType");
			this.cbType.Name = "cbPlcType";
			this.cbType.SelectedIndexChanged += new EventHandler(this.m_configPanel_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.btOpenLogFile);
			this.groupBox2.Controls.Add(this.pnlConfig);
			this.groupBox2.Controls.Add(this.cbType);
			this.groupBox2.Controls.Add(this.label8);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// btOpenLogFile
			// 
			resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
			this.btOpenLogFile.Name = "btOpenLogFile";
			this.btOpenLogFile.UseVisualStyleBackColor = true;
			this.btOpenLogFile.Click += new EventHandler(this.m_butOpenLogFile_Click);
			// 
			// pnlConfig
			// 
			resources.ApplyResources(this.pnlConfig, "pnlConfig");
			this.pnlConfig.Name = "pnlConfig";
			// 
			// CodesysConnControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.pnlStatus);
			this.Controls.Add(this.groupBox2);
			this.Name = "CodesysConnControl";
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		public System.Windows.Forms.Control ConnectionUI { get { return this; } }

		public void AddRequests(IDiagnoseProvider prov, List<DiagnoseRequest> requests, ref int distanceMs) { }

		public void HandleReplies(object[] replies) { }

		public void LoadData(IoModule module)
		{
			// The log is kept when the same module is loaded again and cleared only on a module
			// change.
			if (m_module != module)
			{
				m_log.Clear();
			}
			m_module = module as CodesysModule;

			CCodesysConfig config = m_module.CodesysConfig;
			if (m_isV2 != config.IsV2)
			{
				m_isV2 = config.IsV2;
				cbType.Items.Clear();
				cbType.Items.AddRange(m_isV2 ? m_typesV2V2 : m_typesV3V3);
			}
			// If the config type is not in the current list, the first entry is selected instead.
			foreach (PlcTypeItem item in cbType.Items)
			{
				if (item.m_type == config.ConfigType)
				{
					cbType.SelectedItem = item;
					break;
				}
			}
			if (cbType.SelectedItem == null)
				cbType.SelectedIndex = 0;


			// Called directly because setting SelectedItem to the entry already selected raises no
			// SelectedIndexChanged, yet the panel must still be chosen and loaded.
			this.m_configPanel_SelectedIndexChanged(this, EventArgs.Empty);
			m_selectedConfigPanel.LoadData(config);
		}

		public void SaveData()
		{
			if (m_module == null || (m_module as IoModule).IsReadOnly) return;
			m_selectedConfigPanel.SaveData();
		}

		public void SetReadOnly(bool value)
		{
			cbType.Enabled = !value;
			m_selectedConfigPanel?.SetReadOnly(value);
		}

		private void m_configPanel_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Edits in the outgoing panel are written back to the config before another panel
			// replaces it.
			if (m_selectedConfigPanel != null)
				m_selectedConfigPanel.SaveData();

			PlcTypeItem selectedType = cbType.SelectedItem as PlcTypeItem;
			if (selectedType == null) return;

			// The cache key is the enum name plus a version suffix; Custom on a V2 config gives
			// "Custom_V2".
			string toCreate = selectedType.m_type.ToString() + ((m_module.CodesysConfig.IsV2) ? "_V2" : "_V3");

			ICodesysConfigPanel configPanel = null;
			if (!m_configPanels.TryGetValue(toCreate, out configPanel))
			{
				// Custom, EsaMax4 and ElauV2 have dedicated panels; every other type gets the
				// generic V2 or V3 panel, depending on the config version.
				if (selectedType.m_type == CodesysConfigType.Custom)
					configPanel = new CCustomConfig(this);
				else if (selectedType.m_type == CodesysConfigType.EsaMax4)
					configPanel = new CMax4Config(this);
				else if (selectedType.m_type == CodesysConfigType.ElauV2)
					configPanel = new CElauConfig(this);
				else if (m_module.CodesysConfig.IsV2)
					configPanel = new CCodesysConfig_V2(this);
				else
					configPanel = new CCodesysConfig_V3(this);

				// The height handler is attached only when a panel is created, so a reused panel
				// is not subscribed twice.
				configPanel.HeightChanged += new EventHandler(m_configPanel_Resize);
				m_configPanels.Add(toCreate, configPanel);
			}

			// The type is written into the config before LoadData, so the panel sees the newly
			// selected type.
			m_module.CodesysConfig.ConfigType = selectedType.m_type;
			configPanel.LoadData(m_module.CodesysConfig);
			if (configPanel != m_selectedConfigPanel)
			{
				// Clearing only detaches the previous panel; it stays in m_configPanels for reuse.
				pnlConfig.Controls.Clear();
				pnlConfig.Controls.Add(configPanel as Control);
				m_selectedConfigPanel = configPanel;
				m_configPanel_Resize();
			}
		}

		void m_configPanel_Resize(object sender, EventArgs e)
		{
			this.m_configPanel_Resize();
		}

		/// <summary>
		/// Fits the shown panel to pnlConfig's width and grows pnlConfig and its parent group box
		/// to the panel's height: a 200-pixel panel makes pnlConfig 201 high and the group box end
		/// 2 pixels below it.
		/// </summary>
		void m_configPanel_Resize()
		{
			var configPanel = m_selectedConfigPanel as Control;
			if (configPanel == null)
				return;
			configPanel.Width = pnlConfig.Width;
			configPanel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left);
			int desiredHeight = pnlConfig.Height - 1;
			if (configPanel.Height != desiredHeight)
			{
				pnlConfig.Height = configPanel.Height + 1;
				pnlConfig.Parent.Height = pnlConfig.Bottom + 2;
			}
		}

		public void CommandFinished(DiagCommandType result)
		{
			try
			{
				// The provider may call back from another thread, so the call is re-run on the UI
				// thread.
				if (this.InvokeRequired)
				{
					this.Invoke(new MethodInvoker(delegate()
					{
						this.CommandFinished(result);
					}));
					return;
				}

				// Resets the wait cursors that ExecuteCommand sets when it shows progress.
				MainForm.Instance.Cursor = Cursors.Default;
				m_log.Cursor = Cursors.Default;

				if (m_selectedConfigPanel != null)
					m_selectedConfigPanel.OnCommandFinished();

				// These two commands can change the available signals, so a new signal search is
				// started.
				if (result == DiagCommandType.CreateKonfiguration || result == DiagCommandType.StartCoDeSys)
				{
					DiagnoseManager.Instance.LookForNewSignals(true);
				}
			}
			catch (System.Exception) { }
		}

		public void ReportMessage(qualeliaMessageType type, string message, bool bold)
		{
			if (m_aborted)
			{
				m_aborted = false;
				throw new System.Exception("Aborted by user");
			}
			// Invoke blocks until the message has been appended on the UI thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new MsgDelegate(this.ReportMessage), type, message, bold);
				return;
			}

			m_log.AppendMessage(type, message, bold);
		}

		private void LinkClicked(object sender, LinkClickedEventArgs e)
		{
			// Only the text after the first '#' is used and is split on ';'; "x#a;b" passes the
			// actions "a" and "b", and a link without '#' is ignored.
			string[] parts = e.LinkText.Split('#');
			if (parts.Length < 2) return;
			string[] actions = parts[1].Split(';');
			if (m_selectedConfigPanel != null)
				m_selectedConfigPanel.ExecuteLinkActions(actions);
		}

		public void ExecuteCommand(DiagCommandType command, IQualeliaCallback callBack = null)
		{
			// A caller-supplied callback means the command runs without touching the cursors or
			// clearing the log.
			bool display = callBack == null;
			if (callBack == null)
				callBack = new callBackHelper(this, command);

			IDiagnoseProvider2 prov = MainForm.Instance.GetDiagnoseProvider(true) as IDiagnoseProvider2;
			// Without an IDiagnoseProvider2 the callback is finished at once, so the caller still
			// gets its completion.
			if (prov == null)
			{
				callBack.Finished();
				return;
			}
			if (display)
			{
				MainForm.Instance.Cursor = Cursors.WaitCursor;
				m_log.Cursor = Cursors.WaitCursor;
				m_log.Clear();
			}

			try
			{
				CCodesysConnectionArgs args = new CCodesysConnectionArgs(m_module.CodesysConfig, m_module.CodesysNameAndComment, callBack);
				// A false result means the provider will not finish the command itself, so
				// Finished is called here.
				if (!prov.DoCommand(command, args))
				{
					callBack.Finished();
				}
			}
			catch (System.Exception ex)
			{
				callBack.Report(qualeliaMessageType.Error, ex.Message, false);
				callBack.Finished();
			}
		}

		public void PutData()
		{
			// The generated config text is stored as the INI content, and the combo is then
			// switched to the INI-file type so the custom panel shows that text.
			m_selectedConfigPanel.SaveData();
			m_module.CodesysConfig.IniFileContent = m_module.CodesysConfig.GenerateConfigFileContents();
			foreach (PlcTypeItem item in cbType.Items)
			{
				if (item.m_type == CodesysConfigType.Custom)
				{
					cbType.SelectedItem = item;
					return;
				}
			}
		}

		private void m_butOpenLogFile_Click(object sender, EventArgs e)
		{
			MainForm.Instance.OpenServerFile(@"%serverpath%Codesys", m_module.CodesysNameAndComment + ".txt");
		}

		/// <summary>
		/// One combo entry; ToString supplies the text shown in the combo, and the v2/v3 flags
		/// decide which list the entry joins.
		/// </summary>
		private class PlcTypeItem
		{
			public CodesysConfigType m_type;
			public string m_name;
			public bool v2;
			public bool v3;

			public PlcTypeItem(CodesysConfigType type, string name, bool v2v, bool v3v)
			{ m_type = type; m_name = name; v2 = v2v; v3 = v3v; }

			public override string ToString()
			{
				return m_name;
			}
		}

		#region Private Fields

		private System.ComponentModel.Container components = null;
		private LogTextBox m_log;
		private Panel pnlStatus;
		private Label label8;
		private ComboBox cbType;
		private GroupBox groupBox2;
		private Panel pnlConfig;
		private Button btOpenLogFile;

		ICodesysConfigPanel m_selectedConfigPanel;
		Dictionary<string, ICodesysConfigPanel> m_configPanels;

		/// <summary>
		/// m_typesV2 holds the full table, m_typesV2V2 and m_typesV3V3 hold the entries flagged for
		/// each version, and m_isV2 records which list is in cbType.
		/// </summary>
		PlcTypeItem[] m_typesV2;
		PlcTypeItem[] m_typesV2V2;
		PlcTypeItem[] m_typesV3V3;
		bool m_isV2;

		CodesysModule m_module;
		bool m_aborted;

		#endregion

		private delegate void MsgDelegate(qualeliaMessageType type, string message, bool bold);

		/// <summary>
		/// As a MarshalByRefObject, it is passed to the provider by reference across remoting
		/// boundaries.
		/// </summary>
		class callBackHelper : MarshalByRefObject, IQualeliaCallback
		{
			CodesysConnControl m_control;
			DiagCommandType m_type;

			public callBackHelper(CodesysConnControl control, DiagCommandType type)
			{
				m_control = control;
				m_type = type;
			}

			/// <summary>
			/// m_control is cleared after the first call, so later Finished or Report calls do
			/// nothing.
			/// </summary>
			public void Finished()
			{
				if (m_control != null)
					m_control.CommandFinished(m_type);
				m_control = null;
			}

			public void Report(qualeliaMessageType type, string message, bool bold)
			{
				if (m_control != null)
					m_control.ReportMessage(type, message, bold);
			}
		}

	}
}
