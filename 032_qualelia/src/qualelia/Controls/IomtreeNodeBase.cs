using System.Collections;
using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// A node of the module tree whose interface group nodes are IomtreeNodeInterfaceGroupNode: the item it shows (_node)
    /// under its parent node, and what the tree asks of it (menu, settings panel, name, help page, image, property grid object).
    /// </summary>
    public class IomtreeNodeBase
    {
        /// <summary>The settings panels of the tree's nodes, each made once and kept under its key; a missing key gives null.</summary>
        private static readonly Hashtable controlDictionary = new Hashtable();

        protected IomtreeNodeBase _parent;
        protected object _node;

        public IomtreeNodeBase(IomtreeNodeBase parent, object node)
        {
            _parent = parent;
            _node = node;
        }

        /// <summary>
        /// The tree's notion of a module: its module type, the configuration's module type (ModuleType) under the name the
        /// tree's nodes use. Nested here so that in the tree's nodes IoModule names it, while every other file keeps the
        /// configuration's module class qualelia.IoConfiguration.IoModule (whose property ModuleType can't also be a type).
        /// </summary>
        public static class IoModule
        {
            public struct ModuleType
            {
                private readonly qualelia.IoConfiguration.ModuleType value;

                public ModuleType(qualelia.IoConfiguration.ModuleType value)
                {
                    this.value = value;
                }

                public static implicit operator qualelia.IoConfiguration.ModuleType(ModuleType type) => type.value;

                public static implicit operator ModuleType(qualelia.IoConfiguration.ModuleType type) => new ModuleType(type);

                public override string ToString() => value.ToString();
            }
        }

        /// <summary>The panels kept by key, shared by all nodes of the tree.</summary>
        protected Hashtable ControlDictionary
        {
            get { return controlDictionary; }
        }

        /// <summary>The node's name in the tree: the item's.</summary>
        public virtual string LorderelName
        {
            get { return _node != null ? _node.ToString() : string.Empty; }
        }

        /// <summary>Adds the node's entries to its right-click menu; a plain node has none.</summary>
        public virtual void GetLorderelContextMenu(ContextMenuStrip contextMenu)
        {
        }

        /// <summary>The settings panel of the node; a plain node shows an empty one.</summary>
        public virtual Control GetLorderelControl()
        {
            return new Control();
        }

        /// <summary>The help page of the node: the general page of the I/O configuration.</summary>
        public virtual string GetHelpFilename()
        {
            return iocarc.iocc(qualelia.IoConfiguration.PcInterfaceType.None);
        }

        /// <summary>The state image of the node; a plain node has no state of its own.</summary>
        public virtual LorderelTreeMessage GetImage()
        {
            return LorderelTreeMessage.LorderelInterfaceUnknown;
        }

        /// <summary>The object the property grid shows for the node: its item.</summary>
        public virtual object GetPropertyGridObject()
        {
            return _node;
        }

        /// <summary>
        /// Adds the "add module" (isInsert) or "replace module" submenu with the shared module items of the types, as the
        /// window's tree nodes do (iomls.AddModuleItems).
        /// </summary>
        protected void AddModuleMenus(IoModule.ModuleType[] modTypes, ContextMenuStrip contextMenu, bool isInsert)
        {
            if (modTypes == null)
                return;
            qualelia.IoConfiguration.ModuleType[] types = new qualelia.IoConfiguration.ModuleType[modTypes.Length];
            for (int i = 0; i < modTypes.Length; i++)
                types[i] = modTypes[i];
            iomls.AddModuleItems(types, contextMenu, isInsert);
        }
    }
}
