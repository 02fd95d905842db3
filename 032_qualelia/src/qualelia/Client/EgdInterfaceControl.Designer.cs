using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using qualelia;
using qualelia.Properties;
using qualelia.Utility;
using qualelia.Plugins;
using qualelia.DataBrowser;
using qualelia.Controls;
using qualelia.Client.IoManager.EGD;

namespace qualelia.Client
{
    internal partial class EgdInterfaceControl : UserControl, IIoManagerPageControl
    {
        #region RegionEgd

        private System.ComponentModel.IContainer components;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl;
        private Crownwood.DotNetMagic.Controls.TabPage tabConn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn gridColSource;
        private DevExpress.XtraGrid.Columns.GridColumn gridColMsgCount;
        private DevExpress.XtraGrid.Columns.GridColumn gridColSeqErr;
        private DevExpress.XtraGrid.Columns.GridColumn gridColLength;
        private System.Windows.Forms.TextBox tbNoMoreFree;
        private System.Windows.Forms.TextBox tbInvalidFormat;
        private System.Windows.Forms.TextBox tbInvalidLength;
        private System.Windows.Forms.ToolTip connToolTip;
        private DevExpress.XtraGrid.Columns.GridColumn gridColProducerID;
        private DevExpress.XtraGrid.Columns.GridColumn gridColExchangeID;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown spPortNumber;
        private DevExpress.XtraGrid.Columns.GridColumn gridColMsgType;
        private DevExpress.XtraGrid.Columns.GridColumn gridColJoinErrors;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnFirewall;
        private Crownwood.DotNetMagic.Controls.TabPage tabHex;
        private System.Drawing.StringFormat stringFormat = null;
        private Font fontBold;
        private Font fontDefault;
        #endregion

        public EgdInterfaceControl()
        {
            diagResult = -1;
            requests = new DiagnoseRequest[1];
            hexBuffer = new byte[1024];
            hexBufferSize = 64 * 1432;

            InitializeComponent();
            tabControl.SelectedIndex = 0;
            tabControl.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
            global::cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl);
            tabConn.ImageIndex = 111;
            tabHex.ImageIndex = 56;

            hexControl = new HexControl();
            hexControl.Height = Math.Min(hexControl.Height, this.tabHex.Height - 20);
            hexControl.Location = new Point(95, 10);
            hexControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            hexControl.SetData(hexBuffer);
            hexControl.StartAddressTextBoxChanged += new EventHandler(hexControl_StartAddressTextBoxChanged);
            tabHex.Controls.Add(hexControl);

            tabControl.PageGotFocus += new EventHandler(tabControl_PageGotFocus);
            
            // init gridview
            exchangeInfos = new EgdExchangeInfo[64];
            for (int i = 0; i < exchangeInfos.Length; i++)
            {
                exchangeInfos[i] = new EgdExchangeInfo();
            }
            gridControl.DataSource = exchangeInfos;

            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridView.Columns)
                col.Caption = col.Caption.Replace(@"\r\n", "\r\n");

