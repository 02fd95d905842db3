/*
 * Tree node for one interface group in the configuration tree. It builds the group's right-click
 * menu and returns the settings panel for the group's interface type. It also supplies the node's
 * name, help page, status image and property-grid object. Every member reads the wrapped
 * configuration object through the inherited _node field and tests at run time which interface
 * subclass it is before acting. Settings panels are cached in the shared ControlDictionary under a
 * string key per interface type, so later selections reuse the first instance built. The input or
 * output direction fixed in the constructor decides which module types the menu offers and splits
 * the two OPC-client panel cases into separate cached instances.
 */
using System;
using System.Windows.Forms;
using RalsaVik;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Controls;
using System.Runtime.CompilerServices;
using designWindow;
using System.ComponentModel.Design;
using qualelia.Processing;
using qualeliaAddressBook;
using qualeliaUtilities;
using qualeliaExpressions;
using qualeliaManagedFFT;
using qualeliaShared;
using cytaRioPluginInterface;
using qualeliaCCInterfaces;
using qualeliaDBCloudLib;

namespace qualelia.Controls
{
	/// <summary>
	/// Adds a fixed direction to the base interface-group node. The rest of the class is a set of
	/// overrides that branch on the concrete type of _node or on its InterfaceType value.
	/// </summary>
	class IomtreeNodeInterfaceGroupNode : IomtreeNodeBaseInterfaceGroupNode
	{
		/// <summary>
		/// Direction of this group, assigned once in the constructor: Output when groupOutput is
		/// true, otherwise Input. It is read in the context menu to ask for allowed module types,
		/// and by the OpcClient and OpcUaClient panel cases, which use it both in the cache key and
		/// as a constructor argument.
		/// </summary>
		protected IocAhGroupType _haveGroupType;

		/// <summary>
		/// The interface group goes to the base constructor. The members below reach it through
		/// _node and cast it back to IocArgInterfaceGroup, so a node built here must wrap such a
		/// group for the unguarded casts further down to yield a usable object.
		/// </summary>
		public IomtreeNodeInterfaceGroupNode(IomtreeNodeBase parent, IocArgInterfaceGroup interfaceGroup, bool groupOutput)
			: base(parent, interfaceGroup)
		{
			_haveGroupType = groupOutput ? IocAhGroupType.Output : IocAhGroupType.Input;
		}

		/// <summary>
		/// Empty hook that subclasses may override to add their own entries. It runs after the
		/// add-module entries and before the read-info or acquire-structure entry, so anything an
		/// override adds appears between those two groups of items.
		/// </summary>
		protected virtual void DoMigrateMenu(ContextMenuStrip contextMenu)
		{
		}

		/// <summary>
		/// Appends entries to a menu supplied by the caller and never clears it, so items already
		/// present stay on top. The order of the steps below is the order the user sees: module
		/// entries first, then the hook, read-info or acquire, unmap, example configuration, the
		/// DAQ check item, and finally the trigger entry behind a separator. Menu items come from
		/// the object returned by AppContextMenuStrips.Instance, not from new instances built here.
		/// </summary>
		public override void GetLorderelContextMenu(ContextMenuStrip contextMenu)
		{
			AppContextMenuStrips c = AppContextMenuStrips.Instance;
			// The `as` cast gives null when the wrapped object is not an interface group. Only the
			// first block and the final trigger block test for that.
			IocArgInterfaceGroup interfaceGroup = _node as IocArgInterfaceGroup;

			if (interfaceGroup != null)
			{
				// The allowed module types depend on the direction chosen in the constructor. As a
				// result, an input node and an output node over the same group can offer different
				// add-module entries. The array goes to the base AddModuleMenus together with the
				// flag true.
				IoModule.ModuleType[] allowedTypes = interfaceGroup.AllowedModuleTypes(_haveGroupType);
				AddModuleMenus(allowedTypes, contextMenu, true);
				DoMigrateMenu(contextMenu);
				// Read-info and acquire-structure never appear together. A group for which
				// HasDeviceModules(true) is true gets read-info. A group without modules gets
				// acquire-structure unless its InterfaceType is Unmapped, in which case neither
				// entry is added.
				if (interfaceGroup.HasDeviceModules(true))
				{
					contextMenu.Items.Add(c.InterfaceGroupReadInfoMenu);
				}
				else if (interfaceGroup.InterfaceType != PcInterfaceType.Unmapped)
				{
					contextMenu.Items.Add(c.InterfaceGroupAcquireIOStructure);
				}
			}

			// The unmap entry is withheld from five node types. For every other node it appears
			// only when Shift alone is held while the menu is built, or when the service-mode flag
			// is on. The comparison is an exact equality with Keys.Shift, so Shift combined with
			// Ctrl or Alt does not count.
			if (!(_node is IocSpecNode) && !(_node is IocMagDriveTech) && !(_node is IocPcDpSlave) && !(_node is IocPro1) && !(_node is IocDummyLorderelDevice))
			{
				if (Control.ModifierKeys == Keys.Shift || UserActionData.Instance.ServiceMode)
					contextMenu.Items.Add(c.UnmapInterfaceMenu);
			}

			// The example-configuration entry is offered for these two ethernet node types only
			// while the group has no device modules. This test and the next use the parameterless
			// HasDeviceModules overload, unlike the calls with true at the read-info and trigger
			// steps.
			if (_node is IocEthernetBase || _node is IocEthernetIP)
			{
				if (!interfaceGroup.HasDeviceModules())
					contextMenu.Items.Add(c.IOServerDevice_ExampleConfigurationMenu);
			}

			// The same empty-group rule applies to the profibus-family and DPCAN node classes
			// listed here. Each class is tested by `is`, so derived classes of any listed type
			// match as well.
			if (_node is IocProfibusPs2Base || _node is IocProfibusPs2 || _node is IocProfibusPs || _node is IocProfibusDp_5 || _node is IocProfibusDp_100 || _node is IocDpcan || _node is IocProfibus)
			{
				if (!interfaceGroup.HasDeviceModules())
				{
					contextMenu.Items.Add(c.IOServerDevice_ExampleConfigurationMenu);
				}
			}

			if (_node is IocDaq14 || _node is IocDaq16)
			{
				// The check mark is copied from this group's DaqCreateExample setting every time
				// the menu is built, before the item is added. The item therefore opens showing
				// the state of the group that was clicked.
				c.CreateExampleConfigInterfaceMenu.Checked = interfaceGroup.GroupSpecSettings.DaqSettings.DaqCreateExample;
				contextMenu.Items.Add(c.CreateExampleConfigInterfaceMenu);
			}

            // The trigger entry is added only for groups whose HasDeviceModules(true) is true, and
            // it always comes last. The separator is skipped when nothing has been added yet, so
            // the menu never starts with a bare separator.
            if (interfaceGroup != null && interfaceGroup.HasDeviceModules(true) )
			{
                if (contextMenu.Items.Count > 0)
                    contextMenu.Items.Add(new ToolStripSeparator());
                contextMenu.Items.Add(c.AddTriggerInterfaceMenu);
			}
		}

