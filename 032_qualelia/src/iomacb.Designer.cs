using System;

partial class iomacb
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
        if (disposing && (components != null))
        {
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomacb));
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
        this.cbConnection = new iomah();
        this.btGetparameters = new System.Windows.Forms.Button();
        this.btTestQuery = new System.Windows.Forms.Button();
        this.pnlResultGrid = new System.Windows.Forms.Panel();
        this.queryResults = new iomacc();
        this.gbSqlConfig = new System.Windows.Forms.GroupBox();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.label1 = new System.Windows.Forms.Label();
        this.lbSql = new System.Windows.Forms.Label();
        this.gcParameterBinding = new DevExpress.XtraGrid.GridControl();
        this.gvBinding = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.gcSqlParam = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colDelButton = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        this.gcPdaSignal = new DevExpress.XtraGrid.Columns.GridColumn();
        this.gcTestValue = new DevExpress.XtraGrid.Columns.GridColumn();
        this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
        this.lbDatabase = new System.Windows.Forms.Label();
        this.richEditSql = new DevExpress.XtraRichEdit.RichEditControl();
        this.panel1 = new System.Windows.Forms.Panel();
        this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
        this.pnlResultGrid.SuspendLayout();
        this.gbSqlConfig.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gcParameterBinding)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gvBinding)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.colDelButton)).BeginInit();
        this.tableLayoutPanel2.SuspendLayout();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // cbConnection
        // 
        resources.ApplyResources(this.cbConnection, "cbConnection");
        this.cbConnection.iomb = -1;
        this.cbConnection.DisplayMember = "Text";
        this.cbConnection.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.cbConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbConnection.FormattingEnabled = true;
        this.cbConnection.ioma = null;
        this.cbConnection.Name = "cbConnection";
        this.cbConnection.SelectionChangeCommitted += new EventHandler(this.handleConnectionChanged);
        // 
        // btGetparameters
        // 
        resources.ApplyResources(this.btGetparameters, "btGetparameters");
        this.btGetparameters.Name = "btGetparameters";
        this.toolTip1.SetToolTip(this.btGetparameters, resources.GetString("btGetparameters.ToolTip"));
        this.btGetparameters.UseVisualStyleBackColor = true;
        this.btGetparameters.Click += new EventHandler(this.getParametersClicked);
        // 
        // btTestQuery
        // 
        resources.ApplyResources(this.btTestQuery, "btTestQuery");
        this.btTestQuery.Name = "btTestQuery";
        this.btTestQuery.UseVisualStyleBackColor = true;
        this.btTestQuery.Click += new EventHandler(this.testQueryClicked);
        // 
        // pnlResultGrid
        // 
        this.pnlResultGrid.Controls.Add(this.queryResults);
        resources.ApplyResources(this.pnlResultGrid, "pnlResultGrid");
        this.pnlResultGrid.Name = "pnlResultGrid";
        // 
        // queryResults
        // 
        this.queryResults.ApplyEnabled = false;
        resources.ApplyResources(this.queryResults, "queryResults");
        this.queryResults.Name = "queryResults";
        this.queryResults.StatusChanged += new System.EventHandler(this.handleStatusChanged);
        // 
        // gbSqlConfig
        // 
        this.gbSqlConfig.Controls.Add(this.tableLayoutPanel1);
        resources.ApplyResources(this.gbSqlConfig, "gbSqlConfig");
        this.gbSqlConfig.Name = "gbSqlConfig";
        this.gbSqlConfig.TabStop = false;
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
        this.tableLayoutPanel1.Controls.Add(this.label1, 2, 1);
        this.tableLayoutPanel1.Controls.Add(this.lbSql, 0, 1);
        this.tableLayoutPanel1.Controls.Add(this.gcParameterBinding, 2, 2);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.btTestQuery, 2, 3);
        this.tableLayoutPanel1.Controls.Add(this.btGetparameters, 1, 2);
        this.tableLayoutPanel1.Controls.Add(this.richEditSql, 0, 2);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // lbSql
        // 
        resources.ApplyResources(this.lbSql, "lbSql");
        this.lbSql.Name = "lbSql";
        // 
        // gcParameterBinding
        // 
        resources.ApplyResources(this.gcParameterBinding, "gcParameterBinding");
        this.gcParameterBinding.MainView = this.gvBinding;
        this.gcParameterBinding.Name = "gcParameterBinding";
        this.gcParameterBinding.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
        this.colDelButton});
        this.gcParameterBinding.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        this.gvBinding});
        // 
        // gvBinding
        // 
        this.gvBinding.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
        this.gcSqlParam,
        this.gcPdaSignal,
        this.gcTestValue});
        this.gvBinding.GridControl = this.gcParameterBinding;
        this.gvBinding.Name = "gvBinding";
        this.gvBinding.OptionsFilter.AllowFilterEditor = false;
        this.gvBinding.OptionsView.ShowGroupPanel = false;
        this.gvBinding.DragObjectStart += new DevExpress.XtraGrid.Views.Base.DragObjectStartEventHandler(this.handleGridViewDragInitializing);
        this.gvBinding.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.handleGridViewPopupMenuShowing);
        // 
        // gcSqlParam
        // 
        resources.ApplyResources(this.gcSqlParam, "gcSqlParam");
        this.gcSqlParam.ColumnEdit = this.colDelButton;
        this.gcSqlParam.FieldName = "SqlParameter";
        this.gcSqlParam.Name = "gcSqlParam";
        this.gcSqlParam.OptionsFilter.AllowAutoFilter = false;
        this.gcSqlParam.OptionsFilter.AllowFilter = false;
        this.gcSqlParam.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowForFocusedRow;
        // 
        // colDelButton
        // 
        resources.ApplyResources(this.colDelButton, "colDelButton");
        this.colDelButton.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("colDelButton.Buttons"))), resources.GetString("colDelButton.Buttons1"), ((int)(resources.GetObject("colDelButton.Buttons2"))), ((bool)(resources.GetObject("colDelButton.Buttons3"))), ((bool)(resources.GetObject("colDelButton.Buttons4"))), ((bool)(resources.GetObject("colDelButton.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("colDelButton.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("colDelButton.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.Delete), serializableAppearanceObject1, resources.GetString("colDelButton.Buttons8"), resources.GetObject("colDelButton.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("colDelButton.Buttons10"))), ((bool)(resources.GetObject("colDelButton.Buttons11"))))});
        this.colDelButton.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
        this.colDelButton.Name = "colDelButton";
        this.colDelButton.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.handleRemoveButtonClicked);
        this.colDelButton.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.handleGridViewEditValueChanging);
        // 
        // gcPdaSignal
        // 
        resources.ApplyResources(this.gcPdaSignal, "gcPdaSignal");
        this.gcPdaSignal.FieldName = "SignalId";
        this.gcPdaSignal.Name = "gcPdaSignal";
        this.gcPdaSignal.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.gcPdaSignal.OptionsFilter.AllowAutoFilter = false;
        this.gcPdaSignal.OptionsFilter.AllowFilter = false;
        // 
        // gcTestValue
        // 
        resources.ApplyResources(this.gcTestValue, "gcTestValue");
        this.gcTestValue.FieldName = "TestValue";
        this.gcTestValue.Name = "gcTestValue";
        this.gcTestValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.gcTestValue.OptionsFilter.AllowAutoFilter = false;
        this.gcTestValue.OptionsFilter.AllowFilter = false;
        // 
        // tableLayoutPanel2
        // 
        resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
        this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
        this.tableLayoutPanel2.Controls.Add(this.cbConnection, 1, 0);
        this.tableLayoutPanel2.Controls.Add(this.lbDatabase, 0, 0);
        this.tableLayoutPanel2.Name = "tableLayoutPanel2";
        // 
        // lbDatabase
        // 
        resources.ApplyResources(this.lbDatabase, "lbDatabase");
        this.lbDatabase.Name = "lbDatabase";
        // 
        // richEditSql
        // 
        this.richEditSql.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
        this.richEditSql.Appearance.Text.Font = ((System.Drawing.Font)(resources.GetObject("richEditSql.Appearance.Text.Font")));
        this.richEditSql.Appearance.Text.Options.UseFont = true;
        this.richEditSql.Appearance.Text.Options.UseTextOptions = true;
        this.richEditSql.Appearance.Text.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
        resources.ApplyResources(this.richEditSql, "richEditSql");
        this.richEditSql.Name = "richEditSql";
        this.richEditSql.Options.Behavior.CreateNew = DevExpress.XtraRichEdit.DocumentCapability.Hidden;
        this.richEditSql.Options.Behavior.FontSource = DevExpress.XtraRichEdit.RichEditBaseValueSource.Control;
        this.richEditSql.Options.Behavior.KeepTextHighlightingOnClearFormatting = false;
        this.richEditSql.Options.Behavior.Open = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.Behavior.PasteSingleCellAsText = true;
        this.richEditSql.Options.Behavior.Printing = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.Behavior.Save = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.Behavior.SaveAs = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.Behavior.ShowPopupMenu = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.Bookmarks = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.CharacterFormatting = DevExpress.XtraRichEdit.DocumentCapability.Disabled;
        this.richEditSql.Options.DocumentCapabilities.CharacterStyle = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.Comments = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.EndNotes = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.FloatingObjects = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.FootNotes = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.HeadersFooters = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.Hyperlinks = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.InlinePictures = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.Numbering.Bulleted = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.Numbering.MultiLevel = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.Numbering.Simple = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.ParagraphFormatting = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.ParagraphFrames = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.ParagraphStyle = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.ParagraphTabs = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentCapabilities.Tables = DevExpress.XtraRichEdit.DocumentCapability.Enabled;
        this.richEditSql.Options.DocumentSaveOptions.CurrentFormat = DevExpress.XtraRichEdit.DocumentFormat.PlainText;
        this.richEditSql.Options.DocumentSaveOptions.DefaultFormat = DevExpress.XtraRichEdit.DocumentFormat.PlainText;
        this.richEditSql.Options.Export.PlainText.Encoding = ((System.Text.Encoding)(resources.GetObject("richEditSql.Options.Export.PlainText.Encoding")));
        this.richEditSql.Options.Export.PlainText.ExportBulletsAndNumbering = false;
        this.richEditSql.Options.FormattingMarkVisibility.ParagraphMark = DevExpress.XtraRichEdit.RichEditFormattingMarkVisibility.Hidden;
        this.richEditSql.Options.FormattingMarkVisibility.Space = DevExpress.XtraRichEdit.RichEditFormattingMarkVisibility.Hidden;
        this.richEditSql.Options.FormattingMarkVisibility.TabCharacter = DevExpress.XtraRichEdit.RichEditFormattingMarkVisibility.Hidden;
        this.richEditSql.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
        this.richEditSql.Options.HorizontalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Visible;
        this.richEditSql.Options.TableOptions.GridLines = DevExpress.XtraRichEdit.RichEditTableGridLinesVisibility.Hidden;
        this.richEditSql.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
        this.richEditSql.Views.DraftView.AdjustColorsToSkins = true;
        this.richEditSql.Views.DraftView.AllowDisplayLineNumbers = true;
        this.richEditSql.Views.SimpleView.AllowDisplayLineNumbers = true;
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.gbSqlConfig);
        resources.ApplyResources(this.panel1, "panel1");
        this.panel1.Name = "panel1";
        // 
        // iomacb
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.pnlResultGrid);
        this.Name = "SqlQueryOrCommandControl";
        this.pnlResultGrid.ResumeLayout(false);
        this.gbSqlConfig.ResumeLayout(false);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gcParameterBinding)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gvBinding)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.colDelButton)).EndInit();
        this.tableLayoutPanel2.ResumeLayout(false);
        this.tableLayoutPanel2.PerformLayout();
        this.panel1.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion

    iomah cbConnection;
    System.Windows.Forms.Button btGetparameters;
    System.Windows.Forms.Button btTestQuery;
    System.Windows.Forms.Panel pnlResultGrid;
    System.Windows.Forms.GroupBox gbSqlConfig;
    System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    System.Windows.Forms.Label lbSql;
    System.Windows.Forms.Label label1;
    DevExpress.XtraGrid.GridControl gcParameterBinding;
    DevExpress.XtraGrid.Views.Grid.GridView gvBinding;
    DevExpress.XtraGrid.Columns.GridColumn gcSqlParam;
    DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit colDelButton;
    DevExpress.XtraGrid.Columns.GridColumn gcPdaSignal;
    DevExpress.XtraGrid.Columns.GridColumn gcTestValue;
    System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    System.Windows.Forms.Label lbDatabase;
    DevExpress.XtraRichEdit.RichEditControl richEditSql;
    System.Windows.Forms.Panel panel1;
    private iomacc queryResults;
    private System.Windows.Forms.ToolTip toolTip1;
}
