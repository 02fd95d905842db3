/*
 * Builds a dialog with a three-state check tree of device modules and returns the modules left
 * checked. The tree can cover one interface, one connection, or every available interface of the
 * configuration. Initialize fills the tree while the check handler is held off, and it shares one
 * set of added modules so that a module linked from several connections appears only once at top
 * level. After all nodes exist, the handler computes the check states. GetSelectedModules then
 * walks the finished tree, passing through nodes that are not modules and applying group rules to
 * the module nodes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;

namespace qualelia.Module.Common
{
    public partial class ModuleSelectionForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created in code rather than in the designer and docked to fill pnlTree, so it takes
        /// whatever space the resource layout gives that panel.
        /// </summary>
        private TreeControl tree;
        /// <summary>
        /// Propagates check changes through the tree; while its Updating flag is true, node changes
        /// made in bulk are not propagated.
        /// </summary>
        private TreeCheckHandler checkHandler;

        public ModuleSelectionForm()
        {
            InitializeComponent();
            Icon = MainForm.Instance.Icon;

            tree = new TreeControl();
            tree.BorderStyle = TreeBorderStyle.Theme;
            tree.Dock = DockStyle.Fill;
            // Keeps the selected node highlighted after the tree loses focus.
            tree.SelectedNoFocusBackColor = tree.SelectedBackColor;
            tree.SelectMode = SelectMode.Single;
            tree.CheckStates = CheckStates.ThreeStateCheck;
            tree.Name = "tree";
            tree.ImageList = MainForm.Instance.ModuleTree.ImageList;
            pnlTree.Controls.Add(tree);

            checkHandler = new TreeCheckHandler(tree);
        }

        /// <summary>
        /// The type of selection picks the root: an IoInterface gives one interface node, an
        /// IoConnection gives one connection node with its modules, and anything else, null
        /// included, gives a root for the whole configuration. Nodes are appended without clearing
        /// the tree.
        /// </summary>
        public void Initialize(IoConfigurationData config, object selection)
        {
            checkHandler.Updating = true;

            // Capacity is sized from config.Modules.Count. The one set is passed down every
            // branch, so a module met again under a later connection or interface is skipped.
            HashSet<CDeviceModuleItem> added = new HashSet<CDeviceModuleItem>(config.Modules.Count);

            IoInterface ioInterface = selection as IoInterface;
            if (ioInterface != null)
            {
                tree.Nodes.Add(CreateInterfaceNode(ioInterface, added));
            }
            else
            {
                IoConnection connection = selection as IoConnection;
                if (connection != null)
                {
                    Node node = new Node(connection.Name, connection.ImageIndex);
                    node.Tag = connection;
                    node.Expanded = true;
                    tree.Nodes.Add(node);
                    AddConnectionModules(connection, node, added);
                }
                else
                {
                    // The root's Tag is the configuration, not a module, so CollectSelectedModules
                    // only descends through it.
                    Node root = new Node(MainForm.Instance.Text, 13);
                    root.Tag = config;
                    root.Expanded = true;
                    tree.Nodes.Add(root);
                    foreach (IoInterface item in config.Interfaces)
                    {
                        // Only interfaces for which IsAvailable(true) holds are listed; an
                        // interface passed in directly as the selection is not filtered.
                        if (item.IsAvailable(true))
                        {
                            root.Nodes.Add(CreateInterfaceNode(item, added));
                        }
                    }
                }
            }

            // Check states are computed once, over the whole tree, before propagation is
            // re-enabled.
            checkHandler.UpdateCheckStates();
            checkHandler.Updating = false;
        }

        private Node CreateInterfaceNode(IoInterface ioInterface, HashSet<CDeviceModuleItem> added)
        {
            Node node = new Node(ioInterface.Text, ioInterface.ImageIndex);
            node.Tag = ioInterface;
            node.Expanded = true;
            node.Checked = true;
            // Input connections are visited before output connections, so a module linked on both
            // is placed under its first input connection.
            foreach (IoConnection connection in ioInterface.InputConnections)
            {
                AddConnectionModules(connection, node, added);
            }
            foreach (IoConnection connection in ioInterface.OutputConnections)
            {
                AddConnectionModules(connection, node, added);
            }
            return node;
        }

        private void AddConnectionModules(IoConnection connection, Node parent, HashSet<CDeviceModuleItem> added)
        {
            foreach (ModuleLink link in connection.ModuleLinks)
            {
                CDeviceModuleItem module = link.Module;
                // Hidden modules are never recorded in the set. HashSet.Add returns false for a
                // module that is already present, which skips duplicates.
                if (!module.IsHidden && added.Add(module))
                {
                    parent.Nodes.Add(CreateModuleNode(module));
                }
            }
        }

        /// <summary>
        /// Recurses into the children of a group and into the visible sub-link modules of a linked
        /// module. These nested modules bypass the added set. Each link of a linked module is cast
        /// to CompositeModuleLink, and the cast throws if a link is of another type.
        /// </summary>
        private Node CreateModuleNode(CDeviceModuleItem module)
        {
            Node node = new Node(module.DisplayName, module.ImageIndex);
            node.Tag = module;
            node.Expanded = true;
            node.Checked = true;

            GroupModuleItem group = module as GroupModuleItem;
            if (group != null)
            {
                foreach (CDeviceModuleItem child in group.Modules)
                {
                    node.Nodes.Add(CreateModuleNode(child));
                }
            }
            else
            {
                LinkedModuleItem linked = module as LinkedModuleItem;
                if (linked != null)
                {
                    foreach (ModuleLink link in linked.Links)
                    {
                        foreach (ModuleLink subLink in ((CompositeModuleLink)link).SubLinks)
                        {
                            if (!subLink.Module.IsHidden)
                            {
                                node.Nodes.Add(CreateModuleNode(subLink.Module));
                            }
                        }
                    }
                }
            }
            return node;
        }

        public List<CDeviceModuleItem> GetSelectedModules()
        {
            List<CDeviceModuleItem> result = new List<CDeviceModuleItem>();
            CollectSelectedModules(tree.Nodes, result);
            return result;
        }

        /// <summary>
        /// Unchecked nodes are pruned together with their whole subtree. A fully checked group is
        /// returned alone, because its members are implied by it. A partly checked group is
        /// skipped, but its children are walked, so with members A checked and B unchecked only A
        /// is returned. A checked module that is not a group is returned together with any checked
        /// descendants.
        /// </summary>
        private void CollectSelectedModules(NodeCollection nodes, List<CDeviceModuleItem> result)
        {
            foreach (Node node in nodes)
            {
                if (node.CheckState == Crownwood.DotNetMagic.Controls.CheckState.Unchecked)
                {
                    continue;
                }

                CDeviceModuleItem module = node.Tag as CDeviceModuleItem;
                if (module == null)
                {
                    CollectSelectedModules(node.Nodes, result);
                }
                else if (node.CheckState == Crownwood.DotNetMagic.Controls.CheckState.Checked)
                {
                    result.Add(module);
                    if (node.Nodes.Count > 0 && !(module is GroupModuleItem))
                    {
                        CollectSelectedModules(node.Nodes, result);
                    }
                }
                else
                {
                    // An indeterminate module that is not a group is still returned, because some
                    // of its sub-modules are checked.
                    if (!(module is GroupModuleItem))
                    {
                        result.Add(module);
                    }
                    CollectSelectedModules(node.Nodes, result);
                }
            }
        }
    }
}
