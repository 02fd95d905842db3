// The node classes the Ethernet configuration dialog (jallaNex/Config/Ethernet/IoConfigDialog.cs) puts in its tree,
// one per module type group, written from its CreateNodeConfig: each keeps the dialog and the configuration object
// and makes the page of its node (a module page shows the module's settings in a property grid).
using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace jallaNex.Config.Ethernet
{
    /// <summary>What a node of the dialog's tree carries (Node.Tag): the dialog, the configuration object and its page.</summary>
    public class TreeNodeConfig
    {
        /// <summary>
        /// Both values are stored as given, with no null check. A node can therefore be built for a
        /// null configuration object, and its settings page then shows an empty property grid.
        /// </summary>
        public TreeNodeConfig(IoConfigDialog dialog, object config)
        {
            // Nothing in these node classes reads Dialog back; it is carried for the code that
            // holds the node.
            Dialog = dialog;
            // Config is the object the page shows. For most nodes it is the object handed in, but
            // several General server nodes pick a sub-object of the root configuration in their
            // own constructor and pass that instead.
            Config = config;
        }

        /// <summary>
        /// Both properties have private setters, so a node keeps its dialog and object for its
        /// whole life; moving it means building a new node.
        /// </summary>
        public IoConfigDialog Dialog { get; private set; }
        public object Config { get; private set; }

        /// <summary>The page of the node: the configuration object's settings.</summary>
        public virtual Control CreateControl()
        {
            // The initializer runs the IocModuleControl constructor first, which has already added
            // the grid, and then sets Config, which goes straight to the grid. Every call returns
            // a new control, so the caller owns it and is responsible for disposing it when the
            // page is replaced.
            return new IocModuleControl { Config = Config };
        }
    }

    /// <summary>A page showing a configuration object's settings in a property grid.</summary>
    public class IocModuleControl : UserControl
    {
        /// <summary>
        /// Fill docking lets the grid take the whole page at any size the dialog gives it. The
        /// hidden toolbar leaves the user no buttons to change the sort order or property tab.
        /// </summary>
        readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

        public IocModuleControl()
        {
            // The grid is added in the constructor, before any Config can be assigned. Setting
            // Config from an object initializer, or right after construction, therefore fills a
            // grid that is already part of the control.
            Controls.Add(grid);
        }

        /// <summary>
        /// Config keeps no field of its own: it reads and writes the grid's SelectedObject, so the
        /// getter returns whatever the grid is showing. The grid writes edits into the properties
        /// of that same object, so the page changes the configuration object in place.
        /// </summary>
        public object Config
        {
            get { return grid.SelectedObject; }
            // Assigning null clears the grid. Assigning another object makes the grid rebuild its
            // rows from that object's properties.
            set { grid.SelectedObject = value; }
        }
    }

    /// <summary>The node of a module.</summary>
    public class ModuleNode : TreeNodeConfig
    {
        /// <summary>
        /// The module is passed to the base as the configuration object and also kept typed, so
        /// Config and Module refer to the same IocModule.
        /// </summary>
        public ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module)
        {
            // Module spares the page-making overrides below a cast from Config when they hand the
            // module to an IocModuleControl page.
            Module = module;
        }

        public IocModule Module { get; private set; }
    }

    /// <summary>A module node whose page is of a given control type (none: the settings page).</summary>
    public class GenericModuleNode : ModuleNode
    {
        /// <summary>
        /// controlType may be null, which CreateControl treats as a request for the plain settings
        /// page. Otherwise it has to be a Control type whose constructor Activator can call.
        /// </summary>
        public GenericModuleNode(IoConfigDialog dialog, IocModule module, Type controlType) : base(dialog, module)
        {
            ControlType = controlType;
        }

        /// <summary>
        /// Both CreateControl overrides read ControlType, null included, on every call, so one node
        /// can make many pages of the same type.
        /// </summary>
        public Type ControlType { get; private set; }

        public override Control CreateControl()
        {
            // With no control type, the node falls back to TreeNodeConfig's page. That page shows
            // Config, the same module object, so the result matches the typed branch for a plain
            // IocModuleControl.
            if (ControlType == null)
                return base.CreateControl();
            // Activator.CreateInstance(Type) calls the public parameterless constructor. A type
            // without one throws MissingMethodException, and a type that isn't a Control throws
            // InvalidCastException at the cast. Example: typeof(Type162Control) gives a new
            // Type162Control whose grid is still empty at this point.
            Control control = (Control)Activator.CreateInstance(ControlType);
            // The as test lets ControlType be any Control. Only IocModuleControl and its
            // subclasses get the module; other controls come back without it, and must find their
            // data some other way.
            IocModuleControl page = control as IocModuleControl;
            if (page != null)
                page.Config = Module;
            // As with the base page, a fresh control comes back on each call and belongs to the
            // caller.
            return control;
        }
    }

    /// <summary>A module node of a controller module.</summary>
    public class ControlModuleNode : GenericModuleNode
    {
        /// <summary>
        /// This class adds no members and takes its page from GenericModuleNode. It differs only by
        /// its class, which code holding the node can test.
        /// </summary>
        public ControlModuleNode(IoConfigDialog dialog, IocModule module, Type controlType) : base(dialog, module, controlType) { }
    }

    /// <summary>A module node whose page control is made with arguments.</summary>
    public class ParameterizedModuleNode : GenericModuleNode
    {
        /// <summary>
        /// The arguments array is stored as is, not copied, so later changes to it show up in pages
        /// made afterwards.
        /// </summary>
        public ParameterizedModuleNode(IoConfigDialog dialog, IocModule module, Type controlType, object[] arguments) : base(dialog, module, controlType)
        {
            Arguments = arguments;
        }

        public object[] Arguments { get; private set; }

        /// <summary>
        /// Unlike the GenericModuleNode override, this one has no fallback for a null ControlType,
        /// so this node needs a control type. Activator.CreateInstance throws ArgumentNullException
        /// for a null type.
        /// </summary>
        public override Control CreateControl()
        {
            // CreateInstance(Type, object[]) picks the public constructor whose parameters match
            // the argument types. A null or empty Arguments selects the parameterless constructor,
            // and no match throws MissingMethodException. Example: Arguments { module, true }
            // needs a constructor taking an IocModule-compatible parameter and a bool.
            Control control = (Control)Activator.CreateInstance(ControlType, Arguments);
            IocModuleControl page = control as IocModuleControl;
            // The module is set after construction. On an IocModuleControl page it replaces any
            // object the constructor may already have put in the grid.
            if (page != null)
                page.Config = Module;
            return control;
        }
    }

    /// <summary>
    /// BpaModuleNode and CalPciModuleNode add nothing to ModuleNode. Their page is the module's
    /// settings grid, and only their class tells them apart.
    /// </summary>
    public class BpaModuleNode : ModuleNode { public BpaModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class CalPciModuleNode : ModuleNode { public CalPciModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    /// <summary>
    /// EipModuleNode derives from TreeNodeConfig, not ModuleNode. It has no Module property, code
    /// matching on ModuleNode does not see it, and its IocEipModule is reachable only through
    /// Config.
    /// </summary>
    public class EipModuleNode : TreeNodeConfig { public EipModuleNode(IoConfigDialog dialog, IocEipModule module) : base(dialog, module) { } }
    /// <summary>
    /// BoardNode and SecondaryBoardNode take the same IocBoard type and show the same settings
    /// page. Only the node class tells a secondary board from a primary one.
    /// </summary>
    public class BoardNode : TreeNodeConfig { public BoardNode(IoConfigDialog dialog, IocBoard board) : base(dialog, board) { } }
    public class SecondaryBoardNode : TreeNodeConfig { public SecondaryBoardNode(IoConfigDialog dialog, IocBoard board) : base(dialog, board) { } }
    /// <summary>
    /// The root node shows the whole IocRootConfig in one grid. Several General nodes below show
    /// this same object or parts of it, so an edit on one page is seen on the others.
    /// </summary>
    public class RootConfigNode : TreeNodeConfig { public RootConfigNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config) { } }
    public class TabCtrlNode : TreeNodeConfig { public TabCtrlNode(IoConfigDialog dialog, IocTabCtrl tabCtrl) : base(dialog, tabCtrl) { } }
    public class TabPageNode : TreeNodeConfig { public TabPageNode(IoConfigDialog dialog, IocTabPage page) : base(dialog, page) { } }
    /// <summary>
    /// CpbGroupNode takes an IocGroup, the same type GroupNode takes, but it carries no category.
    /// </summary>
    public class CpbGroupNode : TreeNodeConfig { public CpbGroupNode(IoConfigDialog dialog, IocGroup group) : base(dialog, group) { } }
    public class XPactConfigNode : TreeNodeConfig { public XPactConfigNode(IoConfigDialog dialog, CXPactConfiguration config) : base(dialog, config) { } }
    public class PowerLinkTaskNode : TreeNodeConfig { public PowerLinkTaskNode(IoConfigDialog dialog, PowerLinkTask task) : base(dialog, task) { } }
    public class DbRemoteServerNode : TreeNodeConfig { public DbRemoteServerNode(IoConfigDialog dialog, IocDbRemoteServer server) : base(dialog, server) { } }
    /// <summary>
    /// RemoteConfigNode's object is an IocEnabledSetting. Its page is that setting's grid, with
    /// whatever properties that type exposes.
    /// </summary>
    public class RemoteConfigNode : TreeNodeConfig { public RemoteConfigNode(IoConfigDialog dialog, IocEnabledSetting remoteConfig) : base(dialog, remoteConfig) { } }

    /// <summary>The node of a tab folder; in the capture variant its modules are secondary.</summary>
    public class TabFolderNode : TreeNodeConfig
    {
        /// <summary>
        /// capture is only stored here. The node's page is the folder's settings whatever its
        /// value.
        /// </summary>
        public TabFolderNode(IoConfigDialog dialog, IocTabFolder folder, bool capture) : base(dialog, folder)
        {
            Capture = capture;
        }

        public bool Capture { get; private set; }
    }

    /// <summary>The node of a group of modules of a category (primary, or secondary in the capture variant).</summary>
    public class GroupNode : TreeNodeConfig
    {
        /// <summary>
        /// The category is stored beside the group. The page shows the group's settings and does
        /// not depend on the category.
        /// </summary>
        public GroupNode(IoConfigDialog dialog, IocGroup group, BoardCategory category) : base(dialog, group)
        {
            Category = category;
        }

        public BoardCategory Category { get; private set; }
    }

    /// <summary>The server settings nodes under General; each page shows the part of the root configuration it names.</summary>
    public class OpcServerNode : TreeNodeConfig { public OpcServerNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config) { } }
    /// <summary>
    /// The argument config.OpcUaServer is evaluated before the base constructor runs, so a null
    /// config throws NullReferenceException here. A null OpcUaServer gives a node whose page is an
    /// empty grid.
    /// </summary>
    public class OpcUaServerNode : TreeNodeConfig { public OpcUaServerNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config.OpcUaServer) { } }
    /// <summary>
    /// This node follows the same pattern with SnmpServer. Like the nodes below that pass
    /// Iec61850Server, MultiStation and StopTolerance, it shows only that sub-object rather than
    /// the whole root configuration.
    /// </summary>
    public class SnmpServerNode : TreeNodeConfig { public SnmpServerNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config.SnmpServer) { } }
    public class Iec61850ServerNode : TreeNodeConfig { public Iec61850ServerNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config.Iec61850Server) { } }
    public class MultiStationNode : TreeNodeConfig { public MultiStationNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config.MultiStation) { } }
    /// <summary>
    /// AddressbooksNode, TimeSyncNode, KnowhowProtectionNode and CertificatesNode pass the whole
    /// root configuration as Config. The default page CreateControl gives them is therefore the
    /// full root grid, the same as RootConfigNode's.
    /// </summary>
    public class AddressbooksNode : TreeNodeConfig { public AddressbooksNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config) { } }
    public class TimeSyncNode : TreeNodeConfig { public TimeSyncNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config) { } }
    public class KnowhowProtectionNode : TreeNodeConfig { public KnowhowProtectionNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config) { } }
    /// <summary>
    /// StopPreventionNode shows config.StopTolerance. As with the server nodes, a null config
    /// throws when the argument is evaluated.
    /// </summary>
    public class StopPreventionNode : TreeNodeConfig { public StopPreventionNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config.StopTolerance) { } }
    public class CertificatesNode : TreeNodeConfig { public CertificatesNode(IoConfigDialog dialog, IocRootConfig config) : base(dialog, config) { } }

    // The module nodes of the module type groups (named after the first type of each group).
    public class Type0ModuleNode : ModuleNode { public Type0ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    /// <summary>
    /// Like the other TypeNModuleNode classes here, this one adds no members. Its page is
    /// TreeNodeConfig's settings grid on the module, and the class alone marks which module type
    /// group the node belongs to.
    /// </summary>
    public class Type1ModuleNode : ModuleNode { public Type1ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type5ModuleNode : ModuleNode { public Type5ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type6ModuleNode : ModuleNode { public Type6ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type16ModuleNode : ModuleNode { public Type16ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type17ModuleNode : ModuleNode { public Type17ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type20ModuleNode : ModuleNode { public Type20ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type24ModuleNode : ModuleNode { public Type24ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type30ModuleNode : ModuleNode { public Type30ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type31ModuleNode : ModuleNode { public Type31ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type36ModuleNode : ModuleNode { public Type36ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type37ModuleNode : ModuleNode { public Type37ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type38ModuleNode : ModuleNode { public Type38ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type46ModuleNode : ModuleNode { public Type46ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type47ModuleNode : ModuleNode { public Type47ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type48ModuleNode : ModuleNode { public Type48ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type50ModuleNode : ModuleNode { public Type50ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type52ModuleNode : ModuleNode { public Type52ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type53ModuleNode : ModuleNode { public Type53ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type56ModuleNode : ModuleNode { public Type56ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type65ModuleNode : ModuleNode { public Type65ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type69ModuleNode : ModuleNode { public Type69ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type71ModuleNode : ModuleNode { public Type71ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type72ModuleNode : ModuleNode { public Type72ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type73ModuleNode : ModuleNode { public Type73ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type76ModuleNode : ModuleNode { public Type76ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type77ModuleNode : ModuleNode { public Type77ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type79ModuleNode : ModuleNode { public Type79ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type82ModuleNode : ModuleNode { public Type82ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type84ModuleNode : ModuleNode { public Type84ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type85ModuleNode : ModuleNode { public Type85ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type86ModuleNode : ModuleNode { public Type86ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type87ModuleNode : ModuleNode { public Type87ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type88ModuleNode : ModuleNode { public Type88ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type90ModuleNode : ModuleNode { public Type90ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    /// <summary>
    /// These classes differ only by name. Two nodes of different groups that hold the same
    /// IocModule show identical pages and edit the same object.
    /// </summary>
    public class Type96ModuleNode : ModuleNode { public Type96ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type98ModuleNode : ModuleNode { public Type98ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type105ModuleNode : ModuleNode { public Type105ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type108ModuleNode : ModuleNode { public Type108ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type112ModuleNode : ModuleNode { public Type112ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type113ModuleNode : ModuleNode { public Type113ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type115ModuleNode : ModuleNode { public Type115ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type117ModuleNode : ModuleNode { public Type117ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type118ModuleNode : ModuleNode { public Type118ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type119ModuleNode : ModuleNode { public Type119ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type129ModuleNode : ModuleNode { public Type129ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type130ModuleNode : ModuleNode { public Type130ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type132ModuleNode : ModuleNode { public Type132ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type133ModuleNode : ModuleNode { public Type133ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type135ModuleNode : ModuleNode { public Type135ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type136ModuleNode : ModuleNode { public Type136ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type139ModuleNode : ModuleNode { public Type139ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type144ModuleNode : ModuleNode { public Type144ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type146ModuleNode : ModuleNode { public Type146ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type152ModuleNode : ModuleNode { public Type152ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type156ModuleNode : ModuleNode { public Type156ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type157ModuleNode : ModuleNode { public Type157ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type160ModuleNode : ModuleNode { public Type160ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type163ModuleNode : ModuleNode { public Type163ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type170ModuleNode : ModuleNode { public Type170ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type175ModuleNode : ModuleNode { public Type175ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type177ModuleNode : ModuleNode { public Type177ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type181ModuleNode : ModuleNode { public Type181ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type182ModuleNode : ModuleNode { public Type182ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type186ModuleNode : ModuleNode { public Type186ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type190ModuleNode : ModuleNode { public Type190ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type191ModuleNode : ModuleNode { public Type191ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type194ModuleNode : ModuleNode { public Type194ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type204ModuleNode : ModuleNode { public Type204ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type208ModuleNode : ModuleNode { public Type208ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type209ModuleNode : ModuleNode { public Type209ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type214ModuleNode : ModuleNode { public Type214ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type217ModuleNode : ModuleNode { public Type217ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type224ModuleNode : ModuleNode { public Type224ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type225ModuleNode : ModuleNode { public Type225ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type226ModuleNode : ModuleNode { public Type226ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type228ModuleNode : ModuleNode { public Type228ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type229ModuleNode : ModuleNode { public Type229ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type230ModuleNode : ModuleNode { public Type230ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type231ModuleNode : ModuleNode { public Type231ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type232ModuleNode : ModuleNode { public Type232ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type233ModuleNode : ModuleNode { public Type233ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type234ModuleNode : ModuleNode { public Type234ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type236ModuleNode : ModuleNode { public Type236ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type238ModuleNode : ModuleNode { public Type238ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    /// <summary>
    /// A new group of this form needs a constructor that passes both dialog and module on to
    /// ModuleNode. That is what sets Config and Module to the same object.
    /// </summary>
    public class Type239ModuleNode : ModuleNode { public Type239ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type243ModuleNode : ModuleNode { public Type243ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type244ModuleNode : ModuleNode { public Type244ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type245ModuleNode : ModuleNode { public Type245ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type246ModuleNode : ModuleNode { public Type246ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type251ModuleNode : ModuleNode { public Type251ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type252ModuleNode : ModuleNode { public Type252ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type253ModuleNode : ModuleNode { public Type253ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type254ModuleNode : ModuleNode { public Type254ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type256ModuleNode : ModuleNode { public Type256ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type258ModuleNode : ModuleNode { public Type258ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type262ModuleNode : ModuleNode { public Type262ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type263ModuleNode : ModuleNode { public Type263ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type266ModuleNode : ModuleNode { public Type266ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type270ModuleNode : ModuleNode { public Type270ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type273ModuleNode : ModuleNode { public Type273ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type274ModuleNode : ModuleNode { public Type274ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type275ModuleNode : ModuleNode { public Type275ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type276ModuleNode : ModuleNode { public Type276ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type277ModuleNode : ModuleNode { public Type277ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type278ModuleNode : ModuleNode { public Type278ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type279ModuleNode : ModuleNode { public Type279ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type282ModuleNode : ModuleNode { public Type282ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type285ModuleNode : ModuleNode { public Type285ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type286ModuleNode : ModuleNode { public Type286ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type290ModuleNode : ModuleNode { public Type290ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type294ModuleNode : ModuleNode { public Type294ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type295ModuleNode : ModuleNode { public Type295ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type296ModuleNode : ModuleNode { public Type296ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type297ModuleNode : ModuleNode { public Type297ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type303ModuleNode : ModuleNode { public Type303ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type304ModuleNode : ModuleNode { public Type304ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type305ModuleNode : ModuleNode { public Type305ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type306ModuleNode : ModuleNode { public Type306ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type308ModuleNode : ModuleNode { public Type308ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type312ModuleNode : ModuleNode { public Type312ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type314ModuleNode : ModuleNode { public Type314ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type325ModuleNode : ModuleNode { public Type325ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type327ModuleNode : ModuleNode { public Type327ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type330ModuleNode : ModuleNode { public Type330ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type331ModuleNode : ModuleNode { public Type331ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type332ModuleNode : ModuleNode { public Type332ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type336ModuleNode : ModuleNode { public Type336ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type339ModuleNode : ModuleNode { public Type339ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type342ModuleNode : ModuleNode { public Type342ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type343ModuleNode : ModuleNode { public Type343ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type344ModuleNode : ModuleNode { public Type344ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type347ModuleNode : ModuleNode { public Type347ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type355ModuleNode : ModuleNode { public Type355ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type356ModuleNode : ModuleNode { public Type356ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type361ModuleNode : ModuleNode { public Type361ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type362ModuleNode : ModuleNode { public Type362ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type368ModuleNode : ModuleNode { public Type368ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    public class Type369ModuleNode : ModuleNode { public Type369ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }
    /// <summary>
    /// Code that needs the module from any of these nodes can read Module through ModuleNode rather
    /// than casting Config.
    /// </summary>
    public class Type373ModuleNode : ModuleNode { public Type373ModuleNode(IoConfigDialog dialog, IocModule module) : base(dialog, module) { } }

    // The module pages the generic module nodes are given for their module types: the module's settings page.
    public class Type162Control : IocModuleControl { }
    /// <summary>
    /// These page types add nothing to IocModuleControl and keep its public parameterless
    /// constructor, which Activator.CreateInstance(Type) in GenericModuleNode needs. As
    /// IocModuleControl subclasses, they pass the as test and are given the module as Config.
    /// </summary>
    public class Type180Control : IocModuleControl { }
    public class Type271Control : IocModuleControl { }
    public class Type292Control : IocModuleControl { }
    public class Type338Control : IocModuleControl { }
    public class Type340Control : IocModuleControl { }
    public class Type345Control : IocModuleControl { }
    public class Type346Control : IocModuleControl { }
    /// <summary>
    /// Since they have only the parameterless constructor, these types suit ParameterizedModuleNode
    /// only when its Arguments is null or empty; any other arguments find no matching constructor.
    /// </summary>
    public class Type353Control : IocModuleControl { }
    public class Type358Control : IocModuleControl { }
    public class Type359Control : IocModuleControl { }
    public class Type360Control : IocModuleControl { }
    public class Type364Control : IocModuleControl { }
    public class Type365Control : IocModuleControl { }
    public class Type366Control : IocModuleControl { }
    public class Type372Control : IocModuleControl { }
    /// <summary>
    /// Each of these types shows the module in the same docked property grid. The type chosen for a
    /// module changes the page's class, not its contents.
    /// </summary>
    public class Type378Control : IocModuleControl { }
}
