// The pages the I/O explorer's node controls (qualelia/Client/IoManager/IOexplorer_nodes.cs) make, under the names
// they give them: each is the built page of its module kind (the page the window's tree opens for it,
// iomjp.Tree.cs), and the generic module page iomjl for a kind that has no page of its own (as the tree's default).
global using ModuleControlCodesysAnalyzer = qualelia.Client.CodesysAnalyzerModuleControl;
global using CodeSysRequestModuleControl = CodesysRequestModuleControl;
global using QUALELIAMachineVisionModuleControl = qualeliaMachineVisionModuleControl;
global using PaduDModuleControl = iomjl;
global using DPL2BS7ReqDecoderModuleControl = DPL2BS7ReqModuleControl;
global using IoModuleControlIec61850Device = qualelia.IO.CC.SharedGui.Iec61850.iomagd;
global using IoModuleControlIec61850 = qualelia.IO.CC.SharedGui.Iec61850.iomagd;
global using PNBusModuleControl = PNBusControl;
global using PNDeviceModuleControl = iomjl;
global using PNModuleSettingsControl = iomjl;
global using ModuleControlPlusControl = iomjl;
global using LandScanModuleControl = iomjl;
global using ModuleControlTwinCATRequest = TwinCATRequestModuleControl;
global using PviXplorerModuleControl = qualelia.Module.Vdaq.PVIXplorerModuleControl;
global using FobDDebugModuleControl = iomjl;
global using TCNetModuleControl = qualelia.IO.TCPUDP.TCNetRawModuleControl;
global using LogixXplorerModuleControl = qualelia.iomafi;
global using TextSplitterModuleControl = iomfj;
global using TextCreatorModuleControl = qualelia.Client.IoManager.TextCreator.TextCreatorModule;
global using RaytekModuleControl = qualelia.Client.IoManager.RaytekPropertiesControl;
global using ModuleControlDebugDiag = iomjl;
global using SinamicsModuleControl = qualelia.Controls.SinamicsModuleControl;
global using SimotionModuleControl = qualelia.IoManager.Forms.SimotionModuleControl;
global using qualeliaClockModuleControl = qualelia.Modules.qualeliaClockModuleControl;
global using PnTapModuleControl = qualelia.Controls.PnTapModuleControl;
global using PNDiagDeviceControl = iomaha;
global using QPanelModuleControl = iomjl;
global using DpmsBusModuleControl = DpmsBusControl;

