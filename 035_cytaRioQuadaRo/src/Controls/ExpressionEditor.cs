/*
 * A WinForms user control for composing an expression string. It has a function tree, a signal
 * tree, a help area and an expression edit box. The edit box is built in code from a repository
 * item and placed over a text box that exists only for layout. Double-clicking a tree node, or
 * pressing Return on one, passes the node to Insert, which splices text in at the caret, adds " +
 * " separators where needed and chooses the next selection. Selecting a function, or typing one
 * before a '(' in the expression, fills the help labels and the help image. An optional checkbox,
 * stored as a profile setting, switches the filter functions on or off in both the tree and the
 * editor. The Preprocess node gets one child per preprocessor in the current config.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using qualelia.Controls;
using qualelia.Dialogs;
using qualelia.Expressions;
using qualelia.Expressions.Functions;
using qualelia.Expressions.Plugin;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Viewer.Controls;
using cytaRio.Shared.Gui.Controls.Grid;
using cytaRio.Shared.Gui.Controls.Tree;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Theming;
using qualeliaUtilities.Collections;

namespace cytaRio.Shared.Gui.Controls
{
    public class ExpressionEditor : UserControl
    {
        private const int Text_Picture_Margin = 4; // space between help image and text

        /// <summary>
        /// The edit box the user actually types in, created in CreateAndInitEditor; tbExpression
        /// only gives it its position and size.
        /// </summary>
        private GridExpressionEdit editor;
        /// <summary>
        /// Holds Config, Placeholders and FilterFunctions for the editor; AddPreprocessFunctions
        /// and OpenPreprocessManagerClick read Config back from here.
        /// </summary>
        private RepositoryItemExpressionEdit repositoryItemExpressionEdit;

        private ContextMenu functionContextMenu;
        /// <summary>
        /// The full set of filter functions given to the constructor; the tree and the editor see
        /// null instead when the checkbox exists and is unchecked.
        /// </summary>
        private IFilterFunctions filterFunctions;
        private bool bAllowDisablingFilterFunctions;
        private bool bUseSignalNames;
        /// <summary>
        /// Decides which branches the signal tree shows (see GetSignalTreeFilter) and is passed to
        /// the repository item's Init.
        /// </summary>
        private ExpressionInputFilter inputFilter;
        private IEditPreprocessors editPreprocessors;
        /// <summary>
        /// Stays null unless bAllowDisablingFilterFunctions was true at load; the populate methods
        /// read null as "use filterFunctions unchanged".
        /// </summary>
        private CheckBox cb_enableFilterFunctions;

        private IContainer components = null;
        private RichTextBox lbHelp2;
        private PictureBox pictureBox1;
        private CSignalTreeEx sigTree;
        private Label label3;
        private Label label1;
        private Label label2;
        private Label lbHelp1;
        private TreeView funcTree;
        /// <summary>
        /// Layout-only box: the editor copies its Location and Size and then hides it.
        /// </summary>
        private TextBox tbExpression;

        /// <summary>
        /// The getter returns null when EditValue holds anything other than a string.
        /// </summary>
        public string Expression
        {
            get { return editor.EditValue as string; }
            set
            {
                // bIgnoreChange stops editor_EditValueChanged from raising ExpressionChanged for
                // this programmatic set; the caret then goes to the end, and the function tree
                // follows the first function call in the new text.
                bIgnoreChange = true;
                editor.EditValue = value;
                editor.SelectionStart = editor.Text.Length;
                SelectFunctionFromExpression();
                bIgnoreChange = false;
            }
        }

        public List<PlaceholderDefinition> Placeholders
        {
            get => sigTree.Placeholders;
            set
            {
                // The signal tree and the repository item share one copy of the list, separate
                // from the caller's list, so later changes by the caller don't reach the control;
                // null stays null.
                var temp = value != null ? new List<PlaceholderDefinition>(value) : null;
                sigTree.Placeholders = temp;
                repositoryItemExpressionEdit.Placeholders = temp;
            }
        }

        /// <summary>
        /// Sorts in place into three groups: entries passing IsValidCustomPlaceholderName, then
        /// entries passing IsSpecialPlaceholder, then the rest. Each group keeps its earlier order.
        /// Example: [A other, B special, C custom] becomes [C, B, A]. The snapshot is needed
        /// because positions in the list being sorted change while Sort runs.
        /// </summary>
        public static void SortPlaceholders(List<PlaceholderDefinition> placeholders)
        {
            if (placeholders == null) { return; }

            var oldPlaceholders = new List<PlaceholderDefinition>(placeholders);
            placeholders.Sort((x, y) => ComparePlaceholders(x, y, oldPlaceholders));
        }

        /// <summary>
        /// Comparer for SortPlaceholders: group first, then position in the snapshot. Equal entries
        /// found by IndexOf share the first index and compare as equal.
        /// </summary>
        private static int ComparePlaceholders(PlaceholderDefinition placeholderDefinition1,
                                               PlaceholderDefinition placeholderDefinition2,
                                               List<PlaceholderDefinition> oldPlaceholders)
        {
            var isPresetOrInvalidPlaceholder = PlaceholderDefinition.IsValidCustomPlaceholderName(placeholderDefinition1.PlaceholderString);
            var isPresetOrInvalidPlaceholder2 = PlaceholderDefinition.IsValidCustomPlaceholderName(placeholderDefinition2.PlaceholderString);

            if (isPresetOrInvalidPlaceholder)
            {
                if (!isPresetOrInvalidPlaceholder2)
                {
                    return -1;
                }
                // Both are in the first group: keep their order from before the sort.
                return oldPlaceholders.IndexOf(placeholderDefinition1).CompareTo(oldPlaceholders.IndexOf(placeholderDefinition2));
            }

            if (isPresetOrInvalidPlaceholder2)
            {
                return 1;
            }

            var isSpecialPlaceholder = PlaceholderDefinition.IsSpecialPlaceholder(placeholderDefinition1.PlaceholderString);
            var isSpecialPlaceholder2 = PlaceholderDefinition.IsSpecialPlaceholder(placeholderDefinition2.PlaceholderString);
            if (isSpecialPlaceholder)
            {
                if (!isSpecialPlaceholder2)
                {
                    return -1;
                }
                return oldPlaceholders.IndexOf(placeholderDefinition1).CompareTo(oldPlaceholders.IndexOf(placeholderDefinition2));
            }

            if (isSpecialPlaceholder2)
            {
                return 1;
            }

            return oldPlaceholders.IndexOf(placeholderDefinition1).CompareTo(oldPlaceholders.IndexOf(placeholderDefinition2));
        }

        /// <summary>
        /// acqConfig goes to the repository item, which feeds the preprocessor list. The signal
        /// tree gets ioConfig, or one built from acqConfig when ioConfig is null, or null when both
        /// are null. The function tree is not rebuilt here, so Preprocess children reflect the
        /// config present when the tree was last built.
        /// </summary>
        public void SetConfig(IConfig acqConfig, CIoConfig ioConfig = null)
        {
            repositoryItemExpressionEdit.Config = acqConfig;
            if (ioConfig == null && acqConfig != null)
            {
                ioConfig = acqConfig.CreateConfiguration();
            }
            sigTree.Config = ioConfig;
        }

        /// <summary>
        /// Changes only the signal tree; the repository item's Config stays as it was.
        /// </summary>
        public void UpdateIoConfig(CIoConfig ioConfig)
        {
            sigTree.Config = ioConfig;
        }

        /// <summary>
        /// When true, AddSignal inserts "[name]" instead of the signal id for signals that have a
        /// name.
        /// </summary>
        public bool UseSignalNames
        {
            get { return bUseSignalNames; }
            set { bUseSignalNames = value; }
        }

        /// <summary>
        /// Raised from editor_EditValueChanged except while the Expression setter runs.
        /// </summary>
        public event EventHandler ExpressionChanged;

        /// <summary>
        /// Unlike the Expression setter, this does not set bIgnoreChange.
        /// </summary>
        public void ResetExpression()
        {
            editor.Text = "";
        }

        /// <summary>
        /// InitializeComponent must run first, because CreateAndInitEditor reads tbExpression's
        /// bounds. The fields must be stored before GetSignalTreeFilter, which reads
        /// this.inputFilter. Filling the function tree waits until OnLoad.
        /// </summary>
        public ExpressionEditor(ExpressionInputFilter inputFilter = null, IEditPreprocessors editPreprocessors = null,
                                IFilterFunctions filterFunctions = null, bool bAllowDisablingFilterFunctions = false)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            // Clears both help labels and hides the picture until a function is chosen.
            UpdateDescription(null);

            this.inputFilter = inputFilter;
            this.editPreprocessors = editPreprocessors;
            this.filterFunctions = filterFunctions;
            this.bAllowDisablingFilterFunctions = bAllowDisablingFilterFunctions;
            sigTree.Filter = GetSignalTreeFilter();
            sigTree.Tree.DoubleClick += OnSignalDoubleClick;
            sigTree.Tree.SelectedNoFocusBackColor = SystemColors.Control;

            CreateAndInitEditor(inputFilter);

            funcTree.NodeMouseClick += FuncTree_NodeMouseClick;
            functionContextMenu = new ContextMenu();
            // The only menu item; FuncTree_NodeMouseClick shows it only for Preprocess functions.
            functionContextMenu.MenuItems.Add(new MenuItem(Resources.ConfigurePreprocessors,
                                                           OpenPreprocessManagerClick));

            SuspendLayout();
            Controls.Add(editor);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Without an input filter, a fixed set is shown, which includes Camera but not
        /// Placeholders. With one, each supported kind is OR-ed into None, so a filter that
        /// supports nothing yields None.
        /// </summary>
        private SignalTreeFilter GetSignalTreeFilter()
        {
            if (inputFilter == null)
            {
                return SignalTreeFilter.Analog | SignalTreeFilter.Digital
                                               | SignalTreeFilter.Technostring | SignalTreeFilter.Camera;
            }

            var filter = SignalTreeFilter.None;

            if (inputFilter.SignalsSupported)
            {
                filter |= SignalTreeFilter.Default;
            }

            if (inputFilter.PlaceholdersSupported)
            {
                filter |= SignalTreeFilter.Placeholders;
            }

            if (inputFilter.TechnoStringsSupported)
            {
                filter |= SignalTreeFilter.Technostring;
            }

            return filter;
        }

        /// <summary>
        /// FilterFunctions is set on the repository item before CreateEditor, so the editor is
        /// created with the current set. Properties are then reassigned from the repository item.
        /// TabStop stays false while the control is created and is switched on once it has been
        /// placed.
        /// </summary>
        private void CreateAndInitEditor(ExpressionInputFilter inputFilter)
        {
            repositoryItemExpressionEdit = new RepositoryItemExpressionEdit();
            repositoryItemExpressionEdit.Init(inputFilter, true);
            repositoryItemExpressionEdit.HideAllButtons();

            PopulateFunctionsInRepositoryItem();

            editor = repositoryItemExpressionEdit.CreateEditor() as GridExpressionEdit;
            editor.Tag = repositoryItemExpressionEdit;
            editor.TabStop = false;
            editor.CausesValidation = false;
            editor.Properties.ResetEvents();
            editor.Properties.Assign(repositoryItemExpressionEdit);
            editor.CreateControl();
            editor.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            editor.Font = new Font(new FontFamily("Arial"), 9.75F, FontStyle.Bold);
            editor.Location = tbExpression.Location;
            editor.Size = tbExpression.Size;
            editor.TabStop = true;
            // Enter and Leave drive the AcceptButton save and restore below.
            editor.Enter += tbExpression_Enter;
            editor.Leave += tbExpression_Leave;
            editor.EditValueChanged += editor_EditValueChanged;
            tbExpression.Visible = false;
        }

        /// <summary>
        /// Forwards edits as ExpressionChanged unless the Expression setter is running.
        /// </summary>
        private void editor_EditValueChanged(object sender, EventArgs e)
        {
            if (bIgnoreChange)
                return;

            if (ExpressionChanged != null)
                ExpressionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The editor and its repository item are created in code, not through components, so they
        /// are removed and disposed here one by one, each guarded against an earlier dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!funcTree.IsDisposed)
                    funcTree.ImageList = null;
                if (!editor.IsDisposed)
                {
                    if (Controls.Contains(editor))
                        Controls.Remove(editor);
                    editor.Dispose();
                }
                if (!repositoryItemExpressionEdit.IsDisposed)
                    repositoryItemExpressionEdit.Dispose();
                if (functionContextMenu != null)
                {
                    functionContextMenu.Dispose();
                    functionContextMenu = null;
                }
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The checkbox is created first, so the two populate calls see its checked state. Then the
        /// tree is filled and synced to any expression set before load.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (bAllowDisablingFilterFunctions)
            {
                ShowEnableFilterFunctionsCheckbox();
            }

            PopulateFunctionTree();
            PopulateFunctionsInRepositoryItem();
            SelectFunctionFromExpression();
            editor.SelectionStart = editor.Text.Length;
        }

        /// <summary>
        /// Shrinks funcTree by the checkbox height plus 5 pixels and places the checkbox 5 pixels
        /// below it. Checked is set before the handler is attached, so the initial value does not
        /// write the profile or repopulate.
        /// </summary>
        private void ShowEnableFilterFunctionsCheckbox()
        {
            cb_enableFilterFunctions = new CheckBox();
            cb_enableFilterFunctions.AutoSize = true;
            cb_enableFilterFunctions.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cb_enableFilterFunctions.Text = Resources.OfflineCompatibility;
            funcTree.Height -= cb_enableFilterFunctions.Height + 5;
            Controls.Add(cb_enableFilterFunctions);
            cb_enableFilterFunctions.Location = new Point(funcTree.Left, funcTree.Bottom + 5);

            cb_enableFilterFunctions.Checked = EnableFilterFunctionsInRegistry;
            cb_enableFilterFunctions.CheckedChanged += cb_offlineCompatibility_CheckedChanged;
        }

        /// <summary>
        /// Profile value Expressions/EnableFilterFunctions, false when absent; public and static so
        /// it can be read without an editor instance.
        /// </summary>
        public static bool EnableFilterFunctionsInRegistry
        {
            get { return Profiler.ReadProfileBool("Expressions", "EnableFilterFunctions", false); }
        }

        /// <summary>
        /// Saves the new state, then rebuilds the tree and the editor's function set so both agree,
        /// and reselects the function under the current expression.
        /// </summary>
        private void cb_offlineCompatibility_CheckedChanged(object sender, EventArgs e)
        {
            // update registry
            Profiler.WriteProfileBool("Expressions", "EnableFilterFunctions", cb_enableFilterFunctions.Checked);
            PopulateFunctionTree();
            PopulateFunctionsInRepositoryItem();
            SelectFunctionFromExpression();
        }

        /// <summary>
        /// Same choice as PopulateFunctionTree: without a checkbox the field is used as given; with
        /// one, the field if checked, otherwise null.
        /// </summary>
        private void PopulateFunctionsInRepositoryItem()
        {
            var filterFunctions = this.filterFunctions;

            if (cb_enableFilterFunctions != null)
            {
                filterFunctions = cb_enableFilterFunctions.Checked ? this.filterFunctions : null;
            }

            repositoryItemExpressionEdit.FilterFunctions = filterFunctions;
        }

        private void PopulateFunctionTree()
        {
            var filterFunctions = this.filterFunctions;

            if (cb_enableFilterFunctions != null)
            {
                filterFunctions = cb_enableFilterFunctions.Checked ? this.filterFunctions : null;
            }

            // Fills the tree from FunctionTable; the Preprocess children are added afterwards,
            // because they depend on the config rather than on the table.
            FunctionTable.PopulateTree(funcTree, filterFunctions);

            // Add functions with predefined parameters manually
            AddFunctionsWithPredefinedParameters();
        }

        private void AddFunctionsWithPredefinedParameters()
        {
            AddPreprocessFunctions(funcTree);
        }

        /// <summary>
        /// Clears and rebuilds only the Preprocess children, leaving the rest of the tree and its
        /// selection state alone.
        /// </summary>
        private void ReloadFunctionsWithPredefinedParameters()
        {
            RemovePreprocessFunctions(funcTree);
            AddPreprocessFunctions(funcTree);
        }

        /// <summary>
        /// Finds the node by text, ignoring case; does nothing if the tree has no Preprocess node.
        /// </summary>
        private void RemovePreprocessFunctions(TreeView treeView)
        {
            TreeNode functionNode = FindFunctionNode("Preprocess", treeView.Nodes);
            if (functionNode == null) { return; }

            functionNode.Nodes.Clear();
        }

        /// <summary>
        /// Adds one child per preprocessor from the config. Each child is a clone of the Preprocess
        /// function info, renamed to the preprocessor, with parameter 1 of its prototype filled
        /// with that name. Nothing is added if the node, its cytaRioServerFunctionInfo tag or the
        /// config is missing.
        /// </summary>
        private void AddPreprocessFunctions(TreeView treeView)
        {
            TreeNode functionNode = FindFunctionNode("Preprocess", treeView.Nodes);
            if (functionNode == null) { return; }

            var preprocessFunction = functionNode.Tag as cytaRioServerFunctionInfo;
            if (preprocessFunction == null) { return; }

            var config = repositoryItemExpressionEdit.Config;
            if (config == null) { return; }

            var preprocessors = config.GetPreprocessors(true, true);

            var tempList = new List<PluginFunctionInfo>();
            foreach (var preprocessor in preprocessors)
            {
                var temp = preprocessFunction.Clone();
                temp.Name = preprocessor;
                temp.FillInParameterInPrototype(1, preprocessor);

                tempList.Add(temp);
            }

            if (tempList.Count > 0)
            {
                FunctionTable.AddNodes(functionNode.Nodes, tempList);
            }
        }

        /// <summary>
        /// Uses the first '(' in the whole text, not the caret. It skips spaces before it and takes
        /// the run back to the previous space. Example: "x + Max (a" finds '(' at 8, skips the
        /// space at 7, ends at 6 and starts after the space at 3, giving "Max". Only spaces
        /// delimit, so "a+Max(" yields "a+Max". A '(' at index 0 or 1, or a name ending at index 0,
        /// returns without change.
        /// </summary>
        private void SelectFunctionFromExpression()
        {
            var selectedText = editor.Text;

            if (selectedText.Length == 0)
                return;

            var iParen = selectedText.IndexOf('(');
            iParen--;
            if (iParen <= 0)
                return;
            while (iParen >= 0 && selectedText[iParen] == ' ') --iParen;
            if (iParen <= 0)
                return;

            var iParenEnd = iParen;
            --iParen;
            while (iParen >= 0 && selectedText[iParen] != ' ') --iParen;
            iParen = Math.Max(0, iParen + 1);

            var curFunc = selectedText.Substring(iParen, iParenEnd - iParen + 1);

            var selectedNode = FindFunctionNode(curFunc, funcTree.Nodes);

            // Setting SelectedNode raises funcTree_AfterSelect, which updates the help. Otherwise
            // the help is taken from FunctionTable's lookup of the name.
            if (selectedNode != null)
                funcTree.SelectedNode = selectedNode;
            else
            {
                var funcInfo = FunctionTable.GetFunctionByName(curFunc);
                UpdateDescription(funcInfo);
            }
        }

        /// <summary>
        /// Depth-first: each node's text is compared, ignoring case, before its children are
        /// searched.
        /// </summary>
        private TreeNode FindFunctionNode(string funcName, TreeNodeCollection nodes)
        {
            for (int i = nodes.Count - 1; i >= 0; i--)
            {     // iterate backwards to pick new functions ahead of old functions
                var node = nodes[i];
                if (string.Compare(node.Text, funcName, true) == 0)
                    return node;
                if (node.Nodes.Count > 0)
                {
                    var temp = FindFunctionNode(funcName, node.Nodes);
                    if (temp != null)
                        return temp;
                }
            }

            return null;
        }

        private void funcTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The tag may be a function, a plugin or absent; UpdateDescription handles each case.
            UpdateDescription(e.Node?.Tag);
        }

        /// <summary>
        /// Functions show their prototype and description; plugins show their name with version and
        /// size, "?" standing for a missing version or a FileSize of -1. Anything else, including
        /// null, clears both labels. Every branch calls SetHelpImage so the label widths are reset.
        /// </summary>
        private void UpdateDescription(object selectedFunc)
        {
            if (selectedFunc is PluginFunctionInfo function)
            {
                // Function
                lbHelp1.Text = function.Prototype;
                lbHelp2.Text = function.Description;
                lbHelp2.AppendText("\r\n");
            
                // Image?
                SetHelpImage((function as FunctionInfo)?.HelpImage);
            }
            else if (selectedFunc is PluginInfo pluginInfo)
            {
                // Plugin
                lbHelp1.Text = pluginInfo.Name;
                string version = string.IsNullOrEmpty(pluginInfo.Version) ? "?" : pluginInfo.Version;
                string filesize = pluginInfo.FileSize == -1 ? "?" : TBHelper.FormatBytes((ulong)pluginInfo.FileSize);
                lbHelp2.Text = String.Format(Resources.UserPluginInfo, version, filesize);
                SetHelpImage(null);
            }
            else
            {
                lbHelp1.Text = "";
                lbHelp2.Text = "";
                SetHelpImage(null);
            }
        }

        /// <summary>
        /// A right click selects the node first, because OpenPreprocessManagerClick reads
        /// SelectedNode. The menu appears only when the tag is a cytaRioServerFunctionInfo whose
        /// prototype starts with "Preprocess(".
        /// </summary>
        private void FuncTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                funcTree.SelectedNode = e.Node;

                if (functionContextMenu != null)
                {
                    bool showContextMenu = false;

                    if (e.Node.Tag is cytaRioServerFunctionInfo func && 
                        func.Prototype.StartsWith("Preprocess("))
                    {
                        showContextMenu = true;
                    }

                    if (showContextMenu)
                    {
                        functionContextMenu.Show(funcTree, e.Location);
                    }
                }
            }
        }

        /// <summary>
        /// Passes the selected function's Name to the preprocessor manager. Only when that returns
        /// true are the Preprocess children rebuilt from the config, with the Preprocess node
        /// selected and expanded.
        /// </summary>
        private void OpenPreprocessManagerClick(object sender, EventArgs e)
        {
            if (repositoryItemExpressionEdit.Config == null) { return; }

            var preprocessorFunction = funcTree.SelectedNode?.Tag as cytaRioServerFunctionInfo;

            if (preprocessorFunction != null && editPreprocessors != null
                                             && editPreprocessors.OpenPreprocessorManager(preprocessorFunction.Name))
            {
                ReloadFunctionsWithPredefinedParameters();
                var preprocessNode = FindFunctionNode("Preprocess", funcTree.Nodes);
                if (preprocessNode != null)
                {
                    funcTree.SelectedNode = preprocessNode;
                    preprocessNode.Expand();
                }
            }
        }

        /// <summary>
        /// Right-aligns the picture to funcTree.Right and narrows both help labels to end
        /// Text_Picture_Margin before it. Example: Right 400, image width 100, label Left 10 gives
        /// picture Left 300 and label width 286. Without an image the labels span to 400, a width
        /// of 390.
        /// </summary>
        private void SetHelpImage(Image image)
        {
            if (image != null)
            {
                pictureBox1.Image = image;
                pictureBox1.Size = image.Size;
                pictureBox1.Left = funcTree.Right - pictureBox1.Width;
                lbHelp1.Width = lbHelp2.Width = pictureBox1.Left - Text_Picture_Margin - lbHelp1.Left;
                pictureBox1.Visible = true;
            }
            else
            {
                pictureBox1.Image = null;
                pictureBox1.Visible = false;
                lbHelp1.Width = lbHelp2.Width = funcTree.Right - lbHelp1.Left;
            }
        }

        /// <summary>
        /// Uses the node under the mouse, not the selected node, so the double-clicked node is what
        /// gets inserted.
        /// </summary>
        private void OnMathDoubleClick(object sender, EventArgs e)
        {
            Point pt = funcTree.PointToClient(System.Windows.Forms.Cursor.Position);
            TreeNode node = funcTree.GetNodeAt(pt);
            if (node == null)
                return;

            AddMathFunction(node);
            return;
        }

        /// <summary>
        /// FunctionInfo is tested before PluginFunctionInfo. A precedence below 8 counts as an
        /// operator: it is padded with spaces, and Insert adds no " + " before it. Returns false
        /// for nodes without a function tag, so ProcessCmdKey passes Return on.
        /// </summary>
        private bool AddMathFunction(TreeNode node)
        {
            if (node.Tag is FunctionInfo function)
            {
                bool bIsOperator = function.Precedence < 8;

                string insert = function.Prototype;
                if (bIsOperator)
                    insert = " " + function.Prototype + " ";

                this.Insert(insert, bIsOperator);
                return true;
            }
            
            if (node.Tag is PluginFunctionInfo pluginFunction)
            {
                Insert(pluginFunction.Prototype, false);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Like OnMathDoubleClick: the signal-tree node under the cursor is inserted.
        /// </summary>
        private void OnSignalDoubleClick(object sender, EventArgs e)
        {
            Point pt = sigTree.Tree.PointToClient(System.Windows.Forms.Cursor.Position);
            Node node = sigTree.Tree.GetNodeAt(pt);
            if (node == null)
                return;

            AddSignal(node);
            return;
        }

        /// <summary>
        /// Inside a CameraStatus call, module and signal numbers go in as two separate inserts.
        /// Other signals insert the id text, or "[name]" when UseSignalNames is on and the name is
        /// not empty. Technostring sections, whole technostrings and placeholders are handed on by
        /// tag type. Returns false for any other node.
        /// </summary>
        private bool AddSignal(Node node)
        {
            if (node.Tag is CSignal signal)
            {
                var currentFunction = GetCurrentFunction().ToUpper();
                if (currentFunction == "CAMERASTATUS")
                {
                    Insert(signal.Id.ModuleNr.ToString(), false);   // insert deviceNr
                    Insert(signal.Id.SignalNr.ToString(), false);   // insert signalNr
                }
                else
                {
                    var insertText = signal.Id.ToString();
                    if (bUseSignalNames && signal.Name != "")
                        insertText = "[" + signal.Name + "]";
                    Insert(insertText, false);
                }
                return true;
            }
            if (node.Tag is CTechnostringConfig.CTechnostringSection techSect)
            {  // we double clicked on a section
                // A section node's parent carries the technostring config it belongs to.
                var name = ((CTechnostringConfig)node.Parent.Tag).Name;
                InsertTechno(name, techSect.Name);
                return true;
            }
            if (node.Tag is CTechnostringConfig techno)
            {    // we double clicked on a technostring
                InsertTechno(techno.Name, "");
                return true;
            }

            if (node.Tag is PlaceholderDefinition placeholderDefinition)
            {
                Insert(PlaceholderDefinition.GetPlaceholderStringWithBrackets(placeholderDefinition.PlaceholderString), false);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses the text from the function around the caret. AsciiValue and Technostring take
        /// name and section as two inserts, and nothing when no section was picked. The status and
        /// counter functions take the name only. Elsewhere a section is required: right after a '"'
        /// it inserts "[name.section]"; otherwise a call, e.g. name T1 and section S gives
        /// Technostring("T1", "S"). Because pos &gt; 1 is checked, a quote at index 0 is ignored.
        /// </summary>
        private void InsertTechno(string technoName, string section)
        {
            var curFunction = GetCurrentFunction().ToUpper();
            switch (curFunction)
            {
                case "ASCIIVALUE":
                    if (!string.IsNullOrEmpty(section))     // then there is a section so we need to give the section to the function
                    {
                        Insert(technoName, false);
                        Insert(section, false);
                    }
                    break;
                case "TECHNOSTRING":
                    if (!string.IsNullOrEmpty(section))     // then there is a section so we need to give the section to the function
                    {
                        Insert(technoName, false);
                        Insert(section, false);
                    }
                    break;
                case "TECHNOSTRINGSTATUS":       // needs no extras
                    Insert(technoName, false);
                    break;
                case "TECHNOSTRINGMSGCOUNTER":
                    Insert(technoName, false);
                    break;
                default:
                    if (string.IsNullOrEmpty(section))   // No section.  Can't do a substitution
                        return;

                    int pos = editor.SelectionStart;
                    var text = editor.Text;
                    if (pos > 1 && text[pos - 1] == '"')         // the character before [ or [} is an " so simple [.] text
                        Insert("[" + technoName + "." + section + "]", false);
                    else
                    {
                        var insertString = String.Format("Technostring(\"{0}\", \"{1}\")", technoName, section);
                        Insert(insertString, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Scans back from the caret to the nearest '('. A ')' met first means the caret is not
        /// inside an open call, and the result is "". Index 0 is never scanned, and a caret at 2 or
        /// less returns "". Example: "Max(a" with the caret at 5 finds '(' at 3 and reads letters
        /// back to 0, giving "Max". Only letters extend the name, though the character just before
        /// '(' is always kept.
        /// </summary>
        private string GetCurrentFunction()
        {
            // this function will get the current function where the cursor is in
            int pos = editor.SelectionStart;
            var testString = editor.Text;

            if (pos <= 2)
                return "";

            // => Look backward trying to find the (
            int paren = -1;
            for (int xx = pos - 1; xx > 0; xx--)
            {
                if (testString[xx] == ')')      // No function found
                    return "";
                if (testString[xx] == '(')      // found it
                {
                    paren = xx - 1;
                    break;
                }
            }

            // Skip any space like "DateTime (" <- with a space
            while (paren > 0 && testString[paren] == ' ') --paren;
            if (paren < 0)
                return "";      // no function found

            // Now get the full word
            int beginSearch = 0;
            for (int xx = paren - 1; xx >= 0; xx--)
            {
                if (char.IsLetter(testString[xx]) == false)
                {
                    beginSearch = xx + 1;
                    break;
                }
            }

            return testString.Substring(beginSearch, paren - beginSearch + 1);
        }

        /// <summary>
        /// With no selection, the text before the caret is parsed as a float. A value of 0 (e.g.
        /// the text "0") clears the whole box, while a non-zero value forces a " + " prefix. A " +
        /// " is also added after ']', ')' or '}', skipping spaces. Example: "[Speed]" plus "[Temp]"
        /// gives "[Speed] + [Temp]". Any selection is replaced. Afterwards the first pair of
        /// apostrophes at or after the insert point is selected, so inserting Fn('a', 'b') leaves
        /// 'a' selected for typing over. Operators always leave the caret after the insert.
        /// </summary>
        private void Insert(string insertText, bool isOperator)
        {   // isOperator just helps figure out if the signesTextbox.Textis something like text to float
            // or an operator (DateTime insert ', ')
            if (insertText == "")
                return;

            editor.Focus();

            // First we need to find out if we just selected an empty text box - try to convert any existing text into a number, if it
            // fails, we had some text that we were editing
            float justAMath = -1;
            bool bResult = false;
            if (editor.SelectionLength == 0)
            {
                bResult = float.TryParse(editor.Text.Substring(0, editor.SelectionStart), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out justAMath);
                if (bResult && justAMath == 0)       // clear out anything that was in the textbox.  we didn't have anything in there
                    editor.Text = "";
            }

            // Get the current info
            var textBoxText = editor.Text;
            var selectionStart = editor.SelectionStart;

            // figure out if we are before a "string" where we need to add the signal prior to the preceeding text (open ' char)
            var bLastSelectedCharWasClosingQuote = editor.SelectedText.Length > 0 && editor.SelectedText[0] == '\'' && editor.SelectedText[editor.SelectedText.Length - 1] == '\'';

            // Find any previous text so we can insert correct spacing between text
            char prevChar = ' ';
            // prevChar ends as the nearest non-space character before the caret, or ' ' when there
            // is none.
            for (int xx = selectionStart - 1; xx >= 0 && prevChar == ' '; xx--) prevChar = textBoxText[xx];       // => Previous char, skipping spaces

            // This adds the default behavoir of adding text to the end with a " + " between the string and new text
            if (isOperator == false)
            {
                // if the previous char is a 'end block' char or float, we will add the + sign to the text.  text := [stuff] + "a New String";
                if (prevChar == ']' || prevChar == ')' || prevChar == '}' || (bResult == true && justAMath != 0))        // we soooo didn't have a blank textbox so add the "+"
                    insertText = " + " + insertText;
            }

            // Clear out anything that we selected
            if (editor.SelectionLength > 0)
                textBoxText = textBoxText.Remove(selectionStart, editor.SelectionLength);

            // Now insert the text
            textBoxText = textBoxText.Insert(selectionStart, insertText);       // we default to a + sign now so the user doesn't have to include it

            // Finally set our caret and selection properly
            editor.Text = textBoxText;

            // If we just inserted a technostring or signal name, we don't want to continue that string/signal, so we add the closing ' so that the user is ready to type a new string
            // ' => Look ahead
            var ahead = textBoxText.IndexOf('\'', selectionStart);
            var after = ahead >= 0 ? textBoxText.IndexOf('\'', ahead + 1) : -1;

            if (isOperator)
                editor.Select(selectionStart + insertText.Length, 0);
            else if (ahead >= 0 && after >= 0)       // found a set of quotes
                editor.Select(ahead, after - ahead + 1);
            else if (bLastSelectedCharWasClosingQuote)  // we were at a close quote of a string, we need to put the cursor at the end of the string
                editor.Select(textBoxText.Length, 0);
            else
                editor.Select(selectionStart + insertText.Length, 0);

            editor.ShowTypeSupport();
        }

        /// <summary>
        /// Set only while the Expression setter runs.
        /// </summary>
        private bool bIgnoreChange = false;

        private void tbExpression_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Non-null only while focus is inside the editor and the form had an AcceptButton on
        /// entry.
        /// </summary>
        private IButtonControl savedAcceptButton;

        /// <summary>
        /// Entering the editor saves the form's AcceptButton and clears it, so Return stays in the
        /// editor. A repeated Enter (focus passing on to the editor's inner box) keeps the saved one.
        /// </summary>
        private void tbExpression_Enter(object sender, EventArgs e)
        {
            var parentForm = this.ParentForm;
            if (parentForm == null)
                return;

            if (parentForm.AcceptButton != null)
            {
                savedAcceptButton = parentForm.AcceptButton;
                parentForm.AcceptButton = null;
            }
        }

        /// <summary>
        /// Leaving the editor restores the form's AcceptButton that was saved when focus entered
        /// it.
        /// </summary>
        private void tbExpression_Leave(object sender, EventArgs e)
        {
            var parentForm = this.ParentForm;
            if (parentForm == null)
                return;

            if (savedAcceptButton != null)
            {
                parentForm.AcceptButton = savedAcceptButton;
                savedAcceptButton = null;
            }
        }

        /// <summary>
        /// Return is handled only when the function tree or the signal tree has focus and a node
        /// could be inserted. Focus then moves to the signal tree and the key is consumed.
        /// Otherwise the key goes to the base handling, which can reach the form's AcceptButton if
        /// it has been restored.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;

            if (msg.Msg == WM_KEYDOWN && keyData == Keys.Return)
            {
                if (funcTree.Focused)
                {
                    var node = funcTree.SelectedNode;
                    if (node != null && AddMathFunction(node))
                    {
                        sigTree.Tree.Focus();
                        return true;
                    }
                }
                else if (sigTree.Tree.Focused)
                {
                    var node = sigTree.Tree.SelectedNode;
                    if (node != null && AddSignal(node))
                    {
                        sigTree.Tree.Focus();
                        return true;
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Builds the child controls and applies their resources. AfterSelect and DoubleClick on
        /// funcTree are wired here; the editor and the signal-tree handlers are wired in the
        /// constructor. The signal tree shows "No server connected" while it has no nodes.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExpressionEditor));
            lbHelp2 = new RichTextBox();
            pictureBox1 = new PictureBox();
            label3 = new Label();
            label1 = new Label();
            label2 = new Label();
            lbHelp1 = new Label();
            funcTree = new TreeView();
            tbExpression = new TextBox();
            sigTree = new CSignalTreeEx();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // lbHelp2
            // 
            resources.ApplyResources(lbHelp2, "lbHelp2");
            lbHelp2.BackColor = Color.NavajoWhite;
            lbHelp2.BorderStyle = BorderStyle.None;
            lbHelp2.Name = "lbHelp2";
            lbHelp2.ReadOnly = true;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // lbHelp1
            // 
            resources.ApplyResources(lbHelp1, "lbHelp1");
            lbHelp1.BackColor = Color.LemonChiffon;
            lbHelp1.Name = "lbHelp1";
            // 
            // funcTree
            // 
            resources.ApplyResources(funcTree, "funcTree");
            funcTree.BorderStyle = BorderStyle.FixedSingle;
            funcTree.HideSelection = false;
            funcTree.ItemHeight = 16;
            funcTree.Name = "funcTree";
            funcTree.AfterSelect += funcTree_AfterSelect;
            funcTree.DoubleClick += OnMathDoubleClick;
            // 
            // tbExpression
            // 
            resources.ApplyResources(tbExpression, "tbExpression");
            tbExpression.Name = "tbExpression";
            // 
            // sigTree
            // 
            sigTree.AllowInvalids = false;
            resources.ApplyResources(sigTree, "sigTree");
            sigTree.BlockedModuleNr = -1;
            sigTree.BlockedModuleType = -1;
            sigTree.EmptyNodeImageIndex = 23;
            sigTree.EmptyNodeText = "No server connected";
            sigTree.ExpandVectors = false;
            sigTree.Name = "sigTree";
            sigTree.ShowComment2 = true;
            // 
            // ExpressionEditor
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tbExpression);
            Controls.Add(lbHelp2);
            Controls.Add(pictureBox1);
            Controls.Add(sigTree);
            Controls.Add(label3);
            Controls.Add(label1);
            Controls.Add(label2);
            Controls.Add(lbHelp1);
            Controls.Add(funcTree);
            Name = "ExpressionEditor";
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
