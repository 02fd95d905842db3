/*
 * A dialog that loads a symbol table for the chosen symbol, shows its residents, clusters and
 * variables as a sorted tree, and lists the entries of the selected variable in a grid. The
 * constructor captures the blocks from the core configuration's module list once, and this
 * snapshot is not refreshed afterwards. While the tree is built, that snapshot marks each variable
 * as enabled (green) or not (gray) and copies data types from the blocks' inputs onto matching
 * entries. On OK, each enabled variable becomes one or more blocks of at most 4096 bytes, either
 * reused or newly created, and an optional diagnostic module may be added. Blocks not produced by
 * that click are then removed and a global update is triggered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.Hitachi;
using qualelia.IoConfiguration;
using qualelia.Utility;

/// <summary>
/// Modal browser form; OK, Cancel, Reload and the grid handlers all work on the shared symbol table
/// and block snapshot held in the fields below.
/// </summary>
internal class iomahw : Form
{
    #region Fields
    /// <summary>
    /// The IO-core configuration
    /// </summary>
    iocdu _coreConfiguration;
    /// <summary>
    /// Selected symbol
    /// </summary>
    ioceg _selectedVariable;
    /// <summary>
    /// Initially selected symbol
    /// </summary>
    string _symbol;
    /// <summary>
    /// The loaded symbol table
    /// </summary>
    iocdy _symbolTable;
    /// <summary>
    /// Data type mode
    /// </summary>
    DataTypeMode _dataTypeMode;
    /// <summary>
    /// true if links and modules are configured for this
    /// </summary>
    bool _linksConfigured;
    /// <summary>
    /// The list of configured blocks.
    /// </summary>
    List<iocdr> _configuredBlocks;

    /// <summary>
    /// Designer-created controls; their layout and event wiring are set in InitializeComponent.
    /// </summary>
    private System.Windows.Forms.TextBox tbSymbol;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button btCancel;
    private System.Windows.Forms.Button btOK;
    private DevExpress.XtraGrid.Columns.GridColumn colName;
    private DevExpress.XtraGrid.Columns.GridColumn colAddress;
    private DevExpress.XtraGrid.Columns.GridColumn colType;
    private System.Windows.Forms.Splitter splitter1;
    private DevExpress.XtraGrid.GridControl grid;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private System.Windows.Forms.Button btReload;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panel2;
    private Crownwood.DotNetMagic.Controls.TreeControl treeRes;
    private System.Windows.Forms.TextBox tbResourceSize;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbResourceMemory;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbResourceName;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox ckEnableResource;
    private DevExpress.XtraGrid.Columns.GridColumn colDescription;
    private DevExpress.XtraGrid.Columns.GridColumn colSplitBinary;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
    private System.Windows.Forms.CheckBox ckGenerateIksDiagnostics;
    #endregion

    #region Construction and Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="iomahw"/> class.
    /// </summary>
    /// <param name="arg">The browser host.</param>
    public iomahw(iomahx arg)
    {
        InitializeComponent();
        _coreConfiguration = arg.ioma;
        // At least one block of type iocdr must exist for tree building to derive enabled flags
        // and data types from blocks; otherwise those flags are left as loaded.
        _linksConfigured = DetermineConfiguredBlocks() > 0;
    }

    /// <summary>
    /// Uses the specified symbol.
    /// </summary>
    /// <param name="symbol">The symbol.</param>
    public void UseSymbol(string symbol)
    {
        // The tree is rebuilt only when the symbol actually changes, so repeated calls with the
        // same value keep the current selection.
        if (_symbol != symbol)
        {
            _symbol = symbol;
            FillSymbolTree();
        }
    }

    /// <summary>
    /// Gets or sets the type of the IO manager data.
    /// </summary>
    /// <value>The type of the data.</value>
    public DataTypeMode DataTypeMode
    {
        get { return _dataTypeMode; }
        set
        {
            if(_dataTypeMode == value)
                return;

            _dataTypeMode = value;
            // force refresh
            treeRes.Nodes.Clear();
            grid.DataSource = null;
            gridView.LayoutChanged();
        }
    } // DataTypeMode

    /// <summary>
    /// Gets or sets the symbol.
    /// </summary>
    /// <value>The symbol.</value>
    public string Symbol
    {
        get { return tbSymbol.Text; }
        set { tbSymbol.Text = value; }
    } // Symbol
    
    # endregion

    /// <inheritdoc />
    protected override void OnVisibleChanged(EventArgs arg)
    {
        base.OnVisibleChanged(arg);
        // The tree is filled lazily: on first show, or after the DataTypeMode setter has cleared
        // it. The typed symbol text is saved and restored around the rebuild.
        if (Visible && treeRes.Nodes.Count == 0)
        {
            string savedSymbol = Symbol;
            FillSymbolTree();
            tbSymbol.Text = savedSymbol;
        }
    }

    #region Event Handling
    /// <summary>
    /// Finds the configured block corresponding to the <paramref name="resource"/>
    /// </summary>
    /// <param name="resource"> The resource. </param>
    /// <returns>The corresponding block</returns>
    private iocdr FindBlock(iocdz resource)
    {
        // Returns the first block whose resource compares equal to the given one with ==, or null
        // when none does. Null slots in the list are skipped.
        foreach (iocdr block in _configuredBlocks)
        {
            if (block != null && block.iocb == resource)
                return block;
        }

        return null;
    }

    /// <summary>
    /// Determines the configured blocks in deterministic order and stores it in <see cref="_configuredBlocks"/>.
    /// </summary>
    /// <returns>the number of configured blocks</returns>
    private int DetermineConfiguredBlocks()
    {
        _configuredBlocks = new List<iocdr>();

        // Only entries of type iocdr are kept, in the order of the module list, which is the order
        // FindDependentBlocks relies on.
        foreach (iocalv modOrLink in _coreConfiguration.ioca.ioccm)
        {
            if (modOrLink is iocdr block)
                _configuredBlocks.Add(block);
        }

        return _configuredBlocks.Count;
    }

    /// <summary>
    /// Finds all blocks in <see cref="_configuredBlocks"/> belonging to the memory segment reading at
    /// address <paramref name="startAddress"/>.
    /// </summary>
    /// <param name="startAddress">The memory segment start address.</param>
    /// <returns>The list of corresponding blocks (null if none were found)</returns>
    private List<iocdr> FindDependentBlocks(uint startAddress)
    {
        List<iocdr> dependentBlocks = new List<iocdr>();
        uint nextAddress = startAddress;
        // The blocks are walked in list order, chaining contiguous segments: a block that starts
        // at the expected address is taken, and a block of 4096 bytes or more moves the expected
        // address on by its size. Example: start 0x1000; block A at 0x1000 with size 4096 moves
        // the expected address to 0x2000; block B at 0x2000 with size 100 ends the chain. A
        // matching block that appears earlier in the list than its predecessor is not found.
        foreach (iocdr block in _configuredBlocks)
        {
            if (block.iocb.ioce == nextAddress)
            {
                dependentBlocks.Add(block);

                if (block.iocb.iocf >= 4096u)
                    nextAddress += block.iocb.iocf;
                else
                    break; // last block
            }
        }

        if (dependentBlocks.Count == 0)
            return null;

        return dependentBlocks;
    }

    /// <summary>
    /// Creates a new resource name based on <paramref name="baseName"/> but adding an extension
    /// for the chunk number <paramref name="chunkNumber"/>.
    /// </summary>
    /// <param name="baseName">base resource name.</param>
    /// <param name="chunkNumber">the chunk number.</param>
    /// <returns>a new resource name</returns>
    private string BuildChunkName(string baseName, int chunkNumber)
    {
        // Appends a two-digit chunk number to the part before the first '#' and keeps the rest.
        // Example: "Var#x" with chunk 3 gives "Var.03#x"; "Var" gives "Var.03"; chunk 100 gives
        // "Var.100".
        string[] parts = baseName.Split('#');
        parts[0] += "." + chunkNumber.ToString("D2");
        return string.Join("#", parts);
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        List<iocdz> allResources = new List<iocdz>();
        // Each resource created in this click gets the next number starting from 5060; the
        // diagnostic resource, when requested, takes the first one.
        ushort resInternalModuleNo = 5060;

        // If requested, create an IKS-specific diagnostic module
        if (ckGenerateIksDiagnostics.Checked)
        {
            // The diagnostic resource has a fixed shape (address 0, size 416). FindBlock lets an
            // existing diagnostic block be reused instead of being added twice.
            iocdz iksResource = new iocdz
            {
                iocj = "diagnostic",
                iocc = 0,
                iocd = 100,
                ioce = 0u,
                iocf = 416u,
                ioca = resInternalModuleNo
            };

            allResources.Add(iksResource);
            resInternalModuleNo++;

            // Reuse IOC node, if it exists
            iocdq diagNode = FindBlock(iksResource) as iocdq;
            bool isNewNode = null == diagNode;

            if (null == diagNode)
                diagNode = _coreConfiguration.ioca.iocab(ModuleType.Iks_diag) as iocdq;

            diagNode.iocb = iksResource;
            diagNode.Timebase = 1000000;
            diagNode.Name = "IKS-LM-SN1G Diagnostic UDP";
            diagNode.ioep(null, 0);
            diagNode.iods();

            // Only newly created nodes are registered: first their first link through iocac, then
            // the node through iocz.
            if (isNewNode)
            {
                _coreConfiguration.iocac(diagNode.Links[0]);
                _coreConfiguration.ioca.iocz(diagNode);
            }
        }

        // Both block generation and the removal of unused blocks below happen only when a symbol
        // table is loaded.
        if (_symbolTable != null)
        {
            foreach (iocee cu in _symbolTable.iocb)
            {
                foreach (iocef symCluster in cu.ioca)
                {
                    foreach (ioceg variable in symCluster.ioca)
                    {
                        if (variable.iocd)
                        {
                            uint segmentOffset = 0;
                            uint segmentSize = 0;
                            int chunkNumber = 0;

                            // segmentSize counts entries consumed by ioep, while segmentOffset
                            // advances in bytes by each chunk's size. Example: a variable of 10000
                            // bytes yields chunks of 4096, 4096 and 1808 bytes at offsets 0, 4096
                            // and 8192.
                            while (segmentSize < variable.iocg.Count)
                            {
                                iocdz r = new iocdz
                                {
                                    iocj = symCluster.iocaj,
                                    iocc = symCluster.iocak,
                                    iocd = variable.iocb,
                                    ioce = variable.iocc + segmentOffset,
                                    iocf = Math.Min(4096u, variable.ioce - segmentOffset),
                                    ioca = resInternalModuleNo
                                };
                                allResources.Add(r);
                                resInternalModuleNo++;

                                // The newly built resource is matched against the snapshot with
                                // FindBlock; on a miss, a fresh block is created by the module
                                // list's iocab.
                                iocdr block = FindBlock(r);
                                bool isNewBlock = null == block;

                                if (null == block)
                                    block = _coreConfiguration.ioca.iocab(ModuleType.Iks_drives_analog) as iocdr;

                                block.iocb = r;
                                
                                // Names get a chunk suffix whenever the variable spans more than
                                // 4096 bytes, including its first chunk; a variable that fits in
                                // one chunk keeps its plain name.
                                if (segmentSize > 0 || variable.ioce > 4096u)
                                {
                                    block.Name = BuildChunkName(variable.Name, chunkNumber);
                                    chunkNumber++;
                                }
                                else
                                    block.Name = variable.Name;

                                // ioep receives the variable's entries and the number already
                                // consumed, and its return value is added to that count, which
                                // ends the loop once every entry is covered.
                                segmentSize += (uint)block.ioep(variable.iocg, (int)segmentSize);

                                block.iods(); //Verify
                                segmentOffset += block.iocb.iocf;
                                if (isNewBlock)
                                {
                                    _coreConfiguration.iocac(block.Links[0]);
                                    _coreConfiguration.ioca.iocz(block);
                                }
                            }
                        }
                    }
                }
            }

            // Any block whose resource is not in the list built during this click is collected.
            // This includes blocks of variables that were disabled, and the diagnostic block when
            // its check box is cleared.
            List<iocdp> unusedResources = new List<iocdp>();
            foreach (iocalv moduleOrLink in _coreConfiguration.ioca.ioccm)
            {
                iocdr unusedBlock = moduleOrLink as iocdr;
                if (unusedBlock != null && !allResources.Contains(unusedBlock.iocb))
                    unusedResources.Add(unusedBlock);
            }

            foreach (iocalv unusedResource in unusedResources)
            {
                // Removal mirrors creation: the first link is passed to iocad before the block is
                // passed to iocaa.
                _coreConfiguration.iocad(unusedResource.Links[0]);
                _coreConfiguration.ioca.iocaa(unusedResource);
            }
        }

        DialogResult = DialogResult.OK;
        // The dialog result is set before the global update and before Close.
        iomjp.ape.iomcl(); // update all
        Close();
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void OnReloadClick(object sender, EventArgs e)
    {
        using (new WaitCursor())
        {
            // The reload is abandoned if the ioeq call returns false. The symbol text box content
            // is kept across the rebuild.
            if (!iocdw.iocg.ioeq(true))
                return;
            
            string saveSymbol = Symbol;
            if (!String.IsNullOrEmpty(_symbol))
            {
                _symbolTable = ((iocdw)iomahu.ioma).ioca(_symbol);
                FillSymbolTree();
            }
            tbSymbol.Text = saveSymbol;
        }
    }

    private void OnGridViewDoubleClick(object sender, EventArgs e)
    {
        // A double-click on a real row confirms the dialog just like the OK button.
        if (gridView.FocusedRowHandle >= 0)
            OnOkClick(sender, e);
    }

    protected void OnGridViewMouseUp(object sender, MouseEventArgs e)
    {
        var gv = sender as DevExpress.XtraGrid.Views.Grid.GridView;
        // Only a plain left-click, made while the default cursor is showing, is handled.
        if (gv == null ||
            e.Button != MouseButtons.Left ||
            Cursor.Current != Cursors.Default)
            return;

        var hitInfo = gv.CalcHitInfo(new Point(e.X, e.Y));
        
        GridColumn clickedColumn = hitInfo.Column;

        if (clickedColumn != colSplitBinary)
            return; // nothing to do

        int clickedRow = gv.FocusedRowHandle;
        // Int32.MinValue is the grid's invalid row handle, so a click with no focused row, or on
        // the filter row, is ignored.
        if (clickedRow == Int32.MinValue || gv.IsFilterRow(clickedRow))
            return;

        // A click in a cell flips the focused row's value and writes that new value to every
        // selected data row. A click on the column header copies the focused row's value to each
        // following visible row, stopping at the first non-data row.
        if (hitInfo.InRowCell)
        {
            bool val = !(bool)gv.GetRowCellValue(clickedRow, clickedColumn);
            gv.BeginUpdate();
            int[] selectedRows = gv.GetSelectedRows();
            foreach (int row in selectedRows)
            {
                if (gv.IsDataRow(row))
                    gv.SetRowCellValue(row, clickedColumn, val);
            }
            gv.EndUpdate();
        }
        else if (hitInfo.InColumn)
        {
            //AsBinary column header
            object val = gv.GetRowCellValue(clickedRow, clickedColumn);
            gv.BeginUpdate();
            for (int i = gv.GetNextVisibleRow(clickedRow); gv.IsDataRow(i); i = gv.GetNextVisibleRow(i))
            {
                gv.SetRowCellValue(i, clickedColumn, val);
            }
            gv.EndUpdate();
        }

    }

    private void OnGridViewCellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
    {
        // The new check value is written straight onto the row object, because the view itself is
        // set to be non-editable.
        MicroSigmaVarVM row = (sender as DevExpress.XtraGrid.Views.Grid.GridView).GetRow(e.RowHandle) as MicroSigmaVarVM;
        if (e.Column == colSplitBinary)
            row.MapAsBool = (bool)e.Value;
    }

    /// <summary>
    /// Adds one view model for each entry in the node's iocg list. Nested iocf variables are not
    /// included, and a null node adds nothing.
    /// </summary>
    private void CollectVariables(ioceg node, string prefix, List<MicroSigmaVarVM> list)
    {
        if (node == null)
            return;

        foreach (ioceh n in node.iocg)
        {
            list.Add(new MicroSigmaVarVM(n));
        }
    }

    private void OnTreeAfterSelect(TreeControl sender, NodeEventArgs e)
    {
        if (e.Node == null)
        {
            grid.DataSource = null;
            gridView.LayoutChanged();
            return;
        }

        // Only variable nodes carry an ioceg tag; resident and cluster nodes give null here, which
        // leaves the list empty and takes the disabling branch below.
        _selectedVariable = e.Node.Tag as ioceg;
        List<MicroSigmaVarVM> list = new List<MicroSigmaVarVM>();
        CollectVariables(_selectedVariable, "", list);
        if (list.Count > 0)
        {
            ckEnableResource.Enabled = true;
            ckEnableResource.Checked = _selectedVariable.iocd;
            tbResourceName.Text = _selectedVariable.Name;
            // Shows the range from start to start plus size in five hex digits. Example: start
            // 0x1000 and size 0x200 give "0x01000 - 0x01200".
            tbResourceMemory.Text = "0x" + _selectedVariable.iocc.ToString("X5") + " - 0x" + (_selectedVariable.iocc + _selectedVariable.ioce).ToString("X5");
            tbResourceSize.Text = "0x" + _selectedVariable.ioce.ToString("X5");

            grid.DataSource = list;
            // Selection is reset so that only the first row is focused and selected, which the
            // split-binary handler relies on.
            gridView.ClearSelection();
            gridView.FocusedRowHandle = 0;
            gridView.SelectRow(0);
        }
        else
        {
            ckEnableResource.Enabled = false;
            grid.DataSource = null;
            gridView.LayoutChanged();
        }
    }

    private Node BuildNode(iocee c, bool alwaysShowEmptyNodes)
    {
        Node node = new Node(c.Name);
        node.Tag = c;

        foreach (iocef fc in c.ioca)
        {
            Node childNode = BuildNode(fc, alwaysShowEmptyNodes);
            if (childNode != null)
            {
                // Each child is inserted before the first existing child whose text sorts after it
                // by String.Compare, which keeps children ordered. Equal names keep the order in
                // which they arrive.
                int nindex = -1;
                for (int i = 0; i < node.Nodes.Count; ++i)
                {
                    if (String.Compare(childNode.Text, node.Nodes[i].Text) < 0)
                    {
                        nindex = i;
                        break;
                    }
                }
                if (nindex >= 0)
                    node.Nodes.Insert(nindex, childNode);
                else
                    node.Nodes.Add(childNode);
            }
        }

        // A resident with no non-empty clusters yields no node, so empty branches are pruned from
        // the tree.
        if (node.Nodes.Count <= 0)
            return null;

        return node;
    } // BuildNode


    private Node BuildNode(iocef ifc, bool alwaysShowEmptyNodes)
    {
        Node node = new Node(ifc.Name);
        node.Tag = ifc;
        foreach (ioceg cv in ifc.ioca)
        {
            Node childNode = BuildNode(cv, alwaysShowEmptyNodes);
            if (childNode != null)
            {
                int nindex = -1;
                for (int i = 0; i < node.Nodes.Count; ++i)
                {
                    if (String.Compare(childNode.Text, node.Nodes[i].Text) < 0)
                    {
                        nindex = i;
                        break;
                    }
                }
                if (nindex >= 0)
                    node.Nodes.Insert(nindex, childNode);
                else
                    node.Nodes.Add(childNode);
            }
        }

        if (node.Nodes.Count <= 0)
            return null;

        return node;
    }

    /// <summary>
    /// A variable node has its nested variables as children. When blocks are configured, this
    /// method also sets the variable's enabled flag and its entries' types from the block chain
    /// that starts at the variable's address.
    /// </summary>
    private Node BuildNode(ioceg cv, bool alwaysShowEmptyNodes)
    {
        Node node = new Node(cv.Name);
        node.Tag = cv;
        foreach (ioceg nf in cv.iocf)
        {
            Node childNode = BuildNode(nf, alwaysShowEmptyNodes);
            if (childNode != null)
            {
                int nindex = -1;
                for (int i = 0; i < node.Nodes.Count; ++i)
                {
                    if (String.Compare(childNode.Text, node.Nodes[i].Text) < 0)
                    {
                        nindex = i;
                        break;
                    }
                }
                if (nindex >= 0)
                    node.Nodes.Insert(nindex, childNode);
                else
                    node.Nodes.Add(childNode);
            }
        }

        if(_linksConfigured)
        {
            List<iocdr> dependentBlocks = FindDependentBlocks(cv.iocc);
            if (dependentBlocks != null)
            {
                cv.iocd = true;
                // Keys are absolute addresses, formed as the input's local address plus the
                // block's start. Analog inputs are added with Add, so a duplicate analog address
                // throws ArgumentException. A digital input is recorded only where no analog input
                // already holds that address.
                Dictionary<uint, DataType> variableSamples = new Dictionary<uint, DataType>();
                foreach (iocdr block in dependentBlocks)
                {
                    iocbap[] analogs = block.iocj(iocahb.Input, true);
                    iocbao[] digitals = block.iocl(iocahb.Input, true);

                    foreach (iocbap sample in analogs)
                    {
                        iocbay analog = (iocbay)sample;
                        variableSamples.Add((uint)analog.Address + block.iocb.ioce, analog.iogt);
                    }

                    foreach (iocbba sample in digitals)
                    {
                        if (!variableSamples.ContainsKey((uint)sample.Address + block.iocb.ioce))
                            variableSamples.Add((uint)sample.Address + block.iocb.ioce, DataType.Digital);
                    }
                }

                foreach (ioceh nf in cv.iocg)
                {
                    if (variableSamples.TryGetValue(nf.iocc, out DataType val))
                    {
                        // Matching entries are flagged as digital when the input is digital and
                        // then shown as Byte; other matches take the analog data type.
                        nf.iocd = DataTypeExt.IsDigital(val);
                        nf.iocz = nf.iocd ? DataType.Byte : val;
                    }
                }
            }
            else
                cv.iocd = false;
        }
        node.ForeColor = cv.iocd ? Color.Green : Color.Gray;
        // A variable is kept if it has child nodes or at least one entry of its own.
        if (node.Nodes.Count <= 0 && cv.iocg.Count <= 0)
            return null;

        return node;
    }

    private void FillSymbolTree()
    {
        treeRes.Nodes.Clear();
        // The symbol table is requested afresh on every fill. A null table, or one with no
        // residents, leaves the tree empty.
        _symbolTable = ((iocdw)iomahu.ioma).ioca(_symbol);
        if (_symbolTable == null || _symbolTable.iocb == null || _symbolTable.iocb.Count == 0)
            return;

        foreach (iocee resident in _symbolTable.iocb)
        {
            Node node = BuildNode(resident, false);
            if (node != null)
                treeRes.Nodes.Add(node);
        }

        // The diagnostics box starts checked when no blocks are configured at all, or when the
        // snapshot already holds an iocdq block.
        bool atLeastOneIksResource = !_linksConfigured;
        if (_linksConfigured)
        {
            foreach (iocdr existingBlock in _configuredBlocks)
            {
                if (existingBlock is iocdq)
                {
                    atLeastOneIksResource = true;
                    break;
                }
            }
        }

        ckGenerateIksDiagnostics.Checked = atLeastOneIksResource;

        if (treeRes.Nodes.Count > 0)
            treeRes.SelectedNode = treeRes.Nodes[0];

        treeRes.ExpandAll();
    }

    private void OnEnableResourceCheckedChanged(object sender, EventArgs e)
    {
        if (_selectedVariable == null || treeRes.SelectedNode == null)
            return;

        // This flag is what OnOkClick reads when deciding which variables become blocks. The call
        // also runs when OnTreeAfterSelect sets Checked, and then it writes back the same value.
        _selectedVariable.iocd = ckEnableResource.Checked;
        treeRes.SelectedNode.ForeColor = _selectedVariable.iocd ? Color.Green : Color.Gray;
    }
    #endregion

    #region Component Designer generated code
    protected override void Dispose(bool disposing)
    {
        // Disposes the designer component container along with the form.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. It wires the OK, Cancel and Reload buttons, tree selection, the grid's
    /// mouse-up, double-click and cell-changing handlers, and the enable check box. The grid view
    /// is set to non-editable, so the split-binary column changes only through the mouse-up
    /// handler.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomahw));
        this.tbSymbol = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.panel1 = new System.Windows.Forms.Panel();
        this.panel2 = new System.Windows.Forms.Panel();
        this.tbResourceSize = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.tbResourceMemory = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.tbResourceName = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        this.ckEnableResource = new System.Windows.Forms.CheckBox();
        this.grid = new DevExpress.XtraGrid.GridControl();
        this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSplitBinary = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        this.splitter1 = new System.Windows.Forms.Splitter();
        this.treeRes = new Crownwood.DotNetMagic.Controls.TreeControl();
        this.btCancel = new System.Windows.Forms.Button();
        this.btOK = new System.Windows.Forms.Button();
        this.btReload = new System.Windows.Forms.Button();
        this.ckGenerateIksDiagnostics = new System.Windows.Forms.CheckBox();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
        this.panel1.SuspendLayout();
        this.panel2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
        this.SuspendLayout();
        // 
        // tbSymbol
        // 
        resources.ApplyResources(this.tbSymbol, "tbSymbol");
        this.tbSymbol.Name = "tbSymbol";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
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
        // panel1
        // 
        resources.ApplyResources(this.panel1, "panel1");
        this.panel1.Controls.Add(this.panel2);
        this.panel1.Controls.Add(this.splitter1);
        this.panel1.Controls.Add(this.treeRes);
        this.panel1.Name = "panel1";
        // 
        // panel2
        // 
        this.panel2.Controls.Add(this.tbResourceSize);
        this.panel2.Controls.Add(this.label4);
        this.panel2.Controls.Add(this.tbResourceMemory);
        this.panel2.Controls.Add(this.label3);
        this.panel2.Controls.Add(this.tbResourceName);
        this.panel2.Controls.Add(this.label1);
        this.panel2.Controls.Add(this.ckEnableResource);
        this.panel2.Controls.Add(this.grid);
        resources.ApplyResources(this.panel2, "panel2");
        this.panel2.Name = "panel2";
        // 
        // tbResourceSize
        // 
        resources.ApplyResources(this.tbResourceSize, "tbResourceSize");
        this.tbResourceSize.Name = "tbResourceSize";
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // tbResourceMemory
        // 
        resources.ApplyResources(this.tbResourceMemory, "tbResourceMemory");
        this.tbResourceMemory.Name = "tbResourceMemory";
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // tbResourceName
        // 
        resources.ApplyResources(this.tbResourceName, "tbResourceName");
        this.tbResourceName.Name = "tbResourceName";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // ckEnableResource
        // 
        resources.ApplyResources(this.ckEnableResource, "ckEnableResource");
        this.ckEnableResource.Name = "ckEnableResource";
        this.ckEnableResource.CheckedChanged += new System.EventHandler(this.OnEnableResourceCheckedChanged);
        // 
        // grid
        // 
        resources.ApplyResources(this.grid, "grid");
        // 
        // grid.EmbeddedNavigator
        // 
        this.grid.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grid.EmbeddedNavigator.Anchor")));
        this.grid.EmbeddedNavigator.Enabled = ((bool)(resources.GetObject("grid.EmbeddedNavigator.Enabled")));
        this.grid.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grid.EmbeddedNavigator.ImeMode")));
        this.grid.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("grid.EmbeddedNavigator.TextLocation")));
        this.grid.EmbeddedNavigator.TextStringFormat = resources.GetString("grid.EmbeddedNavigator.TextStringFormat");
        this.grid.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("grid.EmbeddedNavigator.ToolTipIconType")));
        this.grid.MainView = this.gridView;
        this.grid.Name = "grid";
        this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit1});
        this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
        // 
        // gridView
        // 
        this.gridView.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor")));
        this.gridView.Appearance.FocusedCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.ForeColor")));
        this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
        this.gridView.Appearance.FocusedCell.Options.UseForeColor = true;
        this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colDescription,
            this.colAddress,
            this.colType,
            this.colSplitBinary});
        this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridView.GridControl = this.grid;
        this.gridView.IndicatorWidth = 16;
        this.gridView.Name = "gridView";
        this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridView.OptionsBehavior.Editable = false;
        this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridView.OptionsCustomization.AllowFilter = false;
        this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
        this.gridView.OptionsDetail.AllowZoomDetail = false;
        this.gridView.OptionsDetail.EnableMasterViewMode = false;
        this.gridView.OptionsMenu.EnableColumnMenu = false;
        this.gridView.OptionsMenu.EnableFooterMenu = false;
        this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
        this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridView.OptionsView.ShowGroupPanel = false;
        this.gridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
        this.gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
        this.gridView.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnGridViewCellValueChanging);
        this.gridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnGridViewMouseUp);
        this.gridView.DoubleClick += new System.EventHandler(this.OnGridViewDoubleClick);
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.FieldName = "Name";
        this.colName.Name = "colName";
        // 
        // colDescription
        // 
        resources.ApplyResources(this.colDescription, "colDescription");
        this.colDescription.FieldName = "Description";
        this.colDescription.Name = "colDescription";
        // 
        // colAddress
        // 
        resources.ApplyResources(this.colAddress, "colAddress");
        this.colAddress.FieldName = "LocalAddressText";
        this.colAddress.Name = "colAddress";
        // 
        // colType
        // 
        resources.ApplyResources(this.colType, "colType");
        this.colType.FieldName = "DataTypeAsString";
        this.colType.Name = "colType";
        // 
        // colSplitBinary
        // 
        resources.ApplyResources(this.colSplitBinary, "SplitBinary");
        this.colSplitBinary.ColumnEdit = this.repositoryItemCheckEdit1;
        this.colSplitBinary.FieldName = "MapAsBool";
        this.colSplitBinary.Name = "SplitBinary";
        this.colSplitBinary.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colSplitBinary.OptionsFilter.AllowAutoFilter = false;
        this.colSplitBinary.OptionsFilter.AllowFilter = false;
        // 
        // repositoryItemCheckEdit1
        // 
        resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
        this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
        // 
        // splitter1
        // 
        resources.ApplyResources(this.splitter1, "splitter1");
        this.splitter1.Name = "splitter1";
        this.splitter1.TabStop = false;
        // 
        // treeRes
        // 
        this.treeRes.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
        this.treeRes.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
        resources.ApplyResources(this.treeRes, "treeRes");
        this.treeRes.FocusNode = null;
        this.treeRes.HideLineNodes = null;
        this.treeRes.HotBackColor = System.Drawing.Color.Empty;
        this.treeRes.HotForeColor = System.Drawing.Color.Empty;
        this.treeRes.HotTrack = false;
        this.treeRes.LabelEdit = false;
        this.treeRes.Name = "treeRes";
        this.treeRes.SelectedNode = null;
        this.treeRes.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.treeRes.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.OneNode;
        this.treeRes.SelectOnGotFocus = true;
        this.treeRes.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterSelect);
        // 
        // btCancel
        // 
        resources.ApplyResources(this.btCancel, "btCancel");
        this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btCancel.Name = "btCancel";
        this.btCancel.Click += new System.EventHandler(this.OnCancelClick);
        // 
        // btOK
        // 
        resources.ApplyResources(this.btOK, "btOK");
        this.btOK.Name = "btOK";
        this.btOK.Click += new System.EventHandler(this.OnOkClick);
        // 
        // btReload
        // 
        resources.ApplyResources(this.btReload, "btReload");
        this.btReload.Name = "btReload";
        this.btReload.Click += new System.EventHandler(this.OnReloadClick);
        // 
        // ckGenerateIksDiagnostics
        // 
        resources.ApplyResources(this.ckGenerateIksDiagnostics, "ckGenerateIksDiagnostics");
        this.ckGenerateIksDiagnostics.Name = "ckGenerateIksDiagnostics";
        // 
        // MicroSigmaSymbolBrowser
        // 
        this.AcceptButton = this.btOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btCancel;
        this.Controls.Add(this.ckGenerateIksDiagnostics);
        this.Controls.Add(this.btReload);
        this.Controls.Add(this.btCancel);
        this.Controls.Add(this.btOK);
        this.Controls.Add(this.tbSymbol);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.panel1);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "MicroSigmaSymbolBrowser";
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        this.panel1.ResumeLayout(false);
        this.panel2.ResumeLayout(false);
        this.panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