using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The globals node of an explorer tree: the configuration it shows (IoConfig, whose Catalog offers the module
    /// types), whether it is locked for modification (then it may be unlocked) and whether its timing may change
    /// (only while it is not locked).
    /// </summary>
    public class IoGlobals
    {
        public IoGlobals(iocagx config)
        {
            IoConfig = config;
        }

        public iocagx IoConfig { get; }

        public bool Locked { get; set; }

        public bool LockedForModification() => Locked;

        public bool CanModifyTiming() => !Locked;
    }

    /// <summary>The module catalog of a configuration: the module types its menus offer (the module type table's offered entries).</summary>
    public class IoModuleCatalog
    {
        public ModuleType[] GetPossibleModuleTypes(LinkType linkType)
        {
            return ((ModuleType[])Enum.GetValues(typeof(ModuleType))).Distinct().Where(t => (bool)iocalf.ioca(t)).ToArray();
        }
    }

    internal static class IoGlobalsCatalog
    {
        extension(iocagx config)
        {
            public IoModuleCatalog Catalog => new IoModuleCatalog();
        }

        // A module as a hardware node of the explorer: the configuration whose modules it lists.
        extension(IoModule module)
        {
            public IoHardwareConfig Config => IoHardwareConfig.Of(module);
        }
    }

    /// <summary>The InX page: the globals of the configuration (its settings in a property grid).</summary>
    internal class InXModuleControl : UserControl
    {
        private readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };

        public InXModuleControl()
        {
            Controls.Add(grid);
        }

        public void Set(IoGlobals globals)
        {
            grid.SelectedObject = globals?.IoConfig;
            grid.Enabled = globals != null && !globals.LockedForModification();
        }
    }

    /// <summary>The e-mail alert page: it hosts the alert's message page (EmailModuleMsgCtrl).</summary>
    internal class EmailAlertControl : UserControl
    {
        public EmailAlertControl()
        {
            Controls.Add(new EmailModuleMsgCtrl { Dock = DockStyle.Fill });
        }
    }

    /// <summary>The PADU-4 module page: the generic module page.</summary>
    internal class Padu4ModuleControl : iomjl
    {
        public Padu4ModuleControl(bool inModel)
        {
        }
    }

    /// <summary>The OPC UA client module page (iomann) for a module type.</summary>
    internal class OpcUaClientModuleControl : iomann
    {
        public OpcUaClientModuleControl(ModuleType type)
        {
        }
    }

    /// <summary>
    /// The explorer's shared context menu entries (the explorer wires their clicks): restart, modify timing, unlock,
    /// edit, import, the tap entries, connect-and-restart; ConvertModule hands a convert request of a bus node's
    /// module on to the explorer (ConvertRequested).
    /// </summary>
    public class ExplorerMenu
    {
        public ToolStripItem m_hs_import = new ToolStripMenuItem(iomf.ioma("Import"));
        public ToolStripItem m_hs_edit = new ToolStripMenuItem(iomf.ioma("Edit"));
        public ToolStripItem m_hs_unlock = new ToolStripMenuItem(iomf.ioma("Unlock"));
        public ToolStripItem m_hs_modifytiming = new ToolStripMenuItem(iomf.ioma("ModifyTiming"));
        public ToolStripItem m_hs_restart = new ToolStripMenuItem(iomf.ioma("Restart"));
        public ToolStripItem m_hs_removetap = new ToolStripMenuItem(iomf.ioma("RemoveTap"));
        public ToolStripItem m_hs_addtap = new ToolStripMenuItem(iomf.ioma("AddTap"));
        public ToolStripMenuItem m_hs_connectrestart = new ToolStripMenuItem(iomf.ioma("ConnectRestart")) { CheckOnClick = true };

        public event Action<ModulePropertyControl, IoHardwareNode> ConvertRequested;

        public void ConvertModule(ModulePropertyControl busNode, IoHardwareNode module)
        {
            ConvertRequested?.Invoke(busNode, module);
        }
    }

    /// <summary>The explorer's options: whether the connect menu entry restarts the acquisition.</summary>
    public class ExplorerOptions
    {
        public bool ConnectMenuShortcutRestart { get; set; }
    }

    public class ExplorerSettings
    {
        public ExplorerOptions Options { get; } = new ExplorerOptions();
    }

    /// <summary>What all explorer trees share: the context menu entries and the settings.</summary>
    public static class IoExplorerGlobals
    {
        public static ExplorerMenu menu { get; } = new ExplorerMenu();

        public static ExplorerSettings settings { get; } = new ExplorerSettings();
    }

    /// <summary>The tool utilities the shared GUI pages (LandScan, text splitter, OPC UA client) use, set once before the first of them is made.</summary>
    public class ToolUtilitiesEx
    {
    }

    public static class SharedGui
    {
        public static ToolUtilitiesEx ToolUtil { get; set; }
    }

    /// <summary>A module type's image in the signal tree images (SignalTreeImageList.List), as ImageProvider gives it.</summary>
    public static class ModuleTypeHelper
    {
        public static int GetImageListIndex(ModuleType type) => qualelia.Utility.ImageProvider.GetImageIndex(type);
    }
}

namespace qualelia.Controls
{
    /// <summary>The explorer's device nodes of the TAP: the details read (by the TAP's address and the device's key), the tree's relayout, a device's selection and unlocking the tree.</summary>
    internal partial class PnTapModuleControl
    {
        public System.Collections.Generic.Dictionary<string, CPNDeviceInfo> DeviceDict => ModuleList;

        public void UpdateLayout() => Update();

        /// <summary>The TAP tree (the page's control named "tree").</summary>
        private Crownwood.DotNetMagic.Controls.TreeControl TapTree => Controls.Find("tree", true).Length > 0 ? Controls.Find("tree", true)[0] as Crownwood.DotNetMagic.Controls.TreeControl : null;

        /// <summary>Selects the device's node in the TAP tree.</summary>
        public void SelectDevice(qualelia.Client.IoManager.PNDiagDeviceNodeControl device)
        {
            var tree = TapTree;
            if (tree == null || tree.Nodes.Count == 0 || device?.Device == null)
                return;
            foreach (Crownwood.DotNetMagic.Controls.Node node in tree.Nodes[0].Nodes)
                if ((node.Tag as LinkPNDevice)?.Link.Key == device.Device.Key)
                {
                    tree.SelectedNode = node;
                    return;
                }
        }

        /// <summary>The TAP tree takes input again.</summary>
        public void Unlock()
        {
            var tree = TapTree;
            if (tree != null)
                tree.Enabled = true;
        }
    }
}
