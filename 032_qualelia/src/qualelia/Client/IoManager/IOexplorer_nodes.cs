using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    class InXNodeControl : ModulePropertyControl
    {
        public InXNodeControl(IoExplorerTreeView tree, IoGlobals data) : base(tree, data) { }
        /// <summary>
        /// Panels are cached in SharedObjects.Cache under a fixed key, so every node of this kind
        /// shares one instance. Set loads this node's data into it on each request.
        /// </summary>
        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["InXNodeControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new InXModuleControl();
                SharedObjects.Cache["InXNodeControl"] = ctrl;
            }

            (ctrl as InXModuleControl).Set(_moduletreenode as IoGlobals);
            return ctrl;
        }

        /// <summary>
        /// Offers the module types that the catalog allows on InX links, and then places the InX
        /// actions at the top of the menu.
        /// </summary>
        public override void notifyselect(ContextMenuStrip context)
        {
            _ = IoExplorerGlobals.menu;
            if (_moduletreenode is IoGlobals globals)
            {
                ModuleType[] list = globals.IoConfig.Catalog.GetPossibleModuleTypes(LinkType.InX);
                base.notifyselect(list, context, true);
                createInxMenu(context);
            }
        }

        /// <summary>
        /// Each Insert(0) pushes the earlier entries down, so the final order is the reverse of the
        /// code. That order is restart, modify timing, unlock, edit, import, then the separator
        /// above the base entries.
        /// </summary>
        protected void createInxMenu(ContextMenuStrip context)
        {
            if (_moduletreenode is IoGlobals globals)
            {
                context.Items.Insert(0, new ToolStripSeparator());
                if (IoExplorerGlobals.menu.m_hs_import is ToolStripMenuItem item1)
                {
                    context.Items.Insert(0, item1);
                }
                if (IoExplorerGlobals.menu.m_hs_edit is ToolStripMenuItem item2)
                {
                    context.Items.Insert(0, item2);
                }
                // Unlock is offered only while the configuration is locked, and modify timing is
                // offered only when timing can be changed.
                if (globals.LockedForModification() && IoExplorerGlobals.menu.m_hs_unlock is ToolStripMenuItem item3)
                {
                    context.Items.Insert(0, item3);
                }
                if (globals.CanModifyTiming() && IoExplorerGlobals.menu.m_hs_modifytiming is ToolStripMenuItem item4)
                {
                    context.Items.Insert(0, item4);
                }
                if (IoExplorerGlobals.menu.m_hs_restart is ToolStripMenuItem item5)
                {
                    context.Items.Insert(0, item5);
                }
            }
        }
    }

    class Padu4NodeControl : FolderNodeControl
    {
        public Padu4NodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["Padu4ModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new Padu4ModuleControl(true);
                SharedObjects.Cache["Padu4ModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class UcoNodeControl : ServerNodeControl
    {
        public UcoNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["UcoModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new UcoModuleControl();
                SharedObjects.Cache["UcoModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class EmailNodeControl : FolderNodeControl
    {
        public EmailNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["EmailModuleCtrl"] as Control;
            if (ctrl == null)
            {
                ctrl = new EmailAlertControl();
                SharedObjects.Cache["EmailModuleCtrl"] = ctrl;
            }

            return ctrl;
        }
    }

    class QPanelNodeControl : FolderNodeControl
    {
        public QPanelNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["QPanelModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new QPanelModuleControl();
                SharedObjects.Cache["QPanelModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class DPMSbusNodeControl : ModulePropertyControl, IIsModuleBrowseable
    {
        public IoOptionNode myHardware;
        public int myBus;
        public LinkType modtype;
        /// <summary>
        /// Links index 1 is used only for the DPMStuNr link type, and all other types map to index
        /// 0.
        /// </summary>
        public DPMSbusNodeControl(IoExplorerTreeView tree, int bus, LinkType type, IoOptionNode parent) :
    base(tree, ((IoHardwareNode)parent).Links[type == LinkType.DPMStuNr ? 1 : 0]) { myHardware = parent; myBus = bus; modtype = type; }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["DpmsBusControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new DpmsBusModuleControl();
                SharedObjects.Cache["DpmsBusControl"] = ctrl;
            }

            return ctrl;
        }

        public override object Key { get { return this; } }
        public override object Value { get { return myBus; } }
        public override bool CanChangeMainModule { get { return false; } }
        /// <summary>
        /// Returns false while the hardware is locked, and also when the parent link does not
        /// support browsing.
        /// </summary>
        public bool Browse(IoNode config, ref string IP) // the DPM bus holds no IP address itself - letting parent browse
        {
            if (((IoHardwareNode)myHardware).Locked)
                return false;
            IIsModuleBrowseable target = ((IoHardwareNode)myHardware).GetItem(modtype, 0) as IIsModuleBrowseable;
            return target != null ? target.Browse(config, ref IP) : false;
        }

        public ModuleType[] GetPossibleModuleTypes()
        {
            IIsModuleBrowseable target = ((IoHardwareNode)myHardware).GetItem(modtype, 0) as IIsModuleBrowseable;
            return target != null ? target.GetPossibleModuleTypes() : null;
        }

        /// <summary>
        /// Only DP modules are accepted. The parent link assigns an adapter only if the module has
        /// none, and the bus number is set afterwards in either case.
        /// </summary>
        public bool SetNetworkAdapter(IoNode config)
        {
            IoDpModule module = config.Module as IoDpModule;
            if (module == null)
                return false;
            if (module.NetworkAdapter == null)
                ((IIsModuleBrowseable)((IoHardwareNode)myHardware).GetItem(modtype, 0)).SetNetworkAdapter(config);
            module.BusNr = myBus;
            return true;
        }

        public bool RemoveNetworkAdapter(IoNode config)
        {
            // The cast fails when the parent link does not implement IIsModuleBrowseable, instead
            // of returning false.
            return ((IIsModuleBrowseable)((IoHardwareNode)myHardware).GetItem(modtype, 0)).RemoveNetworkAdapter(config);
        }

        /// <summary>
        /// Read-only hardware gets no context menu entries at all. Otherwise the menu holds the add
        /// entries, then a convert submenu for any convertible modules in the configuration, and
        /// then the tap entries.
        /// </summary>
        public override void notifyselect(ContextMenuStrip context)
        {
            if (((IoHardwareNode)myHardware).IsReadOnly)
                return;
            ModuleType[] list = GetPossibleModuleTypes();
            base.notifyselect(list, context, true);
            List<IoHardwareNode> entries = new List<IoHardwareNode>();
            // Only the listed module types are offered as conversion targets. The convert submenu
            // is added only when at least one of them exists in the configuration.
            foreach (IoHardwareNode node in ((IoHardwareNode)myHardware).Config.Modules)
            {
                switch (node.Type)
                {
                    case (ModuleType)26:
                    case (ModuleType)27:
                    case (ModuleType)28:
                    case (ModuleType)29:
                    case (ModuleType)30:
                    case (ModuleType)43:
                    case (ModuleType)44:
                    case (ModuleType)45:
                    case (ModuleType)89:
                        entries.Add(node);
                        break;
                }
            }
            if (entries.Count > 0) // found at least one
            {
                ToolStripMenuItem submenu = new ToolStripMenuItem(ResourceHelper.GetString("ConvertModule"));
                foreach (IoHardwareNode node in entries)
                {
                    ToolStripMenuItem menu2 = new ToolStripMenuItem(string.Format("{0} ({1})", node.Name, node.ModuleNr),
                        SignalTreeImageList.List.Images[ModuleTypeHelper.GetImageListIndex(node.Type)], new EventHandler(contextConvert));
                    // The target node travels in Tag so that contextConvert knows which module to
                    // convert.
                    menu2.Tag = node;
                    submenu.DropDownItems.Add(menu2);
                }
                context.Items.Add(submenu);
            }

            // Tap entries are never offered in redundancy mode. "Remove" appears only when a tap
            // already sits on this bus, and "add" appears whenever any tap exists.
            if (!myHardware.RedundancyMode)
            {
                // optionally remove/add tap module
                foreach(IoDpModule node in myHardware.DpiBusTaps)
                    if (node.BusNr == this.myBus)
                    {
                        context.Items.Add(IoExplorerGlobals.menu.m_hs_removetap);
                        break;
                    }

                if (myHardware.DpiBusTaps.Count > 0)
                    context.Items.Add(IoExplorerGlobals.menu.m_hs_addtap);
            }
        }

        private void contextConvert(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem item))
                return;
            IoExplorerGlobals.menu.ConvertModule(this, item.Tag as IoHardwareNode);
        }
    }

    class CodesysAnalyzerNodeControl : FolderNodeControl
    {
        public CodesysAnalyzerNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["CodesysAnalyzerModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new ModuleControlCodesysAnalyzer();
                SharedObjects.Cache["CodesysAnalyzerModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class CodesysRequestNodeControl : FolderNodeControl
    {
        public CodesysRequestNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["CodesysRequestModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new CodeSysRequestModuleControl();
                SharedObjects.Cache["CodesysRequestModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class QualeliaMachineVisionInputNodeControl : FolderNodeControl
    {
        public QualeliaMachineVisionInputNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }
        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["qualeliaMachineVisionInputModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new QUALELIAMachineVisionModuleControl(false);
                SharedObjects.Cache["qualeliaMachineVisionInputModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class QualeliaMachineVisionOutputNodeControl : FolderNodeControl
    {
        public QualeliaMachineVisionOutputNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }
        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["qualeliaMachineVisionOutputModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new QUALELIAMachineVisionModuleControl(true);
                SharedObjects.Cache["qualeliaMachineVisionOutputModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class PaduDNodeControl : FolderNodeControl
    {
        public PaduDNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["PaduDModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new PaduDModuleControl();
                SharedObjects.Cache["PaduDModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class ProfinetSlaveRequestNodeControl : FolderNodeControl
    {
        public ProfinetSlaveRequestNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        /// <summary>
        /// Decoder modules and plain request modules get separate cached panels.
        /// </summary>
        public override Control GetPropertyControl()
        {

            if (_module is IoModuleProfinetRequestDecoder)
            {
                Control ctrl = SharedObjects.Cache["DPL2BS7ReqDecoderModuleControl"] as Control;
                if (ctrl == null)
                {
                    ctrl = new DPL2BS7ReqDecoderModuleControl();
                    SharedObjects.Cache["DPL2BS7ReqDecoderModuleControl"] = ctrl;
                }
                return ctrl;
            }
            else
            {
                Control ctrl = SharedObjects.Cache["DPL2BS7ReqModuleControl"] as Control;
                if (ctrl == null)
                {
                    ctrl = new DPL2BS7ReqModuleControl();
                    SharedObjects.Cache["DPL2BS7ReqModuleControl"] = ctrl;
                }
                return ctrl;
            }
        }

    }

    class qualeliaClockNodeControl : FolderNodeControl
    {
        public qualeliaClockNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["qualeliaClockModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new qualeliaClockModuleControl();
                SharedObjects.Cache["qualeliaClockModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class SigmatekNodeControl : FolderNodeControl
    {
        public SigmatekNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["SigmatekModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new SigmatekModuleControl();
                SharedObjects.Cache["SigmatekModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class Iec61850DeviceControl : FolderNodeControl
    {
        public Iec61850DeviceControl(IoExplorerTreeView tree, IoNode data) :
             base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["Iec61850DeviceControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new IoModuleControlIec61850Device();
                SharedObjects.Cache["Iec61850DeviceControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class Iec61850ModuleControl : FolderNodeControl
    {
        public Iec61850ModuleControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["Iec61850ModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new IoModuleControlIec61850();
                SharedObjects.Cache["Iec61850ModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

#if COPY // copy of 032_qualelia/src/qualelia/Client/IoManager/IepeModuleControl.cs
    class IepeModuleControl : ServerNodeControl
    {
        public IepeModuleControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["IepeModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new ModuleControlSoundmaster();
                SharedObjects.Cache["IepeModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }
#endif

    class PNBusNodeControl : ModulePropertyControl, IIsModuleBrowseable
    {
        public PNHardwareNode myHardware;
        public int myBus;
        public LinkType modtype;
        /// <summary>
        /// Links index 1 is used only for DPMStuNr, and every other link type maps to index 0.
        /// </summary>
        public PNBusNodeControl(IoExplorerTreeView tree, int bus, LinkType type, PNHardwareNode parent) :
    base(tree, ((IoHardwareNode)parent).Links[type == LinkType.DPMStuNr ? 1 : 0]) { myHardware = parent; myBus = bus; modtype = type; }

        public override Control GetPropertyControl()
        {
            // Bus 2 shows the tap settings panel, and every other bus number shares the ordinary
            // PN bus panel.
            if (myBus == 2)
            {
                Control ctrl1 = SharedObjects.Cache["PNTapControl"] as Control;
                if (ctrl1 == null)
                {
                    ctrl1 = new PnTapModuleControl();
                    SharedObjects.Cache["PNTapControl"] = ctrl1;
                }

                return ctrl1;
            }

            Control ctrl = SharedObjects.Cache["PNBusControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new PNBusModuleControl();
                SharedObjects.Cache["PNBusControl"] = ctrl;
            }

            return ctrl;
        }

        public override object Key { get { return this; } }
        public override object Value { get { return myBus; } }
        /// <summary>
        /// Accepts a module only when the parent hardware is unlocked and the module's type is in
        /// this bus's filtered list. Unlike the DPM bus, it never delegates browsing, and the IP is
        /// left unchanged.
        /// </summary>
        public bool Browse(IoNode config, ref string IP)
        {
            if (((IoHardwareNode)myHardware).Locked)
                return false;
            ModuleType[] reqTypes = GetPossibleModuleTypes();
            if (reqTypes == null)
                return false;
            foreach (ModuleType type in reqTypes)
                if (type == config.ModuleType)
                    return true;
            return false;
        }
        /// <summary>
        /// Starts from the parent link's module types and removes a different set for the tap bus
        /// (2) than for the other buses. It returns null when the parent link cannot browse, and
        /// callers must handle that. List.Remove ignores types that are not present.
        /// </summary>
        public ModuleType[] GetPossibleModuleTypes()
        {
            IIsModuleBrowseable target = ((IoHardwareNode)myHardware).GetItem(modtype, 0) as IIsModuleBrowseable;
            if (target != null)
            {
                List<ModuleType> mods = new List<ModuleType>(target.GetPossibleModuleTypes());
                if(myBus == 2)
                {
                    mods.Remove((ModuleType)254);
                    mods.Remove((ModuleType)345);
                    mods.Remove((ModuleType)261);
                    mods.Remove((ModuleType)262);
                    mods.Remove((ModuleType)187);
                }
                else
                {
                    mods.Remove((ModuleType)288);
                    mods.Remove((ModuleType)346);
                    mods.Remove((ModuleType)289);
                    mods.Remove((ModuleType)328);
                    mods.Remove((ModuleType)370);
                    mods.Remove((ModuleType)371);
                }
                return mods.ToArray();
            }
            return null;
        }

        /// <summary>
        /// BusNr is set before the parent link assigns the adapter, so the parent already sees the
        /// bus number. An adapter that is already set is kept. Returns false only for modules that
        /// are not PN modules.
        /// </summary>
        public bool SetNetworkAdapter(IoNode config)
        {
            IoPnModule module = config.Module as IoPnModule;
            if (module == null)
                return false;
            module.BusNr = myBus;
            if (module.NetworkAdapter == null)
                ((IIsModuleBrowseable)((IoHardwareNode)myHardware).GetItem(modtype, 0)).SetNetworkAdapter(config);
            return true;
        }

        public bool RemoveNetworkAdapter(IoNode config)
        {
            return ((IIsModuleBrowseable)((IoHardwareNode)myHardware).GetItem(modtype, 0)).RemoveNetworkAdapter(config);
        }

        public override void notifyselect(ContextMenuStrip context)
        {
            if (((IoHardwareNode)myHardware).IsReadOnly)
                return;
            ModuleType[] list = GetPossibleModuleTypes();
            base.notifyselect(list, context, true);
        }
    }

    class PNDeviceControl : FolderNodeControl
    {
        public PNDeviceControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["PNDeviceControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new PNDeviceModuleControl();
                SharedObjects.Cache["PNDeviceControl"] = ctrl;
            }
            return ctrl;
        }
    }

    class PNModuleControl : FolderNodeControl
    {
        public PNModuleControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["PNModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new PNModuleSettingsControl();
                SharedObjects.Cache["PNModuleControl"] = ctrl;
            }
            return ctrl;
        }
    }

    class PlusControlNodeControl : FolderNodeControl
    {
        public PlusControlNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["PlusControlModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new ModuleControlPlusControl();
                SharedObjects.Cache["PlusControlModuleControl"] = ctrl;
            }
            return ctrl;
        }
    }

    class LandScanNodeControl : FolderNodeControl
    {
        public LandScanNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        /// <summary>
        /// ToolUtil is created before the panel, which may rely on it during construction.
        /// </summary>
        public override Control GetPropertyControl()
        {
            if (SharedGui.ToolUtil == null)
            {
                SharedGui.ToolUtil = new ToolUtilitiesEx();
            }

            Control ctrl = SharedObjects.Cache["LandScanModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new LandScanModuleControl();
                SharedObjects.Cache["LandScanModuleControl"] = ctrl;
            }
            return ctrl;
        }
    }

    class TwinCATRequestNodeControl : FolderNodeControl
    {
        public TwinCATRequestNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["TwinCATRequestModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new ModuleControlTwinCATRequest();
                SharedObjects.Cache["TwinCATRequestModuleControl"] = ctrl;
            }
            return ctrl;
        }
    }

    class PviXplorerNodeControl : FolderNodeControl
    {
        public PviXplorerNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["PVIXplorerModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new PviXplorerModuleControl();
                SharedObjects.Cache["PVIXplorerModuleControl"] = ctrl;
            }
            return ctrl;
        }
    }

    /// <summary>
    /// Groups several server nodes into one. Each operation is handed to the members in order, and
    /// the first member that succeeds ends it.
    /// </summary>
    class ServerGroupNodeControl : ModulePropertyControl, IIsModuleBrowseable
    {
        public IoNode[] servers;
        public ServerGroupNodeControl(IoExplorerTreeView tree, List<IoNode> trees) :
            base(tree, trees.ToArray()) { servers = _moduletreenode as IoNode[]; }

        public override object Key { get { return this; } }

        // internal IIsModuleBrowseable tests apply
        public bool Browse(IoNode config, ref string IP)
        {
            foreach (IoNode node in servers)
            {
                IIsModuleBrowseable test = node as IIsModuleBrowseable;
                if (test != null && test.Browse(config, ref IP))
                    return true;
            }
            return false;
        }
        public ModuleType[] GetPossibleModuleTypes()
        {
            // SortedSet removes duplicate types across servers and returns them in enum order. If
            // no member can browse, the result is an empty array, not null.
            SortedSet<ModuleType> result = new SortedSet<ModuleType>();
            foreach(IoNode node in servers)
            {
                IIsModuleBrowseable test = node as IIsModuleBrowseable;
                // A member whose GetPossibleModuleTypes returns null would throw here, because the
                // foreach does not skip null.
                if (test != null)
                foreach (ModuleType type in test.GetPossibleModuleTypes())
                    result.Add(type);
            }
            ModuleType[] types = new ModuleType[result.Count];
            result.CopyTo(types);
            return types;
        }
        public bool SetNetworkAdapter(IoNode config)
        {
            foreach (IoNode node in servers)
            {
                IIsModuleBrowseable test = node as IIsModuleBrowseable;
                if (test != null && test.SetNetworkAdapter(config))
                    return true;
            }
            return false;
        }
        public bool RemoveNetworkAdapter(IoNode config)
        {
            foreach (IoNode node in servers)
            {
                IIsModuleBrowseable test = node as IIsModuleBrowseable;
                if (test != null && test.RemoveNetworkAdapter(config))
                    return true;
            }
            return false;
        }
        public override void notifyselect(ContextMenuStrip context)
        {
            ModuleType[] list = GetPossibleModuleTypes();
            base.notifyselect(list, context, true);
            // The check mark is synchronised from the options every time the menu opens, because
            // the menu item is shared.
            IoExplorerGlobals.menu.m_hs_connectrestart.Checked = IoExplorerGlobals.settings.Options.ConnectMenuShortcutRestart;
            context.Items.Add(IoExplorerGlobals.menu.m_hs_connectrestart);
        }
    }

    class FobDDebugNodeControl : FolderNodeControl
    {
        public FobDDebugNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["FobDDebugModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new FobDDebugModuleControl();
                SharedObjects.Cache["FobDDebugModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    // TCNet
    class TCNetRawNodeControl : FolderNodeControl
    {
        public TCNetRawNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["TCNetRawModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new TCNetModuleControl();
                SharedObjects.Cache["TCNetRawModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class TCNetSymNodeControl : FolderNodeControl
    {
        public TCNetSymNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["TCNetSymModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new TCNetSymModuleControl();
                SharedObjects.Cache["TCNetSymModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class LogixXplorerNodeControl : FolderNodeControl
    {
        public LogixXplorerNodeControl(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["LogixXplorerModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new LogixXplorerModuleControl();
                SharedObjects.Cache["LogixXplorerModuleControl"] = ctrl;
            }
            return ctrl;
        }
    }

    class TextSplitterModuleControlNode : FolderNodeControl
    {
        public TextSplitterModuleControlNode(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["TextSplitterModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new TextSplitterModuleControl();
                SharedObjects.Cache["TextSplitterModuleControl"] = ctrl;
            }

            // ToolUtil is created only after the panel, so it must not be needed during panel
            // construction.
            if (SharedGui.ToolUtil == null)
            {
                SharedGui.ToolUtil = new ToolUtilitiesEx();
            }

            return ctrl;
        }
    }

    class TextCreatorModuleControlNode : FolderNodeControl
    {
        public TextCreatorModuleControlNode(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["TextCreatorModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new TextCreatorModuleControl();
                SharedObjects.Cache["TextCreatorModuleControl"] = ctrl;
            }

           return ctrl;
        }
    }

    class OpcUaClientModuleControlNode : FolderNodeControl
    {
        public OpcUaClientModuleControlNode(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            if (SharedGui.ToolUtil == null)
            {
                SharedGui.ToolUtil = new ToolUtilitiesEx();
            }

            // The key includes the module type, so each OPC UA client type gets its own panel
            // built for that type.
            string key = $"OpcUAClientModuleControl_{_module.Type}";
            Control ctrl = SharedObjects.Cache[key] as Control;
            if (ctrl == null)
            {
                ctrl = new OpcUaClientModuleControl(_module.Type);
                SharedObjects.Cache[key] = ctrl;
            }

           return ctrl;
        }
    }

    class GocatorModuleControlNode : FolderNodeControl
    {
        public GocatorModuleControlNode(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["GocatorModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new GocatorModuleControl();
                SharedObjects.Cache["GocatorModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class SinamicsModuleControlNode : FolderNodeControl
    {
        public SinamicsModuleControlNode(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["SinamicsModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new SinamicsModuleControl();
                SharedObjects.Cache["SinamicsModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class SimotionModuleControlNode : FolderNodeControl
    {
        public SimotionModuleControlNode(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["SimotionModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new SimotionModuleControl();
                SharedObjects.Cache["SimotionModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class RaytekModuleControlNode : FolderNodeControl
    {
        public RaytekModuleControlNode(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["RaytekModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new RaytekModuleControl();
                SharedObjects.Cache["RaytekModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class DebugDiagModuleControlNode : FolderNodeControl
    {
        public DebugDiagModuleControlNode(IoExplorerTreeView tree, IoNode data) :
            base(tree, data, null) { }

        public override bool CanChangeMainModule { get { return false; } }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["DebugDiagModuleControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new ModuleControlDebugDiag();
                SharedObjects.Cache["DebugDiagModuleControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class PNDiagSnifferNodeControl : ModulePropertyControl
    {
        public PNDiagSnifferNodeControl(IoExplorerTreeView tree, PNHardwareNode parent)
            : base(tree, parent)
        {
        }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["PNDiagSnifferControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new PNDiagSnifferControl();
                SharedObjects.Cache["PNDiagSnifferControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class PNDiagDeviceNodeControl : ModulePropertyControl
    {

        private readonly PNHardwareNode m_myHardwareNode;
        protected PnTapModuleControl m_tapControl;

        public PNDiagDeviceNodeControl(IoExplorerTreeView tree, CPNDeviceShortInfo data, PNHardwareNode parent, PnTapModuleControl tapControl)
            : base(tree, data)
        {
            m_myHardwareNode = parent;
            m_tapControl = tapControl;
        }

        /// <summary>
        /// The cast throws if the node was built with anything other than a CPNDeviceShortInfo.
        /// </summary>
        public CPNDeviceShortInfo Device => (CPNDeviceShortInfo)_moduletreenode;

        public PNHardwareNode ParentHardwareNode => m_myHardwareNode;

        protected string GetDeviceLocation()
        {
            var device = Device;
            ulong key = device == null ? 0UL : (ulong)device.Key;
            return string.Concat(((IoNetworkNode)ParentHardwareNode)?.IpAddress ?? "", key.ToString());
        }

        /// <summary>
        /// Returns null when this device has no entry in the tap control's dictionary.
        /// </summary>
        public CPNDeviceInfo GetDeviceInfo()
        {
            CPNDeviceInfo deviceInfo;
            return m_tapControl.DeviceDict.TryGetValue(GetDeviceLocation(), out deviceInfo) ? deviceInfo : null;
        }

        /// <summary>
        /// Stores the tap info for this device under "&lt;parent IP&gt;&lt;device key&gt;" and
        /// refreshes the tap panel only when its layout changes. A device appears when the old
        /// entry is null, and a relayout also happens when the info is cleared or when the AR count
        /// or any AR name differs position by position. Reference equality with the stored entry
        /// returns at once, so passing the same object again has no effect.
        /// </summary>
        public void SetDeviceInfo(CPNDeviceInfo deviceInfo)
        {
            var location = GetDeviceLocation();
            CPNDeviceInfo oldInfo;
            m_tapControl.DeviceDict.TryGetValue(location, out oldInfo);
            // This is a reference comparison, so a new object with identical content still goes
            // through the AR checks below.
            if (oldInfo == deviceInfo)
                return;         // nothing changed

            var updateLayout = false;
            var deviceAdded = false;
            // A null on either side means the device is being added or removed, and both change
            // the tree shape. Only the added case, old null and new non-null, selects the device
            // afterwards.
            if (deviceInfo == null || oldInfo == null)
            {
                updateLayout = true;
                deviceAdded = oldInfo == null;
            }
            else
            {
                // ARs are compared by index, so the same names in a different order still count as
                // a layout change.
                if (deviceInfo.ARs.Count == oldInfo.ARs.Count)
                {
                    for (var i = 0; i < deviceInfo.ARs.Count; i++)
                        if (deviceInfo.ARs[i].GetName() != oldInfo.ARs[i].GetName())
                        {
                            updateLayout = true;
                            break;
                        }
                }
                else
                    updateLayout = true;
            }

            // The dictionary is written before UpdateLayout and SelectDevice run, so both already
            // see the new info. Storing null keeps the key and maps it to null rather than
            // removing it.
            m_tapControl.DeviceDict[location] = deviceInfo;
            if (updateLayout)
            {
                m_tapControl.UpdateLayout();
            }

            if (deviceAdded)
            {
                m_tapControl.SelectDevice(this);
            }
        }

        public void Unlock()
        {
            m_tapControl.Unlock();
        }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["PNDiagDeviceControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new PNDiagDeviceControl();
                SharedObjects.Cache["PNDiagDeviceControl"] = ctrl;
            }

            return ctrl;
        }
    }

    class PNDiagARNodeControl : ModulePropertyControl
    {
        private readonly PNDiagDeviceNodeControl m_deviceNode;
        private readonly int m_arIndex;
        public PNDiagARNodeControl(IoExplorerTreeView tree, PNDiagDeviceNodeControl deviceNode, int arIndex)
            : base(tree, deviceNode)
        {
            m_deviceNode = deviceNode;
            m_arIndex = arIndex;
        }

        public PNDiagDeviceNodeControl DeviceNode => m_deviceNode;

        public int ArIndex => m_arIndex;

        /// <summary>
        /// Returns null when the device has no info or the AR index is beyond the current AR list,
        /// because the list can shrink after the node was created.
        /// </summary>
        public CPNARInfo GetArInfo()
        {
            var deviceInfo = m_deviceNode.GetDeviceInfo();
            if (deviceInfo == null)
                return null;

            // Only the upper bound is checked, so the index is expected to be zero or greater.
            return m_arIndex >= deviceInfo.ARs.Count ? null : deviceInfo.ARs[m_arIndex];
        }

        public override Control GetPropertyControl()
        {
            Control ctrl = SharedObjects.Cache["PNDiagARControl"] as Control;
            if (ctrl == null)
            {
                ctrl = new PNDiagARControl();
                SharedObjects.Cache["PNDiagARControl"] = ctrl;
            }

            return ctrl;
        }
    }
}
