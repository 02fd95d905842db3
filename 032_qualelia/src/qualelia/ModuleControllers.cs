// The settings pages the module tree's controllers (qualelia/Client/IoManager/ModuleBase.cs) show, under the names
// they give them: each is the built page of its module kind (the page the window's tree opens for it,
// iomjp.Tree.cs), and the generic module page iomjl for a kind that has no page of its own (as the tree's default).
global using CanDeviceUserControl = iomjl;
global using CanModuleUserControl = qualelia.Controls.CanUnitControl;
global using CompactModuleUserControl = qualelia.Controls.CompactModuleControl;
global using DDCSSubModuleUserControl = iomjl;
global using EtherCATDiagUserControl = qualelia.Client.EtherCATDiagModuleControl;
global using EtherCATModuleUserControl = qualelia.Client.EtherCATPanel;
global using PQUDeviceUserControl = qualelia.Client.IoManager.iomgd;
global using PaduSitDeviceUserControl = iomjl;
global using PaduSitSoftModuleUserControl = iomjl;
global using SiLinkSubModuleUserControl = iomjl;
global using TriggerModuleUserControl = qualelia.Controls.TriggerModuleControl;
global using PQUFlickerSubModuleControl = qualelia.Client.IoManager.PaduSitSubModuleControl;
global using PQUDebugSubModuleControl = qualelia.Client.IoManager.PaduSitSubModuleControl;
global using PaduSitCPUSubModuleControl = iomfd;
global using ModbusSubModuleControl = iomjl;
global using DpmsInspectorGlobalControl = iomjl;
global using UniversalCMModuleControl = iomjl;
global using InspectraComputationModuleControl = iomjl;
global using InspectraCycleAIControl = qualelia.Client.InspectraCycleTeachControl;
global using InspectraCycleExpertControl = qualelia.Client.InspectraCycleTeachControl;
global using InspectraExpertModuleControl = iomjl;
global using InspectraFanModuleControl = qualelia.Client.InspectraFanDiagControl;
global using InspectraMCARBarsControl = iomjl;
global using InspectraProcessConditionControl = iomjl;
global using InspectraStatisticsControl = iomjl;
global using InspectraTeachControl = qualelia.Client.InspectraTeachModuleControl;
global using FlexGenericModuleControl = qualelia.Module.Common.Front.FlexGeneric.FlexGenericModuleControl;
global using PQUAggregationSubModuleControl = IOManager.PQUAggregationSubModuleControl;
global using PQUSubModuleControl = IOManager.PQUSubModuleControl;
global using EthercatDeviceControl = qualelia.Plugins.EthercatDeviceControl;
global using EthercatModuleControl = qualelia.Client.IoManager.EthercatModuleControl;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The shared entries of the module tree's context menus (the tree wires their clicks): a new DAQ module, convert
    /// the configuration (to 64 bit), new grip, reset the header descriptions, the group's settings, export and import
    /// a module.
    /// </summary>
    public class ContextMenuLORDEREL
    {
        public static ContextMenuLORDEREL Instance { get; } = new ContextMenuLORDEREL();

        public ToolStripMenuItem NewDaqModuleMenu { get; } = new ToolStripMenuItem(iomf.ioma("NewDaqModule"));
        public ToolStripMenuItem ConvertConfigMenu { get; } = new ToolStripMenuItem(iomf.ioma("ConvertConfig"));
        public ToolStripMenuItem NewGripSubMenu { get; } = new ToolStripMenuItem(iomf.ioma("NewGrip"));
        public ToolStripMenuItem ResetHeaderDescriptionsMenu { get; } = new ToolStripMenuItem(iomf.ioma("ResetHeaderDescriptions"));
        public ToolStripMenuItem GroupSettingsMenu { get; } = new ToolStripMenuItem(iomf.ioma("GroupSettings"));
        public ToolStripMenuItem ExportModuleMenu { get; } = new ToolStripMenuItem(iomf.ioma("ExportModule"));
        public ToolStripMenuItem ImportModuleMenu { get; } = new ToolStripMenuItem(iomf.ioma("ImportModule"));
    }

    /// <summary>The device options of a module as checked entries of its context menu (a click toggles the option).</summary>
    public static class OptionsMenuHelper
    {
        public static void SetOptionsClick(ContextMenuStrip menu, List<string> options, bool isChecked)
        {
            if (options == null)
                return;
            foreach (string option in options)
                menu.Items.Add(new ToolStripMenuItem(option) { CheckOnClick = true, Checked = isChecked });
        }
    }

    /// <summary>A module controller of a group of modules: the group's menu entries (AddCustomMenuItems) above the child types.</summary>
    public class GroupModuleControlBase : ModuleControlBase
    {
        protected readonly bool m_readOnly;

        public GroupModuleControlBase(ModuleBase module, IocGroup group, bool readOnly)
            : base(module, group)
        {
            m_readOnly = readOnly;
        }

        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            if (m_readOnly)
                return;
            base.ContextMenuPopup(menu);
        }
    }

    /// <summary>A PQ condition of a PQU: in long mode its headers have descriptions (reset from the menu), in short mode it takes grips.</summary>
    public class PQArt_Condition
    {
        public bool IsLongMode { get; set; }
    }

    /// <summary>What exports and imports the modules of an Inspectra container.</summary>
    public interface IInspectraModuleHandler
    {
        bool CanExport(InspectraContainer container);
        bool CanImport(InspectraContainer container);
    }

    /// <summary>The module handlers of the Inspectra driver: Find gives the one for a container (null: none).</summary>
    public class InspectraModuleHandlers : List<KeyValuePair<InspectraContainer, IInspectraModuleHandler>>
    {
        public IInspectraModuleHandler Find(InspectraContainer container)
        {
            foreach (var entry in this)
                if (entry.Key == container)
                    return entry.Value;
            return null;
        }
    }

    /// <summary>The driver of an Inspectra device: its module handlers.</summary>
    public class InspectraDriver
    {
        public InspectraModuleHandlers ModuleHandlers { get; } = new InspectraModuleHandlers();
    }

    /// <summary>A generator of the data the Inspectra (FDA) pages show before a measurement has any.</summary>
    public class DefaultDataGenerator
    {
    }

    public class ComputationDataGenerator : DefaultDataGenerator
    {
    }

    public class CycleDataGenerator : DefaultDataGenerator
    {
    }

    public class PQUDataGenerator : DefaultDataGenerator
    {
    }

    // The generators of the Inspectra pages, each set up once (InspectraModuleControlBase.EnableFDA).
    public static class ExpertDataGeneratorComponent { public static DefaultDataGenerator Instance { get; set; } }
    public static class OrbitDataGeneratorComponent { public static DefaultDataGenerator Instance { get; set; } }
    public static class StatisticsDataGeneratorComponent { public static DefaultDataGenerator Instance { get; set; } }
    public static class ComputationDataGeneratorComponent { public static DefaultDataGenerator Instance { get; set; } }
    public static class FanDataGeneratorComponent { public static DefaultDataGenerator Instance { get; set; } }
    public static class CycleDataGeneratorComponent { public static DefaultDataGenerator Instance { get; set; } }
    public static class PQUDataGeneratorComponent { public static DefaultDataGenerator Instance { get; set; } }

    /// <summary>The PQU main module page (the PQU page iomgd): ResetHeaderDescriptions shows the module's settings anew with its based-on information opened.</summary>
    internal class PQUMainSubModuleControl : iomgd
    {
        public void ResetHeaderDescriptions()
        {
            iomc();
        }
    }

    /// <summary>The SiLink module page (the SiLink device page); it has no diagnostics of its own to clear (ClearDiagMenu null).</summary>
    internal class SiLinkModuleUserControl : SiLinkDeviceControl
    {
        public ToolStripMenuItem ClearDiagMenu => null;
    }

    /// <summary>The WAGO flex module page (the generic module page); it has no diagnostics of its own to clear (ClearDiagMenu null).</summary>
    internal class WagoFlexModuleControlUserControl : iomjl
    {
        public ToolStripMenuItem ClearDiagMenu => null;
    }
}

namespace qualelia.Plugins
{
    /// <summary>The I/O manager's main window as the device pages of qualelia.Plugins reach it (ClientControl: the open iomjp).</summary>
    internal static class IOManager
    {
        public static iomjp ClientControl => iomjp.Instance;
    }
}
