namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A node of the I/O explorer's configuration tree (a server, device or module); the explorer's
    /// node controls are built over it and ask it for what it can do through interfaces.
    /// </summary>
    public abstract class IoNode : IocBase
    {
        /// <summary>The module the node stands for: the node itself when it is a module, else null.</summary>
        [System.ComponentModel.Browsable(false)]
        public virtual ModuleBase Module { get { return this as ModuleBase; } }

        /// <summary>The type of the node's module (None for a node that is no module).</summary>
        [System.ComponentModel.Browsable(false)]
        public virtual ModuleType ModuleType { get { return ModuleType.None; } }
    }

    /// <summary>Base of the modules of the configuration tree; the module controls are made for it.</summary>
    public abstract class ModuleBase : IoNode
    {
    }

    /// <summary>The device (interface with its driver) that holds modules.</summary>
    public class IoDevice : IoNode
    {
        /// <summary>The driver object that serves the device.</summary>
        public object Driver { get; set; }

        /// <summary>State of the device's port as the diagnostics last reported it (0: unknown).</summary>
        public int StatusPort { get; set; }
    }

    public enum SubModuleType
    {
        None = 0,
        Subscriber = 1,
    }

    /// <summary>A link of a module in the module trees: the module that owns it and its role.</summary>
    public class CfgLink
    {
        public ModuleBase Module { get; set; }

        public SubModuleType SubModuleType { get; set; }
    }
}