		/// <summary>
		/// Returns the settings panel for the group's InterfaceType. Each named case follows the
		/// same lookup-or-create steps. It reads ControlDictionary under a fixed key, builds the
		/// panel when the lookup yields no Control, stores it under that same key, and returns it.
		/// From then on, every group of that type gets the same panel object back. Only the default
		/// branch for non-dummy nodes returns a fresh, uncached Control.
		/// </summary>
		public override Control GetLorderelControl()
		{
			IocArgInterfaceGroup argInterfaceGroup = _node as IocArgInterfaceGroup;
			// The interface type alone chooses the panel. Apart from the two OPC-client cases, the
			// direction and the concrete node class play no part. The default branch is the one
			// exception, where it checks for a dummy device.
			PcInterfaceType interfaceType = argInterfaceGroup.InterfaceType;
			switch (interfaceType)
			{
            // The lookup key and the store key must be the same string, or a new panel would be
            // built on every call. Keys must also be unique per panel class: if two cases shared a
            // key, the `as Control` cast would still succeed and one interface type would be shown
            // the other's panel.
            case PcInterfaceType.FobFPci:
                Control fobFCtrl = ControlDictionary["FobFPciControl"] as Control;
                if (fobFCtrl == null)
                {
                    fobFCtrl = new LorderelFobFPciControl();
                    ControlDictionary["FobFPciControl"] = fobFCtrl;
                }
                return fobFCtrl;


            // The key string and the case name need not match. Only the pairing of lookup and
            // store within the case matters.
            case PcInterfaceType.L2B:
                Control l2BCtrl = ControlDictionary["L2BPciControl"] as Control;
                if (l2BCtrl == null)
                {
                    l2BCtrl = new LorderelL2BControl();
                    ControlDictionary["L2BPciControl"] = l2BCtrl;
                }
                return l2BCtrl;

            case PcInterfaceType.Modbus:
                Control modbusInterfaceControl = ControlDictionary["ModbusInterfaceControl"] as Control;
                if (modbusInterfaceControl == null)
                {
                    modbusInterfaceControl = new LorderelModbusInterfaceControl();
                    ControlDictionary["ModbusInterfaceControl"] = modbusInterfaceControl;
                }
                return modbusInterfaceControl;
			
			case PcInterfaceType.QualeliaLogic:
                Control qualeliaLogicInterfaceControl = ControlDictionary["QualeliaLogicInterfaceControl"] as Control;
                if (qualeliaLogicInterfaceControl == null)
                {
					qualeliaLogicInterfaceControl = new LorderelQualeliaLogicInterfaceControl();
                    ControlDictionary["QualeliaLogicInterfaceControl"] = qualeliaLogicInterfaceControl;
                }
                return qualeliaLogicInterfaceControl;
			
			case PcInterfaceType.SisTeamTcpIp:
                Control sisTeamTcpIpInterfaceControl = ControlDictionary["SisTeamTcpIpInterfaceControl"] as Control;
                if (sisTeamTcpIpInterfaceControl == null)
                {
                    sisTeamTcpIpInterfaceControl = new LorderelSisTeamTcpIpInterfaceControl();
                    ControlDictionary["SisTeamTcpIpInterfaceControl"] = sisTeamTcpIpInterfaceControl;
                }
                return sisTeamTcpIpInterfaceControl;
			
			// As in the other cases, creation happens at most once per key while the dictionary
			// keeps the entry. Changes to the panel's constructor therefore take effect only on
			// first use.
			case PcInterfaceType.Pcmcia:
                Control pcmciaInterfaceControl = ControlDictionary["PcmciaInterfaceControl"] as Control;
                if (pcmciaInterfaceControl == null)
                {
                    pcmciaInterfaceControl = new LorderelPcmciaInterfaceControl();
                    ControlDictionary["PcmciaInterfaceControl"] = pcmciaInterfaceControl;
                }
                return pcmciaInterfaceControl;

            case PcInterfaceType.ReflMem:
                Control reflMemInterfaceControl = ControlDictionary["ReflMemInterfaceControl"] as Control;
                if (reflMemInterfaceControl == null)
                {
                    reflMemInterfaceControl = new LorderelReflMemInterfaceControl();
                    ControlDictionary["ReflMemInterfaceControl"] = reflMemInterfaceControl;
                }
                return reflMemInterfaceControl;

			case PcInterfaceType.DGM200P:
                Control dgm200PInterfaceControl = ControlDictionary["DGM200PInterfaceControl"] as Control;
                if (dgm200PInterfaceControl == null)
                {
                    dgm200PInterfaceControl = new LorderelDGM200PInterfaceControl();
                    ControlDictionary["DGM200PInterfaceControl"] = dgm200PInterfaceControl;
                }
                return dgm200PInterfaceControl;

            case PcInterfaceType.HPCiRequest:
                Control hpciRequestInterfaceControl = ControlDictionary["HPCiRequestInterfaceControl"] as Control;
                if (hpciRequestInterfaceControl == null)
                {
                    hpciRequestInterfaceControl = new LorderelHPCiRequestInterfaceControl();
                    ControlDictionary["HPCiRequestInterfaceControl"] = hpciRequestInterfaceControl;
                }
                return hpciRequestInterfaceControl;

			case PcInterfaceType.Scramnet:
                Control ScramnetInterfaceControl = ControlDictionary["ScramnetInterfaceControl"] as Control;
                if (ScramnetInterfaceControl == null)
                {
                    ScramnetInterfaceControl = new LorderelScramnetInterfaceControl();
                    ControlDictionary["ScramnetInterfaceControl"] = ScramnetInterfaceControl;
                }
                return ScramnetInterfaceControl;

            case PcInterfaceType.FobS:
                Control fobSCtrl = ControlDictionary["FobSDInterfaceControl"] as Control;
                if (fobSCtrl == null)
                {
                    fobSCtrl = new LorderelFobSDInterfaceControl();
                    ControlDictionary["FobSDInterfaceControl"] = fobSCtrl;
                }
                return fobSCtrl;

            // This panel is constructed with the argument false and cached under a key reserved
            // for this case. A differently configured instance of the same panel class could
            // therefore never be handed back here by mistake.
            case PcInterfaceType.SimadynRequest:
                Control acRequestInterfaceControl = ControlDictionary["SimadynRequestControl"] as Control;
                if (acRequestInterfaceControl == null)
                {
                    acRequestInterfaceControl = new LorderelPcRequestInterfaceControl(false);
                    ControlDictionary["SimadynRequestControl"] = acRequestInterfaceControl;
                }
                return acRequestInterfaceControl;

            case PcInterfaceType.FobT:
                Control fobTCtrl = ControlDictionary["FobTDCInterfaceControl"] as Control;
                if (fobTCtrl == null)
                {
                    fobTCtrl = new LorderelFobTDCInterfaceControl();
                    ControlDictionary["FobTDCInterfaceControl"] = fobTCtrl;
                }
                return fobTCtrl;

            case PcInterfaceType.TDCRequest:
                Control tdcRequestInterfaceControl = ControlDictionary["TDCRequestControl"] as Control;
                if (tdcRequestInterfaceControl == null)
                {
                    tdcRequestInterfaceControl = new LorderelTDCRequestInterfaceControl();
                    ControlDictionary["TDCRequestControl"] = tdcRequestInterfaceControl;
                }
                return tdcRequestInterfaceControl;

            case PcInterfaceType.OpcClient:
                // Input and output groups get separate panels. For an output group the key becomes
                // OpcClientInterfaceControl_Output and the panel is built with true. An input
                // group uses the plain key and false. Without the suffix, whichever direction was
                // opened first would fix the panel's mode for both.
                string opcIfaceName = (_haveGroupType == IocAhGroupType.Output) ? "OpcClientInterfaceControl_Output" : "OpcClientInterfaceControl";
                Control opcIfaceControl = ControlDictionary[opcIfaceName] as Control;
                if (opcIfaceControl == null)
                {
                    opcIfaceControl = new LorderelOpcClientInterfaceControl(_haveGroupType == IocAhGroupType.Output);
                    ControlDictionary[opcIfaceName] = opcIfaceControl;
                }
                return opcIfaceControl;

            case PcInterfaceType.EthernetIP:
                Control ethernetIpInterfaceControl = ControlDictionary["EthernetIPInterfaceControl"] as Control;
                if (ethernetIpInterfaceControl == null)
                {
                    ethernetIpInterfaceControl = new LorderelEthernetIPInterfaceControl();
                    ControlDictionary["EthernetIPInterfaceControl"] = ethernetIpInterfaceControl;
                }
                return ethernetIpInterfaceControl;

            case PcInterfaceType.PcLink:
                Control pcLinkInterfaceControl = ControlDictionary["PcLinkInterfaceControl"] as Control;
                if (pcLinkInterfaceControl == null)
                {
                    pcLinkInterfaceControl = new LorderelPcLinkInterfaceControl();
                    ControlDictionary["PcLinkInterfaceControl"] = pcLinkInterfaceControl;
                }
                return pcLinkInterfaceControl;

            case PcInterfaceType.S7Analyzer:
                Control s7AnalyzerInterfaceControl = ControlDictionary["S7AnalyzerInterfaceControl"] as Control;
                if (s7AnalyzerInterfaceControl == null)
                {
                    s7AnalyzerInterfaceControl = new LorderelS7AnalyzerInterfaceControl();
                    ControlDictionary["S7AnalyzerInterfaceControl"] = s7AnalyzerInterfaceControl;
                }
                return s7AnalyzerInterfaceControl;

            case PcInterfaceType.Debug:
                Control debugInterfaceControl = ControlDictionary["DebugInterfaceControl"] as Control;
                if (debugInterfaceControl == null)
                {
                    debugInterfaceControl = new LorderelDebugInterfaceControl();
                    ControlDictionary["DebugInterfaceControl"] = debugInterfaceControl;
                }
                return debugInterfaceControl;

            case PcInterfaceType.RE:
                Control reInterfaceControl = ControlDictionary["REInterfaceControl"] as Control;
                if (reInterfaceControl == null)
                {
                    reInterfaceControl = new LorderelREInterfaceControl();
                    ControlDictionary["REInterfaceControl"] = reInterfaceControl;
                }
                return reInterfaceControl;

            case PcInterfaceType.CP1616:
                Control cP1616InterfaceControl = ControlDictionary["CP1616InterfaceControl"] as Control;
                if (cP1616InterfaceControl == null)
                {
                    cP1616InterfaceControl = new LorderelCP1616InterfaceControl();
                    ControlDictionary["CP1616InterfaceControl"] = cP1616InterfaceControl;
                }
                return cP1616InterfaceControl;

            case PcInterfaceType.XPactNetGeneric:
                Control xpactIfaceControl = ControlDictionary["XPactInterfaceControl"] as Control;
                if (xpactIfaceControl == null)
                {
                    xpactIfaceControl = new LorderelXPactInterfaceControl();
                    ControlDictionary["XPactInterfaceControl"] = xpactIfaceControl;
                }
                return xpactIfaceControl;

            case PcInterfaceType.QualeliaCaptureHmi:
                Control captureHmiInterfaceControl = ControlDictionary["QualeliaCaptureHmiInterfaceControl"] as Control;
                if (captureHmiInterfaceControl == null)
                {
                    captureHmiInterfaceControl = new LorderelQualeliaCaptureHmiControl();
                    ControlDictionary["QualeliaCaptureHmiInterfaceControl"] = captureHmiInterfaceControl;
                }
                return captureHmiInterfaceControl;
				
            // From this case on, most bodies sit in their own braces, which gives each case a
            // separate scope for its local variable.
            case PcInterfaceType.Serial:
            {
                Control serialInterfaceControl = ControlDictionary["SerialInterfaceControl"] as Control;
                if (serialInterfaceControl == null)
                {
                    serialInterfaceControl = new LorderelSerialInterfaceControl();
                    ControlDictionary["SerialInterfaceControl"] = serialInterfaceControl;
                }
                return serialInterfaceControl;
            }

            // Unmapped groups get a panel of their own. The same type also suppresses the
            // acquire-structure menu entry and acts as the "no partner" marker in
            // GetPropertyGridObject.
            case PcInterfaceType.Unmapped:
            {
                Control unmappedInterfaceControl = ControlDictionary["UnmappedInterfaceControl"] as Control;
                if (unmappedInterfaceControl == null)
                {
                    unmappedInterfaceControl = new LorderelUnmappedInterfaceControl();
                    ControlDictionary["UnmappedInterfaceControl"] = unmappedInterfaceControl;
                }
                return unmappedInterfaceControl;
            }

            case PcInterfaceType.XPAdvRequest:
                Control xpactRequestIfaceControl = ControlDictionary["XPAdvRequestInterfaceControl"] as Control;
                if (xpactRequestIfaceControl == null)
                {
                    xpactRequestIfaceControl = new LorderelXPAdvRequestInterfaceControl();
                    ControlDictionary["XPAdvRequestInterfaceControl"] = xpactRequestIfaceControl;
                }
                return xpactRequestIfaceControl;

            case PcInterfaceType.Egd:
                Control egdInterfaceControl = ControlDictionary["EgdInterfaceControl"] as Control;
                if (egdInterfaceControl == null)
                {
                    egdInterfaceControl = new LorderelEgdInterfaceControl();
                    ControlDictionary["EgdInterfaceControl"] = egdInterfaceControl;
                }
                return egdInterfaceControl;
            case PcInterfaceType.Cam:
                Control captureCamInterfaceControl = ControlDictionary["qualeliaCaptureCAMInterfaceControl"] as Control;
                if (captureCamInterfaceControl == null)
                {
                    captureCamInterfaceControl = new LorderelCamInterfaceControl();
                    ControlDictionary["qualeliaCaptureCAMInterfaceControl"] = captureCamInterfaceControl;
                }
                return captureCamInterfaceControl;
            case PcInterfaceType.GenUdp:
                Control genUdpInterfaceControl = ControlDictionary["GenUdpInterfaceControl"] as Control;
                if (genUdpInterfaceControl == null)
                {
                    genUdpInterfaceControl = new LorderelGenUdpInterfaceControl();
                    ControlDictionary["GenUdpInterfaceControl"] = genUdpInterfaceControl;
                }
                return genUdpInterfaceControl;

            // Three interface types fall through to one body and share one key. Groups of any of
            // these types therefore all receive the single panel instance built on first use.
            case PcInterfaceType.S7TcpIp:
            case PcInterfaceType.Lsp:
            case PcInterfaceType.SinamicsS7_1500:
            {
                Control tcpIncInterfaceControl = ControlDictionary["S7TcpIpInterfaceControl"] as Control;
                if (tcpIncInterfaceControl == null)
                {
                    tcpIncInterfaceControl = new LorderelS7TcpIpInterfaceControl();
                    ControlDictionary["S7TcpIpInterfaceControl"] = tcpIncInterfaceControl;
                }
                return tcpIncInterfaceControl;
            }
            case PcInterfaceType.MmcRequest:
            {
                Control mmcRequestInterfaceControl = ControlDictionary["MmcRequestInterfaceControl"] as Control;
                if (mmcRequestInterfaceControl == null)
                {
                    mmcRequestInterfaceControl = new LorderelMmcRequestInterfaceControl();
                    ControlDictionary["MmcRequestInterfaceControl"] = mmcRequestInterfaceControl;
                }
                return mmcRequestInterfaceControl;
            }
            case PcInterfaceType.Playback:
            {
                Control playbackInterfaceControl = ControlDictionary["PlaybackInterfaceControl"] as Control;
                if (playbackInterfaceControl == null)
                {
                    playbackInterfaceControl = new LorderelPlaybackInterfaceControl();
                    ControlDictionary["PlaybackInterfaceControl"] = playbackInterfaceControl;
                }
                return playbackInterfaceControl;
            }

            case PcInterfaceType.Gcom:
            {
                Control gcomInterfaceControl = ControlDictionary["GcomInterfaceControl"] as Control;
                if (gcomInterfaceControl == null)
                {
                    gcomInterfaceControl = new LorderelGcomControl();
                    ControlDictionary["GcomInterfaceControl"] = gcomInterfaceControl;
                }
                return gcomInterfaceControl;
            }

            case PcInterfaceType.Anx:
                {
                    Control anxInterfaceControl = ControlDictionary["AnxInterfaceControl"] as Control;
                    if (anxInterfaceControl == null)
                    {
                        anxInterfaceControl = new LorderelAnxControl();
                        ControlDictionary["AnxInterfaceControl"] = anxInterfaceControl;
                    }
                    return anxInterfaceControl;
                }
            case PcInterfaceType.AbEth:
                {
                    Control abEthInterfaceControl = ControlDictionary["AbEthInterfaceControl"] as Control;
                    if (abEthInterfaceControl == null)
                    {
                        abEthInterfaceControl = new LorderelAbEthControl();
                        ControlDictionary["AbEthInterfaceControl"] = abEthInterfaceControl;
                    }
                    return abEthInterfaceControl;
                }

            case PcInterfaceType.GenTcp:
            {
                Control genTcpInterfaceControl = ControlDictionary["GenTcpInterfaceControl"] as Control;
                if (genTcpInterfaceControl == null)
                {
                    genTcpInterfaceControl = new LorderelGenTcpInterfaceControl();
                    ControlDictionary["GenTcpInterfaceControl"] = genTcpInterfaceControl;
                }
                return genTcpInterfaceControl;
            }

            case PcInterfaceType.FobD:
            {
                Control fobDInterfaceControl = ControlDictionary["FobDInterfaceControl"] as Control;
                if (fobDInterfaceControl == null)
                {
                    fobDInterfaceControl = new LorderelFobDInterfaceControl();
                    ControlDictionary["FobDInterfaceControl"] = fobDInterfaceControl;
                }
                return fobDInterfaceControl;
            }

            case PcInterfaceType.ModbusMaster:
            {
                Control modbusMasterInterfaceControl = ControlDictionary["ModbusMasterInterfaceControl"] as Control;
                if (modbusMasterInterfaceControl == null)
                {
                    modbusMasterInterfaceControl = new LorderelModbusMasterInterfaceControl();
                    ControlDictionary["ModbusMasterInterfaceControl"] = modbusMasterInterfaceControl;
                }
                return modbusMasterInterfaceControl;
            }
            case PcInterfaceType.Jami:
            {
                Control jamiInterfaceControl = ControlDictionary["JamiInterfaceControl"] as Control;
                if (jamiInterfaceControl == null)
                {
                    jamiInterfaceControl = new LorderelJamiInterfaceControl();
                    ControlDictionary["JamiInterfaceControl"] = jamiInterfaceControl;
                }
                return jamiInterfaceControl;
            }

            // GenTcpOutput has its own key and panel class, separate from GenTcp. The two types
            // are paired only in GetPropertyGridObject, not here.
            case PcInterfaceType.GenTcpOutput:
            {
                Control genTcpOutInterfaceControl = ControlDictionary["GenTcpOutputInterfaceControl"] as Control;
                if (genTcpOutInterfaceControl == null)
                {
                    genTcpOutInterfaceControl = new LorderelGenTcpOutControl();
                    ControlDictionary["GenTcpOutputInterfaceControl"] = genTcpOutInterfaceControl;
                }
                return genTcpOutInterfaceControl;
            }
            case PcInterfaceType.Virtual:
            {
                Control virtualInterfaceControl = ControlDictionary["VirtualInterfaceControl"] as Control;
                if (virtualInterfaceControl == null)
                {
                    virtualInterfaceControl = new LorderelVirtualInterfaceControl();
                    ControlDictionary["VirtualInterfaceControl"] = virtualInterfaceControl;
                }
                return virtualInterfaceControl;
            }
            // This case and its neighbours reuse the local name virtualInterfaceControl. That
            // compiles only because each body is wrapped in braces, so removing the braces here
            // would cause duplicate-variable errors.
            case PcInterfaceType.Inspectra:
            {
                Control virtualInterfaceControl = ControlDictionary["InspectraInterfaceControl"] as Control;
                if (virtualInterfaceControl == null)
                {
                    virtualInterfaceControl = new LorderelInspectraInterfaceControl();
                    ControlDictionary["InspectraInterfaceControl"] = virtualInterfaceControl;
                }
                return virtualInterfaceControl;
            }
            case PcInterfaceType.InCycle:
            {
                Control virtualInterfaceControl = ControlDictionary["InCycleInterfaceControl"] as Control;
                if (virtualInterfaceControl == null)
                {
                    virtualInterfaceControl = new LorderelInCycleInterfaceControl();
                    ControlDictionary["InCycleInterfaceControl"] = virtualInterfaceControl;
                }
                return virtualInterfaceControl;
            }
            // FobST and FobSTPlus share one key and one panel, unlike the other Fob types above,
            // which each have their own key.
            case PcInterfaceType.FobST:
            case PcInterfaceType.FobSTPlus:
            {
                Control fobSteInterfaceControl = ControlDictionary["FobSTeInterfaceControl"] as Control;
                if (fobSteInterfaceControl == null)
                {
                    fobSteInterfaceControl = new LorderelFobSTeInterfaceControl();
                    ControlDictionary["FobSTeInterfaceControl"] = fobSteInterfaceControl;
                }
                return fobSteInterfaceControl;
            }
            case PcInterfaceType.Email:
            {
                Control sendEmailcontrol = ControlDictionary["EmailInterfaceCtrl"] as Control;
                if (sendEmailcontrol == null)
                {
                    sendEmailcontrol = new LorderelEmailInterfaceControl();
                    ControlDictionary["EmailInterfaceCtrl"] = sendEmailcontrol;
                }
                return sendEmailcontrol;
            }
            case PcInterfaceType.CodesysAnalyzer:
            {
                Control codesysIfaceControl = ControlDictionary["CodesysAnalyzerInterfaceControl"] as Control;
                if (codesysIfaceControl == null)
                {
                    codesysIfaceControl = new LorderelCodesysAnalyzerInterfaceControl();
                    ControlDictionary["CodesysAnalyzerInterfaceControl"] = codesysIfaceControl;
                }
                return codesysIfaceControl;
            }
            case PcInterfaceType.Sigmatek:
            {
                Control sigmatekIfaceControl = ControlDictionary["SigmatekInterfaceControl"] as Control;
                if (sigmatekIfaceControl == null)
                {
                    sigmatekIfaceControl = new LorderelSigmatekInterfaceControl();
                    ControlDictionary["SigmatekInterfaceControl"] = sigmatekIfaceControl;
                }
                return sigmatekIfaceControl;
            }
            case PcInterfaceType.iec61850Analyzer:
            {
                Control iec61850IfaceControl = ControlDictionary["Iec61850InterfaceControl"] as Control;
                if (iec61850IfaceControl == null)
                {
                    iec61850IfaceControl = new LorderelIec61850InterfaceControl();
                    ControlDictionary["Iec61850InterfaceControl"] = iec61850IfaceControl;
                }
                return iec61850IfaceControl;
            }
            // The variable name repeats the previous case, but the key differs. That difference
            // keeps the two analyzer panels as separate cached instances.
            case PcInterfaceType.iec61850SVAnalyzer:
            {
                Control iec61850IfaceControl = ControlDictionary["Iec61850SVInterfaceControl"] as Control;
                if (iec61850IfaceControl == null)
                {
                    iec61850IfaceControl = new LorderelIec61850SVInterfaceControl();
                    ControlDictionary["Iec61850SVInterfaceControl"] = iec61850IfaceControl;
                }
                return iec61850IfaceControl;
            }
            case PcInterfaceType.FobPlusControl:
            {
                Control fobPlusControlInterfaceControl = ControlDictionary["FobPlusControlInterfaceControl"] as Control;
                if (fobPlusControlInterfaceControl == null)
                {
                    fobPlusControlInterfaceControl = new LorderelFobPlusControlInterfaceControl();
                    ControlDictionary["FobPlusControlInterfaceControl"] = fobPlusControlInterfaceControl;
                }
                return fobPlusControlInterfaceControl;
            }
            case PcInterfaceType.LandScan:
            {
                Control landScanInterfaceControl = ControlDictionary["LandScanInterfaceControl"] as Control;
                if (landScanInterfaceControl == null)
                {
                    landScanInterfaceControl = new LorderelLandScanInterfaceControl();
                    ControlDictionary["LandScanInterfaceControl"] = landScanInterfaceControl;
                }
                return landScanInterfaceControl;
            }
            case PcInterfaceType.TwinCATXplorer:
            {
                Control twinCATXplorerInterfaceControl = ControlDictionary["TwinCATXplorerInterfaceControl"] as Control;
                if (twinCATXplorerInterfaceControl == null)
                {
                    twinCATXplorerInterfaceControl = new LorderelTwinCATXplorerInterfaceControl();
                    ControlDictionary["TwinCATXplorerInterfaceControl"] = twinCATXplorerInterfaceControl;
                }
                return twinCATXplorerInterfaceControl;
            }
            case PcInterfaceType.PVIXplorer:
            {
                Control PVIXplorerInterfaceControl = ControlDictionary["PVIXplorerInterfaceControl"] as Control;
                if (PVIXplorerInterfaceControl == null)
                {
                    PVIXplorerInterfaceControl = new LorderelPVIXplorerInterfaceControl();
                    ControlDictionary["PVIXplorerInterfaceControl"] = PVIXplorerInterfaceControl;
                }
                return PVIXplorerInterfaceControl;
            }
            case PcInterfaceType.TCNet:
            {
                Control TCNetInterfaceControl = ControlDictionary["TCNetInterfaceControl"] as Control;
                if (TCNetInterfaceControl == null)
                {
                    TCNetInterfaceControl = new LorderelTCNetInterfaceControl();
                    ControlDictionary["TCNetInterfaceControl"] = TCNetInterfaceControl;
                }
                return TCNetInterfaceControl;
            }
            case PcInterfaceType.LogixXplorer:
            {
                Control LogixXplorerInterfaceControl = ControlDictionary["LogixXplorerInterfaceControl"] as Control;
                if (LogixXplorerInterfaceControl == null)
                {
                    LogixXplorerInterfaceControl = new LorderelLogixXplorerInterfaceControl();
                    ControlDictionary["LogixXplorerInterfaceControl"] = LogixXplorerInterfaceControl;
                }
                return LogixXplorerInterfaceControl;
            }

            case PcInterfaceType.OpcUaClient:
                {
                    // Mirrors the OpcClient case: an output group adds the _Output suffix to the
                    // key and passes true to the constructor, so each direction keeps its own
                    // cached panel.
                    string opcUAIfaceName = (_haveGroupType == IocAhGroupType.Output) ? "OpcUAClientInterfaceControl_Output" : "OpcUAClientInterfaceControl";
                    Control opcUAIfaceControl = ControlDictionary[opcUAIfaceName] as Control;
                    if (opcUAIfaceControl == null)
                    {
                        opcUAIfaceControl = new LorderelOpcUAClientInterfaceControl(_haveGroupType == IocAhGroupType.Output);
                        ControlDictionary[opcUAIfaceName] = opcUAIfaceControl;
                    }
                    return opcUAIfaceControl;
                }

            case PcInterfaceType.ROHM_Gocator:
                {
                    Control gocatorIfaceControl = ControlDictionary["GocatorInterfaceControl"] as Control;
                    if (gocatorIfaceControl == null)
                    {
                        gocatorIfaceControl = new LorderelGocatorInterfaceControl();
                        ControlDictionary["GocatorInterfaceControl"] = gocatorIfaceControl;
                    }
                    return gocatorIfaceControl;
                }
            case PcInterfaceType.Sinamics:
                {
                    Control sinamicsIfaceControl = ControlDictionary["SinamicsInterfaceControl"] as Control;
                    if (sinamicsIfaceControl == null)
                    {
                        sinamicsIfaceControl = new LorderelSinamicsInterfaceControl();
                        ControlDictionary["SinamicsInterfaceControl"] = sinamicsIfaceControl;
                    }
                    return sinamicsIfaceControl;
                }
            case PcInterfaceType.Simotion:
                {
                    Control simotionIfaceControl = ControlDictionary["SimotionInterfaceControl"] as Control;
                    if (simotionIfaceControl == null)
                    {
                        simotionIfaceControl = new LorderelSimotionInterfaceControl();
                        ControlDictionary["SimotionInterfaceControl"] = simotionIfaceControl;
                    }
                    return simotionIfaceControl;
                }
            case PcInterfaceType.Raytek:
                {
                    Control raytekControl = ControlDictionary["RaytekInterfaceControl"] as Control;
                    if (raytekControl == null)
                    {
                        raytekControl = new LorderelRaytekInterfaceControl();
                        ControlDictionary["RaytekInterfaceControl"] = raytekControl;
                    }
                    return raytekControl;
                }
            case PcInterfaceType.DAQC:
                {
                    Control daqControl = ControlDictionary["DAQCInterfaceControl"] as Control;
                    if (daqControl == null)
                    {
                        daqControl = new LorderelDAQCInterfaceControl();
                        ControlDictionary["DAQCInterfaceControl"] = daqControl;
                    }
                    return daqControl;
                }
            case PcInterfaceType.Melsec:
                {
                    Control melsecControl = ControlDictionary["MelsecInterfaceControl"] as Control;
                    if (melsecControl == null)
                    {
                        melsecControl = new LorderelMelsecInterfaceControl();
                        ControlDictionary["MelsecInterfaceControl"] = melsecControl;
                    }
                    return melsecControl;
                }
            case PcInterfaceType.TextInterface:
                {
                    Control textControl = ControlDictionary["TextInterfaceControl"] as Control;
                    if (textControl == null)
                    {
                        textControl = new LorderelTextInterfaceControl();
                        ControlDictionary["TextInterfaceControl"] = textControl;
                    }
                    return textControl;
                }

            case PcInterfaceType.Mqtt:
                {
                    Control mqttControl = ControlDictionary["MqttInterfaceControl"] as Control;
                    if (mqttControl == null)
                    {
                        mqttControl = new LorderelMqttInterfaceControl();
                        ControlDictionary["MqttInterfaceControl"] = mqttControl;
                    }
                    return mqttControl;
                }

            case PcInterfaceType.QualeliaNetE:
                {
                    // The key is held in one local for both the lookup and the store, so the two
                    // cannot drift apart when the string is edited.
                    string ctrlName = "qualeliaNetEInterfaceControl";
                    Control qualeliaNetEControl = ControlDictionary[ctrlName] as Control;
                    if (qualeliaNetEControl == null)
                    {
                        qualeliaNetEControl = new LorderelQualeliaNetEInterfaceControl();
                        ControlDictionary[ctrlName] = qualeliaNetEControl;
                    }
                    return qualeliaNetEControl;
                }

            case PcInterfaceType.DTBoxReq:
                {
                    Control DTBoxReqControl = ControlDictionary["DTBoxReqInterfaceControl"] as Control;
                    if (DTBoxReqControl == null)
                    {
                        DTBoxReqControl = new LorderelDTBoxReqInterfaceControl();
                        ControlDictionary["DTBoxReqInterfaceControl"] = DTBoxReqControl;
                    }
                    return DTBoxReqControl;
                }

            case PcInterfaceType.DTBoxUDP:
                {
                    Control DTBoxUDPControl = ControlDictionary["DTBoxUdpInterfaceControl"] as Control;
                    if (DTBoxUDPControl == null)
                    {
                        DTBoxUDPControl = new LorderelDTBoxUdpInterfaceControl();
                        ControlDictionary["DTBoxUdpInterfaceControl"] = DTBoxUDPControl;
                    }
                    return DTBoxUDPControl;
                }

            case PcInterfaceType.ScanControl:
                {
                    Control scanControl = ControlDictionary["ScanControlInterfaceControl"] as Control;
                    if (scanControl == null)
                    {
                        scanControl = new LorderelScanControlInterfaceControl();
                        ControlDictionary["ScanControlInterfaceControl"] = scanControl;
                    }
                    return scanControl;
                }
            case PcInterfaceType.SinamicsSinumerik:
                {
                    Control sinumerikIfaceControl = ControlDictionary["SinumerikInterfaceControl"] as Control;
                    if (sinumerikIfaceControl == null)
                    {
                        sinumerikIfaceControl = new LorderelSinumerikInterfaceControl();
                        ControlDictionary["SinumerikInterfaceControl"] = sinumerikIfaceControl;
                    }
                    return sinumerikIfaceControl;
                }
            case PcInterfaceType.M1Xplorer:
                {
                    Control m1XplorerControl = ControlDictionary["M1XplorerInterfaceControl"] as Control;
                    if (m1XplorerControl == null)
                    {
                        m1XplorerControl = new LorderelM1XplorerInterfaceControl();
                        ControlDictionary["M1XplorerInterfaceControl"] = m1XplorerControl;
                    }
                    return m1XplorerControl;
                }
            case PcInterfaceType.DGM200E:
                {
                    // The key differs from the DGM200P key, so the P and E variants never collide
                    // in the cache.
                    Control dgm200eInterfaceControl = ControlDictionary["DGM200E.DGM200EInterfaceControl"] as Control;
                    if (dgm200eInterfaceControl == null)
                    {
                        dgm200eInterfaceControl = new LorderelDGM200EInterfaceControl();
                        ControlDictionary["DGM200E.DGM200EInterfaceControl"] = dgm200eInterfaceControl;
                    }
                    return dgm200eInterfaceControl;
                }
            case PcInterfaceType.MicroSigmaUdp:
                {
                    Control microSigmaUdpInterfaceControl = ControlDictionary["MicroSigmaUdpInterfaceControl"] as Control;
                    if (microSigmaUdpInterfaceControl == null)
                    {
                        microSigmaUdpInterfaceControl = new LorderelMicroSigmaUdpInterfaceControl();
                        ControlDictionary["MicroSigmaUdpInterfaceControl"] = microSigmaUdpInterfaceControl;
                    }
                    return microSigmaUdpInterfaceControl;
                }
            case PcInterfaceType.SqlDatabase:
                {
                    Control sqlDbInterfaceControl = ControlDictionary["SqlDatabaseInterfaceControl"] as Control;
                    if (sqlDbInterfaceControl == null)
                    {
                        sqlDbInterfaceControl = new LorderelSqlDbInterfaceControl();
                        ControlDictionary["SqlDatabaseInterfaceControl"] = sqlDbInterfaceControl;
                    }
                    return sqlDbInterfaceControl;
                }
            case PcInterfaceType.Audio:
                {
                    Control audioInterfaceControl = ControlDictionary["AudioInterfaceControl"] as Control;
                    if (audioInterfaceControl == null)
                    {
                        audioInterfaceControl = new LorderelAudioInterfaceControl();
                        ControlDictionary["AudioInterfaceControl"] = audioInterfaceControl;
                    }
                    return audioInterfaceControl;
                }
            case PcInterfaceType.Mms:
                {
                    Control mmsInterfaceControl = ControlDictionary["MmsInterfaceControl"] as Control;
                    if (mmsInterfaceControl == null)
                    {
                        mmsInterfaceControl = new LorderelMmsInterfaceControl();
                        ControlDictionary["MmsInterfaceControl"] = mmsInterfaceControl;
                    }
                    return mmsInterfaceControl;
                }
            case PcInterfaceType.QualeliaNE:
                {
                    Control ibaneInterfaceControl = ControlDictionary["QualeliaNEInterfaceControl"] as Control;
                    if (ibaneInterfaceControl == null)
                    {
                        ibaneInterfaceControl = new LorderelQualeliaNEInterfaceControl();
                        ControlDictionary["QualeliaNEInterfaceControl"] = ibaneInterfaceControl;
                    }
                    return ibaneInterfaceControl;
                }
            // Covers interface types with no case above. A dummy device node gets a cached
            // unknown-interface panel, matching the unknown image GetImage returns for such nodes.
            // Every other node gets a new, empty, uncached Control on each call, so the panel area
            // shows nothing for that type.
            default:
                {
                    if (_node is IocDummyLorderelDevice)
                    {
                        Control unknownInterfaceControl = ControlDictionary["UnknownInterfaceControl"] as Control;
                        if (unknownInterfaceControl == null)
                        {
                            unknownInterfaceControl = new LorderelUnknownIfaceControl();
                            ControlDictionary["UnknownInterfaceControl"] = unknownInterfaceControl;
                        }
                        return unknownInterfaceControl;
                    }
                    else
                        return new Control();
                }
			}
		}
		#region LorderelTreeNode members

