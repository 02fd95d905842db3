/*
 * Lets the user pick a Sinumerik NCK variable from template trees, or type its fields by hand, and
 * attach it to a signal of a module. Initialize takes the module and the signal filter from a
 * NckSignalsControl. It builds one tab per top-level template catalog node for the module's
 * firmware version and then filters the trees, while LoadSignal fills the fields from an existing
 * signal. Selecting a template copies a fresh variable into the fields. Apply, or a double click,
 * builds an NckVariable from the fields and writes it to the edited signal, or, when there is no
 * signal, to the first free digital or analog slot, adding a slot if all are taken. Add versus
 * edit mode lives in one field that SetEditMode switches and ApplyFilter reconciles with the
 * filter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Crownwood.DotNetMagic.Controls;
using TabControl = System.Windows.Forms.TabControl;
using TabPage = System.Windows.Forms.TabPage;
using CheckState = System.Windows.Forms.CheckState;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration.Sinumerik;

namespace qualelia.Client.IoManager
{
    public class NckVariableEditForm : Form
    {
        /// <summary>
        /// Image list index for folder nodes; it matches the literal 0 passed to new Node in
        /// AddChildNodes and AddTemplateTab.
        /// </summary>
        private const int ImageIndexFolder = 0;

        /// <summary>
        /// Image list index for variable nodes, matching the literal 1 used when building the
        /// trees.
        /// </summary>
        private const int ImageIndexVariable = 1;

        /// <summary>
        /// Image list index for the prefix group nodes built for SinamicsServo folders, matching
        /// the literal 2.
        /// </summary>
        private const int ImageIndexGroup = 2;

        /// <summary>
        /// Signal being edited; null means ApplyVariable places the variable into the first free
        /// signal slot of the module.
        /// </summary>
        private IoSignal signal;

        private DataTypeMode dataTypeMode;

        private string baseTitle;

        /// <summary>
        /// Filter copied from the panel in Initialize; it decides in ApplyFilter whether edit mode
        /// is kept and which data types count as supported.
        /// </summary>
        private NckSignalsControl.SignalFilter signalFilter;

        /// <summary>
        /// Read by FilterNode for non-digital templates; recomputed on every ApplyFilter.
        /// </summary>
        private bool showAnalog = true;

        /// <summary>
        /// Read by FilterNode for digital templates, meaning those whose DataType is the enum's
        /// default value.
        /// </summary>
        private bool showDigital = true;

        /// <summary>
        /// The module is held weakly, so this form does not keep it alive; CurrentModule reads back
        /// null once it is collected or if it was never set.
        /// </summary>
        private WeakReference<SinumerikModule> moduleReference;

        private bool closeOnApply;

        private bool addMode;

        /// <summary>
        /// Catalog built for one firmware version; LoadTemplates rebuilds it and the tabs only when
        /// the version changes.
        /// </summary>
        private NckTemplateCatalog templateCatalog;

        /// <summary>
        /// Tab name that marks the appended search results tab, so RemoveSearchResultsTab can find
        /// and drop it before the next search.
        /// </summary>
        private const string SearchResultsTabName = "tpSearchResults";

        /// <summary>
        /// All NckModule values in enum order; cbModule is filled in the same order, so a combo
        /// item index indexes this array directly in cbModule_DrawItem.
        /// </summary>
        private readonly NckModule[] modules;

        /// <summary>
        /// Cached answer of AskExtendSignalGrids, valid once extendSignalGridsAsked is true.
        /// </summary>
        private bool extendSignalGrids;

        private bool extendSignalGridsAsked;

        private IContainer components;

        private TextBox txtSearch;

        private Button btnAddOrEditSignal;

        private Button btAdd;

        private TabControl tabTemplateTrees;

        private Button btnSearch;

        private GroupBox grpVariableProperties;

        private Label lblAreaNumber;

        private Label lblArea;

        private Label lblRow;

        private Label lblColumn;

        private Label lblVartype;

        private Label lblTemplateName;

        private Label lblName;

        private Label lblModule;

        private ComboBox cbVarType;

        private NumericUpDown numRow;

        private NumericUpDown numColumn;

        private ComboBox cbModule;

        private ComboBox cbArea;

        private NumericUpDown numAreaNumber;

        private Label lblTemplateNameValue;

        private TextBox txtVarName;

        private Button btnCancel;

        private CheckBox cboHideUnsupported;

        public IoSignal Signal
        {
            get
            {
                return signal;
            }
            internal set
            {
                signal = value;
            }
        }

        internal DataTypeMode DataTypeMode
        {
            get
            {
                return dataTypeMode;
            }
            set
            {
                dataTypeMode = value;
            }
        }

        /// <summary>
        /// Add mode is kept in a field that follows the last mode set. Setting it switches the buttons
        /// and reapplies the tree filter.
        /// </summary>
        public bool IsAddMode
        {
            get
            {
                return addMode;
            }
            set
            {
                SetEditMode(!value);
                ApplyFilter();
            }
        }

        /// <summary>
        /// Returns null both when no module was set and when the weakly held module has been
        /// collected.
        /// </summary>
        private SinumerikModule CurrentModule
        {
            get
            {
                WeakReference<SinumerikModule> weakReference = moduleReference;
                SinumerikModule target = null;
                bool result;
                if (weakReference == null)
                {
                    result = false;
                }
                else
                {
                    result = weakReference.TryGetTarget(out target);
                }
                if (!result)
                {
                    return null;
                }

                return target;
            }
            // Reuses the existing WeakReference and only retargets it after the first assignment.
            set
            {
                WeakReference<SinumerikModule> weakReference = moduleReference;
                if (weakReference == null)
                {
                    moduleReference = new WeakReference<SinumerikModule>(value);
                }
                else
                {
                    weakReference.SetTarget(value);
                }
            }
        }

        internal bool CloseOnApply
        {
            get
            {
                return closeOnApply;
            }
            set
            {
                closeOnApply = value;
            }
        }

        internal event EventHandler SignalChanged;

        public NckVariableEditForm()
        {
            modules = (NckModule[])Enum.GetValues(typeof(NckModule));
            InitializeComponent();
            // Edit mode follows the checkbox's visibility right after InitializeComponent; later
            // calls to ApplyFilter can still switch the mode.
            SetEditMode(cboHideUnsupported.Visible);
            // Captured after InitializeComponent so the resource title is the base that Initialize
            // appends the firmware version to.
            baseTitle = Text;
        }

        /// <summary>
        /// Edit entry point: fills the fields from the signal's variable, then shows the signal
        /// name without its prefix when the signal is a PdaSignal.
        /// </summary>
        internal void LoadSignal(IoSignal newSignal)
        {
            Signal = newSignal;
            LoadVariable(Signal.Variable);
            if (Signal is PdaSignal pdaSignal)
            {
                txtVarName.Text = pdaSignal.NameWithoutPrefix;
            }
        }

        /// <summary>
        /// Does nothing unless the panel's module is a SinumerikModule.
        /// </summary>
        internal void Initialize(NckSignalsControl panel)
        {
            if (panel.GetModule() is SinumerikModule module)
            {
                CurrentModule = module;
                // A firmware version equal to the enum default disables the template tabs and the
                // search box and clears the search text, because no catalog is loaded for that
                // version.
                bool flag = module.FirmwareVersion != default(SinumerikSwVersion);
                tabTemplateTrees.Enabled = flag;
                txtSearch.Enabled = flag;
                txtSearch.Text = (flag ? txtSearch.Text : "");
                // The localized text holds one display name per version, separated by ';' and
                // indexed by the version's numeric value; an index past the end falls back to
                // entry 0.
                string[] array = LanguageManager.GetText("SinumerikSwVersion").Split(';');
                string value = array[(int)module.FirmwareVersion < array.Length ? ((int)module.FirmwareVersion) : 0];
                string displayName = ((IoModule)module).GetProperties()["FirmwareVersion"].DisplayName;
                Text = baseTitle + " (" + displayName + ": " + value + ")";
                LoadTemplates(module.FirmwareVersion);
                signalFilter = panel.GetSignalFilter();
                ApplyFilter();
            }
        }

        /// <summary>
        /// The single place that writes addMode: edit mode shows the hide-unsupported checkbox and
        /// the edit button, add mode shows the add button instead.
        /// </summary>
        private void SetEditMode(bool edit)
        {
            addMode = !edit;
            cboHideUnsupported.Visible = edit;
            btAdd.Visible = !edit;
            btnAddOrEditSignal.Visible = edit;
        }

        /// <summary>
        /// Analog and Digital filters keep the current mode, and any other filter forces add mode.
        /// With the filter Analog and the checkbox checked, showAnalog is true and showDigital is
        /// false, so only non-digital templates stay visible.
        /// </summary>
        private void ApplyFilter()
        {
            switch (signalFilter)
            {
                case NckSignalsControl.SignalFilter.Analog:
                    SetEditMode(!IsAddMode);
                    showAnalog = true;
                    showDigital = !cboHideUnsupported.Checked;
                    break;
                case NckSignalsControl.SignalFilter.Digital:
                    SetEditMode(!IsAddMode);
                    showAnalog = !cboHideUnsupported.Checked;
                    showDigital = true;
                    break;
                default:
                    SetEditMode(false);
                    showAnalog = true;
                    showDigital = true;
                    break;
            }

            // Each tab holds one tree control named "tree" (set in AddTemplateTab); only top-level
            // nodes are visited here, and FilterNode recurses below them.
            foreach (object tabPage in tabTemplateTrees.TabPages)
            {
                TreeControl treeControl = ((Control)tabPage).Controls["tree"] as TreeControl;
                foreach (Node node in treeControl.Nodes)
                {
                    if (FilterNode(node))
                    {
                        node.Show();
                    }
                    else
                    {
                        node.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether the node ends up visible and shows or hides it to match.
        /// </summary>
        private bool FilterNode(Node node)
        {
            // Nodes whose Tag is not an NckVariableTemplate (folders with a path string, group
            // nodes with no tag) are visible only when at least one descendant is.
            if (!(node.Tag is NckVariableTemplate template))
            {
                bool flag = false;
                foreach (Node item in node.Nodes)
                {
                    // The |= does not short-circuit, so every child is visited and gets its own
                    // Show or Hide even after a visible child was found.
                    flag |= FilterNode(item);
                }

                if (flag)
                {
                    node.Show();
                }
                else
                {
                    node.Hide();
                }

                return flag;
            }

            bool isDigital = template.DataType == default(NckDataType);
            bool visible;
            // In add mode every template is visible; otherwise digital templates depend on
            // showDigital and all others on showAnalog.
            if (IsAddMode || (isDigital && showDigital))
            {
                visible = true;
            }
            else if (!isDigital)
            {
                visible = showAnalog;
            }
            else
            {
                visible = false;
            }

            if (visible)
            {
                node.Show();
                return true;
            }

            node.Hide();
            return false;
        }

        /// <summary>
        /// Copies a variable into the edit controls without changing Signal.
        /// </summary>
        private void LoadVariable(NckVariable variable)
        {
            txtVarName.Text = variable.Name;
            lblTemplateNameValue.Text = (string.IsNullOrWhiteSpace(variable.TemplateName) ? string.Empty : variable.TemplateName);
            cbArea.SelectedItem = variable.Area;
            // NumericUpDown rejects values below its Minimum, so AreaIndex, Column and Row are
            // raised to the minimum of 1 first; an AreaIndex of 0 shows as 1.
            numAreaNumber.Value = Math.Max(variable.AreaIndex, 1);
            cbModule.SelectedItem = variable.Module;
            numColumn.Value = Math.Max(variable.Column, numColumn.Minimum);
            numRow.Value = Math.Max(variable.Row, 1);
            cbVarType.SelectedItem = variable.VariableType;
        }

        private void LoadTemplates(SinumerikSwVersion version)
        {
            // With no catalog yet the null-conditional compares null to the version and so counts
            // as a change; the default version never builds a catalog.
            if (templateCatalog?.Version != version)
            {
                if (version != default(SinumerikSwVersion))
                {
                    templateCatalog = new NckTemplateCatalog(version);
                    // Clearing also drops any search results tab, since it belongs to the old
                    // catalog.
                    tabTemplateTrees.TabPages.Clear();
                    foreach (NckTemplateNode item in (IOrderedEnumerable<NckTemplateNode>)(from node in templateCatalog.Root.Children
                                                                                         orderby node.Name
                                                                                         select node))
                    {
                        AddTemplateTab(item.Name, item);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the children of template below parent, merging single-folder chains and sorting
        /// folders before variables.
        /// </summary>
        private void AddChildNodes(Node parent, NckTemplateNode template)
        {
            // A folder whose only child is another folder is folded into the parent: "Axis" with
            // only "Data" becomes one node "Axis/Data" tagged with the inner path, and the merge
            // repeats down the chain.
            if (template.Children.Count() == 1 && !template.Children.First().IsVariable)
            {
                NckTemplateNode onlyChild = template.Children.First();
                parent.Text = parent.Text + "/" + onlyChild.Name;
                parent.Tag = onlyChild.Path;
                AddChildNodes(parent, template.Children.First());
                return;
            }

            // The sort keys 111 and 999 place folders before variables, and each group is ordered
            // by name.
            foreach (NckTemplateNode item in from child in template.Children
                                             orderby child.IsVariable ? 999 : 111, child.Name
                                             select child)
            {
                if (item.IsVariable)
                {
                    Node node = new Node(item.Name, 1)
                    {
                        Key = item.Path,
                        Tag = item,
                        Selectable = true
                    };
                    parent.Nodes.Add(node);
                }
                else if (item.Children.Any())
                {
                    Node node = new Node(item.Name, 0)
                    {
                        Tag = item.Path,
                        Key = item.Path
                    };
                    parent.Nodes.Add(node);
                    AddChildNodes(node, item);
                }
            }

            // Only SinamicsServo paths get their direct children grouped by prefix.
            if (!template.Path.Contains("SinamicsServo"))
            {
                return;
            }

            // Children are grouped by the first two characters of their text: "p0100", "p0200" and
            // "r0010" go under new nodes "p0..." and "r0...". GroupBy reads the whole source when
            // enumeration starts, so the group nodes added below are not grouped themselves.
            IEnumerable<IGrouping<string, Node>> enumerable = from child in parent.Nodes.Cast<Node>()
                                                              group child by child.Text.Substring(0, 2);
            foreach (IGrouping<string, Node> item2 in enumerable)
            {
                Node node2 = new Node(item2.Key + "...", 2);
                parent.Nodes.Add(node2);
                foreach (Node item3 in item2)
                {
                    // A node is detached before being added under its group node.
                    item3.Remove();
                    node2.Nodes.Add(item3);
                }
            }
        }

        /// <summary>
        /// Any earlier results tab is removed first, so at most one exists; an empty search text
        /// only removes it.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            string text = txtSearch.Text;
            RemoveSearchResultsTab();
            if (!string.IsNullOrEmpty(text))
            {
                Search(text);
            }

            txtSearch.Focus();
        }

        private void RemoveSearchResultsTab()
        {
            TabControl.TabPageCollection tabPages = tabTemplateTrees.TabPages;
            // Only the last tab is checked, and only when it is not the single tab.
            if (tabPages.Count > 1 && tabPages[tabPages.Count - 1].Name == SearchResultsTabName)
            {
                tabPages.Remove(tabPages[tabPages.Count - 1]);
            }
        }

        /// <summary>
        /// The results tab is appended last, fully expanded, named for later removal, selected, and
        /// then filtered like the other tabs.
        /// </summary>
        private void Search(string text)
        {
            NckTemplateNode results = templateCatalog.Search(text);
            AddTemplateTab(LanguageManager.GetText("SinumerikSearchResults"), results, expandAll: true);
            TabControl.TabPageCollection tabPages = tabTemplateTrees.TabPages;
            TabPage tabPage = tabPages[tabPages.Count - 1];
            tabPage.Name = SearchResultsTabName;
            tabTemplateTrees.SelectedTab = tabPage;
            ApplyFilter();
        }

        /// <summary>
        /// Builds one tab with a tree of the template's children; the name "tree" is what
        /// ApplyFilter looks up.
        /// </summary>
        private void AddTemplateTab(string title, NckTemplateNode template, bool expandAll = false)
        {
            TabPage value2 = new TabPage(title);
            TreeControl tree = new TreeControl
            {
                AutoCollapse = !expandAll,
                AutoEdit = false,
                FocusNode = null,
                HideLineNodes = null,
                HotTrack = true,
                SelectedNode = null,
                SelectedNoFocusBackColor = SystemColors.Control,
                SelectOnGotFocus = true,
                Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right),
                Margin = new Padding(0),
                MinimumSize = new Size(value2.Width, 100),
                SelectMode = SelectMode.ClickAlways,
                Name = "tree"
            };
            // Selecting a template node loads a new variable from it into the fields; other nodes
            // change nothing.
            tree.AfterSelect += delegate (TreeControl _, NodeEventArgs eventArgs)
            {
                NckVariableTemplate variableTemplate = eventArgs.Node.Tag as NckVariableTemplate;
                if (variableTemplate != null)
                {
                    SelectTemplate(variableTemplate);
                }
            };
            // A double click selects the template and applies it at once, which can close the form
            // when CloseOnApply is set.
            tree.DoubleClick += delegate
            {
                NckVariableTemplate variableTemplate = tree.SelectedNode?.Tag as NckVariableTemplate;
                if (variableTemplate != null)
                {
                    SelectTemplate(variableTemplate);
                    btnApply_Click(this, EventArgs.Empty);
                }
            };

            foreach (NckTemplateNode item in template.Children)
            {
                // Top-level nodes are tagged with their path string, so FilterNode treats them as
                // folders whose visibility follows their children.
                Node node = new Node(item.Name, item.IsVariable ? 1 : 0)
                {
                    Key = item.Path,
                    Tag = item.Path
                };
                tree.Nodes.Add(node);
                AddChildNodes(node, item);
            }

            if (expandAll)
            {
                tree.ExpandAll();
            }

            value2.Controls.Add(tree);
            // Adding the page to Controls appends it as the last tab, which Search relies on to
            // find the results tab.
            tabTemplateTrees.Controls.Add(value2);
        }

        private void SelectTemplate(NckVariableTemplate template)
        {
            // Fields come from a fresh variable built by the template, and the template's name
            // replaces the name shown by LoadVariable.
            LoadVariable(template.CreateVariable());
            lblTemplateNameValue.Text = template.Name;
        }

        /// <summary>
        /// Enter in the search box runs the search; Handled keeps the key from reaching the text
        /// box.
        /// </summary>
        private void txtSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                btnSearch_Click(sender, EventArgs.Empty);
            }
        }

        private void NckVariableEditForm_Load(object sender, EventArgs e)
        {
            // NetworkRemote is left out of the area choices.
            cbArea.Items.AddRange((from area in Enum.GetValues(typeof(NckArea)).Cast<NckArea>()
                                   where area != NckArea.NetworkRemote
                                   select area).Cast<object>().ToArray());
            // Module items use the same order as the modules array, which cbModule_DrawItem relies
            // on.
            cbModule.Items.AddRange(modules.Cast<object>().ToArray());
            cbVarType.Items.AddRange(Enum.GetValues(typeof(NckDataType)).Cast<object>().ToArray());
        }

        /// <summary>
        /// Shows the question once per form instance and returns the cached answer afterwards.
        /// </summary>
        private bool AskExtendSignalGrids()
        {
            if (!extendSignalGridsAsked)
            {
                extendSignalGrids = (DialogResult.Yes == MessageBox.Show(LanguageManager.GetText("SinumerikExtendSignalGrids"), LanguageManager.GetText("SinumerikSignalGridFull"), MessageBoxButtons.YesNo, MessageBoxIcon.Question));
            }

            extendSignalGridsAsked = true;
            return extendSignalGrids;
        }

        /// <summary>
        /// Any exception while building or applying the variable, including the null from
        /// CreateVariable when a combo box has no selection, shows a timed message and then cancels
        /// the dialog.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                ApplyVariable(CreateVariable());
            }
            catch
            {
                TimedMessageBox.Show(LanguageManager.GetText("SinumerikOkButNoSymbolMessage"), LanguageManager.GetText("SinumerikOkButNoSymbolCaption"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, 5);
                btnCancel_Click(sender, e);
            }
        }

        /// <summary>
        /// Three cases: no signal means find or add a free slot and recurse into it; a signal of
        /// matching kind (digital or not) receives the variable; a signal of the other kind leaves
        /// it unchanged, places the variable in a free slot of the right kind, then reloads the
        /// original signal.
        /// </summary>
        private void ApplyVariable(NckVariable variable)
        {
            // Digital means the enum's default data type, the same test FilterNode uses.
            bool isDigital = variable.VariableType == default(NckDataType);
            PdaSignal pdaSignal = Signal as PdaSignal;
            if (Signal == null)
            {
                PdaSignal[] array;
                if (isDigital)
                {
                    PdaSignal[] array2 = ((IoModule)CurrentModule).GetDigitalSignals(SignalListMode.All, true);
                    array = array2;
                }
                else
                {
                    PdaSignal[] array2 = ((IoModule)CurrentModule).GetAnalogSignals(SignalListMode.All, true);
                    array = array2;
                }

                int i;
                // Finds the first slot whose name without prefix is blank; i equals the array
                // length when all slots are named.
                for (i = 0; i < array.Length && !string.IsNullOrWhiteSpace(array[i].NameWithoutPrefix); i++)
                {
                }

                // With all 3 digital slots named, i is 3; NrDigitalSignals goes to 4 and the
                // fetched list is expected to have the new slot at index 3.
                if (i == array.Length)
                {
                    if (isDigital)
                    {
                        CurrentModule.NrDigitalSignals++;
                        array = ((IoModule)CurrentModule).GetDigitalSignals(SignalListMode.All, true);
                    }
                    else
                    {
                        CurrentModule.NrAnalogSignals++;
                        PdaSignal[] array2 = ((IoModule)CurrentModule).GetAnalogSignals(SignalListMode.All, true);
                        array = array2;
                    }
                }

                // Signal is set only for the recursive call, which goes through the matching-kind
                // branch, and is then reset to null so the next apply again looks for a free slot.
                Signal = array[i] as IoSignal;
                ApplyVariable(variable);
                Signal = null;
                // Advances the row so repeated adds suggest the next row.
                numRow.Value += Decimal.One;
            }
            else if (pdaSignal.Digital && isDigital || !pdaSignal.Digital && !isDigital)
            {
                (Signal as NckSignal).SetVariable(variable);
                // The signal name comes from the text box, not from the variable.
                pdaSignal.NameWithoutPrefix = txtVarName.Text;
                pdaSignal.Active = true;
                SignalChanged?.Invoke(this, EventArgs.Empty);
                // CloseOnApply is reset whenever the form is hidden, so each show must set it
                // again to close after apply.
                if (CloseOnApply)
                {
                    Close();
                }
            }
            else
            {
                // The original signal is kept in a local while Signal is null for the recursion,
                // then reloaded so the form goes on editing it.
                IoSignal result = Signal;
                Signal = null;
                ApplyVariable(variable);
                LoadSignal(result);
            }
        }

        /// <summary>
        /// Returns null unless area, module and data type are all selected; the numeric fields and
        /// the name are taken as they are.
        /// </summary>
        private NckVariable CreateVariable()
        {
            if (cbArea.SelectedItem == null || cbModule.SelectedItem == null || cbVarType.SelectedItem == null)
            {
                return null;
            }

            return new NckVariable
            {
                Area = (NckArea)(cbArea.SelectedItem ?? NckArea.NetworkRemote),
                AreaIndex = (int)numAreaNumber.Value,
                Column = (int)numColumn.Value,
                IsDdeDataTypeChecked = false,
                Module = (NckModule)cbModule.SelectedItem,
                Name = txtVarName.Text,
                Row = (int)numRow.Value,
                TemplateName = lblTemplateNameValue.Text,
                VariableType = (NckDataType)cbVarType.SelectedItem
            };
        }

        /// <summary>
        /// Setting IsAddMode runs ApplyFilter, so with a filter other than Analog or Digital the
        /// form is back in add mode after this.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            IsAddMode = false;
            Close();
        }

        /// <summary>
        /// Hiding the form clears CloseOnApply, so the setting lasts for one showing.
        /// </summary>
        private void NckVariableEditForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                CloseOnApply = false;
            }
        }

        private void cboHideUnsupported_CheckedChanged(object sender, EventArgs e)
        {
            ApplyFilter();
        }

        /// <summary>
        /// Item size comes from measuring a fixed sample string in the combo's font, plus 2 pixels
        /// each way.
        /// </summary>
        private void cbModule_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            SizeF sizeF = e.Graphics.MeasureString("GUD0_MGUD", cbModule.Font);
            e.ItemHeight = (int)sizeF.Height + 2;
            e.ItemWidth = (int)sizeF.Width + 2;
        }

        /// <summary>
        /// Index -1 means no item, so only the background and focus rectangle are drawn; otherwise
        /// the module's localized text is drawn in the highlight colour when selected.
        /// </summary>
        private void cbModule_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index != -1)
            {
                e.Graphics.DrawString(NckModuleText.GetText(modules[e.Index]), cbModule.Font, e.State.HasFlag(DrawItemState.Selected) ? SystemBrushes.HighlightText : SystemBrushes.ControlText, e.Bounds.X, e.Bounds.Y);
            }

            e.DrawFocusRectangle();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both add and edit buttons call btnApply_Click, and only one of them is visible at a
        /// time. Cancel is the form's CancelButton, so Escape runs btnCancel_Click. Row and column
        /// are limited to 1 through 100000 and the area number starts at 1, the lower bounds that
        /// LoadVariable clamps to. The hide-unsupported checkbox starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NckVariableEditForm));
            btnSearch = new Button();
            txtSearch = new TextBox();
            btnAddOrEditSignal = new Button();
            btAdd = new Button();
            tabTemplateTrees = new TabControl();
            grpVariableProperties = new GroupBox();
            cbVarType = new ComboBox();
            lblTemplateNameValue = new Label();
            txtVarName = new TextBox();
            numRow = new NumericUpDown();
            lblTemplateName = new Label();
            lblName = new Label();
            numColumn = new NumericUpDown();
            cbArea = new ComboBox();
            lblModule = new Label();
            cbModule = new ComboBox();
            lblRow = new Label();
            lblColumn = new Label();
            lblVartype = new Label();
            numAreaNumber = new NumericUpDown();
            lblAreaNumber = new Label();
            lblArea = new Label();
            btnCancel = new Button();
            cboHideUnsupported = new CheckBox();
            grpVariableProperties.SuspendLayout();
            ((ISupportInitialize)numRow).BeginInit();
            ((ISupportInitialize)numColumn).BeginInit();
            ((ISupportInitialize)numAreaNumber).BeginInit();
            SuspendLayout();
            // 
            // btnSearch
            // 
            resources.ApplyResources(btnSearch, "btnSearch");
            btnSearch.Name = "btnSearch";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += new EventHandler(btnSearch_Click);
            // 
            // txtSearch
            // 
            resources.ApplyResources(txtSearch, "txtSearch");
            txtSearch.Name = "txtSearch";
            txtSearch.KeyPress += new KeyPressEventHandler(txtSearch_KeyPress);
            // 
            // btnAddOrEditSignal
            // 
            resources.ApplyResources(btnAddOrEditSignal, "btnAddOrEditSignal");
            btnAddOrEditSignal.Name = "btnAddOrEditSignal";
            btnAddOrEditSignal.Click += new EventHandler(btnApply_Click);
            // 
            // btAdd
            // 
            resources.ApplyResources(btAdd, "btAdd");
            btAdd.Name = "btAdd";
            btAdd.Click += new EventHandler(btnApply_Click);
            // 
            // tabTemplateTrees
            // 
            resources.ApplyResources(tabTemplateTrees, "tabTemplateTrees");
            tabTemplateTrees.Multiline = true;
            tabTemplateTrees.Name = "tabTemplateTrees";
            tabTemplateTrees.SelectedIndex = 0;
            // 
            // grpVariableProperties
            // 
            resources.ApplyResources(grpVariableProperties, "grpVariableProperties");
            grpVariableProperties.Controls.Add(cbVarType);
            grpVariableProperties.Controls.Add(lblTemplateNameValue);
            grpVariableProperties.Controls.Add(txtVarName);
            grpVariableProperties.Controls.Add(numRow);
            grpVariableProperties.Controls.Add(lblTemplateName);
            grpVariableProperties.Controls.Add(lblName);
            grpVariableProperties.Controls.Add(numColumn);
            grpVariableProperties.Controls.Add(cbArea);
            grpVariableProperties.Controls.Add(lblModule);
            grpVariableProperties.Controls.Add(cbModule);
            grpVariableProperties.Controls.Add(lblRow);
            grpVariableProperties.Controls.Add(lblColumn);
            grpVariableProperties.Controls.Add(lblVartype);
            grpVariableProperties.Controls.Add(numAreaNumber);
            grpVariableProperties.Controls.Add(lblAreaNumber);
            grpVariableProperties.Controls.Add(lblArea);
            grpVariableProperties.Name = "grpVariableProperties";
            grpVariableProperties.TabStop = false;
            // 
            // cbVarType
            // 
            cbVarType.FormattingEnabled = true;
            resources.ApplyResources(cbVarType, "cbVarType");
            cbVarType.Name = "cbVarType";
            // 
            // lblTemplateNameValue
            // 
            resources.ApplyResources(lblTemplateNameValue, "lblTemplateNameValue");
            lblTemplateNameValue.Name = "lblTemplateNameValue";
            // 
            // txtVarName
            // 
            resources.ApplyResources(txtVarName, "txtVarName");
            txtVarName.Name = "txtVarName";
            // 
            // numRow
            // 
            resources.ApplyResources(numRow, "numRow");
            numRow.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            numRow.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numRow.Name = "numRow";
            numRow.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblTemplateName
            // 
            resources.ApplyResources(lblTemplateName, "lblTemplateName");
            lblTemplateName.Name = "lblTemplateName";
            // 
            // lblName
            // 
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            // 
            // numColumn
            // 
            resources.ApplyResources(numColumn, "numColumn");
            numColumn.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            numColumn.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numColumn.Name = "numColumn";
            numColumn.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // cbArea
            // 
            cbArea.FormattingEnabled = true;
            resources.ApplyResources(cbArea, "cbArea");
            cbArea.Name = "cbArea";
            // 
            // lblModule
            // 
            resources.ApplyResources(lblModule, "lblModule");
            lblModule.Name = "lblModule";
            // 
            // cbModule
            // 
            cbModule.DrawMode = DrawMode.OwnerDrawFixed;
            cbModule.DropDownStyle = ComboBoxStyle.DropDownList;
            cbModule.FormattingEnabled = true;
            resources.ApplyResources(cbModule, "cbModule");
            cbModule.Name = "cbModule";
            cbModule.DrawItem += new DrawItemEventHandler(cbModule_DrawItem);
            cbModule.MeasureItem += new MeasureItemEventHandler(cbModule_MeasureItem);
            // 
            // lblRow
            // 
            resources.ApplyResources(lblRow, "lblRow");
            lblRow.Name = "lblRow";
            // 
            // lblColumn
            // 
            resources.ApplyResources(lblColumn, "lblColumn");
            lblColumn.Name = "lblColumn";
            // 
            // lblVartype
            // 
            resources.ApplyResources(lblVartype, "lblVartype");
            lblVartype.Name = "lblVartype";
            // 
            // numAreaNumber
            // 
            resources.ApplyResources(numAreaNumber, "numAreaNumber");
            numAreaNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numAreaNumber.Name = "numAreaNumber";
            numAreaNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblAreaNumber
            // 
            resources.ApplyResources(lblAreaNumber, "lblAreaNumber");
            lblAreaNumber.Name = "lblAreaNumber";
            // 
            // lblArea
            // 
            resources.ApplyResources(lblArea, "lblArea");
            lblArea.Name = "lblArea";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // cboHideUnsupported
            // 
            resources.ApplyResources(cboHideUnsupported, "cboHideUnsupported");
            cboHideUnsupported.Checked = true;
            cboHideUnsupported.CheckState = CheckState.Checked;
            cboHideUnsupported.Name = "cboHideUnsupported";
            cboHideUnsupported.UseVisualStyleBackColor = true;
            cboHideUnsupported.CheckedChanged += new EventHandler(cboHideUnsupported_CheckedChanged);
            // 
            // NckVariableEditForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(btnSearch);
            Controls.Add(btAdd);
            Controls.Add(txtSearch);
            Controls.Add(btnAddOrEditSignal);
            Controls.Add(cboHideUnsupported);
            Controls.Add(btnCancel);
            Controls.Add(tabTemplateTrees);
            Controls.Add(grpVariableProperties);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NckVariableEditForm";
            Load += new EventHandler(NckVariableEditForm_Load);
            VisibleChanged += new EventHandler(NckVariableEditForm_VisibleChanged);
            grpVariableProperties.ResumeLayout(false);
            grpVariableProperties.PerformLayout();
            ((ISupportInitialize)numRow).EndInit();
            ((ISupportInitialize)numColumn).EndInit();
            ((ISupportInitialize)numAreaNumber).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
