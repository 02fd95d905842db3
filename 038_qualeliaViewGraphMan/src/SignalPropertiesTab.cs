/*
 * Provides an editor for how a graph's signals are drawn and how its title looks, working either
 * on one live Graph or on the default preference settings. LoadDatasource fills an ArrayList of
 * ChannelRefInfo rows that is bound to the grid, and the grid's editors write changes into those
 * row objects. SaveDatasource later copies the rows and the title controls back to the ChannelRef
 * objects or to the PrefGraph. Signals removed through the context menu are parked in
 * deletedChannels and are taken off their axes only when SaveDatasource runs. ChannelRefInfo's
 * static palette and id parser are shared by all rows; LoadDatasource sets them and Dispose clears
 * them, so a load must come before the grid paints or saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using qualelia.Client.Resources;
using qualelia.Client.View;
using qualelia.Processing;
using qualelia.Processing.XmlOperations.Helpers;
using qualelia.View;
using qualelia.View.Utility;
using qualelia.View.GraphMan;
using qualelia.Utility;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// The same control serves as a properties node for a single graph and as a preferences node,
    /// and bPreferences records which of the two roles the last load used.
    /// </summary>
    internal class SignalPropertiesTab : UserControl, qualelia.View.GraphMan.Common.IViewPropertiesNode, Client.View.IViewPreferencesNode
    {
        protected GridControl gridControl1;
        protected GridView gridView1;
        protected RepositoryItemTextEdit repositoryItemTextEdit1;
        protected GridColumn colName;
        protected GridColumn colColor;
        protected GridColumn colWidth;
        protected RepositoryItemCheckEdit repositoryItemCheckEdit1;
        protected RepositoryItemSpinEdit repositoryItemSpinEdit1;
        protected RepositoryItemColorComboEdit repComboEdit;
        protected RepositoryItemPaintStyleComboEdit repPaintStyleEdit;
        protected GridColumn colDynColor;
        protected RepositoryItemChannelTreeEdit repDynColorEdit;
        protected RepositoryItemChannelTreeEdit repDynWidthEdit;
        protected RepositoryItemChannelTreeEdit repVisibilityEdit;
        protected RepositoryItemChannelTreeEdit repChannelEdit;
        protected RepositoryItemChannelTreeEdit repLengthChannelEdit;
        private GridColumn colLength;
        private GridColumn colLengthRes;
        protected GridColumn colPaintStyle;
        private RepositoryItemSpinEdit repositoryItemSpinEdit2;
        protected GenericValueEditor edFont;
        private System.ComponentModel.Container components = null;

        protected GridColumn colDynWidth;
        private System.Windows.Forms.Panel pnlTitle;
        private System.Windows.Forms.GroupBox gbTitle;
        private System.Windows.Forms.Panel pnlTitleApp;
        private System.Windows.Forms.Label lbFore;
        private System.Windows.Forms.Label lbFont;
        private System.Windows.Forms.TextBox tbFontDummy;
        private System.Windows.Forms.Label lbAlignment;
        private ButtonColorEdit btColor;
        private System.Windows.Forms.RadioButton rbAlignLeft;
        private System.Windows.Forms.RadioButton rbAlignRight;
        private System.Windows.Forms.RadioButton rbAlignMiddle;
        private System.Windows.Forms.Panel pnlTitleText;
        private System.Windows.Forms.Label lbText;
        private System.Windows.Forms.TextBox tbTitle;
        private UserStringCombobox titleEditor;
        protected GridColumn colDynVisibility;
        /// <summary>
        /// When this is non-null, CreateTree builds HD signal trees instead of the host's channel
        /// tree, and the preference rows are flagged as HD.
        /// </summary>
        protected HD.View.HdSignalTree.Properties hdProp;
        protected PrefGraph prefGraph;
        /// <summary>
        /// Set by LoadDatasource; SaveDatasource and the right-click handler use it to pick the
        /// preference path or the live-graph path.
        /// </summary>
        protected bool bPreferences;
        /// <summary>
        /// True only when the loaded graph's x axis is a PlrLengthAxis; it shows the length columns
        /// and decides whether SaveDatasource writes the length fields.
        /// </summary>
        protected bool bShowLengthChannel;

        /// <summary>
        /// The live graph being edited; it stays null until the first non-preference
        /// LoadDatasource.
        /// </summary>
        protected Graph au;
        protected qualelia.Client.View.IViewHost3 host3;
        protected ContextMenuStrip contextMenu;
        protected ToolStripItem removeSignalMenuItem;

        /// <summary>
        /// Without hdProp the host supplies the tree; otherwise a new HdSignalTree is built from
        /// the host's IHdReader service and configured from hdProp. Each caller gets its own tree,
        /// so each column editor can carry its own filter.
        /// </summary>
        private Client.View.IChannelTree CreateTree(qualelia.Client.View.IViewHost3 host3, qualelia.HD.View.HdSignalTree.Properties hdProp)
        {
            if (hdProp == null)
                return host3.CreateChannelTree();
            else
            {
                var tree = new qualelia.HD.View.HdSignalTree(host3.GetService(typeof(qualelia.HD.Client.Interfaces.IHdReader)) as qualelia.HD.Client.Interfaces.IHdReader, false);
                tree.Apply(hdProp);
                return tree;
            }
        }
    
   
        /// <summary>
        /// Grid rows. In preference mode it holds exactly three rows, analog, digital and text, in
        /// that order, and SaveDatasource reads them back by index 0 to 2.
        /// </summary>
        protected ArrayList channels = new ArrayList();
        /// <summary>
        /// Rows removed through the context menu; their ChannelRefs stay on their axes until
        /// SaveDatasource removes and disposes them.
        /// </summary>
        protected List<ChannelRefInfo> deletedChannels = new List<ChannelRefInfo>();
        /// <summary>
        /// Returned by Nodes as the preference subnodes; nothing in this class adds to it.
        /// </summary>
        protected List<qualelia.Client.View.IViewPreferencesNode> nodes = new List<qualelia.Client.View.IViewPreferencesNode>();

        /// <summary>
        /// Only builds the designer layout; the repository editors, context menu, captions and the
        /// font and title editors are set up by the host constructor.
        /// </summary>
        public SignalPropertiesTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets up everything that needs the host: localized captions, the color, paint-style and
        /// channel editors, the context menu and the font and title editors.
        /// </summary>
        public SignalPropertiesTab(qualelia.Client.View.IViewHost host, qualelia.HD.View.HdSignalTree.Properties hdProp)
        {
            InitializeComponent();
            // In the designer there is no host, so host-dependent setup is skipped.
            if (DesignMode)
                return;
            
            this.hdProp = hdProp;
            colName.Caption = Properties.Resources.strName;
            colColor.Caption = Properties.Resources.strColor;
            colWidth.Caption = Properties.Resources.strPenWidth;
            colDynColor.Caption = Properties.Resources.strDynamicColor;
            colDynWidth.Caption = Properties.Resources.strDynamicWidth;
            colDynVisibility.Caption = Properties.Resources.strDynamicVisibility;
            // These resource strings contain a literal backslash-r-backslash-n; Replace turns it
            // into a real line break so the caption wraps onto two header lines.
            colLength.Caption = Properties.Resources.strLengthChannel.Replace("\\r\\n", "\r\n");
            colLengthRes.Caption = Properties.Resources.strLengthResolution.Replace("\\r\\n", "\r\n");
            colPaintStyle.Caption = Properties.Resources.strStyle;

            // The color editor is created here rather than in the designer; its
            // SelectedIndexChanged closes the editor so a picked color is committed to the row at
            // once.
            repComboEdit = new RepositoryItemColorComboEdit();
            colColor.ColumnEdit = repComboEdit;
            repComboEdit.SelectedIndexChanged += new EventHandler(repComboEdit_SelectedIndexChanged);
            repPaintStyleEdit = new RepositoryItemPaintStyleComboEdit();
            colPaintStyle.ColumnEdit = repPaintStyleEdit;

            // host3 is null for a host that does not implement IViewHost3; the channel editor then
            // has no tree or id parser.
            host3 = host as qualelia.Client.View.IViewHost3;

            repChannelEdit = new RepositoryItemChannelTreeEdit();
            if (host3!=null)
            {
                repChannelEdit.ChannelTree = CreateTree(host3,hdProp);
                repChannelEdit.ChannelIdParser = host3.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
            }
            repChannelEdit.DrawImages = false;
            // Closing the editor as soon as the value changes writes the chosen channel into the
            // row's Id, which runs the Id setter's paint-style adjustment immediately.
            repChannelEdit.EditValueChanged+=new EventHandler(repChannelEdit_EditValueChanged);
      
            // Narrows the channel tree to the row's channel kind just before the name editor
            // opens.
            gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(gridView1_ShowingEditor);
            
            contextMenu = new ContextMenuStrip();
            // A single menu item; its Tag receives the rows to remove each time the menu is shown.
            removeSignalMenuItem = contextMenu.Items.Add(Properties.Resources.RemoveSignal, null, new EventHandler(OnRemoveSignal));

            // The designer places plain text boxes as placeholders; ReplaceControl puts the font
            // editor and the user-string combo box in their place, and the results are kept as
            // edFont and titleEditor.
            edFont = (GenericValueEditor)ReplaceUtil.ReplaceControl(tbFontDummy, new GenericValueEditor(typeof(Font)));
            // This is a direct cast, so the title editor requires a host that implements
            // IViewHost3.
            titleEditor = (UserStringCombobox)ReplaceUtil.ReplaceControl(tbTitle, new UserStringCombobox((qualelia.Client.View.IViewHost3)host));
        }
         
       

        /// <summary>
        /// Lazily builds the three editors for the dynamic color, width and visibility columns used
        /// in PLR mode. They are created together, so later loads reuse them and only refresh their
        /// tree providers.
        /// </summary>
        private void CreateColEditorsForPlr()
        {
            // All three editors are created in one pass, so checking one of them is enough to know
            // the others exist.
            if (repDynColorEdit != null)
                return;

            repDynColorEdit = new RepositoryItemChannelTreeEdit();
            if (host3 != null)
            {
                repDynColorEdit.ChannelTree = CreateTree(host3, hdProp);
                // Unlike the other editors, this one takes the static
                // ChannelRefInfo.ChannelIdParser rather than querying the host.
                repDynColorEdit.ChannelIdParser = ChannelRefInfo.ChannelIdParser;
                // The InvalidId special node lets the user choose "disabled"; it matches what
                // ChannelRefInfo stores when the dynamic id is empty.
                repDynColorEdit.AddSpecialNode(Utility.Util.InvalidId, Properties.Resources.strDisabled, Properties.Resources.staticColorImage);
                if(repDynColorEdit.ChannelTree!=null)
                    repDynColorEdit.ChannelTree.Filter = Client.View.ChannelTreeFilter.Std;

            }
            repDynColorEdit.DrawImages = false;

            colDynColor.ColumnEdit = repDynColorEdit;

            repDynWidthEdit = new RepositoryItemChannelTreeEdit();
            if (host3 != null)
            {
                repDynWidthEdit.ChannelTree = CreateTree(host3, hdProp);
                repDynWidthEdit.ChannelIdParser = host3.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
                repDynWidthEdit.AddSpecialNode(Utility.Util.InvalidId, Properties.Resources.strDisabled, Properties.Resources.staticWidthImage);
                if (repDynWidthEdit.ChannelTree != null)
                    repDynWidthEdit.ChannelTree.Filter = Client.View.ChannelTreeFilter.Std;
            }
            repDynWidthEdit.DrawImages = false;

            colDynWidth.ColumnEdit = repDynWidthEdit;

            repVisibilityEdit = new RepositoryItemChannelTreeEdit();
            if (host3 != null)
            {
                repVisibilityEdit.ChannelTree = CreateTree(host3, hdProp);
                repVisibilityEdit.ChannelIdParser = host3.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
                // Visibility offers two fixed choices, always visible and always invisible, beside
                // the channel tree.
                repVisibilityEdit.AddSpecialNode(Utility.Util.VisibleId, Properties.Resources.strVisible, Properties.Resources.staticVisibility);
                repVisibilityEdit.AddSpecialNode(Utility.Util.InvisibleId, Properties.Resources.strInvisible, Properties.Resources.staticVisibility);
                if (repVisibilityEdit.ChannelTree != null)
                    repVisibilityEdit.ChannelTree.Filter = Client.View.ChannelTreeFilter.Digital | Client.View.ChannelTreeFilter.Special;
            }
            repVisibilityEdit.DrawImages = false;

            colDynVisibility.ColumnEdit = repVisibilityEdit;
        }
        /// <summary>
        /// Lazily builds the editor for the length-channel column, following the same create-once
        /// pattern; its InvalidId node stands for using the x axis length.
        /// </summary>
        private void CreateColEditorLength()
        {
            if (repLengthChannelEdit != null)
                return;

            repLengthChannelEdit = new RepositoryItemChannelTreeEdit();
            if (host3 != null)
            {
                repLengthChannelEdit.ChannelTree = CreateTree(host3, hdProp);
                repLengthChannelEdit.ChannelIdParser = host3.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
                repLengthChannelEdit.AddSpecialNode(Utility.Util.InvalidId, Properties.Resources.UseXAxisLength, Properties.Resources.staticValImage);
                if (repLengthChannelEdit.ChannelTree != null)
                    repLengthChannelEdit.ChannelTree.Filter = Client.View.ChannelTreeFilter.Std;

            }
            repLengthChannelEdit.DrawImages = false;
    
            colLength.ColumnEdit = repLengthChannelEdit;
        }
        
        /// <summary>
        /// Commits the picked channel to the row as soon as it changes instead of waiting for focus
        /// to leave the cell.
        /// </summary>
        private void repChannelEdit_EditValueChanged(object sender, EventArgs e)
        {
            gridView1.CloseEditor();
        }

        /// <summary>
        /// Commits the picked color index to the row straight away.
        /// </summary>
        private void repComboEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            gridView1.CloseEditor();
        }


        /// <summary>
        /// Disposes the editors built in code, since they are not registered in components. The
        /// optional ones use the null-conditional operator because they exist only after PLR or
        /// length-axis loads.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                repDynColorEdit?.Dispose();
                repDynWidthEdit?.Dispose();
                repVisibilityEdit?.Dispose();
                repChannelEdit.Dispose();
                repLengthChannelEdit?.Dispose();
                repComboEdit.Dispose();
                repPaintStyleEdit.Dispose();
                contextMenu.Dispose();

                // These statics are class-wide, so clearing them affects every ChannelRefInfo:
                // GetColor falls back to Blue and the type checks fall back to each row's stored
                // channelType.
                ChannelRefInfo.ChannelIdParser = null;
                ChannelRefInfo.Colors = null;

                components?.Dispose();
            }
            // The host reference is released even when Dispose runs without disposing managed
            // objects.
            host3 = null;
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalPropertiesTab));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colDynVisibility = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDynColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPaintStyle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colWidth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colDynWidth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLengthRes = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.pnlTitle = new System.Windows.Forms.Panel();
            this.gbTitle = new System.Windows.Forms.GroupBox();
            this.pnlTitleApp = new System.Windows.Forms.Panel();
            this.lbFore = new System.Windows.Forms.Label();
            this.lbFont = new System.Windows.Forms.Label();
            this.tbFontDummy = new System.Windows.Forms.TextBox();
            this.lbAlignment = new System.Windows.Forms.Label();
            this.btColor = new qualelia.View.Utility.ButtonColorEdit();
            this.rbAlignLeft = new System.Windows.Forms.RadioButton();
            this.rbAlignRight = new System.Windows.Forms.RadioButton();
            this.rbAlignMiddle = new System.Windows.Forms.RadioButton();
            this.pnlTitleText = new System.Windows.Forms.Panel();
            this.lbText = new System.Windows.Forms.Label();
            this.tbTitle = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.pnlTitle.SuspendLayout();
            this.gbTitle.SuspendLayout();
            this.pnlTitleApp.SuspendLayout();
            this.pnlTitleText.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemSpinEdit2});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colDynVisibility,
            this.colColor,
            this.colDynColor,
            this.colPaintStyle,
            this.colWidth,
            this.colDynWidth,
            this.colLength,
            this.colLengthRes});
            this.gridView1.GridControl = this.gridControl1;
            resources.ApplyResources(this.gridView1, "gridView1");
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsDetail.AllowZoomDetail = false;
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridView1_MouseUp);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.ColumnEdit = this.repositoryItemTextEdit1;
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ReadOnly = true;
            // 
            // colDynVisibility
            // 
            resources.ApplyResources(this.colDynVisibility, "colDynVisibility");
            this.colDynVisibility.FieldName = "DynamicVisibilityId";
            this.colDynVisibility.Name = "colDynVisibility";
            // 
            // colColor
            // 
            resources.ApplyResources(this.colColor, "colColor");
            this.colColor.FieldName = "ColorIndex";
            this.colColor.Name = "colColor";
            // 
            // colDynColor
            // 
            resources.ApplyResources(this.colDynColor, "colDynColor");
            this.colDynColor.FieldName = "DynamicColorId";
            this.colDynColor.Name = "colDynColor";
            // 
            // colPaintStyle
            // 
            resources.ApplyResources(this.colPaintStyle, "colPaintStyle");
            this.colPaintStyle.FieldName = "PaintStyleEditValue";
            this.colPaintStyle.Name = "colPaintStyle";
            // 
            // colWidth
            // 
            resources.ApplyResources(this.colWidth, "colWidth");
            this.colWidth.ColumnEdit = this.repositoryItemSpinEdit1;
            this.colWidth.FieldName = "PenWidth";
            this.colWidth.Name = "colWidth";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // colDynWidth
            // 
            resources.ApplyResources(this.colDynWidth, "colDynWidth");
            this.colDynWidth.FieldName = "DynamicWidthId";
            this.colDynWidth.Name = "colDynWidth";
            // 
            // colLength
            // 
            resources.ApplyResources(this.colLength, "colLength");
            this.colLength.FieldName = "LengthChannelId";
            this.colLength.Name = "colLength";
            // 
            // colLengthRes
            // 
            resources.ApplyResources(this.colLengthRes, "colLengthRes");
            this.colLengthRes.ColumnEdit = this.repositoryItemSpinEdit2;
            this.colLengthRes.FieldName = "LengthResolution";
            this.colLengthRes.Name = "colLengthRes";
            // 
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.FullFocusRect = true;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // pnlTitle
            // 
            resources.ApplyResources(this.pnlTitle, "pnlTitle");
            this.pnlTitle.Controls.Add(this.gbTitle);
            this.pnlTitle.Name = "pnlTitle";
            // 
            // gbTitle
            // 
            resources.ApplyResources(this.gbTitle, "gbTitle");
            this.gbTitle.Controls.Add(this.pnlTitleApp);
            this.gbTitle.Controls.Add(this.pnlTitleText);
            this.gbTitle.Name = "gbTitle";
            this.gbTitle.TabStop = false;
            // 
            // pnlTitleApp
            // 
            this.pnlTitleApp.Controls.Add(this.lbFore);
            this.pnlTitleApp.Controls.Add(this.lbFont);
            this.pnlTitleApp.Controls.Add(this.tbFontDummy);
            this.pnlTitleApp.Controls.Add(this.lbAlignment);
            this.pnlTitleApp.Controls.Add(this.btColor);
            this.pnlTitleApp.Controls.Add(this.rbAlignLeft);
            this.pnlTitleApp.Controls.Add(this.rbAlignRight);
            this.pnlTitleApp.Controls.Add(this.rbAlignMiddle);
            resources.ApplyResources(this.pnlTitleApp, "pnlTitleApp");
            this.pnlTitleApp.Name = "pnlTitleApp";
            // 
            // lbFore
            // 
            resources.ApplyResources(this.lbFore, "lbFore");
            this.lbFore.Name = "lbFore";
            // 
            // lbFont
            // 
            resources.ApplyResources(this.lbFont, "lbFont");
            this.lbFont.Name = "lbFont";
            // 
            // tbFontDummy
            // 
            resources.ApplyResources(this.tbFontDummy, "tbFontDummy");
            this.tbFontDummy.Name = "tbFontDummy";
            // 
            // lbAlignment
            // 
            resources.ApplyResources(this.lbAlignment, "lbAlignment");
            this.lbAlignment.Name = "lbAlignment";
            // 
            // btColor
            // 
            this.btColor.AllowTransparant = false;
            resources.ApplyResources(this.btColor, "btColor");
            this.btColor.Name = "btColor";
            this.btColor.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btColor.UseVisualStyleBackColor = true;
            // 
            // rbAlignLeft
            // 
            resources.ApplyResources(this.rbAlignLeft, "rbAlignLeft");
            this.rbAlignLeft.Image = global::qualelia.View.Properties.Resources.text_align_left;
            this.rbAlignLeft.Name = "rbAlignLeft";
            this.rbAlignLeft.TabStop = true;
            this.rbAlignLeft.UseVisualStyleBackColor = true;
            // 
            // rbAlignRight
            // 
            resources.ApplyResources(this.rbAlignRight, "rbAlignRight");
            this.rbAlignRight.Image = global::qualelia.View.Properties.Resources.text_align_right;
            this.rbAlignRight.Name = "rbAlignRight";
            this.rbAlignRight.TabStop = true;
            this.rbAlignRight.UseVisualStyleBackColor = true;
            // 
            // rbAlignMiddle
            // 
            resources.ApplyResources(this.rbAlignMiddle, "rbAlignMiddle");
            this.rbAlignMiddle.Image = global::qualelia.View.Properties.Resources.text_align_center;
            this.rbAlignMiddle.Name = "rbAlignMiddle";
            this.rbAlignMiddle.TabStop = true;
            this.rbAlignMiddle.UseVisualStyleBackColor = true;
            // 
            // pnlTitleText
            // 
            this.pnlTitleText.Controls.Add(this.lbText);
            this.pnlTitleText.Controls.Add(this.tbTitle);
            resources.ApplyResources(this.pnlTitleText, "pnlTitleText");
            this.pnlTitleText.Name = "pnlTitleText";
            // 
            // lbText
            // 
            resources.ApplyResources(this.lbText, "lbText");
            this.lbText.Name = "lbText";
            // 
            // tbTitle
            // 
            resources.ApplyResources(this.tbTitle, "tbTitle");
            this.tbTitle.Name = "tbTitle";
            // 
            // SignalPropertiesTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.pnlTitle);
            this.Name = "SignalPropertiesTab";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.pnlTitle.ResumeLayout(false);
            this.pnlTitle.PerformLayout();
            this.gbTitle.ResumeLayout(false);
            this.pnlTitleApp.ResumeLayout(false);
            this.pnlTitleApp.PerformLayout();
            this.pnlTitleText.ResumeLayout(false);
            this.pnlTitleText.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        /// <summary>
        /// Preference mode shows three template rows, one each for analog, digital and text
        /// defaults, and hides per-channel columns. Graph mode loads one row per ChannelRef of the
        /// graph, with an editable channel id and, depending on the mode, dynamic and length
        /// columns. Both paths then load the title color, font and alignment controls.
        /// </summary>
        public virtual void LoadDatasource(object datasource, bool bPreferences)
        {
            this.bPreferences = bPreferences;
            if (bPreferences)
            {
                // In preference mode the datasource must be a PrefGraph, otherwise this cast
                // throws.
                prefGraph = (PrefGraph)datasource;
                // The chained assignment gives the combo editor and the rows the same palette
                // array, so a color index means the same color in both.
                SignalPropertiesTab.ChannelRefInfo.Colors = repComboEdit.Colors = Preferences.GraphMan.SignalColors;
                SignalPropertiesTab.ChannelRefInfo.BackgroundColor =  Preferences.GraphMan.BackColor.Colors[0];
                // With no parser, IsDigital and IsText use each template row's fixed type.
                SignalPropertiesTab.ChannelRefInfo.ChannelIdParser = null;
                // Per-channel color and dynamic settings do not apply to default styles.
                colColor.Visible = false;
                colDynColor.Visible = false;
                colDynWidth.Visible = false;
                colDynVisibility.Visible = false;
                deletedChannels.Clear();
                channels.Clear();
                Client.Data.ChannelType t1 = Client.Data.ChannelType.Analog;
                Client.Data.ChannelType t2 = Client.Data.ChannelType.Digital;
                Client.Data.ChannelType t3 = Client.Data.ChannelType.Text;
                bool bIsHd = hdProp != null;
                // Template rows start with color index 0 and use their display name as id;
                // SaveDatasource depends on the order analog, digital, text.
                channels.Add(new ChannelRefInfo(Properties.Resources.Analog,t1,bIsHd, 0,prefGraph.AnalogPaintStyle, prefGraph.AnalogPenWidth, Preferences.PlrXAxis.LengthResolution));
                channels.Add(new ChannelRefInfo(Properties.Resources.Digital,t2, bIsHd,0, prefGraph.DigitalPaintStyle, prefGraph.DigitalPenWidth, Preferences.PlrXAxis.LengthResolution));
                channels.Add(new ChannelRefInfo(Properties.Resources.Text,t3,bIsHd,0, prefGraph.TextPaintStyle, prefGraph.TextPenWidth, Preferences.PlrXAxis.LengthResolution));
                // Restores the read-only name column, since graph mode rebinds it to Id with the
                // channel tree editor.
                colName.ColumnEdit = repositoryItemTextEdit1;
                colName.FieldName = "Name";
                colName.OptionsColumn.AllowEdit = false;
                colName.OptionsColumn.ReadOnly = true;
                bShowLengthChannel = false;
                colLength.Visible = bShowLengthChannel;
                colLengthRes.Visible = bShowLengthChannel;
                gridControl1.DataSource = channels;
                // The title text belongs to a single graph, so only the title appearance is
                // offered as a preference.
                pnlTitleText.Visible = false;
                btColor.SelectedColor = prefGraph.Color;
                edFont.Value = prefGraph.Font;
                // Alignments other than the three middle values leave the radio buttons as they
                // were.
                switch (prefGraph.Alignment)
                {
                    case System.Drawing.ContentAlignment.MiddleLeft:
                        rbAlignLeft.Checked = true;
                        break;
                    case System.Drawing.ContentAlignment.MiddleCenter:
                        rbAlignMiddle.Checked = true;
                        break;
                    case System.Drawing.ContentAlignment.MiddleRight:
                        rbAlignRight.Checked = true;
                        break;
                }
            }
            else
            {
                // Runs only on the first graph-mode load, while au is still null, so the height
                // grows once.
                if(au==null)
                {
                    //if title text is shown
                    gbTitle.Height += 1;
                }

                // The datasource must be a Graph; a different type leaves au null and the next
                // line throws.
                au = datasource as Graph;
                // Each channel tree in use gets the graph manager's providers before it is shown.
                au.manager.UpdateChannelTreeProviders(repChannelEdit.ChannelTree);
                SignalPropertiesTab.ChannelRefInfo.Colors = repComboEdit.Colors = au.manager.Config.SignalColors;
                SignalPropertiesTab.ChannelRefInfo.BackgroundColor = au.manager.Config.BackColor.Colors[0];
                // With a parser set, IsDigital and IsText ask it about the row's current id; graph
                // rows store ChannelType.Unknown, so they depend on this.
                SignalPropertiesTab.ChannelRefInfo.ChannelIdParser = host3.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
                // PLR graphs show the dynamic color, width and visibility columns and need their
                // editors created and refreshed.
                if (au.manager.PlrMode)
                {
                    CreateColEditorsForPlr();
                    au.manager.UpdateChannelTreeProviders(repDynColorEdit.ChannelTree);
                    au.manager.UpdateChannelTreeProviders(repDynWidthEdit.ChannelTree);
                    au.manager.UpdateChannelTreeProviders(repVisibilityEdit.ChannelTree);

                    colDynColor.Visible = true;
                    colDynWidth.Visible = true;
                    colDynVisibility.Visible = true;
                }
                else
                {
                    colDynColor.Visible = false;
                    colDynWidth.Visible = false;
                    colDynVisibility.Visible = false;
                }

                // In graph mode the name column edits the channel id through the tree editor; the
                // new id is applied to the graph only in SaveDatasource.
                colName.FieldName = "Id";
                colName.ColumnEdit = repChannelEdit;
                colName.OptionsColumn.AllowEdit = true;
                colName.OptionsColumn.ReadOnly = false;

                deletedChannels.Clear();

                channels.Clear();
                // Each ChannelRef is wrapped in a row that copies its settings and keeps the
                // ChannelRef in Channel for saving.
                List<ChannelRef> refs = new List<ChannelRef>();
                au.GetAllChannelRefs(refs);
                refs.ForEach(s => channels.Add(new ChannelRefInfo(s)));

                // Length columns apply only when the graph's x axis is a PlrLengthAxis.
                bShowLengthChannel = (au.xAxis is PlrLengthAxis);
                if (bShowLengthChannel)
                {
                    CreateColEditorLength();
                    au.manager.UpdateChannelTreeProviders(repLengthChannelEdit.ChannelTree);
                    colLength.Visible = bShowLengthChannel;
                    colLengthRes.Visible = bShowLengthChannel;
                }
                else
                {
                    colLength.Visible = false;
                    colLengthRes.Visible = false;
                }

                gridControl1.DataSource = channels;

                if (bShowLengthChannel)
                {
                    // The resolution caption resource is used as a format string with the length
                    // unit as its argument.
                    colLengthRes.Caption = string.Format(Properties.Resources.strLengthResolution.Replace("\\r\\n", "\r\n"), Preferences.PlrXAxis.LengthUnit);

                    // Scales the 34-pixel two-line header to the current font: with a height of
                    // 15, k is 15/13, about 1.154, and 34 times k is 39.2, rounded up to 40.
                    SizeF baseSize = new SizeF(6F, 13F);
                    float k = this.CurrentAutoScaleDimensions.Height / baseSize.Height;
                    gridView1.ColumnPanelRowHeight = (int)Math.Ceiling(34 * k);

                    // Columns whose editor is a RepositoryItemPopupContainerEdit share the width
                    // left over after every other column gets its best fit. For example, a client
                    // width of 800 with best widths summing to 500 and three popup columns gives
                    // each 100; a sum of 700 gives 33, which is raised to 50.
                    int[] widths = new int[gridView1.Columns.Count];
                    int sum = 0;
                    int popups = 0;
                    for (int i = 0; i < widths.Length; i++)
                    {
                        if (gridView1.Columns[i].ColumnEdit is RepositoryItemPopupContainerEdit)
                            popups++;
                        else
                        {
                            widths[i] = gridView1.CalcColumnBestWidth(gridView1.Columns[i]);
                            sum += widths[i];
                        }
                    }
                    // Checking popups for zero avoids a division by zero when no popup columns
                    // exist.
                    int eachPopupWidth = popups == 0 ? 0 : Math.Max(50, (gridControl1.ClientSize.Width - sum) / popups);

                    for (int i = 0; i < widths.Length; i++)
                    {
                        if (gridView1.Columns[i].ColumnEdit is RepositoryItemPopupContainerEdit)
                            gridView1.Columns[i].Width = eachPopupWidth;
                        else
                            gridView1.Columns[i].Width = widths[i];
                    }
                }

                // The title string, color, font and alignment come from the graph itself rather
                // than from preferences.
                titleEditor.UserString = au.titleString;
                btColor.SelectedColor = au.GraphConfig.Color;
                edFont.Value = au.GraphConfig.Font;
                switch (au.GraphConfig.Alignment)
                {
                    case System.Drawing.ContentAlignment.MiddleLeft:
                        rbAlignLeft.Checked = true;
                        break;
                    case System.Drawing.ContentAlignment.MiddleCenter:
                        rbAlignMiddle.Checked = true;
                        break;
                    case System.Drawing.ContentAlignment.MiddleRight:
                        rbAlignRight.Checked = true;
                        break;
                }
            }
        }


        /// <summary>
        /// Writes the grid rows and title controls back to the PrefGraph or to the live graph's
        /// channels. When editing a live graph with bApplyToPreferences set, it then stores a clone
        /// of the graph configuration as the default for the graph's mode.
        /// </summary>
        public virtual void SaveDatasource(bool bApplyToPreferences)
        {
            // Pending cell edits must reach the row objects before they are read, or the last
            // typed value would be lost.
            gridView1.CloseEditor();
            gridView1.UpdateCurrentRow(); 
			if (bPreferences)
            {
                // Relies on the fixed row order created by LoadDatasource: analog, digital, text.
                ChannelRefInfo info1 = (ChannelRefInfo)channels[0];
                prefGraph.AnalogPaintStyle = info1.PaintStyle;
                prefGraph.AnalogPenWidth = info1.PenWidth;

                ChannelRefInfo info2 = (ChannelRefInfo)channels[1];
                prefGraph.DigitalPaintStyle = info2.PaintStyle;
                prefGraph.DigitalPenWidth = info2.PenWidth;
                
                ChannelRefInfo info3 = (ChannelRefInfo)channels[2];
                prefGraph.TextPaintStyle = info3.PaintStyle;
                prefGraph.TextPenWidth = info3.PenWidth;

                prefGraph.Color = btColor.SelectedColor;
                prefGraph.Font = (System.Drawing.Font)edFont.Value;
                // When neither left nor middle is checked, including when no button is checked,
                // the alignment becomes MiddleRight.
                if (rbAlignLeft.Checked)
                    prefGraph.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
                else if (rbAlignMiddle.Checked)
                    prefGraph.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
                else
                    prefGraph.Alignment = System.Drawing.ContentAlignment.MiddleRight;             
            }
            else
            {
                // Rows removed through the context menu are no longer in channels, so this loop
                // handles only the remaining signals.
                foreach (ChannelRefInfo info in channels)
                {
                    ChannelRef channel = info.Channel;
                    // A changed id means a different signal: a new ChannelRef is created for it
                    // and takes the old one's place on the same y axis.
                    if(info.Id!=channel.Id)
                    {
                        // remove old, create new
                        var yAxis = channel.yAxis;
                        ChannelRef newChannel = ChannelRef.CreateChannelRef(info.Id,yAxis.Manager.ViewHost,yAxis.Manager.ProviderId);
                        // The index is read before the insert, so the new channel lands at the old
                        // position, and removing the old one afterwards keeps the order.
                        int index = yAxis.channelRefs.IndexOf(channel);
                        yAxis.AddChannel(newChannel,index);
                        yAxis.RemoveChannel(channel,false);
                        channel.Dispose();
                        channel = newChannel;
                        // Pointing the row at the new channel makes a second save see matching ids
                        // and not recreate it.
                        info.Channel = newChannel;
                    }
                    // Every setting is copied whether or not it changed, including onto a freshly
                    // created channel.
                    channel.ColorIndex = info.ColorIndex;
                    channel.PaintStyle = info.PaintStyle;
                    channel.PenWidth = info.PenWidth;
                    channel.DynamicColorId = info.DynamicColorId;
                    channel.DynamicWidthId = info.DynamicWidthId;
                    channel.DynamicVisibilityId = info.DynamicVisibilityId;

                    // Length settings are written only when the length columns were shown.
                    if (bShowLengthChannel)
                    {
                        channel.LengthChannelId = info.LengthChannelId;
                        channel.LengthResolution = info.LengthResolution;
                    }
                }

                // Removals are applied after the edits. Clearing the list afterwards keeps a later
                // save from removing and disposing the same channels again.
                foreach (ChannelRefInfo info in deletedChannels)
                {
                    ChannelRef channel = info.Channel;
                    channel.yAxis.RemoveChannel(channel,false);
                    channel.Dispose();
                }
                deletedChannels.Clear();

                au.titleString = titleEditor.UserString;
                au.GraphConfig.Color = btColor.SelectedColor;
                au.GraphConfig.Font = (System.Drawing.Font)edFont.Value;
                if (rbAlignLeft.Checked)
                    au.GraphConfig.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
                else if (rbAlignMiddle.Checked)
                    au.GraphConfig.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
                else
                    au.GraphConfig.Alignment = System.Drawing.ContentAlignment.MiddleRight;

            }

            // Copying into preferences applies only to a live graph. Both operands are bools, so
            // the non-short-circuit & gives the same result as &&.
            if ((!bPreferences) & bApplyToPreferences)
            {
                // The preference slot follows the manager's configuration: HD with or without PLR,
                // or for non-HD, PLR analyzer, PLR, or plain graph.
                if (au.manager.Config.HdMode)
                {
                    if (au.manager.Config.PlrMode)
                    {
                        Preferences.PlrHdGraph = au.GraphConfig.Clone();
                    }
                    else
                    {
                        Preferences.HdGraph = au.GraphConfig.Clone();
                    }
                }
                else
                {
                    if (au.manager.Config.PlrMode)
                    {
                        if (au.manager.Config.AnalyzerMode)
                        {
                            Preferences.PlrAnalyzerGraph = au.graphConfig.Clone();
                        }
                        else
                        {
                            Preferences.PlrGraph = au.graphConfig.Clone();
                        }
                    }
                    else
                    {
                        Preferences.Graph = au.graphConfig.Clone();
                    }
                }
            }

        }

        /// <summary>
        /// Before the channel editor opens on a graph row, limits the tree to the kind of the
        /// channel the row was loaded with: vector, text or standard. The filter uses Channel, not
        /// the edited Id, so a replacement keeps the original kind.
        /// </summary>
        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if ((gridView1.FocusedColumn == colName) && (colName.ColumnEdit == repChannelEdit))
            {
                var channelInfo = gridView1.GetRow(gridView1.FocusedRowHandle) as ChannelRefInfo;
                // GetRow returns no ChannelRefInfo for handles that are not data rows; the editor
                // then opens with the tree's current filter.
                if (channelInfo == null)
                    return;
                Client.View.ChannelTreeFilter filter;
                if (channelInfo.Channel.IsVector)
                    filter = Client.View.ChannelTreeFilter.HdVector;
                else if (channelInfo.Channel.IsText)
                    filter = Client.View.ChannelTreeFilter.HdText;
                else
                    filter = Client.View.ChannelTreeFilter.StdHdLocal;
                if (filter != repChannelEdit.ChannelTree.Filter)
                    repChannelEdit.ChannelTree.Filter = filter;

                // For an HD tree the store type also follows the original channel's HD type:
                // Normal or NormalFiltered map to Normal, Calculated to Calculated, and
                // MilliSeconds or Seconds to Event; any other type leaves the filter unchanged.
                var signalTree = repChannelEdit.ChannelTree as qualelia.HD.View.HdSignalTree;
                if (signalTree != null)
                {
                    switch (qualelia.HD.Client.HdId.GetType(channelInfo.Channel.Id))
                    {
                        case qualelia.HD.Client.Interfaces.HdChannelType.Normal:
                        case qualelia.HD.Client.Interfaces.HdChannelType.NormalFiltered:
                            signalTree.StoreTypeFilter = HD.Client.Interfaces.HdTreeTypeFilter.Normal;
                            break;
                        case qualelia.HD.Client.Interfaces.HdChannelType.Calculated:
                            signalTree.StoreTypeFilter = HD.Client.Interfaces.HdTreeTypeFilter.Calculated;
                            break;
                        case qualelia.HD.Client.Interfaces.HdChannelType.MilliSeconds:
                        case qualelia.HD.Client.Interfaces.HdChannelType.Seconds:
                            signalTree.StoreTypeFilter = HD.Client.Interfaces.HdTreeTypeFilter.Event;
                            break;
                    }
                }
            }
        }

        #region Preferences
        /// <summary>
        /// Name of the Preferences tab
        /// </summary>
        public string NodeName { get { return Properties.Resources.Signals; } }
        /// <summary>
        /// Image of the Preferences tab
        /// </summary>
        public System.Drawing.Image NodeImage { get { return Preferences.ImageList.Images[0]; } }
        /// <summary>
        /// Control of the Preference tab, must be a derived class of Control
        /// </summary>
        public System.Windows.Forms.Control PreferencesControl { get { return this; } }
        /// <summary>
        /// List of IViewPreferenceTab as (tree) subnodes, may be null
        /// </summary>
        public List<Client.View.IViewPreferencesNode> Nodes { get { return nodes; } }

        /// <summary>
        /// Static access to the same image that NodeImage returns, for callers without an instance.
        /// </summary>
        internal static System.Drawing.Image Image { get { return Preferences.ImageList.Images[0]; } }
        #endregion

        /// <summary>
        /// Help topic file name used for this tab.
        /// </summary>
        internal static string HelpTopic { get { return "630.htm"; } }

        /// <summary>
        /// Offers removal only for live graphs, after a right-click on a data row. With
        /// multi-select enabled, the menu acts on all selected rows, which need not include the
        /// clicked row.
        /// </summary>
        private void gridView1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || bPreferences)
                return;

            GridHitInfo info = gridView1.CalcHitInfo(e.Location);
            // Clicks on the header or empty grid area show no menu.
            if (!info.InRow)
                return;

            int[] selected=gridView1.GetSelectedRows();
            if (selected.Length < 1)
                return;

            var toDelete = new List<ChannelRefInfo>(selected.Length);
            for (int i = 0; i < selected.Length; i++)
            {
                var ch = gridView1.GetRow(selected[i]) as ChannelRefInfo;
                if (ch != null)
                    toDelete.Add(ch);
            }
            removeSignalMenuItem.Tag = toDelete;
            // The singular or plural text is chosen from the number of rows that will be removed.
            removeSignalMenuItem.Text = toDelete.Count == 1 ? Properties.Resources.RemoveSignal : Properties.Resources.RemoveSignals;
            contextMenu.Show(gridControl1, e.Location);
        }

        /// <summary>
        /// Removes the rows from the bound list and queues them for removal on save; cancelling the
        /// dialog leaves the graph untouched. LayoutChanged is needed because an ArrayList does not
        /// notify the grid of changes.
        /// </summary>
        private void OnRemoveSignal(object sender, EventArgs e)
        {
            var toDelete = (sender as ToolStripMenuItem)?.Tag as List<ChannelRefInfo>;
            if (toDelete == null)
                return;
 
            foreach (var del in toDelete)
                channels.Remove(del);
           
            deletedChannels.AddRange(toDelete);
            gridView1.LayoutChanged();
        }

        //This class holds information about channels
        internal class ChannelRefInfo
        {
            /// <summary>
            /// Each ChannelRefInfo is one grid row: an editable copy of one channel's drawing
            /// settings, or a template for one channel type in preference mode.
            /// </summary>
            private string name;
            private string id;
            private int colorIndex;
            private int penWidth;
            private string dynamicColorId;
            private string dynamicWidthId;
            private string dynamicVisibilityId;
            private string lengthChannelId;
            private float lengthRes;
            private ChannelPaintStyle paintStyle;
            private Client.Data.ChannelType channelType;
            private bool bIsHd;

            /// <summary>
            /// Shared by all rows and set by LoadDatasource; the parser decides channel types, and
            /// Colors maps ColorIndex to a color.
            /// </summary>
            public static Client.Data.IChannelIdParser ChannelIdParser = null;
            public static Color[] Colors = null;
            public static Color BackgroundColor;

            /// <summary>
            /// Null for preference template rows; for graph rows it is the ChannelRef to update,
            /// replaced by SaveDatasource when the id changes.
            /// </summary>
            public ChannelRef Channel = null;

            /// <summary>
            /// Template row for preferences: the id equals the name, and every dynamic and length
            /// id starts as InvalidId.
            /// </summary>
            public ChannelRefInfo(string name, Client.Data.ChannelType channelType, bool bIsHd, int colorIndex, ChannelPaintStyle paintStyle, int penWidth, float lengthRes)
            {
                this.name = name;
                this.id = name;
                this.channelType = channelType;
                this.bIsHd = bIsHd;
                this.colorIndex = colorIndex;
                this.paintStyle = paintStyle;
                this.penWidth = penWidth;
                dynamicColorId = Utility.Util.InvalidId;
                dynamicWidthId = Utility.Util.InvalidId;
                dynamicVisibilityId = Utility.Util.InvalidId;
                lengthChannelId = Utility.Util.InvalidId;
                this.lengthRes = lengthRes;
                Channel = null; ;
            }



            /// <summary>
            /// Graph row copied from a live channel. channelType is Unknown and bIsHd stays false,
            /// so type checks rely on ChannelIdParser and IsHd relies on Channel.
            /// </summary>
            public ChannelRefInfo(ChannelRef channel)
            {
                this.name = channel.Name;
                this.id = channel.Id;
                this.colorIndex = channel.ColorIndex;
                this.paintStyle = channel.PaintStyle;
                this.penWidth = channel.PenWidth;
                this.dynamicColorId = channel.DynamicColorId;
                this.dynamicWidthId = channel.DynamicWidthId;
                this.dynamicVisibilityId = channel.DynamicVisibilityId;
                this.lengthChannelId = channel.LengthChannelId;
                this.lengthRes = channel.LengthResolution;
                this.Channel = channel;
                this.channelType = Client.Data.ChannelType.Unknown;
            }


            //Properties
            public string Name { get { return name; } }
            /// <summary>
            /// Setting a new id can change the channel's kind, and the paint style is adjusted to a
            /// style valid for that kind. A null value is ignored.
            /// </summary>
            public string Id
            {
                get { return id; }
                set
                {
                    if (value == null)
                        return;

                    // IsText and IsDigital read id, so the classification is taken before and
                    // after the assignment.
                    var oldText = IsText();
                    var oldDig = IsDigital();
                       
                    id = value;

                    var newText = IsText();
                    var newDig = IsDigital();

                    // Example: a text channel drawn TextBold replaced by an analog id gives
                    // oldText true and newText false, and the style falls to Line; a digital id
                    // would give FilledLine.
                    if (oldText != newText || oldDig!=newDig)
                    {
                        if (newText)
                            paintStyle = ChannelPaintStyle.Text;
                        else if (newDig)
                        {
                            switch (paintStyle)
                            {
                                case ChannelPaintStyle.Text:
                                case ChannelPaintStyle.TextBold:
                                case ChannelPaintStyle.TextItalic:
                                case ChannelPaintStyle.TextBoldItalic:
                                    paintStyle = ChannelPaintStyle.FilledLine;
                                    break;
                            }
                        }
                        else
                        {
                            switch (paintStyle)
                            {
                                case ChannelPaintStyle.Line:
                                case ChannelPaintStyle.FilledLine:
                                case ChannelPaintStyle.FilledLineTop:
                                case ChannelPaintStyle.FilledLineBottom:
                                break;
                                default :
                                    paintStyle = ChannelPaintStyle.Line;
                                    break;
                            }
                        }
                    }
                }
            }
            public int ColorIndex
            {
                get { return colorIndex; }
                set { colorIndex = value; }
            }
            public int PenWidth
            {
                get { return penWidth; }
                set { penWidth = value; }
            }
            /// <summary>
            /// An empty or null value is stored as InvalidId, the same id as the editor's
            /// "disabled" node.
            /// </summary>
            public string DynamicColorId
            {
                get { return dynamicColorId; }
                set
                {
                    if (string.IsNullOrEmpty(value))
                        dynamicColorId = Utility.Util.InvalidId;
                    else
                        dynamicColorId = value;
                }
            }
            public string DynamicWidthId
            {
                get { return dynamicWidthId; }
                set
                {
                    if (string.IsNullOrEmpty(value))
                        dynamicWidthId = Utility.Util.InvalidId;
                    else
                        dynamicWidthId = value;
                }
            }
            public string DynamicVisibilityId
            {
                get { return dynamicVisibilityId; }
                set
                {
                    if (string.IsNullOrEmpty(value))
                        dynamicVisibilityId = Utility.Util.InvalidId;
                    else
                        dynamicVisibilityId = value;
                }
            }
            /// <summary>
            /// An empty value becomes InvalidId, the editor's choice for using the x axis length.
            /// </summary>
            public string LengthChannelId
            {
                get { return lengthChannelId; }
                set
                {
                    if (string.IsNullOrEmpty(value))
                        lengthChannelId = Utility.Util.InvalidId;
                    else
                        lengthChannelId = value;
                }
            }
            public float LengthResolution
            {
                get { return lengthRes; }
                set { lengthRes = value; }
            }
            public ChannelPaintStyle PaintStyle
            {
                get { return paintStyle; }
                set { paintStyle = value; }
            }

            /// <summary>
            /// The paint style column binds to the row itself, so its editor receives the whole
            /// row; the setter discards writes.
            /// </summary>
            public ChannelRefInfo PaintStyleEditValue
            {
                get { return this; }
                set { }
            }

            /// <summary>
            /// Falls back to blue when no palette is set or the index is outside it; for example,
            /// index 5 with a four-color palette gives Blue.
            /// </summary>
            public Color GetColor()
            {
                if (Colors == null)
                    return Color.Blue;
                if (colorIndex < 0 || colorIndex >= Colors.Length)
                    return Color.Blue;
                return Colors[colorIndex];
            }
            /// <summary>
            /// Uses the shared parser when one is set, otherwise the type stored at construction.
            /// </summary>
            public bool IsDigital()
            {
                var type = channelType;
                if (ChannelIdParser != null)
                    type = ChannelIdParser.GetChannelType(id);
                return (type == Client.Data.ChannelType.Digital);
            }
            public bool IsText()
            {
                var type = channelType;
                if (ChannelIdParser != null)
                    type = ChannelIdParser.GetChannelType(id);
                return type == Client.Data.ChannelType.Text;
            }
            public bool IsHdEvent()
            {
                var type = channelType;
                if (ChannelIdParser != null)
                    type = ChannelIdParser.GetChannelType(id);
                return type == Client.Data.ChannelType.HdEvent;
            }
            /// <summary>
            /// Graph rows are HD when their ChannelRef implements IHdChannelRef; template rows use
            /// the flag given to the constructor.
            /// </summary>
            public bool IsHd()
            {
                if (Channel != null)
                    return Channel is IHdChannelRef;
                return bIsHd;
            }

            /// <summary>
            /// Returns the paint style's description, so the row reads as its paint style wherever
            /// it is turned into text.
            /// </summary>
            public override string ToString()
            {
                return paintStyle.GetDescription();
            }
        }
    }
}