		/// <summary>
		/// Returns an empty string for non-group nodes and for unmapped groups, and the group's
		/// InterfaceName otherwise. The node therefore shows no interface name until the group is
		/// mapped.
		/// </summary>
		public override string LorderelName
		{
			get
			{
				IocArgInterfaceGroup group = _node as IocArgInterfaceGroup;
				if (group != null && !group.IsUnmappedInterface)
				{
					return group.InterfaceName;
				}
				else
					return String.Empty;
			}
		}

		/// <summary>
		/// Maps the group's interface type to a help file name through IocInterfaceReference. The
		/// cast is not tested for null, unlike in LorderelName and GetImage.
		/// </summary>
		public override string GetHelpFilename()
		{
			IocArgInterfaceGroup group = _node as IocArgInterfaceGroup;

			// FobFPci is the only type with a special case. Its group is cast directly to
			// IocFobNetwork, an X2 network returns the fixed page, and any other FobFPci network
			// takes the same lookup the final return would perform anyway.
			if (group.InterfaceType == PcInterfaceType.FobFPci)
			{
				IocFobNetwork fob = (IocFobNetwork) group;
				if(fob.IsFobX2 == true)
					return "1208.htm";
				else
					return IocInterfaceReference.GetInterfaceHelpFilename(PcInterfaceType.FobFPci);
			}

			return IocInterfaceReference.GetInterfaceHelpFilename(group.InterfaceType);
		}

