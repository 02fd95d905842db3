using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    // The configuration objects of the module tree that the module controllers (032's ModuleBase.cs) are made for.

    /// <summary>A DPMS inspector module (its global, bus and slave nodes).</summary>
    public class DpmsInspectorModule : IocBase
    {
    }

    /// <summary>A FOX module (a Fox32 board or its module).</summary>
    public class FOXModuleBase : IocBase
    {
    }

    /// <summary>A link of a FOX module: LorderelComponent is the configuration object of the link (its container is drawn for it).</summary>
    public class FOXLinkModule
    {
        public object LorderelComponent { get; set; }
    }

    /// <summary>An empty slot of a rack: DriverObject is the driver's object of the slot (drawn for it).</summary>
    public class EmptySlotModule
    {
        public object DriverObject { get; set; }
    }

    /// <summary>A container of controllers (each with its links).</summary>
    public class IocContainer : IocBase
    {
        public List<IocController> Controllers { get; } = new List<IocController>();
    }

    /// <summary>A controller of a container: its links.</summary>
    public class IocController : IocBase
    {
        public List<IocBase> Links { get; } = new List<IocBase>();
    }

    /// <summary>A compact device: a container whose first controller's first link stands for its modules.</summary>
    public class IocCompactBase : IocContainer
    {
    }

    /// <summary>A rack; a read-only rack offers no changes.</summary>
    public class IocRack : IocContainer
    {
        public bool IsReadOnly { get; set; }
    }

    /// <summary>A group of modules; Settings.IsCpb: a CPB group.</summary>
    public class IocGroup : IocBase
    {
        public IocGroupSettings Settings { get; } = new IocGroupSettings();
    }

    /// <summary>The settings of a group: IsCpb, the group is a CPB group.</summary>
    public class IocGroupSettings
    {
        public bool IsCpb { get; set; }
    }

    /// <summary>
    /// The EtherCAT controller of a compact device (a WAGO flex coupler): its device options (XML option entries,
    /// the expert ones too when asked) for the options menu.
    /// </summary>
    public class EtherCATLink : IocController
    {
        public List<string> WagoFlexOptions { get; } = new List<string>();

        public List<string> WagoFlexExpertOptions { get; } = new List<string>();

        public List<string> GetWagoFlexXMLOptions(bool expert)
        {
            List<string> options = new List<string>(WagoFlexOptions);
            if (expert)
                options.AddRange(WagoFlexExpertOptions);
            return options;
        }
    }

    /// <summary>The container of an Inspectra module.</summary>
    public class InspectraContainer : IocContainer
    {
    }
}
