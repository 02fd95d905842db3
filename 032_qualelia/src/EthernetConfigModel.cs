// The configuration model the Ethernet configuration dialog (jallaNex/Config/Ethernet/IoConfigDialog.cs) shows, and
// the dialog's own parts that file does not hold, written from its uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;

namespace importwizard { internal static class NamespaceMarker { } }
namespace qualeliaOpcUaClientDriver { internal static class NamespaceMarker { } }
namespace QualeliaOpcUaClientDriverAccess { internal static class NamespaceMarker { } }
namespace qualeliaSnmpLib { internal static class NamespaceMarker { } }
namespace qualeliaCaptureInterface { internal static class NamespaceMarker { } }
namespace draneTor.jallaNexInterop.jallaNex.Util { internal static class NamespaceMarker { } }
namespace qualeliaShared { internal static class NamespaceMarker { } }
namespace qualeliaShared.Gui { internal static class NamespaceMarker { } }
namespace cytaRioServerInterfaces { internal static class NamespaceMarker { } }

namespace jallaNex.Config.Ethernet
{
    /// <summary>Which program the dialog configures: the acquisition server (Pda, with its server settings) or a capture.</summary>
    public enum ConfigVariant
    {
        Pda,
        Capture,
    }

    /// <summary>A board or module is primary or secondary (of a capture).</summary>
    public enum BoardCategory
    {
        Primary,
        Secondary,
    }

    /// <summary>What a module type is: its ModuleType.</summary>
    public class IocModuleDescriptor
    {
        public ModuleType ModuleType { get; set; }
    }

    public class IocBpaDescriptor : IocModuleDescriptor { }
    public class IocCalPciDescriptor : IocModuleDescriptor { }

    /// <summary>A configured object of the tree: its name and the objects below it.</summary>
    public class IocItem
    {
        public string Name { get; set; } = "";
        public List<object> Items { get; } = new List<object>();
        public override string ToString() { return Name; }
    }

    /// <summary>A configured module: its descriptor and category.</summary>
    public class IocModule : IocItem
    {
        public IocModuleDescriptor Descriptor { get; set; } = new IocModuleDescriptor();
        public BoardCategory Category { get; set; }
    }

    public class IocBoard : IocItem
    {
        public BoardCategory Category { get; set; }
    }

    public class IocSubBoard : IocBoard { }
    public class IocEipModule : IocItem { }
    public class IocTabFolder : IocItem { }
    public class IocTabCtrl : IocItem { }
    public class IocTabPage : IocItem { }
    public class PowerLinkTask : IocItem { }
    public class IocDbRemoteServer : IocItem { }

    /// <summary>A setting of the root configuration that is on or off.</summary>
    public class IocEnabledSetting
    {
        public bool Enabled { get; set; }
    }

    public class IocIec61850Setting
    {
        public bool Enable { get; set; }
    }

    /// <summary>The multi-station setting: Mode 0 is off.</summary>
    public class IocMultiStationSetting
    {
        public int Mode { get; set; }
    }

    /// <summary>The root of the configuration: its tab folders, the folder of the items, and the server settings.</summary>
    public class IocRootConfig : IocItem
    {
        public List<IocTabFolder> Folders { get; } = new List<IocTabFolder>();
        public IocTabFolder ItemFolder { get; } = new IocTabFolder();
        public bool OpcEnabled { get; set; }
        public IocEnabledSetting OpcUaServer { get; } = new IocEnabledSetting();
        public IocEnabledSetting SnmpServer { get; } = new IocEnabledSetting();
        public IocIec61850Setting Iec61850Server { get; } = new IocIec61850Setting();
        public IocEnabledSetting RemoteConfig { get; } = new IocEnabledSetting();
        public IocMultiStationSetting MultiStation { get; } = new IocMultiStationSetting();
        /// <summary>The time synchronisation source (0: none).</summary>
        public int TimeSync { get; set; }
        public IocEnabledSetting RemoteServer { get; } = new IocEnabledSetting();
        public IocEnabledSetting StopTolerance { get; } = new IocEnabledSetting();
    }

    public interface IActivator { }
    public interface IEthernetConfig { }
    public interface IImportObserver { }

    /// <summary>The dialog's tree (ClearSelection deselects every node).</summary>
    public class IocConfigTree : TreeControl
    {
        public void ClearSelection()
        {
            DeselectAll();
        }
    }

    /// <summary>
    /// The parts of the Ethernet configuration dialog its file does not hold: the tree (apc) of a configuration
    /// (apr) of a variant (apl), each node carrying its page object (CreateNodeConfig); a selected node shows its
    /// page on the right. Nothing in the I/O manager opens it.
    /// </summary>
    public partial class IoConfigDialog
    {
        readonly IocConfigTree apc = new IocConfigTree { Dock = DockStyle.Left, Width = 260 };
        readonly Panel pagePanel = new Panel { Dock = DockStyle.Fill };
        readonly IocRootConfig apr;
        readonly ConfigVariant apl;

        public IoConfigDialog(IocRootConfig config, ConfigVariant variant)
        {
            apr = config;
            apl = variant;
            Text = LanguageStrings.Get("General");
            ClientSize = new Size(800, 560);
            Controls.Add(pagePanel);
            Controls.Add(apc);
            apc.AfterSelect += (tree, e) => ShowPage(e.Node);
            UpdateSituation();
        }

        void ShowPage(Node node)
        {
            pagePanel.Controls.Clear();
            TreeNodeConfig config = node == null ? null : node.Tag as TreeNodeConfig;
            if (config == null)
                return;
            Control page = config.CreateControl();
            page.Dock = DockStyle.Fill;
            pagePanel.Controls.Add(page);
        }

        /// <summary>Adds the node of an object (at index, or at the end) with the nodes of the objects below it.</summary>
        Node insertModuleNode(IocItem item, int index)
        {
            Node node = MakeNode(item);
            apc.Nodes.Insert(Math.Min(index, apc.Nodes.Count), node);
            return node;
        }

        Node MakeNode(object item)
        {
            Node node = new Node(item.ToString());
            node.Tag = CreateNodeConfig(item);
            IocItem parent = item as IocItem;
            if (parent != null)
                foreach (object child in parent.Items)
                    node.Nodes.Add(MakeNode(child));
            return node;
        }

        /// <summary>A node of a setting that is off is shown grey.</summary>
        static void AddEnabledSymbol(Node node, bool enabled)
        {
            node.ForeColor = enabled ? Color.Empty : SystemColors.GrayText;
        }

        /// <summary>This dialog has no preprocessor manager to open.</summary>
        public bool OpenPreprocessorManager(string name)
        {
            return false;
        }
    }
}
