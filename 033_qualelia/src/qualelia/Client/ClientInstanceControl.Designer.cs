namespace qualelia.Client
{
    public partial class ClientInstanceControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientInstanceControl));
            this.supportMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.smallImageList = new System.Windows.Forms.ImageList(this.components);
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.supportFilesMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMainMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.versionInfoMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.updateClientMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.channelsOverviewMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.statusMain = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusHd = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusHdUser = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusHdServer = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusHdDownload = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusPda = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusPdaUser = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusPdaServer = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusPdaDownload = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusPdaUpload = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuDSFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configToolbarMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutToolbarMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.datastoreToolbarMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDSFullClientTop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.digitalMetersMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDSFullClient = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDSNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.displayStyleMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDSFullScreenAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.configurationBar = new global::CustomToolStrip();
            this.selectServerButton = new System.Windows.Forms.ToolStripButton();
            this.selectHdServerButton = new System.Windows.Forms.ToolStripButton();
            this.ioManagerButton = new System.Windows.Forms.ToolStripButton();
            this.archiverButton = new System.Windows.Forms.ToolStripButton();
            this.startServerButton = new System.Windows.Forms.ToolStripButton();
            this.stopServerButton = new System.Windows.Forms.ToolStripButton();
            this.preferencesButton = new System.Windows.Forms.ToolStripButton();
            this.activeXBar = new global::CustomToolStrip();
            this.axSelectServerButton = new System.Windows.Forms.ToolStripButton();
            this.axSignalTreeButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.axSelectHdServerButton = new System.Windows.Forms.ToolStripButton();
            this.axHdSignalTreeButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.axOpenLayoutButton = new System.Windows.Forms.ToolStripButton();
            this.axSaveLayoutButton = new System.Windows.Forms.ToolStripButton();
            this.axDigitalMetersButton = new System.Windows.Forms.ToolStripButton();
            this.axShowTabsButton = new System.Windows.Forms.ToolStripButton();
            this.layoutsBar = new global::CustomToolStrip();
            this.layoutsComboButton = new System.Windows.Forms.ToolStripComboBox();
            this.manageLayoutButton = new System.Windows.Forms.ToolStripButton();
            this.startLayoutButton = new System.Windows.Forms.ToolStripButton();
            this.pauseLayoutButton = new System.Windows.Forms.ToolStripButton();
            this.dataStoreBar = new global::CustomToolStrip();
            this.startTriggerButton = new System.Windows.Forms.ToolStripButton();
            this.dataStoresComboButton = new System.Windows.Forms.ToolStripComboBox();
            this.stopTriggerButton = new System.Windows.Forms.ToolStripButton();
            this.watchWindowMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.printMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.eventlogMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.printSetupMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.archiverMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.configureMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.selectServerMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ioManagerMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.userManagementMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.serverAccessMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.startServerMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.stopServerMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.selectHdServerMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.preferencesMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.createShortcutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.menuBar = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.newMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.saveMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.layoutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.openLayoutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.loadLayoutFromServerMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLayoutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLayoutOnServerMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.manageLayoutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.importLayoutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.clearLayoutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.addViewMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.hideTabsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.hideTabBorderMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.signalTreeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.hdSignalTreeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.archiverStatusMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.languageMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.dictionaryMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.triggerCustomizeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.customizeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.custToolbarsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.custMenusMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.resetCustMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.showCustMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.bigImageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuFixedSize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuConfigureFixedSize = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBar.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.configurationBar.SuspendLayout();
            this.activeXBar.SuspendLayout();
            this.layoutsBar.SuspendLayout();
            this.dataStoreBar.SuspendLayout();
            this.menuBar.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // supportMenu
            // 
            this.supportMenu.Name = "supportMenu";
            this.supportMenu.Size = new System.Drawing.Size(215, 22);
            this.supportMenu.Text = "Menu.Support";
            this.supportMenu.Click += new System.EventHandler(this.OnSupportMenuClicked);
            // 
            // smallImageList
            // 
            this.smallImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.smallImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.smallImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // helpMenu
            // 
            this.helpMenu.Name = "helpMenu";
            this.helpMenu.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.helpMenu.Size = new System.Drawing.Size(215, 22);
            this.helpMenu.Text = "Menu.Help";
            this.helpMenu.Click += new System.EventHandler(this.OnHelpMenuClicked);
            // 
            // supportFilesMenu
            // 
            this.supportFilesMenu.Name = "supportFilesMenu";
            this.supportFilesMenu.Size = new System.Drawing.Size(215, 22);
            this.supportFilesMenu.Text = "Menu.GetFilesForSupport";
            this.supportFilesMenu.Click += new System.EventHandler(this.OnSupportFilesClicked);
            // 
            // helpMainMenu
            // 
            this.helpMainMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpMenu,
            this.supportMenu,
            this.supportFilesMenu,
            this.versionInfoMenu,
            this.updateClientMenu,
            this.channelsOverviewMenu,
            this.toolStripSeparator5,
            this.aboutMenu});
            this.helpMainMenu.Name = "helpMainMenu";
            this.helpMainMenu.Size = new System.Drawing.Size(78, 20);
            this.helpMainMenu.Text = "Menu.Help";
            this.helpMainMenu.DropDownOpening += new System.EventHandler(this.OnHelpMainMenuOpening);
            // 
            // versionInfoMenu
            // 
            this.versionInfoMenu.Name = "versionInfoMenu";
            this.versionInfoMenu.Size = new System.Drawing.Size(215, 22);
            this.versionInfoMenu.Text = "Menu.VersionInfo";
            this.versionInfoMenu.Click += new System.EventHandler(this.OnVersionInfoClicked);
            // 
            // updateClientMenu
            // 
            this.updateClientMenu.Name = "updateClientMenu";
            this.updateClientMenu.Size = new System.Drawing.Size(215, 22);
            this.updateClientMenu.Text = "Menu.UpdateClientVersion";
            this.updateClientMenu.Click += new System.EventHandler(this.OnUpdateClientClicked);
            // 
            // channelsOverviewMenu
            // 
            this.channelsOverviewMenu.Name = "channelsOverviewMenu";
            this.channelsOverviewMenu.Size = new System.Drawing.Size(215, 22);
            this.channelsOverviewMenu.Text = "Menu.ChannelsOverview";
            this.channelsOverviewMenu.Click += new System.EventHandler(this.OnChannelsOverviewClick);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(212, 6);
            // 
            // aboutMenu
            // 
            this.aboutMenu.Name = "aboutMenu";
            this.aboutMenu.Size = new System.Drawing.Size(215, 22);
            this.aboutMenu.Text = "Menu.About";
            this.aboutMenu.Click += new System.EventHandler(this.OnAboutMenuClicked);
            // 
            // statusBar
            // 
            this.statusBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusMain,
            this.statusHd,
            this.statusHdUser,
            this.statusHdServer,
            this.statusHdDownload,
            this.statusPda,
            this.statusPdaUser,
            this.statusPdaServer,
            this.statusPdaDownload,
            this.statusPdaUpload});
            this.statusBar.Location = new System.Drawing.Point(0, 530);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(894, 26);
            this.statusBar.TabIndex = 1;
            this.statusBar.Text = "statusStrip1";
            // 
            // statusMain
            // 
            this.statusMain.Name = "statusMain";
            this.statusMain.Size = new System.Drawing.Size(282, 21);
            this.statusMain.Spring = true;
            this.statusMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusHd
            // 
            this.statusHd.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.statusHd.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusHd.Image = global::qualelia.Client.Properties.Resources.ibaag;
            this.statusHd.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.statusHd.Name = "statusHd";
            this.statusHd.Size = new System.Drawing.Size(30, 21);
            this.statusHd.Text = ":";
            this.statusHd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // statusHdUser
            // 
            this.statusHdUser.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusHdUser.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.statusHdUser.Name = "statusHdUser";
            this.statusHdUser.Size = new System.Drawing.Size(41, 21);
            this.statusHdUser.Text = "admin";
            // 
            // statusHdServer
            // 
            this.statusHdServer.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusHdServer.Margin = new System.Windows.Forms.Padding(10, 3, 0, 2);
            this.statusHdServer.Name = "statusHdServer";
            this.statusHdServer.Size = new System.Drawing.Size(55, 21);
            this.statusHdServer.Text = "localhost";
            // 
            // statusHdDownload
            // 
            this.statusHdDownload.AutoSize = false;
            this.statusHdDownload.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusHdDownload.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.statusHdDownload.Name = "statusHdDownload";
            this.statusHdDownload.Size = new System.Drawing.Size(100, 21);
            this.statusHdDownload.Text = "0 KB/s";
            // 
            // statusPda
            // 
            this.statusPda.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.statusPda.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusPda.Image = global::qualelia.Client.Properties.Resources.ibaao;
            this.statusPda.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.statusPda.Name = "statusPda";
            this.statusPda.Size = new System.Drawing.Size(30, 21);
            this.statusPda.Text = ":";
            this.statusPda.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // statusPdaUser
            // 
            this.statusPdaUser.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusPdaUser.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusPdaUser.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.statusPdaUser.Name = "statusPdaUser";
            this.statusPdaUser.Size = new System.Drawing.Size(41, 21);
            this.statusPdaUser.Text = "admin";
            this.statusPdaUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusPdaServer
            // 
            this.statusPdaServer.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusPdaServer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusPdaServer.Margin = new System.Windows.Forms.Padding(10, 3, 0, 2);
            this.statusPdaServer.Name = "statusPdaServer";
            this.statusPdaServer.Size = new System.Drawing.Size(55, 21);
            this.statusPdaServer.Text = "localhost";
            this.statusPdaServer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusPdaDownload
            // 
            this.statusPdaDownload.AutoSize = false;
            this.statusPdaDownload.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusPdaDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusPdaDownload.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.statusPdaDownload.Name = "statusPdaDownload";
            this.statusPdaDownload.Size = new System.Drawing.Size(100, 21);
            this.statusPdaDownload.Text = "0 KB/s";
            this.statusPdaDownload.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusPdaUpload
            // 
            this.statusPdaUpload.AutoSize = false;
            this.statusPdaUpload.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusPdaUpload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusPdaUpload.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.statusPdaUpload.Name = "statusPdaUpload";
            this.statusPdaUpload.Size = new System.Drawing.Size(100, 21);
            this.statusPdaUpload.Text = "0 KB/s";
            this.statusPdaUpload.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // menuDSFullScreen
            // 
            this.menuDSFullScreen.Name = "menuDSFullScreen";
            this.menuDSFullScreen.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.F)));
            this.menuDSFullScreen.Size = new System.Drawing.Size(250, 22);
            this.menuDSFullScreen.Text = "Menu.FullScreen";
            this.menuDSFullScreen.Click += new System.EventHandler(this.OnDisplayStyle);
            // 
            // toolbarsMenu
            // 
            this.toolbarsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configToolbarMenu,
            this.layoutToolbarMenu,
            this.datastoreToolbarMenu});
            this.toolbarsMenu.Name = "toolbarsMenu";
            this.toolbarsMenu.Size = new System.Drawing.Size(238, 22);
            this.toolbarsMenu.Text = "Menu.Toolbars";
            this.toolbarsMenu.DropDownOpening += new System.EventHandler(this.OnToolbarsMenuOpening);
            // 
            // configToolbarMenu
            // 
            this.configToolbarMenu.CheckOnClick = true;
            this.configToolbarMenu.Name = "configToolbarMenu";
            this.configToolbarMenu.Size = new System.Drawing.Size(221, 22);
            this.configToolbarMenu.Text = "Menu.ConfigurationToolbar";
            this.configToolbarMenu.Click += new System.EventHandler(this.OnToolBarsMenuClicked);
            // 
            // layoutToolbarMenu
            // 
            this.layoutToolbarMenu.CheckOnClick = true;
            this.layoutToolbarMenu.Name = "layoutToolbarMenu";
            this.layoutToolbarMenu.Size = new System.Drawing.Size(221, 22);
            this.layoutToolbarMenu.Text = "Menu.LayoutToolbar";
            this.layoutToolbarMenu.Click += new System.EventHandler(this.OnToolBarsMenuClicked);
            // 
            // datastoreToolbarMenu
            // 
            this.datastoreToolbarMenu.CheckOnClick = true;
            this.datastoreToolbarMenu.Name = "datastoreToolbarMenu";
            this.datastoreToolbarMenu.Size = new System.Drawing.Size(221, 22);
            this.datastoreToolbarMenu.Text = "Menu.ArchiverToolbar";
            this.datastoreToolbarMenu.Click += new System.EventHandler(this.OnToolBarsMenuClicked);
            // 
            // menuDSFullClientTop
            // 
            this.menuDSFullClientTop.Name = "menuDSFullClientTop";
            this.menuDSFullClientTop.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.T)));
            this.menuDSFullClientTop.Size = new System.Drawing.Size(250, 22);
            this.menuDSFullClientTop.Text = "Menu.FullClientTop";
            this.menuDSFullClientTop.Click += new System.EventHandler(this.OnDisplayStyle);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(235, 6);
            // 
            // digitalMetersMenu
            // 
            this.digitalMetersMenu.CheckOnClick = true;
            this.digitalMetersMenu.Name = "digitalMetersMenu";
            this.digitalMetersMenu.Size = new System.Drawing.Size(238, 22);
            this.digitalMetersMenu.Text = "Menu.DigitalMeters";
            this.digitalMetersMenu.Click += new System.EventHandler(this.OnHideDigitalMetersClicked);
            // 
            // menuDSFullClient
            // 
            this.menuDSFullClient.Name = "menuDSFullClient";
            this.menuDSFullClient.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.C)));
            this.menuDSFullClient.Size = new System.Drawing.Size(250, 22);
            this.menuDSFullClient.Text = "Menu.FullClient";
            this.menuDSFullClient.Click += new System.EventHandler(this.OnDisplayStyle);
            // 
            // menuDSNormal
            // 
            this.menuDSNormal.Name = "menuDSNormal";
            this.menuDSNormal.Size = new System.Drawing.Size(250, 22);
            this.menuDSNormal.Text = "Menu.Normal";
            this.menuDSNormal.Click += new System.EventHandler(this.OnDisplayStyle);
            // 
            // displayStyleMenu
            // 
            this.displayStyleMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDSNormal,
            this.menuDSFullClient,
            this.menuDSFullClientTop,
            this.menuDSFullScreen,
            this.menuDSFullScreenAll,
            this.menuFixedSize,
            this.toolStripMenuItem1,
            this.menuConfigureFixedSize});
            this.displayStyleMenu.Name = "displayStyleMenu";
            this.displayStyleMenu.Size = new System.Drawing.Size(238, 22);
            this.displayStyleMenu.Text = "Menu.DisplayStyle";
            this.displayStyleMenu.DropDownOpening += new System.EventHandler(this.OnDisplayStyleMenuOpening);
            // 
            // menuDSFullScreenAll
            // 
            this.menuDSFullScreenAll.Name = "menuDSFullScreenAll";
            this.menuDSFullScreenAll.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.A)));
            this.menuDSFullScreenAll.Size = new System.Drawing.Size(250, 22);
            this.menuDSFullScreenAll.Text = "Menu.FullScreenAll";
            this.menuDSFullScreenAll.Click += new System.EventHandler(this.OnDisplayStyle);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(894, 406);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 24);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(894, 506);
            this.toolStripContainer1.TabIndex = 2;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.configurationBar);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.activeXBar);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.layoutsBar);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.dataStoreBar);
            // 
            // configurationBar
            // 
            this.configurationBar.Dock = System.Windows.Forms.DockStyle.None;
            this.configurationBar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.configurationBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectServerButton,
            this.selectHdServerButton,
            this.ioManagerButton,
            this.archiverButton,
            this.startServerButton,
            this.stopServerButton,
            this.preferencesButton});
            this.configurationBar.Location = new System.Drawing.Point(3, 0);
            this.configurationBar.Name = "configurationBar";
            this.configurationBar.Size = new System.Drawing.Size(173, 25);
            this.configurationBar.TabIndex = 0;
            // 
            // selectServerButton
            // 
            this.selectServerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.selectServerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectServerButton.Name = "selectServerButton";
            this.selectServerButton.Size = new System.Drawing.Size(23, 22);
            this.selectServerButton.Text = "Menu.SelectServer";
            this.selectServerButton.Click += new System.EventHandler(this.OnSelectServerMenuClicked);
            // 
            // selectHdServerButton
            // 
            this.selectHdServerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.selectHdServerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectHdServerButton.Name = "selectHdServerButton";
            this.selectHdServerButton.Size = new System.Drawing.Size(23, 22);
            this.selectHdServerButton.Text = "Menu.SelectHdServer";
            this.selectHdServerButton.ToolTipText = "Menu.SelectHdServer";
            this.selectHdServerButton.Click += new System.EventHandler(this.OnSelectHdMenuClicked);
            // 
            // ioManagerButton
            // 
            this.ioManagerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ioManagerButton.Enabled = false;
            this.ioManagerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ioManagerButton.Name = "ioManagerButton";
            this.ioManagerButton.Size = new System.Drawing.Size(23, 22);
            this.ioManagerButton.Text = "Menu.IoManager";
            this.ioManagerButton.Click += new System.EventHandler(this.OnIoManagerMenuClicked);
            // 
            // archiverButton
            // 
            this.archiverButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.archiverButton.Enabled = false;
            this.archiverButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.archiverButton.Name = "archiverButton";
            this.archiverButton.Size = new System.Drawing.Size(23, 22);
            this.archiverButton.Text = "Menu.Archiver";
            this.archiverButton.Click += new System.EventHandler(this.OnArchiverMenuClicked);
            // 
            // startServerButton
            // 
            this.startServerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.startServerButton.Enabled = false;
            this.startServerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.startServerButton.Name = "startServerButton";
            this.startServerButton.Size = new System.Drawing.Size(23, 22);
            this.startServerButton.Text = "Menu.StartServer";
            this.startServerButton.Click += new System.EventHandler(this.OnStartTestMenuClicked);
            // 
            // stopServerButton
            // 
            this.stopServerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopServerButton.Enabled = false;
            this.stopServerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopServerButton.Name = "stopServerButton";
            this.stopServerButton.Size = new System.Drawing.Size(23, 22);
            this.stopServerButton.Text = "Menu.StopServer";
            this.stopServerButton.Click += new System.EventHandler(this.OnStopTestMenuClicked);
            // 
            // preferencesButton
            // 
            this.preferencesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.preferencesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.preferencesButton.Name = "preferencesButton";
            this.preferencesButton.Size = new System.Drawing.Size(23, 22);
            this.preferencesButton.Text = "Menu.Preferences";
            this.preferencesButton.Click += new System.EventHandler(this.OnPreferencesMenuClicked);
            // 
            // activeXBar
            // 
            this.activeXBar.Dock = System.Windows.Forms.DockStyle.None;
            this.activeXBar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.activeXBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.axSelectServerButton,
            this.axSignalTreeButton,
            this.toolStripSeparator13,
            this.axSelectHdServerButton,
            this.axHdSignalTreeButton,
            this.toolStripSeparator14,
            this.axOpenLayoutButton,
            this.axSaveLayoutButton,
            this.axDigitalMetersButton,
            this.axShowTabsButton});
            this.activeXBar.Location = new System.Drawing.Point(3, 25);
            this.activeXBar.Name = "activeXBar";
            this.activeXBar.Size = new System.Drawing.Size(208, 25);
            this.activeXBar.TabIndex = 3;
            // 
            // axSelectServerButton
            // 
            this.axSelectServerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.axSelectServerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.axSelectServerButton.Name = "axSelectServerButton";
            this.axSelectServerButton.Size = new System.Drawing.Size(23, 22);
            this.axSelectServerButton.Text = "Menu.SelectServer";
            this.axSelectServerButton.Click += new System.EventHandler(this.OnSelectServerMenuClicked);
            // 
            // axSignalTreeButton
            // 
            this.axSignalTreeButton.CheckOnClick = true;
            this.axSignalTreeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.axSignalTreeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.axSignalTreeButton.Name = "axSignalTreeButton";
            this.axSignalTreeButton.Size = new System.Drawing.Size(23, 22);
            this.axSignalTreeButton.Text = "Menu.SignalTree";
            this.axSignalTreeButton.Click += new System.EventHandler(this.OnSignalTreeClicked);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(6, 25);
            // 
            // axSelectHdServerButton
            // 
            this.axSelectHdServerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.axSelectHdServerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.axSelectHdServerButton.Name = "axSelectHdServerButton";
            this.axSelectHdServerButton.Size = new System.Drawing.Size(23, 22);
            this.axSelectHdServerButton.Text = "Menu.SelectHdServer";
            this.axSelectHdServerButton.Click += new System.EventHandler(this.OnSelectHdMenuClicked);
            // 
            // axHdSignalTreeButton
            // 
            this.axHdSignalTreeButton.CheckOnClick = true;
            this.axHdSignalTreeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.axHdSignalTreeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.axHdSignalTreeButton.Name = "axHdSignalTreeButton";
            this.axHdSignalTreeButton.Size = new System.Drawing.Size(23, 22);
            this.axHdSignalTreeButton.Text = "Menu.HdSignalTree";
            this.axHdSignalTreeButton.Click += new System.EventHandler(this.OnHdSignalTreeClicked);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(6, 25);
            // 
            // axOpenLayoutButton
            // 
            this.axOpenLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.axOpenLayoutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.axOpenLayoutButton.Name = "axOpenLayoutButton";
            this.axOpenLayoutButton.Size = new System.Drawing.Size(23, 22);
            this.axOpenLayoutButton.Text = "Menu.OpenLayout";
            this.axOpenLayoutButton.Click += new System.EventHandler(this.OnOpenLayoutMenuClicked);
            // 
            // axSaveLayoutButton
            // 
            this.axSaveLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.axSaveLayoutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.axSaveLayoutButton.Name = "axSaveLayoutButton";
            this.axSaveLayoutButton.Size = new System.Drawing.Size(23, 22);
            this.axSaveLayoutButton.Text = "Menu.SaveLayout";
            this.axSaveLayoutButton.Click += new System.EventHandler(this.OnSaveLayoutButtonClicked);
            // 
            // axDigitalMetersButton
            // 
            this.axDigitalMetersButton.CheckOnClick = true;
            this.axDigitalMetersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.axDigitalMetersButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.axDigitalMetersButton.Name = "axDigitalMetersButton";
            this.axDigitalMetersButton.Size = new System.Drawing.Size(23, 22);
            this.axDigitalMetersButton.Text = "Menu.DigitalMeters";
            this.axDigitalMetersButton.Click += new System.EventHandler(this.OnHideDigitalMetersClicked);
            // 
            // axShowTabsButton
            // 
            this.axShowTabsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.axShowTabsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.axShowTabsButton.Name = "axShowTabsButton";
            this.axShowTabsButton.Size = new System.Drawing.Size(23, 22);
            this.axShowTabsButton.Text = "Menu.ShowTabs";
            this.axShowTabsButton.Click += new System.EventHandler(this.OnShowTabsClicked);
            // 
            // layoutsBar
            // 
            this.layoutsBar.Dock = System.Windows.Forms.DockStyle.None;
            this.layoutsBar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.layoutsBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.layoutsComboButton,
            this.manageLayoutButton,
            this.startLayoutButton,
            this.pauseLayoutButton});
            this.layoutsBar.Location = new System.Drawing.Point(3, 75);
            this.layoutsBar.Name = "layoutsBar";
            this.layoutsBar.Size = new System.Drawing.Size(204, 25);
            this.layoutsBar.TabIndex = 1;
            // 
            // layoutsComboButton
            // 
            this.layoutsComboButton.Name = "layoutsComboButton";
            this.layoutsComboButton.Size = new System.Drawing.Size(121, 25);
            this.layoutsComboButton.DropDown += new System.EventHandler(this.OnLayoutsDropDown);
            this.layoutsComboButton.SelectedIndexChanged += new System.EventHandler(this.OnLayoutsListSelectedIndexChanged);
            this.layoutsComboButton.TextChanged += new System.EventHandler(this.OnLayoutsListTextChanged);
            // 
            // manageLayoutButton
            // 
            this.manageLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.manageLayoutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.manageLayoutButton.Name = "manageLayoutButton";
            this.manageLayoutButton.Size = new System.Drawing.Size(23, 22);
            this.manageLayoutButton.Text = "Menu.ManageLayouts";
            this.manageLayoutButton.Click += new System.EventHandler(this.OnManageLayoutsMenuClicked);
            // 
            // startLayoutButton
            // 
            this.startLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.startLayoutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.startLayoutButton.Name = "startLayoutButton";
            this.startLayoutButton.Size = new System.Drawing.Size(23, 22);
            this.startLayoutButton.Text = "Menu.StartLayout";
            this.startLayoutButton.Click += new System.EventHandler(this.OnStartLayoutMenuClicked);
            // 
            // pauseLayoutButton
            // 
            this.pauseLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pauseLayoutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pauseLayoutButton.Name = "pauseLayoutButton";
            this.pauseLayoutButton.Size = new System.Drawing.Size(23, 22);
            this.pauseLayoutButton.Text = "Menu.PauseLayout";
            this.pauseLayoutButton.Click += new System.EventHandler(this.OnPauseLayoutMenuClicked);
            // 
            // dataStoreBar
            // 
            this.dataStoreBar.Dock = System.Windows.Forms.DockStyle.None;
            this.dataStoreBar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.dataStoreBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startTriggerButton,
            this.dataStoresComboButton,
            this.stopTriggerButton});
            this.dataStoreBar.Location = new System.Drawing.Point(3, 50);
            this.dataStoreBar.Name = "dataStoreBar";
            this.dataStoreBar.Size = new System.Drawing.Size(181, 25);
            this.dataStoreBar.TabIndex = 2;
            // 
            // startTriggerButton
            // 
            this.startTriggerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.startTriggerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.startTriggerButton.Name = "startTriggerButton";
            this.startTriggerButton.Size = new System.Drawing.Size(23, 22);
            this.startTriggerButton.Text = "Menu.StartTrigger";
            this.startTriggerButton.Click += new System.EventHandler(this.OnTriggerCustomizeMenuClicked);
            // 
            // dataStoresComboButton
            // 
            this.dataStoresComboButton.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataStoresComboButton.Name = "dataStoresComboButton";
            this.dataStoresComboButton.Size = new System.Drawing.Size(121, 25);
            this.dataStoresComboButton.ToolTipText = "Menu.ArchiveSelect";
            this.dataStoresComboButton.SelectedIndexChanged += new System.EventHandler(this.OnDataStoresButtonSelectedIndexChanged);
            // 
            // stopTriggerButton
            // 
            this.stopTriggerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopTriggerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopTriggerButton.Name = "stopTriggerButton";
            this.stopTriggerButton.Size = new System.Drawing.Size(23, 22);
            this.stopTriggerButton.Text = "Menu.StopTrigger";
            this.stopTriggerButton.Click += new System.EventHandler(this.OnTriggerCustomizeMenuClicked);
            // 
            // watchWindowMenu
            // 
            this.watchWindowMenu.CheckOnClick = true;
            this.watchWindowMenu.Name = "watchWindowMenu";
            this.watchWindowMenu.Size = new System.Drawing.Size(238, 22);
            this.watchWindowMenu.Text = "Menu.WatchWindow";
            this.watchWindowMenu.Click += new System.EventHandler(this.OnWatchWindowClicked);
            // 
            // printMenu
            // 
            this.printMenu.Name = "printMenu";
            this.printMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.printMenu.Size = new System.Drawing.Size(187, 22);
            this.printMenu.Text = "Menu.Print";
            this.printMenu.Click += new System.EventHandler(this.OnPrintMenuClicked);
            // 
            // eventlogMenu
            // 
            this.eventlogMenu.CheckOnClick = true;
            this.eventlogMenu.Name = "eventlogMenu";
            this.eventlogMenu.Size = new System.Drawing.Size(238, 22);
            this.eventlogMenu.Text = "Menu.EventLog";
            this.eventlogMenu.Click += new System.EventHandler(this.OnEventLogMenuClicked);
            // 
            // printSetupMenu
            // 
            this.printSetupMenu.Name = "printSetupMenu";
            this.printSetupMenu.Size = new System.Drawing.Size(187, 22);
            this.printSetupMenu.Text = "Menu.PrintSetup";
            this.printSetupMenu.Click += new System.EventHandler(this.OnPrintSetupMenuClicked);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(184, 6);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(184, 6);
            // 
            // exitMenu
            // 
            this.exitMenu.Name = "exitMenu";
            this.exitMenu.Size = new System.Drawing.Size(187, 22);
            this.exitMenu.Text = "Menu.Exit";
            this.exitMenu.Click += new System.EventHandler(this.OnExitMenuClicked);
            // 
            // archiverMenu
            // 
            this.archiverMenu.Enabled = false;
            this.archiverMenu.Name = "archiverMenu";
            this.archiverMenu.Size = new System.Drawing.Size(244, 22);
            this.archiverMenu.Text = "Menu.Archiver";
            this.archiverMenu.Click += new System.EventHandler(this.OnArchiverMenuClicked);
            // 
            // configureMenu
            // 
            this.configureMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectServerMenu,
            this.ioManagerMenu,
            this.archiverMenu,
            this.userManagementMenu,
            this.serverAccessMenu,
            this.toolStripSeparator1,
            this.startServerMenu,
            this.stopServerMenu,
            this.toolStripSeparator3,
            this.selectHdServerMenu,
            this.toolStripSeparator15,
            this.preferencesMenu});
            this.configureMenu.Name = "configureMenu";
            this.configureMenu.Size = new System.Drawing.Size(106, 20);
            this.configureMenu.Text = "Menu.Configure";
            // 
            // selectServerMenu
            // 
            this.selectServerMenu.Name = "selectServerMenu";
            this.selectServerMenu.Size = new System.Drawing.Size(244, 22);
            this.selectServerMenu.Text = "Menu.SelectServer";
            this.selectServerMenu.Click += new System.EventHandler(this.OnSelectServerMenuClicked);
            // 
            // ioManagerMenu
            // 
            this.ioManagerMenu.Enabled = false;
            this.ioManagerMenu.Name = "ioManagerMenu";
            this.ioManagerMenu.Size = new System.Drawing.Size(244, 22);
            this.ioManagerMenu.Text = "Menu.IoManager";
            this.ioManagerMenu.Click += new System.EventHandler(this.OnIoManagerMenuClicked);
            // 
            // userManagementMenu
            // 
            this.userManagementMenu.Name = "userManagementMenu";
            this.userManagementMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.userManagementMenu.Size = new System.Drawing.Size(244, 22);
            this.userManagementMenu.Text = "Menu.UserManagement";
            this.userManagementMenu.Click += new System.EventHandler(this.OnUserManagementMenuClicked);
            // 
            // serverAccessMenu
            // 
            this.serverAccessMenu.Enabled = false;
            this.serverAccessMenu.Name = "serverAccessMenu";
            this.serverAccessMenu.Size = new System.Drawing.Size(244, 22);
            this.serverAccessMenu.Text = "Menu.ServerAccess";
            this.serverAccessMenu.Click += new System.EventHandler(this.OnServerAccessMenuClicked);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(241, 6);
            // 
            // startServerMenu
            // 
            this.startServerMenu.Enabled = false;
            this.startServerMenu.Name = "startServerMenu";
            this.startServerMenu.Size = new System.Drawing.Size(244, 22);
            this.startServerMenu.Text = "Menu.StartServer";
            this.startServerMenu.Click += new System.EventHandler(this.OnStartTestMenuClicked);
            // 
            // stopServerMenu
            // 
            this.stopServerMenu.Enabled = false;
            this.stopServerMenu.Name = "stopServerMenu";
            this.stopServerMenu.Size = new System.Drawing.Size(244, 22);
            this.stopServerMenu.Text = "Menu.StopServer";
            this.stopServerMenu.Click += new System.EventHandler(this.OnStopTestMenuClicked);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(241, 6);
            // 
            // selectHdServerMenu
            // 
            this.selectHdServerMenu.Name = "selectHdServerMenu";
            this.selectHdServerMenu.Size = new System.Drawing.Size(244, 22);
            this.selectHdServerMenu.Text = "Menu.SelectHdServer";
            this.selectHdServerMenu.Click += new System.EventHandler(this.OnSelectHdMenuClicked);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(241, 6);
            // 
            // preferencesMenu
            // 
            this.preferencesMenu.Name = "preferencesMenu";
            this.preferencesMenu.Size = new System.Drawing.Size(244, 22);
            this.preferencesMenu.Text = "Menu.Preferences";
            this.preferencesMenu.Click += new System.EventHandler(this.OnPreferencesMenuClicked);
            // 
            // createShortcutMenu
            // 
            this.createShortcutMenu.Name = "createShortcutMenu";
            this.createShortcutMenu.Size = new System.Drawing.Size(187, 22);
            this.createShortcutMenu.Text = "Menu.CreateShortcut";
            this.createShortcutMenu.Click += new System.EventHandler(this.OnCreateShortcutMenuClicked);
            // 
            // progressTimer
            // 
            this.progressTimer.Interval = 500;
            this.progressTimer.Tick += new System.EventHandler(this.OnUpdateProgress);
            // 
            // menuBar
            // 
            this.menuBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.configureMenu,
            this.layoutMenu,
            this.helpMainMenu});
            this.menuBar.Location = new System.Drawing.Point(0, 0);
            this.menuBar.Name = "menuBar";
            this.menuBar.Size = new System.Drawing.Size(894, 24);
            this.menuBar.TabIndex = 0;
            this.menuBar.Text = "menuStrip1";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMenu,
            this.openMenu,
            this.saveMenu,
            this.toolStripSeparator9,
            this.createShortcutMenu,
            this.toolStripSeparator10,
            this.printSetupMenu,
            this.printMenu,
            this.toolStripSeparator6,
            this.exitMenu});
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(71, 20);
            this.fileMenu.Text = "Menu.File";
            this.fileMenu.DropDownOpening += new System.EventHandler(this.OnFileMenuOpening);
            // 
            // newMenu
            // 
            this.newMenu.Name = "newMenu";
            this.newMenu.Size = new System.Drawing.Size(187, 22);
            this.newMenu.Text = "Menu.New";
            this.newMenu.Click += new System.EventHandler(this.OnNewMenuClicked);
            // 
            // openMenu
            // 
            this.openMenu.Image = ((System.Drawing.Image)(resources.GetObject("openMenu.Image")));
            this.openMenu.Name = "openMenu";
            this.openMenu.Size = new System.Drawing.Size(187, 22);
            this.openMenu.Text = "Menu.Open";
            this.openMenu.Click += new System.EventHandler(this.OnOpenMenuClicked);
            // 
            // saveMenu
            // 
            this.saveMenu.Image = ((System.Drawing.Image)(resources.GetObject("saveMenu.Image")));
            this.saveMenu.Name = "saveMenu";
            this.saveMenu.Size = new System.Drawing.Size(187, 22);
            this.saveMenu.Text = "Menu.Save";
            this.saveMenu.Click += new System.EventHandler(this.OnSaveMenuClicked);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(184, 6);
            // 
            // layoutMenu
            // 
            this.layoutMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openLayoutMenu,
            this.loadLayoutFromServerMenu,
            this.saveLayoutMenu,
            this.saveLayoutOnServerMenu,
            this.toolStripSeparator4,
            this.manageLayoutMenu,
            this.importLayoutMenu,
            this.clearLayoutMenu,
            this.addViewMenu,
            this.toolStripSeparator11,
            this.hideTabsMenu,
            this.hideTabBorderMenu,
            this.toolStripSeparator7,
            this.signalTreeMenu,
            this.hdSignalTreeMenu,
            this.archiverStatusMenu,
            this.eventlogMenu,
            this.watchWindowMenu,
            this.digitalMetersMenu,
            this.toolStripSeparator8,
            this.toolbarsMenu,
            this.displayStyleMenu,
            this.toolStripSeparator12,
            this.languageMenu,
            this.dictionaryMenu,
            this.triggerCustomizeMenu});
            this.layoutMenu.Name = "layoutMenu";
            this.layoutMenu.Size = new System.Drawing.Size(89, 20);
            this.layoutMenu.Text = "Menu.Layout";
            this.layoutMenu.DropDownOpening += new System.EventHandler(this.OnLayoutMenuOpening);
            // 
            // openLayoutMenu
            // 
            this.openLayoutMenu.Name = "openLayoutMenu";
            this.openLayoutMenu.Size = new System.Drawing.Size(238, 22);
            this.openLayoutMenu.Text = "Menu.OpenLayout";
            this.openLayoutMenu.Click += new System.EventHandler(this.OnOpenLayoutMenuClicked);
            // 
            // loadLayoutFromServerMenu
            // 
            this.loadLayoutFromServerMenu.Name = "loadLayoutFromServerMenu";
            this.loadLayoutFromServerMenu.Size = new System.Drawing.Size(238, 22);
            this.loadLayoutFromServerMenu.Text = "Menu.LoadLayoutFromServer";
            this.loadLayoutFromServerMenu.Click += new System.EventHandler(this.OnLoadLayoutFromServerMenuClicked);
            // 
            // saveLayoutMenu
            // 
            this.saveLayoutMenu.Name = "saveLayoutMenu";
            this.saveLayoutMenu.Size = new System.Drawing.Size(238, 22);
            this.saveLayoutMenu.Text = "Menu.SaveLayoutAs";
            this.saveLayoutMenu.Click += new System.EventHandler(this.OnSaveLayoutMenuClicked);
            // 
            // saveLayoutOnServerMenu
            // 
            this.saveLayoutOnServerMenu.Name = "saveLayoutOnServerMenu";
            this.saveLayoutOnServerMenu.Size = new System.Drawing.Size(238, 22);
            this.saveLayoutOnServerMenu.Text = "Menu.SaveLayoutOnServer";
            this.saveLayoutOnServerMenu.Click += new System.EventHandler(this.OnSaveLayoutOnServerMenuClicked);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(235, 6);
            // 
            // manageLayoutMenu
            // 
            this.manageLayoutMenu.Name = "manageLayoutMenu";
            this.manageLayoutMenu.Size = new System.Drawing.Size(238, 22);
            this.manageLayoutMenu.Text = "Menu.ManageLayouts";
            this.manageLayoutMenu.Click += new System.EventHandler(this.OnManageLayoutsMenuClicked);
            // 
            // importLayoutMenu
            // 
            this.importLayoutMenu.Name = "importLayoutMenu";
            this.importLayoutMenu.Size = new System.Drawing.Size(238, 22);
            this.importLayoutMenu.Text = "Menu.ImportLayouts";
            this.importLayoutMenu.Click += new System.EventHandler(this.OnImportLayoutsClicked);
            // 
            // clearLayoutMenu
            // 
            this.clearLayoutMenu.Name = "clearLayoutMenu";
            this.clearLayoutMenu.Size = new System.Drawing.Size(238, 22);
            this.clearLayoutMenu.Text = "Menu.ClearLayouts";
            this.clearLayoutMenu.Click += new System.EventHandler(this.OnClearLayoutsMenuClicked);
            // 
            // addViewMenu
            // 
            this.addViewMenu.Name = "addViewMenu";
            this.addViewMenu.Size = new System.Drawing.Size(238, 22);
            this.addViewMenu.Text = "Menu.AddView";
            this.addViewMenu.Visible = false;
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(235, 6);
            // 
            // hideTabsMenu
            // 
            this.hideTabsMenu.CheckOnClick = true;
            this.hideTabsMenu.Name = "hideTabsMenu";
            this.hideTabsMenu.Size = new System.Drawing.Size(238, 22);
            this.hideTabsMenu.Text = "Menu.HideTabs";
            this.hideTabsMenu.Click += new System.EventHandler(this.OnHideTabsClicked);
            // 
            // hideTabBorderMenu
            // 
            this.hideTabBorderMenu.CheckOnClick = true;
            this.hideTabBorderMenu.Name = "hideTabBorderMenu";
            this.hideTabBorderMenu.Size = new System.Drawing.Size(238, 22);
            this.hideTabBorderMenu.Text = "Menu.HideTabBorder";
            this.hideTabBorderMenu.Click += new System.EventHandler(this.OnHideTabBorderClicked);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(235, 6);
            // 
            // signalTreeMenu
            // 
            this.signalTreeMenu.CheckOnClick = true;
            this.signalTreeMenu.Name = "signalTreeMenu";
            this.signalTreeMenu.Size = new System.Drawing.Size(238, 22);
            this.signalTreeMenu.Text = "Menu.SignalTree";
            this.signalTreeMenu.Click += new System.EventHandler(this.OnSignalTreeClicked);
            // 
            // hdSignalTreeMenu
            // 
            this.hdSignalTreeMenu.CheckOnClick = true;
            this.hdSignalTreeMenu.Name = "hdSignalTreeMenu";
            this.hdSignalTreeMenu.Size = new System.Drawing.Size(238, 22);
            this.hdSignalTreeMenu.Text = "Menu.HdSignalTree";
            this.hdSignalTreeMenu.Click += new System.EventHandler(this.OnHdSignalTreeClicked);
            // 
            // archiverStatusMenu
            // 
            this.archiverStatusMenu.CheckOnClick = true;
            this.archiverStatusMenu.Name = "archiverStatusMenu";
            this.archiverStatusMenu.Size = new System.Drawing.Size(238, 22);
            this.archiverStatusMenu.Text = "Menu.ArchiverStatus";
            this.archiverStatusMenu.Click += new System.EventHandler(this.OnArchiverStatusClicked);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(235, 6);
            // 
            // languageMenu
            // 
            this.languageMenu.Name = "languageMenu";
            this.languageMenu.Size = new System.Drawing.Size(238, 22);
            this.languageMenu.Text = "Menu.SelectLanguage";
            this.languageMenu.DropDownOpening += new System.EventHandler(this.OnSelectLanguageMenuOpening);
            // 
            // dictionaryMenu
            // 
            this.dictionaryMenu.Name = "dictionaryMenu";
            this.dictionaryMenu.Size = new System.Drawing.Size(238, 22);
            this.dictionaryMenu.Text = "Menu.Dictionary";
            this.dictionaryMenu.Click += new System.EventHandler(this.OnShowDictionaryMenuClicked);
            // 
            // triggerCustomizeMenu
            // 
            this.triggerCustomizeMenu.Name = "triggerCustomizeMenu";
            this.triggerCustomizeMenu.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.U)));
            this.triggerCustomizeMenu.Size = new System.Drawing.Size(238, 22);
            this.triggerCustomizeMenu.Text = "Menu.Customize";
            this.triggerCustomizeMenu.Click += new System.EventHandler(this.OnCustomizeMenuClicked);
            // 
            // customizeMenu
            // 
            this.customizeMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.custToolbarsMenu,
            this.custMenusMenu,
            this.resetCustMenu,
            this.showCustMenu});
            this.customizeMenu.Name = "customizeMenu";
            this.customizeMenu.Size = new System.Drawing.Size(164, 22);
            this.customizeMenu.Text = "Menu.Customize";
            // 
            // custToolbarsMenu
            // 
            this.custToolbarsMenu.Name = "custToolbarsMenu";
            this.custToolbarsMenu.Size = new System.Drawing.Size(176, 22);
            this.custToolbarsMenu.Text = "Menu.CustToolbars";
            this.custToolbarsMenu.DropDownOpening += new System.EventHandler(this.OnToolbarsMenuOpening);
            // 
            // custMenusMenu
            // 
            this.custMenusMenu.Name = "custMenusMenu";
            this.custMenusMenu.Size = new System.Drawing.Size(176, 22);
            this.custMenusMenu.Text = "Menu.CustMenus";
            // 
            // resetCustMenu
            // 
            this.resetCustMenu.Name = "resetCustMenu";
            this.resetCustMenu.Size = new System.Drawing.Size(176, 22);
            this.resetCustMenu.Text = "Menu.CustReset";
            this.resetCustMenu.Click += new System.EventHandler(this.OnResetCustomization);
            // 
            // showCustMenu
            // 
            this.showCustMenu.Name = "showCustMenu";
            this.showCustMenu.Size = new System.Drawing.Size(176, 22);
            this.showCustMenu.Text = "Menu.CustShow";
            this.showCustMenu.Click += new System.EventHandler(this.OnShowCustomization);
            // 
            // bigImageList
            // 
            this.bigImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.bigImageList.ImageSize = new System.Drawing.Size(24, 24);
            this.bigImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.customizeMenu});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(165, 26);
            // 
            // menuFixedSize
            // 
            this.menuFixedSize.Name = "menuFixedSize";
            this.menuFixedSize.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.S)));
            this.menuFixedSize.Size = new System.Drawing.Size(250, 22);
            this.menuFixedSize.Text = "Menu.FixedSize";
            this.menuFixedSize.Click += new System.EventHandler(this.OnDisplayStyle);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(247, 6);
            // 
            // menuConfigureFixedSize
            // 
            this.menuConfigureFixedSize.Name = "menuConfigureFixedSize";
            this.menuConfigureFixedSize.Size = new System.Drawing.Size(250, 22);
            this.menuConfigureFixedSize.Text = "Menu.ConfigureFixedSize";
            this.menuConfigureFixedSize.Click += new System.EventHandler(this.OnConfigureFixedSizeClicked);
            // 
            // ClientInstanceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.menuBar);
            this.Controls.Add(this.statusBar);
            this.Name = "ClientInstanceControl";
            this.Size = new System.Drawing.Size(894, 556);
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.configurationBar.ResumeLayout(false);
            this.configurationBar.PerformLayout();
            this.activeXBar.ResumeLayout(false);
            this.activeXBar.PerformLayout();
            this.layoutsBar.ResumeLayout(false);
            this.layoutsBar.PerformLayout();
            this.dataStoreBar.ResumeLayout(false);
            this.dataStoreBar.PerformLayout();
            this.menuBar.ResumeLayout(false);
            this.menuBar.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStripMenuItem supportMenu;
        private System.Windows.Forms.ToolStripMenuItem helpMenu;
        private System.Windows.Forms.ToolStripMenuItem supportFilesMenu;
        private System.Windows.Forms.ToolStripMenuItem helpMainMenu;
        private System.Windows.Forms.ToolStripMenuItem versionInfoMenu;
        private System.Windows.Forms.ToolStripMenuItem updateClientMenu;
        private System.Windows.Forms.ToolStripMenuItem aboutMenu;
        private System.Windows.Forms.ImageList smallImageList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.StatusStrip statusBar;
        private System.Windows.Forms.ToolStripMenuItem displayStyleMenu;
        private System.Windows.Forms.ToolStripStatusLabel statusMain;
        private System.Windows.Forms.ToolStripStatusLabel statusHd;
        private System.Windows.Forms.ToolStripStatusLabel statusHdUser;
        private System.Windows.Forms.ToolStripStatusLabel statusHdServer;
        private System.Windows.Forms.ToolStripStatusLabel statusHdDownload;
        private System.Windows.Forms.ToolStripStatusLabel statusPda;
        private System.Windows.Forms.ToolStripStatusLabel statusPdaUser;
        private System.Windows.Forms.ToolStripStatusLabel statusPdaServer;
        private System.Windows.Forms.ToolStripStatusLabel statusPdaDownload;
        private System.Windows.Forms.ToolStripStatusLabel statusPdaUpload;
        private System.Windows.Forms.ToolStripMenuItem menuDSFullScreen;
        private System.Windows.Forms.ToolStripMenuItem toolbarsMenu;
        private System.Windows.Forms.ToolStripMenuItem watchWindowMenu;
        private System.Windows.Forms.ToolStripMenuItem configToolbarMenu;
        private System.Windows.Forms.ToolStripMenuItem layoutToolbarMenu;
        private System.Windows.Forms.ToolStripMenuItem datastoreToolbarMenu;
        private System.Windows.Forms.ToolStripMenuItem menuDSFullClientTop;
        private System.Windows.Forms.ToolStripMenuItem menuDSFullClient;
        private System.Windows.Forms.ToolStripMenuItem menuDSNormal;
        private System.Windows.Forms.ToolStripMenuItem menuDSFullScreenAll;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private global::CustomToolStrip layoutsBar;
        private System.Windows.Forms.ToolStripComboBox layoutsComboButton;
        private System.Windows.Forms.ToolStripButton manageLayoutButton;
        private System.Windows.Forms.ToolStripButton startLayoutButton;
        private System.Windows.Forms.ToolStripButton pauseLayoutButton;
        private global::CustomToolStrip dataStoreBar;
        private System.Windows.Forms.ToolStripComboBox dataStoresComboButton;
        private System.Windows.Forms.ToolStripButton startTriggerButton;
        private System.Windows.Forms.ToolStripMenuItem printMenu;
        private System.Windows.Forms.ToolStripMenuItem eventlogMenu;
        private global::CustomToolStrip configurationBar;
        private System.Windows.Forms.ToolStripButton selectServerButton;
        private System.Windows.Forms.ToolStripButton selectHdServerButton;
        private System.Windows.Forms.ToolStripButton ioManagerButton;
        private System.Windows.Forms.ToolStripButton archiverButton;
        private System.Windows.Forms.ToolStripButton startServerButton;
        private System.Windows.Forms.ToolStripButton stopServerButton;
        private System.Windows.Forms.ToolStripMenuItem printSetupMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem exitMenu;
        private System.Windows.Forms.ToolStripMenuItem archiverMenu;
        private System.Windows.Forms.ToolStripMenuItem configureMenu;
        private System.Windows.Forms.ToolStripMenuItem selectServerMenu;
        private System.Windows.Forms.ToolStripMenuItem ioManagerMenu;
        private System.Windows.Forms.ToolStripMenuItem userManagementMenu;
        private System.Windows.Forms.ToolStripMenuItem serverAccessMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem startServerMenu;
        private System.Windows.Forms.ToolStripMenuItem stopServerMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem selectHdServerMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem preferencesMenu;
        private System.Windows.Forms.ToolStripButton preferencesButton;
        private System.Windows.Forms.ToolStripMenuItem createShortcutMenu;
        private System.Windows.Forms.ToolStripButton stopTriggerButton;
        private System.Windows.Forms.ToolStripMenuItem channelsOverviewMenu;
        private System.Windows.Forms.Timer progressTimer;
        private System.Windows.Forms.MenuStrip menuBar;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem newMenu;
        private System.Windows.Forms.ToolStripMenuItem openMenu;
        private System.Windows.Forms.ToolStripMenuItem saveMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem layoutMenu;
        private System.Windows.Forms.ToolStripMenuItem openLayoutMenu;
        private System.Windows.Forms.ToolStripMenuItem loadLayoutFromServerMenu;
        private System.Windows.Forms.ToolStripMenuItem saveLayoutMenu;
        private System.Windows.Forms.ToolStripMenuItem saveLayoutOnServerMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem manageLayoutMenu;
        private System.Windows.Forms.ToolStripMenuItem importLayoutMenu;
        private System.Windows.Forms.ToolStripMenuItem clearLayoutMenu;
        private System.Windows.Forms.ToolStripMenuItem addViewMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem hideTabsMenu;
        private System.Windows.Forms.ToolStripMenuItem hideTabBorderMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem signalTreeMenu;
        private System.Windows.Forms.ToolStripMenuItem hdSignalTreeMenu;
        private System.Windows.Forms.ToolStripMenuItem archiverStatusMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem languageMenu;
        private System.Windows.Forms.ToolStripMenuItem dictionaryMenu;
        private System.Windows.Forms.ToolStripMenuItem triggerCustomizeMenu;
        private System.Windows.Forms.ToolStripMenuItem customizeMenu;
        private System.Windows.Forms.ToolStripMenuItem custToolbarsMenu;
        private System.Windows.Forms.ToolStripMenuItem custMenusMenu;
        private System.Windows.Forms.ToolStripMenuItem resetCustMenu;
        private System.Windows.Forms.ToolStripMenuItem showCustMenu;
        private global::CustomToolStrip activeXBar;
        private System.Windows.Forms.ToolStripButton axSelectServerButton;
        private System.Windows.Forms.ToolStripButton axSignalTreeButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripButton axSelectHdServerButton;
        private System.Windows.Forms.ToolStripButton axHdSignalTreeButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripButton axOpenLayoutButton;
        private System.Windows.Forms.ToolStripButton axSaveLayoutButton;
        private System.Windows.Forms.ToolStripMenuItem digitalMetersMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton axDigitalMetersButton;
        private System.Windows.Forms.ToolStripButton axShowTabsButton;
        private System.Windows.Forms.ImageList bigImageList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;

        private System.Windows.Forms.ToolStripMenuItem menuFixedSize;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuConfigureFixedSize;
    }
}
