/*
 * A WinForms control that edits communication settings and a two-level grid of links and their
 * channels for one configuration object at a time. iomax imports a configuration (passed as
 * sender) into the controls and rebuilds the grid, and iomay writes the controls back and commits
 * any open grid edit. When the forceConfigSave flag is set, iomay also passes the channel list to
 * the module through iopv, and it reports link devices that changed since the import. The master
 * view shows one SDLinkVM row per configured link, and each row expands into a channelView detail
 * listing that link's channels from currentConfig.iocb. useSD chooses which module singleton
 * (iomus.ioma or iomur.ioma) receives channel lists and answers connection lookups. Auto-detect,
 * address-book creation and clear each call iomay first, so the configuration holds the current UI
 * values before the external call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.Simadyn;
using qualelia.View.Utility;
using qualelia.Utility.Win32;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;


/// <summary>
/// Works in two modes fixed at construction by useSD. Most members dereference currentConfig, so
/// iomax must have imported a configuration before settings are saved, buttons are used or the grid
/// is drawn.
/// </summary>
internal class iomut : UserControl, iomid
    {
        #region Designer created code
        protected GroupBox groupProp;
        protected Button btTestPath;
        protected CheckBox ckLinkReconnect;
        protected CheckBox ckIgnore;
        protected Label label6;
        protected Button btLog;
        protected TextBox tbPassDummy;
        protected TextBox tbUserName;
        protected TextBox tbPath;
        protected Label label4;
        protected Label label3;
        protected Label label2;
        protected DevExpress.XtraEditors.Repository.PersistentRepository mPersistentRepository;
        protected DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        protected DevExpress.XtraGrid.Columns.GridColumn colProc;
        protected DevExpress.XtraGrid.Columns.GridColumn colShortName;
        protected Button btAutoDetect;
        protected DevExpress.XtraGrid.Columns.GridColumn colLink;
        protected DevExpress.XtraGrid.Columns.GridColumn colOwnName;
        protected DevExpress.XtraGrid.Columns.GridColumn colPartnerName;
        protected DevExpress.XtraGrid.Columns.GridColumn colSoftVer;
        protected DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repText6;
        protected DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repText2;
        protected DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repText4;
        protected DevExpress.XtraGrid.GridControl grid;
        protected DevExpress.XtraGrid.Views.Grid.GridView channelView;
        protected DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repTextReadonly;
        protected DevExpress.XtraGrid.Views.Grid.GridView mainView;
        protected DevExpress.XtraGrid.Columns.GridColumn colMaxSignals;
        protected Button btCreateAdr;
        protected Panel pnlTop;
        protected Panel pnlBottom;
        protected Button btDelete;
        protected CheckBox ckBgtRestart;
        protected NumericUpDown spTimeout;
        private DevExpress.XtraGrid.Columns.GridColumn colTimebase;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        private ToolTip toolTip1;
        private DevExpress.XtraGrid.Columns.GridColumn colChannelType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        protected DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit spMaxSignals;
        protected CheckBox ckUseAlternativeChannel;

        private System.ComponentModel.IContainer components;
        protected qualelia.View.Utility.PasswordEdit passEditor;

        /// <summary>
        /// Set only by the public constructor. It picks the column captions and the module
        /// singleton, and it decides whether the address book path, user name and password are
        /// copied in and out.
        /// </summary>
        protected bool useSD;
        /// <summary>
        /// Dirty flag for the channel list. Cell edits, channel moves, deletions and iomb set it,
        /// and each iomax clears it. While it is true, every iomay passes the list to the module
        /// again, because iomay never clears it.
        /// </summary>
        protected bool forceConfigSave = false;
        /// <summary>
        /// The configuration last imported by iomax. It is compared by reference, so importing the
        /// same object twice is a no-op.
        /// </summary>
        protected iocbcj currentConfig;
        /// <summary>
        /// Makes the path autocompletion setup run on the first import only.
        /// </summary>
        private bool initial = true;
        // this array helps us detect changes so we notice when the module control must be updated
        private bool[] knownLinkDevices;

		/// <summary>
		/// The rows bound to the master view, rebuilt by iopw. The handlers treat a master row
		/// handle as an index into this array. An entry's link is found through Link.ioih and not
		/// through its position.
		/// </summary>
		protected qualelia.Client.IoManager.Simadyn.SDLinkVM[] linkVMs = new qualelia.Client.IoManager.Simadyn.SDLinkVM[0];

        /// <summary>
        /// Created only by the public constructor. Its ioma is the editor used in the channel Proc
        /// column.
        /// </summary>
        protected iomui dsRepository;

        // this is used for the line numbering
        private StringFormat sf;
        /// <summary>
        /// Fills channel cells whose connection lookup returns an object. The brush colour is
        /// white.
        /// </summary>
        private Brush redBrush;
        /// <summary>
        /// Fills channel cells whose connection lookup returns null.
        /// </summary>
        private Brush yellowBrush;
        /// <summary>
        /// Fills the Timebase cell of TDC channels, where that value is not edited.
        /// </summary>
        private Brush grayBrush;

        /// <summary>
        /// Cleared and refilled on each right click in a channel view. It is owned by components,
        /// so Dispose frees it.
        /// </summary>
        private ContextMenuStrip contextMenu;
        /// <summary>
        /// Tooltip text for the Timebase column, loaded once per instance.
        /// </summary>
        private string timebaseExplanationString;

        #endregion //Designer created code

        /// <summary>
        /// Unlike the public constructor, this one leaves useSD false and creates neither
        /// dsRepository, the link-device array nor the context menu.
        /// </summary>
        protected iomut()
        {
            redBrush = new SolidBrush(Color.White);
            yellowBrush = new SolidBrush(Color.Yellow);
            grayBrush = new SolidBrush(Color.LightGray);

            timebaseExplanationString = global::iomf.ioma("SimadynChannelTimebaseZero");

            InitializeComponent();
            // The dummy text box is swapped for a PasswordEdit. From here on the password is read
            // and written only through passEditor.Password.
            passEditor = qualelia.View.Utility.PasswordEdit.ReplaceControl(tbPassDummy);
        }

        public iomut(bool useSD)
        {
            redBrush = new SolidBrush(Color.White);
            yellowBrush = new SolidBrush(Color.Yellow);
            grayBrush = new SolidBrush(Color.LightGray);

            timebaseExplanationString = global::iomf.ioma("SimadynChannelTimebaseZero");

            InitializeComponent();
            passEditor = qualelia.View.Utility.PasswordEdit.ReplaceControl(tbPassDummy);
            this.useSD = useSD;

            // The repository gets this control, and its editor replaces whatever editor the Proc
            // column (field FullName) had.
            dsRepository = new iomui(this);
            colProc.ColumnEdit = dsRepository.ioma;

            // set the captions for this instantiation
            colSoftVer.Caption = global::iomf.ioma(useSD ? "TDCSoftwareVersion" : "SDSoftwareVersion");
            colPartnerName.Caption = global::iomf.ioma(useSD ? "TDCBgName" : "SDBgName");

            // init device changes detector
            knownLinkDevices = new bool[8];
            for (int i = 0; i < knownLinkDevices.Length; ++i)
                knownLinkDevices[i] = true;

            // InitializeComponent never creates this container, so it is made here to own the
            // context menu and be freed in Dispose.
            if (components == null)
                components = new System.ComponentModel.Container();
            contextMenu = new ContextMenuStrip(components);
        }

        /// <summary>
        /// Freeing components also frees the context menu that the public constructor placed in it.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && ( components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer Code

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomut));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.btTestPath = new System.Windows.Forms.Button();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbPassDummy = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupProp = new System.Windows.Forms.GroupBox();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.btAutoDetect = new System.Windows.Forms.Button();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.ckUseAlternativeChannel = new System.Windows.Forms.CheckBox();
            this.spTimeout = new System.Windows.Forms.NumericUpDown();
            this.ckBgtRestart = new System.Windows.Forms.CheckBox();
            this.btDelete = new System.Windows.Forms.Button();
            this.btLog = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.ckLinkReconnect = new System.Windows.Forms.CheckBox();
            this.btCreateAdr = new System.Windows.Forms.Button();
            this.ckIgnore = new System.Windows.Forms.CheckBox();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.channelView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colShortName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repText2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colChannelType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colMaxSignals = new DevExpress.XtraGrid.Columns.GridColumn();
            this.spMaxSignals = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colTimebase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.mPersistentRepository = new DevExpress.XtraEditors.Repository.PersistentRepository();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repTextReadonly = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repText6 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repText4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colLink = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOwnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPartnerName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSoftVer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.groupProp.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repText2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxSignals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTextReadonly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repText6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repText4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainView)).BeginInit();
            this.SuspendLayout();
            // 
            // btTestPath
            // 
            resources.ApplyResources(this.btTestPath, "btTestPath");
            this.btTestPath.Name = "btTestPath";
            this.btTestPath.Click += new System.EventHandler(this.btTestPath_Click);
            // 
            // tbUserName
            // 
            resources.ApplyResources(this.tbUserName, "tbUserName");
            this.tbUserName.Name = "tbUserName";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbPassDummy
            // 
            resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
            this.tbPassDummy.Name = "tbPassDummy";
            this.tbPassDummy.UseSystemPasswordChar = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbPath
            // 
            resources.ApplyResources(this.tbPath, "tbPath");
            this.tbPath.Name = "tbPath";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupProp
            // 
            resources.ApplyResources(this.groupProp, "groupProp");
            this.groupProp.Controls.Add(this.pnlTop);
            this.groupProp.Controls.Add(this.pnlBottom);
            this.groupProp.Name = "groupProp";
            this.groupProp.TabStop = false;
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Controls.Add(this.label4);
            this.pnlTop.Controls.Add(this.tbPath);
            this.pnlTop.Controls.Add(this.tbPassDummy);
            this.pnlTop.Controls.Add(this.label3);
            this.pnlTop.Controls.Add(this.tbUserName);
            this.pnlTop.Controls.Add(this.btTestPath);
            this.pnlTop.Controls.Add(this.label2);
            this.pnlTop.Name = "pnlTop";
            // 
            // btAutoDetect
            // 
            resources.ApplyResources(this.btAutoDetect, "btAutoDetect");
            this.btAutoDetect.Name = "btAutoDetect";
            this.btAutoDetect.Click += new System.EventHandler(this.btAutoDetect_Click);
            // 
            // pnlBottom
            // 
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Controls.Add(this.ckUseAlternativeChannel);
            this.pnlBottom.Controls.Add(this.spTimeout);
            this.pnlBottom.Controls.Add(this.ckBgtRestart);
            this.pnlBottom.Controls.Add(this.btDelete);
            this.pnlBottom.Controls.Add(this.btAutoDetect);
            this.pnlBottom.Controls.Add(this.label6);
            this.pnlBottom.Controls.Add(this.ckLinkReconnect);
            this.pnlBottom.Controls.Add(this.btCreateAdr);
            this.pnlBottom.Controls.Add(this.btLog);
            this.pnlBottom.Controls.Add(this.ckIgnore);
            this.pnlBottom.Name = "pnlBottom";
            // 
            // ckUseAlternativeChannel
            // 
            resources.ApplyResources(this.ckUseAlternativeChannel, "ckUseAlternativeChannel");
            this.ckUseAlternativeChannel.Name = "ckUseAlternativeChannel";
            // 
            // spTimeout
            // 
            resources.ApplyResources(this.spTimeout, "spTimeout");
            this.spTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spTimeout.Name = "spTimeout";
            this.spTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // ckBgtRestart
            // 
            resources.ApplyResources(this.ckBgtRestart, "ckBgtRestart");
            this.ckBgtRestart.Name = "ckBgtRestart";
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btLog
            // 
            resources.ApplyResources(this.btLog, "btLog");
            this.btLog.Name = "btLog";
            this.btLog.Click += new System.EventHandler(this.iops);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // ckLinkReconnect
            // 
            resources.ApplyResources(this.ckLinkReconnect, "ckLinkReconnect");
            this.ckLinkReconnect.Name = "ckLinkReconnect";
            // 
            // btCreateAdr
            // 
            resources.ApplyResources(this.btCreateAdr, "btCreateAdr");
            this.btCreateAdr.Name = "btCreateAdr";
            this.btCreateAdr.Click += new System.EventHandler(this.btCreateAdr_Click);
            // 
            // ckIgnore
            // 
            resources.ApplyResources(this.ckIgnore, "ckIgnore");
            this.ckIgnore.Name = "ckIgnore";
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grid.EmbeddedNavigator.Anchor")));
            this.grid.EmbeddedNavigator.Enabled = ((bool)(resources.GetObject("grid.EmbeddedNavigator.Enabled")));
            this.grid.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grid.EmbeddedNavigator.ImeMode")));
            this.grid.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("grid.EmbeddedNavigator.TextLocation")));
            this.grid.EmbeddedNavigator.TextStringFormat = resources.GetString("grid.EmbeddedNavigator.TextStringFormat");
            this.grid.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("grid.EmbeddedNavigator.ToolTipIconType")));
            this.grid.ExternalRepository = this.mPersistentRepository;
            gridLevelNode1.LevelTemplate = this.channelView;
            this.grid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.grid.MainView = this.mainView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit2,
            this.repositoryItemComboBox1});
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.mainView,
            this.channelView});
            this.grid.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(this.grid_ViewRegistered);
            this.grid.ViewRemoved += new DevExpress.XtraGrid.ViewOperationEventHandler(this.grid_ViewRemoved);
            // 
            // channelView
            // 
            this.channelView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colProc,
            this.colShortName,
            this.colChannelType,
            this.colMaxSignals,
            this.colTimebase});
            this.channelView.DetailHeight = 1000;
            this.channelView.GridControl = this.grid;
            this.channelView.IndicatorWidth = 32;
            this.channelView.Name = "channelView";
            this.channelView.OptionsBehavior.AutoPopulateColumns = false;
            this.channelView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.channelView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.channelView.OptionsCustomization.AllowFilter = false;
            this.channelView.OptionsCustomization.AllowSort = false;
            this.channelView.OptionsDetail.SmartDetailHeight = true;
            this.channelView.OptionsMenu.EnableColumnMenu = false;
            this.channelView.OptionsMenu.EnableFooterMenu = false;
            this.channelView.OptionsMenu.EnableGroupPanelMenu = false;
            this.channelView.OptionsNavigation.AutoMoveRowFocus = false;
            this.channelView.OptionsNavigation.EnterMoveNextColumn = true;
            this.channelView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.channelView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.channelView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.channelView.OptionsView.ShowGroupPanel = false;
            this.channelView.SynchronizeClones = false;
            this.channelView.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
            this.channelView.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.channelView_InitNewRow);
            this.channelView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.channelView_KeyDown);
            this.channelView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.channelView_MouseDown);
            this.channelView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.channelView_MouseMove);
            this.channelView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.channelView_ValidatingEditor);
            this.channelView.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.channelView_InvalidValueException);
            // 
            // colProc
            // 
            resources.ApplyResources(this.colProc, "colProc");
            this.colProc.FieldName = "FullName";
            this.colProc.Name = "colProc";
            this.colProc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colProc.OptionsColumn.ShowInCustomizationForm = false;
            this.colProc.OptionsFilter.AllowFilter = false;
            // 
            // colShortName
            // 
            resources.ApplyResources(this.colShortName, "colShortName");
            this.colShortName.ColumnEdit = this.repText2;
            this.colShortName.FieldName = "ShortName";
            this.colShortName.Name = "colShortName";
            // 
            // repText2
            // 
            resources.ApplyResources(this.repText2, "repText2");
            this.repText2.Mask.EditMask = resources.GetString("repText2.Mask.EditMask");
            this.repText2.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repText2.Mask.IgnoreMaskBlank")));
            this.repText2.Mask.SaveLiteral = ((bool)(resources.GetObject("repText2.Mask.SaveLiteral")));
            this.repText2.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repText2.Mask.ShowPlaceHolders")));
            this.repText2.MaxLength = 2;
            this.repText2.Name = "repText2";
            // 
            // colChannelType
            // 
            resources.ApplyResources(this.colChannelType, "colChannelType");
            this.colChannelType.ColumnEdit = this.repositoryItemComboBox1;
            this.colChannelType.FieldName = "ChannelTypeAsString";
            this.colChannelType.Name = "colChannelType";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Items.AddRange(new object[] {
            resources.GetString("repositoryItemComboBox1.Items"),
            resources.GetString("repositoryItemComboBox1.Items1")});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
            // 
            // colMaxSignals
            // 
            resources.ApplyResources(this.colMaxSignals, "colMaxSignals");
            this.colMaxSignals.ColumnEdit = this.spMaxSignals;
            this.colMaxSignals.FieldName = "MaxSignals";
            this.colMaxSignals.Name = "colMaxSignals";
            // 
            // spMaxSignals
            // 
            resources.ApplyResources(this.spMaxSignals, "spMaxSignals");
            this.spMaxSignals.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spMaxSignals.Mask.EditMask = resources.GetString("spMaxSignals.Mask.EditMask");
            this.spMaxSignals.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spMaxSignals.Mask.IgnoreMaskBlank")));
            this.spMaxSignals.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spMaxSignals.Mask.MaskType")));
            this.spMaxSignals.Mask.SaveLiteral = ((bool)(resources.GetObject("spMaxSignals.Mask.SaveLiteral")));
            this.spMaxSignals.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spMaxSignals.Mask.ShowPlaceHolders")));
            this.spMaxSignals.MaxValue = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.spMaxSignals.Name = "spMaxSignals";
            // 
            // colTimebase
            // 
            resources.ApplyResources(this.colTimebase, "colTimebase");
            this.colTimebase.ColumnEdit = this.repositoryItemSpinEdit2;
            this.colTimebase.FieldName = "Timebase";
            this.colTimebase.Name = "colTimebase";
            // 
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit2.IsFloatValue = false;
            this.repositoryItemSpinEdit2.Mask.EditMask = resources.GetString("repositoryItemSpinEdit2.Mask.EditMask");
            this.repositoryItemSpinEdit2.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            // 
            // mPersistentRepository
            // 
            this.mPersistentRepository.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.spMaxSignals,
            this.repTextReadonly,
            this.repText6,
            this.repText4,
            this.repText2});
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
            this.repositoryItemTextEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral")));
            this.repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repTextReadonly
            // 
            resources.ApplyResources(this.repTextReadonly, "repTextReadonly");
            this.repTextReadonly.Mask.EditMask = resources.GetString("repTextReadonly.Mask.EditMask");
            this.repTextReadonly.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repTextReadonly.Mask.IgnoreMaskBlank")));
            this.repTextReadonly.Mask.SaveLiteral = ((bool)(resources.GetObject("repTextReadonly.Mask.SaveLiteral")));
            this.repTextReadonly.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repTextReadonly.Mask.ShowPlaceHolders")));
            this.repTextReadonly.Name = "repTextReadonly";
            this.repTextReadonly.ReadOnly = true;
            // 
            // repText6
            // 
            resources.ApplyResources(this.repText6, "repText6");
            this.repText6.Mask.EditMask = resources.GetString("repText6.Mask.EditMask");
            this.repText6.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repText6.Mask.IgnoreMaskBlank")));
            this.repText6.Mask.SaveLiteral = ((bool)(resources.GetObject("repText6.Mask.SaveLiteral")));
            this.repText6.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repText6.Mask.ShowPlaceHolders")));
            this.repText6.MaxLength = 6;
            this.repText6.Name = "repText6";
            // 
            // repText4
            // 
            resources.ApplyResources(this.repText4, "repText4");
            this.repText4.Mask.EditMask = resources.GetString("repText4.Mask.EditMask");
            this.repText4.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repText4.Mask.IgnoreMaskBlank")));
            this.repText4.Mask.SaveLiteral = ((bool)(resources.GetObject("repText4.Mask.SaveLiteral")));
            this.repText4.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repText4.Mask.ShowPlaceHolders")));
            this.repText4.MaxLength = 4;
            this.repText4.Name = "repText4";
            // 
            // mainView
            // 
            this.mainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colLink,
            this.colOwnName,
            this.colPartnerName,
            this.colSoftVer});
            this.mainView.DetailHeight = 1000;
            this.mainView.GridControl = this.grid;
            this.mainView.IndicatorWidth = 16;
            this.mainView.Name = "mainView";
            this.mainView.OptionsBehavior.AutoPopulateColumns = false;
            this.mainView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.mainView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.mainView.OptionsCustomization.AllowFilter = false;
            this.mainView.OptionsDetail.AllowExpandEmptyDetails = true;
            this.mainView.OptionsDetail.ShowDetailTabs = false;
            this.mainView.OptionsDetail.SmartDetailExpandButtonMode = DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.CheckAllDetails;
            this.mainView.OptionsMenu.EnableColumnMenu = false;
            this.mainView.OptionsMenu.EnableFooterMenu = false;
            this.mainView.OptionsMenu.EnableGroupPanelMenu = false;
            this.mainView.OptionsNavigation.AutoMoveRowFocus = false;
            this.mainView.OptionsNavigation.EnterMoveNextColumn = true;
            this.mainView.OptionsPrint.AutoWidth = false;
            this.mainView.OptionsPrint.ExpandAllGroups = false;
            this.mainView.OptionsPrint.PrintFooter = false;
            this.mainView.OptionsPrint.PrintGroupFooter = false;
            this.mainView.OptionsPrint.PrintHeader = false;
            this.mainView.OptionsPrint.PrintHorzLines = false;
            this.mainView.OptionsPrint.PrintVertLines = false;
            this.mainView.OptionsView.RowAutoHeight = true;
            this.mainView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.mainView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.mainView.OptionsView.ShowGroupPanel = false;
            this.mainView.SynchronizeClones = false;
            this.mainView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.view_CustomDrawRowIndicator);
            this.mainView.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.mainView_MasterRowEmpty);
            this.mainView.MasterRowGetLevelDefaultView += new DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventHandler(this.mainView_MasterRowGetLevelDefaultView);
            this.mainView.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.mainView_MasterRowGetChildList);
            this.mainView.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.mainView_MasterRowGetRelationName);
            this.mainView.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.mainView_MasterRowGetRelationCount);
            // 
            // colLink
            // 
            resources.ApplyResources(this.colLink, "colLink");
            this.colLink.ColumnEdit = this.repTextReadonly;
            this.colLink.FieldName = "FullName";
            this.colLink.Name = "colLink";
            this.colLink.OptionsColumn.AllowEdit = false;
            this.colLink.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colLink.OptionsColumn.ReadOnly = true;
            this.colLink.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colOwnName
            // 
            resources.ApplyResources(this.colOwnName, "colOwnName");
            this.colOwnName.ColumnEdit = this.repText6;
            this.colOwnName.FieldName = "OwnName";
            this.colOwnName.Name = "colOwnName";
            // 
            // colPartnerName
            // 
            resources.ApplyResources(this.colPartnerName, "colPartnerName");
            this.colPartnerName.ColumnEdit = this.repText6;
            this.colPartnerName.FieldName = "PartnerName";
            this.colPartnerName.Name = "colPartnerName";
            // 
            // colSoftVer
            // 
            resources.ApplyResources(this.colSoftVer, "colSoftVer");
            this.colSoftVer.ColumnEdit = this.repText4;
            this.colSoftVer.FieldName = "SoftwareVersion";
            this.colSoftVer.Name = "colSoftVer";
            // 
            // sdRequestControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupProp);
            this.Controls.Add(this.grid);
            this.Name = "SimadynRequestControl";
            this.groupProp.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repText2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxSignals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTextReadonly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repText6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repText4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainView)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion //Component Designer Code

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);			
        }

        #region Module Interface

        // returns whether this page is used for the SD variant
        public bool ioma 
        {
            // Fixed at construction; no setter exists.
            get { return this.useSD; }
        }

        //===========================================================================================
        public void iomb()
        {
            // Only marks the channel list as changed. The module receives it on the next iomay.
            forceConfigSave = true;
        }

        //===========================================================================================
        public virtual void iomay()
        {
            // The order matters. Settings are copied first, then the focused grid editor is closed
            // and its row committed, so a half-typed cell reaches the channel objects before iopv
            // passes the list. Link-device changes are reported last. The address book fields are
            // copied only when useSD is false.
            qualelia.IoConfiguration.SimadynSettings sdc = currentConfig.ioca;
            // upload the settings from control to config
            if (!useSD)
            {
                sdc.AddressbookPath = tbPath.Text;
                sdc.AddressbookUserName = tbUserName.Text;
                sdc.AddressbookPassword = passEditor.Password;
            }
            // spTimeout has a minimum of 1, so the stored timeout is at least 1 after a save.
            sdc.Timeout =             Convert.ToInt32(spTimeout.Value);
            sdc.AutoDisableSignals =  ckIgnore.Checked;
            sdc.EnableLinkReconnectDetection = ckLinkReconnect.Checked;
            sdc.EnableBgtRestartDetection = ckBgtRestart.Checked;
            sdc.UseAlternativeChannel = ckUseAlternativeChannel.Checked;

            // end any editing in the grid control
            GridView focusedView = ebu();
            if (focusedView != null)
            {
                focusedView.CloseEditor();
                focusedView.UpdateCurrentRow();
            }

            // pass the channel list to the module if anything was changed
			if (forceConfigSave)
				iopv();
            // inform the module of changed link devices
            UpdateModuleDeviceInfo();
        }
        
        //===========================================================================================
        // import all the relevant config data from Configuration
        public virtual void iomax(object sender, object e)
        {
            // only the first time: enable path autocompletion
            if (initial)
            {
                // Autocompletion of file-system directories is attached only for the variant that
                // shows the path, and only when iomjp.ape exists and its iomht() returns true.
                // initial is cleared either way, so the setup is never retried.
                if (!useSD && iomjp.ape != null && iomjp.ape.iomht())
                    WindowsAPI.SHAutoComplete(tbPath.Handle, SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
                initial = false;
            }
            // now import the settings to our control
            forceConfigSave = false;
            // forceConfigSave has already been cleared at this point, even when the same
            // configuration object comes back and the method returns early without touching the
            // controls.
            iocbcj module = sender as iocbcj; 

            // only do the rest if the config has changed
            if (currentConfig == module)
                return;

            currentConfig = module;
            // import all settings
            qualelia.IoConfiguration.SimadynSettings sdc = currentConfig.ioca;
            if (!useSD)
            {
                tbPath.Text = sdc.AddressbookPath;
                tbUserName.Text = sdc.AddressbookUserName;
                passEditor.Password = sdc.AddressbookPassword;
            }
            spTimeout.Value = sdc.Timeout;
            ckIgnore.Checked = sdc.AutoDisableSignals;
            ckLinkReconnect.Checked = sdc.EnableLinkReconnectDetection;
            ckBgtRestart.Checked = sdc.EnableBgtRestartDetection;
            ckUseAlternativeChannel.Checked = sdc.UseAlternativeChannel;
            if (useSD)
            {
                // The module's ioiv(false) is asked first, and when it returns true the freshly
                // imported channel list is passed to the module at once.
                if (iomus.ioma.ioiv(false))
                    iopv();
            }
            else
            {
                if (iomur.ioma.ioiv(false))
                    iopv();
            }
            
            // make the grid control contain the right content
            iopw();
            // save the device settings again
            UpdateConfigDeviceInfo();
        }

        /// <summary>
        /// Takes a snapshot per link. UpdateModuleDeviceInfo then reports only the differences that
        /// arise after this import.
        /// </summary>
        private void UpdateConfigDeviceInfo()
        {
            for (int i = 0; i < knownLinkDevices.Length; ++i)
                knownLinkDevices[i] = currentConfig.ioca(i);
        }

        // inform the module of links that appeared or disappeared
        private void UpdateModuleDeviceInfo()
        {
            // For each of the eight links whose current state differs from the stored flag, the
            // flag is flipped, and if the link object is non-null its iocax is passed to
            // iomjp.ape.iomcj. For example, if entry 3 was stored false and link 3 now yields
            // true, the entry becomes true and iomcj runs once. A second call finds no difference
            // and does nothing. A link that became null only updates its flag.
            for (int i = 0; i < knownLinkDevices.Length; ++i)
            {
                if (knownLinkDevices[i] != currentConfig.ioca(i))
                {
                    knownLinkDevices[i] = !knownLinkDevices[i];
                    ioczp dev = currentConfig.ioca(i);
                    if (dev != null)
                        iomjp.ape.iomcj(((iocarf)dev).iocax, true);
                }
            }
        }

        #endregion //Module Interface

        #region client code

        // open the log file
        protected virtual void iops(object sender, EventArgs e)
        {
            // Wired to btLog. It passes a path with a placeholder and a file name to iomhy.
            iomjp.ape.iomhy("%serverpath%Log", "sdLog.txt");
        }

        // test access to the address book path
        private void btTestPath_Click(object sender, EventArgs e)
        {
            // Uses the text boxes and the password editor as they are, not the saved settings, so
            // a path can be tested before iomay stores it.
            iomjp.ape.iomhz(tbPath.Text, tbUserName.Text, passEditor.Password, false);
        }

        //----------------------------------------------------------------------
        // automatically make a connection with Simadyn and assign all channels

        private void btAutoDetect_Click(object sender, EventArgs e)
        {
            AutoDetectSimadyn();
        }

        //create adressbook button event
        private void btCreateAdr_Click(object sender, EventArgs e)
        {
            iopt();
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            iopu();
        }

        // the links which are in use
        protected List<int> GetWantedLinks()
        {
            // Returns link indexes 0 to 7, in ascending order, whose link object exists and whose
            // ioch is set. For example, links 0 and 2 in use give [0, 2].
            List<int> wantedLinks = new List<int>(8);
            for (int i = 0; i < 8; ++i)
            {
                ioczp link = currentConfig.ioca(i);
                if (link != null && link.ioch)
                    wantedLinks.Add(i);
            }
            return wantedLinks;
        }

        // detect links and channels of the connected system and take them over into the configuration
		protected void AutoDetectSimadyn() 
		{
            // Saves the UI first so the detection sees the current settings.
            iomay();

            // During the iomhk call the Timeout field carries a bitmask of wanted links. Links 0
            // and 2 give 1 | 4 = 5. The real timeout is put back right after the call.
            int timeout = currentConfig.ioca.Timeout;
            currentConfig.ioca.Timeout = 0;
            qualelia.IoConfiguration.CSDChannelDetection detection;
            // set bits to indicate which links we want to use
            foreach (int i in GetWantedLinks())
                currentConfig.ioca.Timeout |= 1 << i;
            // detect channels per link and fill some channel data
            detection = iomjp.ape.iomhk(currentConfig.ioca);
            // restore
            currentConfig.ioca.Timeout = timeout;
            // A null result leaves the configuration untouched apart from the restored timeout.
            if (detection == null) return; // error was already shown

			// update data that was changed
			for (int iv = 0; iv < linkVMs.Length; ++iv)
			{
				// Detection arrays are indexed by the link's ioih. A null entry keeps the partner
				// name or software version already in the link.
				ioczp link = (ioczp)linkVMs[iv].Link;
				int id = link.ioih;
				if (detection.PartnerName[id] != null)
					link.iocc = detection.PartnerName[id];
				if (detection.SoftwareVersion[id] != null)
					link.iocd = detection.SoftwareVersion[id];
			}

            // replace all channel information by detected one
            currentConfig.ioca(detection.Channels);

            // redo the grid
            iopw();

            // After the channel lists are replaced and the grid rebuilt, the module's ioiv(true)
            // runs and the new list is passed on.
            if (useSD)
            {
                iomus.ioma.ioiv(true);
            }
            else
            {
                iomur.ioma.ioiv(true);
            }
            iopv();  // (colors in main view)

            // display a warning if some of the links have too many channels
            for (int j = 0; j < detection.Channels.Length; ++j)
            {
                // One message box for each link index whose detected list has more than 50
                // channels. A link with exactly 50 gets no warning, but it is still excluded as a
                // move target in the context menu.
                if (detection.Channels[j] != null && detection.Channels[j].Count > 50)
                {
                    MessageBox.Show(this.ParentForm,
                        global::iomf.ioma("ErrTooManyChannelsOnLink", j), this.ParentForm.Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // update the stored device info
            UpdateModuleDeviceInfo();
		}

        // create the address book with a dialog
        protected virtual void iopt()
        {
            // iomw is called with one page name before the dialog and with another after it. The
            // casts to iocarg require currentConfig to be of that type.
            iomjp.ape.iomw("1628.htm");

            // Saves the UI, shows iomuf modally with the configuration's ioca and a flag saying
            // whether the interface type is CytaRio, then passes the channel list to the module.
            iomay();
            iomuf dialog = new iomuf(((iocarg)currentConfig).ioca,
                ((iocarg)currentConfig).iocb.InterfaceType == qualelia.IoConfiguration.PcInterfaceType.CytaRio);
            dialog.ShowDialog(this.ParentForm);
            iopv();

            iomjp.ape.iomw("1440.htm");
        }

        //----------------------------------------------------------------------
        // send the clear command

        protected virtual void iopu()
        {
            // Saves the UI, sends iomhl with the integer value of the configuration's iocb, runs
            // the module's ioiv(true) and passes the channel list on.
            iomay();
           
            iomjp.ape.iomhl((int)((iocarg)currentConfig).iocb, null, null);
            
            if (useSD)
            {
                iomus.ioma.ioiv(true);
            }
            else
            {
                iomur.ioma.ioiv(true);
            }
            iopv();
        }

		//====================================================================================================
		// pass the channel list to the module and refresh the module control
        protected virtual void iopv()
		{
			// pass the whole channel list to the module
			if (useSD)
				iomus.ioma.ioca(currentConfig);
			else
				iomur.ioma.ioca(currentConfig);
            // After the list is passed, the static iomui.iome flag is set and the control
            // registered as SDRequestModuleControl, if it is an iomum, gets iomb. Invalidating the
            // grid reruns view_CustomDrawCell, so the cell colours follow the new connection
            // lookups.
            iomui.iome = true;
            iomum view = iomjp.ape.iomt["SDRequestModuleControl"] as iomum;
            if (view != null)
                view.iomb();

			// and redraw to settle colors from assigned conn status
			grid.Invalidate();
		}

		//====================================================================================================
		// re-initialize the grid contents from the module's channel list
		// this method makes a new data structure and assigns it
		protected virtual void iopw()
		{
		    // Only non-null links get a row, in index order, so positions can differ from link
		    // indexes. With links 0 and 3 configured, linkVMs[1] wraps link 3's object. Every
		    // master row is then expanded so its channel detail view exists.
		    List<qualelia.Client.IoManager.Simadyn.SDLinkVM> sdlinks = new List<qualelia.Client.IoManager.Simadyn.SDLinkVM>();
            for (int i = 0; i < 8; ++i)
			{
				ioczp linkCollection = currentConfig.ioca(i);
				if (linkCollection != null)
					sdlinks.Add(new qualelia.Client.IoManager.Simadyn.SDLinkVM(linkCollection));
			}
		    linkVMs = sdlinks.ToArray();
			grid.DataSource = linkVMs;
			for(int i = 0; i < linkVMs.Length; ++i)
				mainView.SetMasterRowExpanded(i, true);
		}

		#endregion //client code

        #region GridView methods

		//====================================================================================================
        // the rest is just DevExpress stuff

        //----------------------------------------------------------------------
        // code to line-number all rows in the grid

        private void grid_ViewRegistered(object sender, ViewOperationEventArgs e)
        {
            // Hooks numbering, colouring, dirty tracking and edit gating on every GridView the
            // grid registers, detail views included.
            GridView view = e.View as GridView;
            if (view == null)
                return;

            view.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.view_CustomDrawRowIndicator);
            view.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.view_CellValueChanged); 
            view.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.view_CustomDrawCell);
            view.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.view_ShowingEditor);
        }

        private void grid_ViewRemoved(object sender, ViewOperationEventArgs e)
        {
            // Mirror of grid_ViewRegistered, so views the grid drops no longer call into this
            // control.
            GridView view = e.View as GridView;
            if (view == null)
                return;

            view.CustomDrawRowIndicator -= new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.view_CustomDrawRowIndicator);
            view.CellValueChanged -= new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.view_CellValueChanged); 
            view.CustomDrawCell -= new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.view_CustomDrawCell);
            view.ShowingEditor -= new System.ComponentModel.CancelEventHandler(this.view_ShowingEditor);
        }

        //--------------------------------------------------------------------------
		private void mainView_MasterRowEmpty(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventArgs e)
		{
			// Negative handles are reported empty. Otherwise a link counts as empty when its
			// channel list in the configuration has no entries.
			if (e.RowHandle < 0 || e.RowHandle > linkVMs.Length)
			{
				e.IsEmpty = true;
				return;
			}

			e.IsEmpty = (currentConfig.iocb[linkVMs[e.RowHandle].Link.ioih].Count == 0);
		}

		private void mainView_MasterRowGetChildList(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventArgs e)
		{
			if (e.RowHandle < 0 || e.RowHandle > linkVMs.Length)
			{
				e.ChildList = null;
				return;
			}

			// The wrapper type matters: moveMenuItem_Click casts a detail view's DataSource back
			// to SimadynLinkChannelList.
			e.ChildList = new SimadynLinkChannelList(currentConfig.iocb[linkVMs[e.RowHandle].Link.ioih]);
		}

		private void mainView_MasterRowGetLevelDefaultView(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventArgs e)
		{
			// Every link row uses channelView as the template for its detail.
			e.DefaultView = channelView;
		}

		private void mainView_MasterRowGetRelationCount(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventArgs e)
		{
			// Each link row has exactly one detail relation, the channel list.
			e.RelationCount = 1;
		}

		private void mainView_MasterRowGetRelationName(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventArgs e)
		{
			e.RelationName = "Channels";
		}

        // paint row numbers
        private void view_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            // no need to redraw a line if it doesn't have to be updated
            RectangleF rec = e.Graphics.ClipBounds;
            // Cheap early exit for indicators outside the area being repainted.
            if (!rec.IntersectsWith(e.Bounds))
                return;
            
            GridView view = sender as GridView;
            // Negative handles are headers and group rows, which get no number.
            if (e.RowHandle < 0 || view == null) return; // exclude header
            if (view.IsNewItemRow(e.RowHandle)) return;  // this row - do not draw any line number
            
            // Clearing the default text and image makes DrawObject paint only the indicator
            // background.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject( e.Info );
            // Detail views always get a number, while mainView rows get one only when their
            // indicator is under 50 px high. The number is the zero-based row handle,
            // right-aligned with a 4 px right margin and a 2 px top offset, so the first row shows
            // 0.
            if (view != mainView || e.Bounds.Height < 50)
            {
                // manually code the drawing of the line numbers - somehow the grid
                // does not always take care of it for deeper nested levels
                if (sf == null)
                {
                    sf = new StringFormat();
                    sf.Alignment = StringAlignment.Far;
                }
                RectangleF rectangle = new RectangleF
                    (
                      e.Bounds.Left, e.Bounds.Top + 2,
                      e.Bounds.Width - 4, e.Bounds.Height
                   );
                e.Graphics.DrawString( e.RowHandle.ToString(), e.Appearance.Font,
                    e.Appearance.GetForeBrush( e.Cache ), rectangle, sf );
            }
            // Marked handled so the grid does not paint its own indicator over this one.
            e.Handled = true;
        }

        // different colors for the cells in the channel grid list depending on conn status
        private void view_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null) return;
            if (view.IsNewItemRow(e.RowHandle)) return;  // this row

            // Only channel rows are custom drawn. Link rows in mainView return here and keep the
            // default look.
            CSDChannel cdev = view.GetRow(e.RowHandle) as CSDChannel;
            if (cdev == null)
                return;

            // Grown by 1 px on each side so the fill also covers the cell's grid lines.
            Rectangle b = e.Bounds;
            b.X -= 1;
            b.Y -= 1;
            b.Width += 2;
            b.Height += 2;
            
            // the timebase is not relevant for TDC channels, so gray it out
            if (cdev.ChannelType == CSDCChannelType.TDCChannel && e.Column.FieldName == colTimebase.FieldName)
            {
                e.Graphics.FillRectangle(grayBrush, b);
                e.Handled = true;
            }
            else
            {
                // The focused row of a focused or editing view keeps the default painting so the
                // editor shows. Other channel cells are looked up by FullName in the selected
                // module: yellow when no connection is found, white otherwise, with black text.
                if (view.FocusedRowHandle != e.RowHandle || (!view.IsFocusedView && !view.IsEditing)) // if not selected cell (so editbox is drawn, which stays white)
                {
                    iocbcb connection;
                    if (useSD)
                        connection = iomus.ioma.ioca(cdev.FullName, false);
                    else
                        connection = iomur.ioma.ioca(cdev.FullName, false);
                    e.Graphics.FillRectangle(connection == null ? yellowBrush : redBrush, b);
                    e.Appearance.ForeColor = Color.Black;
                    e.Appearance.DrawString(e.Cache, e.DisplayText, e.Bounds);
                    e.Handled = true;
                }
            }
        }

        // changed names mark the channel list as modified
        private void view_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Only FullName and ShortName edits set the dirty flag. Changes to type, max signals
            // or timebase do not set it on their own.
            if (e.Column.FieldName == colShortName.FieldName || e.Column.FieldName == colProc.FieldName)
            {
                forceConfigSave = true;
            }
        }

        /// <summary>
        /// Takes the first view that is zoomed, focused or editing, and falls back to mainView.
        /// iomay and DeleteFocusedRow use it, so both act on the view the user is working in.
        /// </summary>
        public GridView ebu()
        {
            foreach (GridView v in this.grid.Views)
            {
                if (v.IsZoomedView || v.IsFocusedView || v.IsEditing)
                    return v;
            }
            return this.mainView;
        }

        // what can be edited?
        private void view_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;

            // Proc and ShortName are always editable. The checks below apply only to channel type
            // and timebase.
            if (view.FocusedColumn == colProc || view.FocusedColumn == colShortName)
                return;
            // get the data row we are manipulating
            CSDChannel dev = view.GetRow(view.FocusedRowHandle) as CSDChannel;
            if (dev == null)
                return;

            // can we change the channel type? only on special links
            if (view.FocusedColumn.FieldName == colChannelType.FieldName)
            {
                // The channel type can be edited only when the parent link object is an ioczt. If
                // the parent row is not an SDLinkVM, editing is allowed.
                qualelia.Client.IoManager.Simadyn.SDLinkVM link = view.ParentView.GetRow(view.SourceRowHandle) as qualelia.Client.IoManager.Simadyn.SDLinkVM;
                e.Cancel = (link != null && !(link.Link is ioczt));
                return;
            }
            // don't bother editing the timebase for TDC channels, it is IRRELEVANT
            if (view.FocusedColumn.FieldName == colTimebase.FieldName)
                e.Cancel = (dev.ChannelType == CSDCChannelType.TDCChannel);
        }

        private void channelView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // Only ShortName is checked. Every channel of every link is compared
            // case-insensitively, skipping the row being edited, so "a1" is rejected when another
            // channel already has "A1".
            e.Valid = true;
            GridView view = sender as GridView;
            if (view == null)
                return;

            // get the data row we are manipulating
            if (view.FocusedColumn.FieldName != colShortName.FieldName)
                return;

            // we have to verify that the shortname is not in use by other channel
            CSDChannel csd = view.GetRow(view.FocusedRowHandle) as CSDChannel;
            string shortName = e.Value as string;
            for (int i = 0; i < currentConfig.iocb.Length; ++i )
                foreach (CSDChannel v in currentConfig.iocb[i])
                {
                    if (v != csd && string.Compare(v.ShortName, shortName, true) == 0)
                    {
                        e.ErrorText = global::iomf.ioma("ErrDuplicateShortName", v.ShortName, v.FullName);
                        e.Valid = false;
                        return;
                    }
                }
        }

        // the combobox for the channel type
        private void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {
            // Closing the editor first writes the chosen type into the row, so ChannelType below
            // already holds the new value.
            GridView view = grid.FocusedView as GridView;
            view.CloseEditor();

            // get the data row we are manipulating
            CSDChannel dev = view.GetRow(view.FocusedRowHandle) as CSDChannel;
            if (dev == null)
                return;

            // spMaxSignals is one shared editor, so its MaxValue applies to every channel row in
            // every view. Switching to TDC raises the limit to 128 and changes a value of exactly
            // 32 to 128. Switching away clamps values above 32 (for example 100) to 32 before
            // lowering the limit.
            if (dev.ChannelType == CSDCChannelType.TDCChannel)
            {
                spMaxSignals.MaxValue = 128;
                if (dev.MaxSignals == 32)   // previous default
                {
                    dev.MaxSignals = 128;
                    view.UpdateCurrentRow();
                }
            }
            else
            {
                if (dev.MaxSignals > 32)       
                {
                    dev.MaxSignals = 32;
                    view.UpdateCurrentRow();
                }
                spMaxSignals.MaxValue = 32;
            }
        }

        // create a brand new channel, and give it a little name
        private void channelView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            // New rows get a short name that no existing channel uses yet.
            CSDChannel dev = (sender as GridView).GetRow(e.RowHandle) as CSDChannel;
            dev.ShortName = MakeNewUniqueShortChannelName();
        }

        // collect all names and take a not existing one
        // so we start from A0 and jump to A1, A2 etc.
        private string MakeNewUniqueShortChannelName()
        {
            // Tries up to 260 names, with the letter taken from i/10 and the digit from i%10. For
            // example, i = 27 gives "C7". The check is case-sensitive, unlike the validator. If
            // all 260 names exist, the last candidate "Z9" is returned anyway.
            string name = "";
            for (int i = 0; i < 26 * 10; ++i)
            {
                name = ((char)('A' + (i/10))).ToString();
                name += (i%10).ToString();
                // does this one exist?
                bool exists = false;
                for (int link = 0; link < currentConfig.iocb.Length && !exists; ++link)
                    foreach (CSDChannel dev in currentConfig.iocb[link])
                    {
                        if (dev.ShortName == name)
                        {
                            exists = true;
                            break;
                        }
                    }
                if (!exists) break;  // name !
            }
            return name;
        }

        private void channelView_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
        }

		//====================================================================================================
		// Right-Click-menu on the grid that allows you to delete rows - and change links:

        private void channelView_MouseDown(object sender, MouseEventArgs e)
        {
            // On the NEW line: if we left-click it but didn't hit it, commit and reset current row
            GridView view = sender as GridView;
            // When the view has a new-item row and the click hits a row editor, the editor is
            // closed and the row committed.
            if (view.OptionsView.NewItemRowPosition != NewItemRowPosition.None)     // not the case when the grid is tiny (it sometimes pops up then)
            {
                if (view.CalcHitInfo(e.X, e.Y).HitTest == GridHitTest.RowEdit)  
                {
                    view.CloseEditor();
                    view.UpdateCurrentRow();
                }
            }

            // Right click event for channels in all detail views:

            if (linkVMs == null || linkVMs.Length < 1)
                return;

            // The context menu is built only for right clicks on data rows of detail views while
            // at least one link exists.
            if (e.Button != MouseButtons.Right) return;

            GridHitInfo info = view.CalcHitInfo( new Point(e.X, e.Y) );
            if (!info.InRow) return;
            // must be in a channel list:
            if (!view.IsDetailView) return;      // this is the detailview then (should be always the case)
            
            // set the focus to the row we clicked (right click does not automatically do so!)
            if (!view.IsFocusedView) view.Focus();
            // A right click does not move focus by itself. Focusing the clicked row makes the
            // later delete command act on it through ebu.
            view.FocusedRowHandle = info.RowHandle;

            CSDChannel ch = view.GetRow(info.RowHandle) as CSDChannel;
            if (ch == null)
            {
                return;
            }

            contextMenu.Items.Clear();

            // create commands for all links
            if (linkVMs.Length > 1)
            {
                // Move targets are offered only with more than one link. A target must have ioch
                // set, fewer than 50 channels, a detail view other than the clicked one, and, for
                // TDC channels, an ioczt link. The Tag stores the position in linkVMs, not the
                // link's ioih.
                for (int i = 0; i < linkVMs.Length; ++i)
                {
                    // don't show an item for unused links
                    // or the link of the selected row
                    // and don't show a link if it has 50 channels
                    if (linkVMs[i].Link.ioch && currentConfig.iocb[linkVMs[i].Link.ioih].Count < 50
                        && this.mainView.GetDetailView(i, 0) != view)
                    {
                        // TDC channels only on special links
                        if (ch.ChannelType != CSDCChannelType.TDCChannel || linkVMs[i].Link is ioczt)
                        {
                            System.Windows.Forms.ToolStripMenuItem item;
                                item = new ToolStripMenuItem(
                                    global::iomf.ioma("StrMoveProcToLink", linkVMs[i].FullName), 
                                    null, this.moveMenuItem_Click);
                            item.Tag = new MoveChannelInfo(view, info.RowHandle, i);
                            contextMenu.Items.Add(item);
                        }
                    }
                }
            }
            // A separator is added only when move items exist. The delete item is added in every
            // case.
            if (contextMenu.Items.Count > 0)
                contextMenu.Items.Add("-");
            // and a delete command:
            {
                ToolStripMenuItem item = new ToolStripMenuItem(
                    global::iomf.ioma("delete"), IOManagerResources.iomatd, this.DeleteFocusedRow);
                contextMenu.Items.Add(item);
            }
            
            contextMenu.Show(grid.PointToScreen(new Point(e.X, e.Y)));
		}

        /// <summary>
        /// Captures the clicked view, row handle and target position in linkVMs when the menu
        /// opens, for use when an item is clicked.
        /// </summary>
        private class MoveChannelInfo
        {
            public int rowHandle;
            public DevExpress.XtraGrid.Views.Grid.GridView grid;
            public int dest;
            public MoveChannelInfo(DevExpress.XtraGrid.Views.Grid.GridView g, int r, int d)
            {
                grid = g;
                rowHandle = r;
                dest = d;
            }
        }

        /// <summary>
        /// Sets the tooltip only over the Timebase column, and calls SetToolTip only when the text
        /// changes, which avoids resetting the tooltip on every mouse move.
        /// </summary>
        private void channelView_MouseMove(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null) return;

            // for the correct column, set appropriate tooltip text
            string s = "";
            GridHitInfo info = view.CalcHitInfo(new Point(e.X, e.Y));
            if (info.Column != null && info.Column.FieldName == "Timebase")
            {
                s = timebaseExplanationString;
            }
            // assign the tooltip text to the grid control
            if ( toolTip1.GetToolTip(grid) != s)
                toolTip1.SetToolTip(grid, s);
        }

		//====================================================================================================
		// move a channel to another link
        private void moveMenuItem_Click(object sender, System.EventArgs e)
        {
            // The channel is removed from its source view first, then added to the target. The
            // target is the link's detail view list when that view exists, otherwise the
            // configuration's list for that link directly. Failures in either step are swallowed.
            // If the target view's source is not a SimadynLinkChannelList, the method returns
            // without marking the list dirty.
            ToolStripMenuItem menuItem = sender as System.Windows.Forms.ToolStripMenuItem;
            if (menuItem == null)
                return;

            MoveChannelInfo data = menuItem.Tag as MoveChannelInfo;
            if (data == null)
                return;

            CSDChannel dev = data.grid.GetRow(data.rowHandle) as CSDChannel;
            if (dev == null)
                return;

            // remove from the source view
            try
            {
                data.grid.DeleteRow(data.rowHandle);
                data.grid.LayoutChanged();
            }
            catch (Exception)
            { }

            // and add to the destination
            GridView dest = this.mainView.GetDetailView(data.dest, 0) as GridView;
            if (dest != null)
            {
                SimadynLinkChannelList bl = dest.DataSource as SimadynLinkChannelList;
                if (bl == null)
                    return;
                try
                {
                    bl.Add(dev);
                    dest.LayoutChanged();
                }
                catch (Exception)
                { }
            }
            // destination view not created yet: add to the config directly
            else if (data.dest < linkVMs.Length)
            {
                currentConfig.iocb[linkVMs[data.dest].Link.ioih].Add(dev);
            }

            iomb();
            UpdateModuleDeviceInfo();
        }

        // the delete key removes the focused row
        private void channelView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Delete removes the row in the view that ebu picks, which is not necessarily the
            // sender.
            if (e.KeyCode == Keys.Delete)
            {
                DeleteFocusedRow(sender, e);
            }
        }

        /// <summary>
        /// Int32.MinValue is the grid's handle for "no row". The new-item row is never deleted, and
        /// a real deletion marks the channel list dirty for the next save.
        /// </summary>
        private void DeleteFocusedRow(object sender, EventArgs e)
        {
            GridView view = ebu();
            int rowHandle = view.FocusedRowHandle;
            if (rowHandle == Int32.MinValue) return;
            if (!view.IsNewItemRow(rowHandle))
            {
                view.DeleteRow(rowHandle);
                iomb();
            }
        }
        #endregion //GridView methods
    }
