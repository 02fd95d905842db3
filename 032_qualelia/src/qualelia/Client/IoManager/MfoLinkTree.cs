using System;
using System.Collections;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    // The tree of the I/O manager view as its MFO link node (MfoLinkTreeNode.cs) sees it. No interface or module kind of the
    // configuration is an MFO link and the built window (iomjp) has its own tree, so nothing creates these nodes.

    /// <summary>A node of the I/O manager view's tree: it carries its data and gives the view its context menu and detail page.</summary>
    internal class IoManagerTreeNode : TreeNode
    {
        protected readonly IoManagerView ioManager;

        public IoManagerTreeNode(IoManagerView manager, object data)
        {
            ioManager = manager;
            NodeData = data;
            Tag = data;
        }

        /// <summary>What the node shows.</summary>
        public object NodeData { get; private set; }

        /// <summary>What names the node's signals (null: the node has none).</summary>
        public virtual object SignalInfo
        {
            get { return null; }
        }

        public virtual void FillContextMenu(ContextMenuStrip menu)
        {
        }

        /// <summary>The page shown beside the tree for this node (null: none).</summary>
        public virtual Control GetDetailControl()
        {
            return null;
        }

        /// <summary>Adds an entry per module type; choosing one asks the view to add a module of that type under this node.</summary>
        protected void AddModuleTypeItems(ModuleType[] types, ContextMenuStrip menu, bool separator)
        {
            foreach (ModuleType type in types)
            {
                ModuleType chosen = type;
                ToolStripMenuItem item = new ToolStripMenuItem(chosen.ToString()) { Tag = chosen };
                item.Click += (s, e) => ioManager.OnAddModule(this, chosen);
                menu.Items.Add(item);
            }
            if (separator && types.Length > 0)
                menu.Items.Add(new ToolStripSeparator());
        }
    }

    /// <summary>The I/O manager view: the detail pages made for its nodes, by key, and the request to add a module.</summary>
    internal class IoManagerView
    {
        private readonly Hashtable detailControls = new Hashtable();

        public Hashtable DetailControls
        {
            get { return detailControls; }
        }

        /// <summary>Raised when a node's module type entry was chosen: the owner adds the module.</summary>
        public event Action<IoManagerTreeNode, ModuleType> AddModule;

        internal void OnAddModule(IoManagerTreeNode node, ModuleType type)
        {
            Action<IoManagerTreeNode, ModuleType> handler = AddModule;
            if (handler != null)
                handler(node, type);
        }
    }

    /// <summary>Node data that can say which module types may be added under it.</summary>
    internal interface IModuleTypeProvider
    {
        ModuleType[] GetAvailableModuleTypes();
    }

    /// <summary>The data of an MFO link node: its link module.</summary>
    internal class MfoLinkData
    {
        public MfoLinkData(MfoLinkModule module)
        {
            Module = module;
        }

        public MfoLinkModule Module { get; private set; }
    }

    /// <summary>An MFO link module: its address map.</summary>
    internal class MfoLinkModule
    {
        public object AddressMap { get; set; }
    }

    /// <summary>The address map of an MFO link: what names the link's signals.</summary>
    internal class MfoLinkAddressMap
    {
        public MfoLinkAddressMap(object signalInfo)
        {
            SignalInfo = signalInfo;
        }

        public object SignalInfo { get; private set; }
    }

    /// <summary>The MFO link page (one per view, shown for every link node).</summary>
    internal class MfoLinkControl : UserControl
    {
    }

    /// <summary>The I/O manager view's window as its nodes see it: its settings and the menu entries shared by all nodes.</summary>
    internal sealed class IoManagerForm
    {
        private static readonly IoManagerForm instance = new IoManagerForm();
        private readonly IoManagerSettings settings = new IoManagerSettings();

        public static IoManagerForm Instance
        {
            get { return instance; }
        }

        public IoManagerSettings Settings
        {
            get { return settings; }
        }

        /// <summary>The context menu entries that every node adds (one instance each, moved to the menu being opened).</summary>
        internal static class Menus
        {
            /// <summary>Marks the node's module as shared (checked on click).</summary>
            public static readonly ToolStripMenuItem SharedMenuItem = new ToolStripMenuItem("Shared") { CheckOnClick = true };

            /// <summary>Shows or hides the link information: it switches Settings.ShowLinkInfo.</summary>
            public static readonly ToolStripMenuItem ShowLinkInfoMenuItem = NewShowLinkInfoMenuItem();

            private static ToolStripMenuItem NewShowLinkInfoMenuItem()
            {
                ToolStripMenuItem item = new ToolStripMenuItem("Show link info");
                item.Click += (s, e) => Instance.Settings.ShowLinkInfo = !Instance.Settings.ShowLinkInfo;
                return item;
            }
        }
    }

    /// <summary>The I/O manager view's settings.</summary>
    internal class IoManagerSettings
    {
        public bool ShowLinkInfo { get; set; }
    }
}
