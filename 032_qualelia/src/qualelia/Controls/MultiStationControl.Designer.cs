using qualelia.IoConfiguration;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Utility;

namespace qualelia.Controls
{
    partial class MultiStationControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_syncLinkHelper.Dispose();
                m_gridHelper.Dispose();
                m_unSyncedGridHelper.Dispose();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiStationControl));
            this.repositoryItemSpinEditPortUnSynced = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.unsync_unicast_settings = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabConfig = new Crownwood.DotNetMagic.Controls.TabPage();
            this.pnlUnSynced = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.cbUnSyncedMode = new System.Windows.Forms.ComboBox();
            this.pnlUnSyncedUnicastConfig = new System.Windows.Forms.Panel();
            this.spUnicastPortNr = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.btDeleteUnSynced_Unicast = new System.Windows.Forms.Button();
            this.btAddUnSynced_Unicast = new System.Windows.Forms.Button();
            this.gridUnSyncedConfig = new DevExpress.XtraGrid.GridControl();
            this.gridViewUnSyncedConfig = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnsyncedAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pnlUnSyncedMulticastConfig = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.spUnSyncedTTL = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.tbUnSyncedMulticast = new System.Windows.Forms.TextBox();
            this.cbUnSyncedLocalIP = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.spUnSyncedPort = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.btConfig = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btDelete = new System.Windows.Forms.Button();
            this.btAdd = new System.Windows.Forms.Button();
            this.gridConfig = new DevExpress.XtraGrid.GridControl();
            this.gridViewConfig = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPortNr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colSyncLink = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colActive = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlConfig = new System.Windows.Forms.Panel();
            this.spPortNr = new System.Windows.Forms.NumericUpDown();
            this.lbPortNr = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.spTimeout = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tbUnSyncedState = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbActMode = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.gridDiag = new DevExpress.XtraGrid.GridControl();
            this.gridViewDiag = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colDiagMode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiagName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiagEndPoint = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiagMsgRecv = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiagMsgSent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPortUnSynced)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.unsync_unicast_settings)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabConfig.SuspendLayout();
            this.pnlUnSynced.SuspendLayout();
            this.pnlUnSyncedUnicastConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spUnicastPortNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridUnSyncedConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewUnSyncedConfig)).BeginInit();
            this.pnlUnSyncedMulticastConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spUnSyncedTTL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spUnSyncedPort)).BeginInit();
            this.pnlGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.pnlConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
            this.tabDiag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDiag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDiag)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemSpinEditPortUnSynced
            // 
            resources.ApplyResources(this.repositoryItemSpinEditPortUnSynced, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEditPortUnSynced.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditPortUnSynced.DisplayFormat.FormatString = "d0";
            this.repositoryItemSpinEditPortUnSynced.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditPortUnSynced.EditFormat.FormatString = "d0";
            this.repositoryItemSpinEditPortUnSynced.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditPortUnSynced.IsFloatValue = false;
            this.repositoryItemSpinEditPortUnSynced.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEdit2.Mask.MaskType")));
            this.repositoryItemSpinEditPortUnSynced.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repositoryItemSpinEditPortUnSynced.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditPortUnSynced.Name = "repositoryItemSpinEdit2";
            // 
            // unsync_unicast_settings
            // 
            resources.ApplyResources(this.unsync_unicast_settings, "repositoryItemCheckEdit2");
            this.unsync_unicast_settings.Name = "repositoryItemCheckEdit2";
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
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConfig,
            this.tabDiag});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.pnlUnSynced);
            this.tabConfig.Controls.Add(this.pnlGrid);
            this.tabConfig.Controls.Add(this.cbMode);
            this.tabConfig.Controls.Add(this.label4);
            this.tabConfig.Controls.Add(this.pnlConfig);
            this.tabConfig.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabConfig.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabConfig.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabConfig, "tabConfig");
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectBackColor = System.Drawing.Color.Empty;
            this.tabConfig.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabConfig.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // pnlUnSynced
            // 
            resources.ApplyResources(this.pnlUnSynced, "pnlUnSynced");
            this.pnlUnSynced.Controls.Add(this.label12);
            this.pnlUnSynced.Controls.Add(this.cbUnSyncedMode);
            this.pnlUnSynced.Controls.Add(this.pnlUnSyncedUnicastConfig);
            this.pnlUnSynced.Controls.Add(this.pnlUnSyncedMulticastConfig);
            this.pnlUnSynced.Name = "pnlUnSynced";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // cbUnSyncedMode
            // 
            this.cbUnSyncedMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnSyncedMode.FormattingEnabled = true;
            this.cbUnSyncedMode.Items.AddRange(new object[] {
            resources.GetString("cbUnSyncedMode.Items"),
            resources.GetString("cbUnSyncedMode.Items1"),
            resources.GetString("cbUnSyncedMode.Items2")});
            resources.ApplyResources(this.cbUnSyncedMode, "cbUnSyncedMode");
            this.cbUnSyncedMode.Name = "cbUnSyncedMode";
            this.cbUnSyncedMode.SelectedIndexChanged += new System.EventHandler(this.OnUnSyncedModeChanged);
            // 
            // pnlUnSyncedUnicastConfig
            // 
            resources.ApplyResources(this.pnlUnSyncedUnicastConfig, "pnlUnSyncedUnicastConfig");
            this.pnlUnSyncedUnicastConfig.Controls.Add(this.spUnicastPortNr);
            this.pnlUnSyncedUnicastConfig.Controls.Add(this.label13);
            this.pnlUnSyncedUnicastConfig.Controls.Add(this.label11);
            this.pnlUnSyncedUnicastConfig.Controls.Add(this.btDeleteUnSynced_Unicast);
            this.pnlUnSyncedUnicastConfig.Controls.Add(this.btAddUnSynced_Unicast);
            this.pnlUnSyncedUnicastConfig.Controls.Add(this.gridUnSyncedConfig);
            this.pnlUnSyncedUnicastConfig.Name = "pnlUnSyncedUnicastConfig";
            // 
            // spUnicastPortNr
            // 
            resources.ApplyResources(this.spUnicastPortNr, "spUnicastPortNr");
            this.spUnicastPortNr.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spUnicastPortNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spUnicastPortNr.Name = "spUnicastPortNr";
            this.spUnicastPortNr.Value = new decimal(new int[] {
            9210,
            0,
            0,
            0});
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // btDeleteUnSynced_Unicast
            // 
            resources.ApplyResources(this.btDeleteUnSynced_Unicast, "btDeleteUnSynced");
            this.btDeleteUnSynced_Unicast.Name = "btDeleteUnSynced";
            this.toolTip.SetToolTip(this.btDeleteUnSynced_Unicast, resources.GetString("btDeleteUnSynced.ToolTip"));
            this.btDeleteUnSynced_Unicast.Click += new System.EventHandler(this.OnBtDeleteUnSyncedClick);
            // 
            // btAddUnSynced_Unicast
            // 
            resources.ApplyResources(this.btAddUnSynced_Unicast, "btAddUnSynced");
            this.btAddUnSynced_Unicast.Image = global::qualelia.Client.IOManagerResources.arrow_rt;
            this.btAddUnSynced_Unicast.Name = "btAddUnSynced";
            this.toolTip.SetToolTip(this.btAddUnSynced_Unicast, resources.GetString("btAddUnSynced.ToolTip"));
            this.btAddUnSynced_Unicast.Click += new System.EventHandler(this.OnBtAddUnSyncedContainerClick);
            // 
            // gridUnSyncedConfig
            // 
            resources.ApplyResources(this.gridUnSyncedConfig, "gridUnSyncedConfig");
            this.gridUnSyncedConfig.MainView = this.gridViewUnSyncedConfig;
            this.gridUnSyncedConfig.Name = "gridUnSyncedConfig";
            this.gridUnSyncedConfig.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewUnSyncedConfig});
            // 
            // gridViewUnSyncedConfig
            // 
            this.gridViewUnSyncedConfig.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.colUnsyncedAddress,
            this.gridColumn3,
            this.gridColumn5});
            this.gridViewUnSyncedConfig.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
            this.gridViewUnSyncedConfig.GridControl = this.gridUnSyncedConfig;
            this.gridViewUnSyncedConfig.IndicatorWidth = 20;
            this.gridViewUnSyncedConfig.Name = "gridViewUnSyncedConfig";
            this.gridViewUnSyncedConfig.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewUnSyncedConfig.OptionsCustomization.AllowFilter = false;
            this.gridViewUnSyncedConfig.OptionsCustomization.AllowGroup = false;
            this.gridViewUnSyncedConfig.OptionsMenu.EnableColumnMenu = false;
            this.gridViewUnSyncedConfig.OptionsMenu.EnableFooterMenu = false;
            this.gridViewUnSyncedConfig.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewUnSyncedConfig.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewUnSyncedConfig.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "Name";
            this.gridColumn1.Name = "gridColumn1";
            // 
            // colUnsyncedAddress
            // 
            resources.ApplyResources(this.colUnsyncedAddress, "colUnsyncedAddress");
            this.colUnsyncedAddress.FieldName = "Address";
            this.colUnsyncedAddress.Name = "colUnsyncedAddress";
            // 
            // gridColumn3
            // 
            resources.ApplyResources(this.gridColumn3, "gridColumn3");
            this.gridColumn3.ColumnEdit = this.repositoryItemSpinEditPortUnSynced;
            this.gridColumn3.FieldName = "PortNr";
            this.gridColumn3.Name = "gridColumn3";
            // 
            // gridColumn5
            // 
            resources.ApplyResources(this.gridColumn5, "gridColumn5");
            this.gridColumn5.ColumnEdit = this.unsync_unicast_settings;
            this.gridColumn5.FieldName = "Active";
            this.gridColumn5.Name = "gridColumn5";
            // 
            // pnlUnSyncedMulticastConfig
            // 
            resources.ApplyResources(this.pnlUnSyncedMulticastConfig, "pnlUnSyncedMulticastConfig");
            this.pnlUnSyncedMulticastConfig.Controls.Add(this.label9);
            this.pnlUnSyncedMulticastConfig.Controls.Add(this.spUnSyncedTTL);
            this.pnlUnSyncedMulticastConfig.Controls.Add(this.label8);
            this.pnlUnSyncedMulticastConfig.Controls.Add(this.tbUnSyncedMulticast);
            this.pnlUnSyncedMulticastConfig.Controls.Add(this.cbUnSyncedLocalIP);
            this.pnlUnSyncedMulticastConfig.Controls.Add(this.label7);
            this.pnlUnSyncedMulticastConfig.Controls.Add(this.spUnSyncedPort);
            this.pnlUnSyncedMulticastConfig.Controls.Add(this.label6);
            this.pnlUnSyncedMulticastConfig.Name = "pnlUnSyncedMulticastConfig";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // spUnSyncedTTL
            // 
            resources.ApplyResources(this.spUnSyncedTTL, "spUnSyncedTTL");
            this.spUnSyncedTTL.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.spUnSyncedTTL.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spUnSyncedTTL.Name = "spUnSyncedTTL";
            this.toolTip.SetToolTip(this.spUnSyncedTTL, resources.GetString("spUnSyncedTTL.ToolTip"));
            this.spUnSyncedTTL.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.toolTip.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // tbUnSyncedMulticast
            // 
            resources.ApplyResources(this.tbUnSyncedMulticast, "tbUnSyncedMulticast");
            this.tbUnSyncedMulticast.Name = "tbUnSyncedMulticast";
            // 
            // cbUnSyncedLocalIP
            // 
            this.cbUnSyncedLocalIP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnSyncedLocalIP.FormattingEnabled = true;
            resources.ApplyResources(this.cbUnSyncedLocalIP, "cbUnSyncedLocalIP");
            this.cbUnSyncedLocalIP.Name = "cbUnSyncedLocalIP";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // spUnSyncedPort
            // 
            resources.ApplyResources(this.spUnSyncedPort, "spUnSyncedPort");
            this.spUnSyncedPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spUnSyncedPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spUnSyncedPort.Name = "spUnSyncedPort";
            this.spUnSyncedPort.Value = new decimal(new int[] {
            9210,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // pnlGrid
            // 
            resources.ApplyResources(this.pnlGrid, "pnlGrid");
            this.pnlGrid.Controls.Add(this.btConfig);
            this.pnlGrid.Controls.Add(this.label2);
            this.pnlGrid.Controls.Add(this.btDelete);
            this.pnlGrid.Controls.Add(this.btAdd);
            this.pnlGrid.Controls.Add(this.gridConfig);
            this.pnlGrid.Name = "pnlGrid";
            // 
            // btConfig
            // 
            resources.ApplyResources(this.btConfig, "btConfig");
            this.btConfig.Name = "btConfig";
            this.toolTip.SetToolTip(this.btConfig, resources.GetString("btConfig.ToolTip"));
            this.btConfig.Click += new System.EventHandler(this.btConfig_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.toolTip.SetToolTip(this.btDelete, resources.GetString("btDelete.ToolTip"));
            this.btDelete.Click += new System.EventHandler(this.OnBtDeleteClick);
            // 
            // btAdd
            // 
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Image = global::qualelia.Client.IOManagerResources.arrow_rt;
            this.btAdd.Name = "btAdd";
            this.toolTip.SetToolTip(this.btAdd, resources.GetString("btAdd.ToolTip"));
            this.btAdd.Click += new System.EventHandler(this.OnBtAddClick);
            // 
            // gridConfig
            // 
            resources.ApplyResources(this.gridConfig, "gridConfig");
            this.gridConfig.MainView = this.gridViewConfig;
            this.gridConfig.Name = "gridConfig";
            this.gridConfig.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEditPort,
            this.repositoryItemCheckEdit1});
            this.gridConfig.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewConfig});
            // 
            // gridViewConfig
            // 
            this.gridViewConfig.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colAddress,
            this.colPortNr,
            this.colSyncLink,
            this.colActive});
            this.gridViewConfig.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
            this.gridViewConfig.GridControl = this.gridConfig;
            this.gridViewConfig.IndicatorWidth = 20;
            this.gridViewConfig.Name = "gridViewConfig";
            this.gridViewConfig.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewConfig.OptionsCustomization.AllowFilter = false;
            this.gridViewConfig.OptionsCustomization.AllowGroup = false;
            this.gridViewConfig.OptionsMenu.EnableColumnMenu = false;
            this.gridViewConfig.OptionsMenu.EnableFooterMenu = false;
            this.gridViewConfig.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewConfig.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewConfig.OptionsView.ShowGroupPanel = false;
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // colAddress
            // 
            resources.ApplyResources(this.colAddress, "colAddress");
            this.colAddress.FieldName = "Address";
            this.colAddress.Name = "colAddress";
            // 
            // colPortNr
            // 
            resources.ApplyResources(this.colPortNr, "colPortNr");
            this.colPortNr.ColumnEdit = this.repositoryItemSpinEditPort;
            this.colPortNr.FieldName = "PortNr";
            this.colPortNr.Name = "colPortNr";
            // 
            // repositoryItemSpinEditPort
            // 
            resources.ApplyResources(this.repositoryItemSpinEditPort, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEditPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditPort.DisplayFormat.FormatString = "d0";
            this.repositoryItemSpinEditPort.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditPort.EditFormat.FormatString = "d0";
            this.repositoryItemSpinEditPort.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditPort.IsFloatValue = false;
            this.repositoryItemSpinEditPort.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEdit1.Mask.MaskType")));
            this.repositoryItemSpinEditPort.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repositoryItemSpinEditPort.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditPort.Name = "repositoryItemSpinEdit1";
            // 
            // colSyncLink
            // 
            resources.ApplyResources(this.colSyncLink, "colSyncLink");
            this.colSyncLink.FieldName = "SyncLink";
            this.colSyncLink.Name = "colSyncLink";
            this.colSyncLink.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            // 
            // colActive
            // 
            resources.ApplyResources(this.colActive, "colActive");
            this.colActive.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colActive.FieldName = "Active";
            this.colActive.Name = "colActive";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.FormattingEnabled = true;
            resources.ApplyResources(this.cbMode, "cbMode");
            this.cbMode.Name = "cbMode";
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.OnModeChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // pnlConfig
            // 
            resources.ApplyResources(this.pnlConfig, "pnlConfig");
            this.pnlConfig.Controls.Add(this.spPortNr);
            this.pnlConfig.Controls.Add(this.lbPortNr);
            this.pnlConfig.Controls.Add(this.label5);
            this.pnlConfig.Controls.Add(this.spTimeout);
            this.pnlConfig.Controls.Add(this.label1);
            this.pnlConfig.Name = "pnlConfig";
            // 
            // spPortNr
            // 
            resources.ApplyResources(this.spPortNr, "spPortNr");
            this.spPortNr.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spPortNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spPortNr.Name = "spPortNr";
            this.spPortNr.Value = new decimal(new int[] {
            9210,
            0,
            0,
            0});
            // 
            // lbPortNr
            // 
            resources.ApplyResources(this.lbPortNr, "lbPortNr");
            this.lbPortNr.Name = "lbPortNr";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // spTimeout
            // 
            resources.ApplyResources(this.spTimeout, "spTimeout");
            this.spTimeout.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabDiag
            // 
            this.tabDiag.Controls.Add(this.tbUnSyncedState);
            this.tabDiag.Controls.Add(this.label10);
            this.tabDiag.Controls.Add(this.tbActMode);
            this.tabDiag.Controls.Add(this.label3);
            this.tabDiag.Controls.Add(this.gridDiag);
            this.tabDiag.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabDiag.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabDiag.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabDiag, "tabDiag");
            this.tabDiag.Name = "tabDiag";
            this.tabDiag.SelectBackColor = System.Drawing.Color.Empty;
            this.tabDiag.Selected = false;
            this.tabDiag.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabDiag.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // tbUnSyncedState
            // 
            resources.ApplyResources(this.tbUnSyncedState, "tbUnSyncedState");
            this.tbUnSyncedState.Name = "tbUnSyncedState";
            this.tbUnSyncedState.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbActMode
            // 
            resources.ApplyResources(this.tbActMode, "tbActMode");
            this.tbActMode.Name = "tbActMode";
            this.tbActMode.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // gridDiag
            // 
            resources.ApplyResources(this.gridDiag, "gridDiag");
            this.gridDiag.MainView = this.gridViewDiag;
            this.gridDiag.Name = "gridDiag";
            this.gridDiag.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDiag});
            // 
            // gridViewDiag
            // 
            this.gridViewDiag.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDiagMode,
            this.colDiagName,
            this.colDiagEndPoint,
            this.colDiagMsgRecv,
            this.colDiagMsgSent});
            this.gridViewDiag.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewDiag.GridControl = this.gridDiag;
            this.gridViewDiag.GroupCount = 1;
            this.gridViewDiag.IndicatorWidth = 20;
            this.gridViewDiag.Name = "gridViewDiag";
            this.gridViewDiag.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridViewDiag.OptionsBehavior.Editable = false;
            this.gridViewDiag.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridViewDiag.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewDiag.OptionsCustomization.AllowFilter = false;
            this.gridViewDiag.OptionsCustomization.AllowSort = false;
            this.gridViewDiag.OptionsMenu.EnableColumnMenu = false;
            this.gridViewDiag.OptionsMenu.EnableFooterMenu = false;
            this.gridViewDiag.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewDiag.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewDiag.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewDiag.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewDiag.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewDiag.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewDiag.OptionsView.ShowGroupPanel = false;
            this.gridViewDiag.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colDiagMode, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewDiag.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewDiag_CustomDrawCell);
            this.gridViewDiag.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridViewDiag_CustomDrawGroupRow);
            // 
            // colDiagMode
            // 
            resources.ApplyResources(this.colDiagMode, "colDiagMode");
            this.colDiagMode.FieldName = "Mode";
            this.colDiagMode.Name = "colDiagMode";
            // 
            // colDiagName
            // 
            resources.ApplyResources(this.colDiagName, "colDiagName");
            this.colDiagName.FieldName = "Name";
            this.colDiagName.Name = "colDiagName";
            // 
            // colDiagEndPoint
            // 
            resources.ApplyResources(this.colDiagEndPoint, "colDiagEndPoint");
            this.colDiagEndPoint.FieldName = "EndPoint";
            this.colDiagEndPoint.Name = "colDiagEndPoint";
            // 
            // colDiagMsgRecv
            // 
            resources.ApplyResources(this.colDiagMsgRecv, "colDiagMsgRecv");
            this.colDiagMsgRecv.FieldName = "MsgRecv";
            this.colDiagMsgRecv.Name = "colDiagMsgRecv";
            // 
            // colDiagMsgSent
            // 
            resources.ApplyResources(this.colDiagMsgSent, "colDiagMsgSent");
            this.colDiagMsgSent.FieldName = "MsgSent";
            this.colDiagMsgSent.Name = "colDiagMsgSent";
            // 
            // MultiStationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "MultiStationControl";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPortUnSynced)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.unsync_unicast_settings)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabConfig.ResumeLayout(false);
            this.tabConfig.PerformLayout();
            this.pnlUnSynced.ResumeLayout(false);
            this.pnlUnSynced.PerformLayout();
            this.pnlUnSyncedUnicastConfig.ResumeLayout(false);
            this.pnlUnSyncedUnicastConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spUnicastPortNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridUnSyncedConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewUnSyncedConfig)).EndInit();
            this.pnlUnSyncedMulticastConfig.ResumeLayout(false);
            this.pnlUnSyncedMulticastConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spUnSyncedTTL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spUnSyncedPort)).EndInit();
            this.pnlGrid.ResumeLayout(false);
            this.pnlGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.pnlConfig.ResumeLayout(false);
            this.pnlConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
            this.tabDiag.ResumeLayout(false);
            this.tabDiag.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDiag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDiag)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabConfig;
        private System.Windows.Forms.ComboBox cbMode;
        private System.Windows.Forms.NumericUpDown spTimeout;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
        private System.Windows.Forms.Panel pnlConfig;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.Button btAdd;
        private DevExpress.XtraGrid.GridControl gridConfig;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewConfig;
        private System.Windows.Forms.NumericUpDown spPortNr;
        private System.Windows.Forms.Label lbPortNr;
        private System.Windows.Forms.Label label5;
        private DevExpress.XtraGrid.GridControl gridDiag;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDiag;
        private DevExpress.XtraGrid.Columns.GridColumn colDiagMode;
        private DevExpress.XtraGrid.Columns.GridColumn colDiagName;
        private DevExpress.XtraGrid.Columns.GridColumn colDiagEndPoint;
        private DevExpress.XtraGrid.Columns.GridColumn colDiagMsgRecv;
        private DevExpress.XtraGrid.Columns.GridColumn colDiagMsgSent;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colAddress;
        private DevExpress.XtraGrid.Columns.GridColumn colPortNr;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditPort;
        private System.Windows.Forms.Panel pnlGrid;
        private System.Windows.Forms.Button btConfig;
        private DevExpress.XtraGrid.Columns.GridColumn colSyncLink;
        private DevExpress.XtraGrid.Columns.GridColumn colActive;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbUnSyncedLocalIP;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown spUnSyncedPort;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbUnSyncedMulticast;
        private System.Windows.Forms.Panel pnlUnSynced;
        private System.Windows.Forms.Panel pnlUnSyncedMulticastConfig;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown spUnSyncedTTL;
        private System.Windows.Forms.TextBox tbActMode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbUnSyncedState;
        private RepositoryItemSpinEdit repositoryItemSpinEditPortUnSynced;
        private RepositoryItemCheckEdit unsync_unicast_settings;
        private Label label12;
        private ComboBox cbUnSyncedMode;
        private Panel pnlUnSyncedUnicastConfig;
        private NumericUpDown spUnicastPortNr;
        private Label label13;
        private Label label11;
        private Button btDeleteUnSynced_Unicast;
        private Button btAddUnSynced_Unicast;
        private GridControl gridUnSyncedConfig;
        private GridView gridViewUnSyncedConfig;
        private GridColumn gridColumn1;
        private GridColumn colUnsyncedAddress;
        private GridColumn gridColumn3;
        private GridColumn gridColumn5;
        private ToolTip toolTip;
    }
}