            fontDefault = gridView.Appearance.Row.Font;
            fontBold = new Font(fontDefault, FontStyle.Bold);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EgdInterfaceControl));
            this.tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabConn = new Crownwood.DotNetMagic.Controls.TabPage();
            this.btnFirewall = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.spPortNumber = new System.Windows.Forms.NumericUpDown();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColProducerID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColExchangeID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColMsgCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColSeqErr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColMsgType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColJoinErrors = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tbNoMoreFree = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbInvalidFormat = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbInvalidLength = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
            this.connToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl.SuspendLayout();
            this.tabConn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.BoldSelectedPage = true;
            resources.ApplyResources(this.tabControl, "tabControl1");
            this.tabControl.MediaPlayerDockSides = false;
            this.tabControl.Name = "tabControl1";
            this.tabControl.OfficeDockSides = false;
            this.tabControl.PositionTop = true;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.ShowDropSelect = false;
            this.tabControl.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
            this.tabControl.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConn,
            this.tabHex});
            this.tabControl.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl.TextTips = true;
            this.tabControl.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.TabControlSelectionChanged);
            // 
            // tabConn
            // 
            this.tabConn.Controls.Add(this.btnFirewall);
            this.tabConn.Controls.Add(this.btnReset);
            this.tabConn.Controls.Add(this.label4);
            this.tabConn.Controls.Add(this.spPortNumber);
            this.tabConn.Controls.Add(this.gridControl);
            this.tabConn.Controls.Add(this.tbNoMoreFree);
            this.tabConn.Controls.Add(this.label3);
            this.tabConn.Controls.Add(this.tbInvalidFormat);
            this.tabConn.Controls.Add(this.label2);
            this.tabConn.Controls.Add(this.tbInvalidLength);
            this.tabConn.Controls.Add(this.label1);
            this.tabConn.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabConn.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabConn.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabConn, "tabConn");
            this.tabConn.Name = "tabConn";
            this.tabConn.SelectBackColor = System.Drawing.Color.Empty;
            this.tabConn.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabConn.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // btnFirewall
            // 
            resources.ApplyResources(this.btnFirewall, "btAddToFirewall");
            this.btnFirewall.Name = "btAddToFirewall";
            this.btnFirewall.UseVisualStyleBackColor = true;
            this.btnFirewall.Click += new System.EventHandler(this.btnFirewall_Click);
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btReset");
            this.btnReset.Name = "btReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // spPortNumber
            // 
            resources.ApplyResources(this.spPortNumber, "spPortNr");
            this.spPortNumber.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spPortNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spPortNumber.Name = "spPortNr";
            this.spPortNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl1");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl1";
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.gridView.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.gridView.ColumnPanelRowHeight = 40;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColSource,
            this.gridColProducerID,
            this.gridColExchangeID,
            this.gridColMsgCount,
            this.gridColSeqErr,
            this.gridColLength,
            this.gridColMsgType,
            this.gridColJoinErrors});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = this.gridControl;
            this.gridView.IndicatorWidth = 24;
            this.gridView.Name = "gridView1";
            this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridView.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
            // 
            // gridColSource
            // 
            resources.ApplyResources(this.gridColSource, "colSourceIP");
            this.gridColSource.FieldName = "SourceIPAddress";
            this.gridColSource.Name = "colSourceIP";
            this.gridColSource.OptionsFilter.AllowAutoFilter = false;
            this.gridColSource.OptionsFilter.AllowFilter = false;
            // 
            // gridColProducerID
            // 
            resources.ApplyResources(this.gridColProducerID, "colProducerID");
            this.gridColProducerID.FieldName = "ProducerId";
            this.gridColProducerID.Name = "colProducerID";
            this.gridColProducerID.OptionsFilter.AllowAutoFilter = false;
            this.gridColProducerID.OptionsFilter.AllowFilter = false;
            // 
            // gridColExchangeID
            // 
            resources.ApplyResources(this.gridColExchangeID, "colExchangeID");
            this.gridColExchangeID.FieldName = "ExchangeId";
            this.gridColExchangeID.Name = "colExchangeID";
            this.gridColExchangeID.OptionsFilter.AllowAutoFilter = false;
            this.gridColExchangeID.OptionsFilter.AllowFilter = false;
            // 
            // gridColMsgCount
            // 
            resources.ApplyResources(this.gridColMsgCount, "colMsgCount");
            this.gridColMsgCount.FieldName = "ReceiveMessageCounter";
            this.gridColMsgCount.Name = "colMsgCount";
            this.gridColMsgCount.OptionsFilter.AllowAutoFilter = false;
            this.gridColMsgCount.OptionsFilter.AllowFilter = false;
            // 
            // gridColSeqErr
            // 
            resources.ApplyResources(this.gridColSeqErr, "colSeqError");
            this.gridColSeqErr.FieldName = "SeqErrorCounter";
            this.gridColSeqErr.Name = "colSeqError";
            this.gridColSeqErr.OptionsFilter.AllowAutoFilter = false;
            this.gridColSeqErr.OptionsFilter.AllowFilter = false;
            // 
            // gridColLength
            // 
            resources.ApplyResources(this.gridColLength, "colLength");
            this.gridColLength.FieldName = "LenReceived";
            this.gridColLength.Name = "colLength";
            this.gridColLength.OptionsFilter.AllowAutoFilter = false;
            this.gridColLength.OptionsFilter.AllowFilter = false;
            // 
            // gridColMsgType
            // 
            resources.ApplyResources(this.gridColMsgType, "colMsgType");
            this.gridColMsgType.FieldName = "UniMulticastError";
            this.gridColMsgType.Name = "colMsgType";
            this.gridColMsgType.OptionsFilter.AllowAutoFilter = false;
            this.gridColMsgType.OptionsFilter.AllowFilter = false;
            // 
            // gridColJoinErrors
            // 
            resources.ApplyResources(this.gridColJoinErrors, "colJoinErrors");
            this.gridColJoinErrors.FieldName = "JoinErrors";
            this.gridColJoinErrors.Name = "colJoinErrors";
            this.gridColJoinErrors.OptionsFilter.AllowAutoFilter = false;
            this.gridColJoinErrors.OptionsFilter.AllowFilter = false;
            // 
            // tbNoMoreFree
            // 
            resources.ApplyResources(this.tbNoMoreFree, "tbNoMoreFree");
            this.tbNoMoreFree.Name = "tbNoMoreFree";
            this.tbNoMoreFree.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbInvalidFormat
            // 
            resources.ApplyResources(this.tbInvalidFormat, "tbInvalidFormat");
            this.tbInvalidFormat.Name = "tbInvalidFormat";
            this.tbInvalidFormat.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbInvalidLength
            // 
            resources.ApplyResources(this.tbInvalidLength, "tbInvalidLength");
            this.tbInvalidLength.Name = "tbInvalidLength";
            this.tbInvalidLength.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabHex
            // 
            this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabHex, "tabHex");
            this.tabHex.Name = "tabHex";
            this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
            this.tabHex.Selected = false;
            this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // EgdInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "EgdInterfaceControl";
            this.tabControl.ResumeLayout(false);
            this.tabConn.ResumeLayout(false);
            this.tabConn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
