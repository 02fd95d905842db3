/*
 * Two read-only combo controls that let the user pick a symbol from a tree shown in a drop-down.
 * The first builds the tree from the process hierarchy of a CSymbolConfiguration, and the second
 * from the ECMaster item of an ECSymbolIecTasks. Assigning SymbolConfiguration or calling
 * ReloadTree only sets a reload flag; the tree is rebuilt in OnBeforeDropDown once the drop form
 * has loaded, and then the node keyed by the current Symbol is selected. Picking a leaf node
 * writes its full symbol name to Symbol and Value, while picking the trailing extra node raises
 * OnSymbolDialogClick and cancels the selection. A per-control _ignoreSelectionChanged flag mutes
 * the select handlers whenever the code itself changes the selection.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Client;

namespace qualelia.Plugin
{
    #region static-symbol-dropdown
    /// <summary>
    /// The custom combobox dropdown for a symbol tree.
    /// </summary>
    internal class CTxSymbolDropDown : CustomCombo
    {
        #region static-members

        /// <summary>
        /// Replaces a control with the current control at all places and transfers parentship.
        /// </summary>
        /// <param name="c">The control to replace.</param>
        /// <returns>The current control.</returns>
        public static CTxSymbolDropDown FromControl(Control c)
        {
            // Copies the layout properties of c onto a new control, swaps it into c's parent and
            // disposes c, so callers must not use c afterwards. c must have a parent, since Parent
            // is dereferenced without a check.
            var result = new CTxSymbolDropDown();

            result.Location = c.Location;
            result.Size = c.Size;
            result.TabIndex = c.TabIndex;
            result.Anchor = c.Anchor;
            result.Dock = c.Dock;

            Control parent = c.Parent;
            parent.Controls.Remove(c);
            // Add appends to the parent's collection, so the new control does not inherit c's
            // position in it or its z-order.
            parent.Controls.Add(result);

            c.Dispose();

            return result;
        }
        #endregion

        #region testvars
        private CSymbolConfiguration _symbolConfig;
        /// <summary>
        /// ConfigTime recorded at the last accepted assignment, so that reassigning the same object
        /// can still be detected as a change.
        /// </summary>
        private DateTime _symbolTime;
        private string _symbol = "";

        /// <summary>
        /// Sentinel Tag for the trailing node; handlers compare node tags to it by reference to
        /// recognise a click on that node.
        /// </summary>
        private readonly object _globalObj = new object();

        /// <summary>
        /// _reloadTree requests a rebuild at the next drop-down, and _controlLoaded stays false
        /// until the drop form loads, so no rebuild can happen before then.
        /// </summary>
        protected bool _reloadTree;
        protected bool _controlLoaded;
        /// <summary>
        /// Raised while code changes the tree selection so that the select handlers ignore it;
        /// callers save and restore the previous value, which keeps it set when such changes nest.
        /// </summary>
        private bool _ignoreSelectionChanged;
        #endregion

        #region constructor

        /// <summary>
        /// A node showing image 0 switches to image 1 when expanded and back to 0 when collapsed;
        /// nodes with other images keep them.
        /// </summary>
        private const int _processIconIndex = 0;
        private const int _expandedProcessIconIndex = 1;

        public CTxSymbolDropDown()
            : base(true)
        {
            _imageList = new ImageList();
            _imageList.ColorDepth = ColorDepth.Depth24Bit;
            _imageList.TransparentColor = Color.Magenta;
            _imageList.ImageSize = new Size(16, 16);

            // AddStrip cuts the bitmap into 16x16 images in order, so every ImageIndex used for
            // nodes is a position in this strip; Magenta pixels become transparent.
            _imageList.Images.AddStrip(CTypeHelper.GetBitmapFromResource("CodesysSymbols.bmp"));

            _tree.ImageList = _imageList;

            _tree.AfterSelect += _tree_AfterSelect;

            _tree.BeforeSelect += _tree_BeforeSelect;

            _tree.AfterExpand += _tree_AfterExpand;

            _tree.AfterCollapse += _tree_AfterCollapse;

            ReadOnly = true;
            DropDownHeigth = 300;
        }
        #endregion

        #region public-props
        /// <summary>
        /// Symbol Configuration represents the content of the treeview.
        /// Changing it will force an update of the contents.
        /// </summary>
        public CSymbolConfiguration SymbolConfiguration
        {
            get => _symbolConfig;
            set
            {

                // Returns early only when the same object is reassigned and it is either null, or
                // AcceptChanges returns false and its ConfigTime still equals the stored time.
                // Because of short-circuiting, AcceptChanges runs here only for the same non-null
                // object. Example: reassigning the same object after its ConfigTime moved on falls
                // through and flags a reload.
                if (_symbolConfig == value &&
                    (value == null
                    || (!value.AcceptChanges() && value.ConfigTime == _symbolTime)))
                {
                    return;
                }

                _symbolConfig = value;

                if (_symbolConfig != null)
                {
                    // Called again on every accepted assignment, and the time is stored
                    // afterwards, so the next same-object check compares against the state after
                    // this call.
                    _symbolConfig.AcceptChanges();
                    _symbolTime = _symbolConfig.ConfigTime;
                }

                // Only marks the tree stale; the rebuild waits for OnBeforeDropDown.
                _reloadTree = true;
            }
        }

        /// <summary>
        /// The current symbol selected.
        /// </summary>
        public string Symbol
        {
            get => _symbol;
            set
            {
                // Assigning an equal string does nothing, so neither Value nor the tree selection
                // is touched.
                if (_symbol == value)
                {
                    return;
                }

                _symbol = value;
                // Value is written before any tree lookup, so it follows the symbol even with no
                // configuration or no matching node.
                Value = _symbol;

                if (_symbolConfig == null)
                {
                    return;
                }

                // The lookup goes by node Key, which FillTree sets to each process's full symbol
                // name; a symbol with no node clears any current selection instead.
                Node node = _tree.GetNodeFromKey(_symbol);

                if (node == null)
                {
                    if (_tree.SelectedNode != null)
                    {
                        _tree.DeselectAll();
                    }

                    return;
                }

                // The flag is held while SelectedNode is set, so _tree_AfterSelect does not write
                // the symbol back or close the drop-down.
                bool b = _ignoreSelectionChanged;
                _ignoreSelectionChanged = true;

                if (_tree.SelectedNode != node)
                {
                    _tree.SelectedNode = node;
                }

                _ignoreSelectionChanged = b;
            }
        }

        /// <summary>
        /// Rebuilds the whole tree. It collects the resource or global processes, adds each one
        /// under its chain of ancestors, expands everything and always appends the trailing node.
        /// The finally block restores the flag even if building throws.
        /// </summary>
        private void FillTree()
        {
            bool b = _ignoreSelectionChanged;
            _ignoreSelectionChanged = true;

            try
            {
                _tree.Nodes.Clear();

                var symbols = new List<CSymbolProcess>();

                if (_symbolConfig != null)
                {
                    FillTree(_symbolConfig.Processes, symbols);
                }

                if (symbols.Count > 0)
                {
                    foreach (CSymbolProcess sp in symbols)
                    {
                        // GetParentList returns parents root-first, and the path is walked
                        // from index 0. So with parents [P0, P1], node P0 is created at root level
                        // and P1 below it.
                        List<CSymbolProcess> parents = GetParentList(sp);
                        // Adding sp itself makes it the leaf of its own path.
                        parents.Add(sp);

                        // Paths that share ancestors reuse the nodes already made, so two
                        // processes under one parent become siblings instead of duplicate
                        // branches.
                        FillTree(_tree.Nodes, parents, 0);
                    }

                    _tree.ExpandAll();
                }
                else // no symbols? show an appropriate message
                {
                    // Placeholder with a null Tag: _tree_AfterSelect ignores it, and
                    // _tree_BeforeCheck keeps the drop-down open when it is selected.
                    var nd = new Node(IOManagerResources.emptyNode, 0)
                    {
                        Tag = null,
                        Key = null
                    };

                    _tree.Nodes.Add(nd);
                }

                // The trailing node has no Key, so a symbol lookup never finds it; its Tag routes
                // a click on it to OnSymbolDialogClick.
                var globalNode = new Node(IOManagerResources.globalNode, 13)
                {
                    Tag = _globalObj,
                    Key = null
                };

                _tree.Nodes.Add(globalNode);
            }
            finally
            {
                _ignoreSelectionChanged = b;
            }
        }

        /// <summary>
        /// Walks the processes depth-first and gathers into symbols each process whose Kind is
        /// resource or global, without descending into it. A non-watchdog process whose type
        /// contains such a kind gets RefillTree called before its Children are walked. Any other
        /// process is descended into only when it already has children.
        /// </summary>
        private void FillTree(List<CSymbolProcess> processes, List<CSymbolProcess> symbols)
        {
            foreach (CSymbolProcess process in processes)
            {
                if (CSymbolHelper.IsResourceOrGlobal(process.Kind))
                {
                    symbols.Add(process);
                    continue;
                }

                if (!process.IsProcessWatchDog && NeedsResourceOrGlobal(process.Type))
                {
                    process.RefillTree();
                    FillTree(process.Children, symbols);
                    continue;
                }

                if (process.Children.Count > 0)
                {
                    FillTree(process.Children, symbols);
                }
            }
        }

        /// <summary>
        /// Unwraps one level of type reference, then returns true if the type's Kind is resource or
        /// global or if any member's type satisfies this recursively. Example: a structure with one
        /// member whose type is global returns true through the member loop. A null type, or a
        /// reference to null, gives false.
        /// </summary>
        private bool NeedsResourceOrGlobal(CSymbolType type)
        {
            var reference = type as CSymbolTypeReference;

            if (reference != null)
            {
                type = reference.ReferencedType;
            }

            if (type == null)
            {
                return false;
            }

            if (CSymbolHelper.IsResourceOrGlobal(type.Kind))
            {
                return true;
            }

            if (type.Members != null && type.Members.Count > 0)
            {
                foreach (CSymbolMember member in type.Members)
                {
                    if (NeedsResourceOrGlobal(member.Type))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Climbs Parent while it is a CSymbolProcess, inserting each parent at index 0 so the list
        /// ends up root-first. The climb stops at the first parent of another type, which is left
        /// out, and the process itself is not included.
        /// </summary>
        private List<CSymbolProcess> GetParentList(CSymbolProcess process)
        {
            var processParents = new List<CSymbolProcess>();

            var parent = process.Parent as CSymbolProcess;

            while (parent != null)
            {
                processParents.Insert(0, parent);
                parent = parent.Parent as CSymbolProcess;
            }

            return processParents;
        }

        /// <summary>
        /// Adds the path processes[index..] below nodes, one tree level per index. It reuses a node
        /// whose Tag is the same process or creates one, then recurses into that node's children
        /// with index + 1. Example: for path [A, B] with A already present, only B is added under
        /// A's node.
        /// </summary>
        private void FillTree(NodeCollection nodes, List<CSymbolProcess> processes, int index)
        {
            if (index >= processes.Count)
            {
                return;
            }

            CSymbolProcess process = processes[index];

            Node node = null;

            foreach (Node n in nodes)
            {
                // Tags are compared by reference, so two distinct process objects with equal names
                // still get separate nodes.
                if (n.Tag == process)
                {
                    node = n;
                    break;
                }
            }

            if (node == null)
            {
                string processName = process.Name;

                // An unnamed process whose ImageIndex equals TYPE_KIND_GLOBAL is labelled GLOBAL;
                // any other unnamed process keeps an empty label.
                if (string.IsNullOrEmpty(processName) && process.ImageIndex == CCodesysNodeData.TYPE_KIND_GLOBAL)
                {
                    processName = "GLOBAL";
                }

                // The Key holds the full symbol name, which Symbol and OnBeforeDropDown use to
                // find the node again.
                node = new Node(processName, process.ImageIndex) {Tag = process, Key = process.GetFullSymbolName()};

                nodes.Add(node);
            }

            FillTree(node.Nodes, processes, index + 1);
        }

        /// <summary>
        /// Forces to refresh the treeview at the next dropdown opening.
        /// </summary>
        public void ReloadTree()
        {
            // Only sets the flag; nothing is rebuilt until the drop-down opens after the drop form
            // has loaded.
            _reloadTree = true;
        }

        #endregion

        #region Base class overrides

        protected override void OnDropFormLoad(object sender, EventArgs e)
        {
            // The first load enables rebuilding and triggers one at once, because earlier
            // SymbolConfiguration assignments could only set the flag.
            _controlLoaded = true;

            //always reload!
            _reloadTree = true;

            OnBeforeDropDown();
        }

        protected override void OnBeforeDropDown()
        {
            // Rebuilds only when the control is loaded and the tree is stale, then reselects the
            // current symbol's node. The flag is cleared even when the control is not yet loaded,
            // but OnDropFormLoad sets it again.
            if (_controlLoaded && _reloadTree)
            {
                FillTree();

                //find current symbol in tree
                Node node = _tree.GetNodeFromKey(_symbol);
                if (node != null)
                {
                    // No flag is raised here, so the select handlers are not muted for this
                    // selection.
                    _tree.SelectedNode = node;
                }
            }

            _reloadTree = false;
        }

        protected override bool OnValueValidate(string value)
        {
            // Accepts any text; the value is not checked against the tree.
            return true;
        }

        private void _tree_BeforeSelect(object sender, CancelNodeEventArgs e)
        {
            if (_ignoreSelectionChanged)
            {
                return;
            }

            // A click on the trailing node raises OnSymbolDialogClick and cancels the selection,
            // so that node never becomes selected and Symbol stays unchanged. Selection changes
            // made by subscribers are ignored while the event runs, and the flag is then set to
            // false rather than to its earlier value.
            if (e.Node != null && e.Node.Tag == _globalObj)
            {
                _ignoreSelectionChanged = true;
                OnSymbolDialogClick?.Invoke(this, EventArgs.Empty);

                _ignoreSelectionChanged = false;

                e.Cancel = true;
            }
        }

        /// <summary>
        /// Raised when the user tries to select the trailing node, with this control as sender.
        /// </summary>
        public event EventHandler OnSymbolDialogClick;

        /// <summary>
        /// Select tree + update Text-property.
        /// </summary>
        protected override void _tree_AfterSelect(object sender, NodeEventArgs e)
        {
            if (_ignoreSelectionChanged)
            {
                return;
            }

            // Only leaf nodes tagged with a process are taken; parent processes, the placeholder
            // and the trailing node are ignored. A new symbol closes the drop-down, while
            // reselecting the current symbol leaves it open.
            if (_tree.SelectedNode != null && e.Node.Tag is CSymbolProcess && e.Node.Nodes.Count == 0)
            {
                string symbol = (e.Node.Tag as CSymbolProcess).GetFullSymbolName();
                if (Symbol != symbol)
                {
                    Symbol = symbol;
                    DroppedDown = false;
                }

                // Value is then set from the node Key, or to empty if the Key is not a string;
                // this overrides what Symbol just wrote.
                Value = e.Node.Key as string ?? "";
            }
        }

        protected override void _tree_BeforeCheck(object sender, EventArgsCloseDropDown e)
        {
            // Keeps the drop-down open when the selected node is not a leaf process, such as a
            // parent process or the placeholder; with no selection, e.Close is left as given.
            if (_tree.SelectedNode != null)
            {
                if (!(_tree.SelectedNode.Tag is CSymbolProcess) || _tree.SelectedNode.Nodes.Count != 0)
                {
                    e.Close = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Draws an icon for the current symbol next to the control
        /// </summary>
        protected override void OnPaintCustomData(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rectangle = ClientRectangle;

            if (_imageList != null)
            {
                // Nothing is drawn while Symbol is empty. Otherwise the image at index
                // SET_TEXT_OFFSET is drawn, if the strip has that many images, 2 pixels from the
                // left and centred vertically. Example: a 20-pixel-high client area and a 16-pixel
                // image give a Y offset of 2.
                int index = Symbol == "" ? -1 : CCodesysNodeData.SET_TEXT_OFFSET;
                if (index >= 0 && index < _imageList.Images.Count)
                {
                    Image i = _imageList.Images[index];
                    g.DrawImageUnscaled(i, rectangle.X + 2, rectangle.Y + (rectangle.Height - i.Height) / 2);
                }
            }
        }

        // Releases the unmanaged resources used by the control and its child controls and optionally releases the managed resources.
        protected override void Dispose(bool disposing)
        {
            // Call the Dispose method of the base class.
            base.Dispose(disposing);

            // Dispose any object that belongs exclusively to this class
            if (disposing)
            {
                // The image list is released only on explicit disposal, and the field is nulled so
                // that OnPaintCustomData draws nothing afterwards.
                if (_imageList != null)
                {
                    _imageList.Dispose();
                }

                _imageList = null;
            }
        }

        #endregion

        #region tree-events

        private void _tree_AfterExpand(object sender, NodeEventArgs e)
        {
            // SelectedImageIndex is kept equal to ImageIndex, so the icon does not change when the
            // node is selected.
            if (e.Node.ImageIndex == _processIconIndex)
            {
                e.Node.ImageIndex = e.Node.SelectedImageIndex = _expandedProcessIconIndex;
            }
        }

        private void _tree_AfterCollapse(object sender, NodeEventArgs e)
        {
            if (e.Node.ImageIndex == _expandedProcessIconIndex)
            {
                e.Node.ImageIndex = e.Node.SelectedImageIndex = _processIconIndex;
            }
        }
        #endregion
    }
    #endregion

    #region static-ethercat-dropdown

    /// <summary>
    /// The custom combobox dropdown for a symbol tree.
    /// </summary>
    internal class CtxEthercatSymbolDropDown : CustomCombo
    {
        #region static-members
        /// <summary>
        /// Replaces a control with the current control at all places and transfers parentship.
        /// </summary>
        /// <param name="c">The control to replace.</param>
        /// <returns>The current control.</returns>
        public static CtxEthercatSymbolDropDown FromControl(Control c)
        {
            // Same replacement as in the other control: c must have a parent, and it is disposed.
            var result = new CtxEthercatSymbolDropDown();

            result.Location = c.Location;
            result.Size = c.Size;
            result.TabIndex = c.TabIndex;
            result.Anchor = c.Anchor;
            result.Dock = c.Dock;

            Control parent = c.Parent;
            parent.Controls.Remove(c);
            parent.Controls.Add(result);

            c.Dispose();

            return result;
        }
        #endregion

        #region testvars
        private ECSymbolIecTasks _symbolConfig;
        private DateTime _symbolTime;
        private string _symbol = "";

        private readonly object _globalObj = new object();

        protected bool _reloadTree;
        protected bool _controlLoaded;
        private bool _ignoreSelectionChanged;
        #endregion

        #region constructor

        /// <summary>
        /// Only ECMaster children whose TypeId equals this value are listed in the tree and
        /// searched by GetFirstMappedVariable.
        /// </summary>
        private const uint _processContainerTypeId = 464062306u;

        public CtxEthercatSymbolDropDown()
            : base(true)
        {
            _imageList = new ImageList();
            _imageList.ColorDepth = ColorDepth.Depth24Bit;
            _imageList.TransparentColor = Color.Magenta;
            _imageList.ImageSize = new Size(16, 16);

            _imageList.Images.AddStrip(CTypeHelper.GetBitmapFromResource("EthercatSymbols.bmp"));

            _tree.ImageList = _imageList;

            // No expand or collapse handlers are wired here, so node icons stay as built.
            _tree.BeforeSelect += _tree_BeforeSelect;

            _tree.AfterSelect += _tree_AfterSelect;

            ReadOnly = true;
            DropDownHeigth = 300;
        }
        #endregion

        #region public-props

        /// <summary>
        /// Symbol Configuration represents the content of the treeview.
        /// Changing it will force an update of the contents.
        /// </summary>
        public ECSymbolIecTasks SymbolConfiguration
        {
            get => _symbolConfig;
            set
            {

                // A same-object reassignment is skipped whenever ConfigTime is unchanged, with no
                // AcceptChanges step. ReferenceEquals compares identity regardless of any operator
                // overloads.
                if (ReferenceEquals(_symbolConfig, value) && (value == null || (value.ConfigTime == _symbolTime)))
                {
                    return;
                }

                _symbolConfig = value;

                if (_symbolConfig != null)
                {
                    // Config(false) runs on each accepted non-null assignment before ConfigTime is
                    // read, so the stored time is the one after that call.
                    _symbolConfig.Config(false);
                    _symbolTime = _symbolConfig.ConfigTime;
                }

                _reloadTree = true;
            }
        }

        /// <summary>
        /// The current symbol selected.
        /// </summary>
        public string Symbol
        {
            get => _symbol;
            set
            {
                if (_symbol == value)
                {
                    return;
                }

                _symbol = value;
                Value = _symbol;

                if (_symbolConfig == null)
                {
                    return;
                }

                // The lookup goes by the Key that FillTree sets from GetFullSymbolName.
                Node node = _tree.GetNodeFromKey(_symbol);

                if (node == null)
                {
                    if (_tree.SelectedNode != null)
                    {
                        _tree.DeselectAll();
                    }

                    return;
                }

                bool b = _ignoreSelectionChanged;
                _ignoreSelectionChanged = true;

                if (_tree.SelectedNode != node)
                {
                    _tree.SelectedNode = node;
                }

                _ignoreSelectionChanged = b;
            }
        }

        /// <summary>
        /// Builds a fixed tree: the master node, one child per container with the matching TypeId,
        /// and one grandchild per variable of that container. The dialog node is appended last, or
        /// alone when there is no configuration or no master.
        /// </summary>
        private void FillTree()
        {
            bool b = _ignoreSelectionChanged;
            _ignoreSelectionChanged = true;

            try
            {
                _tree.Nodes.Clear();

                var globalNode = new Node(IOManagerResources.symbolDialogNode, 8)
                {
                    Tag = _globalObj,
                    Key = null
                };

                // On this early return the finally block still restores the flag.
                if (_symbolConfig == null ||
                    _symbolConfig.ECMaster == null)
                {
                    _tree.Nodes.Add(globalNode);
                    return;
                }

                CSymbolECItem ecMaster = _symbolConfig.ECMaster;

                var masterNode = new Node(ecMaster.Name, ecMaster.ImageIndex)
                {
                    Tag = ecMaster,
                    Key = ecMaster.GetFullSymbolName()
                };

                foreach (CSymbolECItem item in ecMaster.Children)
                {
                    var process = item as CSymbolECProcess;

                    // Children that are not CSymbolECProcess, or that have another TypeId, are
                    // skipped together with their subtrees.
                    if (process == null || process.TypeId != _processContainerTypeId)
                    {
                        continue;
                    }

                    var containerNode = new Node(process.Name, process.ImageIndex)
                    {
                        Tag = process,
                        Key = process.GetFullSymbolName()
                    };

                    masterNode.Nodes.Add(containerNode);

                    // Variables are added only one level deep and get no children of their own, so
                    // every variable node is a leaf and can be picked.
                    foreach (CSymbolECItem variable in process.Children)
                    {
                        var varNode = new Node(variable.Name, variable.ImageIndex)
                        {
                            Tag = variable,
                            Key = variable.GetFullSymbolName()
                        };

                        containerNode.Nodes.Add(varNode);
                    }
                }

                // The master node is added before the dialog node, so the dialog entry stays last.
                _tree.Nodes.Add(masterNode);
                _tree.Nodes.Add(globalNode);
            }
            finally
            {
                _ignoreSelectionChanged = b;
            }
        }

        /// <summary>
        /// Returns the first child of the first matching container that has any children, in
        /// ECMaster order, or null if there is none. It reads the configuration directly and does
        /// not depend on the tree having been built.
        /// </summary>
        public CSymbolECItem GetFirstMappedVariable()
        {
            if (_symbolConfig == null ||
                _symbolConfig.ECMaster == null)
            {
                return null;
            }

            foreach (CSymbolECItem item in _symbolConfig.ECMaster.Children)
            {
                var process = item as CSymbolECProcess;

                if (process != null && process.TypeId == _processContainerTypeId && process.Children.Count > 0)
                {
                    return process.Children[0];
                }
            }

            return null;
        }

        /// <summary>
        /// Forces to refresh the treeview at the next dropdown opening.
        /// </summary>
        public void ReloadTree()
        {
            _reloadTree = true;
        }
        #endregion

        #region Base class overrides

        protected override void OnDropFormLoad(object sender, EventArgs e)
        {
            _controlLoaded = true;

            //always reload!
            _reloadTree = true;

            OnBeforeDropDown();
        }

        protected override void OnBeforeDropDown()
        {
            // Same rebuild-and-reselect logic as in the other control, with the same clearing of
            // the flag.
            if (_controlLoaded && _reloadTree)
            {
                FillTree();

                //find current symbol in tree
                Node node = _tree.GetNodeFromKey(_symbol);
                if (node != null)
                {
                    _tree.SelectedNode = node;
                }
            }

            _reloadTree = false;
        }

        protected override bool OnValueValidate(string value)
        {
            return true;
        }

        private void _tree_BeforeSelect(object sender, CancelNodeEventArgs e)
        {
            if (_ignoreSelectionChanged)
            {
                return;
            }

            // Here e.Cancel is set before the flag is reset; apart from that, this matches the
            // other control.
            if (e.Node != null && e.Node.Tag == _globalObj)
            {
                _ignoreSelectionChanged = true;
                OnSymbolDialogClick?.Invoke(this, EventArgs.Empty);
                e.Cancel = true;
                _ignoreSelectionChanged = false;
            }
        }

        public event EventHandler OnSymbolDialogClick;

        protected override void _tree_AfterSelect(object sender, NodeEventArgs e)
        {
            if (_ignoreSelectionChanged)
            {
                return;
            }

            // Any CSymbolECItem node without child nodes is taken, including the master node when
            // no container was added under it.
            if (_tree.SelectedNode != null && e.Node.Tag is CSymbolECItem && e.Node.Nodes.Count == 0)
            {
                string symbol = (e.Node.Tag as CSymbolECItem).GetFullSymbolName();
                if (Symbol != symbol)
                {
                    Symbol = symbol;
                    DroppedDown = false;
                }

                Value = e.Node.Key as string ?? "";
            }
        }

        protected override void _tree_BeforeCheck(object sender, EventArgsCloseDropDown e)
        {
            if (_tree.SelectedNode != null)
            {
                // Selecting the dialog node lets the drop-down close as given; any other non-leaf
                // node or non-item node keeps it open.
                if (_tree.SelectedNode.Tag == _globalObj)
                {
                    return;
                }

                if (!(_tree.SelectedNode.Tag is CSymbolECItem) || _tree.SelectedNode.Nodes.Count != 0)
                {
                    e.Close = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Draws an icon for the current symbol next to the control
        /// </summary>
        protected override void OnPaintCustomData(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rectangle = ClientRectangle;

            if (_imageList != null)
            {
                // Draws image 2 of the strip once a symbol is set, placed as in the other control.
                int index = Symbol == "" ? -1 : 2;
                if (index >= 0 && index < _imageList.Images.Count)
                {
                    Image i = _imageList.Images[index];
                    g.DrawImageUnscaled(i, rectangle.X + 2, rectangle.Y + (rectangle.Height - i.Height) / 2);
                }
            }
        }

        // Releases the unmanaged resources used by the control and its child controls and optionally releases the managed resources.
        protected override void Dispose(bool disposing)
        {
            // Call the Dispose method of the base class.
            base.Dispose(disposing);

            // Dispose any object that belongs exclusively to this class
            if (disposing)
            {
                // The image list is released only on explicit disposal, and the field is nulled so
                // that painting skips the icon afterwards.
                if (_imageList != null)
                {
                    _imageList.Dispose();
                }

                _imageList = null;
            }
        }
        #endregion
    }
    #endregion
}
