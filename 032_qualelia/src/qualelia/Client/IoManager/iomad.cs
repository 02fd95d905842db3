/*
 * Shows IO symbols in a tree that fills itself only as the user opens nodes, and shows scan
 * control connection diagnostics in a grid. Fill builds the top-level group nodes. Unless a search
 * is running, each group gets a placeholder child that OnBeforeExpand swaps for the real children
 * through FillGroup, and array variables get a placeholder that is swapped for one node per
 * element, tagged with a NodeDim. Selecting a node reports the symbol through the SymbolSelected
 * callback. UCScanControlInterface must get LoadFromDataSource before OnCommand, registers a
 * diagnose request in OnShow, copies matching results into sixteen fixed grid rows in GetResult,
 * and colours each row by its connection state while drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Client.IoManager.ScanControl;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;

namespace qualelia.Client.IoManager {
    using DataType = qualelia.Client.IoManager.DataTypeMode;
    /// <summary>
    /// Tree of symbol groups and variables, filtered by DataTypeMode when FilterByType is set;
    /// nodes carry the group, variable or NodeDim in Tag and the full symbol name in Key.
    /// </summary>
    internal class SymbolTree : TreeControl
    {
        /// <summary>
        /// Shared by every instance and loaded once in the static constructor; its order of images
        /// must match the image index constants below.
        /// </summary>
        private static ImageList _stateImages;
        /// <summary>
        /// Sentinel tags for placeholder nodes, compared by reference, so a real node whose text
        /// happens to be "dummy" is never taken for a placeholder; one marks array placeholders,
        /// the other group placeholders.
        /// </summary>
        private object _dimDummyTag;
        private object _groupDummyTag;
        /// <summary>
        /// Indexes into the image strip; ImageFolder and ImageFolderOpen are swapped on expand and
        /// collapse, and ImageVariableInaccessible marks variables shown only because FilterByType
        /// is off.
        /// </summary>
        internal const int ImageFolder = 0;
        internal const int ImageFolderOpen = 1;
        internal const int ImageType2 = 2;
        internal const int ImageType3 = 3;
        internal const int ImageType4 = 4;
        internal const int ImageType5 = 5;
        internal const int ImageVariable = 6;
        internal const int ImageType7 = 7;
        internal const int ImageVariableInaccessible = 8;
        internal const int ImageArray = 9;
        /// <summary>
        /// Starts as true in the constructor; when false every group passes GroupMatchesType and
        /// variables that fail the type check are still listed with the inaccessible image.
        /// </summary>
        private bool _filterByType;
        private DataType _dataTypeMode;
        /// <summary>
        /// While true, OnAfterSelect returns at once, so selecting nodes from code raises no
        /// SymbolSelected callback and does not auto-expand placeholders.
        /// </summary>
        private bool _suppressSelectEvent;
        private IoSymbolTable _symbolTable;
        private SymbolSelectedHandler _symbolSelected;
        /// <summary>
        /// True only during ExpandAllNodes, so OnBeforeExpand can refuse to build array elements
        /// during a full expand.
        /// </summary>
        private bool _expandingAll;
        private IContainer components;

        public SymbolTree()
        {
            _dimDummyTag = new object();
            _groupDummyTag = new object();
            _filterByType = true;
            InitializeComponent();
            ClickExpand = ClickExpandAction.Expand;
            FocusNode = null;
            HotBackColor = Color.Empty;
            HotForeColor = Color.Empty;
            HotTrack = false;
            ImageList = StateImages;
            LabelEdit = false;
            SelectedNode = null;
            SelectMode = SelectMode.Single;
            SelectedNoFocusBackColor = SystemColors.Highlight;
            SelectOnGotFocus = true;
            SelectSameLevel = true;
            // These handlers drive the lazy filling: selecting expands placeholders, expanding
            // replaces them, collapsing restores the closed folder image.
            AfterSelect += new NodeEventHandler(OnAfterSelect);
            BeforeExpand += new CancelNodeEventHandler(OnBeforeExpand);
            AfterCollapse += new NodeEventHandler(OnAfterCollapse);
        }

        static SymbolTree()
        {
            _stateImages = new ImageList();
            Bitmap bitmap = ResourceHelper.GetBitmap("TCnetSymbols.bmp");
            _stateImages.ColorDepth = ColorDepth.Depth24Bit;
            _stateImages.TransparentColor = Color.Magenta;
            // AddStrip cuts the bitmap into square images as wide as the bitmap is high, and
            // magenta pixels become transparent.
            _stateImages.Images.AddStrip(bitmap);
        }

        public static ImageList StateImages { get { return _stateImages; } }

        public bool FilterByType
        {
            get { return _filterByType; }
            set { _filterByType = value; }
        }

        public DataType DataTypeMode
        {
            get { return _dataTypeMode; }
            set { _dataTypeMode = value; }
        }

        public bool SuppressSelectEvent
        {
            get { return _suppressSelectEvent; }
            set { _suppressSelectEvent = value; }
        }

        public IoSymbolTable SymbolTable
        {
            get { return _symbolTable; }
            set { _symbolTable = value; }
        }

        public SymbolSelectedHandler SymbolSelected
        {
            get { return _symbolSelected; }
            set { _symbolSelected = value; }
        }

        /// <summary>
        /// Clears the tree, then adds only groups that sit directly under the root; variables
        /// directly under the root are skipped. A group without child nodes is dropped, which only
        /// happens during a search, since otherwise every group carries a placeholder child.
        /// </summary>
        public void Fill(bool search, string pattern)
        {
            Nodes.Clear();
            if (_symbolTable == null)
                return;
            if (!GroupMatchesType(_symbolTable.Root))
                return;
            List<IoSymbol> children = _symbolTable.Root.Children;
            for (int i = 0; i < children.Count; i++)
            {
                IoSymbolGroup group = children[i] as IoSymbolGroup;
                if (group != null)
                {
                    Node node = CreateGroupNode(group, search, pattern);
                    if (node.Nodes.Count > 0)
                        AddNode(Nodes, node);
                }
            }
        }

        /// <summary>
        /// With search false the children wait behind a placeholder; with search true FillGroup
        /// runs at once, so only groups holding matches end up with children.
        /// </summary>
        private Node CreateGroupNode(IoSymbolGroup group, bool search, string pattern)
        {
            Node node = new Node(group.Name, ImageFolder);
            node.Tag = group;
            node.Key = group.GetFullSymbolName();
            if (!search)
            {
                Node dummy = new Node("dummy");
                dummy.Tag = _groupDummyTag;
                AddNode(node.Nodes, dummy);
            }
            else
            {
                FillGroup(group, node, search, pattern);
            }
            return node;
        }

        /// <summary>
        /// Gathers group nodes named like "Axis[0]" under a shared array node. Example: adding
        /// "Axis[0]" then "Axis[1]" creates an "Axis" node with ImageArray on the first call and
        /// nests both under it, because the second finds "Axis" as the last sibling. Grouping needs
        /// such names to arrive one after another; if another node comes in between, a second
        /// "Axis" node is made.
        /// </summary>
        private void AddNode(NodeCollection nodes, Node node)
        {
            string text = node.Text;
            if (text.EndsWith("]"))
            {
                int bracket = text.LastIndexOf('[');
                // A bracket at index 0 leaves no base name, so such a node is added as it is.
                if (bracket > 0)
                {
                    string baseName = text.Substring(0, bracket);
                    if (nodes.Count == 0 || nodes[nodes.Count - 1].Text != baseName)
                    {
                        // The node's Tag must be an IoSymbolGroup here; the new group sits under
                        // the same parent and supplies the array node's Key.
                        IoSymbolGroup arrayGroup = new IoSymbolGroup((node.Tag as IoSymbolGroup).Parent as IoSymbolGroup, baseName);
                        Node arrayNode = new Node(baseName, ImageArray);
                        arrayNode.Tag = arrayGroup;
                        arrayNode.Key = arrayGroup.GetFullSymbolName();
                        nodes.Add(arrayNode);
                    }
                    nodes[nodes.Count - 1].Nodes.Add(node);
                    return;
                }
            }
            nodes.Add(node);
        }

        /// <summary>
        /// Adds the group's variables straight into node.Nodes, not through AddNode, so variable
        /// names with brackets are never gathered; subgroups go through CreateGroupNode and
        /// AddNode.
        /// </summary>
        private void FillGroup(IoSymbolGroup group, Node node, bool search, string pattern)
        {
            foreach (IoSymbol symbol in group.Children)
            {
                if (symbol.IsVariable)
                {
                    IoDimVariable variable = symbol as IoDimVariable;
                    bool matches = VariableMatchesType(variable);
                    if (matches || !_filterByType)
                    {
                        // The index is reset before reading the full name, so the Key and search
                        // text are taken with the variable's index reset.
                        variable.ResetIndex();
                        string fullName = variable.GetFullSymbolName();
                        if (!search || SearchHelper.MatchString(pattern, fullName))
                        {
                            int image;
                            // Array variables that pass the type check get ImageArray; any
                            // variable that fails it gets the inaccessible image, whatever its
                            // dimension.
                            if (matches)
                                image = variable.Dimension > 0 ? ImageArray : ImageVariable;
                            else
                                image = ImageVariableInaccessible;
                            Node varNode = new Node(variable.Name, image);
                            varNode.Tag = variable;
                            varNode.Key = fullName;
                            node.Nodes.Add(varNode);
                            // Array variables get a placeholder so they show an expand mark;
                            // OnBeforeExpand builds the element nodes later.
                            if (variable.Dimension > 0)
                            {
                                Node dummy = new Node("dummy");
                                dummy.Tag = _dimDummyTag;
                                varNode.Nodes.Add(dummy);
                            }
                        }
                    }
                }
                else
                {
                    IoSymbolGroup subGroup = symbol as IoSymbolGroup;
                    if (GroupMatchesType(subGroup))
                    {
                        Node groupNode = CreateGroupNode(subGroup, search, pattern);
                        if (groupNode.Nodes.Count > 0)
                            AddNode(node.Nodes, groupNode);
                    }
                }
            }
        }

        /// <summary>
        /// Without type filtering every group passes; Analog and Digital ask the group whether it
        /// holds variables of that kind, and Auto or any other mode passes.
        /// </summary>
        private bool GroupMatchesType(IoSymbolGroup group)
        {
            if (!_filterByType)
                return true;
            switch (_dataTypeMode)
            {
                case DataType.Analog:
                    return group.HasAnalogVariables();
                case DataType.Digital:
                    return group.HasDigitalVariables();
                case DataType.Auto:
                default:
                    return true;
            }
        }

        private bool VariableMatchesType(IoDimVariable variable)
        {
            return IsVariableSelectable(variable, _dataTypeMode);
        }

        /// <summary>
        /// Static so callers can test a variable without a tree. A variable passes only if it is
        /// supported, bit 0 of AccessRights is set, and its kind fits the mode; for example rights
        /// 2 give 2 &amp; 1 = 0 and fail, while 3 passes.
        /// </summary>
        public static bool IsVariableSelectable(IoDimVariable variable, DataType mode)
        {
            if (!variable.IsSupported)
                return false;
            if (((int)variable.AccessRights & 1) != 1)
                return false;
            switch (mode)
            {
                case DataType.Analog:
                    return !variable.IsDigital;
                case DataType.Digital:
                    return variable.IsDigital;
                case DataType.Auto:
                default:
                    return true;
            }
        }

        /// <summary>
        /// A node without a Tag reports null symbol and name, so the receiver can clear its
        /// selection; nodes whose Tag is neither CSymbolObject nor NodeDim report nothing.
        /// </summary>
        private void OnAfterSelect(TreeControl tc, NodeEventArgs e)
        {
            if (_suppressSelectEvent)
                return;
            if (e.Node == null || e.Node.Tag == null)
            {
                if (_symbolSelected != null)
                    _symbolSelected(null, null, true);
                return;
            }
            // Selecting a closed node that still holds only a placeholder expands it, so
            // OnBeforeExpand replaces the placeholder with real children.
            if (!e.Node.IsExpanded && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "dummy")
            {
                object tag = e.Node.Nodes[0].Tag;
                if (tag == _dimDummyTag || tag == _groupDummyTag)
                    e.Node.Expand();
            }
            if (e.Node.Tag is CSymbolObject)
            {
                CSymbolObject symbol = e.Node.Tag as CSymbolObject;
                if (_symbolSelected != null)
                    _symbolSelected(symbol, symbol.GetFullSymbolName(), true);
            }
            else if (e.Node.Tag is NodeDim)
            {
                // Array element nodes carry a NodeDim, and GetVar builds a variable for that one
                // element, whose full name is passed on.
                IoDimVariable variable = (e.Node.Tag as NodeDim).GetVar();
                if (_symbolSelected != null)
                    _symbolSelected(variable, variable.GetFullSymbolName(), true);
            }
        }

        /// <summary>
        /// The flag lets OnBeforeExpand cancel array placeholders, so a full expand still fills
        /// groups but does not build a node for every array element.
        /// </summary>
        public void ExpandAllNodes()
        {
            _expandingAll = true;
            ExpandAll();
            _expandingAll = false;
        }

        /// <summary>
        /// Replaces placeholders on first expand. For an array with LowerBound 1 and UpperBound 3
        /// it adds "Name[1]", "Name[2]" and "Name[3]", each tagged with a NodeDim.
        /// </summary>
        private void OnBeforeExpand(TreeControl tc, CancelNodeEventArgs e)
        {
            IoDimVariable variable = e.Node.Tag as IoDimVariable;
            if (variable != null && variable.Dimension > 0 && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == _dimDummyTag)
            {
                if (_expandingAll)
                {
                    e.Cancel = true;
                    return;
                }
                e.Node.Nodes.Clear();
                // Every element shares one image, taken from the type check of the whole array
                // variable.
                int image = VariableMatchesType(variable) ? ImageVariable : ImageVariableInaccessible;
                IoArrayVariable array = variable as IoArrayVariable;
                if (array != null)
                {
                    for (int i = array.LowerBound; i <= array.UpperBound; i++)
                    {
                        NodeDim nodeDim = new NodeDim(array, i);
                        Node element = new Node(array.Name + "[" + i.ToString() + "]", image);
                        element.Tag = nodeDim;
                        // The index is set only to read the element's full name for its Key, and
                        // ResetIndex afterwards leaves the shared variable as it was.
                        array.Index = i;
                        element.Key = array.GetFullSymbolName();
                        e.Node.Nodes.Add(element);
                    }
                    array.ResetIndex();
                    // Returning here skips the folder image change; array nodes use ImageArray,
                    // not ImageFolder.
                    return;
                }
            }
            else if (e.Node.Tag is IoSymbolGroup && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == _groupDummyTag)
            {
                e.Node.Nodes.Clear();
                // Filled with search off, so nested groups get placeholders of their own and are
                // filled only when they are opened.
                FillGroup(e.Node.Tag as IoSymbolGroup, e.Node, false, "");
            }
            // Only folder nodes change image, and both the normal and the selected image are set,
            // so the icon stays the same while the node is selected.
            if (e.Node.ImageIndex == ImageFolder)
                e.Node.ImageIndex = e.Node.SelectedImageIndex = ImageFolderOpen;
        }

        private void OnAfterCollapse(TreeControl tc, NodeEventArgs e)
        {
            if (e.Node.ImageIndex == ImageFolderOpen)
                e.Node.ImageIndex = e.Node.SelectedImageIndex = ImageFolder;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// symbol and fullName are both null when a node without a Tag is selected.
        /// </summary>
        internal delegate void SymbolSelectedHandler(object symbol, string fullName, bool selected);
    }
    /// <summary>
    /// Tag for an array element node: the array variable plus the element index.
    /// </summary>
    internal class NodeDim
    {
        public IoDimVariable iodim;
        public int num;
        public NodeDim(IoDimVariable iodim, int num)
        {
            this.iodim = iodim;
            this.num = num;
        }
        /// <summary>
        /// Each call builds a new IoArrayVariable from the array and the stored index; for anything
        /// that is not an array the stored variable itself is returned.
        /// </summary>
        public IoDimVariable GetVar()
        {
            IoArrayVariable array = iodim as IoArrayVariable;
            if (array != null)
                return new IoArrayVariable(array, num);
            return iodim;
        }
    }
    internal partial class UCScanControlInterface : UserControl, IQualeliaRefreshableControl, IDiagnoseClient
    {
        private GridControl gridControl1;
        private GridView gridView1;
        private GridColumn colName;
        private GridColumn colDeviceName;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private CheckBox ckAllowInaccessible;
        protected DevExpress.Utils.ToolTipController toolTipController1;
        private GridColumn collAddress;
        private GridColumn colProfileCount;
        private CheckBox ckClear;
        private GridColumn colLostProfiles;
        private GridColumn colError;
        private GridColumn colAct;
        private GridColumn colAvg;
        private GridColumn colMin;
        private GridColumn colMax;
        private Button btResetCounters;
        private IContainer components;
        /// <summary>
        /// Set by LoadFromDataSource; OnCommand reads it without a null check, so
        /// LoadFromDataSource must run first.
        /// </summary>
        private ScanControlInterfaceData _data;
        /// <summary>
        /// Id returned by SetRequests; GetResult ignores results that carry any other id.
        /// </summary>
        private int _requestId;
        /// <summary>
        /// Sixteen rows bound once as the grid's DataSource; the objects are updated in place and
        /// never replaced, so the binding stays valid.
        /// </summary>
        private ScanControlConnectionInfo[] _connections;
        /// <summary>
        /// Created on first draw of a row indicator and reused for every later row.
        /// </summary>
        private StringFormat _indicatorFormat;

        public UCScanControlInterface()
        {
            InitializeComponent();
            _connections = new ScanControlConnectionInfo[16];
            for (int i = 0; i < _connections.Length; i++)
                _connections[i] = new ScanControlConnectionInfo();
            gridControl1.DataSource = _connections;
            // Captions from resources hold literal backslash-r-backslash-n text, which is turned
            // into real line breaks; the 40-pixel header height leaves room for two lines.
            foreach (GridColumn column in gridView1.Columns)
                column.Caption = column.Caption.Replace("\\r\\n", "\r\n");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UCScanControlInterface));
            gridControl1 = new GridControl();
            gridView1 = new GridView();
            colName = new GridColumn();
            collAddress = new GridColumn();
            colDeviceName = new GridColumn();
            colProfileCount = new GridColumn();
            colLostProfiles = new GridColumn();
            colError = new GridColumn();
            colAct = new GridColumn();
            colAvg = new GridColumn();
            colMin = new GridColumn();
            colMax = new GridColumn();
            repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            toolTipController1 = new DevExpress.Utils.ToolTipController(components);
            ckAllowInaccessible = new CheckBox();
            ckClear = new CheckBox();
            btResetCounters = new Button();
            ((ISupportInitialize)gridControl1).BeginInit();
            ((ISupportInitialize)gridView1).BeginInit();
            ((ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            SuspendLayout();
            //
            // gridControl1
            //
            resources.ApplyResources(gridControl1, "gridControl1");
            gridControl1.MainView = gridView1;
            gridControl1.Name = "gridControl1";
            gridControl1.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemTextEdit1 });
            gridControl1.ToolTipController = toolTipController1;
            gridControl1.ViewCollection.AddRange(new BaseView[] { gridView1 });
            //
            // gridView1
            //
            gridView1.ColumnPanelRowHeight = 40;
            gridView1.Columns.AddRange(new GridColumn[] { colName, collAddress, colDeviceName, colProfileCount, colLostProfiles, colError, colAct, colAvg, colMin, colMax });
            gridView1.FocusRectStyle = DrawFocusRectStyle.None;
            gridView1.GridControl = gridControl1;
            gridView1.IndicatorWidth = 28;
            gridView1.Name = "gridView1";
            gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            gridView1.OptionsBehavior.Editable = false;
            gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            gridView1.OptionsCustomization.AllowColumnMoving = false;
            gridView1.OptionsCustomization.AllowFilter = false;
            gridView1.OptionsCustomization.AllowGroup = false;
            gridView1.OptionsCustomization.AllowSort = false;
            gridView1.OptionsMenu.EnableColumnMenu = false;
            gridView1.OptionsMenu.EnableFooterMenu = false;
            gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            gridView1.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(gridView1_CustomDrawRowIndicator);
            gridView1.CustomDrawCell += new RowCellCustomDrawEventHandler(gridView1_CustomDrawCell);
            //
            // colName
            //
            resources.ApplyResources(colName, "colName");
            colName.FieldName = "Name";
            colName.Name = "colName";
            //
            // collAddress
            //
            resources.ApplyResources(collAddress, "collAddress");
            collAddress.FieldName = "Address";
            collAddress.Name = "collAddress";
            //
            // colDeviceName
            //
            colDeviceName.AppearanceCell.Options.UseTextOptions = true;
            colDeviceName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colDeviceName, "colDeviceName");
            colDeviceName.FieldName = "DeviceName";
            colDeviceName.Name = "colDeviceName";
            //
            // colProfileCount
            //
            resources.ApplyResources(colProfileCount, "colProfileCount");
            colProfileCount.FieldName = "ProfileCount";
            colProfileCount.Name = "colProfileCount";
            //
            // colLostProfiles
            //
            resources.ApplyResources(colLostProfiles, "colLostProfiles");
            colLostProfiles.FieldName = "LostProfiles";
            colLostProfiles.Name = "colLostProfiles";
            //
            // colError
            //
            resources.ApplyResources(colError, "colError");
            colError.FieldName = "Errors";
            colError.Name = "colError";
            //
            // colAct
            //
            colAct.AppearanceCell.Options.UseTextOptions = true;
            colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colAct, "colAct");
            colAct.FieldName = "ActUpdateTime";
            colAct.Name = "colAct";
            //
            // colAvg
            //
            colAvg.AppearanceCell.Options.UseTextOptions = true;
            colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colAvg, "colAvg");
            colAvg.FieldName = "AvgUpdateTime";
            colAvg.Name = "colAvg";
            //
            // colMin
            //
            colMin.AppearanceCell.Options.UseTextOptions = true;
            colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colMin, "colMin");
            colMin.FieldName = "MinUpdateTime";
            colMin.Name = "colMin";
            //
            // colMax
            //
            colMax.AppearanceCell.Options.UseTextOptions = true;
            colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(colMax, "colMax");
            colMax.FieldName = "MaxUpdateTime";
            colMax.Name = "colMax";
            //
            // repositoryItemTextEdit1
            //
            resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            //
            // toolTipController1
            //
            toolTipController1.InitialDelay = 1;
            toolTipController1.ReshowDelay = 1;
            toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(toolTipController1_GetActiveObjectInfo);
            //
            // ckAllowInaccessible
            //
            resources.ApplyResources(ckAllowInaccessible, "ckAllowInaccessible");
            ckAllowInaccessible.Name = "ckAllowInaccessible";
            //
            // ckClear
            //
            resources.ApplyResources(ckClear, "ckClear");
            ckClear.Name = "ckClear";
            ckClear.UseVisualStyleBackColor = true;
            //
            // btResetCounters
            //
            resources.ApplyResources(btResetCounters, "btResetCounters");
            btResetCounters.Name = "btResetCounters";
            btResetCounters.UseVisualStyleBackColor = true;
            btResetCounters.Click += new EventHandler(btResetCounters_Click);
            //
            // UCScanControlInterface
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(btResetCounters);
            Controls.Add(ckClear);
            Controls.Add(ckAllowInaccessible);
            Controls.Add(gridControl1);
            Name = "ScanControlInterfaceControl";
            ((ISupportInitialize)gridControl1).EndInit();
            ((ISupportInitialize)gridView1).EndInit();
            ((ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Writes the checkbox states back into the bound data object.
        /// </summary>
        public void OnCommand()
        {
            _data.AllowInaccessible = ckAllowInaccessible.Checked;
            _data.Clear = ckClear.Checked;
        }

        /// <summary>
        /// parent is not used; the checkboxes take the stored AllowInaccessible and Clear values.
        /// </summary>
        public void LoadFromDataSource(object obj, object parent)
        {
            _data = obj as ScanControlInterfaceData;
            ckAllowInaccessible.Checked = _data.AllowInaccessible;
            ckClear.Checked = _data.Clear;
        }

        /// <summary>
        /// Registers a single ScanControlConnections request and keeps its id for GetResult.
        /// Exceptions are swallowed, leaving the previous id in place, so results then come only
        /// for an older request.
        /// </summary>
        public void OnShow(IDiagnoseProvider obj)
        {
            if (_data == null || obj == null)
                return;
            try
            {
                DiagnoseRequest[] requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.ScanControlConnections;
                _requestId = obj.SetRequests(requests, 500);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// objs[0] must be a List of CScanControlConnDiag; anything else is ignored. With 3
        /// entries, rows 0 to 2 take those entries and rows 3 to 15 are updated with null; entries
        /// past the sixteenth are ignored.
        /// </summary>
        public void GetResult(string reason, int id, object[] objs)
        {
            if (_requestId != id)
                return;
            List<CScanControlConnDiag> diags = objs[0] as List<CScanControlConnDiag>;
            if (diags == null)
                return;
            for (int i = 0; i < _connections.Length; i++)
            {
                if (i < diags.Count)
                    _connections[i].UpdateInfo(diags[i]);
                else
                    _connections[i].UpdateInfo(null);
            }
            // Repaints the grid so the custom draw handlers show the new values.
            gridView1.Invalidate();
        }

        /// <summary>
        /// Draws the zero-based row handle right-aligned in the indicator, so the first row shows
        /// "0"; negative handles, which do not belong to data rows, keep the default drawing.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null)
                return;
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            if (_indicatorFormat == null)
            {
                _indicatorFormat = new StringFormat();
                _indicatorFormat.Alignment = StringAlignment.Far;
            }
            // The text box is moved down 2 pixels and made 4 pixels narrower so the number does
            // not touch the edges.
            Rectangle bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), bounds, _indicatorFormat);
            e.Handled = true;
        }

        /// <summary>
        /// Background: a configured and connected row is PaleGreen, a configured row that is not
        /// connected is Red, and a row that is not configured is Gainsboro with "?" in every cell.
        /// Text is picked by VisibleIndex, not by field name, so the cases follow the order in
        /// Columns.AddRange; column moving is turned off, which keeps that order.
        /// </summary>
        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;
            ScanControlConnectionInfo info = view.GetRow(e.RowHandle) as ScanControlConnectionInfo;
            if (info == null)
                return;
            e.Appearance.BackColor = info.Configured ? (info.Connected ? Color.PaleGreen : Color.Red) : Color.Gainsboro;
            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            if (info.Configured)
            {
                switch (e.Column.VisibleIndex)
                {
                    case 0:
                        e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        e.DisplayText = info.Name;
                        return;
                    case 1:
                        e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        e.DisplayText = info.Address;
                        return;
                    case 2:
                        e.DisplayText = info.DeviceName;
                        return;
                    case 3:
                        e.DisplayText = info.ProfileCount.ToString();
                        return;
                    case 4:
                        e.DisplayText = info.LostProfiles.ToString();
                        return;
                    case 5:
                        e.DisplayText = info.ReadErrors.ToString();
                        return;
                    case 6:
                        // Times are shown with one decimal, so 12.34 appears as "12.3 ms".
                        e.DisplayText = info.ActUpdateTime.ToString("f1") + " ms";
                        return;
                    case 7:
                        e.DisplayText = info.AvgUpdateTime.ToString("f1") + " ms";
                        return;
                    case 8:
                        e.DisplayText = info.MinUpdateTime.ToString("f1") + " ms";
                        return;
                    case 9:
                        e.DisplayText = info.MaxUpdateTime.ToString("f1") + " ms";
                        return;
                    default:
                        return;
                }
            }
            e.DisplayText = "?";
        }

        private void toolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
        }

        /// <summary>
        /// Asks for a counter reset on ScanControl interface number 0; without a provider of the
        /// right kind nothing happens, and exceptions from the command are swallowed.
        /// </summary>
        private void btResetCounters_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider3 provider = IoManagerApplication.Current.GetDiagnoseProvider(false) as IDiagnoseProvider3;
            if (provider == null)
                return;
            try
            {
                PhysId physId = default(PhysId);
                physId.InterfaceType = PcInterfaceType.ScanControl;
                physId.InterfaceNr = 0;
                provider.DoCommandEx(DiagCommandType.ResetScanControlCounters, physId);
            }
            catch (Exception)
            {
            }
        }
    }
}
