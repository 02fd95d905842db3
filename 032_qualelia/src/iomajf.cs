/*
 * Edits email sending settings: a list of mail server accounts, one of them the default, and a
 * grid of named fields, each bound to a signal channel. iomax loads a data object, shows its
 * account list in the list box and wraps each EmailField in a view model for the grid; iomay
 * writes accounts and fields back. The selected account's values live in the editor controls and
 * are copied into currentAccount by SaveAccount on selection change, copy, default toggle or
 * write-back; only the account name is written at once. bUpdating mutes the handlers while
 * controls are filled from an account. The static IoConfig shared by all view models is set on
 * load and is used to look up signal names and whether a signal is text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Gui.Controls.Tree;

internal class iomajf : UserControl, iomid
{
	/// <summary>
	/// Grid row wrapper for one EmailField: keeps the parsed SignalId next to the field's string
	/// Channel and caches whether that signal is a text signal.
	/// </summary>
	internal class EmailFieldViewModel
	{
		/// <summary>
		/// Shared by every view model and set by iomax before rows are built; while null,
		/// GetDefaultName returns "" and IsTextChannel stays false.
		/// </summary>
		public static CIoConfig IoConfig;

		private EmailField field;

		private SignalId signalId;

		private bool bIsTextChannel;

		public SignalId Signal
		{
			get
			{
				return signalId;
			}
			set
			{
				// The old id is kept so the name is compared with the previous signal's name: a
				// name still equal to that default follows the new signal, while a name the user
				// typed is kept. When the old signal is unknown its default is "", so an empty
				// name also takes the new signal's name.
				SignalId signalId = this.signalId;
				this.signalId = value;
				this.field.Channel = this.signalId.ToString();
				if (this.field.Name == GetDefaultName(signalId))
				{
					this.field.Name = GetDefaultName(this.signalId);
				}
				UpdateTextChannel();
			}
		}

		public bool IsTextChannel => bIsTextChannel;

		public EmailField Field => field;

		public string FieldChannel
		{
			get
			{
				return this.field.Channel;
			}
			set
			{
				this.field.Channel = value;
			}
		}

		public string FieldName
		{
			get
			{
				return this.field.Name;
			}
			set
			{
				this.field.Name = value;
			}
		}

		public EventFloatFormat FieldFormat
		{
			get
			{
				return this.field.Format;
			}
			set
			{
				this.field.Format = value;
			}
		}

		public EmailFieldViewModel()
		{
			field = new EmailField();
			signalId = SignalId.Unassigned;
		}

		public EmailFieldViewModel(EmailField field)
		{
			this.field = field;
			// On a failed parse the row shows Unassigned, but Channel keeps its text until iomay
			// overwrites it from Signal.
			SignalId signalId = SignalId.Parse(this.field.Channel, out var success);
			if (success)
			{
				this.signalId = signalId;
			}
			else
			{
				this.signalId = SignalId.Unassigned;
			}
			UpdateTextChannel();
		}

		protected string GetDefaultName(SignalId id)
		{
			CSignal signal = IoConfig?.Search(id);
			if (signal == null)
			{
				return "";
			}
			return signal.Name;
		}

		protected void UpdateTextChannel()
		{
			// False when there is no config, the signal is not found, or it is not text.
			bIsTextChannel
				= IoConfig?.Search(signalId)?.IsText == true;
		}
	}

	private Crownwood.DotNetMagic.Controls.TabControl tabControl1;

	private Crownwood.DotNetMagic.Controls.TabPage tabConn;

	private Label lbSenderAddress;

	private Label lbSenderName;

	private Label lbAccName;

	private TextBox tbSenderName;

	private GroupBox gbServer;

	private NumericUpDown numServerPort;

	private TextBox tbServerPassDummy;

	private Label lbUsername;

	private Label lbPassword;

	private TextBox tbServerUser;

	private Label lbHostname;

	private Label lbPort;

	private TextBox tbServerName;

	private TextBox tbAccountName;

	private GroupBox gbSender;

	private TextBox tbSenderEmail;

	private Label lbAccountList;

	private Button btnCopy;

	private Button btnRemove;

	private Button btnAdd;

	private CheckBox ckDefault;

	private ListBoxControl listBoxAccounts;

	private Label lbSeconds;

	private NumericUpDown numTimeOut;

	private Label lbTimeOut;

	private GridControl gridFields;

	private GridView viewFields;

	private GridColumn colName;

	private GridColumn colChannel;

	private GridColumn colFormat;

	private RepositoryItemTextEdit textEditName;

	private SplitContainer accountsContainer;

	private Label label1;

	private ComboBox cbConnSecurity;

	private Label label2;

	private ComboBox cbAuthMethod;

	private Crownwood.DotNetMagic.Controls.TabPage tabFields;

	private CheckBox ckProtocolLogging;

	private Button btOpenLog;

	private PasswordEdit passwordEdit;

	/// <summary>
	/// Wraps emailData.ioca, so adding and removing here changes the data object's list.
	/// </summary>
	private BindingList<CEmailAccountSettings> accounts;

	/// <summary>
	/// Account whose values the controls currently show; SaveAccount writes the controls into it
	/// before another account is shown.
	/// </summary>
	private CEmailAccountSettings currentAccount;

	private qualelia.Client.Utility.Controls.Grid.RepositoryItemSignalTreeGridEdit signalRepository;

	private qualelia.Controls.EmailFormatEditor formatRepository;

	private CIoConfig ioConfig;

	private bool bUpdating;

	protected iocto emailData;

	private BindingList<EmailFieldViewModel> fields;

	private Font boldFont;

	/// <summary>
	/// Security index in effect before the latest change, used to tell whether the port still holds
	/// that mode's standard value.
	/// </summary>
	private int lastSecurityIndex = -1;

	public iomajf()
	{
		InitializeComponent();
		// The item order must match the EmailConnSecurity cast in SaveAccount and the port table
		// in cbConnSecurity_SelectedIndexChanged.
		cbConnSecurity.Items.AddRange(new object[3]
		{
			global::iomf.ioma("None"),
			"STARTTLS",
			"TLS"
		});
		// Index 0 means no authentication; cbAuthMethod_SelectedIndexChanged disables the
		// credential fields for it.
		this.cbAuthMethod.Items.AddRange(new object[3]
		{
			global::iomf.ioma("None"),
			global::iomf.ioma("strAuto"),
			global::iomf.ioma("strRequired")
		});
		tabControl1.SelectedIndex = 0;
		tabControl1.ImageList = SignalTreeImageList.List;
		TabControlStyle.Style(tabControl1);
		tabConn.ImageIndex = 185;
		tabFields.ImageIndex = 181;
		CSignalTreeEx cSignalTreeEx = new CSignalTreeEx();
		cSignalTreeEx.Filter = SignalTreeFilter.ProcessData
			| SignalTreeFilter.Behavior;
		CSignalTreeEx cSignalTreeEx2 = cSignalTreeEx;
		// Adds an Unassigned node so a field's channel can be cleared from the tree.
		cSignalTreeEx2.AddSpecialNode(SignalId.Unassigned.CompactNr, IOManagerResources.iombfa, 53);
		signalRepository = new qualelia.Client.Utility.Controls.Grid.RepositoryItemSignalTreeGridEdit();
		signalRepository.SignalTree = cSignalTreeEx;
		colChannel.ColumnEdit = signalRepository;
		gridFields.RepositoryItems.Add(signalRepository);
		formatRepository = new qualelia.Controls.EmailFormatEditor(viewFields);
		colFormat.ColumnEdit = formatRepository.Editor;
		btnRemove.Enabled = false;
		btnCopy.Enabled = false;
		// From here on the password is read and written through passwordEdit, not
		// tbServerPassDummy.
		passwordEdit = PasswordEdit.ReplaceControl(tbServerPassDummy);
		// Disposed in Dispose; used to draw the default account.
		boldFont = new Font(listBoxAccounts.Font, FontStyle.Bold);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(iomajf));
		this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		this.tabConn = new Crownwood.DotNetMagic.Controls.TabPage();
		this.accountsContainer = new SplitContainer();
		this.lbAccountList = new Label();
		this.listBoxAccounts = new ListBoxControl();
		this.btnCopy = new Button();
		this.btnAdd = new Button();
		this.btnRemove = new Button();
		this.ckProtocolLogging = new CheckBox();
		this.gbServer = new GroupBox();
		this.label2 = new Label();
		this.cbAuthMethod = new ComboBox();
		this.label1 = new Label();
		this.cbConnSecurity = new ComboBox();
		this.lbSeconds = new Label();
		this.numTimeOut = new NumericUpDown();
		this.lbTimeOut = new Label();
		this.numServerPort = new NumericUpDown();
		this.tbServerPassDummy = new TextBox();
		this.lbUsername = new Label();
		this.lbPassword = new Label();
		this.tbServerUser = new TextBox();
		this.lbHostname = new Label();
		this.lbPort = new Label();
		this.tbServerName = new TextBox();
		this.ckDefault = new CheckBox();
		this.lbAccName = new Label();
		this.gbSender = new GroupBox();
		this.tbSenderEmail = new TextBox();
		this.lbSenderName = new Label();
		this.lbSenderAddress = new Label();
		this.tbSenderName = new TextBox();
		this.tbAccountName = new TextBox();
		this.tabFields = new Crownwood.DotNetMagic.Controls.TabPage();
		this.gridFields = new GridControl();
		this.viewFields = new GridView();
		this.colName = new GridColumn();
		this.textEditName = new RepositoryItemTextEdit();
		this.colChannel = new GridColumn();
		this.colFormat = new GridColumn();
		this.btOpenLog = new Button();
		this.tabControl1.SuspendLayout();
		this.tabConn.SuspendLayout();
		((ISupportInitialize)this.accountsContainer).BeginInit();
		this.accountsContainer.Panel1.SuspendLayout();
		this.accountsContainer.Panel2.SuspendLayout();
		this.accountsContainer.SuspendLayout();
		((ISupportInitialize)this.listBoxAccounts).BeginInit();
		this.gbServer.SuspendLayout();
		((ISupportInitialize)this.numTimeOut).BeginInit();
		((ISupportInitialize)this.numServerPort).BeginInit();
		this.gbSender.SuspendLayout();
		this.tabFields.SuspendLayout();
		((ISupportInitialize)this.gridFields).BeginInit();
		((ISupportInitialize)this.viewFields).BeginInit();
		((ISupportInitialize)this.textEditName).BeginInit();
		this.SuspendLayout();
		// 
		// tabControl1
		// 
		this.tabControl1.BoldSelectedPage = true;
		resources.ApplyResources(this.tabControl1, "tabControl1");
		this.tabControl1.MediaPlayerDockSides = false;
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.OfficeDockSides = false;
		this.tabControl1.PositionTop = true;
		this.tabControl1.SelectedIndex = 0;
		this.tabControl1.ShowDropSelect = false;
		this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
		this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] { this.tabConn, this.tabFields });
		this.tabControl1.TextInactiveColor = SystemColors.ControlText;
		this.tabControl1.TextTips = true;
		// 
		// tabConn
		// 
		this.tabConn.Controls.Add(this.accountsContainer);
		this.tabConn.InactiveBackColor = Color.Empty;
		this.tabConn.InactiveTextBackColor = Color.Empty;
		this.tabConn.InactiveTextColor = Color.Empty;
		resources.ApplyResources(this.tabConn, "tabConn");
		this.tabConn.Name = "tabConn";
		this.tabConn.SelectBackColor = Color.Empty;
		this.tabConn.SelectTextBackColor = Color.Empty;
		this.tabConn.SelectTextColor = Color.Empty;
		// 
		// accountsContainer
		// 
		resources.ApplyResources(this.accountsContainer, "accountsContainer");
		this.accountsContainer.Name = "accountsContainer";
		this.accountsContainer.Panel1.Controls.Add(this.lbAccountList);
		this.accountsContainer.Panel1.Controls.Add(this.listBoxAccounts);
		this.accountsContainer.Panel1.Controls.Add(this.btnCopy);
		this.accountsContainer.Panel1.Controls.Add(this.btnAdd);
		this.accountsContainer.Panel1.Controls.Add(this.btnRemove);
		this.accountsContainer.Panel2.Controls.Add(this.btOpenLog);
		this.accountsContainer.Panel2.Controls.Add(this.ckProtocolLogging);
		this.accountsContainer.Panel2.Controls.Add(this.gbServer);
		this.accountsContainer.Panel2.Controls.Add(this.ckDefault);
		this.accountsContainer.Panel2.Controls.Add(this.lbAccName);
		this.accountsContainer.Panel2.Controls.Add(this.gbSender);
		this.accountsContainer.Panel2.Controls.Add(this.tbAccountName);
		// 
		// lbAccountList
		// 
		resources.ApplyResources(this.lbAccountList, "lbAccountList");
		this.lbAccountList.Name = "lbAccountList";
		// 
		// listBoxAccounts
		// 
		resources.ApplyResources(this.listBoxAccounts, "listBoxAccounts");
		this.listBoxAccounts.Cursor = Cursors.Default;
		this.listBoxAccounts.Name = "listBoxAccounts";
		this.listBoxAccounts.SelectedIndexChanged += new EventHandler(this.listBoxAccounts_SelectedIndexChanged);
		this.listBoxAccounts.DrawItem += new ListBoxDrawItemEventHandler(this.listBoxAccounts_DrawItem);
		// 
		// btnCopy
		// 
		resources.ApplyResources(this.btnCopy, "btnCopy");
		this.btnCopy.Image = IOManagerResources.iomfe;
		this.btnCopy.Name = "btnCopy";
		this.btnCopy.UseVisualStyleBackColor = true;
		this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
		// 
		// btnAdd
		// 
		resources.ApplyResources(this.btnAdd, "btnAdd");
		this.btnAdd.Image = IOManagerResources.iomn;
		this.btnAdd.Name = "btnAdd";
		this.btnAdd.UseVisualStyleBackColor = true;
		this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
		// 
		// btnRemove
		// 
		resources.ApplyResources(this.btnRemove, "btnRemove");
		this.btnRemove.Image = IOManagerResources.iomatd;
		this.btnRemove.Name = "btnRemove";
		this.btnRemove.UseVisualStyleBackColor = true;
		this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
		// 
		// ckProtocolLogging
		// 
		resources.ApplyResources(this.ckProtocolLogging, "ckProtocolLogging");
		this.ckProtocolLogging.Name = "ckProtocolLogging";
		this.ckProtocolLogging.UseVisualStyleBackColor = true;
		// 
		// gbServer
		// 
		resources.ApplyResources(this.gbServer, "gbServer");
		this.gbServer.Controls.Add(this.label2);
		this.gbServer.Controls.Add(this.cbAuthMethod);
		this.gbServer.Controls.Add(this.label1);
		this.gbServer.Controls.Add(this.cbConnSecurity);
		this.gbServer.Controls.Add(this.lbSeconds);
		this.gbServer.Controls.Add(this.numTimeOut);
		this.gbServer.Controls.Add(this.lbTimeOut);
		this.gbServer.Controls.Add(this.numServerPort);
		this.gbServer.Controls.Add(this.tbServerPassDummy);
		this.gbServer.Controls.Add(this.lbUsername);
		this.gbServer.Controls.Add(this.lbPassword);
		this.gbServer.Controls.Add(this.tbServerUser);
		this.gbServer.Controls.Add(this.lbHostname);
		this.gbServer.Controls.Add(this.lbPort);
		this.gbServer.Controls.Add(this.tbServerName);
		this.gbServer.Name = "gbServer";
		this.gbServer.TabStop = false;
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// cbAuthMethod
		// 
		this.cbAuthMethod.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbAuthMethod.FormattingEnabled = true;
		resources.ApplyResources(this.cbAuthMethod, "cbAuthMethod");
		this.cbAuthMethod.Name = "cbAuthMethod";
		this.cbAuthMethod.SelectedIndexChanged += new EventHandler(this.cbAuthMethod_SelectedIndexChanged);
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// cbConnSecurity
		// 
		this.cbConnSecurity.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cbConnSecurity.FormattingEnabled = true;
		resources.ApplyResources(this.cbConnSecurity, "cbConnSecurity");
		this.cbConnSecurity.Name = "cbConnSecurity";
		this.cbConnSecurity.SelectedIndexChanged += new EventHandler(this.cbConnSecurity_SelectedIndexChanged);
		// 
		// lbSeconds
		// 
		resources.ApplyResources(this.lbSeconds, "lbSeconds");
		this.lbSeconds.Name = "lbSeconds";
		// 
		// numTimeOut
		// 
		resources.ApplyResources(this.numTimeOut, "numTimeOut");
		this.numTimeOut.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
		this.numTimeOut.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
		this.numTimeOut.Name = "numTimeOut";
		this.numTimeOut.Value = new decimal(new int[] { 10, 0, 0, 0 });
		// 
		// lbTimeOut
		// 
		resources.ApplyResources(this.lbTimeOut, "lbTimeOut");
		this.lbTimeOut.Name = "lbTimeOut";
		// 
		// numServerPort
		// 
		resources.ApplyResources(this.numServerPort, "numServerPort");
		this.numServerPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
		this.numServerPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
		this.numServerPort.Name = "numServerPort";
		this.numServerPort.Value = new decimal(new int[] { 25, 0, 0, 0 });
		// 
		// tbServerPassDummy
		// 
		resources.ApplyResources(this.tbServerPassDummy, "tbServerPassDummy");
		this.tbServerPassDummy.Name = "tbServerPassDummy";
		this.tbServerPassDummy.UseSystemPasswordChar = true;
		// 
		// lbUsername
		// 
		resources.ApplyResources(this.lbUsername, "lbUsername");
		this.lbUsername.Name = "lbUsername";
		// 
		// lbPassword
		// 
		resources.ApplyResources(this.lbPassword, "lbPassword");
		this.lbPassword.Name = "lbPassword";
		// 
		// tbServerUser
		// 
		resources.ApplyResources(this.tbServerUser, "tbServerUser");
		this.tbServerUser.Name = "tbServerUser";
		// 
		// lbHostname
		// 
		resources.ApplyResources(this.lbHostname, "lbHostname");
		this.lbHostname.Name = "lbHostname";
		// 
		// lbPort
		// 
		resources.ApplyResources(this.lbPort, "lbPort");
		this.lbPort.Name = "lbPort";
		// 
		// tbServerName
		// 
		resources.ApplyResources(this.tbServerName, "tbServerName");
		this.tbServerName.Name = "tbServerName";
		// 
		// ckDefault
		// 
		resources.ApplyResources(this.ckDefault, "ckDefault");
		this.ckDefault.Name = "ckDefault";
		this.ckDefault.UseVisualStyleBackColor = true;
		this.ckDefault.CheckedChanged += new EventHandler(this.ckDefault_CheckedChanged);
		// 
		// lbAccName
		// 
		resources.ApplyResources(this.lbAccName, "lbAccName");
		this.lbAccName.Name = "lbAccName";
		// 
		// gbSender
		// 
		resources.ApplyResources(this.gbSender, "gbSender");
		this.gbSender.Controls.Add(this.tbSenderEmail);
		this.gbSender.Controls.Add(this.lbSenderName);
		this.gbSender.Controls.Add(this.lbSenderAddress);
		this.gbSender.Controls.Add(this.tbSenderName);
		this.gbSender.Name = "gbSender";
		this.gbSender.TabStop = false;
		// 
		// tbSenderEmail
		// 
		resources.ApplyResources(this.tbSenderEmail, "tbSenderEmail");
		this.tbSenderEmail.Name = "tbSenderEmail";
		// 
		// lbSenderName
		// 
		resources.ApplyResources(this.lbSenderName, "lbSenderName");
		this.lbSenderName.Name = "lbSenderName";
		// 
		// lbSenderAddress
		// 
		resources.ApplyResources(this.lbSenderAddress, "lbSenderAddress");
		this.lbSenderAddress.Name = "lbSenderAddress";
		// 
		// tbSenderName
		// 
		resources.ApplyResources(this.tbSenderName, "tbSenderName");
		this.tbSenderName.Name = "tbSenderName";
		// 
		// tbAccountName
		// 
		resources.ApplyResources(this.tbAccountName, "tbAccountName");
		this.tbAccountName.Name = "tbAccountName";
		this.tbAccountName.TextChanged += new EventHandler(this.tbAccountName_TextChanged);
		// 
		// tabFields
		// 
		this.tabFields.Controls.Add(this.gridFields);
		this.tabFields.InactiveBackColor = Color.Empty;
		this.tabFields.InactiveTextBackColor = Color.Empty;
		this.tabFields.InactiveTextColor = Color.Empty;
		resources.ApplyResources(this.tabFields, "tabFields");
		this.tabFields.Name = "tabFields";
		this.tabFields.SelectBackColor = Color.Empty;
		this.tabFields.Selected = false;
		this.tabFields.SelectTextBackColor = Color.Empty;
		this.tabFields.SelectTextColor = Color.Empty;
		// 
		// gridFields
		// 
		resources.ApplyResources(this.gridFields, "gridFields");
		this.gridFields.MainView = this.viewFields;
		this.gridFields.Name = "gridFields";
		this.gridFields.RepositoryItems.AddRange(new RepositoryItem[] { this.textEditName });
		this.gridFields.ViewCollection.AddRange(new BaseView[] { this.viewFields });
		// 
		// viewFields
		// 
		this.viewFields.Columns.AddRange(new GridColumn[] { this.colName, this.colChannel, this.colFormat });
		this.viewFields.GridControl = this.gridFields;
		this.viewFields.Name = "viewFields";
		this.viewFields.OptionsBehavior.AutoPopulateColumns = false;
		this.viewFields.OptionsBehavior.EditorShowMode = EditorShowMode.MouseUp;
		this.viewFields.OptionsCustomization.AllowColumnMoving = false;
		this.viewFields.OptionsCustomization.AllowFilter = false;
		this.viewFields.OptionsCustomization.AllowGroup = false;
		this.viewFields.OptionsCustomization.AllowSort = false;
		this.viewFields.OptionsDetail.AllowZoomDetail = false;
		this.viewFields.OptionsDetail.EnableMasterViewMode = false;
		this.viewFields.OptionsDetail.ShowDetailTabs = false;
		this.viewFields.OptionsDetail.SmartDetailExpand = false;
		this.viewFields.OptionsFilter.AllowColumnMRUFilterList = false;
		this.viewFields.OptionsFilter.AllowFilterEditor = false;
		this.viewFields.OptionsFilter.AllowMRUFilterList = false;
		this.viewFields.OptionsHint.ShowCellHints = false;
		this.viewFields.OptionsHint.ShowColumnHeaderHints = false;
		this.viewFields.OptionsMenu.EnableColumnMenu = false;
		this.viewFields.OptionsMenu.EnableFooterMenu = false;
		this.viewFields.OptionsMenu.EnableGroupPanelMenu = false;
		this.viewFields.OptionsSelection.EnableAppearanceFocusedCell = false;
		this.viewFields.OptionsSelection.EnableAppearanceFocusedRow = false;
		this.viewFields.OptionsSelection.EnableAppearanceHideSelection = false;
		this.viewFields.OptionsSelection.UseIndicatorForSelection = false;
		this.viewFields.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
		this.viewFields.OptionsView.ShowGroupPanel = false;
		this.viewFields.OptionsView.ShowIndicator = false;
		this.viewFields.CustomDrawCell += new RowCellCustomDrawEventHandler(this.viewFields_CustomDrawCell);
		this.viewFields.ShowingEditor += new CancelEventHandler(this.viewFields_ShowingEditor);
		this.viewFields.MouseDown += new MouseEventHandler(this.viewFields_MouseDown);
		this.viewFields.ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.viewFields_ValidatingEditor);
		// 
		// colName
		// 
		resources.ApplyResources(this.colName, "colName");
		this.colName.ColumnEdit = this.textEditName;
		this.colName.FieldName = "FieldName";
		this.colName.Name = "colName";
		this.colName.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
		// 
		// textEditName
		// 
		resources.ApplyResources(this.textEditName, "textEditName");
		this.textEditName.Name = "textEditName";
		// 
		// colChannel
		// 
		resources.ApplyResources(this.colChannel, "colChannel");
		this.colChannel.FieldName = "Signal";
		this.colChannel.Name = "colChannel";
		// 
		// colFormat
		// 
		resources.ApplyResources(this.colFormat, "colFormat");
		this.colFormat.FieldName = "FieldFormat";
		this.colFormat.Name = "colFormat";
		// 
		// btOpenLog
		// 
		resources.ApplyResources(this.btOpenLog, "btOpenLog");
		this.btOpenLog.Name = "btOpenLog";
		this.btOpenLog.Click += new EventHandler(this.btOpenLog_Click);
		// 
		// EmailInterfaceCtrl
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Controls.Add(this.tabControl1);
		this.Name = "EmailInterfaceCtrl";
		this.tabControl1.ResumeLayout(false);
		this.tabConn.ResumeLayout(false);
		this.accountsContainer.Panel1.ResumeLayout(false);
		this.accountsContainer.Panel1.PerformLayout();
		this.accountsContainer.Panel2.ResumeLayout(false);
		this.accountsContainer.Panel2.PerformLayout();
		((ISupportInitialize)this.accountsContainer).EndInit();
		this.accountsContainer.ResumeLayout(false);
		((ISupportInitialize)this.listBoxAccounts).EndInit();
		this.gbServer.ResumeLayout(false);
		this.gbServer.PerformLayout();
		((ISupportInitialize)this.numTimeOut).EndInit();
		((ISupportInitialize)this.numServerPort).EndInit();
		this.gbSender.ResumeLayout(false);
		this.gbSender.PerformLayout();
		this.tabFields.ResumeLayout(false);
		((ISupportInitialize)this.gridFields).EndInit();
		((ISupportInitialize)this.viewFields).EndInit();
		((ISupportInitialize)this.textEditName).EndInit();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// One view model per field, in list order; iomay later adds each Field back to the data.
	/// </summary>
	private BindingList<EmailFieldViewModel> CreateFieldViewModels(List<EmailField> fieldList)
	{
		BindingList<EmailFieldViewModel> bindingList = new BindingList<EmailFieldViewModel>();
		foreach (EmailField item in fieldList)
		{
			bindingList.Add(new EmailFieldViewModel(item));
		}
		return bindingList;
	}

	/// <summary>
	/// Only the Name column is checked, without regard to case. Blank names pass because iomay
	/// drops them; names with the reserved prefixes or brackets fail, and so does a name such as
	/// "Temp" while another row already holds "TEMP".
	/// </summary>
	private void viewFields_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
	{
		e.Valid = true;
		if (!(sender is GridView gridView))
		{
			return;
		}
		if (!(gridView.GetRow(gridView.FocusedRowHandle) is EmailFieldViewModel emailFieldViewModel))
		{
			return;
		}
		if (gridView.FocusedColumn == colName)
		{
			string text = (e.Value as string).ToUpperInvariant();
			if (string.IsNullOrWhiteSpace(text))
			{
				return;
			}
			if (text.StartsWith("IT:"))
			{
				e.ErrorText = global::iomf.ioma("EmailImageTriggerPrefix");
				e.Valid = false;
				return;
			}
			if (text.StartsWith("DS:"))
			{
				e.ErrorText = global::iomf.ioma("EmailDataStorePrefix");
				e.Valid = false;
				return;
			}
			if (text.Contains("[") || text.Contains("]"))
			{
				e.ErrorText = global::iomf.ioma("EmailFieldContainsBrackets");
				e.Valid = false;
				return;
			}
			foreach (EmailFieldViewModel item in fields)
			{
				if (item != emailFieldViewModel && item.FieldName.ToUpperInvariant() == text)
				{
					e.ErrorText = global::iomf.ioma("EmailDuplicateField");
					e.Valid = false;
					break;
				}
			}
		}
	}

	private void viewFields_MouseDown(object sender, MouseEventArgs e)
	{
		if (!(sender is GridView gridView))
		{
			return;
		}
		GridHitInfo gridHitInfo = gridView.CalcHitInfo(e.X, e.Y);
		// On this hit kind the open editor is closed and the row committed before the click goes
		// on.
		if (gridHitInfo.HitTest == (GridHitTest)15)
		{
			gridView.CloseEditor();
			gridView.UpdateCurrentRow();
		}
	}

	/// <summary>
	/// Rows bound to a text signal get no Format editor; viewFields_CustomDrawCell paints those
	/// cells as background only.
	/// </summary>
	private void viewFields_ShowingEditor(object sender, CancelEventArgs e)
	{
		if (viewFields.FocusedColumn != colFormat)
		{
			return;
		}
		EmailFieldViewModel emailFieldViewModel = viewFields.GetRow(viewFields.FocusedRowHandle) as EmailFieldViewModel;
		e.Cancel = emailFieldViewModel?.IsTextChannel ?? false;
	}

	private void viewFields_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
	{
		if (e.Column != colFormat)
		{
			return;
		}
		EmailFieldViewModel emailFieldViewModel = viewFields.GetRow(e.RowHandle) as EmailFieldViewModel;
		if (emailFieldViewModel != null && emailFieldViewModel.IsTextChannel)
		{
			e.Appearance.DrawBackground(e.Graphics, e.Cache, e.Bounds);
			e.Handled = true;
		}
	}

	/// <summary>
	/// Saves the shown account, keeps the default valid, then rebuilds iocb from the grid rows.
	/// Rows with blank names are dropped, so three rows with one blank give two fields. Channel is
	/// rewritten from Signal first so it matches the tree choice.
	/// </summary>
	public virtual void iomay()
	{
		UpdateDefaultAccount();
		emailData.iocb.Clear();
		foreach (EmailFieldViewModel item in fields)
		{
			if (!string.IsNullOrWhiteSpace(item.FieldName))
			{
				item.FieldChannel = item.Signal.ToString();
				emailData.iocb.Add(item.Field);
			}
		}
	}

	/// <summary>
	/// Makes iocc name an existing account: when no account has its GUID, the first account becomes
	/// default. With no accounts iocc is left as it is. SaveAccount runs first because a checked
	/// Default box can change iocc.
	/// </summary>
	private void UpdateDefaultAccount()
	{
		if (currentAccount != null)
		{
			SaveAccount(currentAccount);
		}
		bool flag = false;
		foreach (CEmailAccountSettings cemailAccountSetting in accounts)
		{
			if (cemailAccountSetting.GUID == emailData.iocc)
			{
				flag = true;
				break;
			}
		}
		if (accounts.Count > 0 && !flag)
		{
			emailData.iocc = accounts[0].GUID;
		}
	}

	public virtual void iomax(object data, object context)
	{
		// Cleared first so the selection changes below do not save the controls into an account of
		// the previous data.
		currentAccount = null;
		emailData = data as iocto;
		accounts = new BindingList<CEmailAccountSettings>(emailData.ioca);
		listBoxAccounts.DataSource = accounts;
		EnableAccountControls(accounts.Count > 0);
		// Setting the selection loads that account into the controls through
		// listBoxAccounts_SelectedIndexChanged; FindIndex gives -1 when no account is default, so
		// nothing is selected.
		listBoxAccounts.SelectedIndex = emailData.ioca.FindIndex(IsDefaultAccount);
		ioConfig = ((iocarg)emailData).ioca.CreateConfiguration();
		// Must be set before the view models are built, since their constructor reads it in
		// UpdateTextChannel.
		EmailFieldViewModel.IoConfig = ioConfig;
		signalRepository.SignalTree.Config = ioConfig;
		fields = CreateFieldViewModels(emailData.iocb);
		gridFields.DataSource = fields;
	}

	/// <summary>
	/// The default account is drawn bold, all others in the list's own font.
	/// </summary>
	private void listBoxAccounts_DrawItem(object sender, ListBoxDrawItemEventArgs e)
	{
		if (e.Item is CEmailAccountSettings cemailAccountSettings)
		{
			e.Appearance.Font = ((cemailAccountSettings.GUID == emailData.iocc) ? boldFont : listBoxAccounts.Font);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (boldFont != null)
		{
			boldFont.Dispose();
			boldFont = null;
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Runs only when a host is given. A host with three or more dot parts, such as a.b.c, gives a
	/// sender of the fixed prefix, "@", then "b.c"; with two parts or fewer no sender is filled. An
	/// empty account name becomes host, ":" and port, such as "a.b.c:25".
	/// </summary>
	private void FillDefaults()
	{
		if (string.IsNullOrWhiteSpace(tbServerName.Text))
		{
			return;
		}
		if (string.IsNullOrWhiteSpace(tbSenderEmail.Text))
		{
			string[] array = tbServerName.Text.Split('.');
			if (array.Length > 2)
			{
				tbSenderEmail.Text = "cytaRio@" + array[array.Length - 2] + "." + array[array.Length - 1];
			}
		}
		if (string.IsNullOrWhiteSpace(tbAccountName.Text))
		{
			tbAccountName.Text = tbServerName.Text + ":" + Decimal.ToInt32(numServerPort.Value).ToString();
		}
	}

	private void SaveAccount(CEmailAccountSettings account)
	{
		if (account == null)
		{
			return;
		}
		FillDefaults();
		account.AccountName = tbAccountName.Text;
		account.FullName = tbSenderName.Text;
		account.EmailAddress = tbSenderEmail.Text;
		account.Hostname = tbServerName.Text;
		account.Port = Decimal.ToInt32(numServerPort.Value);
		// The control shows seconds and the account stores milliseconds, so 10 becomes 10000.
		account.TimeOut = Decimal.ToInt32(numTimeOut.Value) * 1000;
		account.SecurityMode = (EmailConnSecurity)cbConnSecurity.SelectedIndex;
		account.AuthenticationMethod = (EmailAuthMethod)cbAuthMethod.SelectedIndex;
		account.Username = tbServerUser.Text;
		account.Password = passwordEdit.Password;
		account.ProtocolLogging = ckProtocolLogging.Checked;
		// Checking sets the default, but an unchecked box does not clear iocc.
		if (ckDefault.Checked)
		{
			emailData.iocc = account.GUID;
		}
	}

	/// <summary>
	/// Disabling clears the text fields and password only; port, timeout and combo choices keep
	/// their values.
	/// </summary>
	private void EnableAccountControls(bool bEnabled)
	{
		ckDefault.Enabled = bEnabled;
		ckProtocolLogging.Enabled = bEnabled;
		lbAccName.Enabled = bEnabled;
		tbAccountName.Enabled = bEnabled;
		gbSender.Enabled = bEnabled;
		gbServer.Enabled = bEnabled;
		if (!bEnabled)
		{
			tbAccountName.Text = "";
			tbSenderEmail.Text = "";
			tbSenderName.Text = "";
			tbServerName.Text = "";
			passwordEdit.Password = "";
			tbServerUser.Text = "";
		}
	}

	private void btnAdd_Click(object sender, EventArgs e)
	{
		// Numbered before the add, so with two accounts the new one gets 3.
		accounts.Add(new CEmailAccountSettings(global::iomf.ioma("EmailAccount", accounts.Count + 1)));
		if (accounts.Count > 0)
		{
			EnableAccountControls(bEnabled: true);
		}
		// Selecting the new row saves the previous account and loads the new one into the
		// controls.
		listBoxAccounts.SelectedIndex = accounts.Count - 1;
	}

	private void btnRemove_Click(object sender, EventArgs e)
	{
		int selectedIndex = listBoxAccounts.SelectedIndex;
		if (selectedIndex >= 0)
		{
			accounts.RemoveAt(selectedIndex);
		}
		if (accounts.Count == 0)
		{
			EnableAccountControls(bEnabled: false);
		}
	}

	private void btnCopy_Click(object sender, EventArgs e)
	{
		int selectedIndex = listBoxAccounts.SelectedIndex;
		if (selectedIndex >= 0)
		{
			// Saved first so the copy holds edits still only in the controls; the copy is appended
			// but not selected.
			SaveAccount(currentAccount);
			accounts.Add(accounts[selectedIndex].Clone());
		}
	}

	private void tbAccountName_TextChanged(object sender, EventArgs e)
	{
		int selectedIndex = listBoxAccounts.SelectedIndex;
		if (selectedIndex >= 0 && currentAccount != null)
		{
			// Written at once so the list shows the new name while typing.
			currentAccount.AccountName = tbAccountName.Text;
			listBoxAccounts.Refresh();
		}
	}

	private void listBoxAccounts_SelectedIndexChanged(object sender, EventArgs e)
	{
		bool enabled = listBoxAccounts.SelectedIndex > -1;
		btnCopy.Enabled = enabled;
		btnRemove.Enabled = enabled;
		if (accounts.Count == 0)
		{
			currentAccount = null;
			return;
		}
		// The outgoing account is saved before currentAccount moves to the new selection.
		SaveAccount(currentAccount);
		currentAccount = (listBoxAccounts.SelectedItem as CEmailAccountSettings);
		if (currentAccount == null)
		{
			return;
		}
		// Keeps cbConnSecurity_SelectedIndexChanged from changing the port and
		// ckDefault_CheckedChanged from saving while the controls are filled.
		bUpdating = true;
		tbAccountName.Text = currentAccount.AccountName;
		tbSenderName.Text = currentAccount.FullName;
		tbSenderEmail.Text = currentAccount.EmailAddress;
		tbServerName.Text = currentAccount.Hostname;
		// Stored values out of range are clamped: port 0 shows as 1, and a timeout of 45000 ms
		// gives 45 s, shown as 30.
		numServerPort.Value = Math.Max(numServerPort.Minimum, Math.Min(numServerPort.Maximum, currentAccount.Port));
		numTimeOut.Value = Math.Max(numTimeOut.Minimum, Math.Min(numTimeOut.Maximum, currentAccount.TimeOut / 1000));
		SelectIndex(cbConnSecurity, (int)currentAccount.SecurityMode);
		// Synced so the next user change is judged against the loaded mode.
		lastSecurityIndex = cbConnSecurity.SelectedIndex;
		SelectIndex(cbAuthMethod, (int)currentAccount.AuthenticationMethod);
		tbServerUser.Text = currentAccount.Username;
		passwordEdit.Password = currentAccount.Password;
		ckDefault.Checked = (emailData.iocc == currentAccount.GUID);
		ckProtocolLogging.Checked = currentAccount.ProtocolLogging;
		btnCopy.Enabled = (btnRemove.Enabled = (listBoxAccounts.SelectedIndex > -1));
		bUpdating = false;
	}

	/// <summary>
	/// An index outside the items clears the selection instead of throwing.
	/// </summary>
	private void SelectIndex(ComboBox comboBox, int index)
	{
		if (index >= 0 && index < comboBox.Items.Count)
		{
			comboBox.SelectedIndex = index;
		}
		else
		{
			comboBox.SelectedIndex = -1;
		}
	}

	/// <summary>
	/// The port follows the security mode (25, 587, 465 for the three entries) only when it still
	/// holds the previous mode's standard port. From None on 25, choosing TLS gives 465; from None
	/// on 2525 the port stays. With no previous choice (-1) the port is always set.
	/// </summary>
	private void cbConnSecurity_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (!bUpdating)
		{
			bool flag = true;
			switch (lastSecurityIndex)
			{
			case 0:
				flag = (numServerPort.Value == 25m);
				break;
			case 1:
				flag = (numServerPort.Value == 587m);
				break;
			case 2:
				flag = (numServerPort.Value == 465m);
				break;
			}
			lastSecurityIndex = cbConnSecurity.SelectedIndex;
			if (flag)
			{
				switch (cbConnSecurity.SelectedIndex)
				{
				case 0:
					numServerPort.Value = 25m;
					break;
				case 1:
					numServerPort.Value = 587m;
					break;
				case 2:
					numServerPort.Value = 465m;
					break;
				}
			}
		}
	}

	private void cbAuthMethod_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Any choice except index 0, including no choice, enables the credentials.
		bool flag = cbAuthMethod.SelectedIndex != 0;
		lbUsername.Enabled = flag;
		lbPassword.Enabled = flag;
		tbServerUser.Enabled = flag;
		passwordEdit.Enabled = flag;
	}

	private void ckDefault_CheckedChanged(object sender, EventArgs e)
	{
		if (!bUpdating)
		{
			// Saving the shown account sets iocc when the box is checked; the list is then redrawn
			// so the bold entry moves.
			UpdateDefaultAccount();
			listBoxAccounts.Invalidate();
		}
	}

	private void btOpenLog_Click(object sender, EventArgs e)
	{
		iomjp.ape.iomhy("%serverpath%Log", "EmailLog.txt");
	}

	/// <summary>
	/// Predicate for FindIndex in iomax.
	/// </summary>
	private bool IsDefaultAccount(CEmailAccountSettings account)
	{
		return account.GUID == emailData.iocc;
	}
}