		/// <summary>
		/// Chooses the node's status image. Dummy devices and unconfigured groups show unknown. A
		/// configured group shows Ok, NoTransfer or KO depending on the transfer capability of its
		/// interface type. Objects that are not interface groups use the base image.
		/// </summary>
		public override LorderelTreeMessage GetImage()
		{
			IocArgInterfaceGroup ifGroup = _node as IocArgInterfaceGroup;
			if (ifGroup != null)
			{
				if(ifGroup is IocDummyLorderelDevice)
					return LorderelTreeMessage.LorderelInterfaceUnknown;

				// An unconfigured group stops here, so the capability check below runs only for
				// configured groups.
				if (!ifGroup.IsConfigured)
					return LorderelTreeMessage.LorderelInterfaceUnknown;

				PcInterfaceType type = ifGroup.InterfaceType;
				// A WinPc I/O system running the PROFIBUS driver is judged as a Profibus interface
				// rather than by its own InterfaceType. The capability check then applies Profibus
				// rules to it.
				if (ifGroup is IocWinPcIoSystem)
				{
					IocWinPcIoSystem iosys = (IocWinPcIoSystem)ifGroup;
					if (iosys.DriverType == qualelia.IoConfiguration.IocWinPcIoSystem.IoSystemType.PROFIBUS)
						type = PcInterfaceType.Profibus;
				}

				// noTransfer must be initialised before it can be passed by ref. The call returns
				// whether transfer is possible at all and sets noTransfer as a second result. For
				// example, true with noTransfer false gives Ok, true with noTransfer true gives
				// NoTransfer, and false gives KO whatever noTransfer holds.
				bool noTransfer = false;
				if (ifGroup.IoConfig.IoCapabilities.CanUseTransferForInterface(type, ref noTransfer))
				{
					if (!noTransfer)
						return LorderelTreeMessage.LorderelInterfaceOk;

					return LorderelTreeMessage.LorderelInterfaceNoTransfer;
				}

				return LorderelTreeMessage.LorderelInterfaceKO;
			}
			return base.GetImage();
		}

