using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Node control of the I/O explorer: the configuration item of a tree node (a node, a link, a
    /// list of servers, ...), its settings panel and its context menu. It is a handler of a node of
    /// the main window's tree (iomls, the window its manager): its panel (iopc) is GetPropertyControl's
    /// (the handler's empty panel when it has none) and its menu (iopb) notifyselect's.
    /// </summary>
    public class ModulePropertyControl : iomls
    {
        protected IoExplorerTreeView _tree;
        /// <summary>The configuration item of the node.</summary>
        protected object _moduletreenode;

        public ModulePropertyControl(IoExplorerTreeView tree, object data)
            : base(iomjp.Instance, data)
        {
            _tree = tree;
            _moduletreenode = data;
        }

        public override Control iopc()
        {
            return GetPropertyControl() ?? base.iopc();
        }

        public override void iopb(ContextMenuStrip menu)
        {
            notifyselect(menu);
        }

        /// <summary>The node's item as a configuration object (null when it is none).</summary>
        protected IoModule _module
        {
            get { return _moduletreenode as IoModule; }
        }

        /// <summary>Key of the node in the explorer: its item.</summary>
        public virtual object Key
        {
            get { return _moduletreenode; }
        }

        /// <summary>The value the node stands for (e.g. a bus number); its item unless a subclass says otherwise.</summary>
        public virtual object Value
        {
            get { return _moduletreenode; }
        }

        /// <summary>Whether the node's main module may be exchanged for another type.</summary>
        public virtual bool CanChangeMainModule
        {
            get { return true; }
        }

        /// <summary>A module type of the node's "new module" entries was chosen.</summary>
        public event Action<ModulePropertyControl, ModuleType> NewModuleRequested;

        /// <summary>The settings panel of the node; a plain node has none.</summary>
        public virtual Control GetPropertyControl()
        {
            return null;
        }

        /// <summary>Fills the node's context menu; a plain node adds nothing.</summary>
        public virtual void notifyselect(ContextMenuStrip context)
        {
        }

        /// <summary>
        /// Adds one "new module" entry per possible module type; separate puts a separator
        /// between them and the entries after.
        /// </summary>
        protected void notifyselect(ModuleType[] list, ContextMenuStrip context, bool separate)
        {
            if (list == null || list.Length == 0)
                return;
            ToolStripMenuItem sub = new ToolStripMenuItem(iomf.ioma("New"));
            foreach (ModuleType type in list)
            {
                ModuleType chosen = type;
                sub.DropDownItems.Add(new ToolStripMenuItem(type.ToString(), null, (s, e) => NewModuleRequested?.Invoke(this, chosen)));
            }
            context.Items.Add(sub);
            if (separate)
                context.Items.Add(new ToolStripSeparator());
        }
    }

    /// <summary>Node control of a server (a configuration tree of its own) in the I/O explorer.</summary>
    public class ServerNodeControl : ModulePropertyControl
    {
        public ServerNodeControl(IoExplorerTreeView tree, IoNode data)
            : base(tree, data)
        {
        }
    }
}
