/*
 * Builds the tree of pages behind a view's properties dialog. DynamicViewPropertiesNode creates
 * its page control on first access and saves it only if it was created; the print-colour and
 * user-interaction nodes are ready-made pages built on it. GenericViewProperties holds the
 * top-level nodes and walks the whole tree to load, save or dispose pages, raising Save after
 * saving. ViewPropertiesForm mirrors that tree in a TreeView, shows the selected node's control,
 * saves on OK and Apply, and raises Close when it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;

namespace qualelia.View.Utility
{
    /// <summary>A properties/preferences page whose control is made only when the page is first shown.</summary>
    public class DynamicViewPropertiesNode : IViewPreferencesNode
    {
        /// <summary>
        /// Runs at most once per created control; DisposeControl lets the next access run it again.
        /// </summary>
        private readonly Func<Control> createControl;
        private readonly bool autoScroll;
        private Control control;

        public DynamicViewPropertiesNode(string caption, Image icon, Func<Control> createControl, bool autoScroll = false)
        {
            NodeName = caption;
            NodeImage = icon;
            this.createControl = createControl;
            this.autoScroll = autoScroll;
        }

        public string NodeName { get; set; }
        public Image NodeImage { get; set; }
        public List<IViewPreferencesNode> Nodes { get; } = new List<IViewPreferencesNode>();

        /// <summary>
        /// Checks for a control without creating one, unlike reading PreferencesControl.
        /// </summary>
        public bool IsControlCreated => control != null;

        public virtual Control PreferencesControl
        {
            get
            {
                // A null factory, or one returning null, gives no page. With autoScroll a new
                // control fills the page area, and a property control loads the current settings
                // once, here.
                if (control == null && createControl != null)
                {
                    control = createControl();
                    if (control != null && autoScroll)
                        control.Dock = DockStyle.Fill;
                    (control as IViewPropertyControl)?.LoadProperties();
                }
                return control;
            }
        }

        /// <summary>Saves the page if it was opened; pages never opened keep their settings.</summary>
        public virtual void SaveProperties()
        {
            // A control implementing both interfaces saves through IViewPropertyControl only.
            if (control is IViewPropertyControl p) p.SaveProperties();
            else if (control is IViewPropertyControl2 p2) p2.SaveProperties();
        }

        public void DisposeControl()
        {
            // The next access to PreferencesControl builds a fresh control.
            control?.Dispose();
            control = null;
        }

        /// <summary>Sorts the child nodes alphabetically by their names (stable for equal names).</summary>
        public void OrderBy()
        {
            // Only direct children are sorted, ignoring case in the current culture; grandchildren
            // keep their order.
            List<IViewPreferencesNode> sorted = Nodes.OrderBy(n => n.NodeName, StringComparer.CurrentCultureIgnoreCase).ToList();
            Nodes.Clear();
            Nodes.AddRange(sorted);
        }

        public override string ToString() => NodeName;
    }

    /// <summary>The print colours page of a view.</summary>
    /// <summary>A preferences node of print colours; the client gathers them into one printing page.</summary>
    public interface IPrintViewPrefNode : IViewPreferencesNode
    {
        IList<PrintColor> PrintColors { get; }
    }

    public class PrintPropertiesNode : DynamicViewPropertiesNode, IPrintViewPrefNode
    {
        private readonly PrintColorSettings settings;

        /// <summary>
        /// Takes its caption from the Printing resource, has no icon, and uses non-preferences
        /// mode.
        /// </summary>
        public PrintPropertiesNode(PrintColorSettings settings) : this(Properties.Resources.Printing, null, settings, false) { }

        /// <summary>A view's page under Preferences (named after the view): OK keeps its colours as the view's defaults.</summary>
        public PrintPropertiesNode(string name, Image image, PrintColorSettings settings) : this(name, image, settings, true) { }

        PrintPropertiesNode(string name, Image image, PrintColorSettings settings, bool preferences)
            : base(name, image, () => { var c = new PrintColorControl(settings, preferences); c.LoadProperties(); return c; })
        {
            this.settings = settings;
        }

        /// <summary>
        /// Without settings an empty new list is returned, so callers can enumerate it; additions
        /// to it are not kept.
        /// </summary>
        public IList<PrintColor> PrintColors => settings?.PrintColors ?? new List<PrintColor>();
    }

    /// <summary>What the user may change in a locked view.</summary>
    public class UserInteractionSettings
    {
        /// <summary>
        /// Profile section shared by load and save.
        /// </summary>
        const string Section = "UserInteraction";
        private readonly Profiler profiler;

        public UserInteractionSettings(Profiler profiler)
        {
            this.profiler = profiler;
            // An instance backed by a profiler starts from the stored value.
            LoadFromRegistry();
        }

        public UserInteractionSettings(UserInteractionSettings other)
        {
            // The copy shares the profiler, so saving it writes the same entry; a null source
            // gives no profiler and false.
            profiler = other?.profiler;
            AllowChangeSignals = other?.AllowChangeSignals ?? false;
        }

        /// <summary>Signals may be added or removed although the view is locked.</summary>
        public bool AllowChangeSignals { get; set; }

        public UserInteractionSettings Clone() => new UserInteractionSettings(this);

        public void LoadFromRegistry()
        {
            // Without a profiler the current value stays; an absent entry reads as false.
            if (profiler != null)
                AllowChangeSignals = profiler.ReadProfileBool(Section, "AllowChangeSignals", false);
        }

        public void SaveToRegistry() => profiler?.WriteProfileBool(Section, "AllowChangeSignals", AllowChangeSignals);

        public void SaveToXml(XmlNode xmlOut) => xmlOut.AddElement("UserInteraction_AllowChangeSignals", AllowChangeSignals);

        /// <summary>
        /// Uses the same element as the XmlNode form; this writer form stores 1 or 0.
        /// </summary>
        public void SaveToXml(XmlWriter xmlOut) => xmlOut.WriteElementString("UserInteraction_AllowChangeSignals", AllowChangeSignals ? "1" : "0");

        /// <summary>
        /// The current value is handed to the read as its default.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn) => AllowChangeSignals = xmlIn.LoadElementBool("UserInteraction_AllowChangeSignals", AllowChangeSignals);
    }

    /// <summary>The user interaction page of a view.</summary>
    public class UserInteractionPropertiesNode : DynamicViewPropertiesNode
    {
        public UserInteractionPropertiesNode(UserInteractionSettings settings)
            : base(Properties.Resources.UserInteraction, null, () => new UserInteractionControl(settings))
        {
        }

        /// <summary>
        /// Edits the settings object directly: SaveProperties writes the check box straight into
        /// it.
        /// </summary>
        sealed class UserInteractionControl : UserControl, IViewPropertyControl
        {
            readonly UserInteractionSettings settings;
            readonly CheckBox cbSignals = new CheckBox { AutoSize = true, Location = new Point(8, 8) };

            public UserInteractionControl(UserInteractionSettings settings)
            {
                this.settings = settings;
                cbSignals.Text = Properties.Resources.AllowChangeSignals;
                Controls.Add(cbSignals);
                // Loaded here and again by the node on creation, so both paths show the same
                // state.
                LoadProperties();
            }

            public void LoadProperties() => cbSignals.Checked = settings.AllowChangeSignals;

            public void SaveProperties() => settings.AllowChangeSignals = cbSignals.Checked;
        }
    }

    /// <summary>The properties pages of a view; the properties form shows them as a tree.</summary>
    public class GenericViewProperties : IViewPreferences
    {
        public event EventHandler Save;
        public event EventHandler Close;

        public List<IViewPreferencesNode> Nodes { get; } = new List<IViewPreferencesNode>();

        /// <summary>Adds a page below parent (at the top when null); dlg is the node's autoScroll (the page fills the properties area).</summary>
        public DynamicViewPropertiesNode AddNode(string name, Image image, IViewPreferencesNode parent, Func<Control> createControl, bool dlg = false)
        {
            // The node is returned so it can serve as the parent of further pages.
            var node = new DynamicViewPropertiesNode(name, image, createControl, dlg);
            (parent?.Nodes ?? Nodes).Add(node);
            return node;
        }

        public void LoadPreferences()
        {
            // Only created pages reload; IsControlCreated is tested first so no page is built
            // here.
            foreach (IViewPreferencesNode n in All(Nodes))
                if (n is DynamicViewPropertiesNode d && d.IsControlCreated && d.PreferencesControl is IViewPropertyControl p)
                    p.LoadProperties();
        }

        /// <summary>Saves every opened page, then tells the view (Save).</summary>
        public void SavePreferences()
        {
            // Walks the tree in pre-order, so a parent saves before its children. Lazy nodes save
            // only if opened; other nodes save through their control, which reading
            // PreferencesControl may create.
            foreach (IViewPreferencesNode n in All(Nodes))
                if (n is DynamicViewPropertiesNode d) { if (d.IsControlCreated) d.SaveProperties(); }
                else if (n.PreferencesControl is IViewPropertyControl p) p.SaveProperties();
            // Raised once, after every page has saved.
            Save?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// ViewPropertiesForm raises this when it closes.
        /// </summary>
        internal void OnClose() => Close?.Invoke(this, EventArgs.Empty);

        public void DisposeControls()
        {
            foreach (IViewPreferencesNode n in All(Nodes))
                (n as DynamicViewPropertiesNode)?.DisposeControl();
        }

        public void Dispose() => DisposeControls();

        /// <summary>
        /// Depth-first pre-order: for A with children B and C, followed by D, it yields A, B, C, D.
        /// </summary>
        internal static IEnumerable<IViewPreferencesNode> All(List<IViewPreferencesNode> nodes)
        {
            foreach (IViewPreferencesNode n in nodes)
            {
                yield return n;
                foreach (IViewPreferencesNode c in All(n.Nodes))
                    yield return c;
            }
        }
    }

    /// <summary>The properties dialog of a view: the pages as a tree, the selected page beside it, OK/Cancel/Apply.</summary>
    public class ViewPropertiesForm : Form
    {
        private readonly IViewPreferences properties;
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Left, Width = 180, HideSelection = false };
        private readonly Panel page = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
        private readonly Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
        private readonly Button btnApply = new Button { Text = "Apply" };
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Maps each node to its tree item for SelectNode.
        /// </summary>
        private readonly Dictionary<IViewPreferencesNode, TreeNode> treeNodes = new Dictionary<IViewPreferencesNode, TreeNode>();

        public ViewPropertiesForm(IViewPreferences properties)
        {
            this.properties = properties;
            Text = Properties.Resources.Properties;
            Size = new Size(900, 540);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // The right-to-left flow puts the first control added at the right, so the buttons
            // read OK, Cancel, Apply from left to right.
            buttons.Controls.AddRange(new Control[] { btnApply, btnCancel, btnOk });
            // The page panel is added first so it docks last and fills the space the buttons, tree
            // and splitter leave.
            Controls.Add(page);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(tree);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            // OK saves and then closes through its DialogResult; Apply saves and stays open.
            // Cancel only closes, keeping whatever Apply already saved.
            btnOk.Click += (s, e) => properties.SavePreferences();
            btnApply.Click += (s, e) => properties.SavePreferences();
            tree.AfterSelect += (s, e) => ShowPage(e.Node?.Tag as IViewPreferencesNode);
            Fill(tree.Nodes, properties.Nodes);
            tree.ExpandAll();
            // Selecting the first node builds only that page; the others wait until chosen.
            if (tree.Nodes.Count > 0) tree.SelectedNode = tree.Nodes[0];
        }

        void Fill(TreeNodeCollection target, List<IViewPreferencesNode> nodes)
        {
            foreach (IViewPreferencesNode n in nodes)
            {
                var tn = new TreeNode(n.NodeName) { Tag = n };
                treeNodes[n] = tn;
                target.Add(tn);
                // Recurses so the tree mirrors the nested Nodes lists.
                Fill(tn.Nodes, n.Nodes);
            }
        }

        void ShowPage(IViewPreferencesNode node)
        {
            // Pages being left hear UnSelected before removal. Clear removes without disposing, so
            // the node keeps its control for the next visit.
            foreach (Control shown in page.Controls)
                (shown as IViewPropertyControl2)?.UnSelected();
            page.Controls.Clear();
            Control c = node?.PreferencesControl;
            // A node without a control leaves the panel empty.
            if (c == null) return;
            (c as IViewPropertyControl2)?.Selected();
            // Placed at the top left of the scrolling panel.
            c.Location = Point.Empty;
            page.Controls.Add(c);
        }

        public void SelectNode(IViewPreferencesNode node)
        {
            // Unknown nodes are ignored; a match raises AfterSelect and shows its page.
            if (node != null && treeNodes.TryGetValue(node, out TreeNode tn))
                tree.SelectedNode = tn;
        }

        /// <summary>Enables or disables OK and Apply (e.g. while a page holds an invalid entry).</summary>
        public void EnableOrDisableAllApplying(bool enable)
        {
            btnOk.Enabled = enable;
            btnApply.Enabled = enable;
        }

        protected override void OnShown(EventArgs e)
        {
            // CenterParent over a client window lower than the dialog put its title bar above the screen: kept inside it, as Windows places a centred dialog.
            Top = Math.Max(Top, Screen.FromControl(this).WorkingArea.Top);
            base.OnShown(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The page is detached first so that disposing the form does not dispose a control its
            // node still holds; Close is raised after that.
            page.Controls.Clear();
            (properties as GenericViewProperties)?.OnClose();
            base.OnFormClosed(e);
        }
    }
}