		/// <summary>
		/// GenTcp and GenTcpOutput groups are paired in the property grid. Selecting a GenTcp group
		/// shows the GenTcpOutput group found under index 0, and the reverse holds for
		/// GenTcpOutput. Every other interface type, or a missing partner, falls back to the base
		/// object.
		/// </summary>
		public override object GetPropertyGridObject()
		{
			// Starts as the Unmapped id, which serves as the marker tested below. Only the two
			// GenTcp branches replace it.
			PhysId physId = IocConfigId.GetPhysId(PcInterfaceType.Unmapped, 0);
			IocArgInterfaceGroup argInterfaceGroup = _node as IocArgInterfaceGroup;
			if (argInterfaceGroup.InterfaceType == PcInterfaceType.GenTcp)
				physId = IocConfigId.GetPhysId(PcInterfaceType.GenTcpOutput, 0);
			else if (argInterfaceGroup.InterfaceType == PcInterfaceType.GenTcpOutput)
				physId = IocConfigId.GetPhysId(PcInterfaceType.GenTcp, 0);
			// Reached with a non-Unmapped id only after one of the two swaps. For example, a
			// GenTcp group builds the GenTcpOutput id for index 0 and looks that group up in the
			// same IoConfig.
			if (physId.InterfaceType != PcInterfaceType.Unmapped)
			{

				// When the configuration holds no group with that id, the lookup returns null and
				// control falls through to the base result.
				IocArgInterfaceGroup arg = argInterfaceGroup.IoConfig.FindInterfaceGroupByPhysId(physId);
				if (arg != null)
					return arg;
			}

			return base.GetPropertyGridObject();
		}
		#endregion
	}
}
