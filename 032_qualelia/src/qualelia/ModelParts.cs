using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A link of a device (a channel group at a position of the device). Address is its physical
    /// id (position on the base device); Owner the link group holding it; Device the device plugged
    /// in at that position (null while unused).
    /// </summary>
    public class Link : IoLink, ILinkRange
    {
        /// <summary>The positions the link spans (one).</summary>
        public virtual int LinkCount { get { return 1; } }

        public PhysId Address { get { return PhysicalId; } set { PhysicalId = value; } }
        public object Owner { get; set; }
        public object Device { get; set; }

        /// <summary>Places the link on the given device at the given position of its base.</summary>
        public void InsertLink(object device, int position)
        {
            Device = device;
            PhysId id = PhysicalId;
            PhysicalId = new PhysId(id.InterfaceType, id.InterfaceNr, id.LinkNr, position);
        }
    }
}

namespace qualelia
{
    /// <summary>
    /// Presenter of a node of the I/O configuration tree: the editor control and context menu of
    /// the configuration item in _tag. The editor controls are shared between nodes by name.
    /// </summary>
    public class IOPresenter
    {
        protected static Hashtable _controls = new Hashtable();
        protected TreeView _tree;
        protected object _tag;

        public IOPresenter(TreeView tv, object tag)
        {
            _tree = tv;
            _tag = tag;
        }

        public virtual object ConfigItem { get { return _tag; } }
        public virtual object ModuleInfo { get { return null; } }
        public virtual string ModuleInfoShort { get { return string.Empty; } }
        /// <summary>Whether data (signals) can be dropped on the node.</summary>
        public virtual bool DataSuitable { get { return ConfigItem != null; } }

        public virtual Control GetControl()
        {
            return null;
        }

        public virtual object GetConfigData()
        {
            return _tag;
        }

        /// <summary>
        /// Fills the node's context menu. A plain node offers no actions of its own; presenters add
        /// theirs (rename, properties, delete, update) and may call this first.
        /// </summary>
        public virtual void ShowContextMenu(ContextMenuStrip menu)
        {
        }
    }
}

// The timing page names the configuration classes through the ioConfigHandler namespace
// (ioConfigHandler.IOCModule, .IOCDevice, .IOCNetwork, .IOCGenericTCPInterfaceModule).
namespace qualelia.ioConfigHandler
{
}
